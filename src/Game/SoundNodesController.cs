/*
 * Kills every active item in its PrefabManager whenever the level select opens or just before a
 * level loads, clearing spawned items at both points.
 */
using UnityEngine;

using Common.Signal;

namespace Game
{
	public class SoundNodesController : MonoBehaviour
	{
		[SerializeField]
		private PrefabManager prefabManager;
		
		private void Awake()
		{
			Assertion.AssertNotNull(prefabManager);
			
			GameSignals.OPEN_LEVEL_SELECT.AddListener(Reclaim);
			GameSignals.BEFORE_LOAD_LEVEL.AddListener(Reclaim);
		}
		
		private void OnDestroy()
		{
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(Reclaim);
			GameSignals.BEFORE_LOAD_LEVEL.RemoveListener(Reclaim);
		}
		
		private void Reclaim(ISignalParameters parameters)
		{
			prefabManager.KillAllActiveItems();
		}
	}
}
