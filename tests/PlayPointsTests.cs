/*
 * Drives the game through GameRun's scripted commands to check that play points are booked after a
 * completed level, that the voucher window reacts to the network state, and that coupons spend
 * points through the coupon service. The first test checks points and the window. The second
 * checks the coupon flow: spending, refusal for lack of points, retries with no connection, and a
 * reply that isn't JSON. Network replies arrive over real time, so the coupon test polls with
 * SleepUntil instead of waiting a fixed time.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;
using UnityEngine;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// Play points, the voucher window and coupons redeemed through the store's coupon service.
	/// </summary>
	public class PlayPointsTests
	{
		/// <summary>
		/// Runs frames in real time until the coupon service's answer has been handled.
		/// </summary>
		private static void SleepUntil(Func<bool> done)
		{
			// The condition is checked before each 0.1 s sleep, so a reply that is already handled
			// costs no wait, and the ceiling is 100 sleeps, about 10 s; the final assertion fails
			// the test if the reply never came.
			for(int i = 0; i < 100 && !done(); i++)
			{
				Run("sleep 0.1");
			}
			Assert.True(done());
		}

		[Fact]
		public void PointsAreBookedSignedInOrNotAndTheVoucherWindowChecksTheConnection()
		{
			ToTitle();
			try
			{
				string[] completeLevel = { "signal SoundNodeAcquired Index=0", "signal SoundNodeAcquired Index=1", "signal SoundNodeAcquired Index=2", "signal SoundNodeAcquired Index=3", "signal LevelCompleted" };
				Run(completeLevel);
				Run("call PSNScore ScoreSet");
				Assert.True(Logged("PSN: earned 4 points, balance 4"));
				// Signed out, the points are still booked (balance 4), but the points text stays
				// hidden.
				Assert.False(Find("PSNText").GetComponent<MeshRenderer>().enabled);
				// A second completion after login books the same 4 points again, taking the
				// balance to 8, and now the text is shown.
				Run("signal LevelCompleted", "login", "call PSNScore ScoreSet");
				Assert.True(Logged("PSN: earned 4 points, balance 8"));
				Assert.Equal("You have earned 4 Play Points", Text("PSNText"));

				// With the network off, the window opens but shows only the no-connection notice
				// and writes no PSN_Coins pref; with it on, the balance of 8 is stored.
				Run("net off", "button PSNButton");
				Assert.True(Active("VoucherContent"));
				Assert.True(Active("NoInternetConnection"));
				Assert.False(Active("PrivacyButton"));
				Assert.False(PlayerPrefs.HasKey("PSN_Coins"));
				Run("net on", "button PSNButton");
				Assert.False(Active("NoInternetConnection"));
				Assert.Equal(8, PlayerPrefs.GetInt("PSN_Coins"));

				// hideAllPSN false hides all four title buttons, and true shows them all again.
				Run("call PSNManager hideAllPSN false");
				Assert.False(Active("PSNButton") || Active("FBButton") || Active("HintButton") || Active("PrivacyButton"));
				Run("call PSNManager hideAllPSN true");
				Assert.True(Active("PSNButton") && Active("FBButton") && Active("HintButton") && Active("PrivacyButton"));
			}
			finally
			{
				// FB.IsLoggedIn is static, so it is reset even on failure to keep later tests
				// signed out.
				FB.IsLoggedIn = false;
			}
		}

		[Fact]
		public void CouponIsCreatedThroughTheServiceRefusedWithoutCoinsAndRetriedThriceWithNoConnection()
		{
			ToTitle("pref PSN_Coins 8");
			Find("PSNApi").GetComponent<API_PSN>().Transaction(8, true);
			// Choosing Coupon0 turns the "Active" object on, and choosing Coupon1 turns it off
			// again.
			Run("button PSNButton", "call RedeemButton OnClickCoupon Coupon0 5 10 true");
			Assert.True(Active("Active"));
			Run("call RedeemButton OnClickCoupon Coupon1 5 10 true");
			Assert.False(Active("Active"));

			// Coupon1 costs 5 of the 8 points: 8 - 5 leaves 3, both in the log and in the pref.
			Run("button RedeemButton");
			SleepUntil(() => Logged("PSN code window"));
			Assert.True(Logged("PSN: spent 5 points, balance 3"));
			Assert.Equal(3, PlayerPrefs.GetInt("PSN_Coins"));

			Run("button RedeemButton", "sleep 0.5");
			Assert.True(Logged("You don't have enough Money"));

			// Coupon2 costs 3; with no connection the request is logged as retried three times
			// before the error window, and nothing is spent.
			Run("net off", "call RedeemButton OnClickCoupon Coupon2 3 10 true", "button RedeemButton");
			SleepUntil(() => Active("ErrorWindow"));
			Assert.Equal(3, Engine.Log.Count(line => line.Contains("ERROR ~ TRYING AGAIN")));
			Assert.Equal(3, PlayerPrefs.GetInt("PSN_Coins"));
			// Once back online, the same request yields a second code window and spends the last 3
			// points.
			Run("net on", "button RedeemButton");
			SleepUntil(() => Engine.Log.Count(line => line.Contains("PSN code window")) == 2);
			Assert.Equal(0, PlayerPrefs.GetInt("PSN_Coins"));

			// A page that isn't JSON, as a server's error page: no coupon, nothing spent.
			PlayerPrefs.SetInt("PSN_Coins", 3);
			// Hidden first so that SleepUntil waits for a fresh error window and not the one left
			// from the retries.
			Find("ErrorWindow").SetActive(false);
			// The private url field is pointed at a path the coupon server doesn't serve.
			typeof(RedeemButton).GetField("url", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Find("RedeemButton").GetComponent<RedeemButton>(), Host.Program.Coupons.BaseUrl + "missing");
			Run("button RedeemButton");
			SleepUntil(() => Active("ErrorWindow"));
			Assert.Equal(3, PlayerPrefs.GetInt("PSN_Coins"));
			Assert.Equal(2, Engine.Log.Count(line => line.Contains("PSN code window")));
		}
	}
}
