/*
 * Shows the storyboard view and holds its input layer while it is open. A state machine starts in
 * Closed one frame after Awake. OPEN_STORYBOARD moves it to Opened, which activates the view and
 * pushes inputLayerName. SKIPSTORYBOARD then moves it to ClosedToNextScreen, which pops that
 * layer, dispatches PREPARE_FSM_TITLE and returns to Closed via Finished.
 */
namespace Game
{
	using UnityEngine;
	using System.Collections;

	public class StoryboardPageController : MonoBehaviour 
	{
		private const string CLOSED				= "Closed";
		private const string OPEN				= "Open";
		private const string PLAY				= "Play";
		private const string FINISHED			= "Finished";
		
		private const float FADE_DURATION		= 0.2f;
		
		[SerializeField]
		private string inputLayerName;
		[SerializeField]
		private GameObject view;
		
		private Common.Fsm.Fsm fsm;
		

		private void Awake()
		{
			
						Assertion.AssertNotEmpty(inputLayerName);		
			Assertion.AssertNotNull(view);
			GameSignals.OPEN_STORYBOARD.AddListener(OpenStoryboard);
			GameSignals.SKIPSTORYBOARD.AddListener(SkipStoryboard);
			
			PrepareFsm();
		}
		
		
		private void OnDestroy()
		{
			GameSignals.OPEN_STORYBOARD.RemoveListener(OpenStoryboard);
			GameSignals.SKIPSTORYBOARD.RemoveListener(SkipStoryboard);
		}

		
		private void PrepareFsm()
		{
			fsm = new Common.Fsm.Fsm("StoryboardPageController");
			Common.Fsm.FsmState closed = fsm.AddState(CLOSED);
			Common.Fsm.FsmState idle = fsm.AddState("Idle");
			Common.Fsm.FsmState opened = fsm.AddState("Opened");
			
			Common.Fsm.FsmState closedToNextScreen = fsm.AddState("ClosedToNextScreen");
			
			// Entry action of Opened; the layer name pushed here is the same one popped in
			// ClosedToNextScreen, so push and pop stay paired.
			opened.AddAction( new Common.Fsm.FsmDelegateAction(opened, (owner) => {

				view.SetActive(true);

				GameSignals.PUSH_INPUT_LAYER.ClearParameters();
				GameSignals.PUSH_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.PUSH_INPUT_LAYER.Dispatch();
				
				
			}));
			
			
	
				// Sending Finished from inside the action moves straight back to Closed, so a
				// later OPEN_STORYBOARD can reopen the page.
				closedToNextScreen.AddAction( new Common.Fsm.FsmDelegateAction(closedToNextScreen, (owner) => {

				GameSignals.POP_INPUT_LAYER.ClearParameters();
				GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.POP_INPUT_LAYER.Dispatch();
					
					GameSignals.PREPARE_FSM_TITLE.Dispatch();
				owner.SendEvent(FINISHED);
					
				}));
			
		
			
			
			
				
			
			
			closed.AddTransition(OPEN, opened);
						idle.AddTransition(OPEN, opened);
			// Play is defined only from Opened; a skip signal received in Closed has no transition
			// here.
			opened.AddTransition(PLAY, closedToNextScreen);
			closedToNextScreen.AddTransition(FINISHED, closed);
				
			
			
			StartCoroutine(StartFsm());
		}

		
		
		private IEnumerator StartFsm()
		{
			// Starts in Closed one frame after Awake, after the signal listeners are already
			// registered.
			yield return null;
			fsm.Start(CLOSED);
		}
		
		
		private void Update()
		{
			fsm.Update();
		}

		
		private void OpenStoryboard(Common.Signal.ISignalParameters parameters)
		{
			fsm.SendEvent(OPEN);
		}
		
		private void SkipStoryboard(Common.Signal.ISignalParameters parameters)
		{
			
			fsm.SendEvent( PLAY );
		}
	}
}
