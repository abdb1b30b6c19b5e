/*
 * Drives the song-select lock UI: whether the selected song and its easy, normal and hard levels
 * are locked, the price and stored-remnant labels, and the song and level unlock confirmations.
 * Handlers ask QuerySystem for lock state or prices, then toggle views and dispatch aura, unlock
 * or can't-afford signals. Fields carry state between handlers: CheckSelectedSong sets
 * selectedSong and CurrentSongUnlocked, SetSongData copies the displayed title and artist, and
 * GetSelectedLevelValues stores the difficulty ConfirmUnlockLevel reads.
 */
using UnityEngine;
using Game.Models;
using Common.Query;
using Common.Signal;
using System;
using Common;

namespace Game
{
	public class LockedViewController : MonoBehaviour
	{
		/// <summary>
		/// Set from the SongData parameter of SELECTED_SONG_CHANGED; ConfirmUnlockSong reads it, so
		/// it is null until a song has been selected.
		/// </summary>
		private SongData selectedSong;
		/// <summary>
		/// Copied from the SongName and ArtistName text meshes by SetSongData, so level queries use
		/// the displayed text rather than selectedSong.
		/// </summary>
		private string SongNameVal;
		private string ArtistNameVal;
		/// <summary>
		/// Difficulty from the last VALIDATE_LEVEL_STATE, kept for ConfirmUnlockLevel; null until
		/// GetSelectedLevelValues runs.
		/// </summary>
		private string DifficultySelected;
		
		/// <summary>
		/// Holds the IsSongLocked result, so true means the selected song is locked; the three
		/// level checks change views and auras only while it is false.
		/// </summary>
		bool CurrentSongUnlocked;

		[SerializeField]private GameObject lockedView;

		//Remnants
		bool LoadRemnantsValue;
		 
		/// <summary>
		/// These four labels show the stored remnant counts from GetGemsValue and also the song
		/// prices from ShowAsLocked; whichever wrote last is shown.
		/// </summary>
		[SerializeField]private tk2dTextMesh lowLabel;
		[SerializeField]private tk2dTextMesh mid1Label;
		[SerializeField]private tk2dTextMesh mid2Label;
		[SerializeField]private tk2dTextMesh highLabel;

		/// <summary>
		/// Last values read from PlayerPrefs keys STORED_REMNANT0 to STORED_REMNANT3; GetInt yields
		/// 0 for a missing key.
		/// </summary>
		int StoredRemnant1;
		int StoredRemnant2;
		int StoredRemnant3;
		int StoredRemnant4;

		//	Level Unlock View
		[SerializeField]private tk2dTextMesh lowLevelLabel;
		/// <summary>
		/// Together with lowLevelLabel, filled with the chosen level's Low, Mid1, Mid2 and High
		/// prices by GetSelectedLevelValues.
		/// </summary>
		[SerializeField]private tk2dTextMesh mid1LevelLabel;
		[SerializeField]private tk2dTextMesh mid2LevelLabel;
		[SerializeField]private tk2dTextMesh highLevelLabel;

		/// <summary>
		/// Hidden while the selected song is locked and shown again by ShowAsUnlocked.
		/// </summary>
		[SerializeField]private GameObject[] deactivateWhenLocked;

		/// <summary>
		/// Indexed 0 easy, 1 normal, 2 hard; the Show methods set each index's locked and unlocked
		/// entries to opposite states, so both arrays need at least three entries.
		/// </summary>
		[SerializeField] private GameObject[] LockedLevelView;
		[SerializeField] private GameObject[] UnlockedLevelView;

		// Unlock Confirmation
		[SerializeField]private GameObject unlockConfirmationView;
		/// <summary>
		/// Input layer pushed while the unlock confirmation is open and popped when it closes.
		/// </summary>
		[SerializeField]private string unlockConfirmationInputLayerName;
		
		/// <summary>
		/// Displayed artist and title, read by SetSongData as the song identity for level queries
		/// and level unlocks.
		/// </summary>
		[SerializeField]private tk2dTextMesh ArtistName;
		[SerializeField]private tk2dTextMesh SongName;


		/// <summary>
		/// Asserts the required references, hides both popups, then subscribes the handlers;
		/// OnDestroy removes each subscription added here.
		/// </summary>
		void Awake()
		{
			Assertion.AssertNotNull(lockedView);
			Assertion.AssertNotNull(lowLabel);
			Assertion.AssertNotNull(mid1Label);
			Assertion.AssertNotNull(mid2Label);
			Assertion.AssertNotNull(highLabel);
			Assertion.AssertNotNull(unlockConfirmationView);
			Assertion.AssertNotEmpty(unlockConfirmationInputLayerName);

			lockedView.SetActive(false);
			unlockConfirmationView.SetActive(false);
			
			GameSignals.SELECTED_SONG_CHANGED.AddListener(CheckSelectedSong);
			// The level checks read CurrentSongUnlocked, which CheckSelectedSong writes, and are
			// registered after it on the same signal.
			GameSignals.SELECTED_SONG_CHANGED.AddListener(CheckEasySelectedSongLevel);
			GameSignals.SELECTED_SONG_CHANGED.AddListener(CheckNormalSelectedSongLevel);
			GameSignals.SELECTED_SONG_CHANGED.AddListener(CheckHardSelectedSongLevel);

			GameSignals.REQUEST_UNLOCK_SONG.AddListener(OnRequestUnlockSong);
			GameSignals.CANCEL_SONG_UNLOCK.AddListener(OnCancelSongUnlock);
			GameSignals.CONFIRM_SONG_UNLOCK.AddListener(ConfirmUnlockSong);
			GameSignals.SONG_UNLOCKED.AddListener(OnSongUnlocked);

			GameSignals.CONFIRM_LEVEL_UNLOCK.AddListener(ConfirmUnlockLevel);
			// SONG_UNLOCKED also reaches OnSongUnlocked, which refreshes the normal and hard
			// views; the easy view is handled by this listener and the next one.
			GameSignals.SONG_UNLOCKED.AddListener(ShowEasyAsUnLockedListener);


			GameSignals.SONG_UNLOCKED.AddListener(CheckEasySelectedSongLevel);
			GameSignals.LEVEL_UNLOCKED.AddListener(CheckEasySelectedSongLevel);
			
			GameSignals.LEVEL_UNLOCKED.AddListener(CheckNormalSelectedSongLevel);
			GameSignals.LEVEL_UNLOCKED.AddListener(CheckHardSelectedSongLevel);

			GameSignals.VALIDATE_LEVEL_STATE.AddListener(GetSelectedLevelValues);	
			GameSignals.VALIDATE_LEVEL_STATE.AddListener(ShowLevelDetails);	
			
			// Clearing LoadRemnantsValue makes Update reread the stored counts on the next frame.
			GameSignals.STORED_REMNANTS_SET.AddListener(SetBooleanLoadGems);
		}	
		
		void OnDestroy()
		{
			GameSignals.SELECTED_SONG_CHANGED.RemoveListener(CheckSelectedSong);
			GameSignals.SELECTED_SONG_CHANGED.RemoveListener(CheckEasySelectedSongLevel);
			GameSignals.SELECTED_SONG_CHANGED.RemoveListener(CheckNormalSelectedSongLevel);
			GameSignals.SELECTED_SONG_CHANGED.RemoveListener(CheckHardSelectedSongLevel);

			GameSignals.REQUEST_UNLOCK_SONG.RemoveListener(OnRequestUnlockSong);
			GameSignals.SONG_UNLOCKED.RemoveListener(ShowEasyAsUnLockedListener);

			GameSignals.SONG_UNLOCKED.RemoveListener(CheckEasySelectedSongLevel);
			GameSignals.CANCEL_SONG_UNLOCK.RemoveListener(OnCancelSongUnlock);
			GameSignals.CONFIRM_SONG_UNLOCK.RemoveListener(ConfirmUnlockSong);
			GameSignals.SONG_UNLOCKED.RemoveListener(OnSongUnlocked);

			GameSignals.CONFIRM_LEVEL_UNLOCK.RemoveListener(ConfirmUnlockLevel);
			
			GameSignals.LEVEL_UNLOCKED.RemoveListener(CheckEasySelectedSongLevel);
			GameSignals.LEVEL_UNLOCKED.RemoveListener(CheckNormalSelectedSongLevel);
			GameSignals.LEVEL_UNLOCKED.RemoveListener(CheckHardSelectedSongLevel);

			GameSignals.VALIDATE_LEVEL_STATE.RemoveListener(GetSelectedLevelValues);
			GameSignals.VALIDATE_LEVEL_STATE.RemoveListener(ShowLevelDetails);
			
			GameSignals.STORED_REMNANTS_SET.RemoveListener(SetBooleanLoadGems);
			
		}

		/// <summary>
		/// Takes the identity from the on-screen labels, not from selectedSong, so callers get
		/// whatever text those meshes show at that moment.
		/// </summary>
		public void SetSongData()
		{
			SongNameVal = SongName.text;
			ArtistNameVal = ArtistName.text;
		}

		/// <summary>
		/// The flag starts false, so counts load on the first frame and again after each
		/// STORED_REMNANTS_SET, since GetGemsValue sets it back to true.
		/// </summary>
		void Update()
		{
			if(LoadRemnantsValue == false)
			{
				GetGemsValue();
			}
		}

		void GetGemsValue()
		{
			StoredRemnant1 = PlayerPrefs.GetInt("STORED_REMNANT0");
			StoredRemnant2 = PlayerPrefs.GetInt("STORED_REMNANT1");
			StoredRemnant3 = PlayerPrefs.GetInt("STORED_REMNANT2");
			StoredRemnant4 = PlayerPrefs.GetInt("STORED_REMNANT3");

			lowLabel.SetText ("" + StoredRemnant1);
			mid1Label.SetText ("" + StoredRemnant2);
			mid2Label.SetText ("" + StoredRemnant3);
			highLabel.SetText ("" + StoredRemnant4);
			LoadRemnantsValue = true;
		}

		void SetBooleanLoadGems(ISignalParameters parameters)
		{
			LoadRemnantsValue = false;
		}

		/// <summary>
		/// A locked song dispatches DISABLE_AURA and shows the locked view with its prices; an
		/// unlocked one dispatches SET_LEVEL_UNLOCK_AURA and restores the hidden objects.
		/// </summary>
		void CheckSelectedSong(ISignalParameters parameters)
		{
			this.selectedSong = (SongData)parameters.GetParameter("SongData");
			// Each query runs Start, AddParameter, then Complete<T>, which takes no request
			// argument, with no other query started in between.
			IQueryRequest request = QuerySystem.Start("IsSongLocked");
			request.AddParameter("SongName", this.selectedSong.SongName);
			request.AddParameter("Artist", this.selectedSong.ArtistName);
			
			bool isSongLocked = QuerySystem.Complete<bool>();
			CurrentSongUnlocked = isSongLocked;
			
			if (isSongLocked)
			{
				GameSignals.DISABLE_AURA.Dispatch();
				ShowAsLocked(this.selectedSong.SongName, this.selectedSong.ArtistName);
			}
			else
			{
				GameSignals.SET_LEVEL_UNLOCK_AURA.ClearParameters();
				// isSongLocked is false in this branch, so IsLevelUnlocked is always sent as
				// false.
				GameSignals.SET_LEVEL_UNLOCK_AURA.AddParameter("IsLevelUnlocked",isSongLocked);
				GameSignals.SET_LEVEL_UNLOCK_AURA.Dispatch();
				ShowAsUnlocked();
			}
		}

		/// <summary>
		/// The query runs even for a locked song, but only while CurrentSongUnlocked is false does
		/// it dispatch EASY_AURA and toggle view index 0. Example: unlocked song with a locked easy
		/// level gives AuraEasy true, LockedLevelView[0] on, UnlockedLevelView[0] off.
		/// </summary>
		void CheckEasySelectedSongLevel(ISignalParameters parameters)
		{
			SetSongData();
			string difficulty = "easy";
			IQueryRequest request = QuerySystem.Start("IsEasyLevelLocked");

			request.AddParameter("SelectedSongName", SongNameVal);
			request.AddParameter("SelectedSongArtist", ArtistNameVal);
			request.AddParameter("SelectedDifficulty", difficulty);

			bool isLevelLocked = QuerySystem.Complete<bool>();
			
			if (CurrentSongUnlocked == false)
			{
				if (isLevelLocked)
				{
					GameSignals.EASY_AURA.ClearParameters();
					GameSignals.EASY_AURA.AddParameter("AuraEasy",isLevelLocked);
					GameSignals.EASY_AURA.Dispatch();
					ShowEasyAsLocked();
				}
				else
				{
					GameSignals.EASY_AURA.ClearParameters();
					GameSignals.EASY_AURA.AddParameter("AuraEasy",isLevelLocked);
					GameSignals.EASY_AURA.Dispatch();
					ShowEasyAsUnlocked();
				}
			}
		}

		/// <summary>
		/// Same flow as the easy check for "normal", using NORMAL_AURA and view index 1.
		/// </summary>
		void CheckNormalSelectedSongLevel(ISignalParameters parameters)
		{
			SetSongData();
			string difficulty = "normal";
			IQueryRequest request = QuerySystem.Start("IsNormalLevelLocked");

			request.AddParameter("SelectedSongName", SongNameVal);
			request.AddParameter("SelectedSongArtist", ArtistNameVal);
			request.AddParameter("SelectedDifficulty", difficulty);
			bool isLevelLocked = QuerySystem.Complete<bool>();
			
			if (CurrentSongUnlocked == false)
			{
				if (isLevelLocked)
				{
					GameSignals.NORMAL_AURA.ClearParameters();
					GameSignals.NORMAL_AURA.AddParameter("AuraNormal",isLevelLocked);
					GameSignals.NORMAL_AURA.Dispatch();
					ShowNormalAsLocked();
				}
				else
				{
					GameSignals.NORMAL_AURA.ClearParameters();
					GameSignals.NORMAL_AURA.AddParameter("AuraNormal",isLevelLocked);
					GameSignals.NORMAL_AURA.Dispatch();
					ShowNormalAsUnlocked();
				}
			}
		}

		/// <summary>
		/// Same flow for "hard" with HARD_AURA and view index 2, also logging the query values.
		/// </summary>
		void CheckHardSelectedSongLevel(ISignalParameters parameters)
		{	
			SetSongData();
			string difficulty = "hard";
			IQueryRequest request = QuerySystem.Start("IsHardLevelLocked");
			Debug.Log ("SONG TITLE: " + SongNameVal);
			request.AddParameter("SelectedSongName", SongNameVal);

			Debug.Log ("SONG ARTIST: " + ArtistNameVal);
			request.AddParameter("SelectedSongArtist", ArtistNameVal);

			Debug.Log ("SONG DIFFICULTY: " + difficulty);
			request.AddParameter("SelectedDifficulty", difficulty);
			bool isLevelLocked = QuerySystem.Complete<bool>();
			
			if (CurrentSongUnlocked == false)
			{
				if (isLevelLocked)
				{
					GameSignals.HARD_AURA.ClearParameters();
					GameSignals.HARD_AURA.AddParameter("AuraHard",isLevelLocked);
					GameSignals.HARD_AURA.Dispatch();
					ShowHardAsLocked();
				}
				else
				{
					GameSignals.HARD_AURA.ClearParameters();
					GameSignals.HARD_AURA.AddParameter("AuraHard",isLevelLocked);
					GameSignals.HARD_AURA.Dispatch();
					ShowHardAsUnlocked();
				}
			}
			
		}

		void ShowEasyAsUnLockedListener(ISignalParameters parameters)
		{
			LockedLevelView[0].gameObject.SetActive(false);
			UnlockedLevelView[0].gameObject.SetActive(true);
		}

		void ShowEasyAsLocked()
		{
			LockedLevelView[0].gameObject.SetActive(true);
			UnlockedLevelView[0].gameObject.SetActive(false);
		}

		void ShowEasyAsUnlocked()
		{
			LockedLevelView[0].gameObject.SetActive(false);
			UnlockedLevelView[0].gameObject.SetActive(true);
		}

		void ShowNormalAsLocked()
		{
			LockedLevelView[1].gameObject.SetActive(true);
			UnlockedLevelView[1].gameObject.SetActive(false);
		}
		
		void ShowNormalAsUnlocked()
		{
			LockedLevelView[1].gameObject.SetActive(false);
			UnlockedLevelView[1].gameObject.SetActive(true);
		}

		void ShowHardAsLocked()
		{
			LockedLevelView[2].gameObject.SetActive(true);
			UnlockedLevelView[2].gameObject.SetActive(false);
		}

		void ShowHardAsUnlocked()
		{
			LockedLevelView[2].gameObject.SetActive(false);
			UnlockedLevelView[2].gameObject.SetActive(true);
		}

		/// <summary>
		/// Keeps SelectedDifficulty in DifficultySelected because ConfirmUnlockLevel does not read
		/// its own parameters and must price the same level shown here.
		/// </summary>
		void GetSelectedLevelValues(ISignalParameters parameters)
		{
			SetSongData();
			string difficultySelected = (string)parameters.GetParameter("SelectedDifficulty");
			
			IQueryRequest request = QuerySystem.Start("GetLevelPriceData");
		
			Debug.Log ("SONG TITLE: " + SongNameVal);
			request.AddParameter("SelectedSongName", SongNameVal);

			Debug.Log ("SONG ARTIST: " + ArtistNameVal);
			request.AddParameter("SelectedSongArtist", ArtistNameVal);

			Debug.Log ("SONG DIFFICULTY: " + difficultySelected);
			request.AddParameter("SelectedDifficulty", difficultySelected);
			
			DifficultySelected = difficultySelected;

			LevelPriceData levelPriceData = QuerySystem.Complete<LevelPriceData>();

			lowLevelLabel.SetText( levelPriceData.Low.ToString() );
			mid1LevelLabel.SetText( levelPriceData.Mid1.ToString() );
			mid2LevelLabel.SetText( levelPriceData.Mid2.ToString() );
			highLevelLabel.SetText( levelPriceData.High.ToString() );
		}

		/// <summary>
		/// ShowAsUnlocked reverses the overlay and the hidden objects but leaves these price labels
		/// as written here.
		/// </summary>
		void ShowAsLocked(string songName, string artistName)
		{
			lockedView.SetActive(true);

			IQueryRequest request = QuerySystem.Start("GetSongPriceData");
			request.AddParameter("SongName", songName);
			request.AddParameter("Artist", artistName);
			SongPriceData songPriceData = QuerySystem.Complete<SongPriceData>();

			lowLabel.SetText( songPriceData.Low.ToString() );
			mid1Label.SetText( songPriceData.Mid1.ToString() );
			mid2Label.SetText( songPriceData.Mid2.ToString() );
			highLabel.SetText( songPriceData.High.ToString() );

			for (int i = 0; i < deactivateWhenLocked.Length; i++)
			{
				deactivateWhenLocked[i].SetActive(false);
			}
		}

		void ShowAsUnlocked()
		{
			lockedView.SetActive(false);

			for (int i = 0; i < deactivateWhenLocked.Length; i++)
			{
				deactivateWhenLocked[i].SetActive(true);
			}
		}

		void ShowLevelDetails(ISignalParameters parameters)
		{
			GameSignals.SHOW_LEVEL_DETAILS.Dispatch();
		}

		void CloseLevelDetails(ISignalParameters parameters)
		{
			// closes level details
			GameSignals.CLOSE_LEVEL_DETAILS.Dispatch();
		}

		/// <summary>
		/// CloseUnlockConfirmation pops this same layer, on cancel and on confirm.
		/// </summary>
		void OnRequestUnlockSong(ISignalParameters parameters)
		{
			InputLayerUtils.PushInputLayer(unlockConfirmationInputLayerName);
			unlockConfirmationView.SetActive(true);
		}
		
		void OnCancelSongUnlock(ISignalParameters parameters)
		{
			CloseUnlockConfirmation();
		}

		void CloseUnlockConfirmation()
		{
			unlockConfirmationView.SetActive(false);
			InputLayerUtils.PopInputLayer(unlockConfirmationInputLayerName);
		}

		/// <summary>
		/// The popup closes first, whether or not the song is affordable; prices come from
		/// selectedSong, which CheckSelectedSong must have set.
		/// </summary>
		void ConfirmUnlockSong(ISignalParameters parameters)
		{
			CloseUnlockConfirmation();
			
			SongPriceData songPriceData = null;
			IQueryRequest getSongPriceData = QuerySystem.Start("GetSongPriceData");
			getSongPriceData.AddParameter("SongName", selectedSong.SongName);
			getSongPriceData.AddParameter("Artist", selectedSong.ArtistName);
			songPriceData = QuerySystem.Complete<SongPriceData>();

			bool canAfford = false;
			IQueryRequest getCanAfford = QuerySystem.Start("CanAffordSong");
			// The same fetched price object is checked for affordability and then sent with
			// UNLOCK_SONG.
			getCanAfford.AddParameter("SongPriceData", songPriceData);
			canAfford = QuerySystem.Complete<bool>();
				
			if (canAfford)
			{				
				GameSignals.UNLOCK_SONG.ClearParameters();
				GameSignals.UNLOCK_SONG.AddParameter("SongName", selectedSong.SongName);
				GameSignals.UNLOCK_SONG.AddParameter("Artist", selectedSong.ArtistName);
				GameSignals.UNLOCK_SONG.AddParameter("SongPriceData", songPriceData);
				GameSignals.UNLOCK_SONG.Dispatch();
			}
			else
			{
				GameSignals.CANT_AFFORD_SONG_UNLOCK.Dispatch();
			}
		}

		/// <summary>
		/// Uses the title, artist and difficulty stored by the last SetSongData and
		/// GetSelectedLevelValues calls, so VALIDATE_LEVEL_STATE must have fired for the level
		/// being unlocked.
		/// </summary>
		void ConfirmUnlockLevel(ISignalParameters parameters)
		{
			LevelPriceData levelPriceData = null;
			
			IQueryRequest getLevelData = QuerySystem.Start( "GetLevelPriceData" );
			
			Debug.Log ("SONG TITLE: " + SongNameVal);
			getLevelData.AddParameter ("SelectedSongName", this.SongNameVal);

			Debug.Log ("SONG ARTIST: " + ArtistNameVal);
			getLevelData.AddParameter ("SelectedSongArtist", this.ArtistNameVal);

			Debug.Log ("SONG DIFFICULTY: " + DifficultySelected);
			getLevelData.AddParameter ("SelectedDifficulty", this.DifficultySelected);
			levelPriceData = QuerySystem.Complete<LevelPriceData>();

			bool canAfford = false;
			IQueryRequest getCanAfford = QuerySystem.Start("CanAffordLevel");
			getCanAfford.AddParameter("LevelPriceData", levelPriceData);
			canAfford = QuerySystem.Complete<bool>();

			if (canAfford)
			{				
				GameSignals.UNLOCK_LEVEL.ClearParameters();
				
				GameSignals.UNLOCK_LEVEL.AddParameter("SelectedSongName", this.SongNameVal);
				GameSignals.UNLOCK_LEVEL.AddParameter("SelectedSongArtist", this.ArtistNameVal);
				GameSignals.UNLOCK_LEVEL.AddParameter("SelectedDifficulty", DifficultySelected );
				GameSignals.UNLOCK_LEVEL.AddParameter("LevelPriceData", levelPriceData);

				GameSignals.UNLOCK_LEVEL.Dispatch();

				// Picks the view by substring: "hard" updates index 2; a string with none of the
				// three words still dispatches the unlock but changes no view.
				if(this.DifficultySelected.Contains ("easy"))
				{
					ShowEasyAsUnlocked();
				}
				else if(this.DifficultySelected.Contains ("normal"))
				{
					ShowNormalAsUnlocked();
				}
				else if(this.DifficultySelected.Contains ("hard"))
				{
					ShowHardAsUnlocked();
				}

				// Sent only after a successful unlock; the can't-afford path sends neither signal.
				GameSignals.STORED_REMNANTS_CHANGED.Dispatch();
				GameSignals.CLOSE_LEVEL_DETAILS.Dispatch();
			}
			else
			{
				GameSignals.CANT_AFFORD_LEVEL_UNLOCK.Dispatch();
				Debug.LogWarning("YOU CANT AFFORD THIS POOR BOY");
			}
		}
		
		/// <summary>
		/// Clearing the flag lets the normal and hard checks, which do nothing while it is true,
		/// refresh their views for the now-unlocked song.
		/// </summary>
		void OnSongUnlocked(ISignalParameters parameters)
		{
			ShowAsUnlocked();
			CurrentSongUnlocked = false;
			CheckNormalSelectedSongLevel(parameters);
			CheckHardSelectedSongLevel(parameters);
		}
	}
}
