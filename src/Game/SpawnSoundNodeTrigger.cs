/*
 * On each trigger, requests a pooled prefab through the base class and initialises its required
 * KillOnDistancePastPlayer component; the timing arguments are ignored.
 */
using UnityEngine;

using Common.Query;

namespace Game
{
	public class SpawnSoundNodeTrigger : SpawnPooledPrefabTrigger
	{
		public override void Start()
		{
			base.Start();
		}
		
		public override void OnTriggered(float current, float previous,
			float difference, float adjustedDifference)
		{
			GameObject spawn = Request();
			
			KillOnDistancePastPlayer kill =
				spawn.GetComponent<KillOnDistancePastPlayer>();
			Assertion.AssertNotNull(kill);
			
			kill.Init();
		}
	}
}
