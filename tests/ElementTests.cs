// Job 8: each level element does what its script says, on the level designs of LevelDefinitions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ElementTests
{
	/// <summary>
	/// Joins count single-cell moves, each a swipe followed by a 0.3 s wait, with semicolons.
	/// Steps("right", 2) gives "swipe right;wait 0.3;swipe right;wait 0.3".
	/// </summary>
	static string Steps(string direction, int count)
	{
		return string.Join(";", Enumerable.Repeat("swipe " + direction + ";wait 0.3", count));
	}

	static void IsAt(string name, float x, float y)
	{
		// Both coordinates are compared after rounding to two decimals, so a float such as
		// -1.0500001 still matches -1.05. The expected values here fall on multiples of 0.35.
		Vector3 at = Play.Pos(name);
		Assert.Equal(x, at.x, 2);
		Assert.Equal(y, at.y, 2);
	}

	// a death costs a life and the level starts again, Kermix back at his cell
	static void Restarted(Play p, float x, float y)
	{
		// The one-second wait lets the death and the restart play out first. A loss count of
		// exactly 1 requires this to be the test's first death.
		p.Run("wait 1");
		Assert.True(p.Printed("play kermix_death"));
		Assert.Equal(1, ProfileData.instance.m_loseLives);
		IsAt("Kermix", x, y);
		Assert.False(Play.Active("HudCoin1"));
		p.NoException();
	}

	[Fact]
	public void RockIsPushedFallsIntoThePitCrushesTheStickyAndHoldsKermix()
	{
		using Play p = Play.At(1, 2);
		// Two pushes bring the rock to (0, -1.05), with the sticky one cell to its right.
		p.Run("wait 0.3", Steps("right", 2));
		IsAt("Rock", 0, -1.05f);
		IsAt("Pegajoso", 0.35f, -1.05f);
		// The third push moves the rock one cell right and one down, onto (0.35, -1.4), and one
		// kill is counted.
		p.Run(Steps("right", 1));
		IsAt("Rock", 0.35f, -1.4f);
		Assert.Equal(1, ProfileData.instance.m_killedEnemies);
		p.Run(Steps("right", 1));
		IsAt("Kermix", 0.35f, -1.05f);
		Assert.Null(Play.Script<Pegajoso>());
		p.Run(Steps("right", 3), "wait 3");
		// TallyParent becoming active marks the finished level throughout these tests.
		Assert.True(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void BalloonLiftsKermixAndATapPopsIt()
	{
		using Play p = Play.At(1, 5);
		// Three steps and 1.2 s lift Kermix above y = 1. Tapping him pops the balloon, counts one
		// pop and leaves him at (0, 1.05).
		p.Run("wait 0.3", Steps("right", 3), "wait 1.2");
		Assert.True(Play.Active("KermixBalloon"));
		Assert.True(Play.Pos("Kermix").y > 1);
		p.Run("tap Kermix", "wait 0.8");
		Assert.False(Play.Active("KermixBalloon"));
		Assert.Equal(1, ProfileData.instance.m_balloonsPopped);
		IsAt("Kermix", 0, 1.05f);
		p.Run(Steps("left", 2), "wait 3");
		Assert.True(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void BalloonLiftsTheRockATapDropsItOnTheFloorAndItStopsTheCannonballs()
	{
		using Play p = Play.At(1, 13);
		p.Run("wait 0.3;swipe right;wait 1.5");
		Assert.True(Play.Active("RockBalloon"));
		Assert.True(Play.Pos("Rock").y > 1);
		// Tapping the raised rock pops its balloon and drops the rock onto (-0.7, 1.05).
		p.Run("tap Rock;wait 0.5");
		Assert.False(Play.Active("RockBalloon"));
		Assert.Equal(1, ProfileData.instance.m_balloonsPopped);
		IsAt("Rock", -0.7f, 1.05f);
		p.Run("wait 1");
		// A second later the cannonball's x lies between -1 and -0.85, short of the rock at -0.7.
		Assert.InRange(Play.Pos("Canonball").x, -1, -0.85f);
		p.Run(Steps("right", 4), "wait 1.1;tap Kermix;wait 0.3", Steps("right", 2), "wait 3");
		Assert.True(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void VillainTurnsAtTheWallAndCannonballsKillItAndKermix()
	{
		using Play p = Play.At(1, 6);
		// The villain is sampled at 1.5 s, 2.3 s and 3 s: first at -0.35, then at 0, then gone
		// with one kill counted.
		p.Run("wait 0.5;swipe right;wait 1");
		IsAt("Villano", -0.35f, -1.05f);
		p.Run("wait 0.8");
		IsAt("Villano", 0, -1.05f);
		p.Run("wait 0.7");
		Assert.Null(Play.Script<Villano>());
		Assert.Equal(1, ProfileData.instance.m_killedEnemies);
		// After Kermix's death the level is rebuilt, so the villain's script exists again.
		p.Run("swipe right;wait 0.8;swipe right;wait 3");
		Restarted(p, -1.05f, 0);
		Assert.NotNull(Play.Script<Villano>());
	}

	[Fact]
	public void CloudCarriesTheRockIntoTheVillainAndAgainstTheWallWhereItBreaks()
	{
		using Play p = Play.At(1, 9);
		p.Run("wait 2;swipe right;wait 1.8");
		Assert.Equal(0, Play.Pos("Rock").y, 2);
		Assert.Equal(0.35f, Play.Pos("Villano").x, 2);
		p.Run("swipe right;wait 2.7");
		IsAt("Rock", 1.05f, 0);
		Assert.Equal(1, ProfileData.instance.m_killedEnemies);
		p.Run("wait 0.9");
		IsAt("Rock", 1.05f, -1.05f);
		// No active cloud may remain right of x = 1.25.
		Assert.DoesNotContain(Engine.Objects(), o => o.activeInHierarchy && o.name == "Cloud" && o.transform.position.x > 1.25f);
		p.Run("wait 2;swipe right;wait 3");
		Assert.True(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void CloudsCarryKermix()
	{
		using Play p = Play.At(1, 8);
		p.Run("wait 2.3;swipe right;wait 2.5");
		Assert.True(Play.Pos("Kermix").x > 0);
		Assert.Equal(1, ProfileData.instance.m_cloudsRide);
		p.Run("swipe right;wait 0.3;swipe right;wait 0.3;swipe left;wait 0.8;swipe left;wait 2.3;swipe left;wait 0.3;swipe left;wait 3");
		Assert.True(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void VillainWalksIntoKermixAndKillsHim()
	{
		using Play p = Play.At(1, 6);
		// With only 0.1 s between the two steps, the villain has moved left of x = 0 within a
		// second.
		p.Run("wait 0.3;swipe right;wait 0.1;swipe right;wait 1");
		Assert.True(Play.Pos("Villano").x < 0);
		Restarted(p, -1.05f, 0);
	}

	[Fact]
	public void StickyCrawlsRoundTheFloorAndKills()
	{
		using Play p = Play.At(1, 7);
		p.Run("wait 0.3;swipe right;swipe right;wait 1");
		Restarted(p, -0.7f, 0);
		// After 8 s more, the sticky is at y = -1.75 with x between -1.2 and 0.5.
		p.Run("wait 8");
		Assert.Equal(-1.75f, Play.Pos("Pegajoso").y, 2);
		Assert.InRange(Play.Pos("Pegajoso").x, -1.2f, 0.5f);
		p.NoException();
	}

	[Fact]
	public void DovesEatTheRockAndKermixAndTurnAtMarkers()
	{
		using Play p = Play.At(1, 10);
		List<float> heights = new List<float>();
		p.Run("wait 0.3");
		// The loop runs 36 steps: a swipe at i = 0, 4, ..., 20 (six swipes) and a 0.1 s wait at
		// the other 30, so 3 s of waits. The dove's height is recorded after every step.
		for (int i = 0; i < 6 * 4 + 12; i++)
		{
			p.Run(i < 24 && i % 4 == 0 ? "swipe right" : "wait 0.1");
			heights.Add(Play.Pos("Paloma_Vertical").y);
		}
		Assert.Null(Play.Script<Rock>());
		Assert.Equal(1, ProfileData.instance.m_killedEnemies);
		Assert.Equal(-1.05f, heights.Min(), 2);
		Assert.Equal(-0.35f, heights.Max(), 2);
		Assert.True(heights.Last() < -0.5f);
		p.Run("swipe right;wait 4");
		Restarted(p, -1.4f, -1.05f);
	}

	[Fact]
	public void SpikesKillAJumpFromBelow()
	{
		using Play p = Play.At(1, 3);
		p.Run("wait 0.5", Steps("right", 3), "swipe up;wait 1");
		Restarted(p, -1.05f, -1.05f);
	}

	[Fact]
	public void HudSwitchTogglesRedAndBlueBlocks()
	{
		using Play p = Play.At(1, 11);
		// Reads the content at grid arguments (3, 3), (6, 3) and (4, 2). Only i = 4 uses row 2.
		Grid.cellContent[] Cells() => new[] { 3, 6, 4 }.Select(i => LevelManager.instance.getGrid().getCellGridPos(i, i == 4 ? 2 : 3).content).ToArray();
		p.Run("wait 0.3", Steps("right", 2));
		IsAt("Kermix", -0.7f, -1.05f);
		Assert.Equal(new[] { Grid.cellContent.block, Grid.cellContent.none, Grid.cellContent.none }, Cells());
		// Each press swaps the three cells between block, none, none and none, block, block.
		p.Run("press SwitchBlocksButton;wait 0.3", Steps("right", 3));
		Assert.Equal(new[] { Grid.cellContent.none, Grid.cellContent.block, Grid.cellContent.block }, Cells());
		Assert.True(Play.Active("SwitchBlockClicked"));
		p.Run("press SwitchBlocksButton;wait 0.3", Steps("right", 3), "wait 3");
		Assert.True(Play.Active("TallyParent"));
		p.NoException();
	}

	[Fact]
	public void TimedCoinsVanishAndIceSlides()
	{
		using Play p = Play.At(1, 16);
		p.Run("wait 5.5");
		Assert.NotNull(Play.Script<Coin>("Coin_Time_6seconds"));
		p.Run("wait 2");
		Assert.Null(Play.Script<Coin>("Coin_Time_6seconds"));
		Assert.NotNull(Play.Script<Coin>("Coin_Time_9seconds"));
		p.Run("wait 6");
		// Because of ??, this is null only when neither the 9- nor the 12-second coin remains.
		Assert.Null(Play.Script<Coin>("Coin_Time_9seconds") ?? Play.Script<Coin>("Coin_Time_12seconds"));
		p.Run(Steps("right", 3), "wait 1.5");
		IsAt("Kermix", 1.4f, -1.05f);
		Assert.False(Play.Active("HudCoin1"));
		p.NoException();
	}

	[Fact]
	public void TiltingTurnsGravityInWorldFiveOnly()
	{
		using Play p = Play.At(1, 1);
		p.Run("wait 0.3;tilt landscapeLeft;wait 1");
		// Assert.Equal calls Vector2.Equals, which compares components exactly rather than with
		// the approximate ==. In world 1 a tilt leaves gravity at (0, -1).
		Assert.Equal(new Vector2(0, -1), GameManager.instance.m_gravity);
		p.NoException();
		using Play q = Play.At(5, 1);
		q.Run("wait 0.3", Steps("right", 4), "tilt landscapeLeft;wait 1");
		// In world 5 the same tilt turns gravity to (-1, 0), and Kermix ends at (-1.05, -1.05).
		Assert.Equal(new Vector2(-1, 0), GameManager.instance.m_gravity);
		IsAt("Kermix", -1.05f, -1.05f);
		q.Run("tilt portraitUpsideDown;wait 1");
		Assert.Equal(new Vector2(0, 1), GameManager.instance.m_gravity);
		q.Run("wait 2");
		Assert.True(Play.Active("TallyParent"));
		q.NoException();
	}
}
