/*
 * Routes each LANE_TRIGGERED signal to the validator whose array position equals the signal's
 * "Index" parameter, which must lie between 0 and validators.Length - 1.
 */
using UnityEngine;

using Common.Signal;
using Common.Query;

namespace Game
{
	public class NodeValidatorController : MonoBehaviour
	{
		[SerializeField]
		private NodeCollisionValidator[] validators;
		
		private void Awake()
		{
			Assertion.Assert(validators.Length > 0);
			
			GameSignals.LANE_TRIGGERED.AddListener(OnLaneTriggered);
		}
		
		private void OnDestroy()
		{
			GameSignals.LANE_TRIGGERED.RemoveListener(OnLaneTriggered);
		}
		
		private void OnLaneTriggered(ISignalParameters parameters)
		{
			int index = (int)parameters.GetParameter("Index");
			
			validators[index].CheckNode();
		}
	}
}
