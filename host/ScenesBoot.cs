// The boot scene (persistent managers, services, camera, the HSG loader), the HSG splash and the Splash
// loading screen that lead to the main menu.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterBoot()
		{
			Scene(Boot, () =>
			{
				Obj("QualityManager").AddComponent<QualityManager>();
				Obj("ProfileData").AddComponent<ProfileData>();
				SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
				sound.musics = new[] { Clip("MainMenuMusic", 60), Clip("IntroMusic", 60), Clip("GameMusic", 60) };
				sound.m_clickSound = Clip("Click", 0.2f);
				Kept(Obj("AchievementManager").AddComponent<AchievementManager>());
				Kept(Obj("Localization").AddComponent<Localization>());
				Obj("SelectLanguage").AddComponent<SelectLanguage>();
				Obj("FlurryInitializer").AddComponent<FlurryInitializer>().m_androidKey = "YOUR_FLURRY_ANDROID_KEY";
				GameObject playHaven = Kept(Obj("PlayHavenManager").AddComponent<PlayHavenManager>());
				playHaven.SetActive(false);
				Obj("PlayhavenInitializer").AddComponent<PlayhavenInitializer>().m_playhavenManager = playHaven;
				Kept(Obj("admob_test").AddComponent<admob_test>());
				Kept(Obj("Adcolony_test").AddComponent<Adcolony_test>());
				Kept(Obj("FingerGestures").AddComponent<FingerGestures>());
				MenuCamera();
				Obj("HSGLoadingScreenLoader").AddComponent<HSGLoadingScreenLoader>();
			});
			QualityPrefab("Scenes/HSG_Splash", () =>
			{
				HSGLoadingController loading = Obj("HSG_Splash").AddComponent<HSGLoadingController>();
				loading.m_progressBar = Add<UIProgressBar>(loading.gameObject, "ProgressBar", 0, -2);
				loading.m_fadeTexture = Fade(loading.gameObject, 0);
				return loading.gameObject;
			});
			Scene("Splash", () =>
			{
				MenuCamera();
				Obj("LoadingScreenLoader").AddComponent<LoadingScreenLoader>();
			});
			QualityPrefab("Scenes/Splash", () =>
			{
				LoadingController loading = Obj("Splash").AddComponent<LoadingController>();
				loading.m_progressBar = Add<UIProgressBar>(loading.gameObject, "ProgressBar", 0, -2);
				loading.m_fadeTexture = Fade(loading.gameObject, 0);
				return loading.gameObject;
			});
		}

		// kept across scene loads, as the plug-in or the scene's set-up does for itself
		static GameObject Kept(Component script)
		{
			Object.DontDestroyOnLoad(script.gameObject);
			return script.gameObject;
		}

		// the main camera that each scene holds: NGUI's and the physics picking's camera
		static void MenuCamera()
		{
			GameObject camera = Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraScaleHandler>();
		}

		// a full-screen texture whose alpha fades the screen in or out
		static UITexture Fade(GameObject parent, float alpha)
		{
			UITexture fade = Add<UITexture>(parent, "Fade");
			fade.alpha = alpha;
			return fade;
		}
	}
}
