/*
 * Changes a transform's local scale between two vectors over a duration; TweenAction calls Apply
 * with the timer's ratio, and Init must run first.
 */
using UnityEngine;

namespace Common.Fsm.Action
{
	/// <summary>
	/// Scales a transform's local scale.
	/// </summary>
	public class ScaleAction : TweenAction
	{
		private Transform transform;
		private Vector3 from;
		private Vector3 to;

		public ScaleAction(FsmState owner, string timeReferenceName) : base(owner, timeReferenceName)
		{
		}

		public void Init(Transform transform, Vector3 from, Vector3 to, float duration, string finishEvent)
		{
			Assertion.AssertNotNull(transform);
			this.transform = transform;
			this.from = from;
			this.to = to;
			Init(duration, finishEvent);
		}

		protected override void Apply(float ratio)
		{
			// For example, from (1,1,1) to (2,2,2) at ratio 0.5 gives (1.5,1.5,1.5), relative to
			// the parent's scale.
			transform.localScale = from + (to - from) * ratio;
		}
	}
}
