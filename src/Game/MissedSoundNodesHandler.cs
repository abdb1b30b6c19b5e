/*
 * Counts consecutive missed sound nodes, resetting on any acquired node or level load. It plays a
 * failure sound every fourth miss and dispatches LEVEL_FAILED once the count reaches
 * gameOverTreshold.
 */
using UnityEngine;

using Common.Query;
using Common.Signal;

namespace Game
{
	public class MissedSoundNodesHandler : MonoBehaviour
	{
		[SerializeField] private int missCounter;
		[SerializeField] private int gameOverTreshold = 20;
		
		// Special Vars
		[SerializeField]
		private GameObject SFXFail;
		
		private void Awake()
		{
			GameSignals.SOUND_NODE_MISSED.AddListener(HandleMissedSoundNode);
			GameSignals.SOUND_NODE_ACQUIRED.AddListener(OnSoundNodeAcquired);
			GameSignals.LOAD_LEVEL.AddListener(OnLoadLevel);
		}
		
		private void OnDestroy()
		{
			GameSignals.SOUND_NODE_MISSED.RemoveListener(HandleMissedSoundNode);
			GameSignals.SOUND_NODE_ACQUIRED.RemoveListener(OnSoundNodeAcquired);
			GameSignals.LOAD_LEVEL.RemoveListener(OnLoadLevel);
		}
		
		private void HandleMissedSoundNode(ISignalParameters parameters)
		{
			// Once the threshold is reached, further misses are ignored until a reset, so
			// LEVEL_FAILED is sent only once per run of misses.
			if(missCounter >= gameOverTreshold) return;
			
			missCounter++;
			// These steps are fixed numbers, not derived from gameOverTreshold; with the default
			// of 20, the fifth sound coincides with the failure.
			if(missCounter == 4 ||
				missCounter == 8 ||
				missCounter == 12 ||
				missCounter == 16 ||
				missCounter == 20) {
					SFXFail.GetComponent<AudioSource>().Play();
				}
			
			if(missCounter >= gameOverTreshold)
			{
				GameSignals.LEVEL_FAILED.Dispatch();
			}
		}
		
		private void OnLoadLevel(ISignalParameters parameters)
		{
			missCounter = 0;
		}
		
		private void OnSoundNodeAcquired(ISignalParameters parameters)
		{
			missCounter = 0;
		}
	}

}
