using UnityEngine;

/// <summary>
/// Select Avatar GUI class.
/// </summary>
[ExecuteInEditMode]
public class SelectAvatar : childGUIBase 
{	
	/// <summary>
	/// The skin.
	/// </summary>
	public GUISkin gSkin;
	/// <summary>
	/// The backdrop.
	/// </summary>
	public Texture2D backdrop;
	
	/// <summary>
	/// The background style.
	/// </summary>
	GUIStyle backGroundStyle = new GUIStyle();
		
	/// <summary>
	/// The settings.
	/// </summary>
	enum ControlsEnum
	{
		BACKGROUND,
		LABLE_TITLE,		
		BUTTON_LEENA,
		BUTTON_MAX,
		BUTTON_BACK,
		CONTROLS_COUNT,
	};
	/// <summary>
	/// The controls.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];	
	
	bool showGUI = true;

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Initialize()
	{
		if (backdrop != null)
		{
			backGroundStyle.normal.background = backdrop;
		}
		
		// Every slot must be non-null, which Reset guarantees before the Awake call. Resetting
		// each frame recomputes the rects from their ratios, so layout follows screen size
		// changes.
		for (int i = 0;i < controls.Length;i++)
		{
			ControlsEnum ctrlEnum = (ControlsEnum)i;
			controls[i].OnReset(ctrlEnum.ToString());						
		}
		showGUI = true;			
	}

	// Reset initial control settings.
	void Reset()
	{
		// Missing entries are filled so that Initialize and OnGUI never index a null control.
		for (int i = 0;i < controls.Length;i++)
		{			
			if (controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		// background settings.
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 100.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 100.0f;
		
		// Lable title
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 15.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 25.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 5.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].text = @"With Whom do you want to race ?";
		
		// Button Leena
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.x = 25.0f;
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.width = 35.0f;
		controls[(int)ControlsEnum.BUTTON_LEENA].rectRatio.height = 35.0f;
		controls[(int)ControlsEnum.BUTTON_LEENA].text = "LEENA";
		
		// Button Max
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.x = 75.0f;
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.width = 35.0f;
		controls[(int)ControlsEnum.BUTTON_MAX].rectRatio.height = 35.0f;
		controls[(int)ControlsEnum.BUTTON_MAX].text = @"MAX";
		
		// Button back
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x = 5.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y = 95.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 5.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 5.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].text = @"Back";
			
	}

	// awake
	void Awake()
	{
		Reset();
		Initialize();		
	}
	
	// Use this for initialization
	void Start () 
	{
		Initialize();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	void OnGUI()
	{		
		if (showGUI == false)
			return;
		
		// GUI.skin may only be set inside OnGUI, so it is applied here rather than in Initialize.
		if (gSkin != null)
		{			
			GUI.skin = gSkin;
		}
		
		// Rects are rebuilt every frame, so a change to the screen size takes effect on the next
		// draw.
		Initialize();
		
		GUI.Box (controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty, backGroundStyle);
		GUI.Label (controls[(int)ControlsEnum.LABLE_TITLE].rect, controls[(int)ControlsEnum.LABLE_TITLE].text);
		// Back is checked before the character buttons, and each button that reports a press calls
		// jobDoneDel.
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_BACK].rect,controls[(int)ControlsEnum.BUTTON_BACK].text ))
		{
			if (jobDoneDel != null)
			{
				jobDoneDel(this,GUI_RESULT.BACK);
			}
		}
		// button leena		
		if (GUI.Button (controls[(int)ControlsEnum.BUTTON_LEENA].rect,controls[(int)ControlsEnum.BUTTON_LEENA].text))
		{						
			// The choice is written to the shared profile before the parent is notified, so the
			// parent reads the new avatar.
			PlayerProfile.profile.playerAvatar = CHARACTERS.LEENA;
			
			if (jobDoneDel != null)
			{				
				jobDoneDel(this,GUI_RESULT.SUCCESS);
			}
		}
		// button max
		if (GUI.Button (controls[(int)ControlsEnum.BUTTON_MAX].rect,controls[(int)ControlsEnum.BUTTON_MAX].text))
		{			
			PlayerProfile.profile.playerAvatar = CHARACTERS.MAX;
			if (jobDoneDel != null)
			{
				jobDoneDel(this,GUI_RESULT.SUCCESS);
			}
		}
	}
	
	
}
