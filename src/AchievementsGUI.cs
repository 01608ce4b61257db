/*
 * Shows a scrolling list of achievements with a title, a back button, a vertical slider and a
 * full-screen toggle, all drawn with Unity's immediate-mode GUI. Reset fills the controls array
 * and sets each control's rectRatio values. Awake runs Reset and then Initialize, and OnGUI runs
 * Initialize again on every GUI event before drawing, passing each control its enum name through
 * OnReset. Start loads the entries from AchievementManager.am and assigns skin styles to controls
 * by style name. Update moves vSliderValue with the arrow keys, and OnGUI turns that value into
 * the first visible row, which takes effect on the next GUI event.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AchievementsGUI : childGUIBase
{
	public GUISkin gSkin;
	public Texture2D backdrop;
	/// <summary>
	/// currIndex is the keyboard focus position handed to controls that have a focusIndex, and
	/// maxIndex is its wrap bound, set to 0 in Start.
	/// </summary>
	int currIndex;
	int maxIndex;

	/// <summary>
	/// Index of the first achievement row drawn; OnGUI recomputes it from vSliderValue only when
	/// the list is longer than showAmount.
	/// </summary>
	public int startIndex;
	/// <summary>
	/// Scroll position from 0 to 1; the slider in OnGUI and the Up and Down arrow keys in Update
	/// both write it, and OnEnable sets it back to 0.
	/// </summary>
	public float vSliderValue;


	/// <summary>
	/// Count minus showAmount, which is the largest useful startIndex; it is set only when the list
	/// is longer than showAmount.
	/// </summary>
	public int noOfElements;

	/// <summary>
	/// Slider distance per row, 1 divided by noOfElements, so 4 extra entries give 0.25.
	/// </summary>
	public float stepValue;
	/// <summary>
	/// realtimeSinceStartup at OnEnable; OnGUI ignores Back presses during the first 0.3 seconds
	/// after it.
	/// </summary>
	public float waitTime;

	#region GUIvariables
	public ControlBase testBackGround = new ControlBase();
	private GUIStyle backGroundStyle = new GUIStyle();
	
	/// <summary>
	/// Holds one entry per ControlsEnum value before CONTROLS_COUNT, indexed by casting the enum,
	/// so the entries follow the enum order.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT]; 
		
	/// <summary>
	/// A new control goes before CONTROLS_COUNT, which sizes the array, and needs its ratios set in
	/// Reset; its name string is also what Initialize passes to OnReset.
	/// </summary>
	enum ControlsEnum
	{
		BACKGROUND = 0,
		LABLE_TITLE,
		ACHIEV_TITLE,
		ACHIEV_DESC,
		ACHIEV_VAL,
		ACHIEV_MAX,
		ACHIEV_COMPLETE_IMAGE,
		LINE_SEPARATOR,
		BUTTON_BACK,
		V_SLIDER_ACHIEVEMENTS,
		FULL_SCREEN,
		FULL_SCREEN_MIN,
		BACKGROUND_OVERLAY,
		CONTROLS_COUNT,
	}

	
	private bool showGUI = true;



	GUIStyle slideStyleSmallest = new GUIStyle();

	GUIStyle slideStyleSmall = new GUIStyle();
	
	GUIStyle slideStyleMedium = new GUIStyle();
	
	GUIStyle slideStyleLarge = new GUIStyle();
	GUIStyle sliderThumbStyle = new GUIStyle();

	GUIStyle fontStyler = new GUIStyle();
	public float smallestMax = 0.3f;
	public float smallMax = 0.5f;
	public float mediumMax = 0.6f;
	public float tmpBarVal = 50f;
	public float startOffSet = 10f;

	#endregion


	/// <summary>
	/// Filled by AchievementManager.am.GetSliderValues in Start; each entry supplies Name,
	/// description, val and max for one row.
	/// </summary>
	List<AchievementGUIStruct> achieStructs = new List<AchievementGUIStruct>();

	/// <summary>
	/// At most showAmount rows are drawn per event, placed slideYOffSet pixels apart.
	/// </summary>
	public int showAmount = 6;
	public int slideYOffSet = 74;


	public float testSliderValue = 50f;


	/// <summary>
	/// Working copies of the row control rects; OnGUI overwrites them from the controls on each
	/// event and then shifts them down once per row, so the controls' own rects are not moved.
	/// </summary>
	private Rect achieTitleRect = new Rect();
	private Rect achieDescRect = new Rect();
	private Rect achieValRect = new Rect();
	private Rect achieMaxRect = new Rect();
	private Rect achieTickRect = new Rect();
	private Rect achieLineRect = new Rect();

	/// <summary>
	/// Needs every controls entry to be non-null, which Reset ensures before Awake calls this;
	/// because Start and every OnGUI call also run it, OnReset runs for every control on every GUI
	/// event.
	/// </summary>
	void Initialize()
	{
	
		if (backdrop != null) {
			backGroundStyle.normal.background = backdrop;
		}

		for (int i = 0; i < controls.Length ; i++) {
			ControlsEnum controlType = (ControlsEnum)i ;
			controls[i].OnReset(controlType.ToString()) ;

		}

		showGUI = true;



	}
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, and Awake calls it as
	/// well; null slots are filled first so the ratio assignments below never index a missing
	/// control.
	/// </summary>
	void Reset() {

		for (int i = 0; i < controls.Length ; i++) 
		{
			if (controls[i] == null) {
					controls[i] = new ControlBase() ;
			}
		}
		
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50 ;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50 ;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 100;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 100;

		controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rectRatio.x = 48.94f ;
		controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rectRatio.y = 50 ;
		controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rectRatio.width = 76;
		controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rectRatio.height = 99;
		
		// Title Labe
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 59.5f ;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 16.8f ;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 53.9f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 18.7f;
		// The title text comes from AppStrings.ACHIEVEMENTS instead of a literal.
		controls[(int)ControlsEnum.LABLE_TITLE].UpdateText(AppStrings.ACHIEVEMENTS);

		// Achi
		controls[(int)ControlsEnum.ACHIEV_TITLE].rectRatio.x = 38.5f ;
		controls[(int)ControlsEnum.ACHIEV_TITLE].rectRatio.y = 25.5f ;
		controls[(int)ControlsEnum.ACHIEV_TITLE].rectRatio.width = 40f;
		controls[(int)ControlsEnum.ACHIEV_TITLE].rectRatio.height = 14f;
				
		// descrption
		controls[(int)ControlsEnum.ACHIEV_DESC].rectRatio.x = 43.7f ;
		controls[(int)ControlsEnum.ACHIEV_DESC].rectRatio.y = 30.6f ;
		controls[(int)ControlsEnum.ACHIEV_DESC].rectRatio.width = 50f;
		controls[(int)ControlsEnum.ACHIEV_DESC].rectRatio.height = 14f;


		// VALUE LABEL
		controls[(int)ControlsEnum.ACHIEV_VAL].rectRatio.x = 56.8f ;
		controls[(int)ControlsEnum.ACHIEV_VAL].rectRatio.y = 22.6f ;
		controls[(int)ControlsEnum.ACHIEV_VAL].rectRatio.width = 20f;
		controls[(int)ControlsEnum.ACHIEV_VAL].rectRatio.height = 14f;


		// MAX LABEL
		controls[(int)ControlsEnum.ACHIEV_MAX].rectRatio.x = 77f ;
		controls[(int)ControlsEnum.ACHIEV_MAX].rectRatio.y = 28.5f ;
		controls[(int)ControlsEnum.ACHIEV_MAX].rectRatio.width = 20f;
		controls[(int)ControlsEnum.ACHIEV_MAX].rectRatio.height = 14f;

		// TICK     
		controls[(int)ControlsEnum.ACHIEV_COMPLETE_IMAGE].rectRatio.x = 69.5f ;
		controls[(int)ControlsEnum.ACHIEV_COMPLETE_IMAGE].rectRatio.y = 22f ;
		controls[(int)ControlsEnum.ACHIEV_COMPLETE_IMAGE].rectRatio.width = 9.6f;
		controls[(int)ControlsEnum.ACHIEV_COMPLETE_IMAGE].rectRatio.height = 14.4f;
	
		// Back button 
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x	= 18.8f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y	= 11.56f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 7.0f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 9f;

		
		// Separator      
		controls[(int)ControlsEnum.LINE_SEPARATOR].rectRatio.x = 47.0f ;
		controls[(int)ControlsEnum.LINE_SEPARATOR].rectRatio.y = 28 ;
		controls[(int)ControlsEnum.LINE_SEPARATOR].rectRatio.width = 62f;
		controls[(int)ControlsEnum.LINE_SEPARATOR].rectRatio.height = 4.5f;
		
		
		// Slider Ctrl
		controls[(int)ControlsEnum.V_SLIDER_ACHIEVEMENTS].rectRatio.x = 84.33f ;
		controls[(int)ControlsEnum.V_SLIDER_ACHIEVEMENTS].rectRatio.y = 53.4f ;
		controls[(int)ControlsEnum.V_SLIDER_ACHIEVEMENTS].rectRatio.width = 12.8f;
		controls[(int)ControlsEnum.V_SLIDER_ACHIEVEMENTS].rectRatio.height = 77f;
		
		// Full Screen Button
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.x = 96.6f ;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.y = 95.5f ;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.width = 7.5f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.height = 10f;
		
		
		// Full Screen Max Button
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.x = 96.6f ;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.y = 95.5f ;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.width = 7.5f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.height = 10f;
		
	}

	void Awake() {
		Reset();
		Initialize() ;
	}
	
	// Use this for initialization
	void Start()
	{
		Initialize() ;
		
		testBackGround.SetRatio(string.Empty ,50,50,100,100);



		// The list is cleared before filling, so running Start again does not duplicate rows; when
		// AchievementManager.am is null the list stays empty and OnGUI draws no rows.
		achieStructs.Clear() ;
		if (AchievementManager.am != null) {
			AchievementManager.am.GetSliderValues(ref achieStructs) ;
		}
		// When MainMenuGUI_02.mainMenu exists, its skin replaces any skin assigned in the
		// inspector.
		if (MainMenuGUI_02.mainMenu != null) {
			gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb  ;	
		}


		if (gSkin != null) {
			// Each custom style is matched by exact name to one control; a control with no
			// matching style keeps the style it already had.
			foreach (GUIStyle gs in gSkin.customStyles) {
				if (gs.name == "UI_BG") {
					controls[(int)ControlsEnum.BACKGROUND].style = gs;
				}
				if (gs.name == "Achievement_Overlay") {
					controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style = gs;
				}
				if (gs.name == "Font_Msg_Title") {
					controls[(int)ControlsEnum.LABLE_TITLE].style = gs ;
				}
				if(gs.name == "Button_Back"){
					controls[(int)ControlsEnum.BUTTON_BACK].style = gs;
				}
				if (gs.name == "Font_Msg_SubTitle_01") {
					controls[(int)ControlsEnum.ACHIEV_TITLE].style = gs;
				}
				if (gs.name == "Font_Msg_SubTitle_02") {
					controls[(int)ControlsEnum.ACHIEV_DESC].style = gs;
				}
				if (gs.name == "Font_Achie_Val") {
					controls[(int)ControlsEnum.ACHIEV_VAL].style = gs;
				}
				if(gs.name == "Font_Achie_Max"){
					controls[(int)ControlsEnum.ACHIEV_MAX].style = gs;
				}
				if (gs.name == "Img_Tick") {
					controls[(int)ControlsEnum.ACHIEV_COMPLETE_IMAGE].style = gs;
				}
				if (gs.name == "Img_Achie_LineH") {
					controls[(int)ControlsEnum.LINE_SEPARATOR].style = gs;
				}
				if (gs.name == "Button_FullScr_Max") {
					controls[(int)ControlsEnum.FULL_SCREEN].style = gs;
				}
				if (gs.name=="Button_FullScr_Min") {
					controls[(int)ControlsEnum.FULL_SCREEN_MIN].style = gs;
				}
			}
		}
		// With maxIndex at 0, focus cycling stays at 0: Tab moves currIndex from 0 to 1, which is
		// >= 0 and wraps to 0, and Left moves it to -1, which wraps to maxIndex, 0.
		maxIndex = 0;
	}

	
	void CheckKeyboardFocusAndUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.RightArrow))
		{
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
				currIndex = maxIndex;
			}
		}

		// Controls with a focusIndex of 0 or more receive the current focus index; the rest get
		// the no-argument Update.
		if (controls != null) {
			for (int i = 0; i < controls.Length; i++) {
				if (controls[i].focusIndex > -1) {
					controls[i].Update(currIndex, true);
				} else {
					controls[i].Update();
						
				}
			}
		}
		
	}

	void Update() {

		// Each Up or Down press moves the scroll by 0.05, clamped to 0..1; with 10 entries and 6
		// rows, stepValue is 0.25, so about five presses move one row.
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			vSliderValue-=0.05f;
			if ((vSliderValue) <0) {
				vSliderValue = 0 ;
			}
		}else if(Input.GetKeyDown(KeyCode.DownArrow)){
			vSliderValue+=0.05f;
			if ((vSliderValue) > 1) {
				vSliderValue = 1 ;
			}
		}

		CheckKeyboardFocusAndUpdate() ;
	}

	void OnGUI()
	{
		if (!showGUI) {
			return;
		}
		Initialize() ;
		if (gSkin != null)
		{
			GUI.skin = gSkin;
		}


		testBackGround.OnReset();
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty,controls[(int)ControlsEnum.BACKGROUND].style);

		GUI.Box(controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rect, string.Empty,controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style);

		controls[(int)ControlsEnum.LABLE_TITLE].DisplayLableStyle();
		if (controls[(int)ControlsEnum.BUTTON_BACK].DisplayButtonStyle()) {
			// A press counts only once 0.3 seconds have passed since OnEnable; it then plays the
			// click through the main menu, if present, and reports BACK to jobDoneDel when set.
			if (waitTime + 0.3f < Time.realtimeSinceStartup) {//delay a bit because we depaying sound when changing game over menu too
				if (MainMenuGUI_02.mainMenu != null)
					MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
				if (jobDoneDel != null) {
					jobDoneDel(this, GUI_RESULT.BACK);
				}		
			}
		}

		// The slider's result replaces vSliderValue, so dragging and the arrow keys share one
		// value in the 0 to 1 range.
		vSliderValue = GUI.VerticalSlider(controls[(int)ControlsEnum.V_SLIDER_ACHIEVEMENTS].rect,vSliderValue,0,1);
				// Draw achivements ,  abcen value
		int x;
		x = (int)ControlsEnum.ACHIEV_TITLE;
		achieTitleRect.Set(controls[x].rect.x,controls[x].rect.y ,controls[x].rect.width,controls[x].rect.height) ;
		x = (int)ControlsEnum.ACHIEV_DESC;
		achieDescRect.Set(controls[x].rect.x,controls[x].rect.y ,controls[x].rect.width,controls[x].rect.height);	
		x = (int)ControlsEnum.ACHIEV_VAL;
		achieValRect.Set(controls[x].rect.x,controls[x].rect.y ,controls[x].rect.width,controls[x].rect.height);	
		x = (int)ControlsEnum.ACHIEV_MAX;
		achieMaxRect.Set(controls[x].rect.x,controls[x].rect.y ,controls[x].rect.width,controls[x].rect.height);			
		x = (int)ControlsEnum.ACHIEV_COMPLETE_IMAGE;
		achieTickRect.Set(controls[x].rect.x,controls[x].rect.y ,controls[x].rect.width,controls[x].rect.height);	
		
		x = (int)ControlsEnum.LINE_SEPARATOR;
		achieLineRect.Set(controls[x].rect.x,controls[x].rect.y ,controls[x].rect.width,controls[x].rect.height);	
		
		// Draws up to showAmount rows starting at startIndex and stops at the end of the list;
		// with 10 entries, startIndex 4 and showAmount 6, it draws entries 4 to 9.
		for (int i = startIndex, n=0 ; n < showAmount && i < achieStructs.Count ; i++, n++ ) {
			GUI.Label(achieTitleRect,achieStructs[i].Name, controls[(int)ControlsEnum.ACHIEV_TITLE].style);
			GUI.Label(achieDescRect,achieStructs[i].description , controls[(int)ControlsEnum.ACHIEV_DESC].style);
			// An unfinished achievement shows its val and "/max", for example "3" and "/10"; once
			// val reaches or passes max, the tick image is drawn instead of both numbers.
			if (achieStructs[i].val < achieStructs[i].max)
			{ 
				GUI.Label(achieValRect,achieStructs[i].val.ToString(),controls[(int)ControlsEnum.ACHIEV_VAL].style);
				GUI.Label(achieMaxRect,"/"+achieStructs[i].max.ToString(),controls[(int)ControlsEnum.ACHIEV_MAX].style);	
			}
			else { 
				GUI.Label(achieTickRect,string.Empty, controls[(int)ControlsEnum.ACHIEV_COMPLETE_IMAGE].style);
			}                               
			GUI.Label(achieLineRect,string.Empty, controls[(int)ControlsEnum.LINE_SEPARATOR].style);
			
			// Moving all six rects by slideYOffSet places the next row 74 pixels lower with the
			// default value.
			achieTitleRect.y += slideYOffSet;
			achieDescRect.y += slideYOffSet;
			achieValRect.y +=  slideYOffSet;  
			achieMaxRect.y += slideYOffSet; 
			achieTickRect.y += slideYOffSet; 
			achieLineRect.y += slideYOffSet; 
		}
		// Runs after the rows are drawn, so the new startIndex shows on the next event. Example:
		// 10 entries and showAmount 6 give noOfElements 4 and stepValue 0.25, and a slider value
		// of 0.6 gives (int)2.4 = 2. The explicit check at 1 reaches the last start even if the
		// float division rounds down, as it can with a stepValue near 0.333.
		if (achieStructs.Count > showAmount) {
			noOfElements = achieStructs.Count - showAmount;
			stepValue = (1f / (achieStructs.Count - showAmount)) ; 
			startIndex = (int) ( vSliderValue/stepValue) ;
			if (vSliderValue == 1) {
				startIndex = noOfElements;
			}
		}

		// When windowed, FULL_SCREEN_MIN is drawn; when full screen, FULL_SCREEN is drawn. Both
		// call ToggleFullScreen when pressed.
		if (Screen.fullScreen == false) {
			if (controls[(int)ControlsEnum.FULL_SCREEN_MIN].DisplayButtonStyle()) {
				if (ApplicationManager.appMng != null) {
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
		} else {
			if (controls[(int)ControlsEnum.FULL_SCREEN].DisplayButtonStyle()) {
				if (ApplicationManager.appMng != null) {
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
		}	
		// Drawn last so it darkens everything: alpha is 1 minus brightness, so a brightness of 0.8
		// lays black at 0.2 alpha over the whole screen.
		if (ApplicationManager.appMng != null && ApplicationManager.appMng.blackTexture != null) {
			GUI.color = new Color(0f, 0f, 0f,  1f - ApplicationManager.appMng.brightness);
			GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), ApplicationManager.appMng.blackTexture);
		}
	}

	/// <summary>
	/// Each time the screen is enabled, the scroll returns to the top and the Back delay restarts
	/// from the current time.
	/// </summary>
	public void OnEnable()
	{
		enabled = true;
		waitTime = Time.realtimeSinceStartup;
		vSliderValue = 0f;
	}
		
}
