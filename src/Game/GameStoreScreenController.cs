/*
 * Runs the store screen through a small state machine and manages a video reward button that can
 * be used once per UTC day. OPEN_STORE moves the machine to Opened, which shows the view and
 * pushes its input layer. CLOSE_STORE moves it to ClosedToNextScreen, which pops the layer,
 * requests a screen transition to the title or level select, and finishes into Closed. The
 * button's state comes from comparing today's UTC date with the DateSaved timestamp in
 * PlayerPrefs, checked in Start and again when the reward is claimed.
 */
using UnityEngine;
using Common;
using Common.Fsm;
using Common.Fsm.Action;
using System.Collections;
using Common.Signal;

namespace Game
{
    public class GameStoreScreenController : MonoBehaviour
    {
        private const string CLOSED = "Closed";
        private const string OPEN = "Open";
        private const string PLAY = "Play";
        private const string FINISHED = "Finished";
        private const float FADE_DURATION = 0.5f;
        
        [SerializeField]
        private string inputLayerName = null;
        [SerializeField]
        private GameObject view = null;
        
        private Fsm fsm = null;
        /// <summary>
        /// These are the two exits: OPEN_TITLE when ScreenDirector.isFromTitleScreen is set,
        /// OPEN_LEVEL_SELECT otherwise.
        /// </summary>
        private Common.Signal.Signal leaveGameSignal = null;
        private Common.Signal.Signal returnTitleSignal = null;

        public GameObject ThePlayVidButton;
        public GameObject ThePlayVidButtonCollider;  
        
        void Awake()
        {
            Assertion.AssertNotEmpty(inputLayerName);
            Assertion.AssertNotNull(view);

            leaveGameSignal = GameSignals.OPEN_LEVEL_SELECT;
            returnTitleSignal = GameSignals.OPEN_TITLE;
            
            GameSignals.OPEN_STORE.AddListener(OpenStore);
            GameSignals.CLOSE_STORE.AddListener(OnPlay);    
               
            PrepareFsm();            
        }

        void Start()
        {
            Debug.LogError(System.DateTime.UtcNow + "\t\t\t" + PlayerPrefs.GetString("DateSaved", System.DateTime.UtcNow.ToString()));
            // On first run this writes the current time, so on that day the check below fails and
            // the button starts disabled. The reward becomes available from the next UTC day.
            if(string.IsNullOrEmpty(PlayerPrefs.GetString("DateSaved"))){
                PlayerPrefs.SetString("DateSaved", System.DateTime.UtcNow.ToString());
            }

            Debug.LogError((System.DateTime.UtcNow.Day) > System.DateTime.Parse(PlayerPrefs.GetString("DateSaved")).Day);
            // Compares calendar dates only. A timestamp from any earlier UTC day makes the button
            // white with its collider on; one from today leaves it gray with the collider off. The
            // AddDays(-1) default only applies if the key is missing, which the lines above have
            // already ruled out.
            if ((System.DateTime.UtcNow.Date) > System.DateTime.Parse(PlayerPrefs.GetString("DateSaved", System.DateTime.UtcNow.AddDays(-1).ToString())).Date)
            {
                ThePlayVidButton.GetComponent<tk2dSprite> ().color = Color.white;
                ThePlayVidButtonCollider.GetComponent<BoxCollider> ().enabled = true;                
            } else{
                ThePlayVidButton.GetComponent<tk2dSprite> ().color = Color.gray;
                ThePlayVidButtonCollider.GetComponent<BoxCollider> ().enabled = false;
            }
        }     

        /// <summary>
        /// When the date check passes, 5 is added to each of the four stored item counts; otherwise
        /// the button is only disabled.
        /// </summary>
        public void PlayVidReward()
        {
            // Rechecked at claim time, so the result does not depend on the button state set in
            // Start.
            if ((System.DateTime.UtcNow.Date) > System.DateTime.Parse(PlayerPrefs.GetString("DateSaved", System.DateTime.UtcNow.AddDays(-1).ToString())).Date)
            {
                Debug.LogError("PlayADSReward");                
                PlayerPrefs.SetInt("STORED_REMNANT0", PlayerPrefs.GetInt("STORED_REMNANT0") + 5);
                PlayerPrefs.SetInt("STORED_REMNANT1", PlayerPrefs.GetInt("STORED_REMNANT1") + 5);
                PlayerPrefs.SetInt("STORED_REMNANT2", PlayerPrefs.GetInt("STORED_REMNANT2") + 5);
                PlayerPrefs.SetInt("STORED_REMNANT3", PlayerPrefs.GetInt("STORED_REMNANT3") + 5);
                PlayerPrefs.Save();
                // The reward is written, saved and announced before the ad call, whatever that
                // call then does.
                GameSignals.STORED_REMNANTS_CHANGED.Dispatch();

                PlayerPrefs.SetInt("AdsCounter", 5);
                UnityAdsHandler.Instance.OnShowAdvertisment();
                ThePlayVidButton.GetComponent<tk2dSprite> ().color = Color.gray;
                ThePlayVidButtonCollider.GetComponent<BoxCollider> ().enabled = false;
                // Stamping the current time makes the date check fail until the next UTC day,
                // which limits the reward to once per day.
                PlayerPrefs.SetString("DateSaved", System.DateTime.UtcNow.ToString());
            } else {
                ThePlayVidButton.GetComponent<tk2dSprite> ().color = Color.gray;
                ThePlayVidButtonCollider.GetComponent<BoxCollider> ().enabled = false;
            }
        }   
        
        void OnDestroy()
        {
            GameSignals.OPEN_STORE.RemoveListener(OpenStore);
            GameSignals.CLOSE_STORE.RemoveListener(OnPlay);
        }

               
        void PrepareFsm()
        {
            fsm = new Fsm("GameStoreScreenController");
            
            FsmState ROOT_CLOSED = fsm.AddState(CLOSED);
            FsmState ROOT_IDLE = fsm.AddState("Idle");
            FsmState ROOT_OPENED = fsm.AddState("Opened");
            FsmState ROOT_CLOSE_TO_NEXT_SCREEN = fsm.AddState("ClosedToNextScreen");
            
            
            ROOT_OPENED.AddAction(new FsmDelegateAction(ROOT_OPENED, (owner) => 
                { 
                    view.SetActive(true);
                    
                    GameSignals.PUSH_INPUT_LAYER.ClearParameters();
                    GameSignals.PUSH_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
                    GameSignals.PUSH_INPUT_LAYER.Dispatch();
                }
            ));
            
            ROOT_CLOSE_TO_NEXT_SCREEN.AddAction(new FsmDelegateAction(ROOT_CLOSE_TO_NEXT_SCREEN, (owner) => 
                {
                    GameSignals.POP_INPUT_LAYER.ClearParameters();
                    GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
                    GameSignals.POP_INPUT_LAYER.Dispatch(); 
                    
                    GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
                    // The flag is cleared once used, so only the first exit after arriving from
                    // the title screen goes back there.
                    if (ScreenDirector.isFromTitleScreen) {
                        GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter ("Signal", returnTitleSignal.Name);
                        ScreenDirector.isFromTitleScreen = false;
                    } else {
                        GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter ("Signal", leaveGameSignal.Name);    
                    }
                    
                    // The view is not deactivated here. It is handed over as ViewObject, and the
                    // state finishes straight into Closed, which has no entry action.
                    GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
                    GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
                                                            
                    owner.SendEvent(FINISHED);
                }
            ));
            
            // Only Closed and Idle accept OPEN, and only Opened accepts PLAY. A CLOSE_STORE while
            // closed has no matching transition, though OnPlay still hides the banner.
            ROOT_CLOSED.AddTransition(OPEN, ROOT_OPENED);
            ROOT_IDLE.AddTransition(OPEN, ROOT_OPENED);
            ROOT_OPENED.AddTransition(PLAY, ROOT_CLOSE_TO_NEXT_SCREEN);
            ROOT_CLOSE_TO_NEXT_SCREEN.AddTransition(FINISHED, ROOT_CLOSED);

            StartCoroutine(StartFsm());
        }

        IEnumerator StartFsm()
        {
            yield return null;
            fsm.Start(CLOSED);
        }
        
        void Update()
        {
            // Pressing Space rewrites DateSaved with the current time, which makes later date
            // checks fail for the rest of the UTC day. The button's look is not refreshed here.
            if (Input.GetKeyDown (KeyCode.Space)) {
                PlayerPrefs.SetString("DateSaved", System.DateTime.UtcNow.ToString());
            }
            fsm.Update();
        }
    
        private void OpenStore(ISignalParameters parameters)
        {
            fsm.SendEvent(OPEN);
            AdMobScript.Instance.ShowBanner();
        }       
        
        private void OnPlay(ISignalParameters parameters)
        {
            fsm.SendEvent(PLAY);
            AdMobScript.Instance.HideBanner();
        }       
    }
}
