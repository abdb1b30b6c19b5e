/*
 * Lets a state's behaviour be given as up to three routines instead of a subclass; the state calls
 * the matching hook on enter, update and exit.
 */
namespace Common.Fsm
{
	/// <summary>
	/// An action made of routines; any of them may be null.
	/// </summary>
	public class FsmDelegateAction : FsmAction
	{
		/// <summary>
		/// The routine receives the owning state, so it can call SendEvent on it to move the
		/// machine on.
		/// </summary>
		public delegate void FsmActionRoutine(FsmState owner);

		private readonly FsmActionRoutine onEnterRoutine;
		private readonly FsmActionRoutine onUpdateRoutine;
		private readonly FsmActionRoutine onExitRoutine;

		public FsmDelegateAction(FsmState owner, FsmActionRoutine onEnterRoutine, FsmActionRoutine onUpdateRoutine = null, FsmActionRoutine onExitRoutine = null) : base(owner)
		{
			this.onEnterRoutine = onEnterRoutine;
			this.onUpdateRoutine = onUpdateRoutine;
			this.onExitRoutine = onExitRoutine;
		}

		public override void OnEnter()
		{
			// The enter routine has no default, but null is still accepted and simply skipped.
			if(onEnterRoutine != null)
			{
				onEnterRoutine(GetOwner());
			}
		}

		public override void OnUpdate()
		{
			if(onUpdateRoutine != null)
			{
				onUpdateRoutine(GetOwner());
			}
		}

		public override void OnExit()
		{
			if(onExitRoutine != null)
			{
				onExitRoutine(GetOwner());
			}
		}
	}
}
