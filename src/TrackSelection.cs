/*
 * Shows one entry at a time from the current track in the player profile. Up and down buttons step
 * through the entries, and Back and Next report BACK or SUCCESS to the owner through jobDoneDel.
 * Awake creates and lays out the controls, Initialize converts their ratios to rects, and OnGUI
 * redraws everything each frame. startIndex marks the shown entry and is kept between 0 and
 * dinoCount minus showAmount.
 */
using UnityEngine;

/// <summary>
/// Track selection class.
/// </summary>
[ExecuteInEditMode]
public class TrackSelection : childGUIBase 
{	
	public GUISkin gSkin;
	
	public Texture2D backdrop;
	
	GUIStyle backGroundStyle = new GUIStyle();

	enum ControlsEnum
	{
		BACKGROUND,
		LABLE_TITLE,
		BUTTON_UP,
		BUTTON_DOWN,
		BUTTON_BACK,
		BOX_TRACK_IMAGE,
		LABLE_TRACK_NAME,
		BOX_TRACK_DISCRIPTION,
		LABLE_TRACK_DISCRIPTION,
		BUTTON_NEXT,
		CONTROLS_COUNT,
	};
	
	/// <summary>
	/// Number of entries treated as one page; the paging buttons appear only when there are more
	/// entries than this.
	/// </summary>
	public int showAmount = 1;
		
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];	

	bool showGUI = true;
	
	/// <summary>
	/// Index of the first shown entry, kept between 0 and dinoCount - showAmount.
	/// </summary>
	public int startIndex = 0;
	/// <summary>
	/// Entry count of the current track, refreshed in OnGUI each frame; it keeps its last value
	/// while the profile has no current track.
	/// </summary>
	public int dinoCount = 3;
	

	void Initialize()
	{
		if (backdrop != null)
		{
			backGroundStyle.normal.background = backdrop;
		}
		
		// Calls OnReset for every control, so Reset must have filled the null entries first, as
		// Awake makes sure.
		for (int i = 0;i < controls.Length;i++)
		{
			ControlsEnum ctrlEnum = (ControlsEnum)i;
			controls[i].OnReset(ctrlEnum.ToString());						
		}
		
		showGUI = true;	
		
	}//Initialize()
	
	void Reset()
	{
		// Creates any missing controls before their ratios are set below.
		for (int i = 0;i < controls.Length;i++)
		{			
			if (controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 100.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 100.0f;
		
		
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 8.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 15.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 4.0f;
		controls[(int)ControlsEnum.LABLE_TITLE].text = "Select your race track";
		
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.y = 15.0f;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.width = 5.0f;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.height = 5.0f;
		controls[(int)ControlsEnum.BUTTON_UP].text = "up";
		
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.y = 95.0f;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.width = 8.0f;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.height = 5.0f;
		controls[(int)ControlsEnum.BUTTON_DOWN].text = "Down";
		
		
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x = 5.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y = 95.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 5.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 5.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].text = "Back";
		
		controls[(int)ControlsEnum.BOX_TRACK_IMAGE].rectRatio.x = 28.0f;
		controls[(int)ControlsEnum.BOX_TRACK_IMAGE].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BOX_TRACK_IMAGE].rectRatio.width = 43.0f;
		controls[(int)ControlsEnum.BOX_TRACK_IMAGE].rectRatio.height = 55.0f;

		
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.x = 90.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.y = 95.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.width = 10.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.height = 5.0f;
		controls[(int)ControlsEnum.BUTTON_NEXT].text = "Next";
				
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.x = 68.0f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.y = 30.0f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.width = 10.0f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.height = 5.0f;
		
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.x = 75.0f;
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.width = 35.0f;
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.height = 35.0f;
		
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.x = 75.0f;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.y = 50.0f;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.width = 25.0f;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.height = 30.0f;

		
	}//Reset()
	
	
	/// <summary>
	/// Reset runs before Initialize so that no control is null when OnReset is called.
	/// </summary>
	void Awake()
	{
		Reset();
		Initialize();		
	}//Awake()
	
	void Start ()
	{
		Initialize();
	}//Start()

	void Update () 
	{
		
	}//Update()
	
	
	/// <summary>
	/// Initialize runs each frame so that the rects follow the current screen; the skin is set
	/// here, as GUI.skin may only be set inside OnGUI.
	/// </summary>
	void OnGUI()
	{		
		if (showGUI == false)
			return;
		
		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}
		
		Initialize();
		
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect,string.Empty,backGroundStyle);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_TITLE].rect, controls[(int)ControlsEnum.LABLE_TITLE].text);
		// Back and Next only report a result; leaving this screen is up to whoever set jobDoneDel.
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_BACK].rect,controls[(int)ControlsEnum.BUTTON_BACK].text))
		{
			if (jobDoneDel != null)
			{
				jobDoneDel(this,GUI_RESULT.BACK);
			}
		}//if(GUI.Button(controls[(int)ControlsEnum.BUTTON_BACK].rect,controls[(int)ControlsEnum.BUTTON_BACK].text))
		
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_NEXT].rect,controls[(int)ControlsEnum.BUTTON_NEXT].text))
		{
			if (jobDoneDel != null)
			{
				jobDoneDel(this,GUI_RESULT.SUCCESS);
			}
		}//if(GUI.Button(controls[(int)ControlsEnum.BUTTON_NEXT].rect,controls[(int)ControlsEnum.BUTTON_NEXT].text))
		
		// Placeholder text that names the index, for example "TRACK NAME0"; it is replaced below
		// when the current track has entries.
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].text = controls[(int)ControlsEnum.BOX_TRACK_IMAGE].text = "TRACK NAME" + startIndex;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].text = "Track Discription";
		
		
		// PlayerProfile.profile must exist here; only currTrack may be null.
		if (PlayerProfile.profile.currTrack != null)
		{
			TrackProgress currentTrack = PlayerProfile.profile.currTrack;
			dinoCount = currentTrack.dinos.Count;
			// startIndex is pulled back inside a track with fewer entries than the last one; a
			// track with none keeps the placeholder text.
			if (startIndex > dinoCount - showAmount)
				startIndex = Mathf.Clamp(dinoCount - showAmount, 0, dinoCount);
			// The entry is only read when there is one. With three entries and showAmount 1, the
			// clamp above keeps startIndex at most 2, so dinos[startIndex] stays in range.
			if (dinoCount > 0)
				controls[(int)ControlsEnum.LABLE_TRACK_NAME].text = controls[(int)ControlsEnum.BOX_TRACK_IMAGE].text = currentTrack.dinos[startIndex].ToString();			
			controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].text = "Track Discription";
		}//if (PlayerProfile.profile.currTrack != null)
		
		GUI.Box(controls[(int)ControlsEnum.BOX_TRACK_IMAGE].rect, controls[(int)ControlsEnum.BOX_TRACK_IMAGE].text);
		
		
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_TRACK_NAME].rect, controls[(int)ControlsEnum.LABLE_TRACK_NAME].text);

		GUI.Box(controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rect, controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].text);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rect, controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].text);
		
		// With 3 entries and showAmount 1, Up stops at 0 and Down stops at 2: Down from 1 gives 2,
		// and Down from 2 gives 3, which is pulled back to 2.
		if (dinoCount > showAmount)
		{
			if (GUI.Button(controls[(int)ControlsEnum.BUTTON_UP].rect, controls[(int)ControlsEnum.BUTTON_UP].text))
			{
				startIndex--;
				if (startIndex < 0)
				{
					startIndex = 0;
				}
			}//if(GUI.Button(controls[(int)ControlsEnum.BUTTON_UP].rect, controls[(int)ControlsEnum.BUTTON_UP].text))
			
			if (GUI.Button(controls[(int)ControlsEnum.BUTTON_DOWN].rect, controls[(int)ControlsEnum.BUTTON_DOWN].text))
			{
				startIndex++;
				if (startIndex + showAmount >= dinoCount)
				{
					startIndex = dinoCount - showAmount;
				}
			}//if(GUI.Button(controls[(int)ControlsEnum.BUTTON_DOWN].rect, controls[(int)ControlsEnum.BUTTON_DOWN].text))
		}//if(dinoCount > showAmount)
		
	}//OnGUI()

}//Class{TrackSelection}
