/*
 * Shows a registration prompt to an unregistered player, with a message and two buttons. One
 * button closes the prompt, and the other opens an external page through the application manager's
 * dinoPenInterface. Start finishes at once for a registered player or an exited race; otherwise it
 * lays out the controls, sets focus, reads the layout and resolves the skin. OnGUI also checks
 * isRegistered every frame, so a registration made while the prompt is up ends it. It also swaps
 * the register button between selected and unselected styles as focus moves.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// Registration prompt overlay.
/// Asks the player to register and opens the registration link.
/// </summary>
[System.Serializable]
public class RegistrationHelpState : HelpScreenBase , IGUI_State
{
	// CONSTANTS
	public const int BACKGROUND_OVERLAY		= 0;
	public const int BUTTON_NO_THANKS		= 1;
	public const int BUTTON_OK_REGISTER		= 2;
	public const int LABLE_REGISTER_MESSAGE = 3;
	public const int BACKGROUND_TEST		= 4;
	public const int BACKGROUND				= 5;
	public const int CONTROLS_COUNT			= 6;
	private bool done;
	private GUISkin gSkin;
	private bool waitingForRegistration = false;
	/// <summary>
	/// Defaults used until Initialize finds Font_Select and Font_NotSelect in the skin. OnGUI
	/// assigns one of them to the register button each frame.
	/// </summary>
	GUIStyle selectStyle       = new GUIStyle();
	GUIStyle nonSelectStyle		= new GUIStyle();
	public ControlBase[] controls = new ControlBase[CONTROLS_COUNT];

	// ----------------------------------------
	// Public Methods
	// ----------------------------------------
	public RegistrationHelpState () 
	{
	}

	public void Start ()
	{
		done = false;
		// A registered player is marked done here but does not return, unlike an exited race. The
		// check below then returns for both cases.
		if(PlayerProfile.profile != null)
		{
			if(PlayerProfile.profile.isRegistered)
			{
				done = true;
			}
			
			if(PlayerProfile.profile.playerStatus.exitRace)
			{
				done = true;
				return;
			}
		}
		
		if(done)
		{
			return;
		}

		for(int i=0; i<controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		// BACKGROUND_OVERLAY		= 0;
		controls[BACKGROUND_OVERLAY].SetRatio("BACKGROUND_OVERLAY", 51, 38, 52, 40);
		
		//	LABLE_REGISTER_MESSAGE = 3;
		controls[LABLE_REGISTER_MESSAGE].SetRatio("Message_Register", 51, 38, 52, 40);
		controls[LABLE_REGISTER_MESSAGE].text = "To unlock the next race track and to save your progress you need to register.";
		TextList.GetString( AppStrings.HELP_REGISTRATION , ref controls[LABLE_REGISTER_MESSAGE].text );
		
		// BUTTON_NO_THANKS		= 1;
		controls[BUTTON_NO_THANKS].SetRatio("BUTTON_NO_THANKS", 41, 48, 20, 9);
		controls[BUTTON_NO_THANKS].text = "No, thanks";
		TextList.GetString( AppStrings.NO_THANKS , ref controls[BUTTON_NO_THANKS].text );
				
		// BUTTON_OK_REGISTER		= 2;
		controls[BUTTON_OK_REGISTER].SetRatio("BUTTON_OK_REGISTER", 62, 48, 20, 9);
		controls[BUTTON_OK_REGISTER].text = "OK, Register";
		TextList.GetString( AppStrings.LOGIN , ref controls[BUTTON_OK_REGISTER].text );
		
		// BACKGROUND_TEST
		controls[BACKGROUND_TEST].SetRatio("BACKGROUND_TEST", 50f, 50f, 100f, 100f);
		
		// BACKGROUND
		controls[BACKGROUND].SetRatio("BACKGROUND", 50f, 50f, 100f, 100f);
		
		// No thanks takes focus 0 and OK, Register takes 1. Focus starts on the register button,
		// so it shows the selected style first.
		int index	= 0;

		// Set up the indices for each maped button
		controls[BUTTON_NO_THANKS].focusIndex = index++;
		controls[BUTTON_OK_REGISTER].focusIndex = index++;
		
		maxIndex						= index;
		currIndex						= controls[BUTTON_OK_REGISTER].focusIndex;

		// Here ReadFromXML runs after the focus indices are set.
		ReadFromXML(ref controls);
		Initialize();
		Update();

		waitingForRegistration		= false;
	}

	/// <summary>
	/// Does work only while gSkin is null, so the per-frame call from OnGUI costs only a null check
	/// once a skin is found. If neither source supplies a skin, the lookup is retried every frame.
	/// </summary>
	public void Initialize ()
	{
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
					
					if(s.name == "UI_BG")
					{
						controls[BACKGROUND].style 			= s;
					}
					
					if(s.name == "Quit_Overlay")
					{
						controls[BACKGROUND_OVERLAY].style 	= s;
					}
					
					if(s.name == "Font_NotSelect")
					{
						controls[BUTTON_NO_THANKS].style 	= s;
					}
					
					if(s.name == "Font_NotSelect")
					{
						controls[BUTTON_OK_REGISTER].style 	= s;
					}
					
					if(s.name == "Font_Objective_Title")
					{
						controls[LABLE_REGISTER_MESSAGE].style 	= s;
					}
					
					if(s.name == "Font_NotSelect")
					{
						nonSelectStyle  = s;
					}
					
					if(s.name == "Font_Select")
					{
						selectStyle       = s;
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

		Initialize();
		
		// Once the profile reports registration, done is set, but this frame still draws. Drawing
		// stops on the next call.
		if(PlayerProfile.profile != null && PlayerProfile.profile.isRegistered)
		{
			done	= true;	
		}	
		// Draw the skinned outline
		GUI.Box(controls[BACKGROUND_OVERLAY].rect, string.Empty,controls[BACKGROUND_OVERLAY].style);
		
		controls[LABLE_REGISTER_MESSAGE].DisplayLableStyle();
		
		// The No thanks button keeps Font_NotSelect from Initialize. Only the register button
		// changes style with currIndex.
		if(controls[BUTTON_OK_REGISTER].focusIndex == currIndex)
		{
			controls[BUTTON_OK_REGISTER].style	= selectStyle;
		}
		else
		{
			controls[BUTTON_OK_REGISTER].style	= nonSelectStyle;
		}

		// isPopUpEnabled ends true only when the manager and its interface both exist and the
		// interface reports a pop-up.
		bool isPopUpEnabled = false;
		if(ApplicationManager.appMng != null)
		{
			if(ApplicationManager.appMng.dinoPenInterface != null )
			{
				if(ApplicationManager.appMng.dinoPenInterface.isPopUpEnabled())
				{
					isPopUpEnabled = true;
				}
				else
				{
					isPopUpEnabled = false;
				}
			}
		}

		if(controls[BUTTON_NO_THANKS].DisplayButtonStyleText())
		{
			done = true;
		}

		// Without the manager or its interface, a click neither opens a page nor finishes the
		// prompt, so the prompt stays up.
		if(controls[BUTTON_OK_REGISTER].DisplayButtonStyleText())
		{
			if(ApplicationManager.appMng != null)
			{
				if(ApplicationManager.appMng.dinoPenInterface != null )
				{
					Application.OpenURL(ApplicationManager.appMng.dinoPenInterface.external_MaxAdventuresLink);
					done = true;
				}
			}
		}
	}

	
	// IGUI_State
	public void Exit ()
	{
		isActive	= false;
	}

	public bool isWorkDone ()
	{
		return done;
	}
}
