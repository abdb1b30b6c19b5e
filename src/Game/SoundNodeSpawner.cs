/*
 * Spawns sound-node prefabs into four lanes while a song plays. One frame after waking, it queries
 * the player transform, ready time and lane transforms. SONG_READY_STARTED moves its state machine
 * to Ready, which records the player's z and velocity and waits 0.2 s. Check then counts down the
 * clip's length on world time and, each frame, spawns every song node whose time has come.
 * OPEN_LEVEL_SELECT or the end of the countdown returns it to Idle.
 */
using UnityEngine;
using System.Collections;

using Common.Query;
using Common.Fsm;
using Common.Fsm.Action;
using Common.Signal;

using Soundsnap;

namespace Game
{
	public class SoundNodeSpawner : MonoBehaviour
	{
		#region Constants
		private const int NUM_LANES = 4;
		private const string IDLE = "Idle";
		private const string BEGIN = "Begin";
		private const string STOP = "Stop";
		private const string DONE = "Done";
		private const string FINISHED = "Finished";
		private const float READY_WAIT_TIME = 0.2f;
		#endregion
		
		#region Fields
		[SerializeField] private SongNodesSource source;
		[SerializeField] private PrefabManager prefabManager;
		[SerializeField] private string lowPrefab;
		[SerializeField] private string mid1Prefab;
		[SerializeField] private string mid2Prefab;
		[SerializeField] private string highPrefab;
		[SerializeField] private string currentState;
		
		private Fsm fsm;
		private Transform playerTransform; // only top rail z position matters
		private float positionOnBegin;
		private SoundsnapSong song;
		private int cursor;
		private float songReadyTime;
		private float playerVelocity;
		private Transform[] lanes;
		private CountdownTimer spawnTimer;
		private AudioClip songClip;
		private TimedWaitAction checkWaitAction;
		#endregion
		
		#region MonoBehaviour methods
		private void Awake()
		{
			Assertion.AssertNotNull(source);
			
			spawnTimer = new CountdownTimer(1f, "WorldTime");
			
			PrepareFsm();
			
			GameSignals.SONG_READY_STARTED.AddListener(BeginSpawning);
			GameSignals.OPEN_LEVEL_SELECT.AddListener(OnLeaveLevel);
			GameSignals.REGISTER_MUSIC.AddListener(RegisterSongClip);
			StartCoroutine(Prepare());
		}
		
		private void OnDestroy()
		{
			GameSignals.SONG_READY_STARTED.RemoveListener(BeginSpawning);
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(OnLeaveLevel);
			GameSignals.REGISTER_MUSIC.RemoveListener(RegisterSongClip);
		}
		
		private IEnumerator Prepare()
		{
			// allow a frame for others to set themselves up
			yield return null;
			
			// Placed after the one-frame wait so other components can register their resolvers
			// first; Ready and Spawn depend on these values.
			playerTransform = QuerySystem.Query<Transform>("ResolvePlayerTransform");
			songReadyTime = QuerySystem.Query<float>("GetReadyTime");
			
			lanes = new Transform[NUM_LANES];
			for(int i = 0; i < NUM_LANES; i++)
			{
				IQueryRequest request = QuerySystem.Start("GetLaneTransform");
				request.AddParameter("Index", i);
				lanes[i] = QuerySystem.Complete<Transform>();
			}
		}
		
		private void BeginSpawning(ISignalParameters parameters)
		{
			fsm.SendEvent(BEGIN);
		}
		
		private void OnLeaveLevel(ISignalParameters parameters)
		{
			fsm.SendEvent(STOP);
		}
		
		private void RegisterSongClip(ISignalParameters parameters)
		{
			songClip = (AudioClip)parameters.GetParameter("AudioClip");
			Assertion.AssertNotNull(songClip);
		}
		
		private void PrepareFsm()
		{
			fsm = new Fsm("SoundNodeSpawner");
			
			FsmState idle = fsm.AddState(IDLE);
			FsmState ready = fsm.AddState("Ready");
			FsmState check = fsm.AddState("Check");
			
			ready.AddAction(
				new FsmDelegateAction(ready,
					delegate(FsmState owner)
					{
						// Snapshot taken on entering Ready: positions are measured from this z at
						// this velocity, the song is re-read from source, and cursor restarts at
						// the first node.
						positionOnBegin = this.playerTransform.position.z;
						playerVelocity = QuerySystem.Query<float>("GetPlayerVelocity");
						song = source.Song;
						cursor = 0;
					}));
			
			TimedWaitAction readyWaitAction = new TimedWaitAction(ready,
				"WorldTime", FINISHED);
			readyWaitAction.Init(READY_WAIT_TIME);
			ready.AddAction(readyWaitAction);
			
			check.AddAction(
				new FsmDelegateAction(check,
					delegate(FsmState owner)
					{
						// Requires a clip registered through REGISTER_MUSIC; DONE fires once the
						// clip's length has elapsed.
						spawnTimer.Reset(songClip.length);
					},
					CheckNodeUpdate));
			
			idle.AddTransition(BEGIN, ready);
			ready.AddTransition(FINISHED, check);
			
			check.AddTransition(DONE, idle);
			check.AddTransition(STOP, idle);
			// A new BEGIN while checking goes back through Ready and resets all of the above.
			check.AddTransition(BEGIN, ready);
			
			fsm.Start(IDLE);
		}
		
		private void CheckNodeUpdate(FsmState owner)
		{
			spawnTimer.Update();
			if(spawnTimer.HasElapsed())
			{
				owner.SendEvent(DONE);
			}
			
			CheckNodes();
		}
		
		private void CheckNodes()
		{
			if(cursor >= song.Count)
			{
				return;
			}
			
			SoundsnapNode node = song.Get(cursor);
			
			// Checking stops at the first node not yet due, so nodes are expected in ascending
			// Time order; each due node is spawned, the cursor advances, and the recursion spawns
			// every due node in the same frame.
			if(Comparison.TolerantLesserThanOrEquals(node.Time, spawnTimer.GetPolledTime()))
			{
				DoSpawn(node);
				cursor++;
				CheckNodes();
			}
		}
		
		private void DoSpawn(SoundsnapNode node)
		{
			// Example: a begin z of 0, velocity of 10, ready time of 4 and node time of 2.5 give 0
			// + 10 * 6.5 = 65.
			float deltaPosition = songReadyTime + node.Time;
			float position = positionOnBegin + (playerVelocity * deltaPosition);
			// The flags are independent, so one node can fill up to four lanes at the same z.
			if(node.Low)
			{
				Spawn(lanes[0], lowPrefab, position);
			}
			if(node.Mid1)
			{
				Spawn(lanes[1], mid1Prefab, position);
			}
			if(node.Mid2)
			{
				Spawn(lanes[2], mid2Prefab, position);
			}
			if(node.High)
			{
				Spawn(lanes[3], highPrefab, position);
			}
		}
		
		private void Spawn(Transform lane, string prefabName, float zPos)
		{
			Vector3 position = lane.position;
			// The lane supplies x and y; only z is replaced.
			position.z = zPos;
			
			GameObject spawn = prefabManager.Request(prefabName, position, Quaternion.identity);
			KillOnDistancePastPlayer kill =
				spawn.GetComponent<KillOnDistancePastPlayer>();
			// Every pooled node must carry KillOnDistancePastPlayer, which is initialised on each
			// request.
			Assertion.AssertNotNull(kill);
			
			kill.Init();
		}
		
		private void Update()
		{
			if(fsm.GetCurrentState() != null)
			{
				currentState = fsm.GetCurrentState().GetName();
			}
			fsm.Update();
		}
		#endregion
	}
}
