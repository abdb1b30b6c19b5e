using System.Collections.Generic;

namespace Common.Fsm
{
	/// <summary>
	/// A state machine driven by named events. An event with no transition from the current state
	/// is ignored; one with a transition runs the current state's exit actions, then the next
	/// state's enter actions, at once.
	/// </summary>
	public class Fsm
	{
		private readonly string name;
		private readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
		private FsmState currentState;
		private int transitionCount;

		public Fsm(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Counts state changes, so a state can tell that it was left while running its actions.
		/// </summary>
		internal int TransitionCount
		{
			get { return transitionCount; }
		}

		public FsmState AddState(string stateName)
		{
			Assertion.Assert(!states.ContainsKey(stateName), name + " already has state " + stateName);
			FsmState state = new FsmState(stateName, this);
			states[stateName] = state;
			return state;
		}

		public void Start(string stateName)
		{
			FsmState state;
			Assertion.Assert(states.TryGetValue(stateName, out state), name + " has no state " + stateName);
			ChangeToState(state);
		}

		public void Update()
		{
			if(currentState != null)
			{
				currentState.Update();
			}
		}

		public void SendEvent(string eventId)
		{
			if(currentState == null)
			{
				return;
			}
			FsmState next = currentState.GetTransition(eventId);
			if(next != null)
			{
				ChangeToState(next);
			}
		}

		public FsmState GetCurrentState()
		{
			return currentState;
		}

		private void ChangeToState(FsmState state)
		{
			if(currentState != null)
			{
				currentState.Exit();
			}
			currentState = state;
			++transitionCount;
			state.Enter();
		}
	}
}
