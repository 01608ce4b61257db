/*
 * Five pop-up screens are defined here. Each builds a fixed array of ControlBase entries, indexed
 * by its constants, and gives them default layout and text. ReadFromXML then lets a per-class
 * resource override those defaults, and Initialize assigns GUIStyles from a skin by style name.
 * Start decides through the done flag whether the screen has anything to show. OnGUI draws only
 * while done is false and sets it once the player responds, and isWorkDone reports the flag to
 * whoever runs the state. The registration prompt also locks the main menu's controls and
 * selections while it is up, and unlocks them in Exit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asks a freshly launched player who is not registered to either log in or continue as a guest.
/// While shown, it keeps the main menu restricted.
/// </summary>
[System.Serializable]
public class RegistrationOnLaunchState : HelpScreenBase, IGUI_State
{
    //conts index constansts
    public const int BACKGROUND = 0;
    public const int BUTTON_LOGIN = 1;
    public const int BUTTON_PLAY_GUEST = 2;
    public const int IMAGE_CHARACTER = 3;
    public const int TEXT_GUEST_WARNING = 4;
    public const int TITLE = 5;
    public const int BACKGROUND_TEST = 6;
    /// <summary>
    /// CONTROLS_COUNT sizes the controls array, so it must stay one past the highest index constant
    /// above it.
    /// </summary>
    public const int CONTROLS_COUNT = 7;

    /// <summary>
    /// True means nothing is drawn and isWorkDone reports the screen finished.
    /// </summary>
    bool done = false;

    /// <summary>
    /// Entries may arrive through serialization; any still null are created in Start before they
    /// are used.
    /// </summary>
    public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];

    GUISkin gSkin = null;

    /// <summary>
    /// Both start as empty styles until Initialize finds "Font_Select" and "Font_NotSelect". OnGUI
    /// swaps the two button styles between them every frame.
    /// </summary>
    GUIStyle selectStyle = new GUIStyle();
    GUIStyle nonSelectStyle = new GUIStyle();

	
	public void Start () 
    {
        // Starts as not done; only a just-launched, unregistered profile leaves it false and
        // builds the prompt.
        done =  false;

        if (PlayerProfile.profile.justLaunched == true)
        {
            if (PlayerProfile.profile.isRegistered == true)
                done = true;
        }
        else
            done = true;

        if (done == false)
        {
            // BUTTON_EXIT is passed as the exception list, and avatar, track and dino selection
            // are switched off. All of this is skipped when no main menu instance exists.
            if (MainMenuGUI_02.mainMenu != null)
            {
                MainMenuGUI_02.ControlsEnum[] exceptionList = 
                    new MainMenuGUI_02.ControlsEnum[] {MainMenuGUI_02.ControlsEnum.BUTTON_EXIT};
                MainMenuGUI_02.mainMenu.EnableControls(ref exceptionList);
                MainMenuGUI_02.mainMenu.canSelectAvatar =
                    MainMenuGUI_02.mainMenu.canSelectTrack =
                    MainMenuGUI_02.mainMenu.canSelectDino = false;
                 
            }
        }

        // Screens that will not show return before any layout, XML reading or style lookup is
        // done.
        if (done == true)
            return;

		// Controls must exist before SetRatio and text are set on them, or these calls would
		// throw.
		for (int i = 0; i < controls.Length; i++) 
        {
            if (controls[i] == null)
				controls[i] = new ControlBase();
		}

        // These positions and sizes are defaults only, because ReadFromXML runs afterwards and can
        // replace them from the class's resource file.
        controls[BACKGROUND].SetRatio("BACKGROUND", 50, 50, 80, 65);
        controls[BACKGROUND].text="You are not registered in Dinoterra. \n you can play as a guest but you can only play on the \n first race track and your progress cannot be saved.";

        controls[BUTTON_LOGIN].SetRatio("BUTTON_LOGIN", 41, 66, 19, 10);
        TextList.GetString(AppStrings.LOGIN, ref controls[BUTTON_LOGIN].text);

        controls[BUTTON_PLAY_GUEST].SetRatio("BUTTON_PLAY_GUEST", 61, 66, 19, 10);
        TextList.GetString(AppStrings.PLAY_AS_GUEST, ref controls[BUTTON_PLAY_GUEST].text);

       
        controls[IMAGE_CHARACTER].SetRatio("IMAGE_CHARACTER", 20, 70, 18, 20);
        
        controls[TEXT_GUEST_WARNING].SetRatio("GUEST_WARNING_STR", 50, 50, 50, 50);
        TextList.GetString(AppStrings.GUEST_WARNNING_STR, ref controls[TEXT_GUEST_WARNING].text);

        controls[TITLE].SetRatio("MY_TITLE", 50, 20, 50, 50);
        TextList.GetString(AppStrings.REGISTER_TITLE, ref controls[TITLE].text);

        controls[BACKGROUND_TEST].SetRatio("BACKGROUND_TEST", 50, 50, 100, 100);

		// Only the two buttons get focus indexes, 0 and 1, so maxIndex becomes 2. The base Update
		// then cycles Tab and the arrow keys between login and guest, starting on login.
		int focus = 0;
		controls[BUTTON_LOGIN].focusIndex = focus++;
		controls[BUTTON_PLAY_GUEST].focusIndex = focus++;

		maxIndex = focus;
		currIndex = controls[BUTTON_LOGIN].focusIndex;

		// This binds controls as the base class's control list only when a matching resource
		// exists. Without one, the base Update never updates these controls.
		ReadFromXML(ref controls);

        // Update runs once right away, so focus handling and the menu lock apply before the first
        // draw.
        Initialize();
        Update();

    }

    public void Initialize()
    {
        // The skin is looked up once. If neither manager exists, gSkin stays null, every style is
        // left unchanged, and a later call tries again.
        if (gSkin == null)
        {
            if (MainMenuGUI_02.mainMenu != null)
                gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
            else if (ApplicationManager.appMng != null)
                gSkin = ApplicationManager.appMng.gMainSkinFeb;
            if (gSkin != null)
            {
                // Every custom style is checked against every name with no break. If two styles
                // share a name, the later one wins. One "Font_NotSelect" style is given to both
                // buttons and to nonSelectStyle.
                for (int i = 0; i < gSkin.customStyles.Length; i++)
                {
                    GUIStyle style = gSkin.customStyles[i];
                    if (style.name == "TESTBG")
                        controls[BACKGROUND_TEST].style = style;

                    if (style.name == "Quit_Overlay")
                        controls[BACKGROUND].style = style;

                    if (style.name == "Font_NotSelect")
                        controls[BUTTON_PLAY_GUEST].style = style;

                    if (style.name == "Font_NotSelect")
                        controls[BUTTON_LOGIN].style = style;

                    if (style.name == "Font_NotSelect")
                        nonSelectStyle = style;

                    if (style.name == "Font_Select")
                        selectStyle = style;

                }
            }

        }
    }


    /// <summary>
    /// The menu lock is applied again on every Update, not only in Start, so it holds for as long
    /// as this state keeps being updated.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (MainMenuGUI_02.mainMenu != null)
        {
            MainMenuGUI_02.ControlsEnum[] exceptionList = 
                new MainMenuGUI_02.ControlsEnum[] {MainMenuGUI_02.ControlsEnum.BUTTON_EXIT};
            MainMenuGUI_02.mainMenu.EnableControls(ref exceptionList);
            MainMenuGUI_02.mainMenu.canSelectAvatar =
                MainMenuGUI_02.mainMenu.canSelectTrack =
                MainMenuGUI_02.mainMenu.canSelectDino = false;

        }
        
    }

    public void OnGUI()
    {
        // Nothing is drawn while a level is loading or once the screen is done.
        if (Application.isLoadingLevel) return;
        if (done) return;

        GUI.Box(controls[BACKGROUND].rect, string.Empty, controls[BACKGROUND].style);
         
		// disable becomes true only when the dino pen interface reports an open pop-up. In that
		// case the login click does nothing beyond its sound, and the guest click does not close
		// the screen.
		bool disable = false;


        if (controls[BUTTON_LOGIN].focusIndex == currIndex)
            controls[BUTTON_LOGIN].style = selectStyle;
        else
            controls[BUTTON_LOGIN].style = nonSelectStyle;

        if (ApplicationManager.appMng != null)
        {
            if (ApplicationManager.appMng.dinoPenInterface != null)
            {
                if (ApplicationManager.appMng.dinoPenInterface.isPopUpEnabled() == true)
                    disable = true;
                else
                    disable = false;
            }
        }

        // A click plays the click sound. Only when no pop-up is open does it start the login and
        // set justLaunched.
        if (controls[BUTTON_LOGIN].DisplayButtonStyleText())
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);


            if (disable == false)
            {
                ApplicationManager.appMng.dinoPenInterface.Login();
                PlayerProfile.profile.justLaunched = true;   
            }
            

        }

        // While no pop-up is open, done follows the profile's registration state on every draw, so
        // the prompt closes on its own once the profile becomes registered.
        if (disable == false)
            done = PlayerProfile.profile.isRegistered;

        if (controls[BUTTON_PLAY_GUEST].focusIndex == currIndex)
            controls[BUTTON_PLAY_GUEST].style = selectStyle;
        else
            controls[BUTTON_PLAY_GUEST].style = nonSelectStyle;

        // Example: with a pop-up open, disable is true, so justLaunched is left alone and done is
        // set to false, which keeps the prompt on screen. With no pop-up, justLaunched becomes
        // false and done becomes true.
        if (controls[BUTTON_PLAY_GUEST].DisplayButtonStyleText())
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);

            if (disable == false)
                PlayerProfile.profile.justLaunched = false;

            done = !disable;
        }
   }

    /// <summary>
    /// Exit passes a null exception list to EnableControls and sets the three selection flags back
    /// to true, undoing the lock applied in Start and Update.
    /// </summary>
    public void Exit()
    {
        isActive = false;

        if (MainMenuGUI_02.mainMenu != null)
        {
            MainMenuGUI_02.ControlsEnum[] exceptionList = 
                null;
            MainMenuGUI_02.mainMenu.EnableControls(ref exceptionList);
            MainMenuGUI_02.mainMenu.canSelectAvatar =
                MainMenuGUI_02.mainMenu.canSelectTrack =
                MainMenuGUI_02.mainMenu.canSelectDino = true;

        }
    }


    /// <summary>
    /// All seven controls are appended in index order, then the base version is called, which adds
    /// nothing.
    /// </summary>
    public override void GetControlList(ref List<ControlBase> list)
    {
        for (int i = 0; i < controls.Length; i++)
        {
            list.Add(controls[i]);
        }
        base.GetControlList(ref list);
    }

    public bool isWorkDone()
    {
        return done;
    }

}

/// <summary>
/// Shows the crystal objective in two cases. The first is on track 1 or 2 while the third track is
/// still locked. The second is on track 3 when the current objective is BEAT_GARDIAN_DINO. A key
/// press closes it after a short delay.
/// </summary>
[System.Serializable]
public class GAME_OBJECTIVE_1 : HelpScreenBase, IGUI_State
{

    //conts index constansts
    public const int BACKGROUND = 0;
    public const int BUTTON_NEXT = 1;
    public const int IMAGE_CRYSTAL = 2;
    public const int GAME_OBJECT_STRING = 3;
    public const int BACKGROUND_TEST = 4;
    public const int CONTROLS_COUNT = 5;
    bool done = false;
    public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];

    GUISkin gSkin = null;
    float startTime = 0;
    /// <summary>
    /// This counts down in OnGUI, and input is accepted once it falls below 2. Start resets it to
    /// 4.
    /// </summary>
    float waitDuration = 4;

    public void Start()
    {
        // done starts true and is cleared only by one of the two progress cases. A missing
        // profile, game or track therefore means the screen never shows.
        done = true;

        for (int i = 0; i < controls.Length; i++) 
        {
            if (controls[i] == null)
				controls[i] = new ControlBase();
		}

        if (PlayerProfile.profile != null)
        {
            if (PlayerProfile.profile.currGame != null)
            {
                if (PlayerProfile.profile.currTrack != null)
                {
                    if (PlayerProfile.profile.currTrack.track == TRACK.TRACK_1 
                        || PlayerProfile.profile.currTrack.track == TRACK.TRACK_2)
                    {
                        // The count check guards the access to tracks[2]. With two or fewer
                        // tracks, the screen stays done.
                        if (PlayerProfile.profile.currGame.tracks.Count > 2)
                        {
                            if (PlayerProfile.profile.currGame.tracks[2].isLocked == true)
                            {
                                controls[GAME_OBJECT_STRING].SetRatio("Objective", 51, 68, 18, 8);
                                TextList.GetString(AppStrings.WIN_CRYSTAL_OF_CHARGE, ref controls[GAME_OBJECT_STRING].text);
                                done = false;
                            }
                        }
                    }
                    
                    else if(PlayerProfile.profile.currTrack.track == TRACK.TRACK_3 
                        && PlayerProfile.profile.currTrack.currObjective == RACE_OBJECTIVES.BEAT_GARDIAN_DINO)
                    {

                        controls[GAME_OBJECT_STRING].SetRatio("Objective", 51, 68, 18, 8);
                        TextList.GetString(AppStrings.WIN_CRYSTAL_OF_CHARGE2, ref controls[GAME_OBJECT_STRING].text);
                        done = false;

                    }
                }
            }
        }

        // Layout, XML reading and style lookup run even when done is already true. OnGUI is what
        // skips drawing.
        controls[BACKGROUND].SetRatio("BACKGROUND", 51, 50, 80, 65);
        
        controls[IMAGE_CRYSTAL].SetRatio("CRYSTAL", 51, 48, 20, 20);

        controls[BUTTON_NEXT].SetRatio("NEXT", 51, 68, 18, 8);
        TextList.GetString(AppStrings.NEXT, ref controls[BUTTON_NEXT].text);
        controls[BACKGROUND_TEST].SetRatio("BACKGROUND_TEST", 50, 50, 100, 100);

		int focus = 0;
		// The single focusable control gives maxIndex 1, so focus cycling always lands on index 0.
		controls[BUTTON_NEXT].focusIndex = focus++;

		maxIndex = focus;
		currIndex = controls[BUTTON_NEXT].focusIndex;

		// XML values override the SetRatio defaults above, including the objective text's
		// placement.
		ReadFromXML(ref controls);

        Initialize();
        Update();

        startTime = Time.time;
        waitDuration = 4;
    }

    public void Initialize()
    {
        if (gSkin == null)
        {
            if (MainMenuGUI_02.mainMenu != null)
                gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
            else if (ApplicationManager.appMng != null)
                gSkin = ApplicationManager.appMng.gMainSkinFeb;
            if (gSkin != null)
            {
                // Styles are matched by exact name, and a control whose style is not in the skin
                // keeps the style it already had.
                for (int i = 0; i < gSkin.customStyles.Length; i++)
                {
                    GUIStyle style = gSkin.customStyles[i];

                    if (style.name == "TESTBG")
                        controls[BACKGROUND_TEST].style = style;

                    if (style.name == "Quit_Overlay")
                        controls[BACKGROUND].style = style;

                    if (style.name == "Font_Objective")
                        controls[GAME_OBJECT_STRING].style = style;

                    if (style.name == "Imy_CrystalOfCharge")
                        controls[IMAGE_CRYSTAL].style = style;

                }
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public void OnGUI()
    {

        // Once done, nothing here runs, including the countdown.
        if (done)
        {
            return;
        }
        GUI.Box(controls[BACKGROUND].rect, string.Empty, controls[BACKGROUND].style);

        GUI.Box(controls[IMAGE_CRYSTAL].rect, string.Empty, controls[IMAGE_CRYSTAL].style);

        GUI.Box(controls[GAME_OBJECT_STRING].rect, controls[GAME_OBJECT_STRING].text, controls[GAME_OBJECT_STRING].style);


        // Example: starting from 4, the decrements must total more than 2 before a key counts.
        // That is about two seconds if OnGUI runs once per frame, or less if it runs more often.
        waitDuration -= Time.deltaTime;
        if (waitDuration < 2.0f && Input.anyKeyDown)
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
            // Input is reset for the rest of the frame, so the key that closed this screen is not
            // also read by other input checks in the same frame.
            Input.ResetInputAxes();
            done = true;
        }

    }

    public void Exit()
    {
        isActive = false;
    }

    public bool isWorkDone()
    {
        return done;
    }
}

/// <summary>
/// Shows a message panel with an OK button. OnGUI draws only while done is false and sets done when
/// OK is clicked. Start itself sets done to true.
/// </summary>
[System.Serializable]
public class GAME_OBJECTIVE_2 : HelpScreenBase, IGUI_State
{

    //conts index constansts
    public const int BACKGROUND = 0;
    public const int BUTTON_OK = 1;
    public const int IMAGE_CRYSTAL = 2;
    public const int LABLE_MESSAGE = 3;
    /// <summary>
    /// CONTROLS_COUNT sizes the controls array and must stay one past the highest index.
    /// </summary>
    public const int CONTROLS_COUNT = 4;
    bool done = false;
    public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];

    GUISkin gSkin = null;

	
	public void Start () 
    {
        done = true;
		for (int i = 0; i < controls.Length; i++) 
        {
            if (controls[i] == null)
				controls[i] = new ControlBase();
		}

        controls[BACKGROUND].SetRatio("BACKGROUND", 51, 50, 80, 65);
        controls[BACKGROUND].text="To unlock the next race track and to save your progress you need to register.";
        
        controls[IMAGE_CRYSTAL].SetRatio("CRYSTAL", 51, 48, 20, 20);

        controls[BUTTON_OK].SetRatio("OK", 51, 47, 18, 8);
        TextList.GetString(AppStrings.GOT_IT, ref controls[BUTTON_OK].text);

        controls[LABLE_MESSAGE].SetRatio("LABLE_MESSAGE", 51, 47, 18, 8);
        TextList.GetString(AppStrings.AFTER_10_RACES, ref controls[LABLE_MESSAGE].text);

		int focus = 0;
		controls[BUTTON_OK].focusIndex = focus++;

		maxIndex = focus;
		currIndex = controls[BUTTON_OK].focusIndex;

		ReadFromXML(ref controls);

        Initialize();
        Update();

    }

    /// <summary>
    /// Unlike the other screens, this one uses the gSkin and gMainSkin skins, so these style names
    /// are looked up there.
    /// </summary>
    public void Initialize()
    {
        if (gSkin == null)
        {
            if (MainMenuGUI_02.mainMenu != null)
                gSkin = MainMenuGUI_02.mainMenu.gSkin;
            else if (ApplicationManager.appMng != null)
                gSkin = ApplicationManager.appMng.gMainSkin;
            if (gSkin != null)
            {
                for (int i = 0; i < gSkin.customStyles.Length; i++)
                {
                    GUIStyle style = gSkin.customStyles[i];

                    if (style.name == "after_race_10")
                        controls[BACKGROUND].style = style;

                    if (style.name == "crystalchargesmall")
                        controls[IMAGE_CRYSTAL].style = style;

                    if (style.name == "ButtonCommon")
                        controls[BUTTON_OK].style = style;

                    if (style.name == "mediumTxtFont")
                        controls[LABLE_MESSAGE].style = style;


                }
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public  void OnGUI()
    {
        if (done) return;
        // Because OnGUI calls Initialize every draw, the skin lookup keeps retrying until a skin
        // is found. After that the null check makes it a no-op.
        Initialize();

        // The background box is drawn with empty text, so the panel's message comes from its style
        // and the label control.
        GUI.Box(controls[BACKGROUND].rect, string.Empty, controls[BACKGROUND].style);
        controls[LABLE_MESSAGE].DisplayLableStyle();

        // A click plays the click sound and marks the screen done, so the next draw returns at
        // once.
        if (controls[BUTTON_OK].DisplayButtonStyleText())
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
            done = true;
        }

    }

    public void Exit()
    {
        isActive = false;
    }

    public bool isWorkDone()
    {
        return done;
    }
}

/// <summary>
/// Has the same structure and flow as GAME_OBJECTIVE_2. It differs only in its background style,
/// strings and a wider message label.
/// </summary>
[System.Serializable]
public class GAME_OBJECTIVE_3 : HelpScreenBase, IGUI_State
{

    //conts index constansts
    public const int BACKGROUND = 0;
    public const int BUTTON_OK = 1;
    public const int IMAGE_CRYSTAL = 2;
    public const int LABLE_MESSAGE = 3;
    public const int CONTROLS_COUNT = 4;
    bool done = false;
    public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];

    GUISkin gSkin = null;

	
	public void Start () 
    {
        done = true;
		for (int i = 0; i < controls.Length; i++) 
        {
            if (controls[i] == null)
				controls[i] = new ControlBase();
		}

        controls[BACKGROUND].SetRatio("BACKGROUND", 51, 50, 80, 65);
		controls[BACKGROUND].text="Every time you race, you earn points \n and coins! See how high on the \n leaderboard you can get! ";
        
        controls[IMAGE_CRYSTAL].SetRatio("CRYSTAL", 51, 48, 20, 20);

        controls[BUTTON_OK].SetRatio("OK", 51, 47, 18, 8);
        TextList.GetString(AppStrings.OKAY, ref controls[BUTTON_OK].text);

        // This label is 40 wide where GAME_OBJECTIVE_2 uses 18, to fit its longer message.
        // ReadFromXML may still replace the size.
        controls[LABLE_MESSAGE].SetRatio("LABLE_MESSAGE", 51, 47, 40, 8);
        TextList.GetString(AppStrings.AFTER_15_RACES, ref controls[LABLE_MESSAGE].text);

		int focus = 0;
		controls[BUTTON_OK].focusIndex = focus++;

		maxIndex = focus;
		currIndex = controls[BUTTON_OK].focusIndex;

		ReadFromXML(ref controls);

        Initialize();
        Update();

    }

    public void Initialize()
    {
        // The same skins are used as in GAME_OBJECTIVE_2, and the same retry-until-found behaviour
        // applies.
        if (gSkin == null)
        {
            if (MainMenuGUI_02.mainMenu != null)
                gSkin = MainMenuGUI_02.mainMenu.gSkin;
            else if (ApplicationManager.appMng != null)
                gSkin = ApplicationManager.appMng.gMainSkin;
            if (gSkin != null)
            {
                for (int i = 0; i < gSkin.customStyles.Length; i++)
                {
                    GUIStyle style = gSkin.customStyles[i];

                    if (style.name == "after_race_15")
                        controls[BACKGROUND].style = style;

                    if (style.name == "crystalchargesmall")
                        controls[IMAGE_CRYSTAL].style = style;

                    if (style.name == "ButtonCommon")
                        controls[BUTTON_OK].style = style;

                    if (style.name == "mediumTxtFont")
                        controls[LABLE_MESSAGE].style = style;


                }
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public  void OnGUI()
    {
        if (done) return;
        // The skin lookup is retried on every draw until a skin is found.
        Initialize();

        GUI.Box(controls[BACKGROUND].rect, string.Empty, controls[BACKGROUND].style);
        controls[LABLE_MESSAGE].DisplayLableStyle();

        // A click plays the click sound and marks the screen done.
        if (controls[BUTTON_OK].DisplayButtonStyleText())
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
            done = true;
        }

    }

    public void Exit()
    {
        isActive = false;
    }
    public bool isWorkDone()
    {
        return done;
    }
}

/// <summary>
/// Either lists the game controls and friend helpers, closing on a key press or OK, or acts as a
/// loading screen. isLoadingScreen chooses which.
/// </summary>
[System.Serializable]
public class ControlsUseState : HelpScreenBase, IGUI_State
{

	//conts index constansts
	public const int BACKGROUND_OVERLAY = 0;
	public const int BUTTON_OK = 1;
	public const int LABLE_TITLE = 2;
	public const int LABLE_STEER_LEFT = 3;
	public const int LABLE_STEER_RIGHT = 4;
	public const int LABLE_BRAKE = 5;
	public const int LABLE_JUMP = 6;
	public const int LABLE_FORWARD = 7;
	public const int LABLE_PRESS_ANY_KEY = 8;
	public const int LABLE_FRIEND_TITLE = 9;
	public const int LABLE_NICO_DISC = 10;
	public const int LABLE_TWITCH_DISC = 11;
	public const int LABLE_SPIKE = 12;
    public const int BACKGROUND_TEST = 13;
    public const int BACKGROUND = 14;
	public const int CONTROLS_COUNT = 15;
	bool done = false;

    /// <summary>
    /// The caller must set this before Start, because Start picks the label text from it and
    /// Initialize picks the label's style and x position from it.
    /// </summary>
    [HideInInspector]
    public bool isLoadingScreen = false;

	public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];
	
	GUISkin gSkin = null;
	
	/// <summary>
	/// waitDuration drops by the fixed dicrementStep on each OnGUI call, not by elapsed time.
	/// Example: from 4 at 0.03 per call, it first falls below 3 on the 34th call (4 - 34 × 0.03 =
	/// 2.98).
	/// </summary>
	float waitDuration = 4;
	float dicrementStep = 0.03f;
	public void Start ()
	{

		done = false;

		for (int i = 0; i < controls.Length; i++) {
			if (controls[i] == null)
				controls[i] = new ControlBase();
		}
        controls[BACKGROUND_OVERLAY].SetRatio("BACKGROUND_OVERLAY", 51, 50, 80, 65);
		controls[BACKGROUND_OVERLAY].text=HelpScreeManager.tut.helpMsq[2];

		controls[BUTTON_OK].SetRatio("OK", 51, 54.5f, 16, 10);
		controls[BUTTON_OK].text="OK";
		
	    controls[LABLE_TITLE].SetRatio("TITLE", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.CONTROLS, ref controls[LABLE_TITLE].text);
		
		controls[LABLE_STEER_LEFT].SetRatio("LABLE_STEER_LEFT", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.STEER_LEFT, ref controls[LABLE_STEER_LEFT].text);
		
		controls[LABLE_STEER_RIGHT].SetRatio("LABLE_STEER_RIGHT", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.STEER_RIGHT, ref controls[LABLE_STEER_RIGHT].text);
		
		controls[LABLE_BRAKE].SetRatio("LABLE_BRAKE", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.BRAKE, ref controls[LABLE_BRAKE].text);
		
		controls[LABLE_JUMP].SetRatio("LABLE_JUMP", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.JUMP_CROUCH, ref controls[LABLE_JUMP].text);
		
		controls[LABLE_FORWARD].SetRatio("LABLE_FORWARD", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.MOVE_FORWARD, ref controls[LABLE_FORWARD].text);
		
		controls[LABLE_PRESS_ANY_KEY].SetRatio("PRESS_ANY_KEY", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.PRESS_ANY_KEY, ref controls[LABLE_PRESS_ANY_KEY].text);
        // The literal is set first, then MSG_LOADING is looked up into the same field and may
        // replace it.
        if (isLoadingScreen)
        {
            controls[LABLE_PRESS_ANY_KEY].text = "Loading........";
            TextList.GetString(AppStrings.MSG_LOADING, ref controls[LABLE_PRESS_ANY_KEY].text);
        }

		controls[LABLE_FRIEND_TITLE].SetRatio("LABLE_FRIEND_TITLE", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.FRIEND_ASSIST, ref controls[LABLE_FRIEND_TITLE].text);
		
		controls[LABLE_NICO_DISC].SetRatio("LABLE_NICO_DISC", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.NICO_HELP, ref controls[LABLE_NICO_DISC].text);
		
		controls[LABLE_SPIKE].SetRatio("LABLE_SPIKE", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.SPIKE_HELP, ref controls[LABLE_SPIKE].text);
		
		controls[LABLE_TWITCH_DISC].SetRatio("LABLE_TWITCH_DISC", 51, 54.5f, 16, 10);
		TextList.GetString(AppStrings.TWICH_HELP, ref controls[LABLE_TWITCH_DISC].text);

        controls[BACKGROUND_TEST].SetRatio("BACKGROUND_TEST", 50, 50, 100, 100);
        controls[BACKGROUND].SetRatio("BACKGROUND", 50, 50, 100, 100);


        if (!isLoadingScreen)
		{
			if (done)
			{
				return;
			}
		}
        
        int focus = 0;
		controls[BUTTON_OK].focusIndex = focus++;
		maxIndex = focus;
		currIndex = controls[BUTTON_OK].focusIndex;
		
		// XML values override the identical placeholder layouts set above, which is how the labels
		// end up apart on screen.
		ReadFromXML(ref controls);
		
		// Initialize runs after ReadFromXML, so the rectRatio.x it assigns to the press-any-key
		// label overrides any x read from XML.
		Initialize();
		Update();
		
		waitDuration = 4;

	}
	
	public void Initialize()
	{
		if (gSkin == null)
		{
			if (MainMenuGUI_02.mainMenu != null)
				gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
			else if (ApplicationManager.appMng != null)
				gSkin = ApplicationManager.appMng.gMainSkinFeb;
			if (gSkin != null)
			{
				for (int i = 0; i < gSkin.customStyles.Length; i++)
				{
					GUIStyle style = gSkin.customStyles[i];
					if (style.name == "TipsAndTricks_Overlay")
						controls[BACKGROUND_OVERLAY].style = style;
					
					if (style.name == "Button_Done")
						controls[BUTTON_OK].style = style;
					
					if (style.name == "Font_Controls_Title")
						controls[LABLE_TITLE].style = style;

				    // The x position is assigned inside the style loop, so it is set once per
				    // style. If the skin has no custom styles, it is never set.
				    if (isLoadingScreen)
                    {
                        if (style.name == "loadingFont")
						    controls[LABLE_PRESS_ANY_KEY].style = style;

                        controls[LABLE_PRESS_ANY_KEY].rectRatio.x = 75f;
                    }
				
					 if (style.name == "Font_Control_Keys")
					    controls[LABLE_STEER_LEFT].style = style;
					
					if (style.name == "Font_Control_Keys")
						controls[LABLE_STEER_RIGHT].style = style;

					if (style.name == "Font_Control_Keys")
						controls[LABLE_BRAKE].style = style;

					if (style.name == "Font_Control_Keys")
						controls[LABLE_JUMP].style = style;

					if (style.name == "Font_Control_Keys")
						controls[LABLE_FORWARD].style = style;

                    // The non-loading branch gives the label the shared "Font_Control_Keys" style
                    // and an x of 26.5 in place of 75.
                    if (!isLoadingScreen)
                    {
                        if (style.name == "Font_Control_Keys")
                            controls[LABLE_PRESS_ANY_KEY].style = style;

                        controls[LABLE_PRESS_ANY_KEY].rectRatio.x =26.5f;
                    }
					
					if (style.name == "Font_Controls_Title")
                        controls[LABLE_FRIEND_TITLE].style = style;
					
					if (style.name == "Font_Friend_Disc")
						controls[LABLE_NICO_DISC].style = style;
					
					if (style.name == "Font_Friend_Disc")
						controls[LABLE_TWITCH_DISC].style = style;
					
					if (style.name == "Font_Friend_Disc")
						controls[LABLE_SPIKE].style = style;

                    if (style.name == "TESTBG")
                        controls[BACKGROUND_TEST].style = style;

                    if (style.name == "UI_BG")
                        controls[BACKGROUND].style = style;

                  
					
				}
			}
			
		}
	}
	
	
	public override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// In loading mode only the full background and label are drawn and done is never set, so the
	/// screen stays until the caller stops using it.
	/// </summary>
	public void OnGUI()
	{
		if (done) return;

        if (isLoadingScreen)
        {
            GUI.Box(controls[BACKGROUND].rect, string.Empty, controls[BACKGROUND].style);
            controls[LABLE_PRESS_ANY_KEY].DisplayLableStyle();
        }
        else
        {
            GUI.Box(controls[BACKGROUND_OVERLAY].rect, string.Empty, controls[BACKGROUND_OVERLAY].style);
            controls[LABLE_TITLE].DisplayLableStyle();
            controls[LABLE_STEER_LEFT].DisplayLableStyle();
            controls[LABLE_STEER_RIGHT].DisplayLableStyle();
            controls[LABLE_BRAKE].DisplayLableStyle();
            controls[LABLE_JUMP].DisplayLableStyle();
            controls[LABLE_FORWARD].DisplayLableStyle();
            controls[LABLE_PRESS_ANY_KEY].DisplayLableStyle();
            controls[LABLE_FRIEND_TITLE].DisplayLableStyle();
            controls[LABLE_NICO_DISC].DisplayLableStyle();
            controls[LABLE_TWITCH_DISC].DisplayLableStyle();
            controls[LABLE_SPIKE].DisplayLableStyle();

        }

		if (!isLoadingScreen)
		{
            // No countdown runs in loading mode, and the OK button is not drawn until waitDuration
            // drops below 3.
            waitDuration -= dicrementStep;
            if (waitDuration < 3.0f)
            {
                // Because of short-circuit evaluation, the OK button is not drawn on a draw call
                // where a key is already down. Closing by either route clears showControlsHelp on
                // the profile.
                if (Input.anyKeyDown || GUI.Button(controls[BUTTON_OK].rect, string.Empty, controls[BUTTON_OK].style))
                {
                    done = true;
                    PlayerProfile.profile.showControlsHelp = false;
                }
            }
		}
	}
	
	/// <summary>
	/// Only marks the state inactive. Unlike the registration prompt, it leaves the main menu
	/// alone.
	/// </summary>
	public void Exit()
	{
		isActive = false;
	}
	
	public bool isWorkDone()
	{
		return done;
	}
}
