/*
 * Xunit tests of the shared library on its own, with no host run: the Fsm state machine, Signal
 * dispatch, the QuerySystem resolver registry and the Soundsnap chart parser. Each test builds its
 * own objects. The exception is the query test, which registers a global resolver under a name and
 * removes it again.
 */
using System.Collections.Generic;
using Xunit;
using UnityEngine;
using Common.Fsm;
using Common.Query;
using Common.Signal;
using Soundsnap;

namespace Game.Tests
{
	/// <summary>
	/// The rules of the game's library that every screen and level rests on.
	/// </summary>
	public class LibraryTests
	{
		[Fact]
		public void StateMachineIgnoresUnknownEventsAndStopsAStateLeftDuringItsEnter()
		{
			List<string> steps = new List<string>();
			Fsm fsm = new Fsm("Test");
			FsmState a = fsm.AddState("A");
			FsmState b = fsm.AddState("B");
			// A's three enter actions run in order. The second sends Go, which moves to B at once,
			// so the third never runs, and A's exit runs before B's enter.
			a.AddAction(new FsmDelegateAction(a, owner => steps.Add("enter A"), null, owner => steps.Add("exit A")));
			a.AddAction(new FsmDelegateAction(a, owner => owner.SendEvent("Go")));
			a.AddAction(new FsmDelegateAction(a, owner => steps.Add("after leaving A")));
			b.AddAction(new FsmDelegateAction(b, owner => steps.Add("enter B")));
			a.AddTransition("Go", b);
			fsm.Start("A");
			// B has no transition for this event, so it is ignored: nothing throws and the state
			// stays B.
			fsm.SendEvent("Unknown");
			Assert.Equal(new[] { "enter A", "exit A", "enter B" }, steps);
			Assert.Equal("B", fsm.GetCurrentState().GetName());
		}

		[Fact]
		public void SignalReachesEveryListenerEvenWhenOneRemovesItself()
		{
			Signal signal = new Signal("Test");
			int calls = 0;
			Signal.SignalListener once = null;
			// once removes itself during the first dispatch, yet the other listener is still
			// reached. The first dispatch adds 1 + 10 and the second only 10, for 21 in all.
			once = parameters => { calls++; signal.RemoveListener(once); };
			signal.AddListener(once);
			signal.AddListener(parameters => calls += 10);
			signal.Dispatch();
			signal.Dispatch();
			Assert.Equal(21, calls);
		}

		[Fact]
		public void QueryWithoutResolverFailsAndAnUnsetResultIsTheDefault()
		{
			Assert.ThrowsAny<System.Exception>(() => QuerySystem.Query<int>("NoSuchQuery"));
			// This resolver never sets the result, so the query gives default(int), which is 0.
			QuerySystem.RegisterResolver("Unanswered", (request, result) => { });
			Assert.Equal(0, QuerySystem.Query<int>("Unanswered"));
			QuerySystem.RemoveResolver("Unanswered");
		}

		[Fact]
		public void ChartParserSkipsBlankLinesAndKeepsTheNodesInTimeOrder()
		{
			SoundsnapSong song = new SoundsnapSong();
			// A node already in the song; a count of 2 after parsing shows it is not kept.
			song.Add(new SoundsnapNode(9f, true, false, false, false));
			// The columns are time followed by flags for Low, Mid1, Mid2 and High. The blank \r\n
			// line is skipped, and the 0.75 line, though given second, ends up first.
			SoundsnapParser.Parse(new TextAsset("2.5,0,1,0,1\r\n\r\n0.75,1,0,0,0\n"), song);
			Assert.Equal(2, song.Count);
			Assert.Equal(0.75f, song.Get(0).Time);
			Assert.True(song.Get(0).Low);
			Assert.True(song.Get(1).Mid1 && song.Get(1).High && !song.Get(1).Mid2);
		}
	}
}
