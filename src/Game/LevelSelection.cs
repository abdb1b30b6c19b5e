/*
 * Reacts to the three difficulty-selection signals by activating the matching GameObject and
 * broadcasting a player velocity through SET_PLAYER_VELOCITY: 1 for easy, 1.5 for medium and 2 for
 * hard.
 */
using UnityEngine;
using Common.Signal;

namespace Game
{
    public class LevelSelection : MonoBehaviour
    {
        [SerializeField]
        private GameObject easy;

        [SerializeField]
        private GameObject medium;

        [SerializeField]
        private GameObject hard;

        /// <summary>
        /// Each handler overwrites the inspector value before sending it, so only the speed of the
        /// last selection is kept.
        /// </summary>
        [SerializeField]
        private float selectedVelocity;

        /// <summary>
        /// Cached in Awake. Each handler clears its parameters before adding Velocity, so every
        /// dispatch carries one value.
        /// </summary>
        private Signal velocity;

        void Awake ()
        {
            GameSignals.EASY_SELECTED.AddListener(OnEasyLevel);
            GameSignals.MEDIUM_SELECTED.AddListener(OnMediumLevel);
            GameSignals.HARD_SELECTED.AddListener(OnHardLevel);
            velocity = GameSignals.SET_PLAYER_VELOCITY;
        }

        void OnDestroy ()
        {
            GameSignals.EASY_SELECTED.RemoveListener(OnEasyLevel);
            GameSignals.MEDIUM_SELECTED.RemoveListener(OnMediumLevel);
            GameSignals.HARD_SELECTED.RemoveListener(OnHardLevel);
        }

        void OnEasyLevel (ISignalParameters parameters)
        {
            // Only activates. Objects shown by earlier selections stay active.
            easy.gameObject.SetActive(true);

            selectedVelocity = 1f;

            velocity.ClearParameters();
            velocity.AddParameter("Velocity", selectedVelocity);
            velocity.Dispatch();
        }

        void OnMediumLevel (ISignalParameters parameters)
        {
            medium.gameObject.SetActive(true);

            selectedVelocity = 1.5f;

            velocity.ClearParameters();
            velocity.AddParameter("Velocity", selectedVelocity);
            velocity.Dispatch();
        }

        void OnHardLevel (ISignalParameters parameters)
        {
            hard.gameObject.SetActive(true);

            selectedVelocity = 2f;

            velocity.ClearParameters();
            velocity.AddParameter("Velocity", selectedVelocity);
            velocity.Dispatch();
        }
    }
}
