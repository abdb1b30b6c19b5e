/*
 * Times how long the storyboard is shown and then asks for a screen transition to the title. A
 * state machine, built one frame after Awake, waits showTime seconds in the Show state. Leaving
 * Show happens either on timeout (Finished) or on a SKIPSTORYBOARD signal (Play). Both paths
 * dispatch REQUEST_SCREEN_TRANSITION with OPEN_TITLE as the target signal and this object as the
 * view.
 */
namespace Game
{
	using UnityEngine;
	using Common;
	using System.Collections;
	using Common.Fsm.Action;

	public class StoryboardKillTimer : MonoBehaviour 
	{

		private Common.Fsm.Fsm fsm;

		/// <summary>
		/// Seconds the Show state waits before Finished fires; Awake asserts it is above zero, and
		/// the default is 33.
		/// </summary>
		[SerializeField]
		private float showTime = 33f;
		private const string OPEN			= "Open";
		private const string PLAY			 		= "Play";
		private const string SHOW			 		= "Show";
		private const string FINISHED		= "Finished";


		void Awake () 
		{
			Assertion.Assert(showTime > 0f);

			// Building the state machine is delayed one frame by the coroutine; until then fsm is
			// null and Update skips it.
			StartCoroutine(Prepare());
			GameSignals.SKIPSTORYBOARD.AddListener(SkipStoryboard);

		}
		
		void OnDestroy()
		{
			GameSignals.SKIPSTORYBOARD.RemoveListener(SkipStoryboard);
		}
	
		IEnumerator Prepare()
		{
			yield return null;
			PrepareFsmTransition();
		}
		
		private void PrepareFsmTransition()
		{
			fsm = new Common.Fsm.Fsm("StoryboardKillTimer");
			Common.Fsm.FsmState showState = fsm.AddState(SHOW);
			Common.Fsm.FsmState Transition = fsm.AddState("Transition");
			Common.Fsm.FsmState skipStoryScreen = fsm.AddState("skipStoryScreen");

			// Measures against the "SystemTime" reference and raises FINISHED on showState once
			// showTime has elapsed.
			TimedWaitAction wait = new Common.Fsm.Action.TimedWaitAction(showState, "SystemTime", FINISHED);
			wait.Init(showTime);
			showState.AddAction(wait);

			// Timeout path: besides requesting the title transition, it dispatches SKIPSTORYBOARD
			// so that skip listeners such as StoryboardPageController run as if the user had
			// skipped.
			Transition.AddAction( new Common.Fsm.FsmDelegateAction(Transition, (owner) => {

				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_TITLE.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", this.gameObject);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
				
				GameSignals.SKIPSTORYBOARD.Dispatch();

			}));
				// Skip path: the same transition request, without dispatching SKIPSTORYBOARD
				// again.
				skipStoryScreen.AddAction( new Common.Fsm.FsmDelegateAction(skipStoryScreen, (owner) => {

					GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_TITLE.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", this.gameObject);
					GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
				
					
				}));
			
		
			showState.AddTransition(FINISHED, Transition);
			showState.AddTransition(PLAY, skipStoryScreen);


			fsm.Start(SHOW);
		}
		
		
		// Update is called once per frame
		void Update () 
		{
			if (fsm != null) 
			{	
				fsm.Update();
			}
		}
		private void SkipStoryboard(Common.Signal.ISignalParameters parameters)
		{

			fsm.SendEvent( PLAY );
		}
		
	}


}
