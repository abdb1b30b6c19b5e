/*
 * Hides the HUD objects and stops time on PAUSE_WORLD. On SHOW_GUIDELINES it restores time and
 * re-shows the HUD, but only once SONG_READY_ENDED has fired.
 */
using UnityEngine;

namespace Game
{
    public class ShowHideHUD : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] HUDObject;
        private bool SongStarted = false;
        
        void Awake()
        {
            GameSignals.PAUSE_WORLD.AddListener(HideHUDFunction);
            GameSignals.SHOW_GUIDELINES.AddListener(ShowHUDFunction);
            GameSignals.SONG_READY_ENDED.AddListener(SongStart);
        }
        
        void OnDestroy()
        {
            GameSignals.PAUSE_WORLD.RemoveListener(HideHUDFunction);
            GameSignals.SHOW_GUIDELINES.RemoveListener(ShowHUDFunction);
            GameSignals.SONG_READY_ENDED.RemoveListener(SongStart);
        }
        
        private void HideHUDFunction(Common.Signal.ISignalParameters parameters)
        {
            for (int i = 0; i < HUDObject.Length; i++)
            {
                HUDObject[i].gameObject.SetActive(false);
            }

            // A timeScale of 0 stops everything driven by scaled Time, not just the HUD.
            Time.timeScale = 0;
        }
        
        private void SongStart(Common.Signal.ISignalParameters parameters)
        {
            SongStarted = true;
        }
        
        private void ShowHUDFunction(Common.Signal.ISignalParameters parameters)
        {
            // SongStarted is never cleared in this class, so after the first SONG_READY_ENDED
            // every SHOW_GUIDELINES re-shows the HUD. timeScale is reset to 1 in every case.
            if (SongStarted)
            {
                for (int i = 0; i < HUDObject.Length; i++)
                {
                    HUDObject[i].gameObject.SetActive(true);
                }
            }

            Time.timeScale = 1;
        }
    }
}
