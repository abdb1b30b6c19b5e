namespace Common.Fsm
{
	/// <summary>
	/// Base of a state's actions. Each hook does nothing unless overridden.
	/// </summary>
	public abstract class FsmAction
	{
		private readonly FsmState owner;

		protected FsmAction(FsmState owner)
		{
			Assertion.AssertNotNull(owner);
			this.owner = owner;
		}

		public FsmState GetOwner()
		{
			return owner;
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}
	}
}
