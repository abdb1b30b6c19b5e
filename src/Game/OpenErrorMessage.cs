/*
 * Shows and hides an error panel in response to the OPEN_ERROR and CLOSE_ERROR signals. Listeners
 * are added in Awake and removed in OnDestroy, so the panel follows those signals only while this
 * component exists. Both handlers ignore their signal parameters.
 */
using UnityEngine;

namespace Game
{
    public class OpenErrorMessage : MonoBehaviour
    {
        [SerializeField]
        private GameObject ErrorMessage;

        private void Awake()
        {
            GameSignals.OPEN_ERROR.AddListener(OpenError);
            GameSignals.CLOSE_ERROR.AddListener(CloseError);
        }

        private void OnDestroy()
        {
            GameSignals.OPEN_ERROR.RemoveListener(OpenError);
            GameSignals.CLOSE_ERROR.RemoveListener(CloseError);
        }

        private void OpenError(Common.Signal.ISignalParameters parameters)
        {
            ErrorMessage.gameObject.SetActive(true);
        }

        private void CloseError(Common.Signal.ISignalParameters parameters)
        {
            ErrorMessage.gameObject.SetActive(false);
            Debug.LogWarning("ENTER CLOSE");
        }
    }
}
