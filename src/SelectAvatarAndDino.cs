/*
 * Runs an immediate-mode GUI screen where the player picks a hero (MAX or LEENA) and a dino, and
 * sees the dino's art, speed, acceleration and agility star dots, and a random accessory image.
 * Awake runs Reset, which builds the control array, sets the default layout and then applies the
 * XML layout resource; it then runs Initialize, which binds skin styles by name and sets the
 * keyboard focus order. Start loads the starting dino profile and highlights its icon. Each frame,
 * Update handles keyboard focus, control updates and layout reload or save, and resets the
 * once-per-frame dino switch. OnGUI then draws every control and turns clicks into profile
 * changes, sounds, analytics events and the BACK or SUCCESS result passed to jobDoneDel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// ExecuteInEditMode lets Update and OnGUI run in the editor, so the updateFromXML and updateXML
/// flags can reload or save the layout without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class SelectAvatarAndDino : childGUIBase
{	
	/// <summary>
	/// Replaced in Awake by the character-and-dino skin of a MainMenuGUI_02 on the same GameObject,
	/// when one is present.
	/// </summary>
	public GUISkin gSkin;
	public GUISkin gMainSkinFeb;				// the skin of the MainMenuGUI (which contains custom styles). Use this to get the UI font
    public Texture2D backdrop;

    /// <summary>
    /// Only gets a background when backdrop is assigned, which Initialize checks.
    /// </summary>
    GUIStyle backGroundStyle = new GUIStyle();

    /// <summary>
    /// Each value is an index into controls. Its name is also the element name in the layout XML
    /// and the name passed to OnReset. Renaming a value breaks existing layout files, and
    /// CONTROLS_COUNT must stay last because it sizes the array.
    /// </summary>
    enum ControlsEnum 
	{
		BACKGROUND			= 0,
        LABLE_TITLE         = 1,
        LABLE_CHARACTER_TITLE = 2,
		BUTTON_MAX			= 3,
		BUTTON_LEENA		= 4,
        BOX_AVATAR_SELECT   = 5,
        LABLE_DINO_TITLE    = 6,
        LABLE_DINO_NAME     = 7,
        PICTURE_DINO        = 8,
		LABLE_SPEED			= 9,
		LABLE_ACCELERATION	= 10,
		LABLE_AGILITY		= 11,
		LABLE_ACCESORY		= 12,
		SLIDER_SPEED		= 13,
		SLIDER_ACCELERATION	= 14,
		SLIDER_AGILITY		= 15,
        SLIDER_DOT_GAP      = 16,
        PICTURE_ACCESORY    = 17,
		BUTTON_PREV_DINO	= 18,
		BUTTON_NEXT_DINO	= 19,
		BUTTON_BACK			= 20,
		BUTTON_NEXT			= 21,
        ACCESSORY_IMAGE     = 22,
        ACCESSORY_BG        = 23,

        DINOFRAME = 24,
        STEP_CIRCLE1 = 25,
        STEP_CIRCLE2 = 26,
		DOTS_BG             = 27,
		ACCESSORY_FRAME     = 28,
        FULL_SCREEN         = 29,
        FULL_SCREEN_MIN     = 30,
        BACKGROUND_OVERLAY  = 31,
        DINO_ICON_1         = 32,
        DINO_ICON_2         = 33,
        DINO_ICON_3         = 34,
        DINO_ICON_4         = 35,
        CONTROLS_COUNT      = 36
    }

    /// <summary>
    /// One entry per ControlsEnum value below CONTROLS_COUNT. Reset fills any null slot, and
    /// Initialize and OnGUI assume no slot is null.
    /// </summary>
    public ControlBase[]	controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];

    /// <summary>
    /// Focus slot currently selected by keyboard, in the range 0 to maxIndex-1. Initialize starts
    /// it on the MAX button, and clicking a button moves it to that button's focusIndex.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Number of focus slots handed out in Initialize, which is 5. Keyboard navigation wraps at
    /// this value.
    /// </summary>
    private int maxIndex;

    /// <summary>
    /// When false, OnGUI returns before drawing anything. Initialize sets it to true.
    /// </summary>
    bool showGUI = true;

    /// <summary>
    /// Defaults that Start replaces with the DinoLibrary values only when
    /// DinoLibrary.IsInitialized() returns true.
    /// </summary>
    float maxSpeed = 60.0f;
    float maxAcceleration = 10.0f;
    float maxAgility = 80.0f;

	GUIStyle VelriNor_Select_Style = new GUIStyle();
	GUIStyle Leena_Select_Style = new GUIStyle();
    GUIStyle GALLIMIMUS_Style = new GUIStyle();
    GUIStyle STEGOSAURUS_Style = new GUIStyle();
    GUIStyle BABY_TREX_Style = new GUIStyle();
    GUIStyle VELECIRAPTOR_Style = new GUIStyle();
    GUIStyle lockedDino_Style = new GUIStyle();
    GUIStyle GALLIMIMUS_LOCKED_Style = new GUIStyle();
    GUIStyle STEGOSAURUS_LOCKED_Style = new GUIStyle();
    GUIStyle BABY_TREX_LOCKED_Style = new GUIStyle();
    GUIStyle VELECIRAPTOR_LOCKED_Style = new GUIStyle();
    GUIStyle DINOFRAME_Style = new GUIStyle();

    /// <summary>
    /// Accessory styles indexed by the number after "Accessory_" in the style name. Slots with no
    /// matching style stay null.
    /// </summary>
    List<GUIStyle> accessories = new List<GUIStyle>();
    GUIStyle accessoryBG = new GUIStyle();

    /// <summary>
    /// These four arrays are indexed with (int)currDino.dinoType and with the icon loop position
    /// 0–3. Initialize fills slot 0 with BTrex, 1 with Stg, 2 with Galli and 3 with Vic art, so
    /// this order must match the DINOS numbering. Slot 4 is never filled.
    /// </summary>
    GUIStyle[] dinoBigSelected = new GUIStyle[5];
    GUIStyle[] dinoBigLocked = new GUIStyle[5];
    GUIStyle[] dinoIcon = new GUIStyle[5];
    GUIStyle[] dinoIconSelected = new GUIStyle[5];

	/// <summary>
	/// Profile of the dino on show. Update fetches one while it is null, and several blocks in
	/// OnGUI only draw when it is set.
	/// </summary>
	private PlayerDinoProfile currDino = null;

	/// <summary>
	/// Chosen by CalculateDots; stays at its previous value when the random index falls outside the
	/// accessory list.
	/// </summary>
	private GUIStyle currAccessory;

    /// <summary>
    /// Update sets this to true every frame, and the first dino-icon click handled in OnGUI sets it
    /// to false. OnGUI can run several times per frame, so this allows at most one dino change per
    /// frame.
    /// </summary>
    bool getNextDino = true;

	/// <summary>
	/// Time of the last dino-icon click or of enabling. Buttons react only once
	/// Time.realtimeSinceStartup is more than 0.3 s past it. For example, with waitTime 10.0, a
	/// click at 10.2 is ignored and a click at 10.31 is accepted.
	/// </summary>
	public float waitTime;

    /// <summary>
    /// Number of dots drawn for each stat. CalculateDots overwrites them from the current dino's
    /// star counts.
    /// </summary>
    int speedDots = 3;
    int accelerationDots = 2;
    int AgilityDots = 3;

	float speedSliderValue = 10.0f;
	float accelerationSliderValue = 10.0f;
	float agilitySliderValue = 10.0f;
    public int dinoCount = 3;

	/// <summary>
	/// Can run more than once, from both Awake and Start. Each pass re-binds styles by assignment,
	/// and accessories are written by index rather than appended, so repeating it leaves the same
	/// state. Every controls slot must be non-null first, which Reset ensures.
	/// </summary>
	private void Initialize()
	{
		if (backdrop!=null)
		{
            backGroundStyle.normal.background = backdrop;
		}

        // Passes each control the name of its enum value, using the same names that ReadFromXML
        // and CheckXMLUpdate use as element names.
        for (int i = 0; i < controls.Length; i++)
		{
            ControlsEnum index = (ControlsEnum)i;
            controls[i].OnReset(index.ToString());
		}

        // Scans the character library for the MAX and LEENA display images. The scan stops early
        // once both are found, and any image not found keeps its inspector value.
        if (ApplicationManager.appMng != null)
        {
            CharacterInfo[] charList = ApplicationManager.appMng.characterLib.charInfo;
			for(int j = 0; j < charList.Length; j++)
            {
                if (charList[j].charType == CHARACTERS.MAX)
                {
                    maxImageUI = charList[j].displayImageUI;
                }
                else if (charList[j].charType == CHARACTERS.LEENA)
                {
                    leenaImageUI = charList[j].displayImageUI;
                }

                // Both fields are checked, so the scan breaks only after both characters have
                // matched. The check also passes at once if both fields were already filled in the
                // inspector.
                if (maxImageUI != null && leenaImageUI != null)
                {
                    break;
                }
            }
        }

        // Binds styles by exact, case-sensitive name. Several if statements can match the same
        // style, and a name that matches nothing leaves its target unchanged, often as an empty
        // GUIStyle or null.
        if (gMainSkinFeb != null)
		{
            for (int i = 0; i < gMainSkinFeb.customStyles.Length; i++)
			{
				GUIStyle style = gMainSkinFeb.customStyles [i];

                if (style.name == "UI_BG")
				{
					controls [(int)ControlsEnum.BACKGROUND].style = style;
				}

                if (style.name == "UserSelection_Overlay")
                {
                    controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style = style;
                }
                
                if (style.name == "Font_Choose_Hero")
				{
					controls [(int)ControlsEnum.LABLE_CHARACTER_TITLE].style = style;
				}

                if (style.name == "Font_Choose_Dino")
				{
					controls [(int)ControlsEnum.LABLE_DINO_TITLE].style = style;
				}
				if(style.name == "Img_Max")
				{
					controls[(int)ControlsEnum.BUTTON_MAX].style = style;
				}
				if(style.name == "Img_Leena")
				{
					controls[(int)ControlsEnum.BUTTON_LEENA].style = style;
				}
                if (style.name == "Img_MaxSelect")
                {
                    VelriNor_Select_Style = style;
                }
                if (style.name == "Img_LeenaSelect")
                {
                    Leena_Select_Style = style;
                }
				if(style.name == "Img_BTRex_Big")
				{
					dinoBigSelected[0] = style;
				}
				if(style.name == "Img_Galli_Big")
				{
					dinoBigSelected[2] = style;
				}
				if(style.name == "Img_Stg_Big")
				{
					dinoBigSelected[1] = style;
				}
				if(style.name == "Img_Vic_Big")
				{
					dinoBigSelected[3] = style;
				}
                if (style.name == "Img_BTrex_Big_Locked")
                {
                    dinoBigLocked[0] = style;
                }
                if (style.name == "Img_Galli_Big_Locked")
                {
                    dinoBigLocked[2] = style;
                }
                if (style.name == "Img_Stg_Big_Locked")
                {
                    dinoBigLocked[1] = style;
                }
                if (style.name == "Img_Vic_Big_Locked")
                {
                    dinoBigLocked[3] = style;
                }
				if(style.name == "Img_BTrex_Small")
				{
					dinoIcon[0] = style;
				}
				if(style.name == "Img_Galli_Small")
				{
					dinoIcon[2] = style;
				}
				if(style.name == "Img_Stg_Small")
				{
					dinoIcon[1] = style;
				}
				if(style.name == "Img_Vic_Small")
				{
					dinoIcon[3] = style;
				}
				if(style.name == "Img_BTrex_Small_Select")
				{
					dinoIconSelected[0] = style;
				}
				if(style.name == "Img_Galli_Small_Select")
				{
					dinoIconSelected[2] = style;
				}
				if(style.name == "Img_Stg_Small_Select")
				{
					dinoIconSelected[1] = style;
				}
				if(style.name == "Img_Vic_Small_Select")
				{
					dinoIconSelected[3] = style;
				}

                // The same "Font_Ability" style is given to all three stat labels.
                if (style.name == "Font_Ability")
                {
                    controls[ (int)ControlsEnum.LABLE_SPEED ].style = style;
                }
                if (style.name == "Font_Ability")
                {
                    controls[ (int)ControlsEnum.LABLE_ACCELERATION ].style = style;
                }
                if (style.name == "Font_Ability")
                {
                    controls[ (int)ControlsEnum.LABLE_AGILITY ].style = style;
                }

				if(style.name == "Dot_Pink")
				{
                    controls[(int)ControlsEnum.SLIDER_SPEED].style = style;
				}
				if(style.name == "Dot_Orange")
				{
                    controls[(int)ControlsEnum.SLIDER_ACCELERATION].style = style;
				}
				if(style.name == "Dot_Blue")
				{
                    controls[(int)ControlsEnum.SLIDER_AGILITY].style = style;
				}

				if(style.name == "Dots_BG")
				{
					controls[ (int)ControlsEnum.DOTS_BG ].style = style;
				}

				if(style.name == "accessoryFrame")
				{
					controls[ (int)ControlsEnum.ACCESSORY_FRAME ].style = style;
				}

				// if the frame we're looking at has an accessory name, add it to our list
				if (style.name.Contains("Accessory"))
				{
					
					// Any style whose name contains "Accessory" must be named "Accessory_<n>" with
					// a non-negative integer n, or Convert.ToInt32 throws. The lowercase
					// "accessoryFrame" does not match. For "Accessory_3" on an empty list, four
					// null slots (0–3) are added and slot 3 receives the style.
					string numberFix = style.name.Replace("Accessory_", string.Empty);
					int accessoryNumber = System.Convert.ToInt32(numberFix);
					// Grows the list with nulls until the index exists, so styles can arrive in
					// any order.
					while (accessories.Count <= accessoryNumber)
					{
						accessories.Add(null);
					}
					accessories[accessoryNumber] = style;
				}
				
				// Back button
                if (style.name == "Button_Back")
				{
					controls [(int)ControlsEnum.BUTTON_BACK].style = style;
				}
				// Next button
                if (style.name == "Button_Next")
				{
					controls [(int)ControlsEnum.BUTTON_NEXT].style = style;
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


        // Only these five controls get focus slots, in this order: BACK 0, MAX 1, LEENA 2,
        // NEXT_DINO 3, NEXT 4. Tab and the arrow keys step through them in this order.
        int focus = 0;
        
        controls[(int)ControlsEnum.BUTTON_BACK].focusIndex = focus++;
        controls[(int)ControlsEnum.BUTTON_MAX].focusIndex = focus++;
        controls[(int)ControlsEnum.BUTTON_LEENA].focusIndex = focus++;
        controls[(int)ControlsEnum.BUTTON_NEXT_DINO].focusIndex = focus++;
        controls[(int)ControlsEnum.BUTTON_NEXT].focusIndex = focus++;

        // focus is 5 after the five increments, so keyboard navigation wraps after slot 4.
        maxIndex = focus;
        currIndex = controls[(int)ControlsEnum.BUTTON_MAX].focusIndex;

        showGUI = true;
	}

    public Texture2D maxImageUI;
    public Texture2D leenaImageUI;

	/// <summary>
	/// Also the MonoBehaviour callback the editor calls when the component is reset. It creates any
	/// missing controls, sets the default layout for each control, and then loads the XML layout.
	/// </summary>
	private void Reset()
	{
		
		for (int i = 0; i < controls.Length; i++)
		{
			if (controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}


		// The user's can choose which character they want; Max or Leena
		
        // Background
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x			= 50.0f;
		// Layout values below are rectRatio numbers, which ControlBase works with.
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y			= 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width		= 100.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height		= 100.0f;
		
        // Main Title
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x			= 20.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y			= 10.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width		= 40.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height	= 5.0f;
		TextList.GetString(AppStrings.CHARACTER_SELECTION, ref controls[(int)ControlsEnum.LABLE_TITLE].text);
		
        // Choose a character Title
		controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].rectRatio.x			= 17.0f;
		controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].rectRatio.y			= 17.0f;
		controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].rectRatio.width		= 20.0f;
		controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].rectRatio.height	= 5.0f;
		TextList.GetString(AppStrings.CHOOSE_HERO, ref controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].text);

		// Pick your character
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.x			= 25.35f;
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.y			= 37.96f;
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.width		= 19.33f;
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.height		= 20.2f;
		controls[(int)ControlsEnum.BUTTON_MAX].text = "MAX";

		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.x			= 25.35f;
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.y			= 63.95f;
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.width		= 19.33f;
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.height		= 20.2f;
		controls[(int)ControlsEnum.BUTTON_LEENA].text = "LEENA";
		
		controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rectRatio.x			= 25.0f;
		controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rectRatio.y			= 35.0f;
		controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rectRatio.width		= 18.0f;
		controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rectRatio.height		= 25.0f;

		// Choose a Dino images
		controls[(int)ControlsEnum.LABLE_DINO_TITLE].rectRatio.x			= 48.0f;
		controls[(int)ControlsEnum.LABLE_DINO_TITLE].rectRatio.y			= 17.0f;
		controls[(int)ControlsEnum.LABLE_DINO_TITLE].rectRatio.width		= 25.0f;
		controls[(int)ControlsEnum.LABLE_DINO_TITLE].rectRatio.height		= 5.0f;
		TextList.GetString(AppStrings.CHOOSE_DINO, ref controls[(int)ControlsEnum.LABLE_DINO_TITLE].text);

		controls[(int)ControlsEnum.LABLE_DINO_NAME].rectRatio.x			= 70.24f;
		controls[(int)ControlsEnum.LABLE_DINO_NAME].rectRatio.y			= 27.5f;
		controls[(int)ControlsEnum.LABLE_DINO_NAME].rectRatio.width		= 25.0f;
		controls[(int)ControlsEnum.LABLE_DINO_NAME].rectRatio.height		= 5.0f;
		controls[(int)ControlsEnum.LABLE_DINO_NAME].text = "Dino Name";

        controls[(int)ControlsEnum.PICTURE_DINO].rectRatio.x = 63.9f;
        controls[(int)ControlsEnum.PICTURE_DINO].rectRatio.y = 44.0f;
        controls[(int)ControlsEnum.PICTURE_DINO].rectRatio.width = 26.0f;
        controls[(int)ControlsEnum.PICTURE_DINO].rectRatio.height = 22.39f;
        controls[(int)ControlsEnum.PICTURE_DINO].text = "Image not found";


        // Let the user see what benifits the selected Dino offers the player
        controls[(int)ControlsEnum.LABLE_SPEED].rectRatio.x			= 49.0f;
		controls[(int)ControlsEnum.LABLE_SPEED].rectRatio.y			= 54.0f;
		controls[(int)ControlsEnum.LABLE_SPEED].rectRatio.width		= 25.0f;
		controls[(int)ControlsEnum.LABLE_SPEED].rectRatio.height		= 5.0f;
		TextList.GetString(AppStrings.SPEED, ref controls[(int)ControlsEnum.LABLE_SPEED].text);

		controls[(int)ControlsEnum.LABLE_ACCELERATION].rectRatio.x		= 49.0f;
		controls[(int)ControlsEnum.LABLE_ACCELERATION].rectRatio.y		= 62.0f;
		controls[(int)ControlsEnum.LABLE_ACCELERATION].rectRatio.width	= 25.0f;
		controls[(int)ControlsEnum.LABLE_ACCELERATION].rectRatio.height	= 5.0f;
		TextList.GetString(AppStrings.ACCELERATION, ref controls[(int)ControlsEnum.LABLE_ACCELERATION].text);
		
		controls[(int)ControlsEnum.LABLE_AGILITY].rectRatio.x			= 49.0f;
		controls[(int)ControlsEnum.LABLE_AGILITY].rectRatio.y			= 70.0f;
		controls[(int)ControlsEnum.LABLE_AGILITY].rectRatio.width		= 25.0f;
		controls[(int)ControlsEnum.LABLE_AGILITY].rectRatio.height		= 5.0f;
		TextList.GetString(AppStrings.AGILITY, ref controls[(int)ControlsEnum.LABLE_AGILITY].text);
		
		// These controls will be the dot images next to the labels
        controls[(int)ControlsEnum.SLIDER_SPEED].rectRatio.x = 46.23f;
        controls[(int)ControlsEnum.SLIDER_SPEED].rectRatio.y = 61.8f;
        controls[(int)ControlsEnum.SLIDER_SPEED].rectRatio.width = 3.0f;
        controls[(int)ControlsEnum.SLIDER_SPEED].rectRatio.height = 3.7f;
		
		controls[(int)ControlsEnum.SLIDER_ACCELERATION].rectRatio.x		= 46.27f;
		controls[(int)ControlsEnum.SLIDER_ACCELERATION].rectRatio.y		= 67.01f;
		controls[(int)ControlsEnum.SLIDER_ACCELERATION].rectRatio.width	= 3.0f;
		controls[(int)ControlsEnum.SLIDER_ACCELERATION].rectRatio.height	= 3.7f;

		controls[(int)ControlsEnum.SLIDER_AGILITY].rectRatio.x			= 46.11f;
		controls[(int)ControlsEnum.SLIDER_AGILITY].rectRatio.y			= 72.1f;
		controls[(int)ControlsEnum.SLIDER_AGILITY].rectRatio.width		= 3.0f;
		controls[(int)ControlsEnum.SLIDER_AGILITY].rectRatio.height		= 3.7f;

		controls[(int)ControlsEnum.SLIDER_DOT_GAP].rectRatio.x			= 47.0f;
		controls[(int)ControlsEnum.SLIDER_DOT_GAP].rectRatio.y			= 75.0f;
		controls[(int)ControlsEnum.SLIDER_DOT_GAP].rectRatio.width		= 2.7f;		// sets the gap between dots
		controls[(int)ControlsEnum.SLIDER_DOT_GAP].rectRatio.height		= 5.0f;

		// Accessory images
		controls[(int)ControlsEnum.LABLE_ACCESORY].rectRatio.x			= 73.0f;
		controls[(int)ControlsEnum.LABLE_ACCESORY].rectRatio.y			= 54.0f;
		controls[(int)ControlsEnum.LABLE_ACCESORY].rectRatio.width		= 25.0f;
		controls[(int)ControlsEnum.LABLE_ACCESORY].rectRatio.height		= 5.0f;
		controls[(int)ControlsEnum.LABLE_ACCESORY].text = "Accesory";
		
		controls[(int)ControlsEnum.PICTURE_ACCESORY].rectRatio.x		= 70.0f;
		controls[(int)ControlsEnum.PICTURE_ACCESORY].rectRatio.y		= 66.0f;
		controls[(int)ControlsEnum.PICTURE_ACCESORY].rectRatio.width	= 20.0f;
		controls[(int)ControlsEnum.PICTURE_ACCESORY].rectRatio.height	= 20.0f;

		// Previous dino button
		controls[(int)ControlsEnum.BUTTON_PREV_DINO].rectRatio.x		= 45.5f;
		controls[(int)ControlsEnum.BUTTON_PREV_DINO].rectRatio.y		= 43.0f;
		controls[(int)ControlsEnum.BUTTON_PREV_DINO].rectRatio.width	= 9.0f;
		controls[(int)ControlsEnum.BUTTON_PREV_DINO].rectRatio.height	= 12.0f;

		// Next dino button
		controls[(int)ControlsEnum.BUTTON_NEXT_DINO].rectRatio.x		= 79.5f;
		controls[(int)ControlsEnum.BUTTON_NEXT_DINO].rectRatio.y		= 43.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT_DINO].rectRatio.width	= 9.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT_DINO].rectRatio.height	= 12.0f;

		// Skip to the previous screen
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x				= 25.36f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y				= 81.9f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width			= 16.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height		= 8.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].text = "Back";

		// Skip to the next screen
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.x				= 63.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.y				= 81.76f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.width			= 16.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.height		= 6.0f;
		TextList.GetString(AppStrings.NEXT, ref controls[(int)ControlsEnum.BUTTON_NEXT].text);

		controls[(int)ControlsEnum.ACCESSORY_IMAGE].rectRatio.x			= 63.0f;
		controls[(int)ControlsEnum.ACCESSORY_IMAGE].rectRatio.y			= 81.76f;
		controls[(int)ControlsEnum.ACCESSORY_IMAGE].rectRatio.width		= 16.0f;
		controls[(int)ControlsEnum.ACCESSORY_IMAGE].rectRatio.height	= 6.0f;

		controls[(int)ControlsEnum.ACCESSORY_BG].rectRatio.x			= 63.0f;
		controls[(int)ControlsEnum.ACCESSORY_BG].rectRatio.y			= 81.76f;
		controls[(int)ControlsEnum.ACCESSORY_BG].rectRatio.width		= 16.0f;
		controls[(int)ControlsEnum.ACCESSORY_BG].rectRatio.height		= 6.0f;

		controls[(int)ControlsEnum.DINOFRAME].rectRatio.x				= 63.9f;
		controls[(int)ControlsEnum.DINOFRAME].rectRatio.y				= 44.0f;
		controls[(int)ControlsEnum.DINOFRAME].rectRatio.width			= 30.0f;
		controls[(int)ControlsEnum.DINOFRAME].rectRatio.height			= 30.0f;
		controls[(int)ControlsEnum.DINOFRAME].text						= "Image not found";
		
		controls[(int)ControlsEnum.STEP_CIRCLE1].rectRatio.x			= 63.9f;
		controls[(int)ControlsEnum.STEP_CIRCLE1].rectRatio.y			= 44.0f;
		controls[(int)ControlsEnum.STEP_CIRCLE1].rectRatio.width		= 30.0f;
		controls[(int)ControlsEnum.STEP_CIRCLE1].rectRatio.height		= 30.0f;

		controls[(int)ControlsEnum.STEP_CIRCLE2].rectRatio.x			= 63.9f;
		controls[(int)ControlsEnum.STEP_CIRCLE2].rectRatio.y			= 44.0f;
		controls[(int)ControlsEnum.STEP_CIRCLE2].rectRatio.width		= 30.0f;
		controls[(int)ControlsEnum.STEP_CIRCLE2].rectRatio.height		= 30.0f;

		controls[(int)ControlsEnum.DOTS_BG].rectRatio.x					= 63.9f;
		controls[(int)ControlsEnum.DOTS_BG].rectRatio.y					= 44.0f;
		controls[(int)ControlsEnum.DOTS_BG].rectRatio.width				= 30.0f;
		controls[(int)ControlsEnum.DOTS_BG].rectRatio.height			= 30.0f;

		controls[(int)ControlsEnum.ACCESSORY_FRAME].rectRatio.x			= 63.9f;
		controls[(int)ControlsEnum.ACCESSORY_FRAME].rectRatio.y			= 44.0f;
		controls[(int)ControlsEnum.ACCESSORY_FRAME].rectRatio.width		= 30.0f;
		controls[(int)ControlsEnum.ACCESSORY_FRAME].rectRatio.height	= 30.0f;

        controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.x = 98.0f;
        controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.y = 98.0f;
        controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.width = 4.0f;
        controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.height = 4.0f;

        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.x = 98.0f;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.y = 98.0f;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.width = 4.0f;
        controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.height = 4.0f;


        // Runs last, so entries in the layout resource can replace the defaults set above.
        ReadFromXML();
	}

	/// <summary>
	/// Takes both skins from a MainMenuGUI_02 on the same GameObject. If there is none, the
	/// inspector values are kept.
	/// </summary>
	void Awake()
	{
		
        MainMenuGUI_02 mainGUI = GetComponent<MainMenuGUI_02>();

        if (mainGUI != null)
        {
            gSkin = mainGUI.charAndDinoSkin;
        }

        if (mainGUI != null)
        {
            gMainSkinFeb = mainGUI.gMainSkinFeb;		// Use this to get the MAIN UI GUI FONT
        }
        // Reset must come first, because Initialize dereferences every controls slot that Reset
        // makes sure exists.
        Reset();
		Initialize();
	}

	// Use this for initialization
	void Start () 
	{
		// Runs Initialize again, after Awake's pass.
		Initialize();
		
        // Every time the screen starts, the chosen dino resets to BABY_TREX and its profile
        // becomes currDino.
        PlayerProfile.profile.playerDino = DINOS.BABY_TREX;

        PlayerProfile.profile.GetDinoProfile(PlayerProfile.profile.playerDino, ref currDino);

        // Icon controls DINO_ICON_1..4 map to dino numbers 0..3. The icon matching currDino gets
        // its selected style, and null styles are skipped so the control keeps its current look.
        int dinoIndex = 0;
        for (int i = (int)ControlsEnum.DINO_ICON_1; i <= (int)ControlsEnum.DINO_ICON_4; i++)
        {
            if ((int)currDino.dinoType == dinoIndex)
            {
                if (dinoIconSelected[dinoIndex] != null)
                {
                    controls[i].style = dinoIconSelected[dinoIndex];
                }
            }
            else if (dinoIcon[dinoIndex] != null)
            {
                controls[i].style = dinoIcon[dinoIndex];
            }
            dinoIndex++;
        }

		// Must run after currDino is loaded, because it reads currDino's star counts.
		CalculateDots ();

		// The max stat values come from the library only after it reports it is initialized.
		// Otherwise the field defaults 60, 10 and 80 stay.
		if (DinoLibrary.IsInitialized ())
		{
			maxSpeed = DinoLibrary.dl.maxSpeed;
			maxAcceleration = DinoLibrary.dl.maxAcceleration;
			maxAgility = DinoLibrary.dl.maxAgility;
		}
		
	}

    /// <summary>
    /// Loads a Resources TextAsset named after the runtime type name. Each XML element that has
    /// attributes and whose name is a ControlsEnum value hands its attributes to that control. If
    /// the resource is missing, nothing is read, but updateFromXML is still cleared.
    /// </summary>
    void ReadFromXML()
    {
        string filename = this.GetType().ToString();

        // Load the file
        TextAsset levelFile = (TextAsset)Resources.Load(filename, typeof(TextAsset));

        if (levelFile != null)
        {
            Debug.Log(" reading " + filename);

            StringReader stringReader = new StringReader(levelFile.ToString());

            XmlTextReader textReader = new XmlTextReader(stringReader);
            // A null resolver stops the reader from fetching external DTDs or entities.
            textReader.XmlResolver = null;

            if (!textReader.EOF)
            {
                while (textReader.Read())
                {
                    XmlNodeType nType = textReader.NodeType;

                    // if node type is an element
                    if (nType == XmlNodeType.Element)
                    {
                        Debug.Log(textReader.Name + "  " + textReader.Value);

                        if (textReader.HasAttributes)
                        {
                            // Only a fallback value. It is replaced by the parsed name before it
                            // is used.
                            ControlsEnum controlName = ControlsEnum.BACKGROUND;

                            // An element name that is not a ControlsEnum value makes Enum.Parse
                            // throw. The exception is logged and reading continues with the next
                            // node, so one bad element does not stop the rest of the layout
                            // loading.
                            try
                            {
                                // Parse the xml node element and find the control index
                                controlName = (ControlsEnum)System.Enum.Parse(typeof(ControlsEnum), textReader.Name);
                                controls[(int)controlName].ReadFromXML(ref textReader);
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                    }
                }
            }

            Debug.Log(" finished reading " + filename);
        }

        // Clearing the flag makes a reload requested from the inspector run once.
        updateFromXML = false;
    }

    /// <summary>
    /// Setting this makes the next keyboard/update pass call ReadFromXML, which clears it again.
    /// </summary>
    public bool updateFromXML = false;
    public bool updateXML = false;
	public int startIndex = 0;
    /// <summary>
    /// Writes the current layout back to the XML resource file when updateXML is set. The file is
    /// only written if it already exists at the relative editor path. The flag is cleared whether
    /// or not the write happened, so each request is tried once.
    /// </summary>
    private void CheckXMLUpdate()
    {
        if (updateXML)
        {
            // Relative to the process working directory, which in the editor is normally the
            // project folder.
            string directory = @".\Assets\Resources\";
            string filename = this.GetType().ToString() + ".xml";

            if (File.Exists(directory + filename))
            {
                XmlTextWriter textWriter = new XmlTextWriter(directory + filename, null);

                textWriter.Formatting = Formatting.Indented;

                textWriter.WriteStartDocument();

                textWriter.WriteStartElement("Control");

                // One element per ControlsEnum value from 0 to 35 under a single "Control" root.
                // CONTROLS_COUNT is not written because the loop stops at controls.Length.
                for (int i = 0; i < controls.Length; i++)
                {
                    textWriter.WriteStartElement(((ControlsEnum)i).ToString());

                    controls[i].WriteToXML(ref textWriter);

                    textWriter.WriteEndElement();
                }

                textWriter.WriteEndElement();

                textWriter.WriteEndDocument();

                textWriter.Close();

                Debug.Log(filename + " updated");
            }
            else
            {
                Debug.Log(filename + " notFound");
            }

            updateXML = false;
        }
    }

    /// <summary>
    /// Moves the keyboard focus slot, updates every control, then handles pending XML reload or
    /// save requests.
    /// </summary>
    private void CheckKeyboardFocusAndUpdate()
    {
		// Tab and Right arrow step forward with wraparound. For example, from slot 4, one step
		// gives 5, which is at least maxIndex 5, so it wraps to 0. Left arrow steps back, and from
		// 0 it wraps to 4.
		if (  Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.RightArrow) )
		{
			currIndex++;
			
			if (currIndex >= maxIndex)
			{
				currIndex = 0;
			}
		}
		else if ( Input.GetKeyDown(KeyCode.LeftArrow) )
		{
			currIndex--;
			
			if (currIndex < 0)
			{
				currIndex = maxIndex - 1;
			}
		}

        // Controls with a focusIndex of 0 or more are updated with the current focus slot. All
        // others get the plain Update.
        if (controls != null)
        {
            for (int i = 0; i < controls.Length; i++)
            {
                if (controls[i].focusIndex > -1)
                {
                    controls[i].Update(currIndex, true);
                }
                else
                {
                    controls[i].Update();
                }
            }
        }

        // Called once, after every control has been updated for this frame.
        ControlBase.UpdateSelectedControl();
        

        if (updateFromXML)
        {
            ReadFromXML();
        }

        CheckXMLUpdate();
	}

	/// <summary>
	/// Runs before the frame's OnGUI passes. It fills in a dino if none is set, handles input, then
	/// re-arms the once-per-frame dino switch.
	/// </summary>
	void Update()
	{
		// If Start could not supply a profile, the next dino for DINO_CHARGE mode is fetched. Dots
		// are then recomputed so the display matches it.
		if (currDino == null)
		{
            PlayerProfile.profile.GetNextDinoProfile(GAME_MODE.DINO_CHARGE, ref currDino);
			CalculateDots();
		}

        CheckKeyboardFocusAndUpdate();

        // Re-arms the one-dino-change-per-frame limit that OnGUI uses.
        getNextDino = true;
	}


	
	/// <summary>
	/// Copies the three star counts from currDino into the dot counts and picks a random accessory
	/// style. It does nothing unless both currDino and DinoLibrary.dl are set.
	/// </summary>
	void CalculateDots()
	{
        if (currDino != null && DinoLibrary.dl != null)
        {
            int accessoryNumber = -1;
            speedDots = currDino.SpeedStars;
            accelerationDots = currDino.AccelerationStars;
            AgilityDots = currDino.agilityStars;

            // The int version of Random.Range excludes its upper bound, so this gives 13 to 29.
            accessoryNumber = UnityEngine.Random.Range(13, 30);

            // An index at or past the end of the list leaves currAccessory unchanged. For example,
            // if the largest accessory is Accessory_20, the list has 21 slots, and a roll of 25 is
            // skipped. A slot that was padded with null can still be chosen.
            if (accessoryNumber != -1 && accessoryNumber < accessories.Count)
            {
                currAccessory = accessories[accessoryNumber];
            }
        }
	}

    /// <summary>
    /// Draws in a fixed order. Backgrounds and titles come first, then the avatar buttons, the dino
    /// panel, Back/Next, the fullscreen toggle, and last the brightness overlay, which is drawn
    /// over everything else.
    /// </summary>
    void OnGUI()
    {


        if (!showGUI)
        {
            return;
        }

        // Applies to plain GUI calls for the rest of this pass. Controls drawn with an explicit
        // style are not affected.
        if (gMainSkinFeb != null) // please over ride the GUI.SKIN with the skin we want to use
        {
            GUI.skin = gMainSkinFeb;
        }

       

        // Draw Background
        GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty, controls[(int)ControlsEnum.BACKGROUND].style);
        GUI.Box(controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rect, string.Empty, controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style);

        // Draw Caracter Text
        GUI.Label(controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].rect, controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].text, controls[(int)ControlsEnum.LABLE_CHARACTER_TITLE].style);
        
        // Draw Dino Text
        GUI.Label(controls[(int)ControlsEnum.LABLE_DINO_TITLE].rect, controls[(int)ControlsEnum.LABLE_DINO_TITLE].text, controls[(int)ControlsEnum.LABLE_DINO_TITLE].style);

		GUI.Label(controls [(int)ControlsEnum.LABLE_SPEED].rect, controls [(int)ControlsEnum.LABLE_SPEED].text, controls [(int)ControlsEnum.LABLE_SPEED].style);
		GUI.Label(controls [(int)ControlsEnum.LABLE_ACCELERATION].rect, controls [(int)ControlsEnum.LABLE_ACCELERATION].text, controls [(int)ControlsEnum.LABLE_ACCELERATION].style);
		GUI.Label(controls [(int)ControlsEnum.LABLE_AGILITY].rect, controls [(int)ControlsEnum.LABLE_AGILITY].text, controls [(int)ControlsEnum.LABLE_AGILITY].style);

        // The stored style is the unselected look. For this one draw it is swapped for the
        // selected style if MAX is the current avatar, and then restored, so the selected style
        // never stays in the control.
        GUIStyle ownStyle = controls[(int)ControlsEnum.BUTTON_MAX].style;

		if (PlayerProfile.profile.playerAvatar == CHARACTERS.MAX)
		{
			controls[(int)ControlsEnum.BUTTON_MAX].style = VelriNor_Select_Style;
		}

        // Ignored within 0.3 s of waitTime. A click does not update waitTime, so repeated avatar
        // clicks are not debounced against each other.
        if (controls[(int)ControlsEnum.BUTTON_MAX].DisplayButtonStyle() && (waitTime + 0.3f < Time.realtimeSinceStartup))
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Select);

            currIndex = controls[(int)ControlsEnum.BUTTON_MAX].focusIndex;
            PlayerProfile.profile.playerAvatar = CHARACTERS.MAX;

			// Moves the selection box to the chosen button's row by copying both the ratio and the
			// current rect y values.
			controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rectRatio.y = controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.y;
			controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rect.y = controls[(int)ControlsEnum.BUTTON_MAX].rect.y;
			
		}

		// Restores the unselected style whether or not the swap happened.
		controls[(int)ControlsEnum.BUTTON_MAX].style = ownStyle;
		
        ownStyle = controls[(int)ControlsEnum.BUTTON_LEENA].style;

        if (PlayerProfile.profile.playerAvatar == CHARACTERS.LEENA)
        {
            controls[(int)ControlsEnum.BUTTON_LEENA].style = Leena_Select_Style;
        }

        if (controls[(int)ControlsEnum.BUTTON_LEENA].DisplayButtonStyle() && (waitTime + 0.3f < Time.realtimeSinceStartup))
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Select);

            currIndex = controls[(int)ControlsEnum.BUTTON_LEENA].focusIndex;
            PlayerProfile.profile.playerAvatar = CHARACTERS.LEENA;

			controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rectRatio.y = controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.y;
			controls[(int)ControlsEnum.BOX_AVATAR_SELECT].rect.y = controls[(int)ControlsEnum.BUTTON_LEENA].rect.y;
        }

        controls[(int)ControlsEnum.BUTTON_LEENA].style = ownStyle;

        GUI.Box(controls[(int)ControlsEnum.DINOFRAME].rect, string.Empty, DINOFRAME_Style);

		// The dino art, stat dots and dino icons are only drawn and clickable once a profile with
		// base info is loaded.
		if (currDino != null && currDino.baseDinoInfo != null)
		{
			if (!currDino.locked)
			{
				GUI.Box(controls[(int)ControlsEnum.PICTURE_DINO].rect, string.Empty, dinoBigSelected[(int)currDino.dinoType]);
			}
			else
			{
				GUI.Box(controls[(int)ControlsEnum.PICTURE_DINO].rect, string.Empty, dinoBigLocked[(int)currDino.dinoType]);
			}

            GUI.Box(controls[(int)ControlsEnum.DOTS_BG].rect, string.Empty, controls[(int)ControlsEnum.DOTS_BG].style);

            if (DinoLibrary.dl != null)
            {
                // Each dot row draws one dot per star, moving the shared rect right by the gap
                // control's width after each. It then restores x, because the move is written into
                // the control's own rect and would otherwise add up from frame to frame. For
                // example, 3 speed dots from x=100 with a gap of 20 land at 100, 120 and 140, and
                // x is then set back to 100.
                float x = controls[(int)ControlsEnum.SLIDER_SPEED].rect.x;
                // Draw speed dots
                for (int i = 0; i < speedDots; i++)
                {
                    GUI.Box(controls[(int)ControlsEnum.SLIDER_SPEED].rect, string.Empty, controls[(int)ControlsEnum.SLIDER_SPEED].style);

                    controls[(int)ControlsEnum.SLIDER_SPEED].rect.x += controls[(int)ControlsEnum.SLIDER_DOT_GAP].rect.width;
                }

                controls[(int)ControlsEnum.SLIDER_SPEED].rect.x = x;

                x = controls[(int)ControlsEnum.SLIDER_ACCELERATION].rect.x;
                // Draw acceleration controls
                for (int i = 0; i < accelerationDots; i++)
                {
                    GUI.Box(controls[(int)ControlsEnum.SLIDER_ACCELERATION].rect, string.Empty, controls[(int)ControlsEnum.SLIDER_ACCELERATION].style);

                    controls[(int)ControlsEnum.SLIDER_ACCELERATION].rect.x += controls[(int)ControlsEnum.SLIDER_DOT_GAP].rect.width;
                }

                controls[(int)ControlsEnum.SLIDER_ACCELERATION].rect.x = x;

                x = controls[(int)ControlsEnum.SLIDER_AGILITY].rect.x;
                // Draw agility controls
                for (int i = 0; i < AgilityDots; i++)
                {
                    GUI.Box(controls[(int)ControlsEnum.SLIDER_AGILITY].rect, string.Empty, controls[(int)ControlsEnum.SLIDER_AGILITY].style);

                    controls[(int)ControlsEnum.SLIDER_AGILITY].rect.x += controls[(int)ControlsEnum.SLIDER_DOT_GAP].rect.width;
                }

                controls[(int)ControlsEnum.SLIDER_AGILITY].rect.x = x;
            }

            // Icon position 0–3 is cast straight to DINOS, so the icon order must match the DINOS
            // numbering.
            int dinoIndex = 0;
            for (int i = (int)ControlsEnum.DINO_ICON_1; i <= (int)ControlsEnum.DINO_ICON_4; i++)
            {
				if (controls[i].DisplayButtonStyle() && (waitTime + 0.3f < Time.realtimeSinceStartup))
                {
                    MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Scroll);

                    currIndex = controls[i].focusIndex;
                    // Only the first accepted icon click in a frame changes the dino. A locked
                    // dino is still shown with its locked art and stats, but it does not become
                    // playerDino.
                    if (getNextDino)
                    {
                        PlayerProfile.profile.GetDinoProfile((DINOS)dinoIndex, ref currDino);
						CalculateDots();

                        if (!currDino.locked)
                        {
                            PlayerProfile.profile.playerDino = currDino.dinoType;
                        }

                        // Blocks further dino switches until Update re-arms it next frame.
                        getNextDino = false;

                        int iconDinoIndex = 0;
                        for (int j = (int)ControlsEnum.DINO_ICON_1; j <= (int)ControlsEnum.DINO_ICON_4; j++)
                        {
                            if ((int)currDino.dinoType == iconDinoIndex)
                            {
                                controls[j].style = dinoIconSelected[iconDinoIndex];
                            }
                            else
                            {
                                controls[j].style = dinoIcon[iconDinoIndex];
                            }
                            iconDinoIndex++;
                        }
                    }
					// Set on every accepted icon click, even one blocked by getNextDino. Other
					// buttons then also wait 0.3 s.
					waitTime = Time.realtimeSinceStartup;
                }

                dinoIndex++;
            }
        }
        
        // Sends BACK through jobDoneDel when it is set, then resets playerDino to BABY_TREX, the
        // same value Start sets.
        if (controls[(int)ControlsEnum.BUTTON_BACK].DisplayButtonStyle() && (waitTime + 0.3f < Time.realtimeSinceStartup))
        {
            MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
            
            currIndex = controls[(int)ControlsEnum.BUTTON_BACK].focusIndex;
        
            if (jobDoneDel != null)
            {
                jobDoneDel(this, GUI_RESULT.BACK);
            }
           
            // Runs after the callback, so whatever handles BACK still sees the previously chosen
            // dino.
            PlayerProfile.profile.playerDino = DINOS.BABY_TREX;
        }


        // Next is only drawn and clickable while the shown dino is unlocked.
        if (currDino != null && !currDino.locked)
        {
            if (controls[(int)ControlsEnum.BUTTON_NEXT].DisplayButtonStyle() && (waitTime + 0.3f < Time.realtimeSinceStartup))
            {
                MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
                currIndex = controls[(int)ControlsEnum.BUTTON_NEXT].focusIndex;
        
                if (jobDoneDel != null)
                {
                    jobDoneDel(this, GUI_RESULT.SUCCESS);
                }
         
                // Analytics come after the SUCCESS callback. They report the avatar and dino
                // stored in the profile, and a value with no matching case sends no event.
                switch (PlayerProfile.profile.playerAvatar)
                {
                    case CHARACTERS.MAX:
                        ApplicationManager.AnalyticEventCalled(EVENT_ID.VELRINOR_SELECT);
                        break;
                    case CHARACTERS.LEENA:
                        ApplicationManager.AnalyticEventCalled(EVENT_ID.LEENA_SELECT);
                        break;
                }
                switch (PlayerProfile.profile.playerDino)
                {
                    case DINOS.BABY_TREX:
                        ApplicationManager.AnalyticEventCalled(EVENT_ID.BABYTREX_SELECT);
                        break;
                    case DINOS.STEGOSAURUS:
                        ApplicationManager.AnalyticEventCalled(EVENT_ID.STEGOSAURUS_SELECT);
                        break;
                    case DINOS.VELECIRAPTOR:
                        ApplicationManager.AnalyticEventCalled(EVENT_ID.VELOCIRAPTOR_SELECT);
                        break;
                    case DINOS.GALLIMIMUS:
                        ApplicationManager.AnalyticEventCalled(EVENT_ID.GALLIMIMUS_SELECT);
                        break;
                }

            }

        }

        // Only one button is shown, depending on the screen mode: the maximize button when
        // windowed and the minimize button when fullscreen. Both call the same toggle.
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

		// Darkens the whole screen by 1 minus the brightness setting. For example, a brightness of
		// 1 gives alpha 0 (no change), and 0.8 gives a 20 % black overlay.
		if (ApplicationManager.appMng != null  &&  ApplicationManager.appMng.blackTexture != null )
        {
			GUI.color = new Color(0, 0, 0, 1 - ApplicationManager.appMng.brightness);
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), ApplicationManager.appMng.blackTexture);
		}

    }

    /// <summary>
    /// Each time the screen is enabled, waitTime is restarted so clicks in the first 0.3 s are
    /// ignored.
    /// </summary>
    public void OnEnable()
    {
        enabled = true;
        waitTime = Time.realtimeSinceStartup;
    }
}
