/*
 * Drives the in-race game flow from PlayerProfile.profile.profileState and draws the in-game
 * overlay. Update and OnGUI both call CheckStateChange, which acts once when a new state is
 * entered: it loads the level, sets Time.timeScale and sends analytics. OnUpdateState polls the
 * current state and moves it forward when loading, help screens or end-of-race choices finish, and
 * CheckStateChange picks up each such write on a later call. The pause button and Escape open a
 * Pause component, created when first needed, whose result comes back through jobDoneCallBack.
 * Controls are filled by Reset and styled once in Initialize from the skin.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManager
{
	/// <summary>
	/// Each value indexes the controls array, and its name is passed to OnReset. CONTROLS_COUNT is
	/// the array length.
	/// </summary>
	public enum ControlsEnum
	{
		BACKGROUND,
		BUTTON_PAUSE,
		LABLE_LOADING,
		FULL_SCREEN,
		FULL_SCREEN_MIN,
		CONTROLS_COUNT
	}

	/// <summary>
	/// Single shared instance, created by the static constructor the first time the type is used.
	/// </summary>
	public static GameManager gm;

	/// <summary>
	/// Set when StartGame freezes time for a paused start; CheckStateChange clears it and restores
	/// a time scale of 1.
	/// </summary>
	private bool gamePaused;

	/// <summary>
	/// State seen on the previous CheckStateChange; comparing against it makes each entry action
	/// run once per transition.
	/// </summary>
	private PlayerProfileState lastState;

	public GUISkin gSkin;

	public Texture2D backdrop;

	public bool showGUI = true;

	public bool showGameMenu;

	public bool showHelpScreen = true;

	private bool isInitialized;

	private GUIStyle backGroundStyle = new GUIStyle();

	/// <summary>
	/// Slots start null; Reset and Initialize fill every empty one with a new ControlBase.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];

	/// <summary>
	/// Time.time when GAME_ENDED was entered while time was running; OnUpdateState waits 4 seconds
	/// past it.
	/// </summary>
	public float gameEndedTime;

	private Pause pause;

	/// <summary>
	/// Seconds left before the pause button and Escape key react. Update counts it down by scaled
	/// delta time, so it does not decrease while Time.timeScale is 0.
	/// </summary>
	public float PauseWait;

	static GameManager()
	{
		if (gm == null)
		{
			gm = new GameManager();
		}
	}

	/// <summary>
	/// Setup inside the isInitialized guard runs once. It fills empty slots, takes the skin from
	/// the main menu if present, else from the application manager, and matches skin custom styles
	/// by name to four controls. The OnReset loop is outside the guard and runs on every call,
	/// passing each slot its enum name, e.g. slot 1 gets "BUTTON_PAUSE".
	/// </summary>
	private void Initialize()
	{
		if (!isInitialized)
		{
			for (int i = 0; i < controls.Length; i++)
			{
				if (controls[i] == null)
				{
					controls[i] = new ControlBase();
				}
			}
			if (MainMenuGUI_02.mainMenu != null)
			{
				gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
			}
			else if (ApplicationManager.appMng != null)
			{
				gSkin = ApplicationManager.appMng.gMainSkinFeb;
			}
			if (backdrop != null)
			{
				backGroundStyle.normal.background = backdrop;
			}
			if (gSkin != null)
			{
				// A style name outside the four listed changes nothing; if two styles share a
				// name, the later one wins.
				for (int j = 0; j < gSkin.customStyles.Length; j++)
				{
					GUIStyle style = gSkin.customStyles[j];
					if (style.name == "pause_img")
					{
						controls[(int)ControlsEnum.BUTTON_PAUSE].style = style;
					}
					if (style.name == "LoadingBG")
					{
						controls[(int)ControlsEnum.LABLE_LOADING].style = style;
					}
					if (style.name == "Button_FullScr_Max")
					{
						controls[(int)ControlsEnum.FULL_SCREEN].style = style;
					}
					if (style.name == "Button_FullScr_Min")
					{
						controls[(int)ControlsEnum.FULL_SCREEN_MIN].style = style;
					}
				}
			}
			showGUI = true;
			isInitialized = true;
		}
		for (int k = 0; k < controls.Length; k++)
		{
			controls[k].OnReset(((ControlsEnum)k).ToString());
		}
	}

	/// <summary>
	/// Fills empty slots, then writes fixed rectangles and texts. BACKGROUND takes Screen.width and
	/// Screen.height as they are at the moment of the call.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < controls.Length; i++)
		{
			if (controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = UnityEngine.Screen.width;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = UnityEngine.Screen.height;
		controls[(int)ControlsEnum.BUTTON_PAUSE].rectRatio.x = 96f;
		controls[(int)ControlsEnum.BUTTON_PAUSE].rectRatio.y = 6f;
		controls[(int)ControlsEnum.BUTTON_PAUSE].rectRatio.width = 6f;
		controls[(int)ControlsEnum.BUTTON_PAUSE].rectRatio.height = 8f;
		// Preset before TextList.GetString receives this same field by ref for the PAUSE string
		// lookup.
		controls[(int)ControlsEnum.BUTTON_PAUSE].text = "OP";
		TextList.GetString(AppStrings.PAUSE, ref controls[(int)ControlsEnum.BUTTON_PAUSE].text);
		controls[(int)ControlsEnum.LABLE_LOADING].rectRatio.x = 50f;
		controls[(int)ControlsEnum.LABLE_LOADING].rectRatio.y = 50f;
		controls[(int)ControlsEnum.LABLE_LOADING].rectRatio.width = 100f;
		controls[(int)ControlsEnum.LABLE_LOADING].rectRatio.height = 100f;
		controls[(int)ControlsEnum.LABLE_LOADING].text = "LOADING.......";
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.x = 96.6f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.y = 95.5f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.width = 7.5f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.height = 10f;
		// Same rectangle as FULL_SCREEN; OnGUI draws only one of the two, depending on
		// Screen.fullScreen.
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.x = 96.6f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.y = 95.5f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.width = 7.5f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.height = 10f;
	}

	/// <summary>
	/// Reset must run before Start, which dereferences every slot.
	/// </summary>
	public void Awake()
	{
		Reset();
	}

	public void Start()
	{
		for (int i = 0; i < controls.Length; i++)
		{
			controls[i].enable = true;
		}
	}

	/// <summary>
	/// Prefers the current race's level name and falls back to the track's when there is no race or
	/// its name is empty. Returns an empty string if neither supplies one.
	/// </summary>
	public string GetCurrentLevelName()
	{
		string levelName = string.Empty;
		if (PlayerProfile.profile.currRace != null)
		{
			levelName = PlayerProfile.profile.currRace.levelName;
		}
		if (levelName.Length == 0 && PlayerProfile.profile.currTrack != null)
		{
			levelName = PlayerProfile.profile.currTrack.levelName;
		}
		return levelName;
	}

	/// <summary>
	/// Acts only when profileState differs from lastState, so calling this from both Update and
	/// OnGUI triggers each entry action once.
	/// </summary>
	public void CheckStateChange()
	{
		if (lastState != PlayerProfile.profile.profileState)
		{
			lastState = PlayerProfile.profile.profileState;
			switch (PlayerProfile.profile.profileState)
			{
			case PlayerProfileState.GAME_LOADING:
				// If the level cannot be loaded yet, lastState is set to GAME_BEFORE_LOADING so
				// that the next call sees GAME_LOADING as new again and retries, call after call,
				// until the level is available.
				if (Application.CanStreamedLevelBeLoaded(GetCurrentLevelName()))
				{
					StartGame(GetCurrentLevelName(), true);
				}
				else
				{
					lastState = PlayerProfileState.GAME_BEFORE_LOADING;
				}
				break;
			case PlayerProfileState.GAME_AFTER_LOADING:
				// Undoes the time freeze that StartGame sets for a paused start.
				Time.timeScale = 1f;
				gamePaused = false;
				// currTrack is dereferenced here, so it must be set; tracks other than the three
				// listed send no event.
				switch (PlayerProfile.profile.currTrack.track)
				{
				case TRACK.TRACK_1:
					ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK1_LOADED);
					break;
				case TRACK.TRACK_2:
					ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK2_LOADED);
					break;
				case TRACK.TRACK_3:
					ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK3_LOADED);
					break;
				}
				break;
			case PlayerProfileState.GAME_IN_PROGRESS:
				if (gamePaused)
				{
					Time.timeScale = 1f;
					gamePaused = false;
				}
				switch (PlayerProfile.profile.currTrack.track)
				{
				case TRACK.TRACK_1:
					ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK1_RACE_STARTS);
					break;
				case TRACK.TRACK_2:
					ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK2_RACE_STARTS);
					break;
				case TRACK.TRACK_3:
					ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK3_RACE_STARTS);
					break;
				}
				break;
			case PlayerProfileState.GAME_ENDED:
				if (PlayerHUD.hud != null)
				{
					PlayerHUD.hud.HideGUI(true);
				}
				// With time frozen, the end time is not recorded, and the earlier gameEndedTime is
				// used for the 4-second wait.
				if (Time.timeScale > 0f)
				{
					gameEndedTime = Time.time;
				}
				showHelpScreen = false;
				break;
			case PlayerProfileState.GAME_OBJECTIVE_COMPLETED:
				break;
			}
		}
	}

	/// <summary>
	/// Polls the current state and advances profileState once that state's conditions are met.
	/// </summary>
	public void OnUpdateState()
	{
		switch (PlayerProfile.profile.profileState)
		{
		case PlayerProfileState.GAME_LOADING:
			// Short-circuit order means PauseOnStart(true) is called only after the scene has
			// finished loading and a SetupGame exists; a true result moves on to
			// GAME_AFTER_LOADING.
			if (!Application.isLoadingLevel && SetupGame.setupGame != null && SetupGame.setupGame.PauseOnStart(true))
			{
				PlayerProfile.profile.profileState = PlayerProfileState.GAME_AFTER_LOADING;
			}
			break;
		case PlayerProfileState.GAME_AFTER_LOADING:
			showHelpScreen = true;
			// Once the race has left RACE_STARTING, the help screen is hidden and the state stays
			// where it is.
			if (SetupGame.setupGame != null && SetupGame.setupGame.rm != null && SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_STARTING)
			{
				showHelpScreen = false;
				break;
			}
			// When the help process finishes, the start pause is lifted and the race begins with
			// the game menu shown.
			if (HelpScreeManager.tut.helpProcessDone)
			{
				if (SetupGame.setupGame != null)
				{
					SetupGame.setupGame.PauseOnStart(false);
				}
				showGUI = true;
				showGameMenu = true;
				PlayerProfile.profile.profileState = PlayerProfileState.GAME_IN_PROGRESS;
			}
			break;
		case PlayerProfileState.GAME_IN_PROGRESS:
			break;
		case PlayerProfileState.GAME_ENDED:
			// Waits 4 seconds after the end: a race that ended at Time.time 30 gets no action
			// until Time.time reaches 34.
			if (gameEndedTime + 4f > Time.time)
			{
				break;
			}
			showHelpScreen = true;
			// Goes on only once the help manager has itself reached GAME_ENDED.
			if (HelpScreeManager.tut.currState != PlayerProfileState.GAME_ENDED)
			{
				break;
			}
			if (HelpScreeManager.tut.helpProcessDone)
			{
				// Flags are checked in this order: next level, race again, objective completed,
				// exit. With none set, the race is evaluated and the main menu is shown.
				if (PlayerProfile.profile.playerStatus.playNextLeve)
				{
					PlayerProfile.profile.UpdateObjective();
					PlayerProfile.profile.GetNextLevel();
					PlayerProfile.profile.profileState = PlayerProfileState.GAME_LOADING;
				}
				else if (PlayerProfile.profile.playerStatus.raceAgain)
				{
					PlayerProfile.profile.UpdateObjective();
					PlayerProfile.profile.profileState = PlayerProfileState.GAME_LOADING;
				}
				else if (PlayerProfile.profile.playerStatus.objectiveCompleted)
				{
					// The status is copied to lastPlayerStatus only when a login callback has been
					// recorded.
					if (ApplicationManager.appMng != null && ApplicationManager.appMng.dinoPenInterface != null && ApplicationManager.appMng.dinoPenInterface.bLoginCallBack)
					{
						PlayerProfile.profile.lastPlayerStatus.Copy(PlayerProfile.profile.playerStatus);
					}
					PlayerProfile.profile.UpdateObjective();
					PlayerProfile.profile.profileState = PlayerProfileState.GAME_OBJECTIVE_COMPLETED;
				}
				else if (PlayerProfile.profile.playerStatus.exitRace)
				{
					PlayerProfile.profile.profileState = PlayerProfileState.GAME_BEFORE_LOADING;
					ApplicationManager.appMng.ShowMainMenu();
				}
				else
				{
					PlayerProfile.profile.profileState = PlayerProfileState.GAME_BEFORE_LOADING;
					PlayerProfile.profile.EvaluateCurrentRace();
					ApplicationManager.appMng.ShowMainMenu();
				}
			}
			break;
		case PlayerProfileState.GAME_OBJECTIVE_COMPLETED:
			if (HelpScreeManager.tut.helpProcessDone)
			{
				PlayerProfile.profile.EvaluateCurrentRace();
				ApplicationManager.appMng.ShowMainMenu();
				PlayerProfile.profile.profileState = PlayerProfileState.GAME_BEFORE_LOADING;
			}
			break;
		}
	}

	/// <summary>
	/// Sends a start-load analytics event only when the current track's level is the one being
	/// loaded. It then loads the scene by name and freezes time if asked. Last, it copies
	/// playerStatus into lastPlayerStatus and resets it for the new race.
	/// </summary>
	private void StartGame(string gameName, bool startPaused)
	{
		if (PlayerProfile.profile != null && PlayerProfile.profile.currTrack.levelName == gameName)
		{
			switch (PlayerProfile.profile.currTrack.track)
			{
			case TRACK.TRACK_1:
				ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK1_STARTED_LOAD);
				break;
			case TRACK.TRACK_2:
				ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK2_STARTED_LOAD);
				break;
			case TRACK.TRACK_3:
				ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK3_STARTED_LOAD);
				break;
			}
		}
		Application.LoadLevel(gameName);
		if (startPaused)
		{
			Time.timeScale = 0f;
			gamePaused = true;
		}
		if (PlayerProfile.profile != null)
		{
			PlayerProfile.profile.lastPlayerStatus.Copy(PlayerProfile.profile.playerStatus);
			PlayerProfile.profile.playerStatus.Reset();
		}
	}

	/// <summary>
	/// Entry actions run before polling, so a state written by OnUpdateState gets its entry action
	/// on the next call.
	/// </summary>
	public void Update()
	{
		CheckStateChange();
		OnUpdateState();
		if (PauseWait > 0f)
		{
			PauseWait -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Ignores results from anything but a Pause. BACK or the enum's default value resumes time and
	/// shows the HUD again, and EXIT ends the race through the profile. Any other result only
	/// disables the pause screen, leaving time frozen and showGUI false.
	/// </summary>
	public void jobDoneCallBack(MonoBehaviour obj, GUI_RESULT result)
	{
		if (!(obj is Pause))
		{
			return;
		}
		pause.enabled = false;
		if (result == GUI_RESULT.BACK || result == default(GUI_RESULT))
		{
			showGUI = true;
			Time.timeScale = 1f;
			if (PlayerHUD.hud != null)
			{
				PlayerHUD.hud.HideGUI(false);
			}
		}
		else if (result == GUI_RESULT.EXIT)
		{
			if (PlayerProfile.profile != null)
			{
				PlayerProfile.profile.OnRaceCompleted();
			}
		}
	}

	/// <summary>
	/// The first time, finds or adds a Pause component on the application manager's object and
	/// wires its callback. If no Pause can be had, nothing is frozen.
	/// </summary>
	private void OnPause()
	{
		if (pause == null && ApplicationManager.appMng != null)
		{
			pause = ApplicationManager.appMng.gameObject.GetComponent<Pause>();
			if (pause == null)
			{
				pause = ApplicationManager.appMng.gameObject.AddComponent<Pause>();
			}
			if (pause != null)
			{
				pause.jobDoneDel = jobDoneCallBack;
			}
		}
		if (pause != null)
		{
			pause.OnEnable();
			Time.timeScale = 0f;
			showGUI = false;
			if (PlayerHUD.hud != null)
			{
				PlayerHUD.hud.HideGUI(true);
			}
		}
	}

	/// <summary>
	/// Runs Initialize and CheckStateChange before drawing, so styles and state entry actions are
	/// current.
	/// </summary>
	public void OnGUI()
	{
		Initialize();
		CheckStateChange();
		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}
		if (PlayerProfile.profile.profileState == PlayerProfileState.GAME_LOADING)
		{
			HelpScreeManager.tut.ShowLoadingScreen();
		}
		if (showHelpScreen)
		{
			HelpScreeManager.tut.OnGUI();
		}
		// Pause and full-screen buttons appear only during a race with both GUI flags set; the
		// pause inputs are also held back while PauseWait is positive.
		if (showGUI && showGameMenu && PlayerProfile.profile.profileState == PlayerProfileState.GAME_IN_PROGRESS)
		{
			if (PauseWait <= 0f)
			{
				if (controls[(int)ControlsEnum.BUTTON_PAUSE].DisplayButtonStyle())
				{
					OnPause();
				}
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					OnPause();
				}
			}
			// Windowed mode shows the maximize control and full screen shows the minimize one;
			// both toggle through the application manager.
			if (!Screen.fullScreen)
			{
				if (controls[(int)ControlsEnum.FULL_SCREEN].DisplayButtonStyle() && ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
			else if (controls[(int)ControlsEnum.FULL_SCREEN_MIN].DisplayButtonStyle() && ApplicationManager.appMng != null)
			{
				ApplicationManager.appMng.ToggleFullScreen();
			}
		}
		if (ApplicationManager.appMng != null)
		{
			ApplicationManager.appMng.DisplayHelpString();
		}
	}
}
