/*
 * Asks the player whether to race the same track again, with two buttons, two character images and
 * two message labels. Start returns with done set when the race was exited. Otherwise it fills and
 * lays out the controls, reads their layout, picks a skin and sets button focus. OnGUI draws the
 * prompt. Choosing to race sets playerStatus.raceAgain before finishing, while declining only
 * finishes, so a caller that reads raceAgain after isWorkDone learns the choice.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// Race again prompt.
/// Lets the player choose to race the track once more.
/// </summary>
[System.Serializable]
public class RaceAgain : HelpScreenBase , IGUI_State
{
	// CONSTANTS
	public const int BACKGROUND					= 0;
	public const int LABLE_TITLE				= 1;
	public const int BUTTON_WANT_TO_RACE		= 2;
	public const int BUTTON_NO_THANKS			= 3;
	public const int IMAGE_MAX					= 4;
	public const int IMAGE_LEENA				= 5;
	public const int LABLE_MESSAGE_1			= 6;
	public const int LABLE_MESSAGE_2			= 7;
	public const int IMAGE_LINE_SEPERATOR		= 8;
	public const int CONTROLS_COUNT				= 9;
	private bool done;
	private GUISkin gSkin;
	public ControlBase[] controls 	= new ControlBase[CONTROLS_COUNT];

	// ----------------------------------------
	// Public Methods
	// ----------------------------------------
	public RaceAgain () 
	{
	}

	public void Start ()
	{
		done		= false;
		
		// Precondition: PlayerProfile.profile is set before Start runs, since it is read here
		// without a null check.
		if(PlayerProfile.profile.playerStatus.exitRace)
		{
			done = true;
			return;
		}
		
		for(int i=0; i<controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		controls[BACKGROUND].SetRatio("BACKGROUND", 51, 51, 100, 83);
		
		controls[LABLE_TITLE].SetRatio("TITLE", 50, 35, 20, 10);
		controls[LABLE_TITLE].text = "Race again!";
		TextList.GetString( AppStrings.RACE_AGAIN , ref controls[LABLE_TITLE].text );
		
		controls[BUTTON_WANT_TO_RACE].SetRatio("WANT_TO_RACE", 40, 72, 20, 9);
		controls[BUTTON_WANT_TO_RACE].text = "I want to race";
		
		controls[BUTTON_NO_THANKS].SetRatio("NO_HANKS", 63, 72, 21, 9);
		controls[BUTTON_NO_THANKS].text = "No, thanks";
		
		controls[IMAGE_MAX].SetRatio("MAX", 20, 50, 20, 30);
		
		controls[IMAGE_LEENA].SetRatio("LEENA", 80, 50, 20, 30);
		
		controls[LABLE_MESSAGE_1].SetRatio("LABLE_MESSAGE_1", 80, 50, 20, 30);
		TextList.GetString( AppStrings.RACE_AGAIN_MSG1 , ref controls[LABLE_MESSAGE_1].text );
		
		controls[LABLE_MESSAGE_2].SetRatio("LABLE_MESSAGE_2", 80, 50, 20, 30);
		TextList.GetString( AppStrings.RACE_AGAIN_MSG2 , ref controls[LABLE_MESSAGE_2].text );
		
		controls[IMAGE_LINE_SEPERATOR].SetRatio("IMAGE_LINE_SEPERATOR", 80, 50, 20, 30);
	
		ReadFromXML(ref controls);
		
		// This screen takes the main menu's gSkin or the manager's gMainSkin. Both buttons share
		// the ButtonCommon style, and both message labels share mediumTxtFont. A control with no
		// matching style name keeps the style it had.
		if(gSkin == null)
		{
			if(MainMenuGUI_02.mainMenu != null)
			{
				gSkin = MainMenuGUI_02.mainMenu.gSkin;
			}
			else if(ApplicationManager.appMng != null)
			{
				gSkin = ApplicationManager.appMng.gMainSkin;
			}
			
			if(gSkin != null)
			{
				for(int i=0; i<gSkin.customStyles.Length; i++)
				{
					GUIStyle s = gSkin.customStyles[i];
					
					if(s.name == "raceagain")
					{
						controls[BACKGROUND].style 				= s;
					}
					
					if(s.name == "ButtonCommon")
					{
						controls[BUTTON_WANT_TO_RACE].style 	= s;
					}
					
					if(s.name == "ButtonCommon")
					{
						controls[BUTTON_NO_THANKS].style 		= s;
					}
					
					if(s.name == "MaxFullSize_img")
					{
						controls[IMAGE_MAX].style 				= s;
					}
					
					if(s.name == "LeenaFullSize_img")
					{
						controls[IMAGE_LEENA].style 			 = s;
					}
					
					if(s.name == "titleFont")
					{
						controls[LABLE_TITLE].style 			 = s;
					}
					
					if(s.name == "mediumTxtFont")
					{
						controls[LABLE_MESSAGE_1].style 			 = s;
					}
					
					if(s.name == "mediumTxtFont")
					{
						controls[LABLE_MESSAGE_2].style 			 = s;
					}
					
					if(s.name == "AchievLineSeprate")
					{
						controls[IMAGE_LINE_SEPERATOR].style 			 = s;
					}
				}
			}
		}
		
		// Focus order is Want to race (0) then No thanks (1). maxIndex is 2, and focus starts on
		// No thanks.
		int index	= 0;

		// Set up the indices for each maped button
		controls[BUTTON_WANT_TO_RACE].focusIndex 			= index++;
		controls[BUTTON_NO_THANKS].focusIndex 			= index++;
		
		maxIndex		= index;
		currIndex		= controls[BUTTON_NO_THANKS].focusIndex;

		Update();
	}

	public override void Update ()
	{
		base.Update();
	}
	
	public void OnGUI ()
	{
		if(done)
			return;
		
		if(gSkin != null)
		{
			GUI.skin 				= gSkin;
		}
		
		// Draw the skinned outline
		GUI.Box(controls[BACKGROUND].rect, string.Empty,controls[BACKGROUND].style);
		
		
		// A click sets raceAgain before done, so the flag is in place by the time isWorkDone
		// reports true.
		if (controls[BUTTON_WANT_TO_RACE].DisplayButtonStyleText())
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			PlayerProfile.profile.playerStatus.raceAgain = true;
			done = true;
		}
		
		// Declining leaves raceAgain as it was; it is not cleared here.
		if (controls[BUTTON_NO_THANKS].DisplayButtonStyleText())
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			done = true;
		}
		
		// These are drawn after the buttons, so the labels and images paint over anything they
		// overlap.
		controls[LABLE_TITLE].DisplayLableStyle();
		GUI.Label(controls[IMAGE_LINE_SEPERATOR].rect, string.Empty,controls[IMAGE_LINE_SEPERATOR].style);
		
		GUI.Box(controls[IMAGE_MAX].rect, string.Empty,controls[IMAGE_MAX].style);
		GUI.Box(controls[IMAGE_LEENA].rect, string.Empty,controls[IMAGE_LEENA].style);
		
		controls[LABLE_MESSAGE_1].DisplayLableStyle();
		controls[LABLE_MESSAGE_2].DisplayLableStyle();
		
		
	}

	// IGUI_State
	public void Exit ()
	{
		isActive	= false;
	}

	/// <summary>
	/// True after either button is pressed, or when Start found the race exited.
	/// </summary>
	public bool isWorkDone ()
	{
		return done;
	}
}
