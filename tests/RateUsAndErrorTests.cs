/*
 * Checks the rate-us prompt shown after leaving a game, its once-a-day limit kept through
 * LAST_RATE_DATE, and the error message's open and close signals.
 */
using System;
using Xunit;
using UnityEngine;
using Common.Query;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// The rate-us prompt after leaving a game, and the error message.
	/// </summary>
	public class RateUsAndErrorTests
	{
		private static void LeaveGame()
		{
			// Leaves a completed level, asks for the level-select screen and waits a second for
			// the transition to finish.
			Run("signal LevelCompletedLeaveGameRequested", "signal RequestScreenTransition Signal=OpenLevelSelect", "wait 1");
		}

		[Fact]
		public void RatePromptShowsAfterLeavingAGameAtMostOnceADayAndRateOrCloseHidesIt()
		{
			ToLevelSelect();
			Assert.False(Active("RateUsView"));

			LeaveGame();
			// While shown, the prompt holds the top input layer; rating or closing hands it back
			// to LevelSelect.
			Assert.True(Active("RateUsView"));
			Assert.Equal("RateUs", QuerySystem.Query<string>("GetTopInputLayer"));
			Run("signal GotoRateUs");
			Assert.True(Logged("OpenURL: market://details?id=com.example.temporun"));
			Assert.False(Active("RateUsView"));
			Assert.Equal("LevelSelect", QuerySystem.Query<string>("GetTopInputLayer"));

			LeaveGame();
			Assert.False(Active("RateUsView"));

			// Moving the last rate date two days back allows the prompt again on the next leave.
			PlayerPrefs.SetString("LAST_RATE_DATE", DateTime.Now.AddDays(-2).ToString());
			LeaveGame();
			Assert.True(Active("RateUsView"));
			Run("signal CloseRateUs");
			Assert.False(Active("RateUsView"));
			Assert.Equal("LevelSelect", QuerySystem.Query<string>("GetTopInputLayer"));
		}

		[Fact]
		public void ErrorMessageOpensAndCloses()
		{
			ToTitle();
			Run("signal OpenError");
			Assert.True(Active("ErrorMessage"));
			Run("signal CloseError");
			Assert.False(Active("ErrorMessage"));
		}
	}
}
