/*
 * Turns mouse or touch drags into a world-space drag offset and a velocity that decays after
 * release, for callers to read each frame. InputProcessor calls ProcessInput, which records press,
 * hold and release points through the processor's camera and then updates velocity on the named
 * TimeReference. While dragging, velocity is the scaled drag offset over the frame time; after
 * release each axis slows linearly toward zero.
 */
using UnityEngine;

using Common.Time;

namespace Game {
	[RequireComponent(typeof(InputProcessor))]
	public class TouchDrag : MonoBehaviour {
		[SerializeField]
		private string timeReferenceName;
		private TimeReference timeReference;

		private Camera referenceCamera;

		private Vector3 cameraPositionOnStartDrag;
		private Vector3 mouseDownPoint;
		private Vector3 translatedMouseDownPoint;
		private Vector3 currentMousePoint;
		private bool dragStarted = false;

		private InputProcessor touchProcessor;

		[SerializeField]
		private float dragFactor = 1f;

		[SerializeField]
		private float decelerationConst = 12.5f;
		private Vector3 velocity = new Vector2();

		public bool DragStarted {
			get { return this.dragStarted; }
		}

		void Awake() {
			touchProcessor = this.GetComponent<InputProcessor>();
			Assertion.AssertNotNull(touchProcessor);
			touchProcessor.SetInputProcess(new InputProcessor.InputProcess(ProcessInput));

			timeReference = TimeReferencePool.GetInstance().Get(timeReferenceName);
			Assertion.AssertNotNull(timeReference);
		}

		private void ProcessInput() {
			ProcessTouch();
			UpdatePosition();
		}

		private void ProcessTouch() {
			// The first call only caches the camera and reads no input, so input handling begins
			// on the next call.
			if(referenceCamera == null) {
				referenceCamera = touchProcessor.ReferenceCamera;
				return;
			}

			if(Input.GetMouseButtonDown(0)) {
				mouseDownPoint = referenceCamera.ScreenToWorldPoint(Input.mousePosition);
				// The translated point is only set here, so the drag offset is always measured
				// from where the press began.
				translatedMouseDownPoint = mouseDownPoint;
				currentMousePoint = mouseDownPoint;
				dragStarted = true;
            }
            else if(Input.GetMouseButton(0)) {
				if(dragStarted) {
					currentMousePoint = referenceCamera.ScreenToWorldPoint(Input.mousePosition);
				}
			}
            else if (Input.GetMouseButtonUp(0)) {
				dragStarted = false;
			}
		}

		private void UpdatePosition() {
			// A time scale near zero leaves velocity unchanged.
			if(Comparison.TolerantEquals(timeReference.TimeScale, 0f)) {
				return;
			}

			DoFrameUpdate();
		}
		
		private void DoFrameUpdate() {
			if(dragStarted) {
				Vector3 displacement = translatedMouseDownPoint - currentMousePoint;
				displacement *= dragFactor;
				
				// Example: an offset of 0.5 with dragFactor 1 and DeltaTime 0.02 gives velocity
				// 25.
				velocity = displacement / timeReference.DeltaTime;
			} else {
				ProcessHorizontalVelocityWithoutTouch();

				ProcessVerticalVelocityWithoutTouch();
			}
		}

		private void ProcessHorizontalVelocityWithoutTouch() {
			if(Comparison.TolerantEquals(velocity.x, 0f)) {
				return;
			}

			// Example: decelerationConst 12.5 and DeltaTime 0.02 give a decrement of 0.25, so
			// velocity 1 becomes 0.75, while any magnitude below 0.25 snaps to 0.
			float decrement = decelerationConst * timeReference.DeltaTime;
			if(decrement > Mathf.Abs(velocity.x)) {
				velocity.x = 0f;
				return;
			}

			velocity.x -= (velocity.x > 0f ? 1 : -1) * decrement;
		}

		private void ProcessVerticalVelocityWithoutTouch() {
			if(Comparison.TolerantEquals(velocity.y, 0f)) {
				return;
			}
			
			float decrement = decelerationConst * timeReference.DeltaTime;
			if(decrement > Mathf.Abs(velocity.y)) {
				velocity.y = 0f;
				return;
			}
			
			velocity.y -= (velocity.y > 0f ? 1 : -1) * decrement;
        }

		public Vector3 GetDisplacementDueToVelocity() {
            // Movement for the current frame: velocity multiplied by this frame's delta time.
            return velocity * timeReference.DeltaTime;
        }

        public Vector3 GetDisplacementDueToDrag() {
            return translatedMouseDownPoint - currentMousePoint;
        }
	}
}
