// One test per job of JOBS.md (job 8, the level elements, is in ElementTests.cs), through the host's scenes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void StartUpGoesThroughBothSplashScreensToTheMainMenu()
	{
		// LANGUAGE is set only while this Play is constructed, so the Spanish choice must be read
		// during start-up. The later Play in this test starts without it.
		Environment.SetEnvironmentVariable("LANGUAGE", "Spanish");
		using Play p = new Play();
		Environment.SetEnvironmentVariable("LANGUAGE", null);
		// At 1 s the boot scene shows with its bar between 0.4 and 0.6. At 3 s the Splash scene
		// shows, and at 6 s the main menu.
		p.Run("wait 1");
		Assert.Equal("boot", Engine.currentScene);
		Assert.InRange(Play.Script<UIProgressBar>("ProgressBar").value, 0.4f, 0.6f);
		p.Run("wait 2");
		Assert.Equal("Splash", Engine.currentScene);
		p.Run("wait 3");
		Assert.Equal("main_MED", Engine.currentScene);
		Assert.Equal("Spanish", Localization.instance.currentLanguage);
		p.Run("load Cargando", "wait 1");
		// The last two scene lines printed must be Cargando, then main_MED.
		Assert.Equal(new[] { "scene Cargando", "scene main_MED" }, p.lines.Where(l => l.StartsWith("scene")).TakeLast(2));
		p.NoException();
		// With a 320x480 screen, the same six seconds end in main rather than main_MED.
		Environment.SetEnvironmentVariable("SCREEN", "320x480");
		using Play low = new Play();
		Environment.SetEnvironmentVariable("SCREEN", null);
		low.Run("wait 6");
		Assert.Equal("main", Engine.currentScene);
		low.NoException();
	}

	[Fact]
	public void MainMenuOpensPagesSignsInAndPlays()
	{
		using Play p = new Play();
		// Signing out before the menu loads makes the sign-in button show. Pressing it signs the
		// local user in and hides it.
		p.Run("wait 1", "signout", "load main_MED", "wait 1");
		Assert.True(Play.Active("GoogleButton"));
		p.Run("press FacebookButton", "press TwitterButton", "press GoogleButton", "wait 5");
		Assert.True(p.Printed("url https://www.facebook.com/ExampleStudio"));
		Assert.True(p.Printed("url https://twitter.com/ExampleStudio"));
		Assert.True(Social.localUser.authenticated);
		Assert.False(Play.Active("GoogleButton"));
		p.Run("press PlayButton", "wait 1");
		Assert.Equal("worldSelection_MED", Engine.currentScene);
		p.NoException();
	}

	[Fact]
	public void SettingsMuteResetCreditsMoreGamesAndExit()
	{
		using Play p = new Play(Play.Fused(0, 0, 3));
		// The cloud-save label reads Off when settings open.
		p.Run("load main_MED", "wait 1", "press SettingsButton", "wait 1");
		Assert.True(Play.Active("SettingsPanel"));
		Assert.Equal("iCloud: Off", Play.Text("ICloudLabel"));
		// Muting sets both profile flags and shows both mute icons. Entry [7, 24] of the lock
		// table is still open at this point.
		p.Run("press MusicButton", "press SoundButton", "press MoreGamesButton");
		Assert.True(ProfileData.instance.m_muteMusic && ProfileData.instance.m_muteSound);
		Assert.True(Play.Active("MusicMute") && Play.Active("SoundMute"));
		Assert.False(ProfileData.instance.m_levelBlocked[7, 24]);
		p.Run("press CreditsButton", "wait 2");
		// After 2 s the credits sit above y = -1800. A pointer drag of 200 pixels upward then
		// lifts them by more than another 500.
		float scrolled = Play.Obj("CreditsText").transform.localPosition.y;
		Assert.True(scrolled > -1800);
		p.Run("down 240 300", "move 240 400", "move 240 500", "up 240 500");
		Assert.True(Play.Obj("CreditsText").transform.localPosition.y > scrolled + 500);
		p.Run("press CloseCreditsButton");
		Assert.False(Play.Active("CreditsScreen"));
		Assert.True(Play.Active("SettingsPanel"));
		// Confirming the reset zeroes the total coins and blocks [7, 24] again.
		p.Run("press ResetButton", "wait 1", "press ResetYesButton", "wait 1");
		Assert.False(Play.Active("ResetMessage"));
		Assert.Equal(0, ProfileData.instance.m_totalCoins);
		Assert.True(ProfileData.instance.m_levelBlocked[7, 24]);
		p.Run("press CloseSettingsButton", "wait 1");
		Assert.False(Play.Active("SettingsPanel"));
		// Answering no hides the exit message and does not quit; answering yes sets Engine.quit.
		p.Run("press SettingsButton", "wait 1", "press ExitGameButton", "wait 1", "press ExitNoButton", "wait 1");
		Assert.False(Play.Active("ExitMessage") || Engine.quit);
		p.Run("press ExitGameButton", "wait 1", "press ExitYesButton");
		Assert.True(Engine.quit);
		p.NoException();
	}

	[Fact]
	public void WorldSelectionBrowsesUnlocksAndAsks()
	{
		using Play p = new Play(Play.Fused(0, 0, 40), "selectedWorld=1", "selectedLevel=25");
		// Skipping level 25 of world 1 returns to world selection with the longer rate question.
		p.Run("load TestLevel", "wait 1", "press MenuButton", "press SkipLevelButton", "wait 1");
		Assert.Equal("worldSelection_MED", Engine.currentScene);
		Assert.Equal("Enjoying the game? Would you rate Kermix in the store?", Play.Text("RateText"));
		p.Run("press RateYesButton", "wait 2");
		Assert.True(p.Printed("url http://rate.example/"));
		Assert.False(Play.Active("RateMessage"));
		// Indices are zero-based: world 1 level 1 is [0, 0] in the coin test, so [1, 0] is world
		// 2's first level.
		Assert.False(Play.Script<DoorController>("Door2").isLocked());
		Assert.False(ProfileData.instance.m_levelBlocked[1, 0]);
		// The door at x = 0 is the centred one. A swipe left centres the next door, and a sphere
		// tap centres its own door.
		Assert.Equal(0, Play.Pos("Door2").x, 2);
		p.Run("swipe left", "wait 1");
		Assert.Equal(0, Play.Pos("Door3").x, 2);
		p.Run("tap Sphere1", "wait 1");
		Assert.Equal(0, Play.Pos("Door1").x, 2);
		// A 360-pixel drag to the left moves from door 1 to door 2 only.
		p.Run("down 400 400", "move 300 400", "move 200 400", "move 100 400", "move 40 400", "up 40 400", "wait 1");
		Assert.Equal(0, Play.Pos("Door2").x, 2);
		p.Run("swipe left", "wait 1", "tap Door3", "wait 1");
		Assert.Equal("You need 40 more coins to open this world.", Play.Text("CoinsText"));
		p.Run("press CoinsOkButton", "wait 1", "tap Sphere6", "wait 1", "tap Door6", "wait 1");
		Assert.False(Play.Active("CoinsMessage"));
		// Door 6 asks the shorter rate question.
		Assert.Equal("Would you rate Kermix in the store?", Play.Text("RateText"));
		p.Run("press RateNoButton", "wait 1", "press BackButton", "wait 1");
		Assert.Equal("main_MED", Engine.currentScene);
		p.NoException();
	}

	[Fact]
	public void LevelSelectionShowsCellsAndStartsAnOpenLevel()
	{
		using Play p = new Play(Play.Fused(0, 0, 2), Play.Fused(0, 1, 0), "selectedWorld=1");
		p.Run("load levelSelection_MED", "wait 1");
		levelSelectCell first = Play.Script<levelSelectCell>("Cell1"), third = Play.Script<levelSelectCell>("Cell3");
		// Cell 1 shows its first two coin icons only and is unlocked. Cell 3 is locked and
		// labelled "3".
		Assert.Equal(new[] { true, true, false }, first.coins.Select(c => c.activeSelf));
		Assert.False(first.lockedSprite.activeSelf);
		Assert.True(third.lockedSprite.activeSelf);
		Assert.Equal("3", third.text.text);
		Assert.Equal("2 / 75", Play.Text("WorldCoins"));
		// A tap on locked cell 3 stays on level selection. Cell 2 opens TestLevel as level 2.
		p.Run("tap Cell3", "wait 1");
		Assert.Equal("levelSelection_MED", Engine.currentScene);
		p.Run("tap Cell2", "wait 1");
		Assert.Equal("TestLevel", Engine.currentScene);
		Assert.Equal(2, LevelManager.instance.m_level);
		p.NoException();
	}

	[Fact]
	public void IntroPlaysIntoTheFirstLevelAndTheEndingSkipsToTheMenu()
	{
		using Play p = new Play("selectedWorld=1");
		// Skipping the ending does not unlock the intro achievement.
		p.Run("load Final_MED", "wait 1", "press SkipButton", "wait 1");
		Assert.Equal("main_MED", Engine.currentScene);
		Assert.False(ProfileData.instance.isAchievementUnlocked(AchievementManager.Achievements.WatchIntro));
		// Cell 1 plays the intro first. Frame 2 is fully shown 8 s in, and 15 s later the level
		// loads with the achievement unlocked.
		p.Run("load levelSelection_MED", "wait 1", "tap Cell1", "wait 1");
		Assert.Equal("Intro_MED", Engine.currentScene);
		p.Run("wait 8");
		Assert.Equal(1, Play.Script<UITexture>("Frame2").alpha);
		p.Run("wait 15");
		Assert.Equal("TestLevel", Engine.currentScene);
		Assert.True(ProfileData.instance.isAchievementUnlocked(AchievementManager.Achievements.WatchIntro));
		p.NoException();
	}

	[Fact]
	public void KermixStepsPastCoinsToTheDoor()
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1");
		p.Run("load TestLevel", "wait 1");
		Assert.Equal("World 1 - Level 1", Play.Text("LevelText"));
		// Three steps give the second HUD coin but no tally. Three more give the third coin, the
		// tally and 3 stored coins in [0, 0].
		p.Run("swipe right;swipe right;swipe right;wait 1");
		Assert.True(Play.Active("HudCoin2"));
		Assert.False(Play.Active("HudCoin3"));
		Assert.False(Play.Active("TallyParent"));
		p.Run("swipe right;swipe right;swipe right;wait 2");
		Assert.True(Play.Active("HudCoin3"));
		Assert.True(Play.Active("TallyParent"));
		Assert.Equal(3, ProfileData.instance.m_levelCoins[0, 0]);
		p.NoException();
	}

	[Fact]
	public void HudResetsSkipsLeavesAndTutorialsClose()
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1");
		p.Run("load TestLevel", "wait 1");
		UIWidget tutorial = TutorialManager.instance.m_tutorialParent;
		Assert.True(Play.Active("TutorialSwip"));
		Assert.Equal(1, tutorial.alpha);
		// One step fades the swipe tutorial to alpha 0 and moves Kermix from -1.05 to -0.7.
		// ResetButton restores both.
		p.Run("swipe right", "wait 1");
		Assert.Equal(0, tutorial.alpha);
		Assert.Equal(-0.7f, Play.Pos("Kermix").x, 2);
		p.Run("press ResetButton", "wait 1");
		Assert.Equal(-1.05f, Play.Pos("Kermix").x, 2);
		Assert.Equal(1, tutorial.alpha);
		p.Run("press MenuButton");
		Assert.Equal("Best score: 0", Play.Text("BestScoreText"));
		// Skipping opens level 2 and unblocks [0, 1], closes the pause menu and shows the magnet
		// tutorial.
		p.Run("press SkipLevelButton", "wait 1");
		Assert.Equal(2, LevelManager.instance.m_level);
		Assert.False(ProfileData.instance.m_levelBlocked[0, 1]);
		Assert.False(Play.Active("PauseParent"));
		Assert.True(Play.Active("TutorialMagnet"));
		p.Run("press MenuButton", "press PauseLevelsButton", "wait 1");
		Assert.Equal("levelSelection_MED", Engine.currentScene);
		p.NoException();
		using Play q = new Play("selectedWorld=1", "selectedLevel=6");
		q.Run("load TestLevel", "wait 1");
		Assert.True(Play.Active("TutorialCannonBalls"));
		// Level 6's cannonball tutorial has faded out within 5.4 s.
		q.Run("wait 5.4");
		Assert.Equal(0, TutorialManager.instance.m_tutorialParent.alpha);
		q.Run("press MenuButton", "press MainMenuButton", "wait 1");
		Assert.Equal("main_MED", Engine.currentScene);
		q.NoException();
	}

	[Fact]
	public void TallyCountsInSharesSignsInAndGoesNext()
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1");
		p.Run("wait 1", "signout", "load TestLevel", "wait 1");
		p.Run(Play.FirstLevelWalk, "wait 6");
		// The tally counts 3 coins and 6 moves, and TotalText equals the stored score of [0, 0].
		Assert.Equal(new[] { "3", "6" }, new[] { Play.Text("CoinsText"), Play.Text("MovesText") });
		Assert.True(Play.Active("TallyCoin1") && Play.Active("TallyCoin2") && Play.Active("TallyCoin3"));
		Assert.Equal(ProfileData.instance.m_levelScore[0, 0].ToString(), Play.Text("TotalText"));
		Assert.True(Play.Active("GoogleButton"));
		p.Run("press GoogleButton", "wait 5", "press GoogleLeaderboardsButton");
		Assert.True(Social.localUser.authenticated);
		Assert.False(Play.Active("GoogleButton"));
		Assert.True(p.Printed("Social: leaderboards shown"));
		p.Run("press TwitterButton", "press MailButton", "press GameCenterButton");
		Assert.True(p.Printed("url http://twitter.com/intent/tweet?text="));
		Assert.True(p.Printed("url mailto:?subject=Play%20Kermix%20with%20me!&body="));
		Assert.True(p.Printed("url gamecenter:"));
		// NextButton moves to level 2 and hides the tally.
		p.Run("press NextButton", "wait 1");
		Assert.Equal(2, LevelManager.instance.m_level);
		Assert.False(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void ProgressIsRestoredAtTheNextStartAndTheNextLevelOpens()
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1");
		p.Run("load TestLevel", "wait 1");
		p.Run(Play.FirstLevelWalk, "wait 3");
		Assert.False(ProfileData.instance.m_levelBlocked[0, 1]);
		p.Run("load main_MED", "wait 1", "press SettingsButton", "wait 1", "press MusicButton", "press SoundButton", "press CreditsButton");
		// These four counters are raised directly, so the restart must also bring back values that
		// no screen set.
		ProfileData.instance.addBalloonPopped();
		ProfileData.instance.addCloudRide();
		ProfileData.instance.addKillEnemy();
		ProfileData.instance.addLoseLive();
		// The score and mask are captured before Restart, to compare with what comes back.
		int score = ProfileData.instance.m_levelScore[0, 0], mask = ProfileData.instance.m_achievementMask;
		Assert.True(score > 0 && mask != 0);
		p.Restart();
		p.Run("wait 1");
		ProfileData data = ProfileData.instance;
		Assert.Equal(new[] { 3, score, 3 }, new[] { data.m_levelCoins[0, 0], data.m_levelScore[0, 0], data.m_totalCoins });
		// Only the first two levels are open after the restart. Level 3, [0, 2], stays blocked.
		Assert.Equal(new[] { false, false, true }, new[] { data.m_levelBlocked[0, 0], data.m_levelBlocked[0, 1], data.m_levelBlocked[0, 2] });
		Assert.True(data.m_muteMusic && data.m_muteSound);
		Assert.Equal(new[] { 1, 1, 1, 1, mask }, new[] { data.m_balloonsPopped, data.m_cloudsRide, data.m_killedEnemies, data.m_loseLives, data.m_achievementMask });
		p.NoException();
	}

	[Fact]
	public void AchievementIsReportedAndKeptOnlyWhenSignedIn()
	{
		using Play p = new Play();
		// While signed out, watching the credits unlocks nothing.
		p.Run("wait 1", "signout", "load main_MED", "wait 1", "press SettingsButton", "wait 1", "press CreditsButton", "press CloseCreditsButton");
		Assert.False(ProfileData.instance.isAchievementUnlocked(AchievementManager.Achievements.WatchCredits));
		// After sign-in, watching again reports progress exactly once and leaves the single bit 1
		// << 5 = 32 in the mask.
		p.Run("press CloseSettingsButton", "wait 1", "press GoogleButton", "press SettingsButton", "wait 1", "press CreditsButton");
		Assert.Equal(1, p.Count("Social: progress ACHIEVEMENT_ID_WATCH_CREDITS 100"));
		Assert.Equal(1 << 5, ProfileData.instance.m_achievementMask);
		p.NoException();
	}

	[Fact]
	public void MusicFollowsTheScreenEffectsDoNotRepeatAndMuteSilences()
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1");
		p.Run("load main_MED", "wait 1", "load TestLevel", "wait 1");
		Assert.True(p.Printed("play MainMenuMusic 0.2") && p.Printed("play GameMusic 0.2"));
		// The second click comes at the same moment as the first and is not played. The third
		// comes a second later and is, so two click lines at volume 1 appear.
		SoundManager.instance.playClickSound();
		SoundManager.instance.playClickSound();
		p.Run("wait 1");
		SoundManager.instance.playClickSound();
		Engine.Flush();
		Assert.Equal(new[] { "play Click 1", "play Click 1" }, p.lines.Where(l => l.StartsWith("play Click")));
		p.Run("load main_MED", "wait 1", "press SettingsButton", "wait 1", "press MusicButton", "press SoundButton", "wait 1", "press CloseSettingsButton");
		// The stub's AudioSource.Play prints nothing while mute is set, so a printed volume of 0
		// shows that muting works through the volume.
		Assert.True(p.Printed("play Click 0"));
		p.Run("load Intro_MED", "wait 1");
		Assert.True(p.Printed("play IntroMusic 0"));
		p.NoException();
	}

	[Fact]
	public void AdsAndAnalyticsAreAskedAtTheirMoments()
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1", "contador=9");
		p.Run("load main_MED", "wait 1", "press PlayButton", "wait 1");
		Assert.True(p.Printed("Flurry: session started") && p.Printed("AdColony: configure"));
		Assert.True(p.Printed("PlayHaven: content request mainmenu") && p.Printed("PlayHaven: content request selectworld"));
		Assert.True(p.Printed("GoogleAnalytics: screen Seleccion de mundos"));
		p.Run("load TestLevel", "wait 1");
		p.Run(Play.FirstLevelWalk, "wait 3");
		// Starting from contador=9, finishing the level shows the video ad, leaves timeScale at 1
		// and resets contador to 0.
		Assert.True(p.Printed("AdColony: video ad shown"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("contador"));
		p.Run("press ReplayButton;wait 1", Play.FirstLevelWalk, "wait 3;press NextButton;wait 1");
		Assert.True(p.Printed("AdMob: banner shown") && p.Printed("AdMob: banner hidden"));
		// Three skips starting at level 2 log the skip of level 2 and request the
		// every-five-levels content.
		for (int i = 0; i < 3; i++)
			p.Run("press MenuButton", "press SkipLevelButton", "wait 1");
		Assert.True(p.Printed("Flurry: event Skip Level Level=2"));
		Assert.True(p.Printed("PlayHaven: content request every5levels"));
		p.NoException();
	}

	[Fact]
	public void ITweenSamplesMoveAndTurnBackAndForth()
	{
		using Play p = new Play();
		p.Run("load iTweenSamples", "wait 1");
		Assert.Equal(2.9f, Camera.main.orthographicSize);
		// The 90 samples are 0.03 s apart, covering 2.7 s. The turn is folded to its distance from
		// 0, so 350 degrees counts as 10.
		float[] x = new float[90], turn = new float[90];
		for (int i = 0; i < 90; i++)
		{
			p.Run("wait 0.03");
			x[i] = Play.Pos("MoveSample").x;
			turn[i] = Mathf.Min(Play.Obj("RotateSample").transform.eulerAngles.x, 360 - Play.Obj("RotateSample").transform.eulerAngles.x);
		}
		// SkipWhile starts at the first sample reaching 0.95 (or 89 degrees), and a later sample
		// must pass below -0.95 (or 1 degree), so each motion goes out and back.
		Assert.Contains(x.SkipWhile(v => v < 0.95f), v => v < -0.95f);
		Assert.Contains(turn.SkipWhile(v => v < 89), v => v < 1);
		// "show" prints the OnGUI drawing. "click" sets GUILayout's clicked text, so the matching
		// Button returns true and opens its URL.
		p.Run("show");
		Assert.True(p.Printed("gui label: iTween can spin") && p.Printed("gui button: http://itween.pixelplacement.com"));
		p.Run("click http://itween.pixelplacement.com");
		Assert.True(p.Printed("url http://itween.pixelplacement.com"));
		p.NoException();
	}
}
