/*
 * Shows a rate-us prompt when level selection opens, but only after a song has been left and once
 * a day has passed since the stored date. The date is kept in PlayerPrefs. A leave signal from any
 * of three paths sets a flag, and the next level-select signal checks that flag and the date
 * before pushing an input layer and showing the view. Opening the store URL or closing the prompt
 * pops the layer, stores the current date and hides the view. A small state machine, started one
 * frame after Awake, hides the view in its Closed state.
 */
using UnityEngine;
using System.Collections;

using Common.Fsm;
using Common.Signal;

namespace Game
{
	
	public class RateUsController : MonoBehaviour 
	{
		private const string CLOSED = "Closed";
		
		[SerializeField]
		private GameObject view;
		
		[SerializeField]
		private string inputLayerName;
		
		[SerializeField]
		private string URLName = "market://details?id=com.example.temporun";

		private Fsm fsm;
		
		/// <summary>
		/// Any leave-game signal sets this, and it is never cleared here. Once a song has been
		/// left, every later level-select opening passes the flag check.
		/// </summary>
		private bool hasSongEnded;

		private void Awake()
		{
			Assertion.AssertNotNull(view);
			Assertion.AssertNotEmpty(inputLayerName);
			
			PrepareFsm();

			GameSignals.OPEN_LEVEL_SELECT.AddListener(PromptRateUs);

			GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.AddListener(SongEnd);
			GameSignals.LEVEL_COMPLETED_LEAVE_GAME_REQUESTED.AddListener(SongEnd);
			GameSignals.LEVEL_FAILED_LEAVE_GAME_REQUESTED.AddListener(SongEnd);
		
			GameSignals.GOTO_RATE_US.AddListener(OpenRateUsURL);
			GameSignals.CLOSE_RATE_US.AddListener(CloseRateUs);
		}
	
		private void OnDestroy()
		{
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(PromptRateUs);

			GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.RemoveListener(SongEnd);
			GameSignals.LEVEL_COMPLETED_LEAVE_GAME_REQUESTED.RemoveListener(SongEnd);
			GameSignals.LEVEL_FAILED_LEAVE_GAME_REQUESTED.RemoveListener(SongEnd);

			GameSignals.GOTO_RATE_US.RemoveListener(OpenRateUsURL);
			GameSignals.CLOSE_RATE_US.RemoveListener(CloseRateUs);
		}
	
		private void PrepareFsm()
		{
			fsm = new Fsm("RateUsController");
	
			FsmState closed = fsm.AddState(CLOSED);
			FsmState opened = fsm.AddState("Opened");

			closed.AddAction(new FsmDelegateAction(closed, delegate(FsmState owner) {
				view.SetActive(false);
			}));
			
			// The start is deferred one frame, after which the Closed action hides the view.
			StartCoroutine(StartFsm());
		}
	
		private IEnumerator StartFsm()
		{
			yield return null;
			fsm.Start(CLOSED);
		}

		private void OpenRateUsURL(ISignalParameters parameters)
		{
			Application.OpenURL(URLName);
			// Closing after opening the URL pops the input layer that PromptRateUs pushed.
			CloseRateUs(parameters);
		}
		
		private void CloseRateUs(ISignalParameters parameters)
		{
			InputLayerUtils.PopInputLayer(inputLayerName);
			// Storing the date here restarts the one-day wait checked in PromptRateUs.
			PlayerPrefs.SetString("LAST_RATE_DATE", System.DateTime.Now.ToString());
			PlayerPrefs.Save();
			view.SetActive(false);
		}

		private void SongEnd(ISignalParameters parameters)
		{
			hasSongEnded = true;
		}

		private void PromptRateUs(ISignalParameters parameters)
		{
			// With no stored date, the first eligible prompt stores now and then shows. Otherwise
			// it shows only once a full day has passed, so a date stored at noon yesterday allows
			// the prompt from noon today.
			if (PlayerPrefs.GetString("LAST_RATE_DATE").Equals(string.Empty) && hasSongEnded)
			{
				PlayerPrefs.SetString("LAST_RATE_DATE", System.DateTime.Now.ToString());
				PlayerPrefs.Save();
			}
			else if(!hasSongEnded || (System.DateTime.Parse(PlayerPrefs.GetString("LAST_RATE_DATE")).AddDays(1) > System.DateTime.Now) )
			{
				return;
			}

			// This push pairs with the pop in CloseRateUs.
			InputLayerUtils.PushInputLayer(inputLayerName);
			view.SetActive(true);
		}
	}
}
