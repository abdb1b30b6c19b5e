/*
 * Runs screen changes behind a full-screen fade overlay, using a small state machine. At start it
 * waits one fade duration, dispatches the optional initialSignal, fades the overlay from 1 to 0,
 * then idles. A REQUEST_SCREEN_TRANSITION signal, handled by DoTransition, stores the target
 * signal and an optional view. The machine then fades the overlay back to 1, hides that view,
 * dispatches the stored signal and fades in again. Update must tick the machine every frame for
 * any state to advance, and the listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using Common.Fsm;
using Common.Fsm.Action;
using Common;
using Common.Signal;

namespace Game 
{
	public class ScreenDirector : MonoBehaviour 
	{
		private const string BEGIN = "Begin";
		private const string FINISHED = "Finished";
		private const string TRANSITION_REQUESTED = "TransitionRequested";
		private const float FADE_DURATION = 0.25f;


		/// <summary>
		/// Holds the text of the last requested transition signal. It is set in DoTransition before
		/// the fade begins, not after the fade completes.
		/// </summary>
		static public string currentScreen { get; private set; }

		static public bool isFromTitleScreen { get; set; }

		[SerializeField]
		private tk2dBaseSprite	fadeOverlay;

		[SerializeField]
		private string			initialSignal;

		private Fsm fsm;
		private string transitionSignal;
		private GameObject currentView;

		void Awake()
		{
			Assertion.AssertNotNull(fadeOverlay);
			PrepareFsm();
			GameSignals.REQUEST_SCREEN_TRANSITION.AddListener(DoTransition);
		}


		void OnDestroy()
		{
			GameSignals.REQUEST_SCREEN_TRANSITION.RemoveListener(DoTransition);
		}

		void PrepareFsm()
		{
			fsm = new Fsm("ScreenDirector");

			FsmState begin = fsm.AddState(BEGIN);
			FsmState dispatchInitial = fsm.AddState("DispatchInitial");
			FsmState fadeIn = fsm.AddState("FadeIn");
			FsmState idle = fsm.AddState("Idle");
			FsmState fadeOut = fsm.AddState("FadeOut");
			FsmState dispatchTransition = fsm.AddState("DispatchTransition");

			{
				// Begin holds for one fade duration before the initial signal is sent, and
				// FINISHED then moves the machine to DispatchInitial.
				TimedWaitAction timedWait = new TimedWaitAction(begin, "SystemTime", FINISHED);
				timedWait.Init(FADE_DURATION);
				begin.AddAction(timedWait);
			}

			dispatchInitial.AddAction(new FsmDelegateAction(dispatchInitial, (owner) =>
            {
				if(!string.IsNullOrEmpty(initialSignal))
				{
					GameSignals.Dispatch(initialSignal);
				}
				owner.SendEvent(FINISHED);
			}));

			fadeIn.AddAction(new PushPopLockLayer(fadeIn));
			{
				FadeTk2dSpriteAction fadeAction = new FadeTk2dSpriteAction(fadeIn, "SystemTime");
				fadeAction.Init(fadeOverlay, 1, 0, FADE_DURATION, FINISHED);
				fadeIn.AddAction(fadeAction);
			}

			fadeOut.AddAction( new PushPopLockLayer(fadeOut) );
			{
				FadeTk2dSpriteAction fadeAction = new FadeTk2dSpriteAction(fadeOut, "SystemTime");
				fadeAction.Init(fadeOverlay, 0, 1, FADE_DURATION, FINISHED);
				fadeOut.AddAction(fadeAction);
			}

			
			dispatchTransition.AddAction(new FsmDelegateAction(dispatchTransition, (owner) =>
            {
                if(currentView != null)
                {
					currentView.SetActive(false);
                }
                Assertion.AssertNotEmpty(transitionSignal);
                GameSignals.Dispatch(transitionSignal);
                // Cleared so that the assertion above fires if DispatchTransition is ever reached
                // without a new request.
                transitionSignal = null;
				owner.SendEvent(FINISHED);
			}));

			begin.AddTransition(FINISHED, dispatchInitial );
			dispatchInitial.AddTransition(FINISHED, fadeIn );
			fadeIn.AddTransition(FINISHED, idle);
			idle.AddTransition(TRANSITION_REQUESTED, fadeOut);
			fadeOut.AddTransition(FINISHED, dispatchTransition);
			// After each transition the machine returns to FadeIn, so Idle, FadeOut,
			// DispatchTransition and FadeIn form a repeating loop.
			dispatchTransition.AddTransition(FINISHED, fadeIn);

			fsm.Start(BEGIN);
		}

		void Update()
		{
			fsm.Update();

            if (FB.IsLoggedIn)
            {
                fadeOverlay.GetComponent<MeshRenderer>().enabled = false;
            }
         
		}

		private void DoTransition(ISignalParameters parameters)
		{
			// The cast requires the Signal parameter to be a string. Both values are stored before
			// the event is sent, so a request that arrives outside Idle still overwrites them.
			transitionSignal = (string)parameters.GetParameter("Signal");
			currentScreen = parameters.GetParameter("Signal").ToString();
			if(parameters.HasParameter("ViewObject"))
			{
				currentView = (GameObject)parameters.GetParameter("ViewObject");
			}

			fsm.SendEvent(TRANSITION_REQUESTED);
		}
	}

}
