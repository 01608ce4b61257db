/*
 * Options screen where every drawn element is a ControlBase slot in the controls array, indexed by
 * ControlsEnum. Reset creates missing slots and writes default layout ratios and localized texts,
 * then lets an XML resource named after the class override them. Initialize resets each control
 * and picks skin styles by name, and it runs again on every OnGUI pass. Update cycles keyboard
 * focus and lets held arrow keys adjust brightness or volume. OnGUI draws a phone layout (motion
 * control, sound toggle, rate game) or a desktop layout (brightness and volume sliders), then a
 * full-screen toggle and a black overlay whose strength follows brightness.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class Options : childGUIBase 
{
	/*****************variables******************/
	private List<ControlsEnum > controlsOdder = new List<ControlsEnum >();
	public GUISkin gSkin;
	/// <summary>
	/// Keyboard-selected focus slot, kept within 0..maxIndex-1 and compared with the focusIndex
	/// values assigned in Start.
	/// </summary>
	private int currIndex;
	/// <summary>
	/// Count of focusable controls; Start sets it to 3 (Back, brightness icon, sound icon).
	/// </summary>
	private int maxIndex;
	
	/// <summary>
	/// Picks the OnGUI layout; Start forces true on Android and iPhone and false on the two web
	/// players, and any other platform keeps the inspector value.
	/// </summary>
	public bool forPhone; 
	
	// for xml
	public bool updateFromXML;
	/// <summary>
	/// When set, the next CheckXMLUpdate rewrites the class-named XML file from the current control
	/// values and then clears the flag, whether or not the file was found.
	/// </summary>
	public bool updateXML;
	
	/// <summary>
	/// Each member's value is its slot in controls, and its name serves both as the reset id and as
	/// the XML element name; CONTROLS_COUNT must stay last because it sizes the array.
	/// </summary>
	private enum ControlsEnum {
		BACKGROUND,
		LABLE_TITLE,
		LABLE_MOTION_CONTROL,
		MOTION_CONTROL_BUTTON_1,
		MOTION_CONTROL_BUTTON_2,
		LABLE_SOUND,
		PICTURE_SOUND,
		SLIDER_SOUND,
		LABLE_RATE_GAME,
		BUTTON_STAR,
		BUTTON_CREDITS,
		LABLE_GAMMA,
		SLIDER_GAMMA,
		BUTTON_BACK,
		CHARACTER_IMAGE,
		IMAGE_BRIGHTNESS,
		IMAGE_ON,
		IMAGE_OFF,
		IMAGE_LOW,
		IMAGE_HIGH,
		FULL_SCREEN,
		FULL_SCREEN_MIN,
		BACKGROUND_OVERLAY,
		CONTROLS_COUNT,
	};
	
	public int gapBtwButtons = 15;
	
	/// <summary>
	/// Starts with 23 slots, one per ControlsEnum member before CONTROLS_COUNT; Reset fills null
	/// slots so the fixed indexing below always finds an object.
	/// </summary>
	public ControlBase [] controls = new ControlBase [(int) ControlsEnum.CONTROLS_COUNT];
	
	/// <summary>
	/// Consumed by the next Update, which triggers OnInitializeAnim on every control and then
	/// clears it.
	/// </summary>
	public bool initializeAnim ;
	
	/// <summary>
	/// OnGUI draws nothing while false; Initialize sets it back to true.
	/// </summary>
	private bool showGUI = true;
	
	/// <summary>
	/// Style slots filled from the skin by Initialize; soundOn and soundOff are swapped onto
	/// PICTURE_SOUND during OnGUI to show the current sound state.
	/// </summary>
	private GUIStyle buttonOn  = new GUIStyle();
	private GUIStyle buttonOff = new GUIStyle();
	private GUIStyle soundOn   = new GUIStyle();
	private GUIStyle soundOff  = new GUIStyle();
	private GUIStyle starOn    = new GUIStyle();
	private GUIStyle starOff   = new GUIStyle();
	
	/// <summary>
	/// Realtime stamp taken in OnEnable; the Back button ignores presses until 0.3 seconds after
	/// it.
	/// </summary>
	public float waitTime;
	/// <summary>
	/// Brightness in 0..1, changed by the desktop slider or by held arrow keys, and copied into
	/// ApplicationManager.brightness at the end of every Update.
	/// </summary>
	private float gammaValue;
	private float lastGammaValue = 1;
	
	
	/// <summary>
	/// Resets each control under its enum name, then walks the skin's custom styles and assigns
	/// every name match. A style name can feed more than one control: Font_Msg_01 goes to both
	/// LABLE_SOUND and LABLE_GAMMA, and Img_Brightness_small goes to both IMAGE_BRIGHTNESS and
	/// IMAGE_LOW.
	/// </summary>
	void Initialize()
	{
		for(int i = 0; i < controls.Length; i++)
		{
			// The cast depends on enum values lining up with array positions 0, 1, 2 and so on.
			ControlsEnum  e = (ControlsEnum )i;
			
			controls [i].OnReset (e.ToString());
		}   
		
		
		showGUI = true;
		
		controlsOdder.Clear ();

		// With no skin, only the reset and showGUI steps take effect.
		if (gSkin != null)
		{
			for (int i = 0; i < gSkin.customStyles.Length; i++)
			{
				GUIStyle style = gSkin.customStyles[i];
				
				if (style.name == "UI_BG")
				{
					controls [(int)ControlsEnum.BACKGROUND].style = style;
				}
				
				if (style.name == "Options_Overlay")
				{
					controls [(int)ControlsEnum.BACKGROUND_OVERLAY].style = style;
				}
			
				if (style.name == "Font_Msg_Title")
				{
					controls [(int)ControlsEnum.LABLE_TITLE].style = style;
				}
				
				if (style.name == "motionControl_txt")
				{
					controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].style = style;
				}
				
				if (style.name == "roundButton_on")
				{
					buttonOn = style;
				}
				
				if (style.name == "roundButton_off")
				{
					buttonOff = style;
				}
				
				if (style.name == "Font_Msg_01")
				{
					controls [(int)ControlsEnum.LABLE_SOUND].style = style;
				}
				
				if (style.name == "soundButton_on")
				{
					soundOn = style;
				}
				
				if (style.name == "soundButton_off")
				{
					soundOff = style;
				}
				
				if (style.name == "rateGame_txt")
				{
					controls [(int)ControlsEnum.LABLE_RATE_GAME].style = style;
				}
				
				if (style.name == "star_on")
				{
					starOn = style;
				}
				
				if (style.name == "star_off")
				{
					starOff = style;
				}
				
				// Same style as LABLE_SOUND above, so both labels look alike.
				if (style.name == "Font_Msg_01")
				{
					controls [(int)ControlsEnum.LABLE_GAMMA].style = style;
				}
				
				if (style.name == "Credits")
				{
					controls [(int)ControlsEnum.BUTTON_CREDITS].style = style;
				}
				
				if (style.name == "Button_Back")
				{
					controls [(int)ControlsEnum.BUTTON_BACK].style = style;
				}
				
				if (style.name == "Higga")
				{
					controls [(int)ControlsEnum.CHARACTER_IMAGE].style = style;
				}
				
				if (style.name == "Img_Brightness_small")
				{
					controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].style = style;
				}
				
				// Same style already given to IMAGE_BRIGHTNESS above.
				if (style.name == "Img_Brightness_small")
				{
					controls [(int)ControlsEnum.IMAGE_LOW].style = style;
				}
				
				if (style.name == "Img_Brightness_Big")
				{
					controls [(int)ControlsEnum.IMAGE_HIGH].style = style;
				}
				
				if (style.name == "Img_Sound_Big")
				{
					controls [(int)ControlsEnum.IMAGE_ON].style = style;
				}
				
				if (style.name == "Img_Sound_small")
				{
					controls [(int)ControlsEnum.IMAGE_OFF].style = style;
				}
				
				if (style.name == "Button_FullScr_Max")
				{
					controls [(int)ControlsEnum.FULL_SCREEN].style = style;
				}

				if (style.name == "Button_FullScr_Min")
				{
					controls [(int)ControlsEnum.FULL_SCREEN_MIN].style = style;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Called by Awake, and by Unity when the component is reset in the editor. It creates missing
	/// controls and sets default rectRatio values for each element; turning ratios into the drawn
	/// rect happens inside ControlBase. TextList fills the title, sound and brightness texts.
	/// </summary>
	void Reset () 
	{	
		for(int  i = 0 ; i < controls.Length ; i++)
		{
			if(controls [i] == null)
			{
				controls [i] = new ControlBase ();	
			}
			
		} 
		
		// BACKGROUND
		controls [(int)ControlsEnum.BACKGROUND].rectRatio.x = 50.0f;
		controls [(int)ControlsEnum.BACKGROUND].rectRatio.y = 50.0f;
		controls [(int)ControlsEnum.BACKGROUND].rectRatio.width = 100f;
		controls [(int)ControlsEnum.BACKGROUND].rectRatio.height = 100f;
		
		// Options LABLE	
		controls [(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 45.5f;
		controls [(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 22.9f;
		controls [(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 45f;
		controls [(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 14.5f;
		
		TextList.GetString (AppStrings.OPTIONS,ref controls [(int)ControlsEnum.LABLE_TITLE].text); 
		
		
		// MOTION LABLE	
		controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].rectRatio.x = 50.0f;
		controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].rectRatio.y = 50.0f;
		controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].rectRatio.width = 28.5f;
		controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].rectRatio.height = 12f;
		
		// MOTION CONTROL BUTTON 1
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_1].rectRatio.x = 50.0f;
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_1].rectRatio.y = 50.0f;
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_1].rectRatio.width = 28.5f;
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_1].rectRatio.height = 12f;
		
		// MOTION CONTROL BUTTON 2
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_2].rectRatio.x = 50.0f;
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_2].rectRatio.y = 50.0f;
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_2].rectRatio.width = 28.5f;
		controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_2].rectRatio.height = 12f;
		
		// SOUND MOTION LABLE	
		controls [(int)ControlsEnum.LABLE_SOUND].rectRatio.x = 29.6f;
		controls [(int)ControlsEnum.LABLE_SOUND].rectRatio.y = 50.24f;
		controls [(int)ControlsEnum.LABLE_SOUND].rectRatio.width = 13.52f;
		controls [(int)ControlsEnum.LABLE_SOUND].rectRatio.height = 6.2f;
		
		TextList.GetString (AppStrings.SOUND,ref controls [(int)ControlsEnum.LABLE_SOUND].text); 
		
		// SOUND ICON	
		controls [(int)ControlsEnum.PICTURE_SOUND].rectRatio.x = 39.4f;
		controls [(int)ControlsEnum.PICTURE_SOUND].rectRatio.y = 50.2f;
		controls [(int)ControlsEnum.PICTURE_SOUND].rectRatio.width = 5.1f;
		controls [(int)ControlsEnum.PICTURE_SOUND].rectRatio.height = 5.64f;
		
		// SOUND SLIDER
		controls [(int)ControlsEnum.SLIDER_SOUND].rectRatio.x = 53.7f;
		controls [(int)ControlsEnum.SLIDER_SOUND].rectRatio.y = 51.1f;
		controls [(int)ControlsEnum.SLIDER_SOUND].rectRatio.width = 21.8f;
		controls [(int)ControlsEnum.SLIDER_SOUND].rectRatio.height = 5f;
		
		
		// RATE GAME MOTION LABLE	
		controls [(int)ControlsEnum.LABLE_RATE_GAME].rectRatio.x = 50.0f;
		controls [(int)ControlsEnum.LABLE_RATE_GAME].rectRatio.y = 95f;
		controls [(int)ControlsEnum.LABLE_RATE_GAME].rectRatio.width = 28.5f;
		controls [(int)ControlsEnum.LABLE_RATE_GAME].rectRatio.height = 12f;
		
		// RATE GAME BUTTON STAR
		controls [(int)ControlsEnum.BUTTON_STAR].rectRatio.x = 50.0f;
		controls [(int)ControlsEnum.BUTTON_STAR].rectRatio.y = 50.0f;
		controls [(int)ControlsEnum.BUTTON_STAR].rectRatio.width = 28.5f;
		controls [(int)ControlsEnum.BUTTON_STAR].rectRatio.height = 12f;
		
		// Credits
		controls [(int)ControlsEnum.BUTTON_CREDITS].rectRatio.x = 46.7f;
		controls [(int)ControlsEnum.BUTTON_CREDITS].rectRatio.y = 61.7f;
		controls [(int)ControlsEnum.BUTTON_CREDITS].rectRatio.width = 35.5f;
		controls [(int)ControlsEnum.BUTTON_CREDITS].rectRatio.height = 12f;
	
		
		// Brightness LABLE	
		controls [(int)ControlsEnum.LABLE_GAMMA].rectRatio.x = 28.7f;
		controls [(int)ControlsEnum.LABLE_GAMMA].rectRatio.y = 40.7f;
		controls [(int)ControlsEnum.LABLE_GAMMA].rectRatio.width = 17.9f;
		controls [(int)ControlsEnum.LABLE_GAMMA].rectRatio.height = 5.9f;	
		TextList.GetString (AppStrings.BRIGHTNESS,ref controls [(int)ControlsEnum.LABLE_GAMMA].text); 
		
		// BRIGHTNESS SLIDER
		controls [(int)ControlsEnum.SLIDER_GAMMA].rectRatio.x = 53.7f;
		controls [(int)ControlsEnum.SLIDER_GAMMA].rectRatio.y = 41.8f;
		controls [(int)ControlsEnum.SLIDER_GAMMA].rectRatio.width = 21.9f;
		controls [(int)ControlsEnum.SLIDER_GAMMA].rectRatio.height = 5f;
		
		// BACK
		controls [(int)ControlsEnum.BUTTON_BACK].rectRatio.x = 13f;
		controls [(int)ControlsEnum.BUTTON_BACK].rectRatio.y = 78.6f;
		controls [(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 6f;
		controls [(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 8f;
		
		// CHARACTER
		controls [(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.x = 70.4f;
		controls [(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.y = 40f;
		controls [(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.width = 54.32f;
		controls [(int)ControlsEnum.CHARACTER_IMAGE].rectRatio.height = 78.2f;
		
		
		// BRIGHTNESS ICON	
		controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].rectRatio.x = 39.4f;
		controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].rectRatio.y = 50.2f;
		controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].rectRatio.width = 5.1f;
		controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].rectRatio.height = 5.64f;

		
		
		// BRIGHTNESS LOW ICON	
		controls [(int)ControlsEnum.IMAGE_LOW].rectRatio.x = 39.4f;
		controls [(int)ControlsEnum.IMAGE_LOW].rectRatio.y = 50.2f;
		controls [(int)ControlsEnum.IMAGE_LOW].rectRatio.width = 5.1f;
		controls [(int)ControlsEnum.IMAGE_LOW].rectRatio.height = 5.64f;
		
		// BRIGHTNESS HIGH ICON	
		controls [(int)ControlsEnum.IMAGE_HIGH].rectRatio.x = 39.4f;
		controls [(int)ControlsEnum.IMAGE_HIGH].rectRatio.y = 50.2f;
		controls [(int)ControlsEnum.IMAGE_HIGH].rectRatio.width = 5.1f;
		controls [(int)ControlsEnum.IMAGE_HIGH].rectRatio.height = 5.64f;
		
		// SOUND ON ICON	
		controls [(int)ControlsEnum.IMAGE_ON].rectRatio.x = 39.4f;
		controls [(int)ControlsEnum.IMAGE_ON].rectRatio.y = 50.2f;
		controls [(int)ControlsEnum.IMAGE_ON].rectRatio.width = 5.1f;
		controls [(int)ControlsEnum.IMAGE_ON].rectRatio.height = 5.64f;
		
		// SOUND OFF ICON	
		controls [(int)ControlsEnum.IMAGE_OFF].rectRatio.x = 39.4f;
		controls [(int)ControlsEnum.IMAGE_OFF].rectRatio.y = 50.2f;
		controls [(int)ControlsEnum.IMAGE_OFF].rectRatio.width = 5.1f;
		controls [(int)ControlsEnum.IMAGE_OFF].rectRatio.height = 5.64f;
		
		// FULL_SCREEN_ICON	
		controls [(int)ControlsEnum.FULL_SCREEN].rectRatio.x = 96.6f;
		controls [(int)ControlsEnum.FULL_SCREEN].rectRatio.y = 95.5f;
		controls [(int)ControlsEnum.FULL_SCREEN].rectRatio.width = 7.5f;
		controls [(int)ControlsEnum.FULL_SCREEN].rectRatio.height = 10f;
		
		
		// MINIMIZE_SCREEN_ICON	
		controls [(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.x = 96.6f;
		controls [(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.y = 95.5f;
		controls [(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.width = 7.5f;
		controls [(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.height = 10f;
		// Runs last so that any entries in the XML resource override the hard-coded ratios above.
		ReadFromXML ();
	}
	
	/// <summary>
	/// Takes the skin from a MainMenuGUI_02 on the same GameObject if there is one. Reset must run
	/// before Initialize, because Initialize calls OnReset on slots that Reset may have just
	/// created.
	/// </summary>
	void Awake()
	{	
		MainMenuGUI_02 mainMenu = GetComponent <MainMenuGUI_02> ();
		if(mainMenu != null)
		{
			gSkin = mainMenu.gSkin;
		}
		
		Reset ();
		Initialize ();
	}
	
	// Use this for initialization
	void Start () 
	{
		// Replaces the skin with gMainSkinFeb, taking it from the main menu singleton if present
		// and from ApplicationManager otherwise.
		if(MainMenuGUI_02.mainMenu != null)
		{
		  gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
		}
		else if(ApplicationManager.appMng != null)
		{
		  gSkin = ApplicationManager.appMng.gMainSkinFeb;
		}

		if (Application.platform == RuntimePlatform.Android  || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			forPhone = true;
		}
		else if (Application.platform == RuntimePlatform.OSXWebPlayer  || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			forPhone = false;
		}
		// Runs again so the controls pick up styles from the skin chosen above.
		Initialize ();
		// Focus order is Back 0, brightness icon 1, sound icon 2, so maxIndex ends as 3.
		int focus = 0;
		
		controls [(int)ControlsEnum.BUTTON_BACK].focusIndex = focus ++;
		controls [(int)ControlsEnum.BUTTON_BACK].scaleAnimOnFocus = true;
		
		controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].focusIndex = focus ++;
		controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].scaleAnimOnFocus = true;
		
		controls [(int)ControlsEnum.PICTURE_SOUND].focusIndex = focus ++;
		controls [(int)ControlsEnum.PICTURE_SOUND].scaleAnimOnFocus = true;
		// Seeds the brightness from ApplicationManager; otherwise the first Update would write 0
		// back to it.
		if(ApplicationManager.appMng != null)
		{
		gammaValue = ApplicationManager.appMng.brightness;
		}
		
		maxIndex = focus;
	}
	
	/// <summary>
	/// Loads a TextAsset from Resources named by this type's name. For each element that has
	/// attributes and whose name parses as a ControlsEnum member, the matching control reads its
	/// own values. An element with an unknown name makes Enum.Parse throw; the exception is logged
	/// and the element is skipped. If the resource is missing, the controls are left as they are.
	/// In every case updateFromXML ends false.
	/// </summary>
	void ReadFromXML()
	{
		string xmlName =  this.GetType().ToString();
		
		TextAsset xText = (TextAsset) Resources.Load (xmlName,typeof (TextAsset));
		if(xText != null)
		{
			Debug.Log(" reading " + xmlName);
			
			System.IO.StringReader strReader = new System.IO.StringReader(xText.ToString());
			XmlTextReader textReader = new XmlTextReader (strReader);
			ControlsEnum name;
			
			while (textReader.Read ())
			{			
				XmlNodeType nType = textReader.NodeType;
				//if node  type is an element  
				if (nType == XmlNodeType.Element)
				{		
					Debug.Log(textReader.Name + "  "  + textReader.Value);
					
					// The root Control element written by CheckXMLUpdate has no attributes, so it
					// is passed over here.
					if (textReader.HasAttributes)
					{
						name = ControlsEnum.BACKGROUND;
						try
						{
							name = (ControlsEnum) Enum. Parse (typeof (ControlsEnum), textReader.Name);
							controls [(int)name].ReadFromXML (ref textReader);					
						}
						catch(Exception e)
						{						
							Debug.Log (e.Message);
							continue;
						}
					}
				}
				
			}
			Debug.Log(" finished reading " + xmlName);
		}
		
		
		updateFromXML = false;
	}
	
	/// <summary>
	/// Writes a root Control element holding one child per control, named by its enum member and
	/// filled by WriteToXML, which is the layout ReadFromXML parses. The path is relative to the
	/// working directory. A file that does not already exist is not created; only a notFound
	/// message is logged.
	/// </summary>
	void  CheckXMLUpdate()
	{	
		if(updateXML)
		{
			string path=".\\Assets\\Resources\\";	
			string xmlName =  this.GetType().ToString() + ".xml";
			
			if(System.IO.File.Exists(path+ xmlName))
			{
				XmlTextWriter textWrite = new XmlTextWriter(path+ xmlName,null);
				textWrite.Formatting = Formatting.Indented;				
				textWrite.WriteStartDocument ();
				
				
				textWrite.WriteStartElement("Control");
				for(int i = 0 ; i < controls.Length ; i++)
				{
					textWrite.WriteStartElement(((ControlsEnum)i).ToString ());
					controls [i].WriteToXML (ref textWrite);
					textWrite.WriteEndElement ();
				}
				textWrite.WriteEndElement ();	
				
				
				textWrite.WriteEndDocument ();
				textWrite.Close ();
				Debug.Log(xmlName+ " updated");
			}
			else
			{
				Debug.Log(xmlName+ " notFound");
			}
			updateXML = false;
		}
	}	
	
	
	
	/// <summary>
	/// Restarts every control's animation, then clears the request flag so this runs once.
	/// </summary>
	void OnInitalizeAnim()
	{
		for(int i = 0 ; i < controls.Length ; i++)
		{
			controls[i].OnInitializeAnim ();
		}
		initializeAnim = false;
	}
	
	/// <summary>
	/// Tab or Right moves focus forward and Left moves it back, with wrapping. With maxIndex 3,
	/// slot 2 plus Right gives 3, which wraps to 0; slot 0 plus Left gives -1, which wraps to 2.
	/// Controls with a focusIndex of 0 or more are updated with the current slot so they can show
	/// focus; the rest get a plain update. After that come the shared selection update, then the
	/// XML reload and save requests, so inspector flags take effect here.
	/// </summary>
	void CheckKeyboardFocusAndUpdate ()
	{
		if(Input.GetKeyDown (KeyCode.Tab) || Input.GetKeyDown (KeyCode.RightArrow) )
		{
			currIndex++;
			if(currIndex >= maxIndex)
			{
				currIndex = 0;
			}
		}
		else if(Input.GetKeyDown (KeyCode.LeftArrow))
		{
			currIndex--;
			if(currIndex < 0)
			{
				currIndex = maxIndex - 1;
			}
		}
		
		if(controls != null)
		{
			for(int i = 0 ; i < controls.Length ; i++ )
			{
				if(controls [i].focusIndex > -1)
				{
					controls [i].Update (currIndex, true);
				}
				else
				{
					controls [i].Update ();
				}
			}
		}
		
		ControlBase.UpdateSelectedControl ();
		
		if (updateFromXML) 
		{
			ReadFromXML ();	
		}
		
		CheckXMLUpdate();
	}
	
	
	// Update is called once per frame
	void Update () 
	{	
		// Focus, control updates and XML requests are gated on enabled; the animation reset and
		// arrow-key adjustments below are not.
		if (base.enabled) 
		{
			CheckKeyboardFocusAndUpdate();
		}
		
		
		if(initializeAnim)
		{
			OnInitalizeAnim();
		}
		
		// GetKey reacts to a held key, so each frame adds or subtracts 0.005 and clamps to 0..1;
		// going from 0 to 1 takes 200 frames. Only the focused icon, brightness or sound, is
		// affected.
		if(Input.GetKey(KeyCode.UpArrow))
		{
			if(currIndex == controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].focusIndex)
			{
				gammaValue+=0.005f;
				if(gammaValue > 1)
				{
					gammaValue = 1;
				}
			}
			if(currIndex == controls [(int)ControlsEnum.PICTURE_SOUND].focusIndex)
			{
				if(ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.soundVolume +=0.005f;
					if(ApplicationManager.appMng.soundVolume>1)
					{
						ApplicationManager.appMng.soundVolume = 1; 
					}
				}
			}			
		}
		else if(Input.GetKey(KeyCode.DownArrow))
		{
			if(currIndex == controls [(int)ControlsEnum.IMAGE_BRIGHTNESS].focusIndex)
			{
				gammaValue-=0.005f;
				if(gammaValue<0)
				{
					gammaValue = 0;
				}
			}
			if(currIndex == controls [(int)ControlsEnum.PICTURE_SOUND].focusIndex)
			{
				if(ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.soundVolume -=0.005f;
					if(ApplicationManager.appMng.soundVolume < 0)
					{
						ApplicationManager.appMng.soundVolume = 0; 
					}
				}
			}
			
		}
		
		// Pushed every frame, so ApplicationManager.brightness tracks gammaValue while this
		// component runs; the dimming overlay in OnGUI reads it back.
		if(ApplicationManager.appMng != null)
		{
		ApplicationManager.appMng.brightness = gammaValue;
		}
		
	}
	
	
	void   ButtonPressed (ControlsEnum  button)
	{
		
	}

	/// <summary>
	/// Runs on every GUI event, and each pass calls Initialize, so controls are reset and restyled
	/// before every draw.
	/// </summary>
	void OnGUI()
	{
		if(!showGUI)
		{
			return;
		}
		
		if(gSkin != null)
		{
			GUI.skin = gSkin;
		}
		Initialize ();
		
		// background for options page
		GUI.Box(controls [(int)ControlsEnum.BACKGROUND].rect,string.Empty, controls [(int)ControlsEnum.BACKGROUND].style);
		
		// for blury background
		GUI.Box(controls [(int)ControlsEnum.BACKGROUND_OVERLAY].rect,string.Empty, controls [(int)ControlsEnum.BACKGROUND_OVERLAY].style);
		// option  lables
		GUI.Label(controls [(int)ControlsEnum.LABLE_TITLE].rect,controls [(int)ControlsEnum.LABLE_TITLE].text , controls [(int)ControlsEnum.LABLE_TITLE].style);
		
		// Phone layout: the sound icon's style follows AudioListener.pause, a tap toggles pause,
		// and the slider edits AudioListener.volume directly rather than
		// ApplicationManager.soundVolume.
		if(forPhone)
		{	
			GUI.Box(controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].rect,string.Empty , controls [(int)ControlsEnum.LABLE_MOTION_CONTROL].style);

			GUI.Box(controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_1].rect,string.Empty , controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_1].style);

			GUI.Box(controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_2].rect,string.Empty , controls [(int)ControlsEnum.MOTION_CONTROL_BUTTON_2].style);
		
			GUI.Box(controls [(int)ControlsEnum.LABLE_SOUND].rect,controls [(int)ControlsEnum.LABLE_SOUND].text , controls [(int)ControlsEnum.LABLE_SOUND].style);
			
			if(AudioListener.pause)
			{
				controls [(int)ControlsEnum.PICTURE_SOUND].style = soundOff;
			}
			else
			{
				controls [(int)ControlsEnum.PICTURE_SOUND].style = soundOn;
			}	
			
			if (controls [(int)ControlsEnum.PICTURE_SOUND].DisplayButtonStyle())
			{
				AudioListener.pause = !AudioListener.pause;
			}
		
			AudioListener.volume = GUI.HorizontalSlider (controls [(int)ControlsEnum.SLIDER_SOUND].rect, AudioListener.volume, 0.0F, 1.0F);
			
			GUI.Box(controls [(int)ControlsEnum.LABLE_RATE_GAME].rect,string.Empty, controls [(int)ControlsEnum.LABLE_RATE_GAME].style);
			for(int i = 0 ; i < 5 ; i ++)
			{
				GUI.Box(controls [(int)ControlsEnum.LABLE_RATE_GAME].rect,string.Empty , controls [(int)ControlsEnum.LABLE_RATE_GAME].style);
			}
		}
		else
		{
			// Desktop layout: the gamma slider edits gammaValue, pause follows
			// ApplicationManager.soundOn, and the volume slider writes soundVolume, which is then
			// copied to AudioListener.volume on the same pass.
			GUI.Box(controls [(int)ControlsEnum.LABLE_GAMMA].rect,controls [(int)ControlsEnum.LABLE_GAMMA].text , controls [(int)ControlsEnum.LABLE_GAMMA].style);
			gammaValue = GUI.HorizontalSlider(controls [(int)ControlsEnum.SLIDER_GAMMA].rect, gammaValue, 0.0f, 1.0f);
			GUI.Box(controls [(int)ControlsEnum.IMAGE_LOW].rect,string.Empty , controls [(int)ControlsEnum.IMAGE_LOW].style);
			GUI.Box(controls [(int)ControlsEnum.IMAGE_HIGH].rect,string.Empty , controls [(int)ControlsEnum.IMAGE_HIGH].style);
			
			GUI.Box(controls [(int)ControlsEnum.LABLE_SOUND].rect,controls [(int)ControlsEnum.LABLE_SOUND].text , controls [(int)ControlsEnum.LABLE_SOUND].style);
			GUI.Box(controls [(int)ControlsEnum.IMAGE_ON].rect,string.Empty , controls [(int)ControlsEnum.IMAGE_ON].style);
			GUI.Box(controls [(int)ControlsEnum.IMAGE_OFF].rect,string.Empty , controls [(int)ControlsEnum.IMAGE_OFF].style);
			if(ApplicationManager.appMng != null)
			{
				if(ApplicationManager.appMng.soundOn)
				{
					controls [(int)ControlsEnum.PICTURE_SOUND].style = soundOn;
				}
				else
				{
					controls [(int)ControlsEnum.PICTURE_SOUND].style = soundOff;
				}	
			
				AudioListener.pause = !ApplicationManager.appMng.soundOn;
					
				ApplicationManager.appMng.soundVolume = GUI.HorizontalSlider (controls [(int)ControlsEnum.SLIDER_SOUND].rect, ApplicationManager.appMng.soundVolume, 0.0F, 1.0F);
				AudioListener.volume = ApplicationManager.appMng.soundVolume;
			}
		}
		// back button
		if(controls [(int)ControlsEnum.BUTTON_BACK].DisplayButtonStyle() 
			&& waitTime  + 0.3f < Time.realtimeSinceStartup)
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick (MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			
			// Reports BACK through jobDoneDel from childGUIBase, if a handler is set.
			if(jobDoneDel != null)
			{
				jobDoneDel (this, GUI_RESULT.BACK);
			}
		}
		
		// character
		GUI.Box(controls [(int)ControlsEnum.CHARACTER_IMAGE].rect,string.Empty , controls [(int)ControlsEnum.CHARACTER_IMAGE].style);
		
		// Only one of the two toggle buttons is drawn, chosen by the current full-screen state;
		// both call the same ToggleFullScreen.
		if(!Screen.fullScreen)
		{
			if(controls [(int)ControlsEnum.FULL_SCREEN].DisplayButtonStyle())
			{
				if(ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
		}
		else
		{
			if(controls [(int)ControlsEnum.FULL_SCREEN_MIN].DisplayButtonStyle())
			{
				if(ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
		}
		
		// Dims the screen with alpha equal to 1 minus brightness; for example, brightness 0.7
		// gives black at 0.3 alpha, and brightness 1 gives none.
		if(ApplicationManager.appMng != null && ApplicationManager.appMng.blackTexture != null)
		{
			GUI.color = new Color(0,0,0,1.0f-ApplicationManager.appMng.brightness);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), ApplicationManager.appMng.blackTexture);
		}
	}
	
	// extra fuctions
	
	public  void  OnEnable()
	{
		enabled = true;
		// Restarts the Back-button guard each time this screen becomes enabled.
		waitTime = Time.realtimeSinceStartup;
	}
}
