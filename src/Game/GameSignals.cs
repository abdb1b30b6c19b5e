/*
 * Holds one shared Signal object for each game event as a static field, so any code can add
 * listeners to a field or fill its parameters and dispatch it. Dispatch(string) reaches a signal
 * by its Name through a lookup built with reflection on its first call. That path does not clear
 * or set parameters, so listeners see whatever parameters were last left on the signal.
 */
using System.Collections.Generic;
using System.Reflection;

using Common.Signal;

namespace Game
{
	/// <summary>
	/// Every signal of the game, each named in PascalCase (LOAD_LEVEL is "LoadLevel"), so a signal
	/// kept by name (a serialized field, a screen transition) can be dispatched by that name.
	/// </summary>
	public static class GameSignals
	{
		/// <summary>
		/// The lookup is keyed by each signal's Name, so every name must be unique; with a
		/// duplicate, only one of the signals could be reached through Dispatch(string).
		/// </summary>
		public static readonly Signal BEFORE_LOAD_LEVEL = new Signal("BeforeLoadLevel");
		public static readonly Signal CAMERA_INTRO_END = new Signal("CameraIntroEnd");
		/// <summary>
		/// The name treats GAMEEXIT as one word, so it must be dispatched as "CancelGameexit", not
		/// "CancelGameExit"; the lookup is case-sensitive.
		/// </summary>
		public static readonly Signal CANCEL_GAMEEXIT = new Signal("CancelGameexit");
		public static readonly Signal CANCEL_SONG_UNLOCK = new Signal("CancelSongUnlock");
		public static readonly Signal CANT_AFFORD_LEVEL_UNLOCK = new Signal("CantAffordLevelUnlock");
		public static readonly Signal CANT_AFFORD_SONG_UNLOCK = new Signal("CantAffordSongUnlock");
		public static readonly Signal CHANGE_LANE = new Signal("ChangeLane");
		public static readonly Signal CLOSE_ERROR = new Signal("CloseError");
		public static readonly Signal CLOSE_LEVEL_DETAILS = new Signal("CloseLevelDetails");
		public static readonly Signal CLOSE_RATE_US = new Signal("CloseRateUs");
		public static readonly Signal CLOSE_STORE = new Signal("CloseStore");
		public static readonly Signal COMBO_COUNTER = new Signal("ComboCounter");
		public static readonly Signal COMBO_COUNTER_TRIGGER = new Signal("ComboCounterTrigger");
		public static readonly Signal COMBO_END = new Signal("ComboEnd");
		public static readonly Signal CONFIRM_LEVEL_UNLOCK = new Signal("ConfirmLevelUnlock");
		public static readonly Signal CONFIRM_SONG_UNLOCK = new Signal("ConfirmSongUnlock");
		public static readonly Signal DISABLE_AURA = new Signal("DisableAura");
		public static readonly Signal DISABLE_FREE_GEMS_IAP = new Signal("DisableFreeGemsIap");
		public static readonly Signal DISABLE_FREE_GEMS_INGAME = new Signal("DisableFreeGemsIngame");
		public static readonly Signal EASY_AURA = new Signal("EasyAura");
		public static readonly Signal EASY_SELECTED = new Signal("EasySelected");
		public static readonly Signal ENABLE_FREE_GEMS_INGAME = new Signal("EnableFreeGemsIngame");
		public static readonly Signal GAMEMENU_LEAVE_GAME_REQUESTED = new Signal("GamemenuLeaveGameRequested");
		public static readonly Signal GAMEMENU_RESTART_REQUESTED = new Signal("GamemenuRestartRequested");
		public static readonly Signal GOTO_RATE_US = new Signal("GotoRateUs");
		public static readonly Signal HARD_AURA = new Signal("HardAura");
		public static readonly Signal HARD_SELECTED = new Signal("HardSelected");
		public static readonly Signal LANE_TRIGGERED = new Signal("LaneTriggered");
		public static readonly Signal LEVEL_COMPLETED = new Signal("LevelCompleted");
		public static readonly Signal LEVEL_COMPLETED_LEAVE_GAME_REQUESTED = new Signal("LevelCompletedLeaveGameRequested");
		public static readonly Signal LEVEL_FAILED = new Signal("LevelFailed");
		public static readonly Signal LEVEL_FAILED_LEAVE_GAME_REQUESTED = new Signal("LevelFailedLeaveGameRequested");
		public static readonly Signal LEVEL_UNLOCKED = new Signal("LevelUnlocked");
		public static readonly Signal LOAD_LEVEL = new Signal("LoadLevel");
		public static readonly Signal MEDIUM_SELECTED = new Signal("MediumSelected");
		public static readonly Signal MULTIPLIER_CHANGED = new Signal("MultiplierChanged");
		public static readonly Signal NEXT_SONG = new Signal("NextSong");
		public static readonly Signal NORMAL_AURA = new Signal("NormalAura");
		public static readonly Signal ON_POKKET_DONE = new Signal("OnPokketDone");
		public static readonly Signal OPEN_ERROR = new Signal("OpenError");
		public static readonly Signal OPEN_LEVEL_SELECT = new Signal("OpenLevelSelect");
		public static readonly Signal OPEN_PRIVACY_POLICY = new Signal("OpenPrivacyPolicy");
		public static readonly Signal OPEN_STORE = new Signal("OpenStore");
		public static readonly Signal OPEN_STORYBOARD = new Signal("OpenStoryboard");
		public static readonly Signal OPEN_TITLE = new Signal("OpenTitle");
		public static readonly Signal PAUSE_REQUESTED = new Signal("PauseRequested");
		public static readonly Signal PAUSE_WORLD = new Signal("PauseWorld");
		public static readonly Signal PLAY = new Signal("Play");
		/// <summary>
		/// BgmSource reads the "AudioClip" parameter from this signal, so a dispatcher adds that
		/// parameter before calling Dispatch.
		/// </summary>
		public static readonly Signal PLAY_BGM = new Signal("PlayBgm");
		public static readonly Signal PLAY_STORYBOARD = new Signal("PlayStoryboard");
		public static readonly Signal POP_INPUT_LAYER = new Signal("PopInputLayer");
		public static readonly Signal PREPARE_FSM_TITLE = new Signal("PrepareFsmTitle");
		public static readonly Signal PREV_SONG = new Signal("PrevSong");
		public static readonly Signal PUSH_INPUT_LAYER = new Signal("PushInputLayer");
		public static readonly Signal REGISTER_MUSIC = new Signal("RegisterMusic");
		public static readonly Signal REGISTER_SOUNDSNAP_SONG = new Signal("RegisterSoundsnapSong");
		public static readonly Signal REMNANT_COUNT_UPDATED = new Signal("RemnantCountUpdated");
		public static readonly Signal REQUEST_GAMEQUIT = new Signal("RequestGamequit");
		public static readonly Signal REQUEST_GAMERESTART = new Signal("RequestGamerestart");
		public static readonly Signal REQUEST_OPEN_STORE = new Signal("RequestOpenStore");
		public static readonly Signal REQUEST_OPEN_TITLE = new Signal("RequestOpenTitle");
		/// <summary>
		/// A screen transition kept as a name reaches a signal such as this one only through
		/// Dispatch(string), which matches the exact Name string.
		/// </summary>
		public static readonly Signal REQUEST_SCREEN_TRANSITION = new Signal("RequestScreenTransition");
		public static readonly Signal REQUEST_UNLOCK_SONG = new Signal("RequestUnlockSong");
		public static readonly Signal RESTART = new Signal("Restart");
		public static readonly Signal RESUME_REQUESTED = new Signal("ResumeRequested");
		public static readonly Signal RESUME_WORLD = new Signal("ResumeWorld");
		public static readonly Signal SAVE_ACQUIRED_REMNANTS = new Signal("SaveAcquiredRemnants");
		public static readonly Signal SELECTED_SONG_CHANGED = new Signal("SelectedSongChanged");
		public static readonly Signal SET_LEVEL_UNLOCK_AURA = new Signal("SetLevelUnlockAura");
		public static readonly Signal SET_PLAYER_VELOCITY = new Signal("SetPlayerVelocity");
		/// <summary>
		/// SHOWMENU and SKIPSTORYBOARD have no underscore, so their names are "Showmenu" and
		/// "Skipstoryboard", each with a single capital letter.
		/// </summary>
		public static readonly Signal SHOWMENU = new Signal("Showmenu");
		public static readonly Signal SHOW_GUIDELINES = new Signal("ShowGuidelines");
		public static readonly Signal SHOW_LEVEL_DETAILS = new Signal("ShowLevelDetails");
		public static readonly Signal SKIPSTORYBOARD = new Signal("Skipstoryboard");
		public static readonly Signal SONG_INDEX = new Signal("SongIndex");
		public static readonly Signal SONG_NODES_PARSED = new Signal("SongNodesParsed");
		public static readonly Signal SONG_READY_ENDED = new Signal("SongReadyEnded");
		public static readonly Signal SONG_READY_STARTED = new Signal("SongReadyStarted");
		public static readonly Signal SONG_UNLOCKED = new Signal("SongUnlocked");
		public static readonly Signal SOUND_NODE_ACQUIRED = new Signal("SoundNodeAcquired");
		public static readonly Signal SOUND_NODE_MISSED = new Signal("SoundNodeMissed");
		/// <summary>
		/// BgmSource ignores every parameter of this signal and only stops its source.
		/// </summary>
		public static readonly Signal STOP_BGM = new Signal("StopBgm");
		public static readonly Signal STORED_REMNANTS_CHANGED = new Signal("StoredRemnantsChanged");
		public static readonly Signal STORED_REMNANTS_SET = new Signal("StoredRemnantsSet");
		public static readonly Signal UNLOCK_LEVEL = new Signal("UnlockLevel");
		public static readonly Signal UNLOCK_SONG = new Signal("UnlockSong");
		public static readonly Signal VALIDATE_LEVEL_STATE = new Signal("ValidateLevelState");

		/// <summary>
		/// This stays null until the first call to Dispatch(string), then holds the lookup from
		/// Name to Signal for the rest of the run.
		/// </summary>
		private static Dictionary<string, Signal> signalsByName;

		/// <summary>
		/// Dispatches the signal with the given name; an unknown name fails an assertion.
		/// </summary>
		public static void Dispatch(string name)
		{
			// The lookup is built only once; the fields are static readonly, so they cannot change
			// afterwards.
			if(signalsByName == null)
			{
				signalsByName = new Dictionary<string, Signal>();
				// This reads every public static field of the class. The private lookup field is
				// not returned, but any new public static field that is not a Signal would make
				// the cast below throw.
				foreach(FieldInfo field in typeof(GameSignals).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					Signal signal = (Signal)field.GetValue(null);
					// The key is the Signal's Name string, not the field name; for example, the
					// LOAD_LEVEL field is found under "LoadLevel".
					signalsByName[signal.Name] = signal;
				}
			}

			Signal found;
			// A name with no matching signal fails here with its name in the message, and no
			// listener is called.
			Assertion.Assert(signalsByName.TryGetValue(name, out found), "Unknown signal: " + name);
			// This calls the listeners in the order they were added, with the signal itself as
			// their parameters. For example, Dispatch("StopBgm") ends up in BgmSource.StopBgm.
			found.Dispatch();
		}
	}
}
