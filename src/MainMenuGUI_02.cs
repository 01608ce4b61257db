/*
 * Draws and drives the game's main menu with Unity's immediate-mode GUI. A fixed array of
 * ControlBase entries, indexed by ControlsEnum, holds each widget's layout, style, focus and
 * enable state. Layout starts from hard-coded values in Reset, which an XML resource can override,
 * and Initialize matches styles by name from a GUISkin. Each frame Update moves keyboard focus and
 * refreshes the controls, while OnGUI draws the visible widgets and turns clicks into actions.
 * Most actions open a child screen on the same GameObject and hide the menu; jobDoneCallBack then
 * chains the selection screens until PlayGame flags the game to load.
 */
using UnityEngine;
using System.Xml;
using System.IO;

/// <summary>
/// With this attribute Update and OnGUI also run in the editor, so ticking updateFromXML or
/// updateXML in the inspector can reload or save the layout without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class MainMenuGUI_02 : MonoBehaviour
{
    /// <summary>
    /// Each value is an index into controls and showControls, and its name is the XML element name
    /// used by ReadFromXML and CheckXMLUpdate. Reordering values therefore shifts which entries
    /// OnGUI's button loop (BUTTON_SETTINGS through BUTTON_FB) covers, and renaming them breaks
    /// matching against the layout file.
    /// </summary>
    public enum ControlsEnum
    {
        BACKGROUND,
        BUTTON_SETTINGS,
        BUTTON_EXIT,
        BUTTON_INVITE_FRIEND,
        BUTTON_LEADERBOARD,
        BUTTON_PLAY_GAME,
        BUTTON_SHOP,
        BUTTON_ACHIEVEMENTS,
        BUTTON_FB,
        LABLE_GEMS,
        LABLE_TOKENS,
        IMAGES_STARTS,
        BOX_VIDEO,
        IMAGE_MAX,
        IMAGE_LEENA,
        FULL_SCREEN_MAX,
        FULL_SCREEN_MIN,
        IMAGE_SHADOWMASTER,
        IMAGE_LOGO,

        /// <summary>
        /// Not a control: its value, 19, sizes the controls array.
        /// </summary>
        CONTROLS_COUNT
    }

    /// <summary>
    /// Selects which SoundManager clip PlayButtonClick loads into this object's AudioSource.
    /// </summary>
    public enum ButtonSoundType
    {
        ButtonSound_Click,
        ButtonSound_Select,
        ButtonSound_Scroll
    }

    /// <summary>
    /// Per-control visibility for OnGUI's button loop, indexed by ControlsEnum. Its twelve entries
    /// run from BACKGROUND to IMAGES_STARTS, which covers the loop's indices 1 to 8. As set, only
    /// SETTINGS, EXIT, PLAY_GAME and ACHIEVEMENTS are drawn, and Start turns EXIT off on the web
    /// player.
    /// </summary>
    private bool[] showControls = new bool[]{true,true,true,false,false,
                                            true,false,true,false,false,
                                             false,false};

    public GUISkin gSkin = null;
    public GUISkin charAndDinoSkin = null;
    /// <summary>
    /// The skin OnGUI applies, and the source of every control style that Initialize looks up by
    /// name; Start also hands it and gSkin to ApplicationManager.
    /// </summary>
    public GUISkin gMainSkinFeb = null;
    public Texture2D backdrop = null;
    public Texture2D menuBackDrop = null;

    public MovieTexture movie = null;
    
    public Texture2D[] TutorialImages = new Texture2D[3];
    GUIStyle TutorialImagesStyle = new GUIStyle();
    GUIStyle backGroundStyle = new GUIStyle();
    GUIStyle menuBackGroundStyle = new GUIStyle();

    /// <summary>
    /// One ControlBase per ControlsEnum value, addressed everywhere by the enum's integer value.
    /// </summary>
    public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
    /// <summary>
    /// Keyboard focus position passed to focusable controls in CheckKeyboardFocusAndUpdate. Moving
    /// right runs it from 0 to maxIndex-1 and then wraps. Initialize sets maxIndex to one past the
    /// highest focusIndex it hands out.
    /// </summary>
    private int currIndex = 0;
    private int maxIndex = 0;

    //instance of child-GUI's to display pop-up

    private AchievementsGUI playerAchievements = null;
    /// <summary>
    /// Each child screen is created on first use with GetComponent or AddComponent on this
    /// GameObject and then kept, so reopening a screen reuses the same component.
    /// </summary>
    private InviteFriend inviteFriend = null;
    private LeaderBoard leaderBoard = null;
    private SelectAvatar selectAvatar = null;
    private TrackSelection trackSelect = null;
    private DinoSelection dinoSelect = null;
    private Options options = null;
    private SelectAvatarAndDino selectAvatarAndDino = null; 

    /// <summary>
    /// Second step of the Play flow after SelectAvatarAndDino; trackSelect is the track screen of
    /// the separate avatar, track, dino chain.
    /// </summary>
    private TrackSelection_02 trackSelect_02 = null;

    /// <summary>
    /// Initialize overwrites this with the SoundManager component found on the scene object named
    /// SoundManager, so an inspector value does not survive.
    /// </summary>
    public SoundManager soundMgr = null;

    /// <summary>
    /// False while a child screen is open. OnGUI then draws only the help string, and
    /// CheckKeyboardFocusAndUpdate skips focus, control updates and the XML checks.
    /// </summary>
    private bool showGUI = true;

    public bool showFBButton = true;

    private float shadowMasterStartX = 150f;
    private float shadowMasterTargetX = 0f;

    private int Crystals;
    private int tokens;

    private float TimeSinceStart;

    /// <summary>
    /// Last profile state seen by CheckPlayerProfileState, so it reacts only to changes.
    /// </summary>
    public PlayerProfileState lastState = PlayerProfileState.NONE;

    /// <summary>
    /// When set, the next CheckKeyboardFocusAndUpdate reloads the layout from the XML resource;
    /// ReadFromXML clears it again.
    /// </summary>
    public bool updateFromXML = false;

    /// <summary>
    /// When set, CheckXMLUpdate writes every control's settings back to the XML file and then
    /// clears the flag.
    /// </summary>
    public bool updateXML = false;

    /// <summary>
    /// Copied each frame from HelpScreeManager.tut.helpProcessDone; while it is false, button
    /// clicks and focus keys are ignored.
    /// </summary>
    private bool isHelpProcessDone = true;

    /// <summary>
    /// Each flag decides whether its selection screen opens. When one is false the flow skips
    /// ahead, to track selection or straight to PlayGame.
    /// </summary>
    public bool canSelectAvatarAndDino = true;
    public bool canSelectAvatar = true;
    public bool canSelectTrack = true;
    public bool canSelectDino = true;

    /// <summary>
    /// Realtime stamp set by OnEnable; ButtonPressed ignores clicks that come within 0.3 seconds of
    /// it.
    /// </summary>
    public float waitTime = 0;
    /// <summary>
    /// Optional prefab overrides; Start copies each non-null one onto the DinoLibrary entry of the
    /// matching dino type.
    /// </summary>
    public GameObject prefabBABY_TREX = null;
    public GameObject prefabSTEGOSAURUS = null;
    public GameObject prefabGALLIMIMUS = null;
    public GameObject prefabVELECIRAPTOR = null;
    public GameObject prefabTRICERATOPS = null ;
    /// <summary>
    /// Optional overrides that Start copies onto the MAX and LEENA entries of ApplicationManager's
    /// character library.
    /// </summary>
    public GameObject prefabMax = null;
    public GameObject prefabLeena = null;
    
    string starts = "******";
    
    /// <summary>
    /// Static handle to the latest instance, set in both Awake and Start.
    /// </summary>
    public static MainMenuGUI_02 mainMenu = null;


    /// <summary>
    /// Sends the Facebook request only when ApplicationManager and its dinoPenInterface exist, but
    /// records the analytics event either way.
    /// </summary>
    void OnFb()
    {
        if (ApplicationManager.appMng != null && ApplicationManager.appMng.dinoPenInterface != null)
        {
            ApplicationManager.appMng.dinoPenInterface.SendFB(1, 1);
           
        }
         ApplicationManager.AnalyticEventCalled(EVENT_ID.FB_ICON_CLICK);
    }

    /// <summary>
    /// On first use this finds or adds the Options component; on later uses it instead asks the
    /// cached one to restart its intro animation. Either way it calls Options.OnEnable directly,
    /// hooks jobDoneCallBack and hides the menu until that callback runs.
    /// </summary>
    void OnSettings()
    {
        if (options == null)
        {

            options = gameObject.GetComponent<Options>();
            if (options == null)
            {
                options = gameObject.AddComponent<Options>();
            }
        }
        else
        {
            options.initializeAnim = true;
        }

        if (options != null)
        {
            options.OnEnable();
            options.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
            showGUI = false;
        }
    }

    /// <summary>
    /// Same find-or-add pattern as OnSettings, but the screen is opened by setting enabled, which
    /// makes Unity raise its OnEnable when it was disabled.
    /// </summary>
    void OnInviteFriend()
    {

        if (inviteFriend == null)
        {
            inviteFriend = gameObject.GetComponent<InviteFriend>();

            if (inviteFriend == null)
            {
                inviteFriend = gameObject.AddComponent<InviteFriend>();
            }
        }

        if (inviteFriend != null)
        {
            inviteFriend.enabled = true;
            inviteFriend.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
            showGUI = false;
        }
    }

    /// <summary>
    /// Opens the achievements screen the same way OnSettings opens Options; the analytics event is
    /// logged only once the component is in place.
    /// </summary>
    void OnAchievement()
    {


        if (playerAchievements == null)
        {
            playerAchievements = gameObject.GetComponent<AchievementsGUI>();

            if (playerAchievements == null)
            {
                playerAchievements = gameObject.AddComponent<AchievementsGUI>();
            }
        }

        if (playerAchievements != null)
        {
            playerAchievements.OnEnable();
            playerAchievements.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
            showGUI = false;
            ApplicationManager.AnalyticEventCalled(EVENT_ID.ACHIVEMENTS_CLICK);
        }

    }

    /// <summary>
    /// Hands the leaderboard to the platform interface instead of a child screen, so showGUI stays
    /// true and no callback follows.
    /// </summary>
    void OnLeaderBoard()
    {
        Debug.Log("Open LB");
        ApplicationManager.appMng.dinoPenInterface.OpenLeaderBoard();
        ApplicationManager.AnalyticEventCalled(EVENT_ID.LEADERBOARD_CLICK);
    }

    /// <summary>
    /// Acts only in GAME_BEFORE_LOADING: it advances the profile to GAME_LOADING, tells
    /// ApplicationManager the menu is done and hides the menu. In any other state the call does
    /// nothing, so reaching it a second time does not start a second load.
    /// </summary>
    void PlayGame()
    {
        if (PlayerProfile.profile.profileState == PlayerProfileState.GAME_BEFORE_LOADING)
        {
            PlayerProfile.profile.profileState = PlayerProfileState.GAME_LOADING;
            ApplicationManager.appMng.displayMainMenuDone = true;
            showGUI = false;
        }
    }

    /// <summary>
    /// Last screen of the avatar, track, dino chain; when dino selection is disallowed it goes
    /// straight to PlayGame.
    /// </summary>
    void OnSelectDino()
    {
        if (canSelectDino)
        {
            if (dinoSelect == null)
            {
                dinoSelect = gameObject.GetComponent<DinoSelection>();

                if (dinoSelect == null)
                {
                    dinoSelect = gameObject.AddComponent<DinoSelection>();
                }
            }

            if (dinoSelect != null)
            {
                dinoSelect.enabled = true;
                dinoSelect.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
                showGUI = false;
            }
        }
        else
        {
            PlayGame();
        }
    }

    /// <summary>
    /// Reached after SelectAvatarAndDino succeeds. It opens TrackSelection_02 through OnEnable and
    /// falls through to PlayGame when track selection is disallowed.
    /// </summary>
    void OnSelectTrack_02()
    {
        if (canSelectTrack)
        {
            if (trackSelect_02 == null)
            {
                trackSelect_02 = gameObject.GetComponent<TrackSelection_02>();

                if (trackSelect_02 == null)
                {
                    trackSelect_02 = gameObject.AddComponent<TrackSelection_02>();
                }
            }

            if (trackSelect_02 != null)
            {
                trackSelect_02.OnEnable();
                trackSelect_02.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
                showGUI = false;
            }
        }
        else
        {
            PlayGame();
        }
    }

    /// <summary>
    /// Track screen of the older chain. It is also the fallback of OnSelectAvatar and
    /// OnSelectAvatarAndDino when their own screens are disallowed.
    /// </summary>
    void OnSelectTrack()
    {
        if (canSelectTrack)
        {
            if (trackSelect == null)
            {
                trackSelect = gameObject.GetComponent<TrackSelection>();

                if (trackSelect == null)
                {
                    trackSelect = gameObject.AddComponent<TrackSelection>();
                }
            }

            if (trackSelect != null)
            {
                trackSelect.enabled = true;
                trackSelect.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
                showGUI = false;
            }
        }
        else
        {
            PlayGame();
        }
    }

    /// <summary>
    /// Reached when TrackSelection returns BACK; skips to OnSelectTrack when avatar selection is
    /// disallowed.
    /// </summary>
    void OnSelectAvatar()
    {
        if (canSelectAvatar)
        {
            if (selectAvatar == null)
            {
                selectAvatar = gameObject.GetComponent<SelectAvatar>();

                if (selectAvatar == null)
                {
                    selectAvatar = gameObject.AddComponent<SelectAvatar>();
                }
            }

            if (selectAvatar != null)
            {
                selectAvatar.enabled = true;
                selectAvatar.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
                showGUI = false;
            }
        }
        else
        {
            OnSelectTrack();
        }
    }

    /// <summary>
    /// First screen of the Play flow and the target of BACK from TrackSelection_02. When
    /// canSelectAvatarAndDino is false it drops into the older OnSelectTrack chain instead of
    /// TrackSelection_02.
    /// </summary>
    void OnSelectAvatarAndDino()
    {
        if (canSelectAvatarAndDino)
        {
            if (selectAvatarAndDino == null)
            {
                selectAvatarAndDino = gameObject.GetComponent<SelectAvatarAndDino>();

                if (selectAvatarAndDino == null)
                {
                    selectAvatarAndDino = gameObject.AddComponent<SelectAvatarAndDino>();
                }
            }

            if (selectAvatarAndDino != null)
            {
                selectAvatarAndDino.OnEnable();
                selectAvatarAndDino.jobDoneDel = new childGUIBase.OnJobDoneDelegate(jobDoneCallBack);
                showGUI = false;
            }
        }
        else
        {
            OnSelectTrack();
        }
    }

    /// <summary>
    /// Entry point of the Play button; every later step runs through jobDoneCallBack.
    /// </summary>
    void OnRace()
    {
        OnSelectAvatarAndDino();
    }

    /// <summary>
    /// Loads the matching SoundManager clip into this object's AudioSource and plays it; without a
    /// SoundManager no sound is played.
    /// </summary>
    public void PlayButtonClick(ButtonSoundType type)
    {
        if (soundMgr != null)
        {
            switch (type)
            {
                case ButtonSoundType.ButtonSound_Click:
                    audio.clip = soundMgr.ButtonClick;
                    break;
                case ButtonSoundType.ButtonSound_Scroll:
                    audio.clip = soundMgr.ButtonNext;
                    break;
                case ButtonSoundType.ButtonSound_Select:
                    audio.clip = soundMgr.ButtonSelect;
                    break;
            }

            audio.Play();
        }
    }

    /// <summary>
    /// Gate for every menu button. Clicks within 0.3 seconds of waitTime, or while the help
    /// tutorial is still running, are dropped before any sound plays. With waitTime 12.0, a click
    /// at 12.2 is ignored, since 12.3 is later, while a click at 12.31 goes through.
    /// </summary>
    void ButtonPressed(ControlsEnum button)
    {
        if ((waitTime + 0.3f) > Time.realtimeSinceStartup) return;

        if (!isHelpProcessDone) return;

        PlayButtonClick(ButtonSoundType.ButtonSound_Click);

        switch (button)
        {
            case ControlsEnum.BUTTON_SETTINGS:
                OnSettings();
                break;
            case ControlsEnum.BUTTON_EXIT:
                {
                    // Application.Quit is ignored when running in the editor.
                    Application.Quit();
                }
                break;
            case ControlsEnum.BUTTON_INVITE_FRIEND:
                OnInviteFriend();
                break;

            case ControlsEnum.BUTTON_LEADERBOARD:
                OnLeaderBoard();
                break;

            case ControlsEnum.BUTTON_PLAY_GAME:
                OnRace();

                break;
            case ControlsEnum.BUTTON_SHOP:
                break;
            case ControlsEnum.BUTTON_ACHIEVEMENTS:
                OnAchievement();
                break;
            case ControlsEnum.BUTTON_FB:
                OnFb();
                break;
        }
    }

    /// <summary>
    /// Asks every control to restart its intro animation. jobDoneCallBack runs this before bringing
    /// the menu back after Options, Achievements, or a BACK from SelectAvatarAndDino.
    /// </summary>
    void OnInitalizeAnim()
    {
        for (int n = 0; n < controls.Length; n++)
            controls[n].OnInitializeAnim();
    }

    /// <summary>
    /// callback of child-GUI's
    /// </summary>
    public void jobDoneCallBack(MonoBehaviour obj, GUI_RESULT result)
    {
        // Dispatches on the concrete type of the child screen that finished: it disables that
        // screen, then either shows the menu again or opens the next screen according to result.
        // Where the menu returns after Options, Achievements or SelectAvatarAndDino, OnEnable
        // restamps waitTime, so for 0.3 seconds the menu ignores clicks.
        if (obj is Options)
        {
            options.enabled = false;

            OnInitalizeAnim();
            OnEnable();
            showGUI = true;
        }
        else if (obj is AchievementsGUI)
        {
            playerAchievements.enabled = false;
            OnInitalizeAnim();
            OnEnable();
            showGUI = true;
        }
        else if (obj is InviteFriend)
        {
            inviteFriend.enabled = false;
            showGUI = true;

        }
        else if (obj is LeaderBoard)
        {
            leaderBoard.enabled = false;
            showGUI = true;

        }
        else if (obj is SelectAvatar)
        {
            selectAvatar.enabled = false;

            // BACK returns to the menu; any other result moves on to the track screen.
            if (result == GUI_RESULT.BACK)
            {
                showGUI = true;
            }
            else
            {
                OnSelectTrack();
            }
        }
        else if (obj is TrackSelection)
        {
            trackSelect.enabled = false;

            // BACK steps back to avatar selection; any other result moves on to dino selection.
            if (result == GUI_RESULT.BACK)
            {
                OnSelectAvatar();
            }
            else
            {
                OnSelectDino();
            }
        }
        else if (obj is DinoSelection)
        {
            dinoSelect.enabled = false;

            // BACK steps back to track selection; any other result starts the game.
            if (result == GUI_RESULT.BACK)
            {
                OnSelectTrack();
            }
            else
            {
                PlayGame();
            }
        }
        else if (obj is SelectAvatarAndDino)
        {
            selectAvatarAndDino.enabled = false;

            // Results other than SUCCESS and BACK leave the menu hidden with no child GUI active.
            if (result == GUI_RESULT.SUCCESS)
            {
                OnSelectTrack_02();
            }
            else if (result == GUI_RESULT.BACK)
            {
                showGUI = true;
                OnInitalizeAnim();
                OnEnable();
            }
        }
        else if (obj is TrackSelection_02)
        {
            trackSelect_02.enabled = false;

            // BACK reopens the avatar-and-dino screen; any other result goes to PlayGame, which
            // only acts in GAME_BEFORE_LOADING.
            if (result == GUI_RESULT.BACK)
            {
                OnSelectAvatarAndDino();
            }
            else
            {
                PlayGame();
            }
        }
    }

    /// <summary>
    /// A null list enables every control. Otherwise all controls are disabled first and only the
    /// listed ones are switched back on: for {BUTTON_PLAY_GAME}, all 19 flags go false and then
    /// index 5 becomes true. Any exception, such as an out-of-range value, returns false and leaves
    /// the flags as far as they had got. The list is passed by ref but never reassigned.
    /// </summary>
    public bool EnableControls(ref ControlsEnum[] controlList)
    {
        bool result = false;
        if(controlList == null)
        {
            result = true;
        }

        try
        {
            for (int n = 0; n < controls.Length; n++)
            {
                controls[n].enable = result;
            }

            if (controlList != null)
            {
                for (int n = 0; n < controlList.Length; n++)
                {
                    controls[(int)controlList[n]].enable = true;
                }
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Draw order sets layering: background, then visible buttons, then logo and character images
    /// on top of them, then the tutorial, the fullscreen toggle and the brightness overlay over
    /// everything. The help string is drawn outside the showGUI block, so it still appears while a
    /// child screen is open.
    /// </summary>
    void OnGUI()
    {
        if (showGUI)
        {
            if (gMainSkinFeb != null)
                GUI.skin = gMainSkinFeb;

            // Brings the background and the four shown buttons up to date right before their rects
            // are read below.
            controls[((int)ControlsEnum.BACKGROUND)].Update();

            controls[((int)ControlsEnum.BUTTON_PLAY_GAME)].Update();
            controls[((int)ControlsEnum.BUTTON_SETTINGS)].Update();
            controls[((int)ControlsEnum.BUTTON_LEADERBOARD)].Update();
            controls[((int)ControlsEnum.BUTTON_ACHIEVEMENTS)].Update();


            // Runs after the Update calls above, so the settings button is drawn at the rect the
            // leaderboard button computed this frame, in place of its own.
            controls[((int)ControlsEnum.BUTTON_SETTINGS)].rect = controls[((int)ControlsEnum.BUTTON_LEADERBOARD)].rect;

            GUI.Box(controls[((int)ControlsEnum.BACKGROUND)].rect, string.Empty, controls[((int)ControlsEnum.BACKGROUND)].style);

            // -------buttons----------.
            for (int n = (int)ControlsEnum.BUTTON_SETTINGS; n <= (int)ControlsEnum.BUTTON_FB; n++)
            {

                // A button is drawn only when showControls allows it. DisplayButtonStyle returns
                // true on a click, and the loop index is cast back to its enum value for
                // ButtonPressed.
                if (showControls[n] == true)
                {
                    if (controls[n].DisplayButtonStyle())
                        ButtonPressed((MainMenuGUI_02.ControlsEnum)n);
                }
            }

            // logo
            GUI.Box(controls[((int)ControlsEnum.IMAGE_LOGO)].rect, string.Empty, controls[((int)ControlsEnum.IMAGE_LOGO)].style);
            // Leena
            GUI.Box(controls[((int)ControlsEnum.IMAGE_LEENA)].rect, string.Empty, controls[((int)ControlsEnum.IMAGE_LEENA)].style);
            // Max
            GUI.Box(controls[((int)ControlsEnum.IMAGE_MAX)].rect, string.Empty, controls[((int)ControlsEnum.IMAGE_MAX)].style);
            // Shadow Master
            GUI.Box(controls[((int)ControlsEnum.IMAGE_SHADOWMASTER)].rect, string.Empty, controls[((int)ControlsEnum.IMAGE_SHADOWMASTER)].style);

            // Drawn after the menu images, so the tutorial appears above them.
            HelpScreeManager.tut.OnGUI();


            // Only one of the two toggles is drawn each frame, chosen by the current fullscreen
            // mode; both call the same ToggleFullScreen.
            if (Screen.fullScreen == false)
            {
                if (controls[(int)ControlsEnum.FULL_SCREEN_MAX].DisplayButtonStyle())
                    if (ApplicationManager.appMng != null)
                        ApplicationManager.appMng.ToggleFullScreen();
            }
            else
            {
                if (controls[(int)ControlsEnum.FULL_SCREEN_MIN].DisplayButtonStyle())
                    if (ApplicationManager.appMng != null)
                        ApplicationManager.appMng.ToggleFullScreen();
            }

            if (ApplicationManager.appMng != null)
            {
                if (ApplicationManager.appMng.blackTexture != null)
                {
                    // Black overlay whose alpha is 1 minus the brightness setting: brightness 1
                    // gives a clear overlay and 0.75 a 25% black tint. GUI.color is set back to
                    // white right after, so later GUI drawing is not tinted.
                    GUI.color = new Color(0, 0, 0, 1 - ApplicationManager.appMng.brightness);
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), ApplicationManager.appMng.blackTexture);
                    GUI.color = Color.white;
                }
            }
        }



        if (ApplicationManager.appMng != null)
        {
            ApplicationManager.appMng.DisplayHelpString();
        }
    }

    /// <summary>
    /// Binds styles, focus order and the SoundManager to the controls. It runs from Awake and again
    /// from Start, so every step here has to be safe to repeat; the second run also reads the
    /// localized logo from ApplicationManager again.
    /// </summary>
    void Initialize()
    {

        // Laod background for play and menu GUI
        if (backdrop != null)
        {
            backGroundStyle.normal.background = backdrop;
        }

        if (menuBackDrop != null)
        {
            menuBackGroundStyle.normal.background = menuBackDrop;
        }

        if (TutorialImagesStyle != null)
        {
            // Uses the first tutorial image, so TutorialImages needs at least one entry.
            TutorialImagesStyle.normal.background = TutorialImages[0];
        }

    
        // import skin textures
        if (gMainSkinFeb != null)
        {
            // Each custom style is checked against every name independently. A control whose name
            // is missing from the skin keeps the style it already had, and if two styles share a
            // name the later one wins.
            for (int n = 0; n < gMainSkinFeb.customStyles.Length; n++)
            {
                GUIStyle style = gMainSkinFeb.customStyles[n];

                if (style.name == "HomePageBG")
                {
                    controls[(int)ControlsEnum.BACKGROUND].style = style;
                }

                if (style.name == "Button_Close")
                {
                    controls[(int)ControlsEnum.BUTTON_EXIT].style = style;
                }

                if (style.name == "Button_Settings")
                {
                    controls[(int)ControlsEnum.BUTTON_SETTINGS].style = style;
                }

                if (style.name == "Button_FaceBook")
                {
                    controls[(int)ControlsEnum.BUTTON_FB].style = style;
                }

                if (style.name == "Button_LeaderBoard")
                {
                    controls[(int)ControlsEnum.BUTTON_LEADERBOARD].style = style;
                }

                if (style.name == "Button_Play")
                {
                    controls[(int)ControlsEnum.BUTTON_PLAY_GAME].style = style;
                }

                if (style.name == "Button_Achievements")
                {
                    controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].style = style;
                }

                if (style.name == "Img_MaxFull")
                {
                    controls[(int)ControlsEnum.IMAGE_MAX].style = style;
                }

                 if (style.name == "Img_LeenaFull")
                {
                    controls[(int)ControlsEnum.IMAGE_LEENA].style = style;
                }

                 if (style.name == "Img_ShadowMasterFull")
                {
                    controls[(int)ControlsEnum.IMAGE_SHADOWMASTER].style = style;
                }

                if (style.name == "Button_FullScr_Max")
                {
                    controls[(int)ControlsEnum.FULL_SCREEN_MAX].style = style;
                }

                if (style.name == "Button_FullScr_Min")
                {
                    controls[(int)ControlsEnum.FULL_SCREEN_MIN].style = style;
                }

                if (style.name == "Button_InviteFriend")
                {
                    controls[(int)ControlsEnum.BUTTON_INVITE_FRIEND].style = style;
                }

                if (style.name == "Button_shop")
                {
                    controls[(int)ControlsEnum.BUTTON_SHOP].style = style;
                }

                if (style.name == "Img_Logo")
                {
                    controls[(int)ControlsEnum.IMAGE_LOGO].style = style;

                    if (ApplicationManager.appMng != null && ApplicationManager.appMng.dinoPenInterface != null)
                    {
                        // Changes the background on the GUIStyle object the skin itself holds, not
                        // on a copy. The as cast yields null when the localized logo is not a
                        // Texture2D.
                        controls[(int)ControlsEnum.IMAGE_LOGO].style.normal.background = ApplicationManager.appMng.dinoPenInterface.localizedLogo as Texture2D;
                    }
                }
            }
        }
        

        // Calls OnReset on all 19 controls, passing each one its ControlsEnum name; this comes
        // after the style lookup above.
        for (int n = 0; n < controls.Length; n++)
        {
            ControlsEnum e = ((ControlsEnum)n);
            controls[((int)e)].OnReset(e.ToString());
        }

        
        //getting priroty for Key event
        int priorityCounter = 1;

        // Focus order for Tab and the arrow keys: Play 1, Achievements 2, Settings 3, Facebook 4,
        // both fullscreen toggles 5, and Exit 6 outside the web player. The counter is not
        // advanced after FULL_SCREEN_MAX, and OnGUI draws only one of the two toggles. Index 0,
        // where currIndex starts, goes to none of these.
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].focusIndex = priorityCounter++;
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].useHover = true;
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].scaleAnimOnFocus = false;

        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].focusIndex = priorityCounter++;
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].useHover = true;
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].scaleAnimOnFocus = false;

        controls[(int)ControlsEnum.BUTTON_SETTINGS].focusIndex = priorityCounter++;
        controls[(int)ControlsEnum.BUTTON_SETTINGS].useHover = true;
        controls[(int)ControlsEnum.BUTTON_SETTINGS].scaleAnimOnFocus = false;

        controls[(int)ControlsEnum.BUTTON_FB].focusIndex = priorityCounter++;
        controls[(int)ControlsEnum.BUTTON_FB].useHover = true;
        controls[(int)ControlsEnum.BUTTON_FB].scaleAnimOnFocus = false;

        controls[(int)ControlsEnum.FULL_SCREEN_MAX].focusIndex = priorityCounter;
        controls[(int)ControlsEnum.FULL_SCREEN_MAX].useHover = true;
        controls[(int)ControlsEnum.FULL_SCREEN_MAX].scaleAnimOnFocus = false;

        controls[(int)ControlsEnum.FULL_SCREEN_MIN].focusIndex = priorityCounter++;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].useHover = true;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].scaleAnimOnFocus = false;

        if (Application.isWebPlayer == false)
        {
            controls[(int)ControlsEnum.BUTTON_EXIT].focusIndex = priorityCounter++;
        }

        // One past the last index handed out: 7 normally, or 6 on the web player, where Exit gets
        // none.
        maxIndex = priorityCounter;
        currIndex = 0;

        showGUI = true;

        // sound 
        GameObject soundMgrObj = GameObject.Find("SoundManager");
        // Finds the SoundManager by object name in the scene and overwrites any inspector value; a
        // missing component is only logged.
        soundMgr = soundMgrObj.GetComponent<SoundManager>();

        if (soundMgr == null)
            Debug.LogError("soundMgr manager is NULL");
    }

    /// <summary>
    /// Hard-coded default layout. Unity calls Reset when the component is added or reset in the
    /// editor, and Awake also calls it on every load. Most entries are numbers between 0 and 100 in
    /// whatever units ControlBase gives rectRatio, while BACKGROUND and BOX_VIDEO take the current
    /// Screen size in pixels. ReadFromXML at the end overrides every control that has an element in
    /// the XML resource.
    /// </summary>
    void Reset()
    {

        controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50;
        controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50;
        controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = Screen.width;
        controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = Screen.height;

        // movieBox
        controls[(int)ControlsEnum.BOX_VIDEO].rectRatio.x = 50;
        controls[(int)ControlsEnum.BOX_VIDEO].rectRatio.y = 50;
        controls[(int)ControlsEnum.BOX_VIDEO].rectRatio.width = Screen.width;
        controls[(int)ControlsEnum.BOX_VIDEO].rectRatio.height = Screen.height;

        // Settings
        controls[(int)ControlsEnum.BUTTON_SETTINGS].rectRatio.x = 65f;
        controls[(int)ControlsEnum.BUTTON_SETTINGS].rectRatio.y = 83f;
        controls[(int)ControlsEnum.BUTTON_SETTINGS].rectRatio.width = 10f;
        controls[(int)ControlsEnum.BUTTON_SETTINGS].rectRatio.height = 12f;
        controls[(int)ControlsEnum.BUTTON_SETTINGS].text = "Settings";

        // Fb
        controls[(int)ControlsEnum.BUTTON_FB].rectRatio.x = 3.4f;
        controls[(int)ControlsEnum.BUTTON_FB].rectRatio.y = 4.6f;
        controls[(int)ControlsEnum.BUTTON_FB].rectRatio.width = 10f;
        controls[(int)ControlsEnum.BUTTON_FB].rectRatio.height = 12f;
        controls[(int)ControlsEnum.BUTTON_FB].text = "Fb";

        // Exit game
        controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.x = 97f;
        controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.y = 5f;
        controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.width = 6f;
        controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.height = 8f;
        controls[(int)ControlsEnum.BUTTON_EXIT].text = "X";

        //InviteFriend
        controls[(int)ControlsEnum.BUTTON_INVITE_FRIEND].rectRatio.x = 10f;
        controls[(int)ControlsEnum.BUTTON_INVITE_FRIEND].rectRatio.y = 95f;
        controls[(int)ControlsEnum.BUTTON_INVITE_FRIEND].rectRatio.width = 15f;
        controls[(int)ControlsEnum.BUTTON_INVITE_FRIEND].rectRatio.height = 10f;
        controls[(int)ControlsEnum.BUTTON_INVITE_FRIEND].text = "Invite";

        // LeaderBoard
        controls[(int)ControlsEnum.BUTTON_LEADERBOARD].rectRatio.x = 12f;
        controls[(int)ControlsEnum.BUTTON_LEADERBOARD].rectRatio.y = 5f;
        controls[(int)ControlsEnum.BUTTON_LEADERBOARD].rectRatio.width = 8f;
        controls[(int)ControlsEnum.BUTTON_LEADERBOARD].rectRatio.height = 10f;
        controls[(int)ControlsEnum.BUTTON_LEADERBOARD].text = "Leader Board";

        // Play Game
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].rectRatio.x = 50f;
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].rectRatio.y = 83f;
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].rectRatio.width = 12f;
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].rectRatio.height = 15f;
        controls[(int)ControlsEnum.BUTTON_PLAY_GAME].text = "Play Game";

        // shop
        controls[(int)ControlsEnum.BUTTON_SHOP].rectRatio.x = 70f;
        controls[(int)ControlsEnum.BUTTON_SHOP].rectRatio.y = 95f;
        controls[(int)ControlsEnum.BUTTON_SHOP].rectRatio.width = 15f;
        controls[(int)ControlsEnum.BUTTON_SHOP].rectRatio.height = 10f;
        controls[(int)ControlsEnum.BUTTON_SHOP].text = "Shop";

        // Achievements
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].rectRatio.x = 35f;
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].rectRatio.y = 83f;
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].rectRatio.width = 10f;
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].rectRatio.height = 12f;
        controls[(int)ControlsEnum.BUTTON_ACHIEVEMENTS].text = "Achiev";


        // Gems
        controls[(int)ControlsEnum.LABLE_GEMS].rectRatio.x = 50;
        controls[(int)ControlsEnum.LABLE_GEMS].rectRatio.y = 5;
        controls[(int)ControlsEnum.LABLE_GEMS].rectRatio.width = 5;
        controls[(int)ControlsEnum.LABLE_GEMS].rectRatio.height = 5;

        // Token
        controls[(int)ControlsEnum.LABLE_TOKENS].rectRatio.x = 65;
        controls[(int)ControlsEnum.LABLE_TOKENS].rectRatio.y = 5;
        controls[(int)ControlsEnum.LABLE_TOKENS].rectRatio.width = 5;
        controls[(int)ControlsEnum.LABLE_TOKENS].rectRatio.height = 5;

        // Stars
        controls[(int)ControlsEnum.IMAGES_STARTS].rectRatio.x = 25;
        controls[(int)ControlsEnum.IMAGES_STARTS].rectRatio.y = 5;
        controls[(int)ControlsEnum.IMAGES_STARTS].rectRatio.width = 5;
        controls[(int)ControlsEnum.IMAGES_STARTS].rectRatio.height = 5;

        // Max Image
        controls[(int)ControlsEnum.IMAGE_MAX].rectRatio.x = 5.1f;
        controls[(int)ControlsEnum.IMAGE_MAX].rectRatio.y = 77.9f;
        controls[(int)ControlsEnum.IMAGE_MAX].rectRatio.width = 55.50f;
        controls[(int)ControlsEnum.IMAGE_MAX].rectRatio.height = 93.23f;

        // Leena Image
        controls[(int)ControlsEnum.IMAGE_LEENA].rectRatio.x = 84.36f;
        controls[(int)ControlsEnum.IMAGE_LEENA].rectRatio.y = 72.92f;
        controls[(int)ControlsEnum.IMAGE_LEENA].rectRatio.width = 56f;
        controls[(int)ControlsEnum.IMAGE_LEENA].rectRatio.height = 88.5f;

        // ShadowMaster Image
        controls[(int)ControlsEnum.IMAGE_SHADOWMASTER].rectRatio.x = 84.36f;
        // ShadowMaster gets exactly the same rectangle as Leena; OnGUI draws it after Leena, so it
        // sits on top.
        controls[(int)ControlsEnum.IMAGE_SHADOWMASTER].rectRatio.y = 72.92f;
        controls[(int)ControlsEnum.IMAGE_SHADOWMASTER].rectRatio.width = 56f;
        controls[(int)ControlsEnum.IMAGE_SHADOWMASTER].rectRatio.height = 88.5f;

        // FullScreenMax
        controls[(int)ControlsEnum.FULL_SCREEN_MAX].rectRatio.x = 98;
        controls[(int)ControlsEnum.FULL_SCREEN_MAX].rectRatio.y = 98;
        controls[(int)ControlsEnum.FULL_SCREEN_MAX].rectRatio.width = 4;
        controls[(int)ControlsEnum.FULL_SCREEN_MAX].rectRatio.height = 4;

        // FullScreenMin

        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.x = 98;
        // Same spot as FULL_SCREEN_MAX; only one of the two is drawn at a time.
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.y = 98;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.width = 4;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.height = 4;

        //Logo
        controls[(int)ControlsEnum.IMAGE_LOGO].rectRatio.x = 50f;
        controls[(int)ControlsEnum.IMAGE_LOGO].rectRatio.y = 50f;
        controls[(int)ControlsEnum.IMAGE_LOGO].rectRatio.width = 20f;
        controls[(int)ControlsEnum.IMAGE_LOGO].rectRatio.height = 20f;
        
        // Runs last, so XML values replace the defaults set above.
        ReadFromXML();

    }

    // Use this for initialization
    void Awake()
    {
        // Because Reset is called here and not only from the editor, the XML layout read at its
        // end is applied at every startup.
        mainMenu = this;

    
            Reset();
            Initialize();
    }

    void Start()
    {
        // Initialize runs again here; then every control is enabled and Exit is hidden on the web
        // player. Start also pushes both menu skins to ApplicationManager. It then replaces the
        // prefabs of matching dino and character entries with any non-null prefab set on this
        // component.
        mainMenu = this;
        Initialize();


        for (int n = 0; n < controls.Length; n++)
            controls[n].enable = true;


        if (Application.isWebPlayer == true)
        {
            showControls[(int)ControlsEnum.BUTTON_EXIT] = false;
        }

        if (ApplicationManager.appMng != null)
        {
            ApplicationManager.appMng.gMainSkin = gSkin;
            ApplicationManager.appMng.gMainSkinFeb = gMainSkinFeb;
        }
        
        // Dino prefabs are patched only once DinoLibrary reports it is initialized; before that
        // its entries are left unchanged.
        if (DinoLibrary.IsInitialized())
        {
            for (int n = 0; n < DinoLibrary.dl.dinoInfo.Length; n++)
            {
                if (DinoLibrary.dl.dinoInfo[n].dinoType == DINOS.BABY_TREX)
                {
                    if (prefabBABY_TREX != null)
                    {
                        DinoLibrary.dl.dinoInfo[n].prefab = prefabBABY_TREX;
                    }
                }
                if (DinoLibrary.dl.dinoInfo[n].dinoType == DINOS.STEGOSAURUS)
                {
                    if (prefabSTEGOSAURUS != null)
                    {
                        DinoLibrary.dl.dinoInfo[n].prefab = prefabSTEGOSAURUS;
                    }
                }
                if (DinoLibrary.dl.dinoInfo[n].dinoType == DINOS.GALLIMIMUS)
                {
                    if (prefabGALLIMIMUS != null)
                    {
                        DinoLibrary.dl.dinoInfo[n].prefab = prefabGALLIMIMUS;
                    }
                }
                if (DinoLibrary.dl.dinoInfo[n].dinoType == DINOS.VELECIRAPTOR)
                {
                    if (prefabVELECIRAPTOR != null)
                    {
                        DinoLibrary.dl.dinoInfo[n].prefab = prefabVELECIRAPTOR;
                    }
                } 
                if (DinoLibrary.dl.dinoInfo[n].dinoType == DINOS.TRICERATOPS)
                {
                    if (prefabTRICERATOPS != null)
                    {
                        DinoLibrary.dl.dinoInfo[n].prefab = prefabTRICERATOPS;
                    }
                } 
            }
        }

        if (ApplicationManager.appMng != null)
        {
            CharacterInfo[] c = ApplicationManager.appMng.characterLib.charInfo;
            // Entries are matched by charType; characters other than MAX and LEENA keep their
            // prefabs.
            for (int n = 0; n < c.Length; n++)
            {
                if (c[n].charType == CHARACTERS.MAX)
                {
                    if (prefabMax != null)
                        c[n].prefab = prefabMax;
                }
                else if (c[n].charType == CHARACTERS.LEENA)
                {
                    if (prefabLeena != null)
                        c[n].prefab = prefabLeena;
                }
            }
         
        }


    }

    /// <summary>
    /// Reacts only when the profile state differs from the last one seen. A change to
    /// GAME_BEFORE_LOADING, GAME_ENDED or GAME_OBJECTIVE_COMPLETED re-enables every control; any
    /// other new state only updates lastState.
    /// </summary>
    void CheckPlayerProfileState()
    {
        if (lastState != PlayerProfile.profile.profileState)
        {
            lastState = PlayerProfile.profile.profileState;
            switch (lastState)
            {
                case PlayerProfileState.GAME_BEFORE_LOADING:
                    {
                        // enable all button since you go back to the main menu
                        for (int n = 0; n < controls.Length; n++)
                        controls[n].enable = true;
                    }
                    break;

                case PlayerProfileState.GAME_ENDED:
                    {
                        // enable all button since you go back to the main menu
                        for (int n = 0; n < controls.Length; n++)
                        controls[n].enable = true;
                    }
                    break;

                case PlayerProfileState.GAME_OBJECTIVE_COMPLETED:
                    {
                        // enable all button since you go back to the main menu

                        for (int n = 0; n < controls.Length; n++)
                            controls[n].enable = true;
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Loads a TextAsset from Resources named after this type, MainMenuGUI_02, and walks it element
    /// by element. An element with attributes whose name parses as a ControlsEnum value hands the
    /// reader to that control's ReadFromXML. Any other name makes Enum.Parse throw, which is logged
    /// and skipped. Without the resource the defaults stay, and only updateFromXML is cleared.
    /// </summary>
    void ReadFromXML()
    {
        string strXML = this.GetType().ToString();
        TextAsset t = (TextAsset)Resources.Load(strXML, typeof(TextAsset));

        if (t != null)
        {
            Debug.Log(" reading " + strXML);
            StringReader reader = new StringReader(t.ToString());
            XmlTextReader xr = new XmlTextReader(reader);
            // A null XmlResolver stops the reader from fetching external DTDs or entities the text
            // may reference.
            xr.XmlResolver = null;

            while (xr.Read())
            {
                switch (xr.NodeType)
                {
                    case XmlNodeType.Element:
                        Debug.Log(xr.Name + "  " + xr.Value);

                        if (xr.HasAttributes)
                        {

                            ControlsEnum e = ControlsEnum.BACKGROUND;
                            try
                            {
                                e = (ControlsEnum)System.Enum.Parse(typeof(ControlsEnum),xr.Name);
                                // The control reads from the same reader passed by ref, so the
                                // outer loop carries on from wherever the control leaves it.
                                controls[((int)e)].ReadFromXML(ref xr);
                            }
                            catch(System.Exception ex)
                            {
                                Debug.Log(ex.Message);
                                continue;
                            }
                        }
                        break;
                }
            }
            Debug.Log(" finished reading " + strXML);
        }
        updateFromXML = false;
    }

    /// <summary>
    /// Writes all controls to .\Assets\Resources\MainMenuGUI_02.xml, a file with the name
    /// ReadFromXML loads, under a Control root with one element per ControlsEnum name. It
    /// overwrites an existing file but never creates a missing one. The path is relative to the
    /// working directory and uses backslashes. updateXML is cleared whether or not the file was
    /// found.
    /// </summary>
    void CheckXMLUpdate()
    {
        if (updateXML)
        {
            string dir = @".\Assets\Resources\";
            string file = this.GetType().ToString() + ".xml";
            if (File.Exists(dir + file))
            {
                XmlTextWriter writer = new XmlTextWriter(dir + file, null);

                writer.Formatting = Formatting.Indented;

                writer.WriteStartDocument();

                writer.WriteStartElement("Control");

                for (int n = 0; n < controls.Length; n++)
                {
                    writer.WriteStartElement(((ControlsEnum)n).ToString());
                    controls[n].WriteToXML(ref writer);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndDocument();

                writer.Close();

                Debug.Log(file + " updated");

            }
            else
            {
                Debug.Log(file + " notFound");
            }

            updateXML = false;
        }

    }

    /// <summary>
    /// Per-frame control pass while the menu is visible: it moves keyboard focus, updates every
    /// control, refreshes ControlBase's selection, then services the XML reload and save flags.
    /// None of it runs while a child screen is open.
    /// </summary>
    void CheckKeyboardFocusAndUpdate()
    {

        if (showGUI == false)
        {
            return;
        }

        //Key event 
        if (isHelpProcessDone)
        {
            // Tab or Right moves focus forward and wraps: with maxIndex 7, moving right from 6
            // gives 7, which resets to 0.
            if (Input.GetKeyDown(KeyCode.Tab) ||
                Input.GetKeyDown(KeyCode.RightArrow))
            {
                currIndex++;
                if (currIndex >= maxIndex)
                {
                    currIndex = 0;
                }
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                currIndex--;
                if (currIndex < 0)
                {
                    currIndex = maxIndex;
                }
            }
        }

        if (controls != null)
        {
            for (int n = 0; n < controls.Length; n++)
            {
                // Controls with a focus index of 0 or more are updated with currIndex; the rest
                // use the parameterless Update.
                if (controls[n].focusIndex > -1)
                {
                    controls[n].Update(currIndex, true);
                }
                else
                {
                    controls[n].Update();
                }
            }
        }

        // Called after every control has updated this frame.
        ControlBase.UpdateSelectedControl();

        if (updateFromXML)
        {
            ReadFromXML();
        }

        CheckXMLUpdate();
    }

    // Update is called once per frame
    void Update()
    {

        // Per frame, profile state changes are handled first, then nonzero raw axis values are
        // logged, then the focus and control pass runs. isHelpProcessDone is refreshed last, so
        // this frame's key handling used the value read on the previous frame.
        CheckPlayerProfileState();

        float v = Input.GetAxisRaw("Vertical");

        if (v != 0)
        {
            Debug.Log(" v  " + v);
        }

        float h = Input.GetAxisRaw("Horizontal");

        if (h != 0)
        {
            Debug.Log(" h  " + h);
        }

        CheckKeyboardFocusAndUpdate();
        isHelpProcessDone = HelpScreeManager.tut.helpProcessDone;
    }

    /// <summary>
    /// Called by Unity when the component is enabled and directly by jobDoneCallBack; each call
    /// restarts the 0.3 second click lockout in ButtonPressed.
    /// </summary>
    public void OnEnable()
    {
        waitTime = Time.realtimeSinceStartup;
    }
}
