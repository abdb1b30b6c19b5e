/*
 * Whenever the configured key is pressed, dispatches the shared LANE_TRIGGERED signal with this
 * component's lane index, polling through the InputProcessor callback.
 */
using UnityEngine;

using Common.Signal;

namespace Game {
	[RequireComponent(typeof(InputProcessor))]
	public class TriggerLaneOnKey : MonoBehaviour {
		[SerializeField]
		private KeyCode key = KeyCode.Space;

		[SerializeField]
		private int laneIndex;
		
		private Signal signal;
		
		void Awake() {
			signal = GameSignals.LANE_TRIGGERED;
			
			InputProcessor keyboardProcessor = GetComponent<InputProcessor>();
			keyboardProcessor.SetInputProcess(new InputProcessor.InputProcess(ProcessInput));
		}
		
		private void ProcessInput() {
			if(Input.GetKeyDown(key)) {
				TriggerLane();
			}
		}
		
		private void TriggerLane() {
			// The signal object is shared, so old parameters are cleared before the Index is
			// added.
			signal.ClearParameters();
			signal.AddParameter("Index", laneIndex);
			signal.Dispatch();
		}
	}
}
