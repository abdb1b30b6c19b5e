namespace Common.Fsm.Action
{
	/// <summary>
	/// Sends finishEvent through its state once the duration set by Init has passed on the named
	/// time reference. The wait starts over each time the state is entered.
	/// </summary>
	public class TimedWaitAction : FsmAction
	{
		private readonly CountdownTimer timer;
		private readonly string finishEvent;
		private readonly bool resetOnEnter;

		public TimedWaitAction(FsmState owner, string timeReferenceName, string finishEvent) : this(owner, timeReferenceName, finishEvent, true)
		{
		}

		protected TimedWaitAction(FsmState owner, string timeReferenceName, string finishEvent, bool resetOnEnter) : base(owner)
		{
			timer = new CountdownTimer(0.0f, timeReferenceName);
			this.finishEvent = finishEvent;
			this.resetOnEnter = resetOnEnter;
		}

		public void Init(float duration)
		{
			timer.Reset(duration);
		}

		public override void OnEnter()
		{
			if(resetOnEnter)
			{
				timer.Reset();
			}
		}

		public override void OnUpdate()
		{
			timer.Update();
			if(timer.HasElapsed())
			{
				GetOwner().SendEvent(finishEvent);
			}
		}
	}
}
