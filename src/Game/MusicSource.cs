/*
 * Drives level music through a state machine fed by game signals. Entering a level starts a
 * four-second ready countdown; the clip then plays while a world-time timer runs for its length
 * plus a small offset. When that timer finishes, LEVEL_COMPLETED is dispatched and the machine
 * returns to OutsideGame. Pause, resume, restart and leaving the level are mapped from their
 * signals to FSM events. It also answers queries for the ready time and the full level duration.
 */
using UnityEngine;

using Common.Signal;
using Common.Query;
using Common.Fsm;
using Common.Fsm.Action;

namespace Game
{
	public class MusicSource : MonoBehaviour
	{
		#region Constants
		private const string OUTSIDE_GAME = "OutsideGame";
		private const string INGAME_OPENED = "IngameOpened";
		private const string PAUSE = "Pause";
		private const string RESUME = "Resume";
		private const string LEAVE_PLAY = "LeavePlay";
		private const string FINISHED = "Finished";
		private const string RESTART = "Restart";
		/// <summary>
		/// READY_TIME is the countdown before the song starts; OFFSET_TIME pads the playing timer
		/// past the clip's end.
		/// </summary>
		private const float READY_TIME = 4f;
		private const float OFFSET_TIME = 0.1f;
		#endregion
		
		#region Fields
		[SerializeField] private AudioSource visualizerSource;
		[SerializeField] private AudioSource playingSource;
		
		private Signal signal;
		private Fsm fsm;
		/// <summary>
		/// Serialized only to show the FSM state name in the inspector; Update overwrites it every
		/// frame.
		/// </summary>
		[SerializeField] private string currentState;
		private FsmState playing;
		private FsmState paused;
		private NonResettingTimedWait playingTimer;
		#endregion
		
		#region MonoBehaviour methods
		private void Awake()
		{
			Assertion.AssertNotNull(visualizerSource);
			Assertion.AssertNotNull(playingSource);
			
			PrepareFsm();
			
			GameSignals.REGISTER_MUSIC.AddListener(RegisterMusic);
			GameSignals.PAUSE_WORLD.AddListener(Pause);
			GameSignals.RESUME_WORLD.AddListener(Resume);
			
			GameSignals.OPEN_LEVEL_SELECT.AddListener(OnLeaveGame);
			GameSignals.SONG_NODES_PARSED.AddListener(OnEnterGame);
			GameSignals.LOAD_LEVEL.AddListener(OnRestart);
			
			QuerySystem.RegisterResolver("GetReadyTime", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				result.Set(READY_TIME);
			});
			
			QuerySystem.RegisterResolver("GetTotalLevelTime", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				// Reads the clip at query time, so a clip must have been registered through
				// REGISTER_MUSIC first; for example, a 120 s clip gives 4 + 120 + 0.1 = 124.1 s.
				result.Set(READY_TIME + playingSource.clip.length + OFFSET_TIME);
			});

			signal = GameSignals.REGISTER_MUSIC;
		}
		
		private void OnDestroy()
		{
			GameSignals.REGISTER_MUSIC.RemoveListener(RegisterMusic);
			GameSignals.PAUSE_WORLD.RemoveListener(Pause);
			GameSignals.RESUME_WORLD.RemoveListener(Resume);
			
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(OnLeaveGame);
			GameSignals.SONG_NODES_PARSED.RemoveListener(OnEnterGame);
			GameSignals.LOAD_LEVEL.RemoveListener(OnRestart);
			
			QuerySystem.RemoveResolver("GetReadyTime");
			QuerySystem.RemoveResolver("GetTotalLevelTime");
		}
		
		private void Pause(ISignalParameters parameters)
		{
			fsm.SendEvent(PAUSE);
		}
		
		private void Resume(ISignalParameters parameters)
		{
			fsm.SendEvent(RESUME);
		}
		
		private void OnLeaveGame(ISignalParameters parameters)
		{
			fsm.SendEvent(LEAVE_PLAY);
		}
		
		private void OnEnterGame(ISignalParameters parameters)
		{
			fsm.SendEvent(INGAME_OPENED);
		}
		
		private void OnRestart(ISignalParameters parameters)
		{
			fsm.SendEvent(RESTART);
		}
		
		private void PrepareFsm()
		{
			fsm = new Fsm("MusicSource");
			
			FsmState outsideGame = fsm.AddState(OUTSIDE_GAME);
			FsmState ready = fsm.AddState("Ready");
			FsmState play = fsm.AddState("Play");
			playing = fsm.AddState("Playing");
			paused = fsm.AddState("Paused");
			FsmState resume = fsm.AddState(RESUME);
			FsmState notify = fsm.AddState("NotifyCompleted");
			
			outsideGame.AddAction(
				new FsmDelegateAction(outsideGame,
					delegate(FsmState owner)
					{
						playingSource.Stop();
					}));
			
			ready.AddAction(
				new FsmDelegateAction(ready,
					delegate(FsmState owner)
					{
						GameSignals.SONG_READY_STARTED.Dispatch();
					}));
			
			TimedWaitAction readyTimer = new TimedWaitAction(ready, "WorldTime",
				FINISHED);
			readyTimer.Init(READY_TIME);
			ready.AddAction(readyTimer);
			
			// Created here but initialised only in the Play state, so returning to Playing from
			// Resume does not call Init again, and this code does not restart the remaining wait.
			playingTimer = new NonResettingTimedWait(playing, "WorldTime", FINISHED);
			play.AddAction(
				new FsmDelegateAction(play,
					delegate(FsmState owner)
					{
						// Play is a pass-through state: it arms the timer, restarts the clip from
						// the beginning, signals the end of the ready phase and immediately moves
						// to Playing.
						playingTimer.Init(playingSource.clip.length + OFFSET_TIME);
						playingSource.Stop();
						playingSource.Play();
						GameSignals.SONG_READY_ENDED.Dispatch();
						owner.SendEvent(FINISHED);
					}));
			
			playing.AddAction(playingTimer);
			
			paused.AddAction(
				new FsmDelegateAction(paused,
					delegate(FsmState owner)
					{
						playingSource.Pause();
					}));
			
			resume.AddAction(
				new FsmDelegateAction(resume,
					delegate(FsmState owner)
					{
						playingSource.Play();
						// Resume likewise moves straight back to Playing after unpausing the
						// AudioSource.
						owner.SendEvent(FINISHED);
					}));
			
			notify.AddAction(
				new FsmDelegateAction(notify,
					delegate(FsmState owner)
					{
						GameSignals.LEVEL_COMPLETED.Dispatch();
						owner.SendEvent(FINISHED);
					}));
			
			// INGAME_OPENED during Ready re-enters Ready, RESTART is defined only from Paused, and
			// LEAVE_PLAY returns to OutsideGame from Ready, Playing or Paused, which stops the
			// music.
			outsideGame.AddTransition(INGAME_OPENED, ready);
			ready.AddTransition(FINISHED, play);
			ready.AddTransition(LEAVE_PLAY, outsideGame);
			ready.AddTransition(INGAME_OPENED, ready);
			play.AddTransition(FINISHED, playing);
			playing.AddTransition(PAUSE, paused);
			playing.AddTransition(LEAVE_PLAY, outsideGame);
			playing.AddTransition(FINISHED, notify);
			paused.AddTransition(RESUME, resume);
			paused.AddTransition(LEAVE_PLAY, outsideGame);
			paused.AddTransition(RESTART, ready);
			resume.AddTransition(FINISHED, playing);
			notify.AddTransition(FINISHED, outsideGame);
			
			fsm.Start(OUTSIDE_GAME);
		}
		
		private void Update()
		{
			fsm.Update();
			currentState = fsm.GetCurrentState().GetName();
		}
		
		private void RegisterMusic(ISignalParameters parameters)
		{
			AudioClip clip = (AudioClip)parameters.GetParameter("AudioClip");
			Assertion.AssertNotNull(clip);
			
			// Both sources receive the same clip; the visualizer copy is muted, and only
			// playingSource is ever played by this class.
			visualizerSource.clip = clip;
			visualizerSource.mute = true;
			
			playingSource.clip = clip;
		}
		#endregion
	}

}
