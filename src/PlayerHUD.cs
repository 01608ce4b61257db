/*
 * Draws the race HUD with immediate-mode GUI and keeps it in step with the player's racer. Awake
 * and Start lay out an array of ControlBase entries addressed by the index constants and bind skin
 * styles to them by name. OnGUI then dispatches on the race state pushed in through
 * OnStateChanged, and OnDisplayProcessDone reports when the fade or countdown for that state has
 * finished. Update reads the avatar's gems, position, pickup, lap and time into strings and
 * styles. It also places up to five minimap markers from Controller.sortedPlayers, which
 * OnGUI_RaceRunning draws over a cropped, optionally rotated map.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class PlayerHUD : MonoBehaviour
{
	#region HUD_OBJECT
	/// <summary>
	/// Indices into controls, one per HUD element; CONTROLS_COUNT sizes the array, so every index
	/// must stay below it.
	/// </summary>
	const int FRIEND_ASSIST_IMAGE = 0;
	const int FRIEND_ASSIST_LABLE = 1;
	const int GEMS_COUNT = 2;
	const int GEM_IMAGE = 3;
	const int LABLE_TIME_RECORD = 4;
	const int LABLE_TIME_CURRENT = 5;
	const int BUTTON_PAUSE = 6;
	const int RACE_POSITIONS = 7;
	const int LABLE_LAP = 8;
	const int MINI_MAP = 9;

	/// <summary>
	/// Five consecutive marker slots; Update fills them in sortedPlayers order, so at most five
	/// racers appear on the map.
	/// </summary>
	const int MINI_MAP_PLAYER0 = 10;
	const int MINI_MAP_PLAYER1 = 11;
	const int MINI_MAP_PLAYER2 = 12;
	const int MINI_MAP_PLAYER3 = 13;
	const int MINI_MAP_PLAYER4 = 14;
	const int LABLE_WRONG_DIR = 15;

	const int BOX_RECORD = 16;
	const int BOX_TIME = 17;
	const int BOX_LAP = 18;
	const int BOX_RACE_POS = 19;
	const int BOX_GEM_BG = 20;
	const int BOX_FULL_SCREEN = 21;

	const int CONTROLS_COUNT = 22;
	#endregion HUD_OBJECT

	/// <summary>
	/// Set to the current instance in both Awake and Start; nothing here clears it.
	/// </summary>
	public static PlayerHUD hud = null;
	
	RaceManager rm = null;
	Controller avatar = null;
	
	public GUISkin gSkin;
	public Texture2D backdrop = null;
	public Font defaultFont = null;
	ParticleManager particleMgr;
	GUIStyle backGroundStyle = new GUIStyle ();
	public ControlBase backGround = new ControlBase ();
	/// <summary>
	/// Indexed by the constants above; Reset, Initialize and Start dereference the slots directly,
	/// so each slot is expected to hold a ControlBase.
	/// </summary>
	public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];
	/// <summary>
	/// Indexed by the PICKUPS value cast to int in Update; Start fills slots 0 to 4 from the
	/// crystal, three friend and empty-pickup skin styles.
	/// </summary>
	GUIStyle[] pickUpsStyles = new GUIStyle[5];
	/// <summary>
	/// Indexed by the value from GetRacePosition, which Update accepts only in the range 0 to 5.
	/// </summary>
	GUIStyle[] racePosStyles = new GUIStyle[6];//total 6 - 1st - 6th
	/// <summary>
	/// Lap-number art for laps 1 to 3, indexed by lap minus one.
	/// </summary>
	GUIStyle[] lapNOStyles = new GUIStyle[3];
	/// <summary>
	/// Minimap backgrounds for TRACK_1 to TRACK_3; Start copies one of them into the MINI_MAP
	/// style.
	/// </summary>
	GUIStyle[] trackStyles = new GUIStyle[3];
	Texture2D friendAssistTex = null;
	public Texture2D spikeTex = null;
	public Texture2D nicoTex = null;
	public Texture2D twichTex = null;
	public Texture2D crystalTex = null;
	public Texture2D miniMapTex = null;
	public Texture2D avatarTex = null;
	public Texture2D enemyTex = null;
	/// <summary>
	/// World X and Z extents that map onto the 0..1 minimap texture range; positions are divided by
	/// them directly, so world 0 maps to the map's near edge.
	/// </summary>
	public float terrainWidth = 800.0f;
	public float terrainHeight = 800.0f;
	public Texture2D mapMaskTex = null;
	public bool rotateMap = true;

	Texture2D mapDrawTex = null;
	public int laps = 0;
	public int Gems = 0;

	/// <summary>
	/// Per-racer marker styles found in the skin by name in Start; a name that is not found keeps
	/// the blank style created here.
	/// </summary>
	GUIStyle GALLIMIMUS_CrcStyle = new GUIStyle();
	GUIStyle STEGOSAURUS_CrcStyle = new GUIStyle();
	GUIStyle VICO_CrcStyle = new GUIStyle();
	GUIStyle BABY_TREX_CrcStyle = new GUIStyle();
	GUIStyle TRICERATOPS_CrcStyle = new GUIStyle();
	GUIStyle MAX_CrcStyle = new GUIStyle();
	GUIStyle LEENA_CrcStyle = new GUIStyle();
	GUIStyle SHADOW_MASTER_CrcStyle = new GUIStyle();
	GUIStyle QUEEN_FELEENA_CrcStyle = new GUIStyle();
	GUIStyle RED_CIRCLE_CrcStyle = new GUIStyle();

	bool showGUI = true;
	/// <summary>
	/// Set by the state handlers when their display work is over, cleared by OnStateChanged and
	/// read through OnDisplayProcessDone.
	/// </summary>
	bool stateDisplayDone = false;
	float stateStartTime = 0.0f;
	string recordTimeStr = "--:--:--";
	string currentTimeStr = "--:--:--";
	public string lapString = string.Empty;
	public int totalLaps = 3;

	ControlBase startingText = new ControlBase();
	bool stateJustchanged = true;
	/// <summary>
	/// Decremented once per eachNumberDuration in OnGUI_RaceStarting; OnStateChanged does not
	/// restore it.
	/// </summary>
	int startingCount = 4;
	float eachNumberDuration = 1.0f;

	// these variables are used with logo display at the beginning of the game
	public Texture2D blackTexture;
	/// <summary>
	/// Alpha of the black fade overlay; Start sets it to 1 and OnGUI_WaitingForStart lowers it
	/// toward fadeCutOff.
	/// </summary>
	public float alphaFadeValue = 1.0f;
	public float fadeInMultiplier = 0.1f;
	public float fadeCutOff = 0.5f;
	/// <summary>
	/// While true, OnGUI_RaceStarting returns at once and the countdown holds.
	/// </summary>
	public bool pauseRaceStart = false;
	
	/// <summary>
	/// Centre of the minimap rect and the rotation in degrees applied around it; Update recomputes
	/// angle each frame.
	/// </summary>
	public Vector2 pivot = new Vector2();
	public float angle = 0.0f;
	float lastTimeScale = 1.0f;

	/// <summary>
	/// Minimap rect in pixels, copied from controls[MINI_MAP] by Initialize and used by Update to
	/// place markers.
	/// </summary>
	float mapWidth = 400.0f;
	float mapHeight = 400.0f;

	float mapX = 800.0f;
	float mapY = 600.0f;

	/// <summary>
	/// Fraction of the terrain shown in the minimap window on each axis; a value of 1 shows the
	/// whole map and also turns rotation off.
	/// </summary>
	public float imgCrop = 0.2f;

	/// <summary>
	/// Visible window in normalized texture coordinates, passed to DrawTextureWithTexCoords.
	/// </summary>
	Rect mapCropRect = new Rect(0.0f, 0.0f, 0.5f, 0.5f);
	/// <summary>
	/// The same window in world X/Z units, used to turn a racer's position into a 0..1 offset
	/// inside the window.
	/// </summary>
	Rect mapActiveRect = new Rect(0.0f, 0.0f, 2000.0f, 2000.0f);

	RACE_STATES currState;
	/// <summary>
	/// Index into controls of the slot holding the player's racer, which is drawn last so it sits
	/// on top.
	/// </summary>
	int avatarIndex = 0;

	int plyImgWidth = 0;
	int plyImgHeight = 0;

	/// <summary>
	/// Starts at -1 so the first valid position always differs from it and is applied.
	/// </summary>
	int lastRacePos = -1;
	float racePosChangeDelay = 1.0f;
	PICKUPS lastFriend;
	PICKUPS currFriend = PICKUPS.NONE;
	public float imgCropX = 0.0f;
	public float imgCropY = 0.0f;

	// wrong direction display
	bool isInWrongDirection = false;
	bool lastWrongDirection = false;
	/// <summary>
	/// Time the wrong-direction flag last turned on; the warning is shown only 0.5 s after this.
	/// </summary>
	float wrongDirStartTime = 0.0f;
	float racePosChangeTime = 0.0f;
	
	/// <summary>
	/// lastGems detects a change in Gems; loopStartTime opens a loopDuration-second animation
	/// window and indexStartTime is its running frame clock.
	/// </summary>
	int lastGems = 0;

	float loopDuration = 1.0f;
	float loopStartTime = 0.0f;
	float indexStartTime = 0.0f;

	public float gammaValue = 0.0f;
	float lastGammaValue = 0.0f;

	// Use this for initialization
	void Initialize ()
	{
		// Runs from Awake, from Start and on every OnGUI_RaceRunning call. It re-runs OnReset with
		// each control's name, then copies the minimap rect into mapX, mapY, mapWidth and
		// mapHeight, so those follow whatever rect OnReset leaves.
		if (backdrop != null)
		{
			backGroundStyle.normal.background = backdrop;
		}
		
		controls[FRIEND_ASSIST_IMAGE].OnReset("Friend assist image");
		controls[FRIEND_ASSIST_LABLE].OnReset("Friend assist lable");
		controls[GEMS_COUNT].OnReset("Crystal count");
		controls[GEM_IMAGE].OnReset("Crystal Image");
		controls[LABLE_TIME_RECORD].OnReset("Record Time");
		controls[LABLE_TIME_CURRENT].OnReset("Current Time");
		controls[BUTTON_PAUSE].OnReset("Pause");
		controls[RACE_POSITIONS].OnReset("Positions");
		controls[LABLE_LAP].OnReset("Lap");
		controls[MINI_MAP].OnReset("Map");
		controls[BOX_RECORD].OnReset("Box Record");
		controls[BOX_TIME].OnReset("Box Time");
		controls[BOX_LAP].OnReset("Box Lap");
		controls[BOX_RACE_POS].OnReset("RacePos");
		controls[BOX_GEM_BG].OnReset("GemBG");

		mapWidth = controls[MINI_MAP].rect.width;
		mapHeight = controls[MINI_MAP].rect.height;

		mapX = controls[MINI_MAP].rect.x;
		mapY = controls[MINI_MAP].rect.y;

		// Marker size is read from slot MINI_MAP_PLAYER0, which Reset fixes at 45 by 45 pixels;
		// Update subtracts half of it to centre each marker on its racer.
		plyImgWidth = (int)controls[MINI_MAP_PLAYER0].rect.width;
		plyImgHeight = (int)controls[MINI_MAP_PLAYER0].rect.height;

		controls[LABLE_WRONG_DIR].OnReset("Wrong Direction");
		showGUI = true;
	}

	void Reset()
	{
		// Called from Awake, and by Unity when the component is reset in the editor; it sets
		// layout ratios and localized texts, and Awake follows it with Initialize.
		controls[FRIEND_ASSIST_IMAGE].rectRatio.x = 8.0f;
		controls[FRIEND_ASSIST_IMAGE].rectRatio.y = 50f;
		controls[FRIEND_ASSIST_IMAGE].rectRatio.width = 14f;
		controls[FRIEND_ASSIST_IMAGE].rectRatio.height = 18.5f;

		// These FRIEND_ASSIST_LABLE ratios are overwritten by the assignments at the end of Reset,
		// which are the ones that take effect.
		controls[FRIEND_ASSIST_LABLE].rectRatio.x = 12f;
		controls[FRIEND_ASSIST_LABLE].rectRatio.y = 5f;
		controls[FRIEND_ASSIST_LABLE].rectRatio.width = 10f;
		controls[FRIEND_ASSIST_LABLE].rectRatio.height = 5f;
		TextList.GetString(AppStrings.FRIEND_ASSIST, ref controls[FRIEND_ASSIST_LABLE].text);

		controls[GEMS_COUNT].rectRatio.x = 52f;
		controls[GEMS_COUNT].rectRatio.y = 6.5f;
		controls[GEMS_COUNT].rectRatio.width = 10f;
		controls[GEMS_COUNT].rectRatio.height = 5f;

		controls[GEM_IMAGE].rectRatio.x = 42f;
		controls[GEM_IMAGE].rectRatio.y = 7f;
		controls[GEM_IMAGE].rectRatio.width = 9f;
		controls[GEM_IMAGE].rectRatio.height = 13f;

		controls[LABLE_TIME_RECORD].rectRatio.x = 93.5f;
		controls[LABLE_TIME_RECORD].rectRatio.y = 5f;
		controls[LABLE_TIME_RECORD].rectRatio.width = 25f;
		controls[LABLE_TIME_RECORD].rectRatio.height = 5f;
		TextList.GetString(AppStrings.RECORD_TIME, ref controls[LABLE_TIME_RECORD].text);

		controls[LABLE_TIME_CURRENT].rectRatio.x = 93.5f;
		controls[LABLE_TIME_CURRENT].rectRatio.y = 12f;
		controls[LABLE_TIME_CURRENT].rectRatio.width = 25f;
		controls[LABLE_TIME_CURRENT].rectRatio.height = 5f;
		TextList.GetString(AppStrings.CURRENT_TIME, ref controls[LABLE_TIME_CURRENT].text);
		
		controls[BUTTON_PAUSE].rectRatio.x = 95f;
		controls[BUTTON_PAUSE].rectRatio.y = 5f;
		controls[BUTTON_PAUSE].rectRatio.width = 8f;
		controls[BUTTON_PAUSE].rectRatio.height = 5f;
		TextList.GetString(AppStrings.PAUSE, ref controls[BUTTON_PAUSE].text);

		controls[RACE_POSITIONS].rectRatio.x = 3f;
		controls[RACE_POSITIONS].rectRatio.y = 3f;
		controls[RACE_POSITIONS].rectRatio.width = 5f;
		controls[RACE_POSITIONS].rectRatio.height = 5f;

		controls[LABLE_LAP].rectRatio.x = 19.4f;
		controls[LABLE_LAP].rectRatio.y = 93.6f;
		controls[LABLE_LAP].rectRatio.width = 10f;
		controls[LABLE_LAP].rectRatio.height = 10.6f;
		TextList.GetString(AppStrings.LAPS, ref controls[LABLE_LAP].text);
		// The localized lap word is kept separately because Update rebuilds the control text each
		// frame as lapString plus the lap counts.
		lapString = controls[LABLE_LAP].text;

		controls[MINI_MAP].rectRatio.x = 89f;
		controls[MINI_MAP].rectRatio.y = 80f;
		controls[MINI_MAP].rectRatio.width = 25.5f;
		controls[MINI_MAP].rectRatio.height = 38f;

		// Marker slots use fixed 45-pixel rects with ratio layout switched off; Update sets their
		// positions every frame.
		for (int i = MINI_MAP_PLAYER0; i <= MINI_MAP_PLAYER4; ++i)
		{
			controls[i].rect.width = 45;
			controls[i].rect.height = 45;
			controls[i].useRation = false;
		}

		controls[LABLE_WRONG_DIR].rectRatio.x = 52f;
		controls[LABLE_WRONG_DIR].rectRatio.y = 50f;
		controls[LABLE_WRONG_DIR].rectRatio.width = 40f;
		controls[LABLE_WRONG_DIR].rectRatio.height = 30f;
		string msg = string.Empty;
		TextList.GetString(AppStrings.MSG_WRONG_DIR, ref msg);
		controls[LABLE_WRONG_DIR].text = msg;
		
		controls[BOX_RECORD].rectRatio.x = 73.6f;
		controls[BOX_RECORD].rectRatio.y = 5.5f;
		controls[BOX_RECORD].rectRatio.width = 14f;
		controls[BOX_RECORD].rectRatio.height = 8.5f;
		
		controls[BOX_TIME].rectRatio.x = 73.6f;
		controls[BOX_TIME].rectRatio.y = 12f;
		controls[BOX_TIME].rectRatio.width = 14f;
		controls[BOX_TIME].rectRatio.height = 8.5f;
		
		controls[BOX_LAP].rectRatio.x = 8f;
		controls[BOX_LAP].rectRatio.y = 93.5f;
		controls[BOX_LAP].rectRatio.width = 14f;
		controls[BOX_LAP].rectRatio.height = 8.5f;

		controls[BOX_RACE_POS].rectRatio.x = 11f;
		controls[BOX_RACE_POS].rectRatio.y = 16.2f;
		controls[BOX_RACE_POS].rectRatio.width = 24f;
		controls[BOX_RACE_POS].rectRatio.height = 34f;

		controls[BOX_GEM_BG].rectRatio.x = 44.52f;
		controls[BOX_GEM_BG].rectRatio.y = 5.2f;
		controls[BOX_GEM_BG].rectRatio.width = 18.54f;
		controls[BOX_GEM_BG].rectRatio.height = 15.2f;

		controls[FRIEND_ASSIST_LABLE].rectRatio.x = 50.0f;
		controls[FRIEND_ASSIST_LABLE].rectRatio.y = 13.24f;
		controls[FRIEND_ASSIST_LABLE].rectRatio.width = 100f;
		controls[FRIEND_ASSIST_LABLE].rectRatio.height = 25.2f;
	}

	void Awake()
	{
		// TextList must be initialized before Reset, which reads localized strings from it; Reset
		// runs before Initialize so that OnReset sees the new ratios.
		hud = this;
		
		TextList.Initialize();
		Reset();
		Initialize();
	}

	// Use this for initialization
	void Start ()
	{
		// Initialize runs again here, then every control is enabled except the marker slots, which
		// stay off until Update places them.
		hud = this;
		
		Initialize();

		for (int i = 0; i < controls.Length; ++i)
		{
			controls[i].enable = true;
		}

		// disable these controls - controlled by Update
		for (int i = MINI_MAP_PLAYER0; i <= MINI_MAP_PLAYER4; ++i)
		{
			controls[i].enable = false;
		}

		// The HUD draws only when a RaceManager sits on the same GameObject; OnGUI checks rm as
		// well.
		rm = GetComponent<RaceManager> ();
		showGUI = rm != null;

		alphaFadeValue = 1.0f;
		
		if (gSkin != null)
		{
			// Each custom style is compared against every name below. A style whose name matches
			// nothing is ignored, and a name missing from the skin leaves its target unchanged,
			// which is null for array slots.
			for (int i = 0; i < gSkin.customStyles.Length; ++i)
			{
				GUIStyle style = gSkin.customStyles[i];
				
				if (style.name == "testBG")
					backGround.style = style;

				if (style.name == "crystal_img")
					pickUpsStyles[0] = style;
				if (style.name == "crystal_img")
					controls[GEM_IMAGE].style = style;

				if (style.name == "Spike_img")
					pickUpsStyles[1] = style;
				if (style.name == "Nico_img")
					pickUpsStyles[3] = style;
				if (style.name == "Twich_img")
					pickUpsStyles[2] = style;
				if (style.name == "emptyPickup_img")
					pickUpsStyles[4] = style;

				if (style.name == "1st")
					racePosStyles[0] = style;
				if (style.name == "2nd")
					racePosStyles[1] = style;
				if (style.name == "3rd")
					racePosStyles[2] = style;
				if (style.name == "4th")
					racePosStyles[3] = style;
				if (style.name == "5th")
					racePosStyles[4] = style;
				if (style.name == "6th")
					racePosStyles[5] = style;

				if (style.name == "lap1")
					lapNOStyles[0] = style;
				if (style.name == "lap2")
					lapNOStyles[1] = style;
				if (style.name == "lap3")
					lapNOStyles[2] = style;
				
				if (style.name == "stripLap")
					controls[BOX_LAP].style = style;
				
				if (style.name == "stripRecord")
					controls[BOX_RECORD].style = style;
				
				if (style.name == "stripTime")
					controls[BOX_TIME].style = style;

				if (style.name == "Track01")
					trackStyles[0] = style;
				if (style.name == "Track02")
					trackStyles[1] = style;
				if (style.name == "Track03")
					trackStyles[2] = style;

				if (style.name == "font_time")
					controls[LABLE_TIME_RECORD].style = style;

				if (style.name == "font_time")
					controls[LABLE_TIME_CURRENT].style = style;

				if (style.name == "font_number")
					controls[GEMS_COUNT].style = style;

				if (style.name == "Crc_gallimimus")
					GALLIMIMUS_CrcStyle = style;

				if (style.name == "Crc_stegosaurus")
					STEGOSAURUS_CrcStyle = style;

				if (style.name == "Crc_vico")
					VICO_CrcStyle = style;

				if (style.name == "Crc_youngTrex")
					BABY_TREX_CrcStyle = style;

				if (style.name == "Crc_Triceratop")
					TRICERATOPS_CrcStyle = style;

				if (style.name == "Crc_max")
					MAX_CrcStyle = style;

				if (style.name == "Crc_leena")
					LEENA_CrcStyle = style;

				if (style.name == "Crc_shadowMaster")
					SHADOW_MASTER_CrcStyle = style;

				if (style.name == "Crc_quanfeleena")
					QUEEN_FELEENA_CrcStyle = style;

				if (style.name == "Crc_redcircle")
					RED_CIRCLE_CrcStyle = style;

				if (style.name == "gemBG")
					controls[BOX_GEM_BG].style = style;

				if (style.name == "wrongDirFnt")
					controls[LABLE_WRONG_DIR].style = style;

				if (style.name == "hud_new_bg")
					controls[FRIEND_ASSIST_LABLE].style = style;
			}

			// With a current track, that track's minimap art and best time are used; without a
			// profile or track, track 1 art is used and the record stays "--:--:--".
			if (PlayerProfile.profile != null && PlayerProfile.profile.currTrack != null)
			{
				switch (PlayerProfile.profile.currTrack.track)
				{
				case TRACK.TRACK_1:
					if (trackStyles[0] != null)
					{
						controls[MINI_MAP].style = trackStyles[0];
					}
					break;
				case TRACK.TRACK_2:
					if (trackStyles[1] != null)
					{
						controls[MINI_MAP].style = trackStyles[1];
					}
					break;
				case TRACK.TRACK_3:
					if (trackStyles[2] != null)
					{
						controls[MINI_MAP].style = trackStyles[2];
					}
					break;
				}

				// The best time is shown only when it lies strictly between 0 and MAX_GAME_TIME.
				// Example: 125.5 gives m = 2 and s = 5.5, formatted as 02:05.50.
				float bestTime = PlayerProfile.profile.currTrack.GetBestTime();
				if (bestTime > 0.0f && bestTime < ApplicationManager.MAX_GAME_TIME)
				{ 
					float s = bestTime % 60;
					float m = (int)(bestTime / 60);

					recordTimeStr = m.ToString("00") + ":" + s.ToString("00.00");
				}
			}
			else
			{
				if (trackStyles[0] != null)
				{
					controls[MINI_MAP].style = trackStyles[0];
				}
			}
		}

		// Requires a scene object named ParticleManager; otherwise Find returns null and the
		// GetComponent call throws.
		particleMgr = GameObject.Find("ParticleManager").GetComponent<ParticleManager>();
	}

	void OnGUI_RaceSetup ()
	{
		// no drawing
	}

	void OnGUI_WaitingForStart ()
	{
		if (blackTexture != null)
		{
			// Each OnGUI call subtracts deltaTime times fadeInMultiplier. OnGUI can run several
			// times a frame, once per GUI event, so the fade can run faster than 0.1 per second.
			// The state completes once alpha reaches fadeCutOff, which is 0.5 by default.
			alphaFadeValue = alphaFadeValue - Mathf.Clamp01(Time.deltaTime * fadeInMultiplier);

			GUI.color = new Color(0.0f, 0.0f, 0.0f, alphaFadeValue);

			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), blackTexture);
			stateDisplayDone = alphaFadeValue <= fadeCutOff;
		}
		 else
		{
			// Without a fade texture the state finishes immediately.
			stateDisplayDone = true;
		}
	}

	void OnGUI_RaceStarting ()
	{
		if (pauseRaceStart)
			return;

		//count down to zero and display it in the center
		if (stateJustchanged)
		{
			// On entering the state, stamp the time and reset the centred startingText control to
			// the current count.
			stateStartTime = Time.time;

			startingText.rectRatio.x = startingText.rectRatio.y = 50.0f;
			startingText.OnReset(startingCount.ToString());

			stateJustchanged = false;
		}

		MessageProperties msgProp = new MessageProperties();

		// the time beetween each number
		if (stateStartTime + eachNumberDuration < Time.time)
		{
			// Once per eachNumberDuration the count drops and the new value goes to the text
			// display. Starting at 4, it shows 3, 2, 1 and then the GO string at 0, and the state
			// is done once the count is below 1.
			--startingCount;

			msgProp.msg = startingCount.ToString();
			if (startingCount == 0)
			{
				TextList.GetString(AppStrings.MSG_GO, ref msgProp.msg);
			}

			msgProp.endFntSize = 100;
			msgProp.displayTime = 3.0f;

			// If the application manager or its text display is missing, the countdown still
			// advances but nothing is shown.
			if (ApplicationManager.appMng != null && ApplicationManager.appMng.textDisplay != null)
			{
				ApplicationManager.appMng.textDisplay.displayMessage(msgProp);
			}

			stateDisplayDone = startingCount < 1;
			stateStartTime = Time.time;
		}
	}

	public void DisplayEffect(GameObject obj)
	{
		if (obj != null)
		{
			// Clones the prefab and parents it to the main camera 5 units along local forward, so
			// the effect follows the view.
			GameObject clone = (GameObject)GameObject.Instantiate(obj);
			if (clone != null)
			{
				clone.transform.parent = Camera.mainCamera.transform;
				clone.transform.localPosition = Vector3.forward * 5.0f;
			}
		}
	}

	void OnGUI_RaceStarted ()
	{
		// after delay move to next state
		if (stateStartTime + eachNumberDuration < Time.time)
		{
			// Completes the state one eachNumberDuration after the last countdown tick, provided
			// the count has reached zero.
			stateDisplayDone = startingCount < 1;
		}
	}

	void OnGUI_RaceRunning ()
	{
		// Initialize runs on every call here, re-running OnReset on the controls and re-reading
		// the minimap rect into the fields Update uses to place markers.
		Initialize();

		backGround.SetRatio (string.Empty, 50.0f, 50.0f, 100.0f, 100.0f);

		GUI.Box (controls[FRIEND_ASSIST_LABLE].rect, string.Empty, controls[FRIEND_ASSIST_LABLE].style);//background
		GUI.Box (controls[BOX_RACE_POS].rect, string.Empty, controls[BOX_RACE_POS].style);
		GUI.Box (controls[FRIEND_ASSIST_IMAGE].rect, string.Empty, controls[FRIEND_ASSIST_IMAGE].style);

		#region BOTTOM_LEFT
		GUI.Box (controls[BOX_LAP].rect, string.Empty, controls[BOX_LAP].style);
		GUI.Box (controls[LABLE_LAP].rect, string.Empty, controls[LABLE_LAP].style);
		#endregion BOTTOM_LEFT

		GUI.Box (controls[GEM_IMAGE].rect, string.Empty, controls[GEM_IMAGE].style);
		// The gem count and both times are drawn twice: first, then again 2 pixels up and to the
		// left with a second style layered over it. The GEMS_COUNT and LABLE_TIME_RECORD styles
		// swap roles between the gem count and the time labels.
		GUI.Label (controls[GEMS_COUNT].rect, Gems.ToString(), controls[GEMS_COUNT].style);
		controls[GEMS_COUNT].rect.x -= 2;
		controls[GEMS_COUNT].rect.y -= 2;
		GUI.Label (controls[GEMS_COUNT].rect, Gems.ToString(), controls[LABLE_TIME_RECORD].style);

		GUI.Label (controls[LABLE_TIME_RECORD].rect, recordTimeStr, controls[GEMS_COUNT].style);
		controls[LABLE_TIME_RECORD].rect.x -= 2;
		controls[LABLE_TIME_RECORD].rect.y -= 2;
		GUI.Label (controls[LABLE_TIME_RECORD].rect, recordTimeStr, controls[LABLE_TIME_RECORD].style);

		GUI.Label (controls[LABLE_TIME_CURRENT].rect, currentTimeStr, controls[GEMS_COUNT].style);
		controls[LABLE_TIME_CURRENT].rect.x -= 2;
		controls[LABLE_TIME_CURRENT].rect.y -= 2;
		GUI.Label (controls[LABLE_TIME_CURRENT].rect, currentTimeStr, controls[LABLE_TIME_CURRENT].style);
		
		pivot.Set(controls[MINI_MAP].rect.x + controls[MINI_MAP].rect.width*0.5f, 
			      controls[MINI_MAP].rect.y + controls[MINI_MAP].rect.height*0.5f);
		
		if (angle != 0.0f)
		{
			// Rotates the GUI matrix so the map and all markers turn together; the matching -angle
			// call below restores the matrix before the warning and brightness overlay are drawn.
			GUIUtility.RotateAroundPivot(angle, pivot);
		}

		// Draws only the mapCropRect window of the track texture, stretched over the minimap rect
		// with alpha blending.
		GUI.DrawTextureWithTexCoords(controls[MINI_MAP].rect, controls[MINI_MAP].style.normal.background, mapCropRect, true);

		ControlBase avatarImg = null;
		// Markers that Update disabled because they lie outside the window are skipped, and the
		// avatar's marker is held back.
		for (int i = MINI_MAP_PLAYER0; i <= MINI_MAP_PLAYER4; ++i)
		{
			if (controls[i].enable)
			{
				if (i == avatarIndex)
				{
					avatarImg = controls[i];
				}
				else
				{
					GUI.DrawTexture(controls[i].rect, controls[i].style.normal.background, ScaleMode.ScaleToFit, true);
				}
			}
		}

		// always draw avatar on top
		if (avatarImg != null)
		{
			GUI.DrawTexture(avatarImg.rect, avatarImg.style.normal.background, ScaleMode.ScaleToFit, true);
		}

		if (angle != 0.0f)
		{
			GUIUtility.RotateAroundPivot(-angle, pivot);
		}

		// displaying wrong direction
		if (isInWrongDirection && wrongDirStartTime + 0.5f < Time.time)
		{
			// The warning appears only once the wrong-direction flag has been on for more than
			// half a second, and it vanishes as soon as the flag clears.
			controls[LABLE_WRONG_DIR].DisplayLableStyle();
		}
	}
	
	void OnGUI_FinishLineReached ()
	{
		// in update we do all calculations
	}
	
	void OnGUI_RestartRace ()
	{
		// none
	}

	public void OnStateChanged(RACE_STATES newState)
	{
		// Records the entry time and clears stateDisplayDone, so the new state's handler starts
		// fresh and OnDisplayProcessDone reports false until that handler finishes.
		stateStartTime = Time.time;
		stateJustchanged = true;
		stateDisplayDone = false;
		currState = newState;
	}

	public bool OnDisplayProcessDone()
	{
		// States whose handler never sets the flag, such as setup and running, keep reporting
		// false until the next state change.
		return stateDisplayDone;
	}

	void OnGUI()
	{
		// Nothing is drawn while hidden through HideGUI or when Start found no RaceManager.
		if (!showGUI || rm == null)
			return;

		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}

		if (defaultFont != null)
		{
			GUI.skin.font = defaultFont;
		}

		// Dispatch on the state last passed to OnStateChanged; RACE_RESTART draws nothing.
		switch (currState)
		{
		case RACE_STATES.RACE_SETUP:
			OnGUI_RaceSetup();
			break;
		case RACE_STATES.WAITING_FOR_START:
			OnGUI_WaitingForStart();
			break;
		case RACE_STATES.RACE_STARTING:
			OnGUI_RaceStarting();
			break;
		case RACE_STATES.RACE_STARTED:
			OnGUI_RaceStarted();
			break;
		case RACE_STATES.RACE_RUNNING:
			OnGUI_RaceRunning();
			break;
		case RACE_STATES.FINISH_LINE_REACHED:
			OnGUI_FinishLineReached();
			break;
		case RACE_STATES.RACE_RESTART:
			break;
		}

		// darken the screen by the brightness setting
		if (ApplicationManager.appMng != null && ApplicationManager.appMng.blackTexture != null)
		{
			// Brightness overlay drawn on top of everything with alpha 1 - brightness, so
			// brightness 0.8 gives a 20% black layer and 1 gives none.
			GUI.color = new Color(0.0f, 0.0f, 0.0f, 1.0f - ApplicationManager.appMng.brightness);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), ApplicationManager.appMng.blackTexture);
		}
	}

	void Update()
	{
		// Any change in Gems restarts a loopDuration-second gem animation.
		if (lastGems != Gems)
		{
			lastGems = Gems;
			loopStartTime = Time.time;
			indexStartTime = Time.time;
		}

		if (loopStartTime + loopDuration > Time.time)
		{
			// animate gems
			if (ApplicationManager.appMng != null)
			{
				if (ApplicationManager.appMng.dimondFrames.Length > 0)
				{
					// The frame index advances ten frames per second of accumulated time and wraps
					// by the frame count; for example, indexStartTime 12.34 gives 123, which is
					// index 3 with 8 frames.
					int textureIndex = (int)(indexStartTime * 10.0f);
					textureIndex %= ApplicationManager.appMng.dimondFrames.Length;

					// GUIStyle is a reference type, so this changes the crystal_img skin style
					// that Start assigned here and to pickUpsStyles[0].
					controls[GEM_IMAGE].style.normal.background = ApplicationManager.appMng.dimondFrames[textureIndex];
					indexStartTime += Time.deltaTime;
				}
			}
		}

		// avatar is assigned in the marker loop below, so this block uses the racer found on the
		// previous frame and is skipped on the first frame.
		if (avatar != null)
		{
			 // Past the last lap Update returns here, which also stops marker updates for every
			 // racer.
			 if (avatar.lapNumber > DinoConstants.MAX_LAPS)
				return;
			
			Gems = avatar.CrystalsCollected;


			int racePos = avatar.GetRacePosition();
			if (lastRacePos != racePos && racePos >= 0 && racePos < 6)
			{
				// A new position is applied only after racePosChangeDelay seconds have passed
				// since the last change; until then it is retried each frame.
				if (racePosChangeTime + racePosChangeDelay < Time.time)
				{
					controls[BOX_RACE_POS].style = racePosStyles[racePos];
					lastRacePos = racePos;
					racePosChangeTime = Time.time;
				}
			}
			currFriend = avatar.FriendAssist;
			// The pickup value indexes pickUpsStyles directly. A change is applied only when a
			// style exists for it; otherwise lastFriend stays as it was and the change is retried
			// next frame.
			if (currFriend != lastFriend && pickUpsStyles[(int)currFriend] != null)
			{
				if (currFriend == PICKUPS.NONE)
				{
					if (pickUpsStyles[(int)PICKUPS.NONE] != null)
					{
						controls[FRIEND_ASSIST_IMAGE].style = pickUpsStyles[(int)PICKUPS.NONE];
					}
				}
				else
				{
					controls[FRIEND_ASSIST_IMAGE].style = pickUpsStyles[(int)currFriend];
				}
				lastFriend = currFriend;
			}
			
			// Lap art exists only for laps 1 to 3; any other lap number keeps the last style.
			if (avatar.lapNumber > 0 && avatar.lapNumber < 4)
			{
				switch (avatar.lapNumber)
				{
				case 1:
					controls[LABLE_LAP].style = lapNOStyles[avatar.lapNumber - 1];
					break;
				case 2:
					controls[LABLE_LAP].style = lapNOStyles[avatar.lapNumber - 1];
					break;
				case 3:
					controls[LABLE_LAP].style = lapNOStyles[avatar.lapNumber - 1];
					break;
				}
			}

			// For example, lapString "Lap", lap 2 and totalLaps 3 give "Lap : 2 / 3".
			controls[LABLE_LAP].text = lapString + " : " + avatar.lapNumber + " / " + totalLaps;

			// Elapsed time is past laps plus the current lap, formatted as
			// minutes:seconds.hundredths the same way as the record time.
			float timeCurrent = avatar.totalTime + avatar.m_LapTime;
			float s = timeCurrent % 60;
			float m = (int)(timeCurrent / 60);

			currentTimeStr = m.ToString("00") + ":" + s.ToString("00.00");

			controls[GEMS_COUNT].text = avatar.CrystalsCollected.ToString();

			//calculate mapCrop position
			imgCropX = avatar.transform.position.x / terrainWidth - imgCrop * 0.5f;
			// The window is centred on the avatar and then clamped into 0..1-imgCrop. Example: x
			// 400 on an 800 terrain with imgCrop 0.2 gives 0.5 - 0.1 = 0.4, a window of 0.4 to
			// 0.6; x 20 gives -0.075, which is clamped to 0.
			if (imgCropX + imgCrop > 1.0f) imgCropX = 1.0f - imgCrop;
			if (imgCropX < 0.0f) imgCropX = 0.0f;

			imgCropY = avatar.transform.position.z / terrainHeight - imgCrop * 0.5f;
			if (imgCropY + imgCrop > 1.0f) imgCropY = 1.0f - imgCrop;
			if (imgCropY < 0.0f) imgCropY = 0.0f;

			mapCropRect.Set(imgCropX, imgCropY, imgCrop, imgCrop);

			// The same window in world units; for the example above the left edge is 800 × 0.4 =
			// 320 and the width is 160.
			mapActiveRect.Set(terrainWidth * imgCropX, terrainHeight * imgCropY, terrainWidth * imgCrop, terrainHeight * imgCrop);


			angle = 0.0f;
			
			// rotate the map only when it is cropped and rotation is enabled
			if (imgCrop < 1.0f && rotateMap)
			{
				// Counter-rotates the map by the avatar's yaw.
				angle = -avatar.transform.eulerAngles.y;
			}

			isInWrongDirection = avatar.isInWrongDirection;
			// Only the off-to-on edge restarts the 0.5 s warning delay.
			if (lastWrongDirection != isInWrongDirection)
			{
				if (isInWrongDirection == true)
				{
					wrongDirStartTime = Time.time;
				}

				lastWrongDirection = isInWrongDirection;
			}
		}

		// Marker slots are assigned in sortedPlayers order starting at MINI_MAP_PLAYER0, and the
		// avatar's slot is remembered so it can be drawn on top.
		int gameObjCount = MINI_MAP_PLAYER0;

		foreach (Controller ply in Controller.sortedPlayers)
		{
			if (ply.isAvatar == true)
			{
				avatar = ply;

				avatarIndex = gameObjCount;
			}

			// normalize plyer pos
			float plyX = ply.transform.position.x / terrainWidth;
			float plyY = ply.transform.position.z / terrainHeight;

			// The bounds are strict, so racers on or beyond the window edge have their marker
			// disabled.
			if (plyX > imgCropX && plyX < imgCropX + imgCrop && plyY > imgCropY && plyY < imgCropY + imgCrop)
			{
				// Rescale into 0..1 inside the window, then into pixels. Y is flipped because
				// world Z grows up the map while GUI Y grows down: plyY 0.25 with mapHeight 200
				// lands 150 pixels below mapY, before half the icon height is subtracted.
				plyX = (ply.transform.position.x - mapActiveRect.x) / mapActiveRect.width;
				plyY = (ply.transform.position.z - mapActiveRect.y) / mapActiveRect.height;

				controls[gameObjCount].rect.x = mapX + mapWidth * plyX - plyImgWidth * 0.5f;
				controls[gameObjCount].rect.y = mapY + (mapHeight - mapHeight * plyY) - plyImgHeight * 0.5f;

				controls[gameObjCount].enable = true;
			}
			else
			{
				controls[gameObjCount].enable = false;
			}

			// update mini map img
			bool isHuman = false;
			int minimapTypeIndex = -1;

			// GetHudType fills isHuman and an enum index; -1 leaves the slot's style unchanged.
			ply.GetHudType(ref isHuman, ref minimapTypeIndex);

			if (minimapTypeIndex > -1)
			{
				if (isHuman == true)
				{
					// Human racers index CHARACTERS and the others index DINOS; values without a
					// case keep the slot's previous style.
					CHARACTERS character = (CHARACTERS)minimapTypeIndex;
					switch (character)
					{
					case CHARACTERS.MAX:
						controls[gameObjCount].style = MAX_CrcStyle;
						break;
					case CHARACTERS.LEENA:
						controls[gameObjCount].style = LEENA_CrcStyle;
						break;
					case CHARACTERS.SHADOW_MASTER:
						controls[gameObjCount].style = SHADOW_MASTER_CrcStyle;
						break;
					case CHARACTERS.QUEEN_FELINA:
						controls[gameObjCount].style = QUEEN_FELEENA_CrcStyle;
						break;
					}
				}
				else
				{
					DINOS dino = (DINOS)minimapTypeIndex;
					switch (dino)
					{
					case DINOS.GALLIMIMUS:
						controls[gameObjCount].style = GALLIMIMUS_CrcStyle;
						break;
					case DINOS.STEGOSAURUS:
						controls[gameObjCount].style = STEGOSAURUS_CrcStyle;
						break;
					case DINOS.VELECIRAPTOR:
						controls[gameObjCount].style = VICO_CrcStyle;
						break;
					case DINOS.BABY_TREX:
						controls[gameObjCount].style = BABY_TREX_CrcStyle;
						break;
					case DINOS.TRICERATOPS:
						controls[gameObjCount].style = TRICERATOPS_CrcStyle;
						break;
					}
				}
			}

			++gameObjCount;

			// Stops after the fifth slot even if more racers exist.
			if (gameObjCount > MINI_MAP_PLAYER4)
				break;
		}

		// turn off ones that are not on in minimap
		for (;gameObjCount <= MINI_MAP_PLAYER4; ++gameObjCount)
		{
			// Hides the slots left over when there are fewer than five racers.
			controls[gameObjCount].enable = false;
		}

		ControlBase.UpdateSelectedControl();
	}

	public void HideGUI (bool hide)
	{
		// Hiding only gates OnGUI; Update keeps running.
		showGUI = !hide;
	}
}
