namespace Common.Fsm.Action
{
	/// <summary>
	/// Base of the actions that go from one value to another over a duration of the named time
	/// reference: the start value on enter, the timer's ratio each update, and at the end the final
	/// value, then finishEvent.
	/// </summary>
	public abstract class TweenAction : FsmAction
	{
		private readonly CountdownTimer timer;
		private string finishEvent;

		protected TweenAction(FsmState owner, string timeReferenceName) : base(owner)
		{
			timer = new CountdownTimer(0.0f, timeReferenceName);
		}

		protected void Init(float duration, string finishEvent)
		{
			timer.Reset(duration);
			this.finishEvent = finishEvent;
		}

		public override void OnEnter()
		{
			timer.Reset();
			Apply(0.0f);
		}

		public override void OnUpdate()
		{
			timer.Update();
			if(timer.HasElapsed())
			{
				Apply(1.0f);
				GetOwner().SendEvent(finishEvent);
				return;
			}
			Apply(timer.GetRatio());
		}

		protected abstract void Apply(float ratio);
	}
}
