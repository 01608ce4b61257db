/*
 * Draws one timed race message with Unity's immediate-mode GUI, its font growing each draw.
 * displayMessage copies sizes, time and text into currMsgProperties and sets showMessage. OnGUI
 * then subtracts Time.deltaTime from displayTime, re-runs Initialize and draws the label.
 * Initialize takes the skin from MainMenuGUI_02.mainMenu, else ApplicationManager.appMng, and
 * gives the "Font_RacePosition" style to the message controls.
 */
using UnityEngine;

public class TextDisplay : MonoBehaviour
{
	private enum ControlsEnum
	{
		BACKGROUND = 0,
		GO,
		LAP_2,
		Final_Lap,
		You_Win,
		Race_Completed,
		
		CONTROLS_COUNT
	};
	
	public GUISkin				gSkin;
	bool						showMessage;
	/// <summary>
	/// BACKGROUND takes slot 0, so each message name sits one above its MessageType value.
	/// </summary>
	public ControlBase[]		controls			= new ControlBase[(int)(ControlsEnum.CONTROLS_COUNT)];
	MessageProperties			currMsgProperties	= new MessageProperties();
	int							fntSize				= 1;
	
	public void Start()
	{
		Initialize();
	}
	
	void Awake()
	{
		gSkin	= null;
		
		for (int i = 0; i < controls.Length; i++)
		{
			controls[i].enable = true;
		}
		
		Initialize();
	}
	
	public bool isWorkDone()
	{
		return true;
	}
	
	void Initialize()
	{
		if (MainMenuGUI_02.mainMenu != null)
		{
			gSkin	= MainMenuGUI_02.mainMenu.gMainSkinFeb;
		}
		else if (ApplicationManager.appMng != null)
		{
			gSkin	= ApplicationManager.appMng.gMainSkinFeb;
		}
		
		if (gSkin != null)
		{
			for (int i = 0; i < gSkin.customStyles.Length; i++)
			{
				GUIStyle style = gSkin.customStyles[i];
				
				if (style.name == "Font_RacePosition")	controls[(int)(ControlsEnum.GO)].style			=	style;
				if (style.name == "Font_RacePosition")	controls[(int)(ControlsEnum.LAP_2)].style			=	style;
				if (style.name == "Font_RacePosition")	controls[(int)(ControlsEnum.Final_Lap)].style		=	style;
				if (style.name == "Font_RacePosition")	controls[(int)(ControlsEnum.You_Win)].style		=	style;
			}
		}
		
		for (int i = 0; i < controls.Length; i++)
		{
			ControlsEnum eid = (ControlsEnum)i;
			// Each control is reset with its enum name, e.g. slot 1 gets "GO".
			controls[i].OnReset(eid.ToString());
		}
	}
	
	public void displayMessage(MessageProperties props)
	{
		currMsgProperties.startFntSize	= props.startFntSize;
		currMsgProperties.endFntSize	= props.endFntSize;
		currMsgProperties.displayTime	= props.displayTime;
		currMsgProperties.msg			= props.msg;
		showMessage						= true;
		
		fntSize							= currMsgProperties.startFntSize;
	}
	
	public void OnGUI()
	{
		// While paused (timeScale zero) nothing draws, and countdown and font growth stop.
		if (Time.timeScale == 0.0f) return;
			
		if (showMessage)
		{
			currMsgProperties.displayTime	-=	Time.deltaTime;
			// When time runs out the flag clears, yet this call still draws once more.
			if (currMsgProperties.displayTime <= 0.0f)
			{
				currMsgProperties.displayTime	= 0.0f;
				showMessage						= false;
			}
		}
		else return;
		
		Initialize();
		
		// Copying the style keeps the fontSize change off the shared skin style.
		GUIStyle	localstyle	=	new GUIStyle(controls[(int)(ControlsEnum.GO)].style);
		localstyle.fontSize		=	fntSize;
		fntSize++;
		// With start 10 and end 14, draws use 10, 11, 12, 13, then stay at 14.
		if (fntSize >= currMsgProperties.endFntSize)	fntSize	= currMsgProperties.endFntSize;
		
		GUI.Label(currMsgProperties.displayRect, currMsgProperties.msg, localstyle);
	}
}
