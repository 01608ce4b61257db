/*
 * Builds and drives the in-race pause menu with Unity's immediate-mode GUI. The menu has a column
 * of five buttons (continue, restart, help, options, exit), a yes/no confirmation screen for
 * restart and exit, and hand-offs to an Options component and a ControlsUseState help screen.
 * Awake and Start fill the controls array with defaults, optional XML overrides and skin styles,
 * then give each button its keyboard focus index. Each frame, Update moves the shared focus index
 * from the keyboard and refreshes the controls. OnGUI then draws the active layer and routes
 * clicks through ButtonPressed, which a 0.3 second debounce on waitTime guards.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to handle pause menu.
/// </summary>
[ExecuteInEditMode]
public class Pause : childGUIBase 
{	
	/// <summary>
	/// The skin.
	/// </summary>
	public GUISkin gSkin;
	/// <summary>
	/// Keyboard focus position shared by the main buttons and the confirmation screen; it is
	/// compared with each control's focusIndex to choose the highlighted style.
	/// </summary>
	int currIndex;
	/// <summary>
	/// Number of focusable main buttons, set to 5 in Start; currIndex wraps within 0 to maxIndex -
	/// 1.
	/// </summary>
	int maxIndex;
	
	/// <summary>
	/// When set, the next keyboard update re-reads the layout XML, and ReadFromXML clears it again.
	/// </summary>
	public bool updateFromXML;
	/// <summary>
	/// When set, the next keyboard update writes the current layout back to the XML file and then
	/// clears it.
	/// </summary>
	public bool updateXML;
	
	/// <summary>
	/// The settings.
	/// </summary>
	enum ControlsEnum
	{
		/// <summary>
		/// A member's position is its index in controls, and its name is both the key passed to
		/// OnReset and the XML element name that ReadFromXML and CheckXMLUpdate match, so renaming
		/// or reordering members changes both. CONTROLS_COUNT must stay last because it sizes the
		/// array.
		/// </summary>
		BACKGROUND,
		LABLE_TITLE,
		BUTTON_BACK_TO_RACE,
		BUTTON_OPTIONS,
		BUTTON_EXIT_RACE,
		BUTTON_HELP,
		CHARACTER_IMAGE,
		WARNING_BD,
		IMAGE_RU_SURE,
		BUTTON_YES,
		BUTTON_NO,
		BUTTON_RESTART,
		BACKGROUND_TEST,
		CONTROLS_COUNT,
	};
	/// <summary>
	/// The controls.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
	
	/// <summary>
	/// Cleared while the Options screen is open so OnGUI draws nothing; jobDoneCallBack sets it
	/// back.
	/// </summary>
	bool showGUI = true;
	/// <summary>
	/// Requested state of the confirmation screen. The Yes and No handlers in OnGUI set this false,
	/// and Update copies it into showWarningScreen on the next frame, so the confirmation stays
	/// drawn for the rest of the frame in which it was answered.
	/// </summary>
	bool lastShowWarningScreen = false;
	
	Options options = null;	
	ControlsUseState controlsUse = null;
	bool showWarningScreen;
	/// <summary>
	/// Set by the restart button so that confirming with Yes also sets raceAgain; either answer
	/// clears it.
	/// </summary>
	bool isRestarting;
	
	/// <summary>
	/// Time of the last screen change; ButtonPressed and the Yes/No handlers ignore input until 0.3
	/// seconds have passed since it.
	/// </summary>
	public float waitTime;
	
	/// <summary>
	/// Order in which OnGUI stacks the main buttons from top to bottom; Start gives them focus
	/// indices in the same order.
	/// </summary>
	List<ControlsEnum> controlsOdder = new List<ControlsEnum>();	
	/// <summary>
	/// Vertical step between stacked buttons, in rectRatio units: with the defaults the five
	/// buttons sit at y 38, 47, 56, 65 and 74.
	/// </summary>
	public int gapBtwButtons = 9;
	public int buttonStartY = 38;
	
	/// <summary>
	/// One of these two is put onto a button each frame depending on focus; Initialize replaces
	/// both with skin styles when the skin has them.
	/// </summary>
	GUIStyle selectStyle = new GUIStyle();
	GUIStyle nonSelectStyle = new GUIStyle();
	
	public bool forPhone = true;
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Initialize()
	{
		// OnReset is called on every entry, so Reset must have filled the array first; Awake keeps
		// that order.
		for (int i = 0;i < controls.Length;i++)
		{
			ControlsEnum ctrlEnum = (ControlsEnum)i;			
			controls[i].OnReset(ctrlEnum.ToString());						
		}
		
		showGUI = true;
		
		// Cleared before refilling because Initialize runs from both Awake and Start and would
		// otherwise list each button twice.
		controlsOdder.Clear();
		
		controlsOdder.Add(ControlsEnum.BUTTON_BACK_TO_RACE);		
		controlsOdder.Add(ControlsEnum.BUTTON_RESTART);
		controlsOdder.Add(ControlsEnum.BUTTON_HELP);								
		controlsOdder.Add(ControlsEnum.BUTTON_OPTIONS);
		controlsOdder.Add(ControlsEnum.BUTTON_EXIT_RACE);						
		
		// Styles are matched by their name in the skin; a control whose style name is not in the
		// skin keeps the style it had. All text buttons and nonSelectStyle get the same
		// non-selected font.
		if (gSkin!=null)
		{
			for (int i = 0;i < gSkin.customStyles.Length;i++)
			{
				GUIStyle gs = gSkin.customStyles[i];
				
				if (gs.name == "PauseMenu_Overlay")
				{
					controls[(int)ControlsEnum.BACKGROUND].style = gs;
				}
				if (gs.name == "Font_pause_Title")
				{
					controls[(int)ControlsEnum.LABLE_TITLE].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_RESTART].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_OPTIONS].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_EXIT_RACE].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_HELP].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					nonSelectStyle = gs;
				}
				if (gs.name == "Font_Select")
				{
					selectStyle = gs;
				}
				if (gs.name == "YoungNico_img")
				{
					controls[(int)ControlsEnum.CHARACTER_IMAGE].style = gs;
				}
				if (gs.name == "Quit_Overlay")
				{
					controls[(int)ControlsEnum.WARNING_BD].style = gs;
				}
				if (gs.name == "Font_pause_Title")
				{
					controls[(int)ControlsEnum.IMAGE_RU_SURE].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_YES].style = gs;
				}
				if (gs.name == "Font_NotSelect")
				{
					controls[(int)ControlsEnum.BUTTON_NO].style = gs;
				}
				if (gs.name == "TESTBG")
				{
					controls[(int)ControlsEnum.BACKGROUND_TEST].style = gs;
				}
				
			}// for
		}// if gSkin
	}

	// Reset initial control settings.
	void Reset()
	{		
		// Fills any empty slots so every later index into controls has an object. The values set
		// below are defaults that ReadFromXML, called at the end, can override per control.
		for (int i = 0;i < controls.Length;i++)
		{
			if (controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		// background
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 100.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 80.0f;
		
		controls[(int)ControlsEnum.BACKGROUND_TEST].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND_TEST].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND_TEST].rectRatio.width = 100.0f;
		controls[(int)ControlsEnum.BACKGROUND_TEST].rectRatio.height = 100.0f;
		
		// Lable title
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 49.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 25.0f - 2.0f; 
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 42.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 14.0f;
				
		// TextList.GetString writes the localized string for the key into the control's text
		// through the ref argument.
		TextList.GetString(AppStrings.PAUSE,ref controls[(int)ControlsEnum.LABLE_TITLE].text);		
		
		// Button back to race
		controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].rectRatio.x = 50.0f; 
		// The y values set here for the five main buttons only last until the first draw, because
		// OnGUI rewrites them every frame from buttonStartY and gapBtwButtons.
		controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].rectRatio.y = 35.0f - 2.0f;
		controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].rectRatio.width = 36.0f;
		controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].rectRatio.height = 12.0f;
		
		TextList.GetString(AppStrings.CONTINUE,ref controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].text);
		
		// Button Options
		controls[(int)ControlsEnum.BUTTON_OPTIONS].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BUTTON_OPTIONS].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BUTTON_OPTIONS].rectRatio.width = 36.0f;
		controls[(int)ControlsEnum.BUTTON_OPTIONS].rectRatio.height = 12.0f;
		TextList.GetString(AppStrings.OPTIONS,ref controls[(int)ControlsEnum.BUTTON_OPTIONS].text);
		
		// Button Quit
		controls[(int)ControlsEnum.BUTTON_EXIT_RACE].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BUTTON_EXIT_RACE].rectRatio.y = 65.0f + 30.0f;
		controls[(int)ControlsEnum.BUTTON_EXIT_RACE].rectRatio.width = 36.0f;
		controls[(int)ControlsEnum.BUTTON_EXIT_RACE].rectRatio.height = 12.0f;		
		TextList.GetString(AppStrings.EXIT_RACE,ref controls[(int)ControlsEnum.BUTTON_EXIT_RACE].text);
		


		controls[(int)ControlsEnum.BUTTON_HELP].rectRatio.x = 83.0f;
		controls[(int)ControlsEnum.BUTTON_HELP].rectRatio.y = 25.0f;
		controls[(int)ControlsEnum.BUTTON_HELP].rectRatio.width = 8.0f;
		controls[(int)ControlsEnum.BUTTON_HELP].rectRatio.height = 10.0f;		
		TextList.GetString(AppStrings.HELP,ref controls[(int)ControlsEnum.BUTTON_HELP].text);
		
		controls[(int)ControlsEnum.BUTTON_RESTART].rectRatio.x = 83.0f;
		controls[(int)ControlsEnum.BUTTON_RESTART].rectRatio.y = 25.0f;
		controls[(int)ControlsEnum.BUTTON_RESTART].rectRatio.width = 8.0f;
		controls[(int)ControlsEnum.BUTTON_RESTART].rectRatio.height = 10.0f;		
		TextList.GetString(AppStrings.RESTART,ref controls[(int)ControlsEnum.BUTTON_RESTART].text);		
		
		// character Image
		controls[(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.x = 20.0f;
		controls[(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.width = 18.0f;
		controls[(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.height = 20.0f;

		// warning Image
		controls[(int)ControlsEnum.WARNING_BD].rectRatio.x = 20.0f;
		controls[(int)ControlsEnum.WARNING_BD].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.WARNING_BD].rectRatio.width = 18.0f;
		controls[(int)ControlsEnum.WARNING_BD].rectRatio.height = 20.0f;
		
		// ru sure lable.
		controls[(int)ControlsEnum.IMAGE_RU_SURE].rectRatio.x = 20.0f;
		controls[(int)ControlsEnum.IMAGE_RU_SURE].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.IMAGE_RU_SURE].rectRatio.width = 18.0f;
		controls[(int)ControlsEnum.IMAGE_RU_SURE].rectRatio.height = 20.0f;		
		TextList.GetString(AppStrings.ARE_YOU_SURE,ref controls[(int)ControlsEnum.IMAGE_RU_SURE].text);		
		

		
		// Yes button.
		controls[(int)ControlsEnum.BUTTON_YES].rectRatio.x = 20.0f;
		controls[(int)ControlsEnum.BUTTON_YES].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BUTTON_YES].rectRatio.width = 18.0f;
		controls[(int)ControlsEnum.BUTTON_YES].rectRatio.height = 20.0f;
		TextList.GetString(AppStrings.YES,ref controls[(int)ControlsEnum.BUTTON_YES].text);
	
		// NO button.
		controls[(int)ControlsEnum.BUTTON_NO].rectRatio.x = 40.0f;
		controls[(int)ControlsEnum.BUTTON_NO].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BUTTON_NO].rectRatio.width = 18.0f;
		controls[(int)ControlsEnum.BUTTON_NO].rectRatio.height = 20.0f;
		TextList.GetString(AppStrings.NO,ref controls[(int)ControlsEnum.BUTTON_NO].text);		
		
		// Read from XML if one exists
		ReadFromXML();
	}
	
	// awake
	void Awake() 
	{
		// Reset must run before Initialize, since Initialize calls OnReset on every element and
		// expects none to be null.
		Reset();
		Initialize();		
	}	

	// start
	void Start ()
	{
		// The skin comes from the main menu when it exists, otherwise from the application
		// manager; Initialize then runs again so the control styles are taken from that skin.
		if (MainMenuGUI_02.mainMenu != null)
		{
			gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
		}
		else if ( ApplicationManager.appMng != null)
		{
			gSkin = ApplicationManager.appMng.gMainSkinFeb;
		}
		
		Initialize();
		
		int buttonIndex = 0;
		
		// The main buttons get focus 0 to 4 in the order they are drawn, so Tab and the arrow keys
		// move down the column. No and Yes reuse 1 and 2 because they are only drawn while the
		// main buttons are hidden.
		controls[(int)ControlsEnum.BUTTON_BACK_TO_RACE].focusIndex = buttonIndex++;
		controls[(int)ControlsEnum.BUTTON_RESTART].focusIndex = buttonIndex++;		

		controls[(int)ControlsEnum.BUTTON_HELP].focusIndex = buttonIndex++;
		
		controls[(int)ControlsEnum.BUTTON_OPTIONS].focusIndex = buttonIndex++;
		controls[(int)ControlsEnum.BUTTON_EXIT_RACE].focusIndex = buttonIndex++;
		controls[(int)ControlsEnum.BUTTON_NO].focusIndex = 1;
		controls[(int)ControlsEnum.BUTTON_YES].focusIndex = 2;		
		// Counts only the five main buttons, so keyboard wrapping stays within them.
		maxIndex = buttonIndex;
	}

	// reads data from xml.
	void ReadFromXML()
	{
		// The resource is looked up by the class name, so the layout must be a TextAsset named
		// after this class in a Resources folder; without one, the defaults from Reset stay.
		string name = this.GetType().ToString();

		TextAsset textAsst = (TextAsset)Resources.Load(name, typeof(TextAsset));
		
		if (textAsst != null)
		{			
			Debug.Log(@" reading " + name);
			StringReader stringReader = new StringReader(textAsst.ToString());
			XmlTextReader reader = new XmlTextReader(stringReader);
			// With a null resolver the reader does not fetch external entities or DTDs that the
			// text refers to.
			reader.XmlResolver = null;
			while(reader.Read()) 
			{
				switch (reader.NodeType)
				{
				// elements
				case XmlNodeType.Element: 					
				{					
					Debug.Log(reader.Name + @"  " + reader.Value);	
					// file type						
					if (reader.HasAttributes)
					{											
						// Only elements with attributes are handled. An element whose name is not
						// a ControlsEnum member makes Enum.Parse throw, which is logged and
						// skipped, so unknown entries do not stop the read.
						ControlsEnum controlsEnum = ControlsEnum.BACKGROUND;
										
						try
						{
							controlsEnum = (ControlsEnum)Enum.Parse(typeof(ControlsEnum),reader.Name);
							// The control reads its own attributes from the shared reader, and the
							// loop continues from wherever the control left the reader.
							controls[(int)controlsEnum].ReadFromXML(ref reader);							
						}
						catch(Exception e)
						{
							Debug.Log(e.Message);	
							continue;
						}						
					}// has Attibutes				
					break;
				} // end case

				}// switch				
			}
			Debug.Log(@" finished reading " + name);
		}
		// Cleared even when no resource was found, so one set flag triggers only one attempt.
		updateFromXML = false;
	}

	/// <summary>
	/// Writes the layout of every control to Resources as XML in the form ReadFromXML reads: a
	/// Control root with one element per control, named after its ControlsEnum member. The path is
	/// relative to the working directory, and the file is only overwritten when it already exists;
	/// otherwise only a log line is written.
	/// </summary>
	void CheckXMLUpdate()
	{
		if (updateXML == true)
		{				
			string pathWithoutExt = @".\Assets\Resources\";
			string name = this.GetType().ToString() + @".xml";
			if(File.Exists(pathWithoutExt + name))
			{		
				XmlTextWriter w = new XmlTextWriter(pathWithoutExt + name,null);
				w.Formatting = Formatting.Indented; 
				
				//	write head
				w.WriteStartDocument();
				
				// write root element
				w.WriteStartElement(@"Control");
				// add new nodes
				for (int i = 0;i <controls.Length;i++)
				{
					w.WriteStartElement(((ControlsEnum)i).ToString());
					controls[i].WriteToXML(ref w);
					w.WriteEndElement(); // close each control node
				}
				w.WriteEndElement();
				
				w.WriteEndDocument();
				
				w.Close();
				Debug.Log(name + @" updated");
			}
			else
			{
				Debug.Log(name + @" notFound");
			}
			updateXML = false;
		}
	}
	
	/// <summary>
	/// Runs once per frame from Update, before OnGUI draws.
	/// </summary>
	void CheckKeyboardFocusAndUpdate()
	{		
		// first increase or decrease the focus index
		if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.RightArrow))
		{			
			// Wraps forward past the last button: with maxIndex 5, a step from 4 gives 0. Left
			// wraps the other way, from 0 to 4.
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
				currIndex = maxIndex - 1;
			}
		}		
		if (controls != null)
		{
			// then update all the buttons
			for (int i = 0;i < controls.Length;i++)
			{
				// Controls with a focus index receive the current focus so they can react to it;
				// the others get the plain update.
				if (controls[i].focusIndex > -1)
				{
					controls[i].Update(currIndex,true);
				}
				else
				{
					controls[i].Update();
				}
			}
		}
		
		ControlBase.UpdateSelectedControl();
		
		if (updateFromXML == true)
		{
			ReadFromXML();
		}
		
		CheckXMLUpdate();	
	}

	// update
	void Update () 
	{			
		CheckKeyboardFocusAndUpdate();
		
		// Applies the close request from the confirmation screen one frame after OnGUI made it.
		if (lastShowWarningScreen != showWarningScreen)
		{
			showWarningScreen = lastShowWarningScreen;
		}
	}
	
	
	/// <summary>
	/// Options calls this when it finishes; any other sender is ignored. Restarting waitTime keeps
	/// the click that closed Options from also pressing a pause button.
	/// </summary>
	public void jobDoneCallBack(MonoBehaviour obj,GUI_RESULT result)
	{
		if (obj is Options)
		{
			options.enabled = false;
			showGUI = true;
			waitTime = Time.realtimeSinceStartup;			
		}
	}
	
	
	// options screen.
	void OnOptions()
	{		
		// The Options component is found or added once and then reused. Calling its OnEnable and
		// handing it jobDoneCallBack opens it, and hiding this GUI leaves Options as the only
		// screen until the callback.
		if (options == null)
		{						
			options = gameObject.GetComponent<Options>();
			
			if(options == null)
			{					
				options = gameObject.AddComponent<Options>();
			}			
		}
		
		if (options != null)
		{
			options.OnEnable();
			options.jobDoneDel = jobDoneCallBack;
			showGUI = false;
		}
		
	}
	
	// help screen
	void OnHelpScreen()
	{
		// Only one help screen exists at a time; OnGUI draws it and drops it once isWorkDone
		// reports true.
		if (controlsUse == null)
		{
			controlsUse = new ControlsUseState();
			if (PlayerProfile.profile != null)
			{
				PlayerProfile.profile.showControlsHelp = true;
			}
			controlsUse.Start();
		}				
	}
	
	void ButtonPressed(ControlsEnum button)
	{
		// Debounce: with waitTime 10.0, a press at 10.2 is ignored and one at 10.4 is handled.
		if (waitTime + 0.3f > Time.realtimeSinceStartup)
			return;
		
		switch (button)
		{
		case ControlsEnum.BUTTON_BACK_TO_RACE :
			// Restarting the wait stops a second press from acting right away; GameManager's
			// PauseWait gets the same 0.3 seconds.
			waitTime = Time.realtimeSinceStartup;
			if (jobDoneDel != null)
			{
				jobDoneDel(this,GUI_RESULT.BACK);
			}
			if (GameManager.gm != null)
			{
				GameManager.gm.PauseWait = 0.3f;
			}
			break;
			
		case ControlsEnum.BUTTON_OPTIONS :
			OnOptions();
			break;
			
		case ControlsEnum.BUTTON_EXIT_RACE :			
			showWarningScreen = true;
			lastShowWarningScreen = true;
			waitTime = Time.realtimeSinceStartup;
			// Exit and restart both open the confirmation screen with focus on No (index 1);
			// restart also marks isRestarting so that Yes asks for another race.
			currIndex = 1;
			break;
			
		case ControlsEnum.BUTTON_HELP :			
			OnHelpScreen();
			break;
			
		case ControlsEnum.BUTTON_RESTART:				
			showWarningScreen = true;
			lastShowWarningScreen = true;
			waitTime = Time.realtimeSinceStartup;
			currIndex = 1;
			isRestarting = true;
			break;
			
		}
	}
	
	/// <summary>
	/// Draws the help screen if there is one, otherwise the confirmation screen if requested,
	/// otherwise the main menu; the brightness overlay goes over all of them.
	/// </summary>
	void OnGUI()
	{
		if (showGUI == false)
			return;
		
		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}	
		
		bool isUpperScreenShown = false;
		
		// While the help screen exists it draws alone, and isUpperScreenShown blocks both the
		// confirm screen and the main buttons.
		if (controlsUse != null)
		{
			controlsUse.OnGUI();
			if (controlsUse.isWorkDone() == true)
			{
				controlsUse = null;
				waitTime = Time.realtimeSinceStartup;
			}
			isUpperScreenShown = true;
		}
		
		if (isUpperScreenShown == false && showWarningScreen == true)
		{
			GUI.Box (controls[(int)ControlsEnum.WARNING_BD].rect, string.Empty,controls[(int)ControlsEnum.WARNING_BD].style);
			GUI.Label (controls[(int)ControlsEnum.IMAGE_RU_SURE].rect, controls[(int)ControlsEnum.IMAGE_RU_SURE].text, controls[(int)ControlsEnum.IMAGE_RU_SURE].style);			
			if (controls[(int)ControlsEnum.BUTTON_YES].focusIndex == currIndex)
			{
				controls[(int)ControlsEnum.BUTTON_YES].style = selectStyle;
			}
			else
			{				
				controls[(int)ControlsEnum.BUTTON_YES].style = nonSelectStyle;
			}
			// Yes only acts after the debounce. It then marks the race for exit (and for a rerun
			// when restarting), reports EXIT and asks for the confirmation screen to close.
			if ( controls[(int)ControlsEnum.BUTTON_YES].DisplayButtonStyleText()	
				&& waitTime + 0.3f < Time.realtimeSinceStartup)
			{				
				if (PlayerProfile.profile != null)
				{
					PlayerProfile.profile.playerStatus.exitRace = true;
					if (isRestarting)
					{						
						PlayerProfile.profile.playerStatus.raceAgain = true;
					}
				}
				if (jobDoneDel != null)
				{
					jobDoneDel(this,GUI_RESULT.EXIT);
				}
				lastShowWarningScreen = false;
				isRestarting = false;
			}
			
			// currIndex can still hold a main-menu value up to 4, so anything above Yes's index 2
			// is pulled back to No.
			if (currIndex > 2)
			{
				currIndex = 1;
			}

			if (controls[(int)ControlsEnum.BUTTON_NO].focusIndex == currIndex)
			{
				controls[(int)ControlsEnum.BUTTON_NO].style = selectStyle;
			}
			else
			{				
				controls[(int)ControlsEnum.BUTTON_NO].style = nonSelectStyle;
			}
			
			// A No click before the debounce has passed still clears isRestarting but leaves the
			// confirmation open.
			if (controls[(int)ControlsEnum.BUTTON_NO].DisplayButtonStyleText())
			{
				if ( waitTime + 0.3f < Time.realtimeSinceStartup)
				{
					lastShowWarningScreen = false;
				}
				isRestarting = false;
			}
			
			isUpperScreenShown = true;
		}
		
		if (isUpperScreenShown == false)
		{
			GUI.Box (controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty,controls[(int)ControlsEnum.BACKGROUND].style);
			
			GUI.Label (controls[(int)ControlsEnum.LABLE_TITLE].rect, controls[(int)ControlsEnum.LABLE_TITLE].text, controls[(int)ControlsEnum.LABLE_TITLE].style);
			
			if (controlsOdder.Count > 0)
			{
				// Each button's rect is recomputed by OnReset right after its y is set from this
				// running position.
				int yPos = buttonStartY;
				
				for (int i = 0;i < controlsOdder.Count;i++)
				{
					controls[(int)controlsOdder[i]].rectRatio.y = yPos;
					controls[(int)controlsOdder[i]].OnReset();
					
					
					if (controls[(int)controlsOdder[i]].focusIndex == currIndex)
					{
						controls[(int)controlsOdder[i]].style = selectStyle;
					}
					else
					{
						controls[(int)controlsOdder[i]].style = nonSelectStyle;
					}
					
					if (controls[(int)controlsOdder[i]].DisplayButtonStyleText())
					{
						ButtonPressed(controlsOdder[i]);
					}
					
					yPos = yPos + gapBtwButtons;
				}// for
				
				// Escape acts like the continue button and goes through the same debounce.
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					ButtonPressed(ControlsEnum.BUTTON_BACK_TO_RACE);
				}
			}
		}
		
		// Darkens the whole screen by the inverse of the app brightness: brightness 0.8 draws
		// black at alpha 0.2, and brightness 1 draws it fully transparent.
		if (ApplicationManager.appMng != null && ApplicationManager.appMng.blackTexture != null)
		{
			GUI.color = new Color(0,0,0,1.0f - ApplicationManager.appMng.brightness);
			
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),ApplicationManager.appMng.blackTexture);
		}
	}
	
	// on enable
	public void OnEnable()
	{		
		// Public so other code can show the menu; restarting waitTime makes the menu ignore input
		// for its first 0.3 seconds.
		enabled = true;
		waitTime = Time.realtimeSinceStartup;		
	}
}
