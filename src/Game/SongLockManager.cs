/*
 * Answers lock, price and affordability queries by scanning the two price arrays in order and
 * reading PlayerPrefs unlock flags. An unlock signal marks the flag, subtracts the price through
 * ScoreManager.StoreRemnants and then announces the unlock. Songs and levels use the same path and
 * differ only in their key and in how the caller names the selection. The resolvers and listeners
 * are added in Awake and removed in OnDestroy.
 */
using System;

using UnityEngine;

using Common.Query;
using Common.Signal;

using Game.Models;

using Stats.Score;

namespace Game
{
	/// <summary>
	/// A song or level with a price entry is locked until bought with stored gems; one without is
	/// free, with a zero price. Unlocks are kept in PlayerPrefs.
	/// </summary>
	public class SongLockManager : MonoBehaviour
	{
		/// <summary>
		/// This is the same prefix as ScoreManager's, so CanAfford reads the gem totals that
		/// ScoreManager writes, under keys STORED_REMNANT0 to STORED_REMNANT3.
		/// </summary>
		private const string STORED_REMNANT = "STORED_REMNANT";
		/// <summary>
		/// For example, song "Echo" by "Ana" is unlocked under the key "UNLOCKED_SONG_Echo_Ana".
		/// </summary>
		private const string UNLOCKED_SONG = "UNLOCKED_SONG_";
		private const string UNLOCKED_LEVEL = "UNLOCKED_LEVEL_";

		[SerializeField]
		private SongPriceData[] songPrices;

		[SerializeField]
		private LevelPriceData[] levelPrices;

		private void Awake()
		{
			Assertion.AssertNotNull(songPrices);
			Assertion.AssertNotNull(levelPrices);

			GameSignals.UNLOCK_SONG.AddListener(UnlockSong);
			GameSignals.UNLOCK_LEVEL.AddListener(UnlockLevel);

			QuerySystem.RegisterResolver("IsSongLocked", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				string songName = (string)request.GetParameter("SongName");
				string artist = (string)request.GetParameter("Artist");
				// A song with no price entry is never locked. A priced song stays locked until its
				// flag reads 1.
				result.Set(FindSongPrice(songName, artist) != null && !IsUnlocked(SongKey(songName, artist)));
			});
			// One resolver serves all three names and reads the difficulty from the request, so
			// the query name itself selects nothing.
			QuerySystem.RegisterResolver("IsEasyLevelLocked", ResolveIsLevelLocked);
			QuerySystem.RegisterResolver("IsNormalLevelLocked", ResolveIsLevelLocked);
			QuerySystem.RegisterResolver("IsHardLevelLocked", ResolveIsLevelLocked);

			QuerySystem.RegisterResolver("GetSongPriceData", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				SongPriceData price = FindSongPrice((string)request.GetParameter("SongName"), (string)request.GetParameter("Artist"));
				// An unpriced song gets a fresh entry with four zero counts. CanAffordSong on it
				// then only compares each stored count with 0, and buying it spends nothing.
				result.Set(price ?? new SongPriceData());
			});
			QuerySystem.RegisterResolver("GetLevelPriceData", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				LevelPriceData price = FindLevelPrice(request.GetParameter);
				result.Set(price ?? new LevelPriceData());
			});

			QuerySystem.RegisterResolver("CanAffordSong", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				// The caller passes a price entry, for example one taken from GetSongPriceData,
				// and the entry is not looked up again here.
				result.Set(CanAfford(Price((SongPriceData)request.GetParameter("SongPriceData"))));
			});
			QuerySystem.RegisterResolver("CanAffordLevel", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				result.Set(CanAfford(Price((LevelPriceData)request.GetParameter("LevelPriceData"))));
			});
		}

		private void OnDestroy()
		{
			GameSignals.UNLOCK_SONG.RemoveListener(UnlockSong);
			GameSignals.UNLOCK_LEVEL.RemoveListener(UnlockLevel);

			QuerySystem.RemoveResolver("IsSongLocked");
			QuerySystem.RemoveResolver("IsEasyLevelLocked");
			QuerySystem.RemoveResolver("IsNormalLevelLocked");
			QuerySystem.RemoveResolver("IsHardLevelLocked");
			QuerySystem.RemoveResolver("GetSongPriceData");
			QuerySystem.RemoveResolver("GetLevelPriceData");
			QuerySystem.RemoveResolver("CanAffordSong");
			QuerySystem.RemoveResolver("CanAffordLevel");
		}

		/// <summary>
		/// The three level queries differ only in the "SelectedDifficulty" their caller sends.
		/// </summary>
		private void ResolveIsLevelLocked(IQueryRequest request, IMutableQueryResult result)
		{
			// For example, "Echo", "Ana" and "hard" give the key "UNLOCKED_LEVEL_Echo_Ana_hard".
			result.Set(FindLevelPrice(request.GetParameter) != null && !IsUnlocked(LevelKey(request.GetParameter)));
		}

		private SongPriceData FindSongPrice(string songName, string artist)
		{
			// The scan is linear and the first match wins, so a later duplicate entry is ignored.
			for(int i = 0; i < songPrices.Length; i++)
			{
				if(songPrices[i].SongName == songName && songPrices[i].Artist == artist)
				{
					return songPrices[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Reads "SelectedSongName", "SelectedSongArtist" and "SelectedDifficulty" from a query or
		/// a signal.
		/// </summary>
		private LevelPriceData FindLevelPrice(Func<string, object> getParameter)
		{
			string songName = (string)getParameter("SelectedSongName");
			string artist = (string)getParameter("SelectedSongArtist");
			string difficulty = (string)getParameter("SelectedDifficulty");
			for(int i = 0; i < levelPrices.Length; i++)
			{
				// String == compares case-sensitively, so "Hard" matches no entry, and such a
				// level counts as free.
				if(levelPrices[i].SongName == songName && levelPrices[i].Artist == artist && levelPrices[i].Difficulty == difficulty)
				{
					return levelPrices[i];
				}
			}
			return null;
		}

		private static string SongKey(string songName, string artist)
		{
			return UNLOCKED_SONG + songName + "_" + artist;
		}

		private static string LevelKey(Func<string, object> getParameter)
		{
			// The parameters are objects joined by string concatenation, so a missing (null) value
			// adds an empty piece rather than failing.
			return UNLOCKED_LEVEL + getParameter("SelectedSongName") + "_" + getParameter("SelectedSongArtist") + "_"
				+ getParameter("SelectedDifficulty");
		}

		private static bool IsUnlocked(string key)
		{
			// Only the value 1 counts as unlocked. A key that was never set gives the default 0.
			return PlayerPrefs.GetInt(key, 0) == 1;
		}

		/// <summary>
		/// The gem counts of a song or level price, in stored gem order.
		/// </summary>
		private static int[] Price(SongPriceData price)
		{
			// The order must match index i in CanAfford and StoreRemnants. A LevelPriceData fits
			// here because it derives from SongPriceData.
			return new int[] { price.Low, price.Mid1, price.Mid2, price.High };
		}

		/// <summary>
		/// Every stored gem count must be at least its price.
		/// </summary>
		private static bool CanAfford(int[] price)
		{
			for(int i = 0; i < price.Length; i++)
			{
				// For example, stored {5, 2, 0, 1} against price {3, 2, 1, 0} fails at index 2,
				// because 0 < 1.
				if(PlayerPrefs.GetInt(STORED_REMNANT + i, 0) < price[i])
				{
					return false;
				}
			}
			return true;
		}

		private void UnlockSong(ISignalParameters parameters)
		{
			// The price comes from "SongPriceData" while the key comes from "SongName" and
			// "Artist", so the caller must send values that belong together.
			Buy(Price((SongPriceData)parameters.GetParameter("SongPriceData")),
				SongKey((string)parameters.GetParameter("SongName"), (string)parameters.GetParameter("Artist")));
			// This is sent after the flag is set and the gems are spent, so listeners that query
			// lock state or stored counts see the new values.
			GameSignals.SONG_UNLOCKED.Dispatch();
		}

		private void UnlockLevel(ISignalParameters parameters)
		{
			Buy(Price((LevelPriceData)parameters.GetParameter("LevelPriceData")), LevelKey(parameters.GetParameter));
			GameSignals.LEVEL_UNLOCKED.Dispatch();
		}

		private static void Buy(int[] price, string unlockKey)
		{
			// The check runs before any write. The flag is set before StoreRemnants because its
			// PlayerPrefs.Save also persists this flag.
			Assertion.Assert(CanAfford(price), "Can't afford " + unlockKey);
			PlayerPrefs.SetInt(unlockKey, 1);
			// Each count is negated: price {3, 2, 1, 0} becomes StoreRemnants({-3, -2, -1, 0}).
			ScoreManager.StoreRemnants(Array.ConvertAll(price, count => -count));
		}
	}
}
