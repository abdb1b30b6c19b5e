/*
 * Shows one of three difficulty views when a level is completed, by querying the current
 * difficulty, activating the matching GameObject and deactivating the other two.
 */
using UnityEngine;

using Common;
using Common.Signal;
using Common.Query;

namespace Game
{
    /// <summary>
    /// Display difficulty on goal reached
    /// (Signal Listener)
    /// </summary>
    public class DifficultyView : MonoBehaviour
    {
        [SerializeField]
        private GameObject easyView;

        [SerializeField]
        private GameObject mediumView;

        [SerializeField]
        private GameObject hardView;
	
        void Awake ()
        {
            // All three views must be assigned in the inspector because every case of UpdateView
            // touches each of them.
            Assertion.AssertNotNull(easyView);
            Assertion.AssertNotNull(mediumView);
            Assertion.AssertNotNull(hardView);

            GameSignals.LEVEL_COMPLETED.AddListener(UpdateView);
        }

        void OnDestroy ()
        {
            GameSignals.LEVEL_COMPLETED.RemoveListener(UpdateView);
        }

        void UpdateView (ISignalParameters parameters)
        {
            Difficulty difficulty = QuerySystem.Query<Difficulty>("GetDifficulty");
            // A value other than EASY, MEDIUM or HARD matches no case and leaves the three views
            // as they were.
            switch(difficulty)
            {
            case Difficulty.EASY:
                easyView.SetActive(true);
                mediumView.SetActive(false);
                hardView.SetActive(false);
                break;
            case Difficulty.MEDIUM:
                easyView.SetActive(false);
                mediumView.SetActive(true);
                hardView.SetActive(false);
                break;
            case Difficulty.HARD:
                easyView.SetActive(false);
                mediumView.SetActive(false);
                hardView.SetActive(true);
                break;
            }
        }
    }
}
