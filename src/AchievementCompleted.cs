/*
 * Walks the current player's list of unlocked achievements, showing one name and description at a
 * time and moving to the next on any key press. Start either marks the screen done at once, when
 * the race was exited or the list is empty, or builds the controls, fetches a skin, matches styles
 * by name and loads the first entry. OnGUI draws while done is false and advances
 * achievementIndex. isWorkDone reports done to whoever drives the IGUI_State, and Exit clears
 * isActive.
 */
using UnityEngine;
using System.Text;


/// <summary>
/// Achievement completed screen.
/// Shows each achievement unlocked during the race, one per key press.
/// </summary>
[System.Serializable]
public class AchievementCompleted : HelpScreenBase , IGUI_State
{
	// CONSTANTS
	public const int BACKGROUND				= 0;
	public const int LABLE_TITLE			= 1;
	public const int LABLE_ACHIE_DESC		= 2;
	public const int IMAGE_CHARACTER		= 3;
	public const int BUTTON_NEXT			= 4;
	public const int LABLE_ACHIE_NAME		= 5;
	public const int BACKGROUND_TEST		= 6;
	public const int CONTROLS_COUNT			= 7;
	
	/// <summary>
	/// Set when there is nothing left to show. OnGUI draws nothing while it is true.
	/// </summary>
	private bool done;
	private GUISkin gSkin;
	private int achievementIndex;
	
	public ControlBase[] controls 	= new ControlBase[CONTROLS_COUNT];

	
	// ----------------------------------------
	// Public Methods
	// ----------------------------------------
	
	public void Start ()
	{
		done		= false;
		// Both early returns happen only when a profile exists. With no profile the screen is
		// still built and shown, but no achievement text is loaded.
		if(PlayerProfile.profile != null)
		{
			if(PlayerProfile.profile.playerStatus.exitRace)
			{
				done = true;
				return;
			}

			if(PlayerProfile.profile.playerStatus.achievements.Count == 0)
			{
				done = true;
				return;
			}
		}
		
		// Fills empty slots so every index below CONTROLS_COUNT can be used without a null check.
		// Slots that are already set are kept.
		for(int i=0; i<controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		// BACKGROUND_TEST, BACKGROUND
		controls[BACKGROUND_TEST].SetRatio("BACKGROUND_TEST", 50, 50, 100, 100);
		controls[BACKGROUND].SetRatio("BACKGROUND", 50, 50, 100, 82);
		
		//	LABLE_TITLE				= 1;
		controls[LABLE_TITLE].SetRatio("TITLE", 50, 35, 20, 10);
		TextList.GetString( AppStrings.UNLOCKED_ACHIEVEMENT , ref controls[LABLE_TITLE].text );
		controls[LABLE_ACHIE_DESC].SetRatio("ACHIEV_DESC", 31, 54, 10, 5);
		
		controls[IMAGE_CHARACTER].SetRatio("IMG_CHARACTER", 80, 40, 18, 20);
		
		controls[LABLE_ACHIE_NAME].SetRatio("ACHIEV_NAME", 31, 44, 10, 5);
		controls[LABLE_ACHIE_NAME].text	= "[Achievement Name]";

		//	BACKGROUND				= 0;
		controls[BACKGROUND].text			= "Congratulations!";
		
		//	LABLE_ACHIE_DESC		= 2;
		controls[LABLE_ACHIE_DESC].text		= "[Achievement Description]";
		
		//	BUTTON_NEXT				= 4;
		controls[BUTTON_NEXT].SetRatio("NEXT", 50, 70, 23, 10);
		controls[BUTTON_NEXT].text			= "Next";
		TextList.GetString( AppStrings.OKAY , ref controls[BUTTON_NEXT].text );
		
		// Called once every slot is filled and has its default ratio and text.
		ReadFromXML(ref controls);
		
		// The skin is looked up only the first time. The main menu's skin wins over the
		// application manager's, and a control whose style name is not found keeps its current
		// style.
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
					
					if(s.name == "TESTBG")
					{
						controls[BACKGROUND_TEST].style 	= s;
					}
					
					if(s.name == "Quit_Overlay")
					{
						controls[BACKGROUND].style 	= s;
					}
					
					if(s.name == "Font_Achie_Comp_Title")
					{
						controls[LABLE_TITLE].style 		= s;
					}
					
					if(s.name == "Font_Achie_Desc")
					{
						controls[LABLE_ACHIE_DESC].style 		= s;
					}
					
					if(s.name == "Font_Achie_Name")
					{
						controls[LABLE_ACHIE_NAME].style 		= s;
					}
				}
			}
		}
		
		if(PlayerProfile.profile != null)	
		{
			// achievementIndex walks the achievement list. It is separate from currIndex, which
			// tracks button focus.
			achievementIndex = 0;
			if(achievementIndex < PlayerProfile.profile.playerStatus.achievements.Count)
			{
				controls[LABLE_ACHIE_NAME].text		= PlayerProfile.profile.playerStatus.achievements[achievementIndex].GetName();
				controls[LABLE_ACHIE_DESC].text		= PlayerProfile.profile.playerStatus.achievements[achievementIndex].GetDescription();
			}
		}
		
		// Only the Next button takes focus, so maxIndex ends at 1 and currIndex at 0.
		int index	= 0;

		// Set up the indices for each maped button
		controls[BUTTON_NEXT].focusIndex 			= index++;
		maxIndex		= index;
		currIndex		= controls[BUTTON_NEXT].focusIndex;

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
		
		GUI.Box(controls[BACKGROUND].rect, string.Empty,controls[BACKGROUND].style);
		GUI.Label(controls[LABLE_TITLE].rect, controls[LABLE_TITLE].text,controls[LABLE_TITLE].style);
		GUI.Label(controls[LABLE_ACHIE_NAME].rect, controls[LABLE_ACHIE_NAME].text,controls[LABLE_ACHIE_NAME].style);
		GUI.Label(controls[LABLE_ACHIE_DESC].rect, controls[LABLE_ACHIE_DESC].text,controls[LABLE_ACHIE_DESC].style);
		
		// OnGUI can run several times in one frame for layout and repaint events, and anyKeyDown
		// stays true for that whole frame. Resetting input on the first pass stops one press from
		// advancing several entries. Example with two achievements: Start shows entry 0, the first
		// press shows entry 1, and the second press makes the index 2, which is not below the
		// count, so done is set.
		if (Input.anyKeyDown)
		{
			// To Remove duplicate key events
			Input.ResetInputAxes();
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			achievementIndex++;
			if(achievementIndex < PlayerProfile.profile.playerStatus.achievements.Count)
			{
				controls[LABLE_ACHIE_NAME].text		= PlayerProfile.profile.playerStatus.achievements[achievementIndex].GetName();
				controls[LABLE_ACHIE_DESC].text		= PlayerProfile.profile.playerStatus.achievements[achievementIndex].GetDescription();
			}
			else
			{
				done = true;
			}

		}
	}
	
	// IGUI_State
	public void Exit ()
	{
		isActive	= false;
	}

	/// <summary>
	/// True once every achievement has been shown, or when Start found nothing to show.
	/// </summary>
	public bool isWorkDone ()
	{
		return done;
	}
	
}
