/*
 * Moves its transform forward along world z over the length of a level, using a two-state machine
 * built one frame after Awake. Awake exposes the velocity through a query and a signal. Prepare
 * waits a frame, then PrepareFsm builds the Idle and Running states and starts in Idle, and Update
 * ticks the machine once it exists. Run sizes a MoveAction from velocity and level time and sends
 * RUN. Either the action's FINISHED event or Stop returns the machine to Idle.
 */
using UnityEngine;
using System.Collections;
using Common.Fsm;
using Common.Fsm.Action;
using Common.Query;
using Common.Signal;

namespace Game
{
	public class PlayerMovementBehavior : MonoBehaviour
	{
		private const string IDLE = "Idle";
		private const string RUN = "Run";
		private const string STOP = "Stop";
		private const string FINISHED = "Finished";
	
		private Fsm fsm;
		private Transform cachedTransform;
		
		private MoveAction moveForward;
		
		[SerializeField]
		private float velocity = 2;
		
		private void Awake()
		{
			Assertion.Assert(!object.Equals(velocity, 0));
	
		    cachedTransform = transform;
	
			GameSignals.SET_PLAYER_VELOCITY.AddListener(SetVelocity);
			
			QuerySystem.RegisterResolver("GetPlayerVelocity", (request, result) => {
				result.Set(velocity);
			});
			
			StartCoroutine(Prepare());
		}
		
		private void OnDestroy()
		{
			GameSignals.SET_PLAYER_VELOCITY.RemoveListener(SetVelocity);

			QuerySystem.RemoveResolver("GetPlayerVelocity");
		}
	
		private IEnumerator Prepare()
		{
			// Run and Stop use fsm and moveForward, so they must not be called before this
			// coroutine has built them.
			yield return null;
			PrepareFsm();
		}
	
		private void PrepareFsm()
		{
			fsm = new Fsm("PlayerMovementBehavior");
	
			FsmState idle = fsm.AddState(IDLE);
			FsmState running = fsm.AddState("Running");
			
			running.AddAction(new FsmDelegateAction(running, delegate(FsmState owner) {}));
			// The action is timed on the "WorldTime" timer, and Run configures it before every
			// run.
			moveForward = new MoveAction(running, "WorldTime");
			running.AddAction(moveForward);
	
			idle.AddTransition(RUN, running);
			running.AddTransition(STOP, idle);
			running.AddTransition(FINISHED, idle);

			// Accepting RUN while already running lets Run start a new run without a Stop first.
			running.AddTransition(RUN, running);

			fsm.Start(IDLE);
		}
		
		private void Update()
		{
			// Update runs before Prepare has built the machine, so those frames are skipped.
			if (fsm == null)
			{
			    return;
			}
			
			fsm.Update();
		}

		private void SetVelocity(ISignalParameters parameters)
		{
			// A new value takes effect on the next Run, because the distance is computed there.
			velocity = (float)parameters.GetParameter("Velocity");
		}
		
		public void Run()
		{
	        float totalTime = QuerySystem.Query<float>("GetTotalLevelTime");
			
			Vector3 to = VectorUtils.ZERO;
			// Distance is velocity times level time. For example, velocity 2 and a 90-second level
			// give z = 180.
			to.z = velocity * totalTime;
			
			// The move is in world space from the origin and raises FINISHED when done, which
			// Running maps back to Idle.
			moveForward.Init(cachedTransform, VectorUtils.ZERO, to, totalTime, FINISHED, Space.World);
			fsm.SendEvent(RUN);
		}
		
		public void Stop()
		{
			fsm.SendEvent(STOP);
		}
	}
}
