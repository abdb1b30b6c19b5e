/*
 * Xunit tests of a level from the difficulty choice through play, combos, failure, completion and
 * the pause menu, driven through GameRun and host commands. StartLevel reboots to level select,
 * clicks a difficulty button and waits 0.28 s. Later fixed waits (4.98 s, 0.48 s, 0.98 s) time
 * lane presses to the chart nodes reaching the runner, so the chart timings, the velocities and
 * Scenes.LaneX fix these numbers. Some tests attach listeners to GameSignals and remove them
 * before the test ends.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using Common.Query;
using Common.Signal;
using Common.Time;
using Host;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// Starting, playing, hitting, completing and pausing a level.
	/// </summary>
	public class LevelTests
	{
		/// <summary>
		/// From level select: clicks the difficulty button; the level loads when the fade is done.
		/// </summary>
		private static void StartLevel(string button)
		{
			ToLevelSelect();
			Run("button " + button, "wait 0.28");
		}

		private static float PlayerZ
		{
			get { return Find("Player").transform.position.z; }
		}

		[Fact]
		public void DifficultyButtonSetsTheVelocityAndOpensTheSongsLevelWithItsMusicChartAndIntro()
		{
			// The index i is cast to Difficulty, so the button order must follow that enum.
			// Velocity and chart node count depend on the difficulty: Easy has 11 nodes, Medium
			// and Hard have 21.
			string[] buttons = { "EasyButton", "MediumButton", "HardButton" };
			float[] velocities = { 1f, 1.5f, 2f };
			int[] nodes = { 11, 21, 21 };
			for(int i = 0; i < 3; i++)
			{
				// Each pass goes through StartLevel and so through Boot, which rebuilds the game
				// for that difficulty.
				StartLevel(buttons[i]);
				Assert.True(Logged("Analytics: Neon Drift = " + (Difficulty)i));
				Assert.Equal(velocities[i], QuerySystem.Query<float>("GetPlayerVelocity"));
				Assert.True(Logged("Loading level: Level1"));
				Assert.True(Logged("Audio: Bgm stops Neon Drift"));
				Assert.Equal("Neon Drift", Find("Playing").GetComponent<AudioSource>().clip.name);
				Assert.Equal(nodes[i], Find("SoundNodes").GetComponent<SongNodesSource>().Song.Count);
				Assert.True(Active("SongTitle"));
				Assert.Equal("The Lanes", Text("SongArtist"));
				Assert.False(Active("PlayCameraRig"));
				// After 4 s the player has moved between velocity × 4 and 2.5% more; for Medium
				// that is 6 to 6.15. By then the intro rig has given way to the play camera.
				Run("wait 4");
				Assert.InRange(PlayerZ, velocities[i] * 4f, velocities[i] * 4.1f);
				Assert.False(Active("SongTitle"));
				Assert.True(Active("PlayCameraRig"));
				Assert.False(Active("IntroRig"));
			}
		}

		[Fact]
		public void SongCountsInSpawnsChartNodesAheadOnTheirLanesAndCompletesAtTheClipsEnd()
		{
			StartLevel("MediumButton");
			// At 3.9 s the music has not started and no guideline shows, but nodes are already
			// spawned ahead of the player on their lanes' x positions. By 4.1 s the music plays.
			Run("wait 3.9");
			Assert.False(Logged("Audio: Playing plays"));
			Assert.False(Active("Guideline0"));
			GameObject[] spawned = Engine.Objects.Where(o => o.name.EndsWith("Node(Clone)") && o.activeSelf).ToArray();
			Assert.NotEmpty(spawned);
			Assert.All(spawned, node => Assert.True(node.transform.position.z > PlayerZ));
			Assert.Equal(Scenes.LaneX[0], Find("LowNode(Clone)").transform.position.x);
			Assert.Equal(Scenes.LaneX[1], Find("Mid1Node(Clone)").transform.position.x);
			Run("wait 0.2");
			Assert.True(Logged("Audio: Playing plays Neon Drift"));
			Assert.True(Active("Guideline0"));
			GameObject first = Find("LowNode(Clone)");
			// Eight seconds on, the first node has been reclaimed and no results view shows yet.
			// The Medium view appears 4.2 s later, when the music stops.
			Run("wait 8");
			Assert.False(first.activeSelf);
			Assert.False(Active("EasyView") || Active("MediumView"));
			Run("wait 4.2");
			Assert.True(Active("MediumView"));
			Assert.True(Logged("Audio: Playing stops Neon Drift"));
		}

		[Fact]
		public void LaneKeysAndTouchesCollectNodesInRangeBuildTheComboAndMissesResetIt()
		{
			StartLevel("EasyButton");
			// The waits put the first press on the first chart node. The ten presses go to lanes
			// 0, 1, a touch at lane 2's x, 3, 0, 1, 2, 3, 0, 1, each 0.98 s apart except 0.96 s
			// after the touch.
			Run("wait 4.98");
			for(int k = 0; k < 10; k++)
			{
				Run(k == 2 ? "touch " + Scenes.LaneX[2] + " 300" : "lane " + k % 4, "wait " + (k == 2 ? 0.96f : 0.98f));
				if(k == 8)
				{
					// After nine hits there is no multiplier yet. The tenth hit brings 2x and the
					// Nice praise.
					Assert.False(Active("Multiplier2x"));
				}
			}
			Assert.Equal(Scenes.LaneX[2], Find("PlayerView").transform.position.x);
			Assert.Equal(new[] { "3", "4", "2", "2" }, Enumerable.Range(0, 4).Select(i => Text("RemnantCount" + i)));
			Assert.True(Active("Multiplier2x"));
			Assert.True(Active("Nice"));
			Assert.True(Logged("Audio: SFXCombo0 plays"));

			// This lane 3 press is a miss and drops the multiplier. The lane 2 press that follows
			// still collects, raising count 2 from 2 to 3 and scaling its label up.
			Run("lane 3");
			Assert.False(Active("Multiplier2x"));
			Run("lane 2");
			Assert.Equal("3", Text("RemnantCount2"));
			Assert.True(Find("RemnantCount2").transform.localScale.x > 1.05f);
			Run("wait 1");
			Assert.False(Active("Nice"));
		}

		[Fact]
		public void EachTenthComboStepRaisesTheMultiplierUpToFiveWithItsPraise()
		{
			// The validator is driven directly on the booted menus, with no level loaded. Each
			// pass requests a LowNode from the pool at the validator's own position and checks it,
			// so every pass is a hit.
			Boot();
			NodeCollisionValidator validator = Find("Validator0").GetComponent<NodeCollisionValidator>();
			PrefabManager pool = Find("SoundNodes").GetComponent<PrefabManager>();
			string[] badges = { "Multiplier2x", "Multiplier3x", "Multiplier4x", "Multiplier5x" };
			string[] praises = { "Nice", "Awesome", "Excellent", "Perfect" };
			for(int hit = 1; hit <= 45; hit++)
			{
				pool.Request("LowNode", validator.transform.position, Quaternion.identity);
				validator.CheckNode();
				// The step is hit / 10, capped at 4: hits 10 to 19 show 2x, and hits from 40 on
				// show 5x. Praise shows only on hits 10, 20, 30 and 40, and the 1 s wait between
				// hits clears it.
				int step = System.Math.Min(hit / 10, 4);
				Assert.Equal(Enumerable.Range(1, 4).Select(i => i == step), badges.Select(Active));
				Assert.Equal(Enumerable.Range(1, 4).Select(i => i == step && hit % 10 == 0 && hit <= 40), praises.Select(Active));
				Run("wait 1");
			}
			// 45 hits scored with the multiplier: 9 at 1x, 10 each at 2x, 3x and 4x, and 6 at 5x,
			// giving 9 + 20 + 30 + 40 + 30 = 129.
			Assert.Equal("129", Text("RemnantCount0"));
		}

		[Fact]
		public void TwentyMissesInARowFailTheLevelWithTheFailSoundOnEveryFourth()
		{
			StartLevel("EasyButton");
			// Each lane 3 press from here counts as a miss.
			Run("wait 0.3");
			int failed = 0;
			Signal.SignalListener onFailed = parameters => failed++;
			GameSignals.LEVEL_FAILED.AddListener(onFailed);
			try
			{
				for(int i = 1; i <= 20; i++)
				{
					Run("lane 3");
					// This is integer division: the fail sound has played once after 4 misses,
					// twice after 8 and five times after 20. LEVEL_FAILED fires only on the 20th
					// miss, and a 21st miss does not fire it again.
					Assert.Equal(i / 4, Engine.Log.Count(line => line == "Audio: SFXFail plays Fail"));
					Assert.Equal(i == 20 ? 1 : 0, failed);
				}
				Run("lane 3");
				Assert.Equal(1, failed);
			}
			finally
			{
				GameSignals.LEVEL_FAILED.RemoveListener(onFailed);
			}
		}

		[Fact]
		public void CompletedLevelShowsTheCountsAndDifficultyAndAddsThemToTheStoredGems()
		{
			ToTitle("pref STORED_REMNANT1 3");
			// On Hard, the first press lands at 4.98 s and the later presses follow 0.48 s apart,
			// two of them together. After 12 s more the results show.
			Run("signal Play", "wait 1", "button HardButton", "wait 0.28", "wait 4.98", "lane 0", "wait 0.48", "lane 1", "lane 3", "wait 0.48", "lane 2");
			Run("wait 12");
			Assert.True(Active("HardView"));
			Assert.False(Active("EasyView"));
			Assert.Equal(new[] { "1", "1", "1", "1" }, new[] { "Blue", "Green", "Yellow", "Red" }.Select(c => Text(c + "Count")));
			// One gem of each colour was collected, so each stored slot rises by one: the preset 3
			// in slot 1 becomes 4, and the other slots go from 0 to 1.
			Assert.Equal(new[] { 1, 4, 1, 1 }, Enumerable.Range(0, 4).Select(Stored));
			Assert.Equal("4", Text("StoredGreenCount"));
			Assert.Equal(4f, PSNScore.Instance.PSN_SCore);
			Assert.True(PSNScore.Instance.skor1 && PSNScore.Instance.skor4);
		}

		[Fact]
		public void PauseStopsWorldMusicAndHudThenResumeRestartAndQuitEachWithItsDialog()
		{
			StartLevel("EasyButton");
			Run("wait 5", "signal PauseRequested");
			// z is read right after pausing. A second of waiting and a lane press then move
			// nothing and collect nothing.
			float z = PlayerZ;
			Assert.True(Active("PauseMenu"));
			Assert.False(Active("RemnantCounts"));
			Assert.False(Find("Playing").GetComponent<AudioSource>().isPlaying);
			Run("wait 1", "lane 0");
			Assert.Equal(z, PlayerZ);
			Assert.Equal("0", Text("RemnantCount0"));

			Run("signal ResumeRequested", "wait 1");
			Assert.False(Active("PauseMenu"));
			Assert.True(Active("RemnantCounts"));
			Assert.True(Find("Playing").GetComponent<AudioSource>().isPlaying);
			// After resuming, one second at world scale 1 moves z by 1 at Easy's velocity.
			// Precision 1 compares to one decimal place.
			Assert.Equal(z + 1f, PlayerZ, 1);

			Run("signal PauseRequested", "signal RequestGamerestart");
			Assert.True(Active("RestartDialog"));
			Assert.False(Active("PauseObjects"));
			Run("signal CancelGameexit");
			Assert.False(Active("RestartDialog"));
			Assert.True(Active("PauseObjects"));
			// Each dispatch of SHOW_GUIDELINES counts as one gate enter.
			int gateEnters = 0;
			Signal.SignalListener countGate = parameters => gateEnters++;
			GameSignals.SHOW_GUIDELINES.AddListener(countGate);
			Run("signal RequestGamerestart", "signal GamemenuRestartRequested", "wait 0.5");
			Assert.False(Active("PauseMenu"));
			// After the restart Level1 has loaded twice, but only one Level1Environment exists,
			// and the player is back near the start.
			Assert.Equal(2, Engine.Log.Count(line => line == "Loading level: Level1"));
			Assert.Single(Engine.Objects, o => o.name == "Level1Environment");
			Assert.InRange(PlayerZ, 0.1f, 0.3f);

			// Halving the world time scale halves the speed: 1 s now moves z by 0.5, and the
			// pooled WORLD_TIME reference reports 0.5.
			Find("TimeReferenceManager").GetComponent<TimeReferenceManager>().SetWorldTimeScale(0.5f);
			z = PlayerZ;
			Run("wait 1");
			Assert.Equal(z + 0.5f, PlayerZ, 1);
			Assert.Equal(0.5f, TimeReferencePool.GetInstance().Get(TimeReferenceManager.WORLD_TIME).TimeScale);
			Run("wait 4");
			GameSignals.SHOW_GUIDELINES.RemoveListener(countGate);
			// One gate, entered once by each of the runner's four validators and its missed-node detector.
			Assert.Equal(5, gateEnters);

			Run("signal PauseRequested", "signal RequestGamequit");
			Assert.True(Active("QuitDialog"));
			Run("signal GamemenuLeaveGameRequested", "wait 0.5");
			Assert.True(Active("LevelSelectView"));
			Assert.False(Active("PauseMenu"));
			Assert.True(Logged("Audio: Playing stops Neon Drift"));
			// Starting a level again after quitting still leaves a single environment object.
			Run("signal NextSong", "wait 0.5", "button EasyButton", "wait 0.5");
			Assert.Single(Engine.Objects, o => o.name.EndsWith("Environment"));
		}
	}
}
