/*
 * Shared helpers for the xunit tests, brought in with using static. Boot resets the host in the
 * WORLD language, clears the login and from-title flags, runs any setup commands, starts the game
 * and waits 0.1 s. ToTitle and ToLevelSelect then add fixed waits and signals on top of Boot, and
 * the lookups read Engine.Objects, the engine log and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Game;
using Host;

namespace Game.Tests
{
	/// <summary>
	/// The game started through the host's scene builders and played with the host's commands.
	/// </summary>
	public static class GameRun
	{
		public static void Boot(params string[] commands)
		{
			Program.Reset(LocalizationState.WORLD);
			FB.IsLoggedIn = false;
			ScreenDirector.isFromTitleScreen = false;
			// The commands run before Program.Start, so pref commands passed to ToTitle or
			// ToLevelSelect are in place before the game starts.
			Run(commands);
			Program.Start();
			Program.Wait(0.1f);
		}

		/// <summary>
		/// Boots and skips the storyboard to the title screen.
		/// </summary>
		public static void ToTitle(params string[] prefs)
		{
			Boot(prefs);
			Run("wait 1", "signal Skipstoryboard", "wait 1");
		}

		public static void ToLevelSelect(params string[] prefs)
		{
			ToTitle(prefs);
			Run("signal Play", "wait 1");
		}

		public static void Run(params string[] commands)
		{
			foreach(string command in commands)
			{
				Program.Run(command);
			}
		}

		public static GameObject Find(string name)
		{
			// Throws if no object has the name. When several share it, the first in Engine.Objects
			// is returned, inactive ones included.
			return Engine.Objects.First(o => o.name == name);
		}

		public static bool Active(string name)
		{
			return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);
		}

		public static string Text(string name)
		{
			return Find(name).GetComponent<tk2dTextMesh>().text;
		}

		public static bool Logged(string text)
		{
			return Engine.Log.Any(line => line.Contains(text));
		}

		public static int Stored(int index)
		{
			return PlayerPrefs.GetInt("STORED_REMNANT" + index);
		}
	}
}
