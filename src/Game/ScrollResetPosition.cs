/*
 * Listens for CLOSE_STORE for the whole lifetime of the component, subscribing in Awake and
 * unsubscribing in OnDestroy.
 */
using UnityEngine;

namespace Game
{
    public class ScrollResetPosition : MonoBehaviour 
    {
        [SerializeField]
        private GameObject Scrollable;

        private Vector2 StartPosition;
        private float SetY = 1.04f;

        private void Awake()
        {
            // The y value comes from SetY, so the start position is (-0.44, 1.04).
            StartPosition = new Vector2(-0.44f,SetY);
            GameSignals.CLOSE_STORE.AddListener(ResetPosition);
        }

        private void OnDestroy()
        {
            GameSignals.CLOSE_STORE.RemoveListener(ResetPosition);
        }

    private void ResetPosition(Common.Signal.ISignalParameters parameters)
        {
        }


    }
}
