/*
 * Switches the pause screen between its main objects and two confirmation modals. A restart or
 * quit request hides the pause objects and shows the matching modal. Cancelling restores the pause
 * objects and hides both modals. A confirmed leave or restart from the game menu does the same
 * reset and also hides the ad banner.
 */
using UnityEngine;
using Common.Signal;

namespace Game
{
    public class PauseLevelTransitionController : MonoBehaviour
    {
        [SerializeField]
        private GameObject PauseLevelObjects;
        
        [SerializeField]
        private GameObject RestartModal;
        
        [SerializeField]
        private GameObject QuitModal;

        void Awake ()
        {
            GameSignals.REQUEST_GAMERESTART.AddListener(GameRestartRequest);
            GameSignals.REQUEST_GAMEQUIT.AddListener(GameQuitRequest);
            GameSignals.CANCEL_GAMEEXIT.AddListener(GameCancelExit);
            GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.AddListener(ResetModalStates);
            GameSignals.GAMEMENU_RESTART_REQUESTED.AddListener(ResetModalStates);
        }

        void OnDestroy ()
        {
            GameSignals.REQUEST_GAMERESTART.RemoveListener(GameRestartRequest);
            GameSignals.REQUEST_GAMEQUIT.RemoveListener(GameQuitRequest);
            GameSignals.CANCEL_GAMEEXIT.RemoveListener(GameCancelExit);
            GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.RemoveListener(ResetModalStates);
            GameSignals.GAMEMENU_RESTART_REQUESTED.RemoveListener(ResetModalStates);
        }

        void GameRestartRequest(ISignalParameters Parameters)
        {
            // Only the restart request bumps the ads counter; the quit request does not.
            UnityAdsHandler.Instance.IncreaseCounter();
            PauseLevelObjects.gameObject.SetActive(false);
            RestartModal.gameObject.SetActive(true);
        }

        void GameQuitRequest(ISignalParameters Parameters)
        {
            PauseLevelObjects.gameObject.SetActive(false);
            QuitModal.gameObject.SetActive(true);
        }

        void GameCancelExit(ISignalParameters Parameters)
        {
            PauseLevelObjects.gameObject.SetActive(true);
            RestartModal.gameObject.SetActive(false);
            QuitModal.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both menu-confirmation signals share this handler, so leaving and restarting reset the
        /// modals the same way.
        /// </summary>
        void ResetModalStates (ISignalParameters parameters)
        {
            RestartModal.gameObject.SetActive(false);
            QuitModal.gameObject.SetActive(false);
            PauseLevelObjects.gameObject.SetActive(true);
            AdMobScript.Instance.HideBanner();
        }
    }
}
