/*
 * Checks the store: the daily free video and the other video rewards, the gem packs bought through
 * billing, and how often the video offer appears. Each reward is checked as an equal count in all
 * four stored slots. The store must return to the screen it was opened from, title or level
 * select.
 */
using System;
using Xunit;
using UnityEngine;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>
	/// The store, its gem packs through billing and its videos.
	/// </summary>
	public class StoreTests
	{
		/// <summary>
		/// Every reward in these tests changes Stored(0) to Stored(3) by the same amount, so one
		/// count checks all four.
		/// </summary>
		private static void AllStored(int count)
		{
			for(int i = 0; i < 4; i++)
			{
				Assert.Equal(count, Stored(i));
			}
		}

		[Fact]
		public void StoreReturnsWhereItOpenedGivesTheDailyVideoOnceAndCountsItsOfferShowings()
		{
			// Saving the date a day back makes the daily free video available.
			ToTitle("pref DateSaved " + DateTime.UtcNow.AddDays(-1));
			Run("signal RequestOpenStore", "wait 1");
			Assert.True(Active("StoreView"));
			Assert.Equal("T: 4 V: 5 DL: True", Text("VideoOfferDebug"));
			Assert.Equal(Color.white, Find("FreeVideoButton").GetComponent<tk2dSprite>().color);

			// The free video adds 5 to each slot, then greys its button and disables its collider,
			// so a second press adds nothing.
			Run("button FreeVideo");
			AllStored(5);
			Assert.Equal(Color.gray, Find("FreeVideoButton").GetComponent<tk2dSprite>().color);
			Assert.False(Find("FreeVideoButton").GetComponent<BoxCollider>().enabled);
			Run("button PokktOfferButton", "wait 0.1");
			Assert.True(Logged("POKKT: Coin received"));
			// The video adds 20, taking each slot from 5 to 25, and hides the offer entry.
			Run("button PokktVideoButton", "wait 0.2");
			AllStored(25);
			Assert.False(Active("PokktEntry"));
			Run("button FreeVideo");
			AllStored(25);
			// Moving the date back a day again lets PlayVidReward give a further 5, 25 + 5 = 30.
			PlayerPrefs.SetString("DateSaved", DateTime.UtcNow.AddDays(-1).ToString());
			Run("call GameStoreScreenController PlayVidReward");
			AllStored(30);

			Run("signal CloseStore", "wait 1");
			Assert.True(Active("TitleView"));
			Assert.False(Active("StoreView"));
			Run("signal Play", "wait 1");
			// The first opening above is showing 1; the offer button appears on showing 5 only.
			for(int showing = 2; showing <= 5; showing++)
			{
				Run("signal RequestOpenStore", "wait 1");
				Assert.Equal(showing == 5, Active("VideoOfferButton"));
				Run("signal CloseStore", "wait 1");
				Assert.True(Active("LevelSelectView"));
				Assert.False(Active("StoreView"));
			}
		}

		[Fact]
		public void GemPacksGoThroughBillingUnpaidAndOnlyACompletedPurchaseSavesThePack()
		{
			ToTitle();
			// Without a completed purchase, both packs are logged as cancelled and nothing is
			// stored.
			Run("signal RequestOpenStore", "wait 1", "button BagOfGemsButton", "button ChestOfGemsBuy");
			Assert.True(Logged("Purchase cancelled: com.example.gems.bag"));
			Assert.True(Logged("Purchase cancelled: com.example.gems.chest"));
			AllStored(0);
			InAppCallback shop = Find("InAppCallback").GetComponent<InAppCallback>();
			Assert.False(shop.isPermanentDoubleCoin());

			// The chest adds 150 and the bag 50, making 200; the all pack adds no gems but turns
			// on permanent double coins.
			Unibiller.CompletePurchaseForTest("com.example.gems.chest");
			AllStored(150);
			Unibiller.CompletePurchaseForTest("com.example.gems.bag");
			AllStored(200);
			Unibiller.CompletePurchaseForTest("com.example.gems.all");
			AllStored(200);
			Assert.True(shop.isPermanentDoubleCoin());
		}

		[Fact]
		public void GameOverVideoAddsItsTwentyToTheShownCountsAndCountsDownTheDaysVideos()
		{
			ToTitle();
			// The game-over video adds 20 to each slot and both counters show 20; the daily video
			// counter is expected to read 4 afterwards.
			Run("call PokktIntegration PlayVideoFromGameOver", "wait 0.2");
			AllStored(20);
			Assert.Equal("20", Text("BlueCount"));
			Assert.Equal("20", Text("RedCount"));
			Assert.Equal(4, PlayerPrefs.GetInt("VID_WATCH_COUNTER"));
		}
	}
}
