/*
 * Gathers per-level remnant counts from node signals, each scaled by a multiplier that the combo
 * counter and combo end signals drive. LOAD_LEVEL zeroes the counts and the combo. Level
 * completion or a save request adds the counts to four totals kept in PlayerPrefs. The static
 * StoreRemnants also takes negative counts, which is how SongLockManager spends gems.
 */
using UnityEngine;

using Common.Query;
using Common.Signal;

using Game;

namespace Stats.Score
{
	/// <summary>
	/// Counts the remnants collected in a level with the combo multiplier, and keeps the stored
	/// remnants (gems) in PlayerPrefs.
	/// </summary>
	public class ScoreManager : MonoBehaviour
	{
		private const int REMNANT_TYPES = 4;
		private const int COMBO_PER_MULTIPLIER = 10;
		private const string STORED_REMNANT = "STORED_REMNANT";

		private readonly int[] collectedRemnants = new int[REMNANT_TYPES];
		private int combo;
		/// <summary>
		/// This starts equal to the 1x value, so the reset at level load sends no
		/// MULTIPLIER_CHANGED unless a combo had raised the multiplier.
		/// </summary>
		private int multiplier = (int)GameConstants.Multiplier.Multiplier1x;

		private void Awake()
		{
			GameSignals.LOAD_LEVEL.AddListener(OnLoadLevel);
			GameSignals.COMBO_COUNTER.AddListener(OnComboCounter);
			GameSignals.COMBO_END.AddListener(OnComboEnd);
			GameSignals.SOUND_NODE_ACQUIRED.AddListener(OnSoundNodeAcquired);
			GameSignals.LEVEL_COMPLETED.AddListener(OnLevelCompleted);
			GameSignals.SAVE_ACQUIRED_REMNANTS.AddListener(OnSaveAcquiredRemnants);

			QuerySystem.RegisterResolver("GetCollectedRemnantCount", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				// Index must be 0 to 3. Counts cover the current level only and stay readable
				// after completion until the next LOAD_LEVEL.
				result.Set(collectedRemnants[(int)request.GetParameter("Index")]);
			});

			QuerySystem.RegisterResolver("GetStoredRemnantCount", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				// This reads PlayerPrefs directly, so it reflects spends made through
				// StoreRemnants by any caller.
				result.Set(PlayerPrefs.GetInt(STORED_REMNANT + (int)request.GetParameter("Index"), 0));
			});
		}

		private void OnDestroy()
		{
			GameSignals.LOAD_LEVEL.RemoveListener(OnLoadLevel);
			GameSignals.COMBO_COUNTER.RemoveListener(OnComboCounter);
			GameSignals.COMBO_END.RemoveListener(OnComboEnd);
			GameSignals.SOUND_NODE_ACQUIRED.RemoveListener(OnSoundNodeAcquired);
			GameSignals.LEVEL_COMPLETED.RemoveListener(OnLevelCompleted);
			GameSignals.SAVE_ACQUIRED_REMNANTS.RemoveListener(OnSaveAcquiredRemnants);

			QuerySystem.RemoveResolver("GetCollectedRemnantCount");
			QuerySystem.RemoveResolver("GetStoredRemnantCount");
		}

		private void OnLoadLevel(ISignalParameters parameters)
		{
			for(int i = 0; i < REMNANT_TYPES; i++)
			{
				collectedRemnants[i] = 0;
			}

			// OnComboEnd ignores its parameters. It is reused here to zero the combo and drop the
			// multiplier.
			OnComboEnd(parameters);
		}

		/// <summary>
		/// The multiplier is 1 + combo / 10, at most 5x; combos 10, 20, 30 and 40 also send their
		/// praise text.
		/// </summary>
		private void OnComboCounter(ISignalParameters parameters)
		{
			combo++;
			// Integer division drives the steps: combo 9 gives 1, combo 10 gives 2, and combo 39
			// gives 4. Combo 60 gives 7, which Mathf.Min cuts to the Multiplier5x value.
			SetMultiplier(Mathf.Min(1 + combo / COMBO_PER_MULTIPLIER, (int)GameConstants.Multiplier.Multiplier5x));

			if(combo % COMBO_PER_MULTIPLIER == 0 && combo <= COMBO_PER_MULTIPLIER * 4)
			{
				GameSignals.COMBO_COUNTER_TRIGGER.ClearParameters();
				// Combo 10 sends Nice + 0 and combo 40 sends Nice + 3, so the four texts must
				// follow Nice in enum order. Combo 50 fails the check above and sends no text.
				GameSignals.COMBO_COUNTER_TRIGGER.AddParameter("ComboText", (int)GameConstants.ComboText.Nice + combo / COMBO_PER_MULTIPLIER - 1);
				GameSignals.COMBO_COUNTER_TRIGGER.Dispatch();
			}
		}

		private void OnComboEnd(ISignalParameters parameters)
		{
			combo = 0;
			SetMultiplier((int)GameConstants.Multiplier.Multiplier1x);
		}

		private void SetMultiplier(int value)
		{
			// Skipping equal values means MULTIPLIER_CHANGED goes out only when the value really
			// changes, such as at combo 10 or on a combo end above 1x.
			if(value == multiplier)
			{
				return;
			}

			multiplier = value;
			GameSignals.MULTIPLIER_CHANGED.ClearParameters();
			GameSignals.MULTIPLIER_CHANGED.AddParameter("Multiplier", multiplier);
			GameSignals.MULTIPLIER_CHANGED.Dispatch();
		}

		private void OnSoundNodeAcquired(ISignalParameters parameters)
		{
			int index = (int)parameters.GetParameter("Index");
			// Each node adds the current multiplier. At 3x, for example, index 2 gains 3.
			collectedRemnants[index] += multiplier;

			GameSignals.REMNANT_COUNT_UPDATED.ClearParameters();
			GameSignals.REMNANT_COUNT_UPDATED.AddParameter("Index", index);
			GameSignals.REMNANT_COUNT_UPDATED.AddParameter("Count", collectedRemnants[index]);
			GameSignals.REMNANT_COUNT_UPDATED.Dispatch();
		}

		private void OnLevelCompleted(ISignalParameters parameters)
		{
			StoreRemnants(collectedRemnants);
		}

		private void OnSaveAcquiredRemnants(ISignalParameters parameters)
		{
			StoreRemnants((int[])parameters.GetParameter("ScoreArray"));
		}

		/// <summary>
		/// Adds the counts to the stored remnants (a spend adds negative counts) and saves them.
		/// </summary>
		public static void StoreRemnants(int[] remnants)
		{
			// The method is static and needs no instance, so SongLockManager can spend through it.
			// It takes exactly four counts, one per remnant type.
			Assertion.Assert(remnants.Length == REMNANT_TYPES);
			for(int i = 0; i < REMNANT_TYPES; i++)
			{
				// For example, a stored 5 with -3 added becomes 2.
				PlayerPrefs.SetInt(STORED_REMNANT + i, PlayerPrefs.GetInt(STORED_REMNANT + i, 0) + remnants[i]);
			}
			// Save writes every modified preference, including an unlock flag set just before this
			// call.
			PlayerPrefs.Save();

			GameSignals.STORED_REMNANTS_SET.Dispatch();
			GameSignals.STORED_REMNANTS_CHANGED.Dispatch();
		}
	}
}
