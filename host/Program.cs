// The host: plays Unity's part. It starts the game at its boot scene, then reads commands from
// standard input, one a line, and runs frames of 1/30 s after each (see README).
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
			Game.Start(string.IsNullOrEmpty(prefs) ? "playerprefs.txt" : prefs);
			string line;
			while (!Engine.quit && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line == "" || line.StartsWith("#"))
					continue;
				if (line == "quit")
					break;
				try
				{
					Game.Run(line);
				}
				catch (Exception e)
				{
					Engine.Print("error: " + e.Message);
				}
				Engine.Flush();
			}
			Engine.Flush();
		}
	}
}
