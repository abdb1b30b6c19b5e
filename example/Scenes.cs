// The host's scenes: one builder per scene name Main loads, holding the objects the engine's scene files would.
using UnityEngine;
using Game;
using Game.Models;
using Stats.Score;
using static Host.SceneKit;

namespace Host
{
	public static class Scenes
	{
		/// <summary>
		/// Lanes sit on the screen's four columns, so a touch's screen point is its world point.
		/// </summary>
		public static readonly float[] LaneX = { 160f, 480f, 800f, 1120f };
		public static readonly KeyCode[] LaneKeys = { KeyCode.D, KeyCode.F, KeyCode.J, KeyCode.K };
		private const string INGAME_LAYER = "Ingame";

		public static LocalizationState Language = LocalizationState.WORLD;

		public static void Register()
		{
			Engine.RegisterScene("Pokkt", PokktScene);
			Engine.RegisterScene("System", SystemScene);
			Engine.RegisterScene("EnvironmentGenerator", EnvironmentGenerator);
			Engine.RegisterScene("Player", Player);
			Engine.RegisterScene("Audio", Audio);
			Engine.RegisterScene("SpawnObjects", SpawnObjects);
			Engine.RegisterScene("LevelData", LevelDataScene);
			Engine.RegisterScene("LevelManager", LevelManagerScene);
			Engine.RegisterScene("CharacterPopup", CharacterPopup);
			Engine.RegisterScene("TitleScreen", TitleScreen);
			Engine.RegisterScene("LevelSelect", LevelSelect);
			Engine.RegisterScene("GameMenu", GameMenu);
			Engine.RegisterScene("LevelFailed", LevelFailed);
			Engine.RegisterScene("LevelCompleted", LevelCompleted);
			Engine.RegisterScene("InitialSplash", InitialSplash);
			Engine.RegisterScene("Storyboard", Storyboard);
			Engine.RegisterScene("GameStore", GameStore);
			Engine.RegisterScene("ButtonDetection", ButtonDetectionScene);
			Engine.RegisterScene("RateUs", RateUs);
			for(int i = 1; i <= 3; i++)
			{
				string name = "Level" + i;
				Engine.RegisterScene(name, () => Level(name));
			}
		}

		/// <summary>
		/// The first object: Main, with the build's language, as the boot scene holds it.
		/// </summary>
		public static Main Boot()
		{
			SceneKit scene = new SceneKit();
			Main main = Add<Main>(scene.Root("Main"), "BuildLocalization", Language);
			scene.Activate();
			return main;
		}

		/// <summary>
		/// The debug start: a test scene with the LevelTester and what a level needs beyond the five
		/// scenes it loads: the music, the level data and the song selection that answers its queries
		/// (loaded after them, as their timers and drag need the System scene's time).
		/// </summary>
		public static LevelTester Tester()
		{
			SceneKit scene = new SceneKit();
			LevelTester tester = scene.Root("LevelTester").AddComponent<LevelTester>();
			scene.Root("PSNManager").AddComponent<PSNManager>();
			scene.Activate();
			Application.LoadLevelAdditive("Audio");
			Application.LoadLevelAdditive("LevelData");
			Application.LoadLevelAdditive("LevelSelect");
			return tester;
		}

		private static void PokktScene()
		{
			SceneKit scene = new SceneKit();
			scene.Root("PokktIntegration").AddComponent<PokktIntegration>();
			scene.Activate();
		}

		private static void SystemScene()
		{
			SceneKit scene = new SceneKit();
			scene.Root("TimeReferenceManager").AddComponent<TimeReferenceManager>();
			scene.Root("InputLayerStack").AddComponent<InputLayerStack>();
			GameObject director = scene.Root("ScreenDirector");
			GameObject overlay = Child(director, "FadeOverlay");
			overlay.AddComponent<MeshRenderer>();
			Add<ScreenDirector>(director, "fadeOverlay", overlay.AddComponent<tk2dSprite>(), "initialSignal", GameSignals.OPEN_STORYBOARD.Name);
			scene.Root("AdMob").AddComponent<AdMobScript>();
			scene.Root("UnityAds").AddComponent<UnityAdsHandler>();
			scene.Root("InternetChecker").AddComponent<InternetChecker>();
			scene.Activate();
		}

		private static void EnvironmentGenerator()
		{
			SceneKit scene = new SceneKit();
			GameObject world = scene.Root("WorldView");
			Add<GlowColorAnimation>(Child(world, "Glow"), "colorA", Color.white, "colorB", Color.gray, "speed", 0.5f, "glowMaterial", new Material("Glow"));
			GameObject propPrefab = scene.Root("Prop", active: false);
			propPrefab.AddComponent<SwarmItem>();
			GameObject props = scene.Root("PropPool");
			PrefabManager pool = Add<PrefabManager>(props, "prefabs", new[] { propPrefab });
			Add<SpawnPooledPrefabTrigger>(scene.Root("BeatProps", 640, 200, 30), "pool", pool, "prefabName", "Prop");
			scene.Activate();
		}

		private static void Player()
		{
			SceneKit scene = new SceneKit();
			GameObject player = scene.Root("Player");
			GameObject view = Child(player, "PlayerView");
			view.AddComponent<Animation>();
			GameObject run1 = Child(view, "BriredexRun01", active: false);
			GameObject run2 = Child(view, "BriredexRun02", active: false);
			Add<CharacterAnimationSpeed>(Child(player, "Character"), "Character", view);
			NodeCollisionValidator[] validators = new NodeCollisionValidator[4];
			for(int i = 0; i < 4; i++)
			{
				GameObject validator = Child(player, "Validator" + i);
				SphereCollider sphere = Add<SphereCollider>(validator, "radius", 0.25f);
				Add<LaneXPosCopier>(validator, "laneIndex", i);
				validators[i] = Add<NodeCollisionValidator>(validator, "sphere", sphere, "index", i);
			}
			GameObject missed = Child(player, "MissedNodeDetector", 640, 0, -1);
			Add<BoxCollider>(missed, "size", new Vector3(1280, 100, 0.5f), "isTrigger", true);
			Add<MissedSoundNodeDetector>(missed, "signalToDispatch", GameSignals.SOUND_NODE_MISSED.Name);
			Add<NodeValidatorController>(scene.Root("NodeValidatorController"), "validators", validators);

			Camera playCamera = Child(player, "PlayerCamera", 0, 2, -4).AddComponent<Camera>();
			GameObject intro = scene.Root("IntroCamera", LaneX[1], 4, -8);
			Camera introCamera = intro.AddComponent<Camera>();
			intro.AddComponent<Animator>();
			intro.AddComponent<StartCameraController>();
			GameObject introRig = Child(intro, "IntroRig");
			GameObject playRig = scene.Root("PlayCameraRig", active: false);
			Add<CameraSwitcher>(scene.Root("CameraSwitcher"), "CameraList", new[] { introRig, playRig }, "PlayerCameras", new[] { playCamera, introCamera });

			PlayerMovementBehavior movement = player.AddComponent<PlayerMovementBehavior>();
			Add<PlayerController>(player, "playerView", view, "playerCamera", playCamera, "movement", movement, "BriredexRun01", run1, "BriredexRun02", run2);
			scene.Activate();
		}

		private static void Audio()
		{
			SceneKit scene = new SceneKit();
			GameObject music = scene.Root("MusicSource");
			Add<MusicSource>(music, "visualizerSource", SceneKit.Audio(music, "Visualizer"), "playingSource", SceneKit.Audio(music, "Playing"));
			scene.Root("Bgm").AddComponent<BgmSource>();
			scene.Activate();
		}

		private static void SpawnObjects()
		{
			SceneKit scene = new SceneKit();
			Camera touchCamera = scene.Root("TouchCamera").AddComponent<Camera>();
			GameObject lanes = scene.Root("Lanes");
			Transform[] laneTransforms = new Transform[4];
			GameObject[] guidelines = new GameObject[4];
			for(int i = 0; i < 4; i++)
			{
				GameObject lane = Child(lanes, "Lane" + i, LaneX[i]);
				laneTransforms[i] = lane.transform;
				guidelines[i] = Child(lanes, "Guideline" + i, active: false);
				Add<LaneXPosCopier>(guidelines[i], "laneIndex", i);

				GameObject key = scene.Root("LaneKey" + i);
				Add<InputProcessor>(key, "layerName", INGAME_LAYER);
				Add<TriggerLaneOnKey>(key, "key", LaneKeys[i], "laneIndex", i);

				GameObject touch = scene.Root("LaneTouch" + i, LaneX[i], 360);
				Add<BoxCollider>(touch, "size", new Vector3(320, 720, 1));
				Add<InputProcessor>(touch, "layerName", INGAME_LAYER, "referenceCamera", touchCamera);
				touch.AddComponent<BoundedTouchRoutines>();
				Add<TriggerLaneOnTouch>(touch, "laneIndex", i);
				touch.AddComponent<ChangeLaneOnTouch>();
			}
			Add<LanesController>(lanes, "lanes", laneTransforms);
			Add<GuidelinesEnabler>(lanes, "Guidelines", guidelines);

			GameObject nodes = scene.Root("SoundNodes");
			string[] prefabNames = { "LowNode", "Mid1Node", "Mid2Node", "HighNode" };
			GameObject[] prefabs = new GameObject[4];
			for(int i = 0; i < 4; i++)
			{
				prefabs[i] = scene.Root(prefabNames[i], active: false);
				Add<SphereCollider>(prefabs[i], "radius", 0.25f);
				prefabs[i].AddComponent<SoundNode>();
				prefabs[i].AddComponent<KillOnDistancePastPlayer>();
			}
			PrefabManager pool = Add<PrefabManager>(nodes, "prefabs", prefabs);
			SongNodesSource source = nodes.AddComponent<SongNodesSource>();
			Add<SoundNodeSpawner>(nodes, "source", source, "prefabManager", pool, "lowPrefab", prefabNames[0], "mid1Prefab", prefabNames[1], "mid2Prefab", prefabNames[2], "highPrefab", prefabNames[3]);
			Add<SoundNodesController>(nodes, "prefabManager", pool);
			// A node it spawns lies ahead of the start, so a running player passes it and it is reclaimed.
			Add<SpawnSoundNodeTrigger>(scene.Root("BeatNode", LaneX[0], 0, 12), "pool", pool, "prefabName", prefabNames[0]);

			GameObject misses = scene.Root("MissedSoundNodesHandler");
			Add<MissedSoundNodesHandler>(misses, "SFXFail", SceneKit.Audio(misses, "SFXFail", AudioClip.Create("Fail", 22050, 1, 44100, false)).gameObject);
			scene.Activate();
		}

		/// <summary>
		/// "TestWorld": three songs, each with a made clip and a chart per difficulty under example/Resources.
		/// </summary>
		private static void LevelDataScene()
		{
			SceneKit scene = new SceneKit();
			SongData[] songs =
			{
				Song("Neon Drift", "The Lanes", "Level1", "song1", 12),
				Song("Glass Tempo", "Mira Vale", "Level2", "song2", 10),
				Song("Last Signal", "Orbit Nine", "Level3", "song3", 8)
			};
			WorldData world = Make<WorldData>("name", "TestWorld", "songs", songs);
			Add<LevelData>(scene.Root("LevelData"), "worlds", new[] { world });
			scene.Activate();
		}

		private static SongData Song(string name, string artist, string levelScene, string chart, int seconds)
		{
			return Make<SongData>("songName", name, "artistName", artist, "levelSceneName", levelScene,
				"sound", AudioClip.Create(name, seconds * 44100, 2, 44100, false),
				"easyResource", "Charts/" + chart + "_easy", "mediumResource", "Charts/" + chart + "_medium", "hardResource", "Charts/" + chart + "_hard");
		}

		private static void LevelManagerScene()
		{
			SceneKit scene = new SceneKit();
			GameObject manager = scene.Root("LevelManager");
			GameObject overlay = Child(manager, "LevelFadeOverlay");
			Add<LevelManager>(manager, "fadeOverlay", overlay.AddComponent<tk2dSprite>(), "ingameInputLayers", new[] { INGAME_LAYER });
			scene.Root("ScoreManager").AddComponent<ScoreManager>();
			Add<SongLockManager>(scene.Root("SongLockManager"),
				"songPrices", new[] { Make<SongPriceData>("songName", "Last Signal", "artist", "Orbit Nine", "low", 10, "mid1", 10, "mid2", 10, "high", 10) },
				"levelPrices", new[] { Make<LevelPriceData>("songName", "Glass Tempo", "artist", "Mira Vale", "difficulty", "hard", "low", 5, "mid1", 5, "mid2", 5, "high", 5) });
			scene.Activate();
		}

		private static void CharacterPopup()
		{
			SceneKit scene = new SceneKit();
			GameObject popup = scene.Root("CharacterPopup");
			GameObject[] badges = new GameObject[4];
			GameObject[] praises = new GameObject[4];
			string[] praiseNames = { "Nice", "Awesome", "Excellent", "Perfect" };
			for(int i = 0; i < 4; i++)
			{
				badges[i] = Child(popup, "Multiplier" + (i + 2) + "x");
				praises[i] = Child(popup, praiseNames[i]);
			}
			AudioSource[] sounds = new AudioSource[3];
			for(int i = 0; i < 3; i++)
			{
				sounds[i] = SceneKit.Audio(popup, "SFXCombo" + i, AudioClip.Create("Combo" + i, 22050, 1, 44100, false));
			}
			Add<PopUpTextViewer>(popup, "PopUpSpritesNumber", badges, "PopUpSpriteText", praises, "SFXCombo", sounds);
			scene.Activate();
		}

		private static void TitleScreen()
		{
			SceneKit scene = new SceneKit();
			GameObject title = scene.Root("TitleScreen");
			GameObject view = Child(title, "TitleView", active: false);
			Label(view, "TitleLogo", "Rhythm Runner");
			Child(view, "LogoEnglish").AddComponent<SetEnglishLanguage>();
			Child(view, "LogoChinese").AddComponent<SetChineseLanguage>();
			Child(view, "LocalizedBadge").AddComponent<SetLocalizedInstance>();
			GameObject hint = Child(view, "HintPanel");
			Label(hint, "HintText", "Tap the lanes in time with the music");
			TitleScreenController controller = Add<TitleScreenController>(title, "inputLayerName", "TitleScreen", "view", view, "hintpanel", hint, "Skybox", new Material("TitleSky"));
			Button(hint, "HintCloseButton", title, "CloseHint");

			GameObject moreGames = scene.Root("MoreGames");
			Add<MoreGamesActive>(moreGames, "moregameChild", Child(moreGames, "MoreGamesButton"));

			GameObject psn = scene.Root("PSN");
			GameObject ui = Child(psn, "tk2dUIManagerPSN");
			ui.AddComponent<UI>();
			GameObject api = Child(psn, "PSNApi");
			api.AddComponent<API_PSN>();
			api.AddComponent<FB_PSN>();
			GameObject voucher = Child(psn, "VoucherWindow", active: false);
			GameObject content = Child(voucher, "VoucherContent");
			GameObject redeemWindow = Child(content, "RedeemWindow");
			Child(redeemWindow, "CodeWindow").AddComponent<CodeMenu>();
			GameObject error = Child(redeemWindow, "ErrorWindow", active: false);
			GameObject redeem = Child(redeemWindow, "RedeemButton");
			Add<RedeemButton>(redeem, "m_ErrorWindow", error, "url", Program.Coupons.BaseUrl + "api/v2/coupons.json");
			Add<tk2dUIItem>(redeem, "sendMessageTarget", redeem, "SendMessageOnClickMethodName", "OnRedeemCoupon");
			for(int i = 0; i < 3; i++)
			{
				Child(Child(content, "Coupon" + i), "Active", active: i == 0);
			}
			Add<PSNManager>(psn, "PSNPrefab", api, "PSNFB", api, "fbLoginWindow", Child(psn, "FBLoginWindow", active: false),
				"vouchWindow", voucher, "vouchContent", content, "myUI", ui, "myFBAPI", api,
				"NoInternetConnection", Child(voucher, "NoInternetConnection", active: false),
				"psnb", Button(view, "PSNButton", psn, "Voucher").gameObject, "fbb", Child(view, "FBButton"), "hintb", Child(view, "HintButton"), "privacyb", Child(view, "PrivacyButton"));
			scene.Activate();
		}

		private static void LevelSelect()
		{
			SceneKit scene = new SceneKit();
			GameObject select = scene.Root("LevelSelect");
			GameObject view = Child(select, "LevelSelectView", active: false);
			GameObject labels = scene.Root("SongLabels");
			tk2dTextMesh songName = Label(labels, "SongNameLabel");
			tk2dTextMesh artist = Label(labels, "ArtistLabel");
			Add<LevelSelectController>(select, "inputLayerName", "LevelSelect", "view", view, "songNameLabelGoName", "SongNameLabel",
				"artistLabelGoName", "ArtistLabel", "worldViewName", "WorldView");

			GameObject difficulties = Child(view, "Difficulties");
			GameObject trigger = Child(difficulties, "LevelSelectionTrigger");
			trigger.AddComponent<LevelSelectionTrigger>();
			Add<LevelSelection>(difficulties, "easy", Child(difficulties, "EasySelected", active: false),
				"medium", Child(difficulties, "MediumSelected", active: false), "hard", Child(difficulties, "HardSelected", active: false));
			GameObject[] locked = new GameObject[3];
			GameObject[] unlocked = new GameObject[3];
			string[] names = { "Easy", "Medium", "Hard" };
			for(int i = 0; i < 3; i++)
			{
				unlocked[i] = Child(difficulties, names[i] + "Level");
				Button(unlocked[i], names[i] + "Button", trigger, "Trigger" + names[i]);
				locked[i] = Child(difficulties, names[i] + "Locked", active: false);
			}

			GameObject lockedView = Child(view, "LockedView");
			GameObject confirm = Child(view, "UnlockConfirmation");
			GameObject levelPrice = Child(view, "LevelDetails");
			Add<LockedViewController>(Child(view, "LockedViewController"), "lockedView", lockedView,
				"lowLabel", Label(lockedView, "LowPrice"), "mid1Label", Label(lockedView, "Mid1Price"), "mid2Label", Label(lockedView, "Mid2Price"), "highLabel", Label(lockedView, "HighPrice"),
				"lowLevelLabel", Label(levelPrice, "LowLevelPrice"), "mid1LevelLabel", Label(levelPrice, "Mid1LevelPrice"),
				"mid2LevelLabel", Label(levelPrice, "Mid2LevelPrice"), "highLevelLabel", Label(levelPrice, "HighLevelPrice"),
				"deactivateWhenLocked", new[] { difficulties }, "LockedLevelView", locked, "UnlockedLevelView", unlocked,
				"unlockConfirmationView", confirm, "unlockConfirmationInputLayerName", "UnlockConfirmation", "ArtistName", artist, "SongName", songName);

			GameObject gems = Child(view, "StoredGems");
			for(int i = 0; i < 4; i++)
			{
				Add<StoredRemnantView>(Child(gems, "StoredGem" + i), "countLabel", Label(gems, "StoredGemCount" + i), "remnantIndex", i);
			}
			select.AddComponent<SongPreviewController>();
			GameObject drag = scene.Root("WorldDrag");
			Add<InputProcessor>(drag, "layerName", "LevelSelect", "referenceCamera", Child(drag, "DragCamera").AddComponent<Camera>());
			// A hundred pixels a world unit: a 40-pixel drag gives 20 units a second, at rest 1.6 s after release.
			Add<TouchDrag>(drag, "timeReferenceName", TimeReferenceManager.WORLD_TIME, "dragFactor", 0.01f);
			scene.Activate();
		}

		private static void GameMenu()
		{
			SceneKit scene = new SceneKit();
			GameObject menu = scene.Root("GameMenu");
			GameObject view = Child(menu, "PauseMenu");
			GameObject pauseObjects = Child(view, "PauseObjects");
			Add<GameMenuController>(menu, "view", view, "inputLayerName", "GameMenu");
			Add<PauseLevelTransitionController>(menu, "PauseLevelObjects", pauseObjects,
				"RestartModal", Child(view, "RestartDialog", active: false), "QuitModal", Child(view, "QuitDialog", active: false));

			GameObject hud = scene.Root("HUD");
			GameObject counts = Child(hud, "RemnantCounts");
			tk2dTextMesh[] labels = new tk2dTextMesh[4];
			for(int i = 0; i < 4; i++)
			{
				labels[i] = Label(counts, "RemnantCount" + i, "0");
				Add<ScaleOnRemnantCountChanged>(labels[i].gameObject, "target", labels[i].transform, "index", i);
			}
			Add<RemnantCountView>(counts, "countLabels", labels);
			GameObject pauseButton = Child(hud, "PauseButton");
			Add<ShowHideHUD>(hud, "HUDObject", new[] { counts, pauseButton });
			GameObject songHud = scene.Root("SongHUD");
			Add<SongDataViewer>(songHud, "SongDataHUD", new[] { Label(songHud, "SongTitle", active: false), Label(songHud, "SongArtist", active: false) });
			scene.Activate();
		}

		private static void LevelFailed()
		{
			SceneKit scene = new SceneKit();
			Label(scene.Root("LevelFailed"), "LevelFailedText", "Level failed", active: false);
			scene.Activate();
		}

		private static void LevelCompleted()
		{
			SceneKit scene = new SceneKit();
			GameObject view = scene.Root("LevelCompleteView");
			string[] colours = { "Blue", "Green", "Yellow", "Red" };
			for(int i = 0; i < 4; i++)
			{
				Add<CollectedRemnantCountView>(Child(view, colours[i]), "countView", Label(view, colours[i] + "Count", "0"), "remnantIndex", i);
				Add<StoredRemnantView>(Child(view, "Stored" + colours[i]), "countLabel", Label(view, "Stored" + colours[i] + "Count"), "remnantIndex", i);
			}
			Add<DifficultyView>(view, "easyView", Child(view, "EasyView", active: false), "mediumView", Child(view, "MediumView", active: false), "hardView", Child(view, "HardView", active: false));
			GameObject score = scene.Root("PSNScore");
			tk2dTextMesh text = Label(score, "PSNText");
			text.gameObject.AddComponent<PSNTextACtive>();
			Add<PSNScore>(score, "psnText", text.gameObject);
			scene.Activate();
		}

		private static void InitialSplash()
		{
			SceneKit scene = new SceneKit();
			GameObject splash = scene.Root("InitialSplash");
			Add<SpawnMusicDelay>(splash, "Timed_Music", SceneKit.Audio(splash, "SplashJingle", AudioClip.Create("Jingle", 44100, 1, 44100, false)).gameObject, "PlayAfterSeconds", 1f);
			scene.Activate();
		}

		private static void Storyboard()
		{
			SceneKit scene = new SceneKit();
			GameObject storyboard = scene.Root("Storyboard");
			GameObject view = Child(storyboard, "StoryboardView");
			GameObject[] cameraScenes = { Child(view, "PrimeLightsOff"), Child(view, "UIAppLogin", active: false), Child(view, "LogoLogin", active: false) };
			GameObject skip = Child(view, "SkipButton");
			GameObject page = Child(view, "StoryPage");
			page.AddComponent<Animator>();
			page.AddComponent<StoryboardAnimationTrigger>();
			storyboard.AddComponent<StoryboardKillTimer>();
			Add<StoryboardPageController>(storyboard, "inputLayerName", "Storyboard", "view", view);
			Add<StoryboardCameraController>(storyboard, "CameraScene", cameraScenes, "SkipButton", skip, "PageTimer", 11);
			Add<StoryboardObjectSetter>(storyboard, "TitleObjects", new[] { cameraScenes[1], cameraScenes[2] }, "StoryboardObjects", new[] { page });
			Add<DispatchSignalOneFrameLater>(storyboard, "signalToDispatch", GameSignals.PLAY_STORYBOARD.Name);
			scene.Activate();
		}

		private static void GameStore()
		{
			SceneKit scene = new SceneKit();
			GameObject store = scene.Root("GameStore");
			GameObject view = Child(store, "StoreView", active: false);
			GameObject videoButton = Child(view, "FreeVideoButton");
			videoButton.AddComponent<tk2dSprite>();
			Add<BoxCollider>(videoButton, "size", new Vector3(200, 80, 1));
			Add<GameStoreScreenController>(store, "inputLayerName", "GameStore", "view", view, "ThePlayVidButton", videoButton, "ThePlayVidButtonCollider", videoButton);
			Button(videoButton, "FreeVideo", store, "PlayVidReward");

			GameObject shop = Child(store, "InAppCallback");
			GameObject scroll = Child(view, "Scrollable");
			Add<ScrollResetPosition>(shop, "Scrollable", scroll);
			GameObject pokktEntry = Child(scroll, "PokktEntry");
			Add<InAppCallback>(shop, "PokktButton", pokktEntry, "Container", scroll.AddComponent<tk2dUILayoutContainerSizer>());
			string[] packs = { "BagOfGems", "ChestOfGems", "GemMine" };
			ItemsSettings.ItemType[] types = { ItemsSettings.ItemType.BAG, ItemsSettings.ItemType.CHEST, ItemsSettings.ItemType.MINE };
			int[] values = { 50, 150, 500 };
			for(int i = 0; i < 3; i++)
			{
				GameObject entry = Child(scroll, packs[i]);
				Add<ItemsSettings>(entry, "_itemNumber", i, "_itemtype", types[i], "_value", values[i]);
				Button(entry, packs[i] + "Button", shop, "TriggerSignalDispatch");
				Button(Child(entry, "Frame"), packs[i] + "Buy", shop, "OnClickedPurchase");
			}
			Add<ItemsSettings>(pokktEntry, "_itemNumber", 5, "_itemtype", ItemsSettings.ItemType.POKKT, "_value", 20);
			Button(pokktEntry, "PokktVideoButton", shop, "TriggerSignalDispatch");
			Button(pokktEntry, "PokktOfferButton", shop, "TriggerShowPokktOffer");
			GameObject offer = Child(view, "VideoOffer");
			Add<TimedVisibility>(offer, "_debugText", Label(offer, "VideoOfferDebug"), "_vidButton", Child(offer, "VideoOfferButton", active: false));

			GameObject error = Child(store, "ErrorMessage", active: false);
			Label(error, "ErrorText", "Something went wrong");
			Add<OpenErrorMessage>(store, "ErrorMessage", error);
			scene.Activate();
		}

		private static void ButtonDetectionScene()
		{
			SceneKit scene = new SceneKit();
			GameObject detection = scene.Root("ButtonDetection");
			detection.AddComponent<ButtonDetection>();
			detection.AddComponent<MultiTouchSample>();
			scene.Activate();
		}

		private static void RateUs()
		{
			SceneKit scene = new SceneKit();
			GameObject rate = scene.Root("RateUs");
			Add<RateUsController>(rate, "view", Child(rate, "RateUsView", active: false), "inputLayerName", "RateUs");
			scene.Activate();
		}

		/// <summary>
		/// A song's level scene: its environment and skybox.
		/// </summary>
		private static void Level(string name)
		{
			SceneKit scene = new SceneKit();
			GameObject level = scene.Root(name + "Environment");
			Add<SkyboxScript>(level, "Skybox", new Material(name + "Sky"));
			Add<DispatchSignalOnTriggerEnter>(Child(level, "GuidelinesGate", LaneX[1], 0, 2), "signalToDispatch", GameSignals.SHOW_GUIDELINES.Name);
			Add<BoxCollider>(level.transform.FindChild("GuidelinesGate").gameObject, "size", new Vector3(1280, 100, 0.5f), "isTrigger", true);
			scene.Activate();
		}
	}
}
