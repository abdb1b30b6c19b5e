/*
 * Shows the guideline objects when the song's ready phase ends, and hides them when it starts or
 * when the game menu asks to leave or restart. Awake subscribes four handlers and OnDestroy
 * removes the same four.
 */
using UnityEngine;
using Common.Query;
using Common.Signal;
using Common;

namespace Game
{
	public class GuidelinesEnabler : MonoBehaviour
	{
		[SerializeField]private GameObject[] Guidelines;
		void Awake()
		{
			GameSignals.SONG_READY_ENDED.AddListener(EnableLines);
			GameSignals.SONG_READY_STARTED.AddListener(DisableLines);
			GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.AddListener(DisableLines);
			GameSignals.GAMEMENU_RESTART_REQUESTED.AddListener(DisableLines);
		}

		void OnDestroy()
		{
			GameSignals.SONG_READY_ENDED.RemoveListener(EnableLines);
			GameSignals.SONG_READY_STARTED.RemoveListener(DisableLines);
			GameSignals.GAMEMENU_LEAVE_GAME_REQUESTED.RemoveListener(DisableLines);
			GameSignals.GAMEMENU_RESTART_REQUESTED.RemoveListener(DisableLines);
		}

		void EnableLines(ISignalParameters paramters)
		{
			// Every slot must be assigned; a null entry throws and stops the loop for the entries
			// after it.
			for (int i = 0; i < Guidelines.Length; i++)
			{	
				Guidelines[i].gameObject.SetActive(true);
			}
		}

		void DisableLines(ISignalParameters paramters)
		{
			for (int i = 0; i < Guidelines.Length; i++)
			{
				Guidelines[i].gameObject.SetActive(false);
			}

		}


		
		
	}
}
