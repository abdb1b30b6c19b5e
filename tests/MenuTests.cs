/*
 * Xunit tests of the flow before any level: the scene load order at start, language-specific
 * objects, the storyboard and its skip, the title screen and level select's song carousel. They go
 * through GameRun and read the engine log, the active objects and QuerySystem's answers for the
 * top input layer and the active language.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using UnityEngine;
using Common.Query;
using Common.Signal;
using Host;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// The start, the storyboard, the title screen and level select.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void MainLoadsTheScenesInOrderAndLocalizedObjectsFollowTheBuildLanguage()
		{
			// The expected order of the "Loading level" lines up to the title. The whole filtered
			// log must equal it, so any added, missing or moved scene load fails the test.
			string[] order = { "Pokkt", "System", "EnvironmentGenerator", "Player", "Audio", "SpawnObjects", "LevelData", "LevelManager",
				"CharacterPopup", "TitleScreen", "LevelSelect", "GameMenu", "LevelFailed", "LevelCompleted", "InitialSplash", "Storyboard",
				"GameStore", "ButtonDetection", "RateUs" };
			ToTitle();
			Assert.Equal(order.Select(scene => "Loading level: " + scene), Engine.Log.Where(line => line.StartsWith("Loading level")));
			Assert.Equal(LocalizationState.WORLD, QuerySystem.Query<LocalizationState>("SetActiveLanguage"));
			Assert.True(Active("LogoEnglish"));
			Assert.False(Active("LogoChinese"));
			Assert.True(Active("LocalizedBadge"));

			// The CHINA start is done by hand because Boot always resets in WORLD. It swaps which
			// logo shows and hides the badge.
			Program.Reset(LocalizationState.CHINA);
			Program.Start();
			Run("wait 1", "signal Skipstoryboard", "wait 1");
			Assert.Equal(LocalizationState.CHINA, QuerySystem.Query<LocalizationState>("SetActiveLanguage"));
			Assert.False(Active("LogoEnglish"));
			Assert.True(Active("LogoChinese"));
			Assert.False(Active("LocalizedBadge"));
		}

		[Fact]
		public void StoryboardPlaysThenFadesToTheTitleByTimeOrBySkip()
		{
			Boot();
			Run("wait 1");
			Assert.True(Active("StoryboardView"));
			Assert.True(Find("StoryPage").GetComponent<Animator>().GetBool("PlayPage"));
			Assert.Equal("Storyboard", QuerySystem.Query<string>("GetTopInputLayer"));
			// Left alone, the storyboard has not reached the title after about 32 s (Boot's 0.1 s
			// plus 1 and 31) but has after 2 s more.
			Run("wait 31");
			Assert.False(Active("TitleView"));
			Run("wait 2");
			Assert.True(Active("TitleView"));
			Assert.False(Active("Storyboard"));
			Assert.Equal("TitleScreen", QuerySystem.Query<string>("GetTopInputLayer"));

			Boot();
			List<string> popped = new List<string>();
			// Records the name of each popped input layer, so the test can check that the skip
			// pops Storyboard.
			Signal.SignalListener onPop = parameters => popped.Add((string)parameters.GetParameter("InputLayerName"));
			GameSignals.POP_INPUT_LAYER.AddListener(onPop);
			Run("wait 1", "signal Skipstoryboard");
			GameSignals.POP_INPUT_LAYER.RemoveListener(onPop);
			Assert.Contains("Storyboard", popped);
			// Right after the skip the login logos show and the skip button hides. The title
			// appears one second later.
			Assert.True(Active("UIAppLogin") && Active("LogoLogin"));
			Assert.False(Active("SkipButton"));
			Assert.False(Active("TitleView"));
			Run("wait 1");
			Assert.True(Active("TitleView"));
			Assert.False(Active("Storyboard"));
			Assert.Equal("TitleScreen", QuerySystem.Query<string>("GetTopInputLayer"));
		}

		[Fact]
		public void TitlePlaysAndOpensThePrivacyPolicy()
		{
			ToTitle();
			Assert.True(Logged("AdMob: banner shown"));
			Run("button HintCloseButton", "signal OpenPrivacyPolicy");
			Assert.False(Active("HintPanel"));
			Assert.True(Logged("OpenURL: http://publisher.example/index.php/privacy-policy/"));

			Run("signal Play", "wait 1");
			// Pressing Play raises the ads counter to 1 and swaps the title for level select.
			Assert.True(Logged("UnityAds: counter 1"));
			Assert.False(Active("MoreGamesButton"));
			Assert.False(Active("TitleView"));
			Assert.True(Active("LevelSelectView"));
			Assert.Equal("LevelSelect", QuerySystem.Query<string>("GetTopInputLayer"));
		}

		[Fact]
		public void LevelSelectRotatesThroughTheSongsWithWrapAroundAndPlaysTheirPreviews()
		{
			ToLevelSelect();
			Assert.Equal("Neon Drift", Text("SongNameLabel"));
			Assert.True(Logged("Audio: Bgm plays Neon Drift"));

			Run("signal NextSong", "wait 0.5");
			Assert.Equal("Glass Tempo", Text("SongNameLabel"));
			Assert.Equal("Mira Vale", Text("ArtistLabel"));
			// Each song turns WorldView by 120° about y: the second song is at 120. Two PrevSong
			// signals from the second song wrap past the first to the third, at 240.
			Assert.Equal(120f, Find("WorldView").transform.rotation.eulerAngles.y, 1);
			Assert.True(Logged("Audio: Bgm plays Glass Tempo"));

			Run("signal PrevSong", "wait 0.5", "signal PrevSong", "wait 0.5");
			Assert.Equal("Last Signal", Text("SongNameLabel"));
			Assert.Equal(240f, Find("WorldView").transform.rotation.eulerAngles.y, 1);
			// Two NextSong signals sent with no wait between them both take effect, going from the
			// third song round to the second.
			Run("signal NextSong", "signal NextSong", "wait 1");
			Assert.Equal("Glass Tempo", Text("SongNameLabel"));

			Run("signal RequestOpenTitle", "wait 1");
			Assert.False(Active("LevelSelectView"));
			Assert.True(Active("TitleView"));

			Run("signal Play", "wait 1");
			// Once LevelSelectController is destroyed, RequestOpenTitle no longer brings the title
			// back, so that controller is what answers it.
			Object.Destroy(Find("LevelSelect").GetComponent<LevelSelectController>());
			Run("wait 0.1", "signal RequestOpenTitle", "wait 1");
			Assert.False(Active("TitleView"));
		}
	}
}
