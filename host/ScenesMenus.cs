// The main menu (buttons, settings, messages, credits), the Cargando loading scene and the iTween samples.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterMenus()
		{
			// Registered as main, main_MED and main_HI, all built alike.
			QualityScene("main", () =>
			{
				MenuCamera();
				GUIEventHandler menu = Obj("MainMenu").AddComponent<GUIEventHandler>();
				GameObject m = menu.gameObject;
				// The Google button starts hidden, yet it is still one of the menu buttons handed
				// to the settings.
				UIButton google = Button(m, "GoogleButton", menu, "onGoogle", 1.5f, -2.2f);
				google.gameObject.SetActive(false);
				menu.m_googleButton = google.gameObject;
				UIButton[] menuButtons = {
					Button(m, "PlayButton", menu, "eventPlayClicked", 0, -0.5f), Button(m, "FacebookButton", menu, "onFacebook", -1.5f, -2.2f),
					Button(m, "TwitterButton", menu, "onTwitter", -0.5f, -2.2f), google, Button(m, "SettingsButton", menu, "onSettings", 1.5f, 2.4f),
				};

				SettingsController settings = Obj("Settings").AddComponent<SettingsController>();
				settings.m_mainMenuButtons = menuButtons;
				GameObject panel = settings.m_settingsParent = Obj("SettingsPanel", settings.gameObject);
				settings.m_settingsPanel = panel.AddComponent<UIWidget>();
				// Made with no target and then pointed at the MusicButton script added to its own
				// object, since that script can only be added once the button's object exists; the
				// sound button below works the same way.
				UIButton musicButton = Button(panel, "MusicButton", null, "onClick", -0.8f, 1.2f);
				MusicButton music = musicButton.gameObject.AddComponent<MusicButton>();
				musicButton.target = music;
				music.m_mute = Obj("MusicMute", music.gameObject);
				music.onSpriteMusic = Add<UI2DSprite>(music.gameObject, "MusicOn");
				UIButton soundButton = Button(panel, "SoundButton", null, "onClick", 0.8f, 1.2f);
				SoundButton sound = soundButton.gameObject.AddComponent<SoundButton>();
				soundButton.target = sound;
				sound.m_mute = Obj("SoundMute", sound.gameObject);
				sound.onSpriteSound = Add<UI2DSprite>(sound.gameObject, "SoundOn");
				UIButton iCloud = Button(panel, "ICloudButton", settings, "onICloud", 0, -1.6f);
				settings.m_iCloudButton = iCloud.gameObject;
				settings.m_iCloudLabel = Add<UILabel>(iCloud.gameObject, "ICloudLabel");
				// Includes the music, sound and iCloud buttons made above, eight buttons in all.
				settings.m_buttons = new[] {
					musicButton, soundButton, Button(panel, "ResetButton", settings, "onResetData", 0, 0.4f),
					Button(panel, "CreditsButton", settings, "onCredits", 0, -0.4f), Button(panel, "MoreGamesButton", settings, "onMoreGames", 0, -1.0f),
					Button(panel, "ExitGameButton", settings, "onExitCerrarGame", 0, -2.2f), iCloud, Button(panel, "CloseSettingsButton", settings, "onExit", 1.5f, 2.4f),
				};
				// Both message boxes are children of the settings panel and are hidden on their
				// own, so showing the panel leaves them hidden.
				GameObject reset = settings.m_resetMessageParent = Obj("ResetMessage", panel);
				settings.m_resetMessagePanel = reset.AddComponent<UIWidget>();
				Button(reset, "ResetYesButton", settings, "onResetMessageYes", -0.8f, -0.5f);
				Button(reset, "ResetNoButton", settings, "onResetMessageNo", 0.8f, -0.5f);
				reset.SetActive(false);
				GameObject exit = settings.m_exitMessageParent = Obj("ExitMessage", panel);
				settings.m_exitMessagePanel = exit.AddComponent<UIWidget>();
				Button(exit, "ExitYesButton", settings, "onExitMessageYes", -0.8f, -0.5f);
				Button(exit, "ExitNoButton", settings, "onExitMessageNo", 0.8f, -0.5f);
				exit.SetActive(false);
				panel.SetActive(false);

				CreditsController credits = Obj("Credits").AddComponent<CreditsController>();
				credits.m_creditsScreen = Obj("CreditsScreen", credits.gameObject);
				credits.m_credits = Obj("CreditsText", credits.m_creditsScreen);
				Button(credits.m_creditsScreen, "CloseCreditsButton", credits, "OnCloseCredits", 1.5f, 2.4f);
				credits.m_creditsScreen.SetActive(false);
				// The main menu's fade starts at alpha 1, whereas the loading screens' fades start
				// at 0.
				menu.m_fadeTexture = Fade(m, 1);
			});
			// Registered under this one name, with no quality variants.
			Scene("Cargando", () =>
			{
				MenuCamera();
				CargandoController loading = Obj("Cargando").AddComponent<CargandoController>();
				loading.m_progressBar = Add<UIProgressBar>(loading.gameObject, "ProgressBar", 0, -2);
				loading.m_fadeTexture = Fade(loading.gameObject, 0);
			});
			Scene("iTweenSamples", () =>
			{
				MenuCamera();
				// A null parent makes these root objects.
				Add<MoveSample>(null, "MoveSample", -1, 1);
				Add<RotateSample>(null, "RotateSample", 0, -1);
				Add<SampleInfo>(null, "SampleInfo");
			});
		}
	}
}
