/*
 * Drives the in-game pause menu as a small state machine fed by game signals. Pause, resume, leave
 * and restart requests arrive as signals and become FSM events. Each state's entry action shows or
 * hides the view, pushes or pops the menu's input layer, and dispatches world or screen signals.
 * Leaving takes two steps: the Leave state requests a screen transition naming OPEN_LEVEL_SELECT,
 * and when that signal later fires, OnLeaveGame moves on to LeaveCleanup, which resumes the world
 * and returns to Closed. Separately, song-start and level-select signals toggle a flag that is
 * read when the application loses focus.
 */
using UnityEngine;
using Common.Fsm;
using Common.Fsm.Action;
using System.Collections;

namespace Game
{
    public class GameMenuController : MonoBehaviour
    {
        private const string CLOSED = "Closed";
        private const string OPEN = "Open";
        private const string RESUME = "Resume";
        private const string FINISHED = "Finished";
        private const string LEAVE_GAME = "LeaveGame";
        private const string TRANSITION_DISPATCHED = "TransitionDispatched";
        private const string RESTART = "Restart";
        
        /// <summary>
        /// Set in Awake with no duplicate check, so with several instances the last one awakened is
        /// returned. Before any Awake it is null.
        /// </summary>
        private static GameMenuController _instance;

        [SerializeField]
        private GameObject view = null;
        [SerializeField]
        private string inputLayerName = null; 
        
        private Fsm fsm = null;
        private Common.Signal.Signal leaveGameSignal = null;
        /// <summary>
        /// True between SONG_READY_STARTED and the next OPEN_LEVEL_SELECT, and read only by
        /// OnApplicationFocus.
        /// </summary>
        private bool pauseOnExit = false;
        /// <summary>
        /// Kept so OnLeaveGame can tell whether OPEN_LEVEL_SELECT arrived while the menu was
        /// waiting in the Leave state.
        /// </summary>
        private FsmState leave = null;

        public static GameMenuController Instance
        {
            get
            {
                return _instance;
            }
        }
        
        void Awake()
        {
            _instance = this;
            
            Assertion.AssertNotNull(view);
            Assertion.AssertNotEmpty(inputLayerName);
            
            // This same signal is named in the Leave state's screen-transition request, so its
            // firing marks the end of that transition. OPEN_LEVEL_SELECT therefore gets two
            // listeners here: OnLeaveGame and OnSongEnded.
            leaveGameSignal = GameSignals.OPEN_LEVEL_SELECT;
            leaveGameSignal.AddListener(OnLeaveGame);
            
            PrepareFsm();

            GameSignals.OPEN_LEVEL_SELECT.AddListener(OnSongEnded);
            GameSignals.SONG_READY_STARTED.AddListener(OnSongStart);          
            GameSignals.PAUSE_REQUESTED.AddListener(Open);
            GameSignals.RESUME_REQUESTED.AddListener(Resume);
            GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.AddListener(LeaveGame);
            GameSignals.GAMEMENU_RESTART_REQUESTED.AddListener(RestartLevel);
        }

        void OnDestroy()
        {
            GameSignals.OPEN_LEVEL_SELECT.RemoveListener(OnSongEnded);      
            GameSignals.SONG_READY_STARTED.RemoveListener(OnSongStart);    
            GameSignals.PAUSE_REQUESTED.RemoveListener(Open);
            GameSignals.RESUME_REQUESTED.RemoveListener(Resume);
            GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.RemoveListener(LeaveGame);
            GameSignals.GAMEMENU_RESTART_REQUESTED.RemoveListener(RestartLevel);
            
            leaveGameSignal.RemoveListener(OnLeaveGame);
        }
        
        void OnLeaveGame(Common.Signal.ISignalParameters parameters)
        {
            // The state check limits TRANSITION_DISPATCHED to an OPEN_LEVEL_SELECT that arrives
            // while Leave is current; at any other time the signal only clears pauseOnExit.
            if(fsm.GetCurrentState() == leave)
            {
                fsm.SendEvent(TRANSITION_DISPATCHED);
            }
        }

        void Open(Common.Signal.ISignalParameters parameters)
        {
            // Only Closed has an OPEN transition, but the banner is shown on every pause request
            // whatever the current state.
            fsm.SendEvent(OPEN);
            AdMobScript.Instance.ShowBanner();
        } 
        
        void Resume(Common.Signal.ISignalParameters parameters)
        {
            // Only Opened has a RESUME transition, yet the banner is hidden on every resume
            // request.
            fsm.SendEvent(RESUME);
            AdMobScript.Instance.HideBanner();
        }
        
        void LeaveGame(Common.Signal.ISignalParameters parameters)
        {
            fsm.SendEvent(LEAVE_GAME);
        }
        
        void RestartLevel(Common.Signal.ISignalParameters parameters)
        {
            fsm.SendEvent(RESTART);
        }
        
        void PrepareFsm()
        {
            fsm = new Fsm("GameMenuController");

            FsmState ROOT_CLOSED = fsm.AddState(CLOSED);
            FsmState ROOT_OPENED = fsm.AddState("Opened");
            FsmState ROOT_RESUME = fsm.AddState(RESUME);
            FsmState ROOT_LEAVE = fsm.AddState("Leave");
            leave = ROOT_LEAVE;
            FsmState ROOT_LEAVE_CLEANUP = fsm.AddState("LeaveCleanup");
            FsmState ROOT_RESTART = fsm.AddState(RESTART);

            //-----------------------------------------------------------------
            // Closed 
            //-----------------------------------------------------------------
            ROOT_CLOSED.AddAction(new FsmDelegateAction(ROOT_CLOSED, (owner) => 
                { 
                    // Entry action of Closed, which runs at the initial start and again after
                    // Resume, LeaveCleanup or Restart finishes.
                    view.SetActive (false);
                }
            )); 

            //-----------------------------------------------------------------
            // Opened
            //-----------------------------------------------------------------
            ROOT_OPENED.AddAction(new FsmDelegateAction(ROOT_OPENED, (owner) => 
                {
                    // The input-layer signal is shared, so its parameters are cleared before this
                    // menu's layer name is added.
                    GameSignals.PUSH_INPUT_LAYER.ClearParameters();
                    GameSignals.PUSH_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
                    GameSignals.PUSH_INPUT_LAYER.Dispatch();
                    
                    // ShowHideHUD reacts to PAUSE_WORLD by hiding the HUD and setting
                    // Time.timeScale to 0.
                    GameSignals.PAUSE_WORLD.Dispatch();
                    
                    view.SetActive (true);
                }
            ));

            //-----------------------------------------------------------------
            // Resume
            //-----------------------------------------------------------------
            ROOT_RESUME.AddAction(new FsmDelegateAction(ROOT_RESUME, (owner) => 
                {
                    // Undoes what Opened did: hides the view, resumes the world and pops the input
                    // layer. SHOW_GUIDELINES is what sets Time.timeScale back to 1 in ShowHideHUD.
                    view.SetActive (false);

                    GameSignals.RESUME_WORLD.Dispatch ();
                    GameSignals.SHOW_GUIDELINES.Dispatch ();

                    GameSignals.POP_INPUT_LAYER.ClearParameters();
                    GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
                    GameSignals.POP_INPUT_LAYER.Dispatch();
                    
                    // The event is sent from inside the entry action, so Resume is passed through
                    // at once on the way to Closed.
                    owner.SendEvent(FINISHED);
                }
            ));
            
            //-----------------------------------------------------------------
            // Leave
            //-----------------------------------------------------------------
            ROOT_LEAVE.AddAction(new FsmDelegateAction(ROOT_LEAVE, (owner) => 
                {
                    // The view stays active and is passed as ViewObject to the transition request.
                    // This state does not finish by itself; it waits for OPEN_LEVEL_SELECT to
                    // reach OnLeaveGame.
                    GameSignals.POP_INPUT_LAYER.ClearParameters();
                    GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
                    GameSignals.POP_INPUT_LAYER.Dispatch();
                    
                    GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
                    GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", leaveGameSignal.Name);
                    GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
                    GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
                }
            ));
            
            //-----------------------------------------------------------------
            // LeaveCleanup
            //-----------------------------------------------------------------
            ROOT_LEAVE_CLEANUP.AddAction(new FsmDelegateAction(ROOT_LEAVE_CLEANUP, (owner) => 
                {
                    // Opened paused the world and Leave did not resume it, so cleanup resumes it
                    // once the transition has been dispatched.
                    GameSignals.RESUME_WORLD.Dispatch();
                    owner.SendEvent(FINISHED);
                }
            ));
            
            //-----------------------------------------------------------------
            // Restart
            //-----------------------------------------------------------------
            ROOT_RESTART.AddAction(new FsmDelegateAction(ROOT_RESTART, (owner) => 
                {
                    GameSignals.POP_INPUT_LAYER.ClearParameters();
                    GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
                    GameSignals.POP_INPUT_LAYER.Dispatch();
                    
                    // The input layer is popped before RESTART is dispatched. The world is not
                    // resumed here, and the view only goes inactive when Closed is re-entered.
                    GameSignals.RESTART.Dispatch();
                    
                    owner.SendEvent(FINISHED);
                }
            ));
            
            // Only Opened accepts RESUME, LEAVE_GAME and RESTART, and only Closed accepts OPEN.
            ROOT_CLOSED.AddTransition(OPEN, ROOT_OPENED);
            ROOT_OPENED.AddTransition(RESUME, ROOT_RESUME);
            ROOT_OPENED.AddTransition(LEAVE_GAME, ROOT_LEAVE);
            ROOT_OPENED.AddTransition(RESTART, ROOT_RESTART);
            ROOT_RESUME.AddTransition(FINISHED, ROOT_CLOSED);
            ROOT_LEAVE.AddTransition(TRANSITION_DISPATCHED, ROOT_LEAVE_CLEANUP);
            ROOT_LEAVE_CLEANUP.AddTransition(FINISHED, ROOT_CLOSED);
            ROOT_RESTART.AddTransition(FINISHED, ROOT_CLOSED);
            
            StartCoroutine (StartFsm ());            
        }
        
        /// <summary>
        /// Waits one frame, so Closed's hide action runs on the frame after Awake rather than
        /// inside it.
        /// </summary>
        IEnumerator StartFsm()
        {
            yield return null;
            fsm.Start(CLOSED);
        }

        private void OnSongEnded(Common.Signal.ISignalParameters paramters)
        {
            pauseOnExit = false;
        }      

        private void OnSongStart(Common.Signal.ISignalParameters paramters)
        {
            pauseOnExit = true;          
        }
        
        /// <summary>
        /// When focus is lost mid-song on the LoadLevel screen with no active LevelCompleteView,
        /// this logs one error. Otherwise it logs a different error whenever an active
        /// LevelCompleteView is found, whether focus was gained or lost. GameObject.Find only finds
        /// active objects.
        /// </summary>
        void OnApplicationFocus(bool isFocus)
        {
            if (pauseOnExit 
                && !isFocus
                && ScreenDirector.currentScreen.Equals("LoadLevel")
                && GameObject.Find("LevelCompleteView") == null)
            {
                Debug.LogError("Ahuhuhu");
            } else if (GameObject.Find("LevelCompleteView") != null)
            {
                Debug.LogError("I QUIT");
            }
        }
    }
}
