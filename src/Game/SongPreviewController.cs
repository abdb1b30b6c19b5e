/*
 * Plays the selected song's sound as background music and stops it when a level loads. On
 * SELECTED_SONG_CHANGED it stores the SongData, asserts it is present and dispatches PLAY_BGM with
 * its Sound as AudioClip; LOAD_LEVEL triggers STOP_BGM.
 */
using UnityEngine;
using Game.Models;
using Common.Query;
using Common.Signal;
using Common;

namespace Game
{
	/// <summary>
	/// Responsible for handling the playback of the selected song. Background music plays here
	/// </summary>
	public class SongPreviewController : MonoBehaviour
	{
		private SongData selectedSong;

		void Awake()
		{
			GameSignals.SELECTED_SONG_CHANGED.AddListener(OnSelectedSongChanged);
			GameSignals.LOAD_LEVEL.AddListener(StopBgm);
		}
		
		void OnDestroy()
		{
			GameSignals.SELECTED_SONG_CHANGED.RemoveListener(OnSelectedSongChanged);
			GameSignals.LOAD_LEVEL.RemoveListener(StopBgm);
		}

		void OnSelectedSongChanged(ISignalParameters parameters)
		{
			this.selectedSong = (SongData)parameters.GetParameter("SongData");
			Assertion.AssertNotNull(this.selectedSong);

			// Clears any parameters from an earlier dispatch before adding this clip.
			GameSignals.PLAY_BGM.ClearParameters();
			GameSignals.PLAY_BGM.AddParameter("AudioClip", this.selectedSong.Sound);
			GameSignals.PLAY_BGM.Dispatch();
		}

		private void StopBgm(ISignalParameters parameters)
		{
			GameSignals.STOP_BGM.Dispatch();
		}
	}
}
