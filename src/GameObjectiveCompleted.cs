/*
 * Shows a one-page congratulation for beating the guardian, with a crystal image, a title and a
 * message, and closes on any key press. Start builds every control and sets done straight away
 * when a profile exists whose guardian flag is false. It then resolves the skin through
 * Initialize. OnGUI draws until done, and isWorkDone hands that flag to the IGUI_State caller.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// Game objective completed screen.
/// Shown once the guardian has been beaten.
/// </summary>
[System.Serializable]
public class GameObjectiveCompleted : HelpScreenBase , IGUI_State
{
	// CONSTANTS
	public const int BACKGROUND = 0;
	public const int BUTTON_NEXT = 1;
	public const int IMAGE_CRYSTAL = 2;
	public const int LABLE_TITILE = 3;
	public const int LABLE_MESSAGE = 4;
	public const int BACKGROUND_TEST = 5;
	public const int CONTROLS_COUNT = 6;

	private bool done;
	private GUISkin gSkin;
	// ----------------------------------------
	// Public Methods
	// ----------------------------------------
	public ControlBase[] controls 	= new ControlBase[CONTROLS_COUNT];

	public void Start ()
	{
		done		= false;
		
		for(int i=0; i<controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		// BACKGROUND		= 0;
		controls[BACKGROUND].SetRatio("BACKGROUND", 51, 50, 80, 65);
		
		controls[BACKGROUND].text = "You have beaten the guardian \n dino and have won the Crystal of \n Charge.";
		
		//	IMAGE_CRYSTAL = 2;
		controls[IMAGE_CRYSTAL].SetRatio("CRYSTAL", 51, 48, 20, 20);
		
		// BUTTON_NEXT		= 1;
		controls[BUTTON_NEXT].SetRatio("NEXT", 51, 68, 18, 8);
		controls[BUTTON_NEXT].text = "Next";
		TextList.GetString( AppStrings.NEXT , ref controls[BUTTON_NEXT].text );
		
		controls[LABLE_TITILE].SetRatio("LABLE_TITLE", 51, 68, 18, 8);
		TextList.GetString( AppStrings.CONGRATULATIONS , ref controls[LABLE_TITILE].text );
		
		controls[LABLE_MESSAGE].SetRatio("LABLE_MESSAGE", 51, 68, 18, 8);
		TextList.GetString( AppStrings.BEATEN_GUARDIAN_DINO  , ref controls[LABLE_MESSAGE].text );
	
		// BACKGROUND_TEST
		controls[BACKGROUND_TEST].SetRatio("BACKGROUND_TEST", 50f, 50f, 100f, 100f);
		
		// With no profile the flag is not checked and the screen shows. Setup below still runs
		// when done is set, because only OnGUI checks it.
		if(PlayerProfile.profile != null && (!PlayerProfile.profile.playerStatus.beatenGardianDino))
		{
			done	= true;
		}
		
		ReadFromXML(ref controls);

		// There is one focusable control, so maxIndex becomes 1 and currIndex 0.
		int index	= 0;

		// Set up the indices for each maped button
		controls[BUTTON_NEXT].focusIndex 			= index++;
		
		maxIndex		= index;
		currIndex		= controls[BUTTON_NEXT].focusIndex;

		Initialize();
		
		Update();
	}

	public void Initialize()
	{
		// Resolves the skin once, and later calls leave gSkin and the styles as they are. The main
		// menu's skin takes precedence, and a control keeps its style when no custom style carries
		// the expected name.
		if(gSkin == null)
		{
			if(MainMenuGUI_02.mainMenu != null)
			{
				gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
			}
			else if(ApplicationManager.appMng != null)
			{
				gSkin = ApplicationManager.appMng.gMainSkinFeb;
			}
			
			if(gSkin != null)
			{
				for(int i=0; i<gSkin.customStyles.Length; i++)
				{
					GUIStyle s = gSkin.customStyles[i];
					
				if(s.name == "Quit_Overlay")
					{
						controls[BACKGROUND].style 		= s;
					}
					
					if(s.name == "Font_Objective_Title")
					{
						controls[LABLE_TITILE].style 		= s;
					}
					
					if(s.name == "Font_Objective")
					{
						controls[LABLE_MESSAGE].style 		= s;
					}
					
					if(s.name == "Imy_CrystalOfCharge")
					{
						controls[IMAGE_CRYSTAL].style 		= s;
					}
				}
			}
		}
	}
	
	
	public override void Update ()
	{
		base.Update();
	}
	
	public void OnGUI ()
	{
		if(done)
			return;
		
		// Boxes are drawn in call order: the full-screen test background sits under the panel, the
		// crystal goes on top of both, and the labels are drawn over them.
		GUI.Box(controls[BACKGROUND_TEST].rect, string.Empty,controls[BACKGROUND_TEST].style);
		GUI.Box(controls[BACKGROUND].rect, string.Empty,controls[BACKGROUND].style);
		GUI.Box(controls[IMAGE_CRYSTAL].rect, string.Empty,controls[IMAGE_CRYSTAL].style);
		
		controls[LABLE_MESSAGE].DisplayLableStyle();
		
		controls[LABLE_TITILE].DisplayLableStyle();
		
		// Any key closes the screen. The click sound plays only when the main menu instance exists.
		if (Input.anyKeyDown)
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			// To Remove duplicate key events
			Input.ResetInputAxes();
			// The input reset above keeps later OnGUI passes in the same frame from seeing the
			// same press. Setting done stops all drawing from the next call.
			done = true;
		}
	}
	
	// IGUI_State
	public void Exit ()
	{
		isActive	= false;
	}

	/// <summary>
	/// True when the guardian was not beaten at Start, or after the first key press.
	/// </summary>
	public bool isWorkDone ()
	{
		return done;
	}
}
