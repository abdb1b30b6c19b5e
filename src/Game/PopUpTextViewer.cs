/*
 * Shows pop-up sprites and plays sounds in response to game signals for multiplier changes, combo
 * triggers and restarts. Awake hides every sprite and subscribes three handlers, and OnDestroy
 * removes the same three. A multiplier change shows at most one number sprite and may play a
 * sound; that sprite stays visible until the next multiplier change. A combo trigger shows one
 * text sprite and starts a coroutine that hides all four text sprites after a delay. A restart
 * hides the text sprites at once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;



namespace Game
{
    public class PopUpTextViewer : MonoBehaviour
    {

        /// <summary>
        /// Handlers index slots 0 to 3 directly: slot 0 for 2x, 1 for 3x, 2 for 4x and 3 for 5x, so
        /// at least four entries are needed.
        /// </summary>
        public GameObject[] PopUpSpritesNumber;
        /// <summary>
        /// Slot 0 is for Nice, 1 for Awesome, 2 for Excellent and 3 for Perfect, and at least four
        /// entries are needed.
        /// </summary>
        public GameObject[] PopUpSpriteText;

        /// <summary>
        /// Slot 0 plays for 2x and 3x, slot 1 for 4x and slot 2 for 5x, so at least three entries
        /// are needed.
        /// </summary>
        [SerializeField]
        AudioSource[] SFXCombo;

        /// <summary>
        /// Delay in seconds, passed to WaitForSeconds, before KillTime hides the combo text.
        /// </summary>
        int PlayAfterSeconds = 1;

        /// <summary>
        /// Starting with every sprite hidden means nothing shows until the first signal arrives.
        /// </summary>
        private void Awake()
        {

            for (int i = 0; i < PopUpSpritesNumber.Length; i++)
            {
                PopUpSpritesNumber[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < PopUpSpriteText.Length; i++)
            {
                PopUpSpriteText[i].gameObject.SetActive(false);
            }

            GameSignals.MULTIPLIER_CHANGED.AddListener(MultiplierChecker);

            GameSignals.COMBO_COUNTER_TRIGGER.AddListener(ComboCountChecker);

            GameSignals.RESTART.AddListener(KillComboTextOnRestart);

        }

        /// <summary>
        /// Each combo trigger starts its own coroutine, and none is stopped by a later trigger. For
        /// example, Nice at 0s and Awesome at 0.5s means the first coroutine hides Awesome at 1s.
        /// </summary>
        IEnumerator KillTime()
        {
            yield return new WaitForSeconds(PlayAfterSeconds);
            KillComboText();
        }

        /// <summary>
        /// These removals match the subscriptions in Awake, so the signals stop calling handlers on
        /// this destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            GameSignals.MULTIPLIER_CHANGED.RemoveListener(MultiplierChecker);

            GameSignals.COMBO_COUNTER_TRIGGER.RemoveListener(ComboCountChecker);

            GameSignals.RESTART.RemoveListener(KillComboTextOnRestart);

        }

        private void MultiplierChecker(Common.Signal.ISignalParameters parameters)
        {
            // The boxed parameter is cast to int and matched against the enum values, which are
            // also cast to int.
            int Multiplier = (int)parameters.GetParameter("Multiplier");

            switch (Multiplier)
            {
                // At 1x, all number sprites are hidden and no sound plays.
                case (int)GameConstants.Multiplier.Multiplier1x:
                    PopUpSpritesNumber[0].gameObject.SetActive(false);
                    PopUpSpritesNumber[1].gameObject.SetActive(false);
                    PopUpSpritesNumber[2].gameObject.SetActive(false);
                    PopUpSpritesNumber[3].gameObject.SetActive(false);
                    break;

                case (int)GameConstants.Multiplier.Multiplier2x:
                    PopUpSpritesNumber[0].gameObject.SetActive(true);
                    PopUpSpritesNumber[1].gameObject.SetActive(false);
                    PopUpSpritesNumber[2].gameObject.SetActive(false);
                    PopUpSpritesNumber[3].gameObject.SetActive(false);

                    SFXCombo[0].Play();

                    break;

                case (int)GameConstants.Multiplier.Multiplier3x:
                    PopUpSpritesNumber[0].gameObject.SetActive(false);
                    PopUpSpritesNumber[1].gameObject.SetActive(true);
                    PopUpSpritesNumber[2].gameObject.SetActive(false);
                    PopUpSpritesNumber[3].gameObject.SetActive(false);

                    SFXCombo[0].Play();

                    break;

                case (int)GameConstants.Multiplier.Multiplier4x:
                    PopUpSpritesNumber[0].gameObject.SetActive(false);
                    PopUpSpritesNumber[1].gameObject.SetActive(false);
                    PopUpSpritesNumber[2].gameObject.SetActive(true);
                    PopUpSpritesNumber[3].gameObject.SetActive(false);

                    SFXCombo[1].Play();

                    break;

                case (int)GameConstants.Multiplier.Multiplier5x:
                    PopUpSpritesNumber[0].gameObject.SetActive(false);
                    PopUpSpritesNumber[1].gameObject.SetActive(false);
                    PopUpSpritesNumber[2].gameObject.SetActive(false);
                    PopUpSpritesNumber[3].gameObject.SetActive(true);

                    SFXCombo[2].Play();

                    break;
                // Any unmatched value leaves the sprites and audio unchanged.
                default:
                    break;
            }
        }

        private void ComboCountChecker(Common.Signal.ISignalParameters parameters)
        {
            // The value read under this key is matched against the ComboText enum values.
            int Combo = (int)parameters.GetParameter("ComboText");

            switch (Combo)
            {
                case (int)GameConstants.ComboText.Nice:

                    PopUpSpriteText[0].gameObject.SetActive(true);
                    PopUpSpriteText[1].gameObject.SetActive(false);
                    PopUpSpriteText[2].gameObject.SetActive(false);
                    PopUpSpriteText[3].gameObject.SetActive(false);
                    StartCoroutine(KillTime());

                    break;

                case (int)GameConstants.ComboText.Awesome:

                    PopUpSpriteText[0].gameObject.SetActive(false);
                    PopUpSpriteText[1].gameObject.SetActive(true);
                    PopUpSpriteText[2].gameObject.SetActive(false);
                    PopUpSpriteText[3].gameObject.SetActive(false);
                    StartCoroutine(KillTime());

                    break;

                case (int)GameConstants.ComboText.Excellent:

                    PopUpSpriteText[0].gameObject.SetActive(false);
                    PopUpSpriteText[1].gameObject.SetActive(false);
                    PopUpSpriteText[2].gameObject.SetActive(true);
                    PopUpSpriteText[3].gameObject.SetActive(false);
                    StartCoroutine(KillTime());

                    break;

                case (int)GameConstants.ComboText.Perfect:

                    PopUpSpriteText[0].gameObject.SetActive(false);
                    PopUpSpriteText[1].gameObject.SetActive(false);
                    PopUpSpriteText[2].gameObject.SetActive(false);
                    PopUpSpriteText[3].gameObject.SetActive(true);
                    StartCoroutine(KillTime());

                    break;

                // An unknown combo value shows nothing and starts no timer.
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides all four text sprites. It is called both by the KillTime delay and by the restart
        /// handler.
        /// </summary>
        public void KillComboText()
        {
            PopUpSpriteText[0].gameObject.SetActive(false);
            PopUpSpriteText[1].gameObject.SetActive(false);
            PopUpSpriteText[2].gameObject.SetActive(false);
            PopUpSpriteText[3].gameObject.SetActive(false);
        }

        /// <summary>
        /// The signal parameters are not used, and only the text sprites are hidden.
        /// </summary>
        private void KillComboTextOnRestart(Common.Signal.ISignalParameters parameters)
        {
            KillComboText();
        }
    }
}
