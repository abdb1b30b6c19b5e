namespace Common.Fsm.Action
{
	/// <summary>
	/// A timed wait that only Init restarts, so a state entered again goes on where it left off.
	/// </summary>
	public class NonResettingTimedWait : TimedWaitAction
	{
		public NonResettingTimedWait(FsmState owner, string timeReferenceName, string finishEvent) : base(owner, timeReferenceName, finishEvent, false)
		{
		}
	}
}
