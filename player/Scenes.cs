// The host's part of each scene: the objects, components and inspector values a Unity scene
// would hold, with blank placeholder art and skins. All behaviour comes from the game's scripts.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Program.cs passes this name to Engine.LoadFirst, so it must match the key under which
	/// Register stores Launch.
	/// </summary>
	public const string First = "Launch";

	public static void Register()
	{
		Engine.scenes[First] = Launch;
		Engine.scenes["MainMenu_02"] = MainMenu;
		// Each lambda captures its own copy n, because the loop variable i is shared by every pass
		// and would read 4 by the time a scene is loaded. The keys come out as track_01 to
		// track_03, the same strings Launch gives as trackInfo levelName, so "track_02" builds
		// Track(2).
		for (int i = 1; i <= 3; i++) { int n = i; Engine.scenes["track_0" + n] = () => Track(n); }
	}

	// Every style name the scripts look up in a skin; a blank skin holds them all, with no art.
	static readonly string[] StyleNames = (
		"1st 2nd 3rd 4th 5th 6th AchievLineSeprate Achievement_Overlay ButtonCommon Button_Achievements Button_Back " +
		"Button_Close Button_Done Button_FaceBook Button_FullScr_Max Button_FullScr_Min Button_InviteFriend " +
		"Button_LeaderBoard Button_Menu Button_Next Button_NextTrack Button_Play Button_Replay Button_Settings " +
		"Button_shop Crc_Triceratop Crc_gallimimus Crc_leena Crc_max Crc_quanfeleena Crc_redcircle Crc_shadowMaster " +
		"Crc_stegosaurus Crc_vico Crc_youngTrex Credits Dot_Blue Dot_Orange Dot_Pink Dots_BG Font_Ability " +
		"Font_Achie_Comp_Title Font_Achie_Desc Font_Achie_Max Font_Achie_Name Font_Achie_Val Font_Choose_Dino " +
		"Font_Choose_Hero Font_Control_Keys Font_Controls_Title Font_Friend_Disc Font_GemCount Font_LvlCom " +
		"Font_Msg_01 Font_Msg_SubTitle_01 Font_Msg_SubTitle_02 Font_Msg_Title Font_NotSelect Font_Objective " +
		"Font_Objective_Title Font_Points Font_Points_Val Font_RacePosition Font_ScoreTitle Font_ScoreVal " +
		"Font_Select Font_Stage_Select Font_Time_Values Font_Times Font_Track_No Font_pause_Title Higga HomePageBG " +
		"Img_Achie_LineH Img_BTRex_Big Img_BTrex_Big_Locked Img_BTrex_Small Img_BTrex_Small_Select " +
		"Img_Brightness_Big Img_Brightness_small Img_Clock Img_Galli_Big Img_Galli_Big_Locked Img_Galli_Small " +
		"Img_Galli_Small_Select Img_Gem Img_Leena Img_LeenaFull Img_LeenaSelect Img_Logo Img_Max Img_MaxFull " +
		"Img_MaxSelect Img_ShadowMasterFull Img_Sound_Big Img_Sound_small Img_Stage_Star Img_Stage_Star_PlaceHolder " +
		"Img_Star_01_BG Img_Star_02 Img_Stg_Big Img_Stg_Big_Locked Img_Stg_Small Img_Stg_Small_Select Img_Tick " +
		"Img_Track01 Img_Track01_Locked Img_Track01_Select Img_Track02 Img_Track02_Locked Img_Track02_Select " +
		"Img_Track03 Img_Track03_Locked Img_Track03_Select Img_Vic_Big Img_Vic_Big_Locked Img_Vic_Small " +
		"Img_Vic_Small_Select Imy_CrystalOfCharge LeenaFullSize_img LevelCompleteBG LoadingBG MainMenuBG " +
		"MaxFullSize_img Nico_img Options_Overlay PauseMenu_Overlay PlayCircle Quit_Overlay RaceResult_Overlay " +
		"Spike_img StageSelection_Overlay TESTBG TipsAndTricks_Overlay Track01 Track02 Track03 Twich_img UI_BG UserSelection_Overlay " +
		"YoungNico_img accessoryFrame after_race_10 after_race_15 crystal_img crystalchargesmall emptyPickup_img " +
		"exit font_number font_time gemBG hud_new_bg lap1 lap2 lap3 loadingFont mediumTxtFont motionControl_txt " +
		"pause_img raceagain rateGame_txt roundButton_off roundButton_on soundButton_off " +
		"soundButton_on star_off star_on stripLap stripRecord stripTime testBG time_font titleFont " +
		"wrongDirFnt").Split(' ');

	/// <summary>
	/// Each call makes a new skin holding every name in StyleNames, so a script's lookup of any
	/// listed style finds an entry.
	/// </summary>
	static GUISkin Skin(string name) { return new GUISkin(StyleNames) { name = name }; }
	static Texture2D Blank(string name) { return new Texture2D(8, 8) { name = name }; }
	/// <summary>
	/// Texture names are the prefix plus the index, so Blanks("diamond", 8) gives diamond0 to
	/// diamond7.
	/// </summary>
	static Texture2D[] Blanks(string name, int n) { return Enumerable.Range(0, n).Select(i => Blank(name + i)).ToArray(); }

	// The first scene: the application object that lives through every scene, and the splash.
	static void Launch()
	{
		var app = new GameObject("ApplicationManager");
		ApplicationManager am = app.AddComponent<ApplicationManager>();
		app.AddComponent<DinopenInterfacer>();
		app.AddComponent<TextDisplay>().gSkin = Skin("TextSkin");
		am.updateHelpScreens = true;
		am.gMainSkin = Skin("MainSkin");
		am.gMainSkinFeb = Skin("MainSkinFeb");
		am.blackTexture = Blank("black");
		am.dimondFrames = Blanks("diamond", 8);
		// i runs from 1 to 3, so track is cast from 1, 2 and 3, and each levelName is a scene key
		// made in Register.
		am.trackInfo = Enumerable.Range(1, 3).Select(i => new TrackInfo {
			gameMode = GAME_MODE.DINO_CHARGE, levelName = "track_0" + i, track = (TRACK)i,
			imageUnlocked = Blank("track" + i), imageLocked = Blank("track" + i + "_locked") }).ToArray();
		// charInfo is indexed by the CHARACTERS value; only these two entries are filled here, and
		// each prefab is whatever Engine.Asset returns from building the rider.
		am.characterLib.charInfo[(int)CHARACTERS.SHADOW_MASTER] = new CharacterInfo { charType = CHARACTERS.SHADOW_MASTER, prefab = Engine.Asset(() => Rider(CHARACTERS.SHADOW_MASTER)) };
		am.characterLib.charInfo[(int)CHARACTERS.QUEEN_FELINA] = new CharacterInfo { charType = CHARACTERS.QUEEN_FELINA, prefab = Engine.Asset(() => Rider(CHARACTERS.QUEEN_FELINA)) };
		new GameObject("OnLaunchAppUI").AddComponent<OnLaunchAppUI>();
	}

	/// <summary>
	/// Dinos and riders both get these ten clip names through Clips.
	/// </summary>
	static readonly string[] DinoClips = { "idle_01", "run_01", "run_left_01", "run_right_01", "jump_start_01",
		"jump_end_01", "duck_run_01", "break_run_01", "hurt_down_01", "hurt_up_01" };

	static Animation Clips(GameObject go, params string[] names)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(n, 1f);
		return a;
	}

	/// <summary>
	/// The parent is set before localPosition, so the zero offset places the child exactly at its
	/// parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// A dino as its prefab holds it: body, capsule, clips, both controllers and the rider's seat.
	static GameObject Dino(DINOS type)
	{
		var go = new GameObject("Dino_" + type);
		go.AddComponent<Rigidbody>().freezeRotation = true;
		CapsuleCollider cap = go.AddComponent<CapsuleCollider>();
		// With its centre at 1.5 and a height of 3, the capsule runs from y 0 to y 3 of the dino's
		// origin, so its bottom sits on the origin.
		cap.center = new Vector3(0, 1.5f, 0); cap.radius = 1f; cap.height = 3f;
		Clips(go, DinoClips);
		go.AddComponent<AudioSource>();
		DinoController dc = go.AddComponent<DinoController>();
		dc.dinoType = type;
		// The jump rises from 0 to 3 at curve time 0.4 and comes back to 0 at 0.8; the run curve
		// on the next line stays at 1 throughout.
		dc.jumpY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.4f, 3f), new Keyframe(0.8f, 0));
		dc.runAnimSpeed = AnimationCurve.Linear(0, 1, 1, 1);
		dc.MinTurnSpeed = 0f;   // turning grows with speed from none: a held arrow keeps to one circle
		go.AddComponent<DinoAIController>().dinoType = type;
		go.AddComponent<AnimationEventHandler>();
		GameObject pelvis = Child(go, "pelvis_J");
		Child(pelvis, "chest_J");
		// The joints form pelvis_J with chest_J and a four-deep tail chain under it, each placed
		// at its parent's position.
		Child(Child(Child(Child(pelvis, "tail_01_J"), "tail_02_J"), "tail_03_J"), "tail_end_J");
		return go;
	}

	static GameObject Rider(CHARACTERS type)
	{
		var go = new GameObject("Rider_" + type);
		DriverController d = go.AddComponent<DriverController>();
		d.charType = type;
		// The rider gets an empty array rather than null.
		d.DinoTransforms = new DriverTranforms[0];
		Clips(go, DinoClips);
		go.AddComponent<AudioSource>();
		return go;
	}

	static GameObject SoundManager()
	{
		var go = new GameObject("SoundManager");
		SoundManager sm = go.AddComponent<SoundManager>();
		// One entry is made per DINOS value below COUNT, and entry i has type (DINOS)i, so an
		// entry's index equals its type.
		sm.DinoSounds = Enumerable.Range(0, (int)DINOS.COUNT).Select(i => new DinoSFX { type = (DINOS)i }).ToArray();
		// Each hurt and jump-success list holds one blank clip.
		sm.MaxHurt = new[] { new AudioClip() }; sm.LeenaHurt = new[] { new AudioClip() };
		sm.MaxJumpSuccess = new[] { new AudioClip() }; sm.LeenaJumpSuccess = new[] { new AudioClip() };
		return go;
	}

	static void MainMenu()
	{
		var go = new GameObject("MainMenu");
		go.AddComponent<AudioSource>();
		MainMenuGUI_02 menu = go.AddComponent<MainMenuGUI_02>();
		menu.gSkin = Skin("Skin");
		menu.gMainSkinFeb = Skin("SkinFeb");
		menu.charAndDinoSkin = Skin("CharAndDinoSkin");
		// The prefabs are built inside the lambda passed to Engine.Asset and stored straight into
		// the menu's fields; the 0 only gives the lambda something to return.
		Engine.Asset(() =>
		{
			menu.prefabBABY_TREX = Dino(DINOS.BABY_TREX);
			menu.prefabSTEGOSAURUS = Dino(DINOS.STEGOSAURUS);
			menu.prefabGALLIMIMUS = Dino(DINOS.GALLIMIMUS);
			menu.prefabVELECIRAPTOR = Dino(DINOS.VELECIRAPTOR);
			menu.prefabTRICERATOPS = Dino(DINOS.TRICERATOPS);
			menu.prefabMax = Rider(CHARACTERS.MAX);
			menu.prefabLeena = Rider(CHARACTERS.LEENA);
			return 0;
		});
		SoundManager();
	}

	static GameObject Particle(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	/// <summary>
	/// Track calls this twice with the same objects, once for the camera's manager and once for a
	/// standalone one.
	/// </summary>
	static void Particles(ParticleManager pm, GameObject[] hit, GameObject spike, GameObject fireworks, GameObject nico, GameObject twitch, GameObject run)
	{
		pm.dinoHitParticle = hit; pm.SpikeParticle = spike; pm.FireWorks = fireworks;
		pm.NicoTrail = nico; pm.TwitchTrail = twitch; pm.DinoRun = run;
	}

	static GameObject Marker(string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		return go;
	}

	// A track scene: flat ground named "Terrain", one closed path of marker nodes (a circle, run
	// in node order), spawn points just before node 0, the race camera object with its scripts,
	// the particle and sound managers, and the pick-up prefabs. Placeholder geometry only.
	public const float TrackRadius = 100f;
	public static readonly Vector3 TrackCentre = new Vector3(200, 0, 200);
	/// <summary>
	/// 360 / 36 puts nodes 10 degrees apart, an arc of 2π·100/36 ≈ 17.45 on the radius-100 circle.
	/// </summary>
	const int Nodes = 36;   // 17 apart, no closer than the AIs turn; SetupGame places 26 crystals a lap

	// A point of the middle line at an angle round the centre from the start, which lies west of
	// the centre where the track runs along +z (the way the spawn points face).
	static Vector3 OnTrack(float angle, float height)
	{
		// Subtracting 90 degrees moves angle 0 to the west point. For angle 0, a is −90°, sin is
		// −1 and cos is 0, giving (100, h, 200). For angle 90, a is 0, giving (200, h, 300), so
		// growing angles move the point along +z from the start.
		float a = (angle - 90f) * Mathf.Deg2Rad;
		return TrackCentre + new Vector3((float)Math.Sin(a) * TrackRadius, height, (float)Math.Cos(a) * TrackRadius);
	}

	// A friend's pick-up icon on the track, with the points the friend appears at and walks to.
	static void Icon<T>(string name, float angle) where T : PickupIcon
	{
		// The icon sits 1.5 up on the middle line. Its two spawn points lie 20 and 60 degrees
		// further round, at height 1.
		GameObject icon = Marker(name, OnTrack(angle, 1.5f));
		icon.AddComponent<SphereCollider>().isTrigger = true;
		// The trigger radius of 12 is three times the crystal's 4.
		icon.GetComponent<SphereCollider>().radius = 12f;
		icon.AddComponent<T>().spawnPoint = new[] { Marker(name + "Spawn0", OnTrack(angle + 20f, 1f)).transform, Marker(name + "Spawn1", OnTrack(angle + 60f, 1f)).transform };
	}

	// Spike's pick-up: his model and the icon he throws from, under one parent.
	static void Spike(float angle, GameObject fruit)
	{
		GameObject spot = Marker("Spike", OnTrack(angle, 1.5f));
		Child(spot, "spike_model").AddComponent<Renderer>();
		GameObject icon = Child(spot, "SpikeIcon");
		icon.AddComponent<SphereCollider>().isTrigger = true;
		icon.GetComponent<SphereCollider>().radius = 12f;
		Clips(icon, "throwing_01");
		SpikeScr s = icon.AddComponent<SpikeScr>();
		// The throw point is 5 degrees past Spike's spot.
		s.spawnPoint = new[] { Marker("SpikeThrow", OnTrack(angle + 5f, 1.5f)).transform };
		s.fruitGO = fruit;
		s.amount = 20f;
	}

	static void Track(int number)
	{
		var ground = new GameObject("Terrain");
		// The box is 1 high with its centre at y −0.5, so its top lies at y 0. Being 1000 wide
		// around the centre, it reaches far past the radius-100 circle.
		ground.transform.position = new Vector3(TrackCentre.x, -0.5f, TrackCentre.z);
		ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);

		var path = new GameObject("MainPath");
		GameObject markers = Child(path, "Markers");
		// Node i lies at i·10 degrees and height 4, so Node0 is on the start line and the nodes
		// run in the track's direction.
		for (int i = 0; i < Nodes; i++)
			Marker("Node" + i, OnTrack(i * 360f / Nodes, 4f)).transform.parent = markers.transform;

		// The index becomes the spawn point's idNumber, so the avatar is always point 3.
		var categories = new[] { CHARACTER_CATEGORY.ENEMY, CHARACTER_CATEGORY.FRIEND, CHARACTER_CATEGORY.ENEMY, CHARACTER_CATEGORY.AVATAR };
		for (int i = 0; i < categories.Length; i++)
		{
			// A start grid on the straight line behind the start, facing along the track (+z):
			// three abreast, the avatar behind on the middle line.
			GameObject sp = Marker("SpawnPoint" + i, OnTrack(0, 4f) + (i < 3 ? new Vector3(5f * i - 5f, 0, -4f) : new Vector3(0, 0, -12f)));
			SpawnPointScript s = sp.AddComponent<SpawnPointScript>();
			s.idNumber = i; s.category = categories[i];
		}
		Icon<NicoPickupScr>("NicoIcon", 120f);
		Icon<TwichPickupScr>("TwichIcon", 200f);
		Marker("Race_End_Explosion_Position", OnTrack(0, 2f));
		// Because the track runs along z at the start, the two smoke markers stand 8 either side
		// of it across the line.
		Marker("Smoke_Spawn_Position_00", OnTrack(0, 0) + new Vector3(-8, 0, 0));
		Marker("Smoke_Spawn_Position_01", OnTrack(0, 0) + new Vector3(8, 0, 0));

		GameObject[] particles = null;
		GameObject crystal = null, nico = null, twich = null, spikeFruit = null;
		// particles, crystal, nico, twich and spikeFruit are read right after this call, so its
		// assignments must be done by the time Engine.Asset returns; if they are not, particles[0]
		// below fails.
		Engine.Asset(() =>
		{
			particles = new[] { "Hit", "SpikeParticle", "FireWorks", "NicoTrail", "TwitchTrail", "DinoRun" }.Select(Particle).ToArray();
			crystal = new GameObject("Crystal");
			crystal.AddComponent<SphereCollider>().isTrigger = true;
			crystal.GetComponent<SphereCollider>().radius = 4f;   // the patterns lie 4 and 6 either side of the line
			crystal.AddComponent<CrystalScr>().pickupType = PICKUPS.CRYSTAL;
			var fruit = new GameObject("NicoFruit");
			fruit.AddComponent<NicoFruitScr>();
			nico = new GameObject("Nico");
			Clips(nico, "young_nico_01");
			nico.AddComponent<Nico>().fruitGO = fruit;
			twich = new GameObject("Twich");
			twich.AddComponent<Twich>();
			spikeFruit = new GameObject("SpikeFruit");
			spikeFruit.AddComponent<SpikeFruitScr>();
			return 0;
		});
		// Spike has to come after the Asset call, because that is where spikeFruit gets its value.
		Spike(280f, spikeFruit);

		var cam = new GameObject("DC_Cam_prefab");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		SetupGame setup = cam.AddComponent<SetupGame>();
		cam.AddComponent<ThirdPersonCamera>();
		// The one path is the main one and loops, matching the closed circle of nodes.
		setup.tracks = new[] { new trackPath { pathTrans = path.transform, isMainPath = true, loopPath = true, uniqueID = 0 } };
		// pickupsInfo is indexed by the PICKUPS value; only these three pickups get a prefab here.
		setup.pickUpMng.pickupsInfo[(int)PICKUPS.CRYSTAL].pickupPrefab = crystal;
		setup.pickUpMng.pickupsInfo[(int)PICKUPS.TWICH_PICKUP].pickupPrefab = twich;
		setup.pickUpMng.pickupsInfo[(int)PICKUPS.NICO_PICKUP].pickupPrefab = nico;
		// PlayerHUD and, below, ParticleManager are fetched with GetComponent rather than added,
		// so cam must already carry them by this point.
		cam.GetComponent<PlayerHUD>().gSkin = Skin("HudSkin");
		Particles(cam.GetComponent<ParticleManager>(), new[] { particles[0] }, particles[1], particles[2], particles[3], particles[4], particles[5]);
		// The standalone ParticleManager gets the same six objects as the camera's, not copies
		// made here.
		Particles(new GameObject("ParticleManager").AddComponent<ParticleManager>(), new[] { particles[0] }, particles[1], particles[2], particles[3], particles[4], particles[5]);
		SoundManager();
	}
}
