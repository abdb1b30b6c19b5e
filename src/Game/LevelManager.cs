/*
 * Drives level loading through a four-state machine fed by signals and ticked in Update.
 * LOAD_LEVEL moves Idle to Opened, which loads the selected song's scene, registers its music and
 * difficulty-specific Soundsnap resource, pushes the in-game input layers and resumes the world.
 * RESTART moves Opened to Reset, which pops the layers and requests a screen transition carrying
 * LOAD_LEVEL's name, and OPEN_LEVEL leads from Reset back into Opened. OPEN_LEVEL_SELECT moves
 * Opened to Cleanup, which pops the layers and returns to Idle.
 */
using UnityEngine;
using System.Collections;

using Common;
using Common.Fsm;
using Common.Query;
using Common.Signal;

namespace Game
{
    /// <summary>
    /// Responsible for initialising the game world
    /// (Signal Listener)
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        private const string IDLE = "Idle";
        private const string OPEN_LEVEL = "OpenLevel";
        private const string LEAVE_GAME = "LeaveGame";
        private const string RESET = "Reset";
        private const string FINISHED = "Finished";
        private const float FADE_DURATION = 0.5f;

        [SerializeField]
        private tk2dBaseSprite fadeOverlay;

        /// <summary>
        /// Pushed in array order when a level opens and popped in reverse on reset or cleanup, so
        /// the first entry stays deepest. Awake asserts there is at least one.
        /// </summary>
        [SerializeField]
        private string[] ingameInputLayers;

        private Fsm fsm;

        [SerializeField]
        private LevelData levelData;
		[SerializeField]
		private Material SkyboxSample;

        private SongData selectedSong;

        private void Awake ()
        {
            Assertion.AssertNotNull(fadeOverlay);
            Assertion.Assert(ingameInputLayers.Length > 0);

            PrepareFsm();

            GameSignals.LOAD_LEVEL.AddListener(OpenLevel);
            GameSignals.OPEN_LEVEL_SELECT.AddListener(OnLeaveGame);
            GameSignals.RESTART.AddListener(RestartLevel);

            StartCoroutine(Prepare());
        }

        private void OnDestroy ()
        {
            GameSignals.LOAD_LEVEL.RemoveListener(OpenLevel);
            GameSignals.OPEN_LEVEL_SELECT.RemoveListener(OnLeaveGame);
            GameSignals.RESTART.RemoveListener(RestartLevel);
        }

        private void OnLeaveGame (ISignalParameters parameters)
        {
            fsm.SendEvent(LEAVE_GAME);
        }

        private void RestartLevel (ISignalParameters parameters)
        {
            fsm.SendEvent(RESET);
        }

        /// <summary>
        /// Waits one frame, then until a GetLevelData resolver exists, then re-queries each frame
        /// until the result is non-null. If the field was set in the inspector, the second loop
        /// never runs.
        /// </summary>
        private IEnumerator Prepare ()
        {
            yield return null;

            while(QuerySystem.HasResolver("GetLevelData") == false)
            {
                yield return null;
            }

            while(levelData == null)
            {
                levelData = QuerySystem.Query<LevelData>("GetLevelData");

                yield return null;
            }
        }

        private void OpenLevel (ISignalParameters parameters)
        {
            fsm.SendEvent(OPEN_LEVEL);
        }
		

        private void PrepareFsm ()
        {
            fsm = new Fsm("LevelManager");

            FsmState idleState = fsm.AddState(IDLE);
            FsmState openState = fsm.AddState("Opened");
            FsmState resetState = fsm.AddState(RESET);
            FsmState cleanupState = fsm.AddState("Cleanup");

            // The level is loaded before the input layers are pushed and before RESUME_WORLD is
            // dispatched.
            openState.AddAction(new FsmDelegateAction(openState, owner => {
                LoadSelectedLevel();
                PushInputLayers();
				GameSignals.RESUME_WORLD.Dispatch();
            }));
				


            resetState.AddAction(new FsmDelegateAction(resetState, owner => {
                PopInputLayers();
                GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
                // The transition is given LOAD_LEVEL's name as the signal to send, which is the
                // path by which Reset re-enters Opened.
                GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.LOAD_LEVEL.Name);
                GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
            }));

            cleanupState.AddAction(new FsmDelegateAction(cleanupState, owner => {
                PopInputLayers();
                // Cleanup sends FINISHED itself, so it passes straight back to Idle, where a later
                // OPEN_LEVEL can open a level again.
                owner.SendEvent(FINISHED);
            }));

            // LEAVE_GAME and RESET are wired only from Opened, and OPEN_LEVEL only from Idle or
            // Reset. No other state and event pair has a transition.
            idleState.AddTransition(OPEN_LEVEL, openState);
            openState.AddTransition(LEAVE_GAME, cleanupState);
            openState.AddTransition(RESET, resetState);
            resetState.AddTransition(OPEN_LEVEL, openState);
            cleanupState.AddTransition(FINISHED, idleState);

            fsm.Start(IDLE);
        }

        private void LoadSelectedLevel ()
        {
            selectedSong = QuerySystem.Query<SongData>("GetSelectedSongData");
			
			// BEFORE_LOAD_LEVEL is dispatched before the scene load is requested, so listeners run
			// ahead of it.
			GameSignals.BEFORE_LOAD_LEVEL.Dispatch();

            Application.LoadLevel(selectedSong.LevelSceneName);

            AudioClip music = selectedSong.Sound;
            GameSignals.REGISTER_MUSIC.ClearParameters();
            GameSignals.REGISTER_MUSIC.AddParameter("AudioClip", music);
            GameSignals.REGISTER_MUSIC.Dispatch();
			
            GameSignals.REGISTER_SOUNDSNAP_SONG.ClearParameters();
            // ResolveSoundsnapResource reads selectedSong, so the song must already be queried
            // above.
            GameSignals.REGISTER_SOUNDSNAP_SONG.AddParameter("ResourceLocation", ResolveSoundsnapResource());
            GameSignals.REGISTER_SOUNDSNAP_SONG.Dispatch();
        }
		
		/// <summary>
		/// Maps the queried difficulty to the matching resource path on selectedSong. An unknown
		/// value fails the assertion and returns null.
		/// </summary>
		private string ResolveSoundsnapResource ()
		{
			Difficulty difficulty = QuerySystem.Query<Difficulty>("GetDifficulty");

            switch(difficulty)
            {
            case Difficulty.EASY:
                return selectedSong.EasyResource;
            case Difficulty.MEDIUM:
                return selectedSong.MediumResource;
            case Difficulty.HARD:
                return selectedSong.HardResource;
            default:
                Assertion.Assert(false, "Can\'t resolve Soundsnap resource");
				return null;
            }
		}

        private void Update ()
        {
            fsm.Update();
        }

        private void PushInputLayers ()
        {
            for(int i = 0; i < ingameInputLayers.Length; i++)
            {
                GameSignals.PUSH_INPUT_LAYER.ClearParameters();
                GameSignals.PUSH_INPUT_LAYER.AddParameter("InputLayerName", ingameInputLayers[i]);
                GameSignals.PUSH_INPUT_LAYER.Dispatch();
            }
        }
			
        private void PopInputLayers ()
        {
            for(int i = ingameInputLayers.Length - 1; i >= 0; i--)
            {
                GameSignals.POP_INPUT_LAYER.ClearParameters();
                GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", ingameInputLayers[i]);
                GameSignals.POP_INPUT_LAYER.Dispatch();
            }
        }
    }
}
