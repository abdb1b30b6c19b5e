/*
 * Xunit tests that drive the game through the host's text commands (wait, key, trigger, drag,
 * worldscale, signal, touch, pause) and then read back Engine.Objects, the engine log and each
 * object's Program.Inspect text. Each test starts from a fresh Program.Reset, either through
 * GameRun's Boot and menu helpers or through Tester. Tester resets with the second argument set to
 * true and runs its commands without calling Program.Start, and the first test shows that this
 * reaches Level1 with no title or game menu. The assertions match exact formatted text, so the
 * spacing and decimal formats of Inspect and of the log lines are part of what they check.
 */
using System;
using System.Linq;
using Xunit;
using UnityEngine;
using Host;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// The debug starts, visualizer-triggered spawns and the small effects.
	/// </summary>
	public class DebugAndEffectsTests
	{
		/// <summary>
		/// Inspects the first object with that name, and Find throws if there is none. Tests match
		/// substrings of the returned text.
		/// </summary>
		private static string Inspect(string name)
		{
			return Program.Inspect(Find(name));
		}

		private static void Tester(params string[] commands)
		{
			Program.Reset(LocalizationState.WORLD, true);
			Run(commands);
		}

		[Fact]
		public void TesterOpensALevelWithoutMenusAndSpaceCompletesItAndRestampsTheVideoDate()
		{
			// After 6 s the player is past z 10 and the intro camera's Start flag is set. Pressing
			// Space then dispatches the victory and clears that flag.
			Tester("wait 6");
			Assert.True(Logged("Loading level: Level1"));
			Assert.True(Logged("Audio: Playing plays Neon Drift"));
			Assert.True(Find("Player").transform.position.z > 10);
			Assert.DoesNotContain(Engine.Objects, o => o.name == "TitleScreen" || o.name == "GameMenu");
			Assert.True(Find("IntroCamera").GetComponent<Animator>().GetBool("Start"));
			Run("key Space");
			Assert.True(Logged("Warning: Victory Signal Dispatched"));
			Assert.False(Find("IntroCamera").GetComponent<Animator>().GetBool("Start"));

			// A date in the past is stored before the title comes up. Pressing Space there must
			// overwrite DateSaved with today's UTC date, and the comparison is by day only, so the
			// time of day written does not matter.
			ToTitle("pref DateSaved 2020-01-01 00:00:00");
			Run("key Space");
			Assert.Equal(DateTime.UtcNow.Date, DateTime.Parse(PlayerPrefs.GetString("DateSaved")).Date);
		}

		[Fact]
		public void TriggersSpawnTheirPrefabAtTheirPlaceAndANodePassedByThePlayerIsReclaimed()
		{
			// Each trigger's spawn lands at its trigger's own place: the prop at (640, 200, 30)
			// and the node at BeatNode's position.
			Tester("wait 0.5", "trigger BeatProps", "trigger BeatNode");
			Assert.StartsWith("Prop(Clone) at (640.00, 200.00, 30.00)", Inspect("Prop(Clone)"));
			// The active and z == 12 filters single out this spawn among other LowNode clones.
			// Single throws if there are none or several.
			GameObject node = Engine.Objects.Single(o => o.name == "LowNode(Clone)" && o.activeSelf && o.transform.position.z == 12);
			Assert.Equal(Find("BeatNode").transform.position, node.transform.position);
			// The node is still active 10 s later and inactive 1 s after that, once the player has
			// passed it.
			Run("wait 10");
			Assert.True(node.activeSelf);
			Run("wait 1");
			Assert.False(node.activeSelf);
		}

		[Fact]
		public void GlowSwingsBetweenItsTwoColours()
		{
			Boot();
			// Boot has already waited 0.1 s, so the checks fall about 1.98 s after start (mid
			// grey, 0.5) and 3.98 s after start (full white).
			Run("wait 1.88");
			Assert.Contains("glow colour RGBA(0.500, 0.500, 0.500, 1.000)", Inspect("Glow"));
			Run("wait 2");
			Assert.Contains("glow colour RGBA(1.000, 1.000, 1.000, 1.000)", Inspect("Glow"));
		}

		[Fact]
		public void TheLevelSceneSetsItsSkybox()
		{
			ToLevelSelect();
			// The last line of Show names the skybox. Level select keeps the title's sky, and the
			// second song's level sets its own.
			Assert.EndsWith("Skybox: TitleSky\n", Program.Show());
			Run("signal NextSong", "wait 0.5", "button EasyButton", "wait 2");
			Assert.EndsWith("Skybox: Level2Sky\n", Program.Show());
		}

		[Fact]
		public void TheSplashJinglePlaysAfterItsDelay()
		{
			Boot();
			// Boot's 0.1 s plus 0.8 s puts this check at 0.9 s, before the jingle; another 0.3 s
			// (1.2 s in all) is after it. The delay therefore lies between those two times.
			Run("wait 0.8");
			Assert.False(Logged("SplashJingle plays"));
			Run("wait 0.3");
			Assert.True(Logged("Audio: SplashJingle plays Jingle"));
		}

		[Fact]
		public void ADragGivesAVelocityThatSlowsToRestAndIsFrozenWhileWorldTimeIsPaused()
		{
			const string REST = "velocity step (0.00, 0.00, 0.00)";
			ToLevelSelect();
			// Dragging from x 640 to x 600 reports drag (40, 0, 0), which is the start minus the
			// end.
			Run("drag 640 360 600 360");
			string released = Inspect("WorldDrag");
			Assert.Contains("dragging False, drag (40.00, 0.00, 0.00)", released);
			Assert.DoesNotContain(REST, released);
			// While the scale is 0 the shown step is zero. Setting the scale back to 1 restores
			// the inspected text exactly, so the pause changed no stored velocity.
			Run("worldscale 0", "wait 1");
			Assert.Contains(REST, Inspect("WorldDrag"));
			Run("worldscale 1");
			Assert.Equal(released, Inspect("WorldDrag"));
			// After 1 s of running time it is still moving, and by 1.6 s it is at rest.
			Run("wait 1");
			Assert.DoesNotContain(REST, Inspect("WorldDrag"));
			Run("wait 0.6");
			Assert.Contains(REST, Inspect("WorldDrag"));
		}

		[Fact]
		public void SignalsGoOutOneFrameAfterWakingAndWhenTheRunnerEntersTheGate()
		{
			// This uses Reset and Start by hand instead of Boot, and steps one frame at a time, so
			// the test can find the exact frame on which StoryPage's PlayPage flag first appears.
			Program.Reset(LocalizationState.WORLD);
			Program.Start();
			while(!Active("StoryPage"))
			{
				Program.Wait(Program.FRAME);
			}
			// On the frame StoryPage first becomes active there is no PlayPage entry yet; one
			// frame later it reads [PlayPage, True].
			Assert.DoesNotContain("PlayPage", Inspect("StoryPage"));
			Program.Wait(Program.FRAME);
			Assert.Contains("[PlayPage, True]", Inspect("StoryPage"));

			ToLevelSelect();
			// Pausing 7 s into the level hides the RemnantCounts HUD. After the restart and 4 s of
			// play it is active again.
			Run("button EasyButton", "wait 7", "signal PauseRequested", "wait 0.1");
			Assert.False(Active("RemnantCounts"));
			Run("signal GamemenuRestartRequested", "wait 4");
			Assert.True(Active("RemnantCounts"));
		}

		[Fact]
		public void ThePauseFlagFollowsTheApplicationAndTheSampleLogsEachTouchsTapCount()
		{
			Boot();
			Run("pause true");
			Assert.Contains("paused True", Inspect("ButtonDetection"));
			Run("pause false");
			Assert.Contains("paused False", Inspect("ButtonDetection"));
			Run("touch 160 300");
			// The count is of log lines that are exactly "1", whole-line matches unlike Logged's
			// substring test. The touch must produce two of them.
			Assert.Equal(2, Engine.Log.Count(line => line == "1"));
		}
	}
}
