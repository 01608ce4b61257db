/*
 * Draws a scrollable achievements screen with Unity's immediate-mode GUI. Reset fills the controls
 * array and lays it out by ratios, and Awake runs Reset then Initialize. OnGUI runs Initialize
 * again on every call and then draws a background, a title, a Back button and up to showAmount
 * label and slider rows, starting at row startIndex. The Up and Down buttons move startIndex
 * within the achievement range. Back reports GUI_RESULT.BACK through the inherited jobDoneDel
 * delegate when one is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Achievements : childGUIBase
{
	public GUISkin gSkin;
	public Texture2D backdrop;
	private GUIStyle backGroundStyle = new GUIStyle();
	
	/// <summary>
	/// Indexes into controls. CONTROLS_COUNT is not a control: it sizes the array and bounds every
	/// loop over it.
	/// </summary>
	enum ControlsEnum
	{
		BACKGROUND = 0,
		LABLE_TITLE,
		BUTTON_UP,
		BUTTON_DOWN,
		BUTTON_BACK,
		LABLE_ACHIEVEMENT,
		SLIDER_ACHIEVEMENT,
		CONTROLS_COUNT
	};
	/// <summary>
	/// First achievement row drawn. The Up and Down handlers keep it between 0 and achievCount -
	/// showAmount.
	/// </summary>
	public int startIndex;
	public int showAmount = 12;
	public int achievCount = 20;
	
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
	
	/// <summary>
	/// Vertical step added to each row's rects, so row n sits n * slideYOffSet below the first row.
	/// </summary>
	public int slideYOffSet = 40;
	private bool showGUI = true;
	
	/// <summary>
	/// Working rects for the rows, refilled each frame, so the loop can shift them without changing
	/// the controls' own rects.
	/// </summary>
	private Rect achieLableRect = new Rect();
	private Rect achieSliderRect = new Rect();
	
	
	/// <summary>
	/// Applies the skin and the backdrop only when they are assigned, then calls OnReset on each
	/// control with its enum name. It expects every controls slot to be non-null, which Reset
	/// ensures.
	/// </summary>
	void Initialize()
	{
		if(gSkin != null)
		{
			GUI.skin  = gSkin;
		}
		if(backdrop != null)
		{
			backGroundStyle.normal.background = backdrop;
		}
		for(int i=0;i<(int)ControlsEnum.CONTROLS_COUNT;++i)
		{
			controls[i].OnReset(((ControlsEnum)i).ToString());
		}
		showGUI = true;
	}
	
	
	/// <summary>
	/// Unity also calls this when the component is reset in the editor. Empty slots are filled
	/// first so that the assignments below and Initialize's OnReset loop never dereference null.
	/// </summary>
	void Reset()
	{
		for(int i=0;i<(int)ControlsEnum.CONTROLS_COUNT;++i)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		//back
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 100;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 100;
		
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 50;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 8;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 13;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 4;
		controls[(int)ControlsEnum.LABLE_TITLE].text ="Your Achievements";
		
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.x = 50;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.y = 15;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.width = 5;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_UP].text = "up";
		
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.x = 50;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.y = 95;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.width = 8;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_DOWN].text = "Down";
		
		
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x = 5;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y = 95;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 5;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_BACK].text = "Back";
		
		controls[(int)ControlsEnum.LABLE_ACHIEVEMENT].rectRatio.x = 25;
		controls[(int)ControlsEnum.LABLE_ACHIEVEMENT].rectRatio.y = 26;
		controls[(int)ControlsEnum.LABLE_ACHIEVEMENT].rectRatio.width = 35;
		controls[(int)ControlsEnum.LABLE_ACHIEVEMENT].rectRatio.height = 5;
		
		controls[(int)ControlsEnum.SLIDER_ACHIEVEMENT].rectRatio.x = 70;
		controls[(int)ControlsEnum.SLIDER_ACHIEVEMENT].rectRatio.y = 26;
		controls[(int)ControlsEnum.SLIDER_ACHIEVEMENT].rectRatio.width = 35;
		controls[(int)ControlsEnum.SLIDER_ACHIEVEMENT].rectRatio.height = 5;
		
		
	}
	void Awake()
	{
		Reset();
		Initialize();
	}
	
	void Start()
	{
		Initialize();
	}
	
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
		if(!showGUI)
		{
			return ;
		}
		
		// Runs on every frame, so the skin is applied and every control is reset before each draw.
		Initialize();
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect,string.Empty);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_TITLE].rect,controls[(int)ControlsEnum.LABLE_TITLE].text);
		
		if(GUI.Button(controls[(int)ControlsEnum.BUTTON_BACK].rect,controls[(int)ControlsEnum.BUTTON_BACK].text))
		{
			if(jobDoneDel != null)
				jobDoneDel(this,GUI_RESULT.BACK);
		}
		int lableIndex = (int)ControlsEnum.LABLE_ACHIEVEMENT;
		// The row rects restart from the label and slider controls on each frame. Without this,
		// the y offsets added in the loop would build up across frames.
		achieLableRect.Set(	controls[lableIndex].rect.x,
											controls[lableIndex].rect.y,
											controls[lableIndex].rect.width,
											controls[lableIndex].rect.height);
		
		int sliderIndex = (int)ControlsEnum.SLIDER_ACHIEVEMENT;
		achieSliderRect.Set(controls[sliderIndex].rect.x,
											controls[sliderIndex].rect.y,
											controls[sliderIndex].rect.width,
											controls[sliderIndex].rect.height);

		// Stops after showAmount rows or at the last achievement, whichever comes first. For
		// example, startIndex 15 with 12 rows and 20 achievements draws rows 15 to 19 only.
		for(int a = startIndex, sliderCount = 0; sliderCount < showAmount && a < achievCount; a++, sliderCount++)
		{
			GUI.Label(achieLableRect,"Achievement"+a.ToString());
			// Drawn at a fixed 50 on a 0 to 100 range, and the returned value is not kept.
			GUI.HorizontalSlider(achieSliderRect,50,0,100);
			achieLableRect.y +=slideYOffSet;
			achieSliderRect.y+=slideYOffSet;
		}
		
		// The scroll buttons appear only when there are more achievements than rows.
		if(achievCount>showAmount)
		{
			if(GUI.Button(controls[(int)ControlsEnum.BUTTON_UP].rect,controls[(int)ControlsEnum.BUTTON_UP].text))
			{
				startIndex--;
				if(startIndex<0)
				{
					startIndex = 0;
				}
			}
			if(GUI.Button(controls[(int)ControlsEnum.BUTTON_DOWN].rect,controls[(int)ControlsEnum.BUTTON_DOWN].text))
			{
				startIndex ++;
				// Clamps so the last page stays full. With 20 achievements and 12 rows, Down from
				// 8 gives 9; 9 + 12 reaches 20, so startIndex is set back to 8 and rows 8 to 19
				// show.
				if(startIndex+showAmount>=achievCount)
				{
					startIndex = achievCount - showAmount;
				}
			}
		}
		
	}
}
