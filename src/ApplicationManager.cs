/*
 * Persistent singleton MonoBehaviour that starts up the game's data libraries, runs a small
 * application state machine and passes Update and OnGUI on to the game and achievement managers.
 * Awake stores the instance in the static appMng, keeps its GameObject alive across scene loads
 * and initializes the dino, character, profile, game and achievement singletons. Start then picks
 * the menu background style, can rebuild the help-screen objects, and fetches sibling components.
 * Each frame, Update advances the state machine, ticks the help screens whose isActive is set,
 * polls the profile server update and tracks level streaming progress. Any code can call the
 * static AnalyticEventCalled to turn an EVENT_ID into a four-string analytics call through the
 * DinopenInterfacer component.
 */
using UnityEngine;
using System;

/// <summary>
/// ExecuteInEditMode makes Unity run this component's lifecycle callbacks, such as Awake, Update
/// and OnGUI, in the editor outside play mode as well, so the initialization below happens there
/// too.
/// </summary>
[ExecuteInEditMode]
public class ApplicationManager : MonoBehaviour
{
	public static float MAX_GAME_TIME = 1000000.0f;
	private GAME_MODE currGameMode;
    private APPLICATION_STATE currentState;
    public bool testGameStatus = false;
	public GameObject testGameStatusObject = null;

    /// <summary>
    /// Returns a new clone of testGameStatusObject only when the testGameStatus switch is on and a
    /// prefab is assigned, and null otherwise, so callers must null-check the result; the clone is
    /// a new scene object that the caller owns.
    /// </summary>
    public GameObject CreateTestGameStatusObject()
    {
        GameObject obj = null;
		if (testGameStatus && testGameStatusObject != null)
        {
			obj = (GameObject)Instantiate(testGameStatusObject);
        }
        return obj;
    }

    /// <summary>
    /// Start overwrites this with the gMainSkin custom style named MainMenuBG if one exists;
    /// otherwise it stays a blank default style.
    /// </summary>
    public GUIStyle backGroundStyle = new GUIStyle();
    public GUISkin gMainSkin;
    public GUISkin gMainSkinFeb;
    public TrackInfo[] trackInfo;
    public Texture2D blackTexture;
    public DinoLibrary dinoLib = new DinoLibrary();
    public CharacterLibrary characterLib = new CharacterLibrary();
    public int CrystalPerGame = 100;
    private ControlBase helpStr = new ControlBase();

    /// <summary>
    /// When true, Start replaces the inspector-serialized help screens from regOnLaunch through
    /// lvlCmpl2 with freshly constructed default instances.
    /// </summary>
    public bool updateHelpScreens;
    public RegistrationOnLaunchState regOnLaunch;
    public GAME_OBJECTIVE_1 gmObj1;
    public GAME_OBJECTIVE_2 gmObj2;
    public GAME_OBJECTIVE_3 gmObj3;
    public ControlsUseState contUse;
    public RegistrationHelpState regHelp;
    public RaceResultState raceResult;
    public AchievementCompleted achieCmpl;
    public GameObjectiveCompleted gmObjCmpl;
    public HelpScreenBase hlpScn;
    public RaceAgain raceAgain;
    public LevelCompletedState lvlCmpl;
    public LevelCompletedState2 lvlCmpl2;
    public LevelCompletedState2 lvlCmpl3;
    public Texture2D[] dimondFrames;
    public DinopenInterfacer dinoPenInterface;
    public TextDisplay textDisplay;
    /// <summary>
    /// These flags are set from outside this class: LAUNCH waits for flagOnLaunchDisplayDone,
    /// MAIN_MENU waits for displayMainMenuDone, and mainMenuForFirst allows one load of MainMenu_02
    /// each time the menu state is entered.
    /// </summary>
    public bool flagOnLaunchDisplayDone;
    public bool displayMainMenuDone;
    public bool mainMenuForFirst = true;

    void Awake()
    {
        // Storing the singleton in Awake, before any Start runs, lets other objects reach appMng
        // from their own Start.
        appMng = this;
        DontDestroyOnLoad(transform.gameObject);
        // Clears every PlayerPrefs key on each launch, so nothing stored through PlayerPrefs
        // survives from one run to the next.
        PlayerPrefs.DeleteAll();

        // The dino and character libraries and the profile are set up before GameManager.gm and
        // AchievementManager.am get their Awake, so those singletons wake with the libraries
        // already loaded.
        dinoLib.Initialize();
        characterLib.Initialize();
        PlayerProfile.profile.Initialize();
        PlayerProfile.profile.Initialize();
        GameManager.gm.Awake();
        AchievementManager.am.Awake();
    }
    void Start()
    {
        helpStr.SetRatio("Help String", 95, 98, 20, 10);
        appMng = this;
        GameManager.gm.Start();
        if (gMainSkin != null)
        {
            // Scans every custom style of the skin; if several are named MainMenuBG, the last one
            // wins.
            foreach (GUIStyle style in gMainSkin.customStyles)
                if (style.name == "MainMenuBG")
                    backGroundStyle = style;
        }

        if (this.updateHelpScreens == true)
        {
            this.regOnLaunch = new RegistrationOnLaunchState();
            this.gmObj1 = new GAME_OBJECTIVE_1();
            this.gmObj2 = new GAME_OBJECTIVE_2();
            this.gmObj3 = new GAME_OBJECTIVE_3();
            this.contUse = new ControlsUseState();
            this.regHelp = new RegistrationHelpState();
            this.raceResult = new RaceResultState();
            this.achieCmpl = new AchievementCompleted();
            this.gmObjCmpl = new GameObjectiveCompleted();
            this.hlpScn = new HelpScreenBase();
            this.raceAgain = new RaceAgain();
            this.lvlCmpl = new LevelCompletedState();
            this.lvlCmpl2 = new LevelCompletedState2();
        }
        // Both components must sit on this same GameObject. A missing DinopenInterfacer only logs
        // an error, and after that AnalyticEventCalled quietly sends nothing.
        dinoPenInterface = GetComponent<DinopenInterfacer>();
        if (dinoPenInterface == null) Debug.LogError("dinopeninterface is null");
        textDisplay = GetComponent<TextDisplay>();
        if (textDisplay == null) Debug.LogError("textDisplay is null");
        
    }
    /// <summary>
    /// Re-enters the menu state. Resetting mainMenuForFirst makes the next state update load
    /// MainMenu_02 again, and setting timeScale to 1 restores normal game time if it had been
    /// paused or scaled.
    /// </summary>
    public void ShowMainMenu()
    {
        currentState = APPLICATION_STATE.MAIN_MENU;
        mainMenuForFirst = true;
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Update calls this once per frame. LAUNCH moves to MAIN_MENU once flagOnLaunchDisplayDone is
    /// set. MAIN_MENU loads MainMenu_02, then waits for displayMainMenuDone before switching to
    /// GAME_RUNNING. GAME_RUNNING ticks the game and achievement managers, and END_APPLICATION does
    /// nothing.
    /// </summary>
    void UpdateApplicationState()
    {
        switch (currentState)
        {
            case APPLICATION_STATE.LAUNCH:
                if (flagOnLaunchDisplayDone)
                {
                    currentState = APPLICATION_STATE.MAIN_MENU;
                }
                break;
            case APPLICATION_STATE.MAIN_MENU:
                if (mainMenuForFirst == true)
                {
                    // The load is retried every frame until the scene has finished streaming.
                    // mainMenuForFirst is cleared only after LoadLevel is issued, so the scene
                    // loads once per menu entry.
                    if (Application.CanStreamedLevelBeLoaded("MainMenu_02"))
                    {
                        Application.LoadLevel("MainMenu_02");
                        mainMenuForFirst = false;
                    }
                }
                else if (displayMainMenuDone)
                {

                    currentState = APPLICATION_STATE.GAME_RUNNING;
                    // Resetting both flags means a later return to MAIN_MENU starts with a fresh
                    // scene load and a fresh wait for displayMainMenuDone.
                    displayMainMenuDone = false;
                    mainMenuForFirst = true;
                }
                break;

            case APPLICATION_STATE.GAME_RUNNING:
                GameManager.gm.Update();
                AchievementManager.am.Update();
                break;
            case APPLICATION_STATE.END_APPLICATION:
                break;
        }
    }
    /// <summary>
    /// The state machine runs first, then each help screen with isActive set ticks in this fixed
    /// order. The profile server poll and the streaming check run every frame, whatever the state.
    /// </summary>
    void Update()
    {
        UpdateApplicationState();
        if (this.regOnLaunch.isActive)
            this.regOnLaunch.Update();
        if (this.gmObj1.isActive)
            this.gmObj1.Update();
        if (this.gmObj2.isActive)
            this.gmObj2.Update();
        if (this.gmObj3.isActive)
            this.gmObj3.Update();
        if (this.contUse.isActive)
            this.contUse.Update();
        if (this.regHelp.isActive)
            this.regHelp.Update();
        if (this.raceResult.isActive)
            this.raceResult.Update();
        if (this.achieCmpl.isActive)
            this.achieCmpl.Update();
        if (this.gmObjCmpl.isActive)
            this.gmObjCmpl.Update();
        if (this.hlpScn.isActive)
            this.hlpScn.Update();
        if (this.raceAgain.isActive)
            this.raceAgain.Update();
        if (this.lvlCmpl.isActive)
            this.lvlCmpl.Update();
        if (this.lvlCmpl2.isActive)
            this.lvlCmpl2.Update();
        if (this.lvlCmpl3.isActive)
            this.lvlCmpl3.Update();
        PlayerProfile.profile.UpdateFromServer();
        CheckStreemingProgress();
    }
    public void DisplayHelpString()
    {
    }

    /// <summary>
    /// Scenes are checked strictly in this order, and progress is reported for the first one that
    /// can't be loaded yet.
    /// </summary>
    private string[] levels = { "MainMenu_02", "track_01", "track_02", "track_03" };
    private int currIndex = 0;

    public string displayString = "loading level MainMenu";
    /// <summary>
    /// currIndex advances by at most one scene per call. For example, if track_01 reports stream
    /// progress 0.42, displayString becomes "Streaming track_01  42", with two spaces and the
    /// percentage from float ToString. Once all four scenes can be loaded, the message switches to
    /// the completed text and stays there.
    /// </summary>
    public void CheckStreemingProgress()
    {
        if (currIndex < levels.Length)
        {
            if (Application.CanStreamedLevelBeLoaded(levels[currIndex]))
            {
                currIndex++;
            }
            else
            {
                percentageLoaded = Application.GetStreamProgressForLevel(levels[currIndex]) * 100.0f;
                displayString = "Streaming " + levels[currIndex] + "  " + percentageLoaded.ToString();
            }
        }
        else
        {
            displayString = "Streaming Completed....";
        }
    }

    private float percentageLoaded = 0.0f;

    /// <summary>
    /// ToggleFullScreen and SetFullScreen always reapply 800x600, so switching screen mode also
    /// resets the resolution.
    /// </summary>
    private int screenWidth = 800;
    private int screenHeight = 600;
    private Rect windowRect = new Rect(300, 300, 200, 150);

	/// <summary>
	/// Category, action and label strings passed to dinoPenInterface.AnalyticEventCalled. TASK_STA
	/// and TASK_COMP fill the fourth argument for start and complete pairs, and EMPTY_STR fills it
	/// for single events.
	/// </summary>
	public const string CUSTOM = "Custom";
	public const string OTHER = "Other";
    
	public const string G_LB_CLK = "Game Leaderboard Click";
	public const string G_ACHI_CLK = "Game Achievements Click";
	public const string G_SHAR_CLK = "Game Share";
	public const string G_CHAR_SEL = "Game Character Selected";
	public const string G_DINO_SEL = "Game Dino Selected";
	public const string G_LVL_SEL = "Game Level Selected";
	public const string G_LVL_LOAD = "Game Level Load";
	public const string G_FRN_ASS_SEL = "Game Friend Assist Selected";
	public const string G_LVL_RPLY = "Game Level Replays";
	public const string G_LVL_PLY = "Game Levels Played";

	public const string DIN_CHRG = "Dino Charge";
	public const string DIN_CHRG_PP = "Dino Charge - VelriNor"; 
	public const string DIN_CHRG_LEN = "Dino Charge - Leena"; 
	public const string DIN_CHRG_STG = "Dino Charge - Stegosaurus";   
	public const string DIN_CHRG_BTX = "Dino Charge - BabyTRex"; 
	public const string DIN_CHRG_VEL = "Dino Charge - Velociraptor";   
	public const string DIN_CHRG_GAL = "Dino Charge - Gallimimus";     
	public const string DIN_CHRG_T01 = "Dino Charge - Track 1";     
	public const string DIN_CHRG_T02 = "Dino Charge - Track 2";     
	public const string DIN_CHRG_T03 = "Dino Charge - Track 3";
	public const string DIN_CHRG_NIKO = "Dino Charge - Nikko";     
	public const string DIN_CHRG_TWIC = "Dino Charge - Twitch";     
	public const string DIN_CHRG_SPIK = "Dino Charge - Spike";  

    public const string TASK_STA = "Task Start";     
	public const string TASK_COMP = "Task Complete";     


	public const string EMPTY_STR = "";     

	/// <summary>
	/// Assigned in both Awake and Start. While it is null, AnalyticEventCalled does nothing.
	/// </summary>
	public static ApplicationManager appMng;

    /// <summary>
    /// Every call passes CUSTOM first; the second argument names the kind of event (click,
    /// selection, load, replay or play), and the third names the character, dino or track. For
    /// example, TRACK2_STARTED_LOAD sends (CUSTOM, "Game Level Load", "Dino Charge - Track 2",
    /// "Task Start"), and TRACK2_LOADED sends the same with "Task Complete". NONE, and any id
    /// without a case, sends nothing.
    /// </summary>
    public static void AnalyticEventCalled(EVENT_ID id)
    {
		if(appMng != null)
		{
	        if (appMng.dinoPenInterface != null)
	        {
	            switch (id)
	            {
					case EVENT_ID.NONE:break;

					 case EVENT_ID.LEADERBOARD_CLICK:
		                 appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LB_CLK, DIN_CHRG, EMPTY_STR);
		                 break;

					case EVENT_ID.ACHIVEMENTS_CLICK:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_ACHI_CLK, DIN_CHRG, EMPTY_STR);
					break;

					case EVENT_ID.FB_ICON_CLICK:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_SHAR_CLK, DIN_CHRG, EMPTY_STR);
					break;

					case EVENT_ID.VELRINOR_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_CHAR_SEL, DIN_CHRG_PP, EMPTY_STR);
					break;

					case EVENT_ID.LEENA_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_CHAR_SEL, DIN_CHRG_LEN, EMPTY_STR);
					break;

					case EVENT_ID.STEGOSAURUS_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_DINO_SEL, DIN_CHRG_STG, EMPTY_STR);
					break;

					case EVENT_ID.BABYTREX_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_DINO_SEL, DIN_CHRG_BTX, EMPTY_STR);
					break;

					case EVENT_ID.VELOCIRAPTOR_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_DINO_SEL, DIN_CHRG_VEL, EMPTY_STR);
					break;

					case EVENT_ID.GALLIMIMUS_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_DINO_SEL, DIN_CHRG_GAL, EMPTY_STR);
					break;

					case EVENT_ID.TRACK1_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_SEL, DIN_CHRG_T01, EMPTY_STR);
					break;

					case EVENT_ID.TRACK2_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_SEL, DIN_CHRG_T02, EMPTY_STR);
					break;

					case EVENT_ID.TRACK3_SELECT:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_SEL, DIN_CHRG_T03, EMPTY_STR);
					break;
						
					case EVENT_ID.TRACK1_STARTED_LOAD:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_LOAD, DIN_CHRG_T01, TASK_STA);
					break;

					case EVENT_ID.TRACK1_LOADED:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_LOAD, DIN_CHRG_T01, TASK_COMP);
					break;
					
					case EVENT_ID.TRACK2_STARTED_LOAD:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_LOAD, DIN_CHRG_T02, TASK_STA);
					break;

					case EVENT_ID.TRACK2_LOADED:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_LOAD, DIN_CHRG_T02, TASK_COMP);
					break;
					
					case EVENT_ID.TRACK3_STARTED_LOAD:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_LOAD, DIN_CHRG_T03, TASK_STA);
					break;

					case EVENT_ID.TRACK3_LOADED:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_LOAD, DIN_CHRG_T03, TASK_COMP);
					break;

					case EVENT_ID.NIKKO_PICKED:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_FRN_ASS_SEL, DIN_CHRG_NIKO, EMPTY_STR);
					break;

					case EVENT_ID.TWITCH_PICKED:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_FRN_ASS_SEL, DIN_CHRG_TWIC, EMPTY_STR);
					break;

					case EVENT_ID.SPIKE_PICKED:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_FRN_ASS_SEL, DIN_CHRG_SPIK, EMPTY_STR);
					break;

					case EVENT_ID.REPLAY_TRACK1_CLICK:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_RPLY, DIN_CHRG_T01, EMPTY_STR);
					break;

					case EVENT_ID.REPLAY_TRACK2_CLICK:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_RPLY, DIN_CHRG_T02, EMPTY_STR);
					break;

					case EVENT_ID.REPLAY_TRACK3_CLICK:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_RPLY, DIN_CHRG_T03, EMPTY_STR);
					break;
					
					case EVENT_ID.TRACK1_RACE_STARTS:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_PLY, DIN_CHRG_T01, TASK_STA);
					break;

					case EVENT_ID.TRACK1_RACE_ENDS:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_PLY, DIN_CHRG_T01, TASK_COMP);
					break;
					
					case EVENT_ID.TRACK2_RACE_STARTS:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_PLY, DIN_CHRG_T02, TASK_STA);
					break;

					case EVENT_ID.TRACK2_RACE_ENDS:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_PLY, DIN_CHRG_T02, TASK_COMP);
					break;
					
					case EVENT_ID.TRACK3_RACE_STARTS:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_PLY, DIN_CHRG_T03, TASK_STA);
					break;

					case EVENT_ID.TRACK3_RACE_ENDS:
						appMng.dinoPenInterface.AnalyticEventCalled(CUSTOM, G_LVL_PLY, DIN_CHRG_T03, TASK_COMP);
					break;
					
	            }
			}
        }
    }

    private void OnGUI()
    {
        DisplayHelpString();

        // The skin is set on every OnGUI pass so that the manager GUIs drawn below use gMainSkin.
        if (gMainSkin != null)
        {
            GUI.skin = gMainSkin;
        }
        // Only GAME_RUNNING draws anything; in the launch and menu states this component only sets
        // the skin.
        switch (currentState)
        {
            case APPLICATION_STATE.GAME_RUNNING:
                GameManager.gm.OnGUI();
                AchievementManager.am.OnGUI();
                break;
        }
    }

    private void MyWindow(int windowID)
    {
        if (GUILayout.Button("OK"))
        {
        }
    }
    /// <summary>
    /// Flips the current full-screen flag while keeping the fixed screenWidth by screenHeight
    /// resolution.
    /// </summary>
    public void ToggleFullScreen()
    {
        Screen.SetResolution(screenWidth, screenHeight, !Screen.fullScreen);
        Debug.Log("full screen button pressed");
    }

    public void SetFullScreen(bool fullScreen)
    {
        Screen.SetResolution(screenWidth, screenHeight, fullScreen);
        Debug.Log("full screen button pressed");
    }
    // Sound start -->
    public bool soundOn = true;
    public float soundVolume = 1.0f;
    // <--
    // Sound end.
	[HideInInspector]
    public float brightness = 0.9f;
}
