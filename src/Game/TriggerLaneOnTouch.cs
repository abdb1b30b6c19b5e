/*
 * Dispatches the shared LANE_TRIGGERED signal with this component's lane index when a touch lands
 * inside the bounds watched by BoundedTouchRoutines.
 */
using UnityEngine;

using Common.Signal;

namespace Game {
	[RequireComponent(typeof(BoundedTouchRoutines))]
	public class TriggerLaneOnTouch : MonoBehaviour {
		[SerializeField]
		private int laneIndex;

		private Signal signal;

		void Awake() {
			signal = GameSignals.LANE_TRIGGERED;

			BoundedTouchRoutines boundedTouchProcessor = GetComponent<BoundedTouchRoutines>();
			boundedTouchProcessor.AddTouchedInsideAction(TriggerLane);
		}

		private void TriggerLane() {
			signal.ClearParameters();
			signal.AddParameter("Index", laneIndex);
			signal.Dispatch();
		}
	}
}
