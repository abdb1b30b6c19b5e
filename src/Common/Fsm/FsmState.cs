/*
 * Holds one state's actions, in the order they were added, and its map from event ids to
 * destination states. Only Fsm creates states, and it calls Enter, Update and Exit. SendEvent
 * forwards to the owning machine, so an action can cause a transition from inside its own hook.
 */
using System.Collections.Generic;

namespace Common.Fsm
{
	public class FsmState
	{
		private readonly string name;
		private readonly Fsm owner;
		private readonly List<FsmAction> actions = new List<FsmAction>();
		private readonly Dictionary<string, FsmState> transitions = new Dictionary<string, FsmState>();

		internal FsmState(string name, Fsm owner)
		{
			this.name = name;
			this.owner = owner;
		}

		public string GetName()
		{
			return name;
		}

		public void AddAction(FsmAction action)
		{
			Assertion.AssertNotNull(action);
			actions.Add(action);
		}

		public void AddTransition(string eventId, FsmState destination)
		{
			Assertion.AssertNotNull(destination);
			// Adding the same event id again replaces the earlier destination.
			transitions[eventId] = destination;
		}

		public void SendEvent(string eventId)
		{
			owner.SendEvent(eventId);
		}

		internal FsmState GetTransition(string eventId)
		{
			FsmState destination;
			// An event this state has no transition for yields null, and Fsm then ignores the
			// event.
			return transitions.TryGetValue(eventId, out destination) ? destination : null;
		}

		/// <summary>
		/// Stops at the first action after which the machine has changed state.
		/// </summary>
		internal void Enter()
		{
			int entry = owner.TransitionCount;
			foreach(FsmAction action in actions)
			{
				action.OnEnter();
				// A changed count means an action's event moved the machine to another state, so
				// this state's remaining actions are skipped.
				if(owner.TransitionCount != entry)
				{
					return;
				}
			}
		}

		internal void Update()
		{
			int entry = owner.TransitionCount;
			foreach(FsmAction action in actions)
			{
				action.OnUpdate();
				if(owner.TransitionCount != entry)
				{
					// This is the same rule as Enter, so an action placed after a finishing timer
					// does not run in the frame the state is left.
					return;
				}
			}
		}

		internal void Exit()
		{
			// Exit has no transition check, so every action gets OnExit.
			foreach(FsmAction action in actions)
			{
				action.OnExit();
			}
		}
	}
}
