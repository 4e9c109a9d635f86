// The world selection, level selection, intro and ending scenes.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// door prices by door: worlds 1 to 5, the rate door (no lock), worlds 7 and 8, the ending
		static readonly int[] s_doorCoins = { 0, 40, 80, 170, 240, 0, 320, 420, 550 };
		/// <summary>
		/// The horizontal gap between doors in world units: Door1 is at x 0 and Door9 at x 24.
		/// </summary>
		const float c_doorSpacing = 3.0f;

		static void RegisterWorlds()
		{
			QualityScene("worldSelection", BuildWorldSelection);
			QualityScene("levelSelection", BuildLevelSelection);
			QualityScene("Intro", BuildIntro);
			QualityScene("Final", BuildEnding);
		}

		static void BuildWorldSelection()
		{
			MenuCamera();
			WorldSelectController ws = Obj("WorldSelect").AddComponent<WorldSelectController>();
			ws.googleAnalytics = Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
			ws.factor = 3.48f; // the view's width in world units: a drag carries the doors with the finger
			ws.doors = Obj("Doors", null, 0, 0.4f);
			// Both arrays hold one entry per price, nine doors in all.
			ws.doorsList = new GameObject[s_doorCoins.Length];
			ws.m_doorControllers = new DoorController[s_doorCoins.Length];
			for (int i = 0; i < s_doorCoins.Length; i++)
			{
				GameObject door = Obj("Door" + (i + 1), ws.doors, i * c_doorSpacing, 0);
				door.AddComponent<BoxCollider2D>().size = new Vector2(2.0f, 2.6f);
				DoorController dc = door.AddComponent<DoorController>();
				// World numbers are zero-based: Door1 is world 0.
				dc.m_worldNumber = i;
				dc.m_unlockCoins = s_doorCoins[i];
				// Doors priced 0, the first one and the rate door, get no lock, and their lock
				// fields stay null.
				if (s_doorCoins[i] > 0)
				{
					dc.m_fullLockParent = Obj("Lock", door);
					dc.m_lockClose = Obj("LockClose", dc.m_fullLockParent);
					dc.m_lockOpen = Obj("LockOpen", dc.m_fullLockParent);
					dc.m_lockOpenFx = Obj("LockOpenFx", dc.m_fullLockParent);
					dc.m_lockOpen.SetActive(false);
					dc.m_lockOpenFx.SetActive(false);
					dc.coinText = Add<TextMesh>(dc.m_fullLockParent, "Price", 0, -0.5f);
					// The shadow sits 0.02 to the right of and below the price text.
					dc.coinTextShadow = Add<TextMesh>(dc.m_fullLockParent, "PriceShadow", 0.02f, -0.52f);
				}
				ws.doorsList[i] = door;
				ws.m_doorControllers[i] = dc;
			}
			SphereBar bar = Add<SphereBar>(null, "SphereBar", 0, -2.3f);
			ws.sphereList = new GameObject[s_doorCoins.Length];
			bar.spheresRed = new GameObject[s_doorCoins.Length];
			for (int i = 0; i < s_doorCoins.Length; i++)
			{
				// Nine spheres 0.35 apart, centred on the bar: Sphere1 at -1.4, Sphere5 at 0 and
				// Sphere9 at 1.4.
				GameObject sphere = Obj("Sphere" + (i + 1), bar.gameObject, (i - 4) * 0.35f, 0);
				sphere.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
				ws.sphereList[i] = sphere;
				bar.spheresRed[i] = Obj("SphereRed", sphere);
			}
			// A null parent puts these at the scene root; the fade starts opaque.
			ws.m_fadeTexture = Fade(null, 1);
			ws.m_totalCoins = Add<UILabel>(null, "TotalCoins", 0, 2.5f);
			// Only the back button is listed in m_buttons, and the message boxes' buttons are not.
			ws.m_buttons = new UIButton[] { Button(null, "BackButton", ws, "backButtonPressed", -1.4f, 2.6f) };
			ws.m_coinsMessageParent = Obj("CoinsMessage");
			ws.m_coinsMessagePanel = Add<UIWidget>(ws.m_coinsMessageParent, "CoinsPanel");
			// The message panels start fully transparent and their parents inactive.
			ws.m_coinsMessagePanel.alpha = 0;
			ws.m_coinsMessageText = Add<UILabel>(ws.m_coinsMessagePanel.gameObject, "CoinsText", 0, 0.3f);
			Button(ws.m_coinsMessagePanel.gameObject, "CoinsOkButton", ws, "onUnlockMessageOk", 0, -0.5f);
			ws.m_coinsMessageParent.SetActive(false);
			ws.m_rateMessageParent = Obj("RateMessage");
			ws.m_rateMessagePanel = Add<UIWidget>(ws.m_rateMessageParent, "RatePanel");
			ws.m_rateMessagePanel.alpha = 0;
			ws.m_rateMessageText = Add<UILabel>(ws.m_rateMessagePanel.gameObject, "RateText", 0, 0.3f);
			Button(ws.m_rateMessagePanel.gameObject, "RateYesButton", ws, "onRateMessageYes", -0.6f, -0.5f);
			Button(ws.m_rateMessagePanel.gameObject, "RateNoButton", ws, "onRateMessageNo", 0.6f, -0.5f);
			ws.m_rateMessageParent.SetActive(false);
		}

		static void BuildLevelSelection()
		{
			MenuCamera();
			LevelSelectController ls = Obj("LevelSelect").AddComponent<LevelSelectController>();
			ls.m_fadeTexture = Fade(null, 1);
			ls.m_loadingText = Obj("LoadingText");
			ls.m_loadingText.SetActive(false);
			ls.m_worldCoins = Add<UILabel>(null, "WorldCoins", 0, 2.5f);
			ls.backgrounds = new GameObject[8];
			for (int i = 0; i < ls.backgrounds.Length; i++)
				ls.backgrounds[i] = Obj("Background" + (i + 1));
			Button(null, "BackButton", ls, "backButtonPressed", -1.4f, 2.6f);
			GameObject cells = Obj("Cells", null, 0, 0.2f);
			for (int i = 0; i < 25; i++)
			{
				// The cells fill a 5 by 5 grid, 0.6 apart, row by row from the top left: cell i is
				// in column i % 5 and row i / 5, so Cell1 is at (-1.2, 1.2), Cell13 at (0, 0) and
				// Cell25 at (1.2, -1.2), relative to Cells at y 0.2.
				levelSelectCell cell = Add<levelSelectCell>(cells, "Cell" + (i + 1), (i % 5 - 2) * 0.6f, (2 - i / 5) * 0.6f);
				cell.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
				// Levels are one-based, unlike the loop index.
				cell.level = i + 1;
				cell.coins = new GameObject[] { Obj("Coin1", cell.gameObject), Obj("Coin2", cell.gameObject), Obj("Coin3", cell.gameObject) };
				cell.lockedSprite = Obj("Locked", cell.gameObject);
				cell.text = Add<TextMesh>(cell.gameObject, "Number");
				cell.shadow = Add<TextMesh>(cell.gameObject, "NumberShadow");
			}
		}

		// a cutscene's frames, hidden until their time: Frame1, Frame2, ...
		static UIWidget[] CutsceneFrames(int count)
		{
			UIWidget[] frames = new UIWidget[count];
			for (int i = 0; i < count; i++)
			{
				frames[i] = Add<UITexture>(null, "Frame" + (i + 1));
				frames[i].alpha = 0;
			}
			return frames;
		}

		static void BuildIntro()
		{
			MenuCamera();
			IntroController intro = Obj("Intro").AddComponent<IntroController>();
			// The intro has four frames and the ending has three.
			intro.m_framesWidgets = CutsceneFrames(4);
			// m_frames holds the same objects as m_framesWidgets, in the same order.
			intro.m_frames = Array.ConvertAll(intro.m_framesWidgets, w => w.gameObject);
			intro.m_title = Add<UITexture>(null, "Title");
			intro.m_title.alpha = 0;
			intro.m_whiteFade = Add<UITexture>(null, "WhiteFade");
			intro.m_fadeTexture = Fade(null, 1);
			intro.m_loadingText = Obj("LoadingText");
			intro.m_loadingText.SetActive(false);
			Button(null, "SkipButton", intro, "onSkipButton", 1.3f, -2.6f);
		}

		static void BuildEnding()
		{
			MenuCamera();
			EndingController ending = Obj("Ending").AddComponent<EndingController>();
			ending.m_framesWidgets = CutsceneFrames(3);
			ending.m_frames = Array.ConvertAll(ending.m_framesWidgets, w => w.gameObject);
			// Black bars 2.4 above and 2.4 below the centre.
			ending.barraNegra_up = Obj("BarUp", null, 0, 2.4f);
			ending.barraNegra_down = Obj("BarDown", null, 0, -2.4f);
			ending.m_title = Add<UITexture>(null, "Title");
			ending.m_title.alpha = 0;
			ending.m_whiteFade = Add<UITexture>(null, "WhiteFade");
			ending.m_fadeTexture = Fade(null, 1);
			ending.m_loadingText = Obj("LoadingText");
			ending.m_loadingText.SetActive(false);
			Button(null, "SkipButton", ending, "onSkipButton", 1.3f, -2.6f);
		}
	}
}
