// The rules the jobs rest on: scores, thresholds, prices, the grid, Kermix's moves, pause and the back key.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test owns its Play and disposes it with `using`, which restores console output and deletes
/// the temporary prefs file; the checks read shared state through static instances such as
/// LevelManager.instance and ProfileData.instance, so tests must not overlap, which is why Play.cs
/// disables parallel test runs.
/// </summary>
public class RuleTests
{
	// total coins kept in world 10's levels (no door reads them), at most 30 a level
	static IEnumerable<string> Coins(int total)
	{
		// Spreads the total over consecutive blocked levels at 30 apiece, e.g. 80 gives levels 0,
		// 1 and 2 with 30, 30 and 20; a total of 0 or less yields nothing.
		for (int level = 0; total > 0; level++, total -= 30)
			yield return Play.Fused(9, level, Mathf.Min(total, 30), true);
	}

	static Play Level(int level, params string[] prefs)
	{
		// Play.At always selects world 1; the extra second lets the level settle before a test
		// acts on it.
		return Play.At(1, level, prefs).Run("wait 1");
	}

	static List<Kermix> Kermixes()
	{
		// Returns every object with a Kermix component, in Engine.Objects order, which is why
		// callers sort by position before comparing.
		return Engine.Objects().Select(o => o.GetComponent<Kermix>()).Where(k => k != null).ToList();
	}

	/// <summary>
	/// Level 1 takes three coins, so its time score is required time over spent time times 1000,
	/// which must exceed 1000; level 3 ends with two coins, so time is capped at 1000 and the total
	/// is 2*500 + 1000 + 1000 = 3000.
	/// </summary>
	[Theory]
	[InlineData(1, Play.FirstLevelWalk, 2, 3, 750)]
	[InlineData(3, "swipe right;swipe right;swipe right;swipe right;swipe right;wait 0.5;swipe up", 0, 2, 1000)]
	public void TallyScoresCoinsMovesAndTimeCappedUnderThreeCoins(int level, string swipes, int extraMoves, int coins, int movesScore)
	{
		using Play p = Level(level);
		// Extra moves are counted before the walk so level 1's moves score comes out as the 750 in
		// the data.
		for (int i = 0; i < extraMoves; i++)
			LevelManager.instance.addLevelMove();
		p.Run(swipes, "wait 7");
		LevelManager manager = LevelManager.instance;
		Assert.True(manager.getExpendedTime() < manager.getRequiredTime());
		// Same rule as the game's tally: under three coins the time score is fixed at 1000
		// whatever the time.
		int timeScore = coins < 3 ? 1000 : (int)(manager.getRequiredTime() / manager.getExpendedTime() * 1000);
		Assert.True(coins < 3 || timeScore > 1000);
		int score = coins * 500 + movesScore + timeScore;
		Assert.Equal(coins.ToString(), Play.Text("CoinsText"));
		Assert.Equal(score.ToString(), Play.Text("TotalText"));
		p.NoException();
	}

	[Fact]
	public void HighScoreIsSavedAndBeatenShownOnlyWhenBeaten()
	{
		using Play p = Level(1);
		p.Run(Play.FirstLevelWalk, "wait 7");
		// Scores are indexed from zero, so [0, 0] is world 1 level 1.
		int best = ProfileData.instance.m_levelScore[0, 0];
		Assert.Equal(1, Play.Script<UIWidget>("ScoreBeaten").alpha);
		Assert.False(Play.Active("HighScore"));
		// The replayed walk must score below the saved best, so ScoreBeaten is hidden and the
		// stored best and HighScoreText keep the first score.
		p.Run("press ReplayButton;wait 3", Play.FirstLevelWalk, "wait 7");
		Assert.True(int.Parse(Play.Text("TotalText")) < best);
		Assert.Equal(0, Play.Script<UIWidget>("ScoreBeaten").alpha);
		Assert.Equal(best.ToString(), Play.Text("HighScoreText"));
		Assert.Equal(best, ProfileData.instance.m_levelScore[0, 0]);
		p.NoException();
	}

	[Fact]
	public void AchievementsAreWonAtTheirThresholds()
	{
		// The prefs start with 24 + 50 + 24 = 98 coins and each counter at 49, one step below a
		// threshold of 50; each later call then crosses exactly one threshold.
		string[] prefs = Enumerable.Range(0, 24).Select(l => Play.Fused(2, l, 1)).Append(Play.Fused(0, 0, 50)).Append(Play.Fused(0, 2, 24))
			.Concat(new[] { "m_balloonsPopped=49", "m_cloudsRide=49", "m_loseLives=49", "m_killedEnemies=49" }).ToArray();
		using Play p = new Play(prefs);
		p.Run("wait 1");
		ProfileData data = ProfileData.instance;
		System.Func<AchievementManager.Achievements, bool> won = data.isAchievementUnlocked;
		// Reaches 99 coins, enough for world 1's coin achievement but one short of 100 and of
		// world 3's last level.
		data.setLevelCoins(0, 1, 1);
		Assert.True(won(AchievementManager.Achievements.CoinsWorld1));
		Assert.False(won(AchievementManager.Achievements.Get100Coins) || won(AchievementManager.Achievements.CompleteWorld3));
		// The 25th level of world 3 brings the total to 100, so both achievements land on the same
		// call.
		data.setLevelCoins(2, 24, 1);
		Assert.True(won(AchievementManager.Achievements.Get100Coins) && won(AchievementManager.Achievements.CompleteWorld3));
		Assert.False(won(AchievementManager.Achievements.CoinsWorld3));
		// World 2 reaches 99 and the total 199; the next single coin makes 200, and later 299 then
		// 300 check the 300 threshold the same way.
		data.setLevelCoins(1, 0, 59);
		data.setLevelCoins(1, 1, 40);
		Assert.True(won(AchievementManager.Achievements.CoinsWorld2));
		Assert.False(won(AchievementManager.Achievements.Get200Coins));
		data.setLevelCoins(1, 2, 1);
		Assert.True(won(AchievementManager.Achievements.Get200Coins));
		data.setLevelCoins(1, 3, 59);
		data.setLevelCoins(1, 4, 40);
		Assert.False(won(AchievementManager.Achievements.Get300Coins));
		data.setLevelCoins(1, 5, 1);
		Assert.True(won(AchievementManager.Achievements.Get300Coins));
		// Four mask bits, 7, 8, 9 and 13, must be clear before the counters move and all set after
		// one more of each.
		Assert.Equal(0, data.m_achievementMask >> 7 & 0x47);
		data.addBalloonPopped();
		data.addCloudRide();
		data.addLoseLive();
		data.addKillEnemy();
		Assert.Equal(0x47, data.m_achievementMask >> 7 & 0x47);
		p.NoException();
	}

	[Fact]
	public void LevelCoinsAreRestoredUnderTheirOwnWorldAndLevel()
	{
		using Play p = new Play();
		p.Run("wait 1");
		// Coins stored for world 2 level 11 must come back after a restart from the prefs file as
		// the whole total of 3.
		ProfileData.instance.setLevelCoins(1, 10, 3);
		p.Restart();
		p.Run("wait 1");
		Assert.Equal(3, ProfileData.instance.m_totalCoins);
		p.NoException();
	}

	[Fact]
	public void OneSwipeAfterASphereTapMovesToTheNextDoor()
	{
		using Play p = new Play();
		p.Run("load worldSelection_MED", "wait 2", "tap Sphere5", "wait 1", "swipe right", "wait 1");
		// One swipe after tapping Sphere5 must leave Door4 centred at x 0, to two decimals.
		Assert.Equal(0, Play.Pos("Door4").x, 2);
		p.NoException();
	}

	[Fact]
	public void DoorsOpenAtTheirPricesAndTheLastDoorEndsAt550()
	{
		// 79 coins keeps world 3's first level blocked and 80 opens it; Fused(1, 0, 0) stores
		// world 2's first level unblocked with no coins.
		foreach (int coins in new[] { 79, 80 })
		{
			using Play p = new Play(Coins(coins).Append(Play.Fused(1, 0, 0)).ToArray());
			p.Run("load worldSelection_MED", "wait 2");
			Assert.Equal(coins == 80, !ProfileData.instance.m_levelBlocked[2, 0]);
			p.NoException();
		}
		// 549 coins fill 19 levels and 550 does too, with the last holding 10 instead of 9; only
		// 550 lets Door9 load the final scene.
		foreach (int coins in new[] { 549, 550 })
		{
			using Play p = new Play(Coins(coins).ToArray());
			p.Run("load worldSelection_MED", "wait 2", "tap Sphere9", "wait 1", "tap Door9", "wait 1");
			Assert.Equal(coins == 550 ? "Final_MED" : "worldSelection_MED", Engine.currentScene);
			p.NoException();
		}
	}

	[Fact]
	public void TallyOffersTheWorldsWhenTheTotalCrossesAPrice()
	{
		// The walk adds three coins: 40 becomes 43 and crosses nothing, while 37 reaches 40 and 77
		// reaches 80, so both show the unlock offer.
		foreach (int coins in new[] { 40, 37, 77 })
		{
			using Play p = Level(1, Coins(coins).ToArray());
			p.Run(Play.FirstLevelWalk, "wait 5");
			Assert.Equal(coins != 40, Play.Active("UnlockMessage"));
			if (coins == 37)
			{
				p.Run("press UnlockNoButton", "wait 1");
				Assert.False(Play.Active("UnlockMessage"));
			}
			else if (coins == 77)
			{
				p.Run("press UnlockYesButton", "wait 1");
				Assert.Equal("worldSelection_MED", Engine.currentScene);
			}
			p.NoException();
		}
	}

	[Fact]
	public void LevelDataRowsAreTurnedSoTheFirstRowIsAtTheTop()
	{
		using Play p = Level(4);
		// Sorted top to bottom; the x values differ by 0.7, one cell, and the y values by 1.4, two
		// cells.
		Vector3[] at = Kermixes().Select(k => k.transform.position).OrderByDescending(v => v.y).ToArray();
		Assert.Equal(new[] { -0.35f, 0.35f, -1.05f }, at.Select(v => (float)System.Math.Round(v.x, 2)));
		Assert.Equal(new[] { 1.05f, -0.35f, -1.75f }, at.Select(v => (float)System.Math.Round(v.y, 2)));
		Grid grid = LevelManager.instance.getGrid();
		Assert.Equal(Grid.cellContent.block, grid.getCellGridPos(2, 9).content);
		Assert.Equal(Grid.cellContent.block, grid.getCellGridPos(0, 8).content);
		Assert.Equal(Grid.cellContent.none, grid.getCellGridPos(0, 9).content);
		Assert.Equal(Grid.cellContent.door, grid.getCellGridPos(6, 9).content);
		Assert.Equal(Grid.cellContent.door, grid.getCellGridPos(1, 5).content);
		// The Kermix with y between -1 and 0 is the middle one at -0.35, standing on cell (5, 5).
		Assert.Same(grid.getCellGridPos(5, 5), Kermixes().Single(k => k.transform.position.y < 0 && k.transform.position.y > -1).getCurrentCell());
		p.NoException();
	}

	[Fact]
	public void KermixStepsJumpsFallsAndIsStoppedByBlocks()
	{
		using Play p = Level(4);
		p.Run("swipe left", "wait 1");
		// The top and bottom Kermix keep their x while the middle one moves from 0.35 to 0.
		Assert.Equal(new[] { -0.35f, 0, -1.05f }, Kermixes().OrderByDescending(k => k.transform.position.y).Select(k => (float)System.Math.Round(k.transform.position.x, 2)));
		p.NoException();
		using Play q = Level(1);
		List<float> heights = new List<float>();
		q.Run("swipe up");
		// Samples the height every 0.03 s for 0.9 s: the jump must peak no higher than 0.3 and
		// land back at -1.05.
		for (int i = 0; i < 30; i++)
		{
			q.Run("wait 0.03");
			heights.Add(Play.Pos("Kermix").y);
		}
		Assert.InRange(heights.Max(), 0, 0.3f);
		Assert.Equal(-1.05f, heights.Last(), 2);
		q.NoException();
		using Play r = Level(7);
		r.Run("wait 3", "swipe right", "swipe right", "wait 1");
		Assert.Equal(0, Play.Pos("Kermix").x, 2);
		Assert.Equal(-1.05f, Play.Pos("Kermix").y, 2);
		r.NoException();
	}

	[Fact]
	public void VillainTurnsAtTheDoorAndAtThePitEdge()
	{
		// W1L11's floor row ".Kcr.cucD" over "####u##r#": the blue cell under column 4 is open, the door at column 8
		using Play p = Level(11);
		GameObject villain = (GameObject)Object.Instantiate(Resources.Load("Characters/Villano_MED", typeof(GameObject)));
		// Placed on the floor row and written into the dynamic grid's cell as a villager, so the
		// grid sees it there.
		villain.transform.position = new Vector3(0.7f, -1.05f, 0);
		GridCell cell = LevelManager.instance.getDinamicGrid().getCellGridPos(6, 3);
		cell.content = Grid.cellContent.villager;
		cell.character = villain.GetComponent<Villano>();
		List<float> x = new List<float>();
		for (int i = 0; i < 40; i++)
		{
			p.Run("wait 0.2");
			x.Add(villain.transform.position.x);
		}
		// Over 8 s the villain must span 0.35 to 1.05 and come back below 0.36 after reaching
		// 1.05, turning both ways.
		Assert.Equal(0.35f, x.Min(), 2);
		Assert.Equal(1.05f, x.Max(), 2);
		Assert.Contains(x.SkipWhile(v => v < 1.04f), v => v < 0.36f);
		p.NoException();
	}

	[Fact]
	public void PauseStopsTimeAndContinueRestartsIt()
	{
		using Play p = Level(1);
		p.Run("press MenuButton", "wait 1");
		float time = LevelManager.instance.getExpendedTime();
		// A swipe while paused must neither move Kermix from its start at -1.05 nor advance the
		// spent time.
		p.Run("swipe right", "wait 1");
		Assert.True(GameManager.instance.isPaused() && Play.Active("PauseParent"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(time, LevelManager.instance.getExpendedTime());
		Assert.Equal(-1.05f, Play.Pos("Kermix").x, 2);
		Assert.False(Play.Script<UIButton>("ResetButton").enabled);
		p.Run("press ContinueButton", "wait 1");
		Assert.False(GameManager.instance.isPaused() || Play.Active("PauseParent"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(LevelManager.instance.getExpendedTime() > time);
		// Losing focus pauses the game just as the menu button does.
		p.Run("focus off");
		Assert.True(GameManager.instance.isPaused());
		Assert.Equal(0, Time.timeScale);
		p.NoException();
	}

	[Theory]
	[InlineData("", "quit")]
	[InlineData("press SettingsButton", "SettingsPanel off")]
	[InlineData("press SettingsButton;wait 1;press ResetButton", "ResetMessage off")]
	[InlineData("press SettingsButton;wait 1;press CreditsButton", "CreditsScreen off")]
	[InlineData("press PlayButton", "scene main_MED")]
	[InlineData("press PlayButton;wait 1;swipe left;wait 1;tap Door2", "CoinsMessage off")]
	[InlineData("press PlayButton;wait 1;tap Door1", "scene worldSelection_MED")]
	[InlineData("load TestLevel", "PauseParent on")]
	[InlineData("load TestLevel;wait 1;press MenuButton", "PauseParent off")]
	public void BackKeyStepsBackOnEachScreen(string commands, string expected)
	{
		using Play p = new Play("selectedWorld=1", "selectedLevel=1");
		p.Run("load main_MED", "wait 1");
		// Every case starts from main_MED with world 1 level 1 selected, so "load TestLevel" opens
		// that level.
		p.Run(commands, "wait 1", "key escape", "wait 1");
		// Expected is "quit", "scene" plus a scene name, or an object name plus "on" or "off".
		string[] e = expected.Split(' ');
		if (e[0] == "quit")
			Assert.True(Engine.quit);
		else if (e[0] == "scene")
			Assert.Equal(e[1], Engine.currentScene);
		else
			Assert.Equal(e[1] == "on", Play.Active(e[0]));
		p.NoException();
	}
}
