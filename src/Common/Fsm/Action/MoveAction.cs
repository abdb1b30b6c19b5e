/*
 * Moves a transform between two positions over a duration; TweenAction calls Apply with the
 * timer's ratio, and Init must run before the state is entered.
 */
using UnityEngine;

namespace Common.Fsm.Action
{
	/// <summary>
	/// Moves a transform's position, in world space or relative to its parent.
	/// </summary>
	public class MoveAction : TweenAction
	{
		private Transform transform;
		private Vector3 from;
		private Vector3 to;
		private Space space;

		public MoveAction(FsmState owner, string timeReferenceName) : base(owner, timeReferenceName)
		{
		}

		public void Init(Transform transform, Vector3 from, Vector3 to, float duration, string finishEvent, Space space)
		{
			Assertion.AssertNotNull(transform);
			this.transform = transform;
			this.from = from;
			this.to = to;
			this.space = space;
			Init(duration, finishEvent);
		}

		protected override void Apply(float ratio)
		{
			Vector3 position = from + (to - from) * ratio;
			// In Self space only the parent's world position is added as an offset, not its
			// rotation or scale. For example, parent at (10,0,0) and a lerped (1,0,0) gives
			// (11,0,0). Without a parent, the values are used as world positions.
			if(space == Space.Self && transform.parent != null)
			{
				position = transform.parent.position + position;
			}
			transform.position = position;
		}
	}
}
