/*
 * Runs the title screen: shows its view, holds an input layer while open, and hands off to level
 * select or the store. A state machine started in Closed one frame after Awake opens on
 * OPEN_TITLE. From Opened, PLAY leads to ClosedToNextScreen and OpenStoreScreen leads to
 * OpenStore. Both pop the input layer, request a screen transition with view as the outgoing
 * object, and send Finished back to Closed. The signal handlers also show or hide the ad banner,
 * and one opens the privacy policy page.
 */
namespace Game
{
	using UnityEngine;
	using System.Collections;
	using Common.Fsm;
	public class TitleScreenController : MonoBehaviour
	{
		private const string CLOSED = "Closed";
		private const string OPEN = "Open";
		private const string PLAY = "Play";
		/// <summary>
		/// FSM event name sent by OpenStore; it differs from the OPEN_STORE signal that the
		/// transition request finally names.
		/// </summary>
		private const string STORE = "OpenStoreScreen";
		private const string FINISHED = "Finished";
		private const float FADE_DURATION = 0.5f;
		
		[SerializeField]
		private string inputLayerName;
		[SerializeField]
		private GameObject view;
		private Common.Fsm.Fsm fsm;
		/// <summary>
		/// Deactivated by CloseHint.
		/// </summary>
		public GameObject hintpanel;
		string PrivacyPolicyURL = "http://publisher.example/index.php/privacy-policy/";
		/// <summary>
		/// Applied to RenderSettings each time Opened is entered.
		/// </summary>
		[SerializeField]
		private Material Skybox;

		private void Awake()
		{
			Assertion.AssertNotEmpty(inputLayerName);
			Assertion.AssertNotNull(view);
			GameSignals.OPEN_TITLE.AddListener(OpenTitle);
			GameSignals.OPEN_PRIVACY_POLICY.AddListener(OpenPrivacyPolicy);
				GameSignals.PLAY.AddListener(OnPlay);
			GameSignals.REQUEST_OPEN_STORE.AddListener(OpenStore);
			PrepareFsm();
		}
		
		private void OnDestroy()
		{
		GameSignals.OPEN_PRIVACY_POLICY.RemoveListener(OpenPrivacyPolicy);
			GameSignals.OPEN_TITLE.RemoveListener(OpenTitle);
			GameSignals.PLAY.RemoveListener(OnPlay);
			GameSignals.REQUEST_OPEN_STORE.RemoveListener(OpenStore);
		}

		private void PrepareFsm()
		{

			fsm = new Common.Fsm.Fsm("TitleScreenController");
			
			Common.Fsm.FsmState closed = fsm.AddState(CLOSED);
			Common.Fsm.FsmState idle = fsm.AddState("Idle");
			Common.Fsm.FsmState opened = fsm.AddState("Opened");
			Common.Fsm.FsmState openStore = fsm.AddState("OpenStore");
			
			Common.Fsm.FsmState closedToNextScreen = fsm.AddState("ClosedToNextScreen");
			
			
			
			opened.AddAction( new Common.Fsm.FsmDelegateAction(opened, (owner) => {

				view.SetActive(true);
				GameSignals.PUSH_INPUT_LAYER.ClearParameters();
				GameSignals.PUSH_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.PUSH_INPUT_LAYER.Dispatch();
				
				// RenderSettings.skybox is global, so this skybox stays after the title closes
				// until something else replaces it.
				RenderSettings.skybox = Skybox;
			
			}));
			
			closedToNextScreen.AddAction( new Common.Fsm.FsmDelegateAction(closedToNextScreen, (owner) => {

				GameSignals.POP_INPUT_LAYER.ClearParameters();
				GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.POP_INPUT_LAYER.Dispatch();
				
				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_LEVEL_SELECT.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
					
				// Returns to Closed at once, so a later OPEN_TITLE can open the screen again.
				owner.SendEvent(FINISHED);
			}));
			
			// Same pop-and-transition sequence as ClosedToNextScreen, but it targets OPEN_STORE
			// and first sets ScreenDirector.isFromTitleScreen.
			openStore.AddAction( new Common.Fsm.FsmDelegateAction(openStore, (owner) => {
				
				//send is from title screen
				ScreenDirector.isFromTitleScreen = true;
				GameSignals.POP_INPUT_LAYER.ClearParameters();
				GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.POP_INPUT_LAYER.Dispatch();
				
				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_STORE.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
					
				owner.SendEvent(FINISHED);
			}));			
			
			
			closed.AddTransition(OPEN, opened);
						idle.AddTransition(OPEN, opened);
			opened.AddTransition(PLAY, closedToNextScreen);
			opened.AddTransition(STORE, openStore);
			
			
			
			closedToNextScreen.AddTransition(FINISHED, closed);
					openStore.AddTransition(FINISHED, closed);
			
			
			StartCoroutine(StartFsm());
		}
		
		
		private IEnumerator StartFsm() {
			yield return null;
			fsm.Start(CLOSED);
		}
	
		private void Update()
		{
			fsm.Update();
		}
		
		public void CloseHint()
		{
			hintpanel.SetActive(false);
		}

	
		private void OpenPrivacyPolicy(Common.Signal.ISignalParameters parameters)
		{
	    Application.OpenURL(PrivacyPolicyURL);
		}
		private void OpenTitle(Common.Signal.ISignalParameters parameters)
		{
			fsm.SendEvent(OPEN);
			AdMobScript.Instance.ShowBanner();
		}
		
		/// <summary>
		/// Before leaving via Play, it increments the ads counter and hides the more-games child;
		/// the banner shown in OpenTitle is hidden after the event is sent.
		/// </summary>
		private void OnPlay(Common.Signal.ISignalParameters parameters)
		{
			UnityAdsHandler.Instance.IncreaseCounter();
			MoreGamesActive.Instance.moregameChild.SetActive(false);
			
			fsm.SendEvent(PLAY);
			AdMobScript.Instance.HideBanner();
		}
		
		/// <summary>
		/// Hides the banner that OpenTitle showed.
		/// </summary>
		private void OpenStore(Common.Signal.ISignalParameters parameters)
		{
			
			fsm.SendEvent(STORE);
			AdMobScript.Instance.HideBanner();
		}
	}
}
