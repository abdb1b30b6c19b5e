/*
 * Drives a song-selection screen through a state machine built in PrepareFsm: it goes from Closed
 * to Open, then to an Idle state, where queued next/previous moves turn into timed rotations of a
 * world view and wrap the current song index. Game signals feed it: open signals send OPEN,
 * next/prev signals only enqueue moves, and difficulty signals record a difficulty and send
 * LOAD_LEVEL. Leaving for the game, title or store pops the input layer and asks for a screen
 * transition, then returns to Closed. Two query resolvers expose the selected song and difficulty.
 * Awake wires everything, while coroutines wait one frame before loading the world, finding labels
 * and starting the machine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Fsm;
using Common.Fsm.Action;
using Common.Query;
using Common.Signal;
using Common;

namespace Game
{
	public class LevelSelectController : MonoBehaviour
	{
		private const string CLOSED = "Closed";
		private const string OPEN = "Open";
		private const string NEXT = "Next";
		private const string PREVIOUS = "Previous";
		private const string FINISHED = "Finished";
		private const string LOAD_LEVEL = "LoadLevel";
		private const string OPEN_TITLE_SCREEN = "OpenTitleScreen";
		private const string OPEN_STORE_SCREEN = "OpenStoreScreen";
		/// <summary>
		/// Passed to RotateAction.Init as the length of one song-to-song rotation.
		/// </summary>
		private const float ROTATE_DURATION = 0.25f;
		private const float FADE_DURATION = 0.5f;

		/// <summary>
		/// Values stored in selectionMovementQueue; CheckSelectionQueue maps them to the NEXT and
		/// PREVIOUS events.
		/// </summary>
		private const int NEXT_SONG = 1;
		private const int PREV_SONG = -1;

		/// <summary>
		/// Pushed as the input layer when the screen opens and popped by each state that leaves it.
		/// </summary>
		[SerializeField] private string inputLayerName;
		[SerializeField] private GameObject view;

		/// <summary>
		/// These names are resolved to text meshes in Prepare, so the labels are null until that
		/// coroutine has run.
		/// </summary>
		[SerializeField] private string songNameLabelGoName;
		private tk2dTextMesh songNameLabel;
		[SerializeField] private string artistLabelGoName;
		private tk2dTextMesh artistLabel;

		/// <summary>
		/// Prepare polls GameObject.Find with this name each frame until the object exists.
		/// </summary>
		[SerializeField] private string worldViewName;

		private WorldData currentWorld;
		/// <summary>
		/// Kept in the range 0 to SongCount - 1 by the wrapping in the two rotate states.
		/// </summary>
		private int currentSongIndex;

		private Transform worldViewTransform;

		/// <summary>
		/// Set to 2π / SongCount, so one full turn covers every song; with 8 songs it is π/4, or 45
		/// degrees.
		/// </summary>
		private float radiansPerSong;

		private Fsm fsm;
		/// <summary>
		/// Buffers move requests so that presses arriving during a rotation are applied afterwards,
		/// one per check in Idle.
		/// </summary>
		private Queue<int> selectionMovementQueue;

		private Difficulty currentDifficulty;

		/// <summary>
		/// Gates fsm.Update; cleared when the title or store is requested and set again by
		/// OpenLevelSelect.
		/// </summary>
		private bool UpdateRotate; 
		
		// Initialization
		private void Awake()
		{
			Assertion.AssertNotEmpty(inputLayerName);
			Assertion.AssertNotEmpty(songNameLabelGoName);
			Assertion.AssertNotEmpty(artistLabelGoName);
			Assertion.AssertNotNull(view);
			Assertion.AssertNotEmpty(worldViewName);

			selectionMovementQueue = new Queue<int>();

			currentDifficulty = Difficulty.EASY;
			currentSongIndex = 0;

			GameSignals.OPEN_LEVEL_SELECT.AddListener(OpenLevelSelect);
			GameSignals.REQUEST_OPEN_TITLE.AddListener(OpenLevelSelect);
			GameSignals.CLOSE_RATE_US.AddListener(OpenLevelSelect);
			GameSignals.NEXT_SONG.AddListener(GoToNextSong);
			GameSignals.PREV_SONG.AddListener(GoToPreviousSong);
			GameSignals.EASY_SELECTED.AddListener(LoadEasy);
			GameSignals.MEDIUM_SELECTED.AddListener(LoadMedium);
			GameSignals.HARD_SELECTED.AddListener(LoadHard);
			GameSignals.REQUEST_OPEN_TITLE.AddListener(OpenTitle);
			GameSignals.REQUEST_OPEN_STORE.AddListener(OpenStore);
			// The resolver reads currentWorld and currentSongIndex when queried, so it reports the
			// selection at that moment.
			QuerySystem.RegisterResolver("GetSelectedSongData", delegate(IQueryRequest request, IMutableQueryResult result) {
				result.Set(currentWorld.Get(currentSongIndex));
			});
			QuerySystem.RegisterResolver("GetDifficulty", delegate(IQueryRequest request, IMutableQueryResult result) {
				result.Set(currentDifficulty);
			});

			// PrepareFsm starts the machine through a coroutine, so it begins in Closed only one
			// frame later.
			PrepareFsm();

			StartCoroutine(Prepare());

			// On leaving for the title or store, the machine stops updating and pending moves are
			// dropped.
			GameSignals.REQUEST_OPEN_TITLE.AddListener(SetRotatetoFalse);
			GameSignals.REQUEST_OPEN_STORE.AddListener(SetRotatetoFalse);

			UpdateRotate = true;
		}




		/// <summary>
		/// Removes each listener and resolver that Awake added, pair for pair.
		/// </summary>
		private void OnDestroy() 
		{
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(OpenLevelSelect);
			GameSignals.REQUEST_OPEN_TITLE.RemoveListener(OpenLevelSelect);
			GameSignals.CLOSE_RATE_US.RemoveListener(OpenLevelSelect);
			GameSignals.NEXT_SONG.RemoveListener(GoToNextSong);
			GameSignals.PREV_SONG.RemoveListener(GoToPreviousSong);
			GameSignals.EASY_SELECTED.RemoveListener(LoadEasy);
			GameSignals.MEDIUM_SELECTED.RemoveListener(LoadMedium);
			GameSignals.HARD_SELECTED.RemoveListener(LoadHard);
			GameSignals.REQUEST_OPEN_TITLE.RemoveListener(OpenTitle);
			GameSignals.REQUEST_OPEN_STORE.RemoveListener(OpenStore);
			GameSignals.REQUEST_OPEN_TITLE.RemoveListener(SetRotatetoFalse);
			GameSignals.REQUEST_OPEN_STORE.RemoveListener(SetRotatetoFalse);
			QuerySystem.RemoveResolver("GetSelectedSongData");
			QuerySystem.RemoveResolver("GetDifficulty");
		}

		// Update
		private void Update()
		{
			// While false the machine does not advance, so rotations and queue draining pause.
			if(UpdateRotate == true)
			{
				fsm.Update();
			}
		} 
		
		
		private void SetRotatetoFalse(ISignalParameters parameters)
		{
			UpdateRotate = false;
			// A new queue discards pending moves so they do not replay when the screen reopens.
			selectionMovementQueue = new Queue<int>();
			UpdateView();
		}

		// FSM
		private void PrepareFsm()
		{
			fsm = new Fsm("LevelSelectController");
			var closed = fsm.AddState(CLOSED);
			var open = fsm.AddState(OPEN);
			var input = fsm.AddState("Idle");
			var rotateToNext = fsm.AddState("RotateToNext");
			var rotateToPrevious = fsm.AddState("RotateToPrevious");
			var selectionChanged = fsm.AddState("SelectionChanged");
			var openGame = fsm.AddState("OpenGame");
			var openTitle = fsm.AddState("OpenTitle");
			var openStore = fsm.AddState("OpenStore");
			var openRateUs = fsm.AddState("OpenRateUs");


			// On entering Open the view is shown, the labels are refreshed, input is routed to
			// this layer and the current song is announced before FINISHED moves to Idle.
			open.AddAction(new FsmDelegateAction(open, delegate(FsmState owner) {
				view.SetActive(true);
				UpdateView();
				GameSignals.PUSH_INPUT_LAYER.ClearParameters();
				GameSignals.PUSH_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.PUSH_INPUT_LAYER.Dispatch();
				GameSignals.SELECTED_SONG_CHANGED.ClearParameters();
				GameSignals.SELECTED_SONG_CHANGED.AddParameter("SongData", SelectedSong);
				GameSignals.SELECTED_SONG_CHANGED.Dispatch();
				owner.SendEvent(FINISHED);
			}));

			// Both delegates call CheckSelectionQueue, so Idle takes a queued move whether it has
			// just been entered or is already active; each call takes at most one move.
			input.AddAction(new FsmDelegateAction(input, delegate(FsmState owner)
			                                      {
				CheckSelectionQueue(owner);
			}, delegate(FsmState owner)
			                                      {
				CheckSelectionQueue(owner);
			}, null));

			
			{
				// One RotateAction per state is shared with the delegate that initializes it; when
				// the rotation ends it sends FINISHED, which leads to SelectionChanged.
				var rotate = new RotateAction(rotateToNext, "SystemTime");

				rotateToNext.AddAction(new FsmDelegateAction(rotateToNext, delegate(FsmState owner){
					// The modulo wraps the index forward: with 5 songs, index 4 becomes 0.
					currentSongIndex = (currentSongIndex +1) % currentWorld.SongCount;
					UpdateView();
					GameSignals.SONG_INDEX.ClearParameters();
					GameSignals.SONG_INDEX.AddParameter("SongIndexValue",currentSongIndex); 
					GameSignals.SONG_INDEX.Dispatch();
					// The rotation target is computed after the index changes, so it points at the
					// new song.
					PrepareWorldViewRotation(rotate);
				}));

				rotateToNext.AddAction(rotate);
			}

			{
				var rotate = new RotateAction(rotateToPrevious, "SystemTime");
		
				rotateToPrevious.AddAction(new FsmDelegateAction(rotateToPrevious, delegate(FsmState owner){
					// Decrementing below zero wraps to the last song: with 5 songs, 0 becomes 4.
					currentSongIndex--;
					if(currentSongIndex < 0)
					{
						currentSongIndex = currentWorld.SongCount - 1;
					}
					UpdateView();
					GameSignals.SONG_INDEX.ClearParameters();
					GameSignals.SONG_INDEX.AddParameter("SongIndexValue",currentSongIndex); 
					GameSignals.SONG_INDEX.Dispatch();
					PrepareWorldViewRotation(rotate);
				}));


				rotateToPrevious.AddAction(rotate);
			}

			// Announces the song reached by a rotation, then returns to Idle for the next queued
			// move.
			selectionChanged.AddAction(new FsmDelegateAction(selectionChanged, delegate(FsmState owner) {
				GameSignals.SELECTED_SONG_CHANGED.ClearParameters();
				GameSignals.SELECTED_SONG_CHANGED.AddParameter("SongData", SelectedSong);
				GameSignals.SELECTED_SONG_CHANGED.Dispatch();

				owner.SendEvent(FINISHED);
			}));

			// Each exit state passes the name of the signal to fire and the view object with the
			// transition request, then goes back to Closed so a later OPEN can enter again.
			openGame.AddAction(new FsmDelegateAction(openGame, delegate(FsmState owner) {
				GameSignals.POP_INPUT_LAYER.ClearParameters();
				GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.POP_INPUT_LAYER.Dispatch();

				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.LOAD_LEVEL.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();

				owner.SendEvent(FINISHED);
			}));

			openTitle.AddAction(new FsmDelegateAction(openTitle, delegate(FsmState owner) {
				GameSignals.POP_INPUT_LAYER.ClearParameters();
				GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.POP_INPUT_LAYER.Dispatch();

				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_TITLE.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();

				owner.SendEvent(FINISHED);
			}));

			openStore.AddAction(new FsmDelegateAction(openStore, delegate(FsmState owner) {
				GameSignals.POP_INPUT_LAYER.ClearParameters();
				GameSignals.POP_INPUT_LAYER.AddParameter("InputLayerName", inputLayerName);
				GameSignals.POP_INPUT_LAYER.Dispatch();
				
				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_STORE.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
				
				owner.SendEvent(FINISHED);
			}));

			// Only Idle accepts NEXT, PREVIOUS, LOAD_LEVEL and the screen events; sent in any
			// other state they match no transition added here.
			closed.AddTransition(OPEN, open);
			open.AddTransition(FINISHED, input);
			input.AddTransition(NEXT, rotateToNext);
			input.AddTransition(PREVIOUS, rotateToPrevious);
			input.AddTransition(LOAD_LEVEL, openGame);
			input.AddTransition(OPEN_TITLE_SCREEN, openTitle);
			input.AddTransition(OPEN_STORE_SCREEN, openStore);
			rotateToNext.AddTransition(FINISHED, selectionChanged);
			rotateToPrevious.AddTransition(FINISHED, selectionChanged);
			selectionChanged.AddTransition(FINISHED, input);
			openGame.AddTransition(FINISHED, closed);
			openTitle.AddTransition(FINISHED, closed);
			openStore.AddTransition(FINISHED, closed);

			StartCoroutine(StartFsm());
		}

		// Accessors
		private SongData SelectedSong 
		{
			get { return currentWorld.Get(currentSongIndex); }
		}

		// Helper methods
		private void CheckSelectionQueue(FsmState state)
		{
			// An empty queue leaves the machine in Idle.
			if(selectionMovementQueue.Count == 0)
			{
				return;
			}
			var selection = selectionMovementQueue.Dequeue();
			// Dequeued values other than the two constants are dropped without an event.
			switch (selection)
			{
			case NEXT_SONG:
				state.SendEvent(NEXT);
				break;
			case PREV_SONG:
				state.SendEvent(PREVIOUS);
				break;
			}
		}

		private IEnumerator StartFsm()
		{
			// Waiting one frame delays the start until after Awake and this frame's other
			// initialization.
			yield return null;
			fsm.Start(CLOSED);
		}

		private void PrepareWorldViewRotation(RotateAction rotate)
		{
			// The target is an absolute yaw of index × radiansPerSong, converted to degrees; with
			// 8 songs, index 3 targets 135 degrees.
			var from = worldViewTransform.rotation;

			var angle = radiansPerSong * currentSongIndex;

			var worldAngle = new Vector3(0f, angle * Mathf.Rad2Deg, 0f);

			var to = Quaternion.Euler(worldAngle);

			rotate.Init(worldViewTransform, from, to, ROTATE_DURATION, FINISHED);
		}

		/// <summary>
		/// Loads the world, looks up the labels, then waits for the world view to appear in the
		/// scene.
		/// </summary>
		private IEnumerator Prepare()
		{
			yield return null;

			ResetWorld("TestWorld");

			songNameLabel = Utils.GetComponent<tk2dTextMesh>(songNameLabelGoName);
			Assertion.AssertNotNull(songNameLabel);

			artistLabel = Utils.GetComponent<tk2dTextMesh>(artistLabelGoName);
			Assertion.AssertNotNull(artistLabel);

			// Each pass without a match yields a frame and tries again; the loop ends once the
			// transform is stored.
			while(worldViewTransform == null)
			{
				var go = GameObject.Find(worldViewName);
				if(go == null)
				{
					yield return null;
					continue;
				}
				worldViewTransform = go.transform;
				break;
			}
		}


		private void ResetWorld(string worldName)
		{
			// The query is started, given its parameter and completed in that order; the result
			// becomes the current world.
			var request = QuerySystem.Start("GetWorldDataByName");
			request.AddParameter("Name", worldName);
			currentWorld = QuerySystem.Complete<WorldData>();
			currentSongIndex = 0;

			// Recomputed on each world load so the angle step matches that world's song count.
			radiansPerSong = 2.0f * Mathf.PI / currentWorld.SongCount;
		}

		private void UpdateView()
		{
			// Needs both the world and the labels, which Prepare sets up.
			var song = currentWorld.Get(currentSongIndex);
			songNameLabel.SetText(song.SongName);
			artistLabel.SetText(song.ArtistName);
		}

		private void OpenLevelSelect(ISignalParameters parameters)
		{
			// Re-enables updates before OPEN so the machine runs again after a title or store
			// visit.
			UpdateRotate = true;
			fsm.SendEvent(OPEN);
		}

		private void GoToNextSong(ISignalParameters parameters)
		{
			// Only enqueues; the move happens when Idle next checks the queue.
			selectionMovementQueue.Enqueue(NEXT_SONG);
		}

		private void GoToPreviousSong(ISignalParameters parameters)
		{
			selectionMovementQueue.Enqueue(PREV_SONG);
		}

		private void LoadEasy(ISignalParameters parameters)
		{
			// The difficulty is set before LOAD_LEVEL so the GetDifficulty resolver reports it;
			// the song name and difficulty are then logged to analytics.
			currentDifficulty = Difficulty.EASY;
			fsm.SendEvent(LOAD_LEVEL);

			SongData CurrentSongData = currentWorld.Get(currentSongIndex);

			Analytics.GetInstance().LogEvent (CurrentSongData.SongName, Difficulty.EASY.ToString());
		}

		private void LoadMedium(ISignalParameters parameters)
		{
			currentDifficulty = Difficulty.MEDIUM;
			fsm.SendEvent(LOAD_LEVEL);

			SongData CurrentSongData = currentWorld.Get(currentSongIndex);
			
			Analytics.GetInstance().LogEvent (CurrentSongData.SongName, Difficulty.MEDIUM.ToString());
		}

		private void LoadHard(ISignalParameters parameters)
		{
			currentDifficulty = Difficulty.HARD;
			fsm.SendEvent(LOAD_LEVEL);

			SongData CurrentSongData = currentWorld.Get(currentSongIndex);
			
			Analytics.GetInstance().LogEvent (CurrentSongData.SongName, Difficulty.HARD.ToString());
		}

		private void OpenTitle(ISignalParameters parameters)
		{
			// Acts only while the machine is in Idle, the one state with this transition.
			fsm.SendEvent(OPEN_TITLE_SCREEN);
		}

		private void OpenStore(ISignalParameters parameters)
		{
			fsm.SendEvent(OPEN_STORE_SCREEN);
		}
	}
}
