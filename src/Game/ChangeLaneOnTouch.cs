/*
 * When a touch lands inside this object's bounds, dispatches CHANGE_LANE carrying this object's
 * transform under the Transform key.
 */
using UnityEngine;

namespace Game {
	[RequireComponent(typeof(BoundedTouchRoutines))]
	public class ChangeLaneOnTouch : MonoBehaviour {
		private Transform cachedTransform;

		void Awake() {
			cachedTransform = transform;
			 
			BoundedTouchRoutines boundedTouchProcessor = GetComponent<BoundedTouchRoutines>();
			boundedTouchProcessor.AddTouchedInsideAction(() => {
				// The signal is a shared static, so earlier parameters are cleared before adding
				// this one.
				GameSignals.CHANGE_LANE.ClearParameters();
				GameSignals.CHANGE_LANE.AddParameter("Transform", cachedTransform);
				GameSignals.CHANGE_LANE.Dispatch();
			});
		}
	}
}
