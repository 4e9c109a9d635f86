// The level scene (TestLevel) and its in-game GUI prefab: HUD, pause, tally and tutorials.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		// what closes each tutorial, in the order of TutorialManager.Tutorial (Swip, Magnet, BreakBlock, Ascendor, ...)
		static readonly Tutorial.CloseType[] s_tutorialCloseTypes = {
			Tutorial.CloseType.Move, Tutorial.CloseType.PushRock, Tutorial.CloseType.Jump, Tutorial.CloseType.PickBalloon,
			Tutorial.CloseType.Time, Tutorial.CloseType.StandCloud, Tutorial.CloseType.Time, Tutorial.CloseType.Time,
			Tutorial.CloseType.PopBalloon, Tutorial.CloseType.CoinTimer, Tutorial.CloseType.Time, Tutorial.CloseType.Time,
			Tutorial.CloseType.Time, Tutorial.CloseType.Jump, Tutorial.CloseType.Time, Tutorial.CloseType.Time,
			Tutorial.CloseType.Time, Tutorial.CloseType.SwitchPressed, Tutorial.CloseType.ChangeGravity,
			Tutorial.CloseType.CoinTimer, Tutorial.CloseType.Time,
		};

		/// <summary>
		/// registers the level scene under the name "TestLevel" and the in-game GUI prefab that the
		/// level loads
		/// </summary>
		static void RegisterLevel()
		{
			Scene("TestLevel", TestLevel);
			QualityPrefab("Scenes/IngameGUI", IngameGui);
			RegisterLevelPrefabs();
		}

		/// <summary>
		/// builds the level scene: a menu camera plus one object per manager, each carrying the
		/// component of the same name
		/// </summary>
		static void TestLevel()
		{
			MenuCamera();
			Obj("IngameGuiLoader").AddComponent<IngameGuiLoader>();
			Obj("GameManager").AddComponent<GameManager>();
			Obj("InputManager").AddComponent<InputManager>();
			Obj("CharacterController").AddComponent<CharacterController>();
			Obj("LevelManager").AddComponent<LevelManager>();
		}

		/// <summary>
		/// builds the GUI prefab; the one fade texture and loading text are handed to the hud,
		/// pause and tally controllers, so all three drive the same objects
		/// </summary>
		static GameObject IngameGui()
		{
			GameObject gui = Obj("IngameGUI");
			UITexture fade = Fade(gui, 1);
			GameObject loading = Obj("LoadingText", gui);
			loading.SetActive(false);

			HudController hud = Add<HudController>(gui, "Hud");
			GameObject hudGo = hud.gameObject;
			// the order here is relied on: index 2 is read back as the switch-blocks button below
			UIButton[] hudButtons = {
				Button(hudGo, "ResetButton", hud, "onResetClick", -1.2f, 2.6f),
				Button(hudGo, "MenuButton", hud, "onMenuClick", 1.2f, 2.6f),
				Button(hudGo, "SwitchBlocksButton", hud, "switchBlocks", 0, -2.5f),
			};
			// must stay in step with the array order above; moving SwitchBlocksButton changes
			// which button this picks
			hud.m_switchBlocksButton = hudButtons[2].gameObject;
			hud.m_switchBlockClicked = Hidden("SwitchBlockClicked", hud.m_switchBlocksButton);
			hud.m_coinAcquired1 = Hidden("HudCoin1", hudGo);
			hud.m_coinAcquired2 = Hidden("HudCoin2", hudGo);
			hud.m_coinAcquired3 = Hidden("HudCoin3", hudGo);
			hud.m_levelText = Add<UILabel>(hudGo, "LevelText", 0, 2.6f);
			hud.m_fadeTexture = fade;
			hud.m_loadingText = loading;
			hud.m_soundLegoClick = Clip("lego_click", 0.3f);

			PauseController pause = Add<PauseController>(gui, "Pause");
			GameObject pauseParent = Obj("PauseParent", pause.gameObject);
			pause.m_pauseParent = pauseParent;
			pause.m_pausePanel = Add<UIWidget>(pauseParent, "PausePanel");
			pause.m_bestScoreText = Add<UILabel>(pauseParent, "BestScoreText", 0, 1.2f);
			Button(pauseParent, "ContinueButton", pause, "onContinue", 0, 0.6f);
			Button(pauseParent, "SkipLevelButton", pause, "onSkipLevel", 0, 0);
			Button(pauseParent, "PauseLevelsButton", pause, "onLevels", 0, -0.6f);
			Button(pauseParent, "MainMenuButton", pause, "onMainMenu", 0, -1.2f);
			// the pause menu is built fully, then hidden; the controller gets the parent to show
			// it again
			pauseParent.SetActive(false);
			pause.m_pauseParticle = Hidden("PauseParticle", pause.gameObject);
			// the same array instance is given to the tally below, so both controllers act on the
			// very same hud buttons
			pause.m_hudButtons = hudButtons;
			pause.m_fadeTexture = fade;
			pause.m_loadingText = loading;

			Tally(gui, hudButtons, fade, loading);

			TutorialManager tutorials = Add<TutorialManager>(gui, "Tutorials");
			// the tutorial parent starts at alpha 0, so tutorials stay invisible until its alpha
			// is raised
			tutorials.m_tutorialParent = tutorials.gameObject.AddComponent<UIWidget>();
			tutorials.m_tutorialParent.alpha = 0;
			// one Tutorial is made per name of TutorialManager.Tutorial, in enum order, and gets
			// the close type at the same index
			string[] names = Enum.GetNames(typeof(TutorialManager.Tutorial));
			tutorials.m_tutorials = new Tutorial[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				tutorials.m_tutorials[i] = Add<Tutorial>(tutorials.gameObject, "Tutorial" + names[i]);
				// s_tutorialCloseTypes holds 21 entries; an enum with more names throws
				// IndexOutOfRangeException here, and a reordered enum pairs tutorials with the
				// wrong close type
				tutorials.m_tutorials[i].m_closeType = s_tutorialCloseTypes[i];
				tutorials.m_tutorials[i].gameObject.SetActive(false);
			}
			return gui;
		}

		/// <summary>
		/// builds the end-of-level tally; it shares the hud buttons, fade texture and loading text
		/// made by IngameGui
		/// </summary>
		static void Tally(GameObject gui, UIButton[] hudButtons, UITexture fade, GameObject loading)
		{
			TallyController tally = Add<TallyController>(gui, "Tally");
			GameObject parent = Obj("TallyParent", tally.gameObject);
			tally.m_tallyParent = parent;
			tally.m_tallyPanel = parent.AddComponent<UIWidget>();
			tally.m_backgroundParent = Obj("TallyBackground", parent);
			tally.m_front = Add<UIWidget>(parent, "TallyFront");
			GameObject front = tally.m_front.gameObject;
			tally.m_coinsFrame = Add<UIWidget>(front, "CoinsFrame");
			tally.m_movesFrame = Add<UIWidget>(front, "MovesFrame");
			tally.m_timeFrame = Add<UIWidget>(front, "TimeFrame");
			tally.m_coinsText = Add<UILabel>(tally.m_coinsFrame.gameObject, "CoinsText");
			tally.m_movesText = Add<UILabel>(tally.m_movesFrame.gameObject, "MovesText");
			tally.m_timeText = Add<UILabel>(tally.m_timeFrame.gameObject, "TimeText");
			tally.m_totalText = Add<UILabel>(front, "TotalText");
			tally.m_highScore = Obj("HighScore", front);
			tally.m_highScoreText = Add<UILabel>(tally.m_highScore, "HighScoreText");
			// order matters: TallyCoin1..3 fill slots 0..2
			tally.m_coinsFront = new GameObject[] { Hidden("TallyCoin1", front), Hidden("TallyCoin2", front), Hidden("TallyCoin3", front) };
			tally.m_scoreBeaten = Add<UIWidget>(front, "ScoreBeaten");
			tally.m_scoreBeaten.alpha = 0;
			// the indices matter: 3 Twitter, 4 Mail, 5 Google, 6 GoogleLeaderboards; the lines
			// below read them back by position
			tally.m_tallyButtons = new UIButton[] {
				Button(front, "NextButton", tally, "onNext", 1, -2),
				Button(front, "ReplayButton", tally, "onReplay", 0, -2),
				Button(front, "TallyLevelsButton", tally, "onLevels", -1, -2),
				Button(front, "TwitterButton", tally, "onTwitter", -0.5f, -1),
				Button(front, "MailButton", tally, "onMail", 0.5f, -1),
				Button(front, "GoogleButton", tally, "onGoogle"),
				Button(front, "GoogleLeaderboardsButton", tally, "onGoogleLeaderboards"),
				Button(front, "GameCenterButton", tally, "onGameCenter"),
			};
			tally.m_twitterShine = Hidden("TwitterShine", tally.m_tallyButtons[3].gameObject);
			tally.m_mailShine = Hidden("MailShine", tally.m_tallyButtons[4].gameObject);
			tally.m_googleButton = tally.m_tallyButtons[5].gameObject;
			// both Google buttons start inactive, whatever the tally does with them later
			tally.m_googleButton.SetActive(false);
			tally.m_googleLeaderboardsButton = tally.m_tallyButtons[6].gameObject;
			tally.m_googleLeaderboardsButton.SetActive(false);
			tally.m_googleIcon = Hidden("GoogleIcon", front);
			GameObject unlock = Obj("UnlockMessage", parent);
			tally.m_unlockMessageParent = unlock;
			tally.m_unlockMessagePanel = unlock.AddComponent<UIWidget>();
			Button(unlock, "UnlockYesButton", tally, "onUnlockMessageYes", -0.6f, -0.5f);
			Button(unlock, "UnlockNoButton", tally, "onUnlockMessageNo", 0.6f, -0.5f);
			// the unlock message is hidden on its own, so showing the tally parent does not also
			// show it
			unlock.SetActive(false);
			parent.SetActive(false);
			tally.m_hudButtons = hudButtons;
			tally.m_fadeTexture = fade;
			tally.m_loadingText = loading;
			tally.m_soundCoin1 = Clip("tally_coin1", 0.5f);
			tally.m_soundCoin2 = Clip("tally_coin2", 0.5f);
			tally.m_soundCoin3 = Clip("tally_coin3", 0.5f);
			tally.m_soundHighScore = Clip("tally_highscore", 1.5f);
		}

		// a blank object that starts inactive
		static GameObject Hidden(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.SetActive(false);
			return go;
		}
	}
}
