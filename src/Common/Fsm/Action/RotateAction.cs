/*
 * Rotates a transform between two rotations over a duration; TweenAction calls Apply with the
 * timer's ratio, and Init must run before entering.
 */
using UnityEngine;

namespace Common.Fsm.Action
{
	public class RotateAction : TweenAction
	{
		private Transform transform;
		private Quaternion from;
		private Quaternion to;

		public RotateAction(FsmState owner, string timeReferenceName) : base(owner, timeReferenceName)
		{
		}

		public void Init(Transform transform, Quaternion from, Quaternion to, float duration, string finishEvent)
		{
			Assertion.AssertNotNull(transform);
			this.transform = transform;
			this.from = from;
			this.to = to;
			Init(duration, finishEvent);
		}

		protected override void Apply(float ratio)
		{
			// Quaternion.Lerp clamps the ratio to 0..1 and normalizes the result.
			transform.rotation = Quaternion.Lerp(from, to, ratio);
		}
	}
}
