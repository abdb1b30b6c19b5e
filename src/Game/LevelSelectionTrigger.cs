/*
 * Dispatches one of the three difficulty-selection signals, each from its own private trigger
 * method, after logging which one fired.
 */
using UnityEngine;

using Common;
using Common.Signal;
using Common.Query;

namespace Game
{
    public class LevelSelectionTrigger : MonoBehaviour
    {
        private Signal easySignal;
        private Signal mediumSignal;
        private Signal hardSignal;

        /// <summary>
        /// The signals are cached here, so the trigger methods must run after Awake.
        /// </summary>
        void Awake()
        {
            easySignal = GameSignals.EASY_SELECTED;
            mediumSignal = GameSignals.MEDIUM_SELECTED;
            hardSignal = GameSignals.HARD_SELECTED;
        }

        private void TriggerEasy()
        {
            Debug.Log("Easy Triggered");
            easySignal.ClearParameters();
            // The parameter named Transform holds the signal object itself, not a Transform. The
            // LevelSelection handlers do not read parameters.
            easySignal.AddParameter("Transform", easySignal);
            easySignal.Dispatch();
        }
        private void TriggerMedium()
        {
            Debug.Log("Medium Triggered");
            mediumSignal.ClearParameters();
            mediumSignal.AddParameter("Transform", mediumSignal);
            mediumSignal.Dispatch();
        }
        private void TriggerHard()
        {
            Debug.Log("Hard Triggered");
            hardSignal.ClearParameters();
            hardSignal.AddParameter("Transform", hardSignal);
            hardSignal.Dispatch();
        }
    }
}
