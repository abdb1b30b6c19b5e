/*
 * Shows the selected song's name and artist when a level loads, then hides the HUD after
 * PlayAfterSeconds.
 */
using UnityEngine;
using System.Collections;
using Common;

using Common.Query;

namespace Game
{


    public class SongDataViewer : MonoBehaviour
    {

        //
        // Variables
        //
        public tk2dTextMesh[] SongDataHUD;
        private CountdownTimer CountdowntoKill;

        public float PlayAfterSeconds = 4f;

        IEnumerator KillTime()
        {
            // WaitForSeconds counts scaled time, so the hide is held back while Time.timeScale is
            // zero.
            yield return new WaitForSeconds(PlayAfterSeconds);
            DisableSongDetails();
        }

        void Awake()
        {
            GameSignals.LOAD_LEVEL.AddListener(SetSongData);
        }

        void OnDestroy()
        {
            GameSignals.LOAD_LEVEL.RemoveListener(SetSongData);
        }

        void SetSongData(Common.Signal.ISignalParameters parameters)
        {
            for (int i = 0; i < SongDataHUD.Length; i++)
            {
                SongDataHUD[i].gameObject.SetActive(true);
            }

            SongData song = QuerySystem.Query<SongData>("GetSelectedSongData");
            // Needs at least two text meshes: index 0 gets the song name and index 1 the artist.
            // Extra entries are shown and hidden but keep their own text.
            SongDataHUD[0].SetText(song.SongName);
            SongDataHUD[1].SetText(song.ArtistName);

            // Hides the HUD after PlayAfterSeconds, 4 s by default. Each load restarts the timer.
            StopAllCoroutines();
            StartCoroutine(KillTime());
        }

        void DisableSongDetails()
        {
            for (int i = 0; i < SongDataHUD.Length; i++)
            {
                SongDataHUD[i].gameObject.SetActive(false);
            }
        }
    }
}
