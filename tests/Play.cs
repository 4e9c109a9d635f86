// The game as the host runs it: a fresh PlayerPrefs file, every printed line kept, host commands run one by one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every Play drives the same static Engine and Game, which is why the assembly attribute runs
/// tests one at a time.
/// </summary>
public class Play : IDisposable
{
	// world 1 level 1: six steps right past three coins to the door
	public const string FirstLevelWalk = "swipe right;swipe right;swipe right;swipe right;swipe right;swipe right";

	public readonly List<string> lines = new List<string>();
	/// <summary>
	/// Each Play gets its own temp file, deleted on Dispose.
	/// </summary>
	public readonly string prefs = Path.GetTempFileName();

	// starts the game at its boot scene; prefs are "key=value" lines written first
	public Play(params string[] prefLines)
	{
		File.WriteAllLines(prefs, prefLines);
		Restart();
	}

	public void Restart()
	{
		// Output goes to the Play started or restarted last. Lines are never cleared, so checks
		// also see lines from before a restart.
		Engine.output = lines.Add;
		Game.Start(prefs);
	}

	// a level of a world, just loaded
	public static Play At(int world, int level, params string[] prefLines)
	{
		// World and level are 1-based, as selectedWorld and selectedLevel take them. This only
		// loads the level; callers wait.
		Play p = new Play(prefLines.Append("selectedWorld=" + world).Append("selectedLevel=" + level).ToArray());
		return p.Run("load TestLevel");
	}

	// each command, or commands separated by ';'
	public Play Run(params string[] commands)
	{
		// Empty entries are dropped, so "" or a trailing ';' runs nothing.
		foreach (string command in commands.SelectMany(c => c.Split(';', StringSplitOptions.RemoveEmptyEntries)))
		{
			Game.Run(command);
			// Flushing after each command puts its output in lines before the next command runs.
			Engine.Flush();
		}
		return this;
	}

	public static GameObject Obj(string name)
	{
		return Game.Find(name);
	}

	public static bool Active(string name)
	{
		return Obj(name).activeInHierarchy;
	}

	public static T Script<T>(string name = null) where T : Component
	{
		// With no name, this returns the first component of type T on any object.
		return Engine.Objects().Where(o => name == null || o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(s => s != null);
	}

	public static string Text(string name)
	{
		return Obj(name).GetComponent<UILabel>().text;
	}

	public static Vector3 Pos(string name)
	{
		return Obj(name).transform.position;
	}

	public bool Printed(string text)
	{
		return lines.Any(l => l.Contains(text));
	}

	public int Count(string text)
	{
		return lines.Count(l => l.Contains(text));
	}

	// level value as ProfileData keeps it: coins << 25 | blocked << 24 | score
	public static string Fused(int world, int level, int coins, bool blocked = false, int score = 0)
	{
		// Fused(0, 0, 3) is 3 << 25 = 100663296, and Fused(9, 0, 30, true) is 1006632960 |
		// 16777216 = 1023410176. Score must stay under 2^24 and coins under 64 to fit an int.
		return "levelFused" + world + "_" + level + "=" + (coins << 25 | (blocked ? 1 : 0) << 24 | score);
	}

	// the game prints a script's exception instead of throwing it
	public void NoException()
	{
		Engine.Flush();
		// This covers every line since the Play started, restarts included.
		Assert.DoesNotContain(lines, l => l.Contains("Exception") || l.StartsWith("error:"));
	}

	public void Dispose()
	{
		Engine.output = Console.WriteLine;
		File.Delete(prefs);
	}
}
