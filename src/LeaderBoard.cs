/*
 * Draws a leaderboard page of placeholder rows, each built from its own index as a rank, a
 * "Player" name and a points value, with one row highlighted. Reset fills the controls array with
 * fixed layout and text. Awake runs Reset and then Initialize, and OnGUI runs Initialize again on
 * every GUI event before drawing. startIndex selects the first visible row, and the Up and Down
 * buttons move it within playerCount. Back reports BACK through jobDoneDel.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LeaderBoard : childGUIBase
{
	public GUISkin gSkin;
	public Texture2D backdrop;
	private GUIStyle backGroundStyle = new GUIStyle();


	private bool showGUI = true;

	/// <summary>
	/// showAmount rows are shown per page out of playerCount rows; playerIndex is the row index
	/// that gets the highlight box.
	/// </summary>
	public int showAmount = 12;
	public int playerCount = 20;
	public int startIndex;
	public int playerIndex = 5;

	/// <summary>
	/// Vertical distance in pixels between consecutive rows.
	/// </summary>
	public int slideYOffSet       = 40;
	
	/// <summary>
	/// Holds one entry per ControlsEnum value before CONTROLS_COUNT.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT]; 

	/// <summary>
	/// Working copies of the three column rects; they are reset from the controls on each event and
	/// then shifted down one row at a time.
	/// </summary>
	Rect rankLableRect = new Rect();
	Rect nameLableRect = new Rect();
	Rect pointsLableRect = new Rect();
	
	/// <summary>
	/// The enum order gives each control its array index; new entries go before CONTROLS_COUNT and
	/// need their layout in Reset, and each entry's name is passed to OnReset by Initialize.
	/// </summary>
	enum ControlsEnum
	{
		BACKGROUND = 0,
		LABLE_TITLE,
		BUTTON_UP,
		BUTTON_DOWN,
		BUTTON_BACK,

		LABLE_RANK,
		LABLE_NAME,
		LABLE_POINTS,
		
		BOX_HIGHLIGHT,

		BUTTON_ALLPLAYERS,
		BUTTON_MYFRIENDS,
		CONTROLS_COUNT,
	}


	/// <summary>
	/// Needs every controls entry to be non-null, which Reset ensures before Awake calls this; it
	/// also makes gSkin the active GUI.skin when one is assigned.
	/// </summary>
	void Initialize()
	{
		if (gSkin != null) {
			GUI.skin = gSkin;
		}
		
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
	/// well; missing controls are created before any ratio is set.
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
		
		// Title Lable
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 50 ;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 8 ;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 13;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 4;
		controls[(int)ControlsEnum.LABLE_TITLE].text = "Your Achievements" ;
		
		// Up Button 
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.x	= 50;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.y	= 15;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.width = 5f;
		controls[(int)ControlsEnum.BUTTON_UP].rectRatio.height = 5f;
		controls[(int)ControlsEnum.BUTTON_UP].text = "up" ;
		
		
		// Down Button
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.x	= 50;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.y	=  95;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.width = 8f;
		controls[(int)ControlsEnum.BUTTON_DOWN].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_DOWN].text = "Down";

		// Back button 
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x	= 5;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y	= 95;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 5f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_BACK].text = "Back";





		controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].rectRatio.x = 25;
		controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].rectRatio.y = 30;
		controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].rectRatio.width = 25;
		controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].rectRatio.height =  15;
		controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].text = "All Players" ;

		controls[(int)ControlsEnum.BUTTON_MYFRIENDS].rectRatio.x = 25;
		controls[(int)ControlsEnum.BUTTON_MYFRIENDS].rectRatio.y = 60;
		controls[(int)ControlsEnum.BUTTON_MYFRIENDS].rectRatio.width = 25;
		controls[(int)ControlsEnum.BUTTON_MYFRIENDS].rectRatio.height =  15;
		controls[(int)ControlsEnum.BUTTON_MYFRIENDS].text = "My Friends" ;

		controls[(int)ControlsEnum.LABLE_RANK].rectRatio.x = 65;
		controls[(int)ControlsEnum.LABLE_RANK].rectRatio.y = 26;
		controls[(int)ControlsEnum.LABLE_RANK].rectRatio.width = 6;
		controls[(int)ControlsEnum.LABLE_RANK].rectRatio.height =  5;

		controls[(int)ControlsEnum.LABLE_NAME].rectRatio.x = 73;
		controls[(int)ControlsEnum.LABLE_NAME].rectRatio.y = 26;
		controls[(int)ControlsEnum.LABLE_NAME].rectRatio.width = 12;
		controls[(int)ControlsEnum.LABLE_NAME].rectRatio.height =  5;

		controls[(int)ControlsEnum.LABLE_POINTS].rectRatio.x = 85;
		controls[(int)ControlsEnum.LABLE_POINTS].rectRatio.y = 26;
		controls[(int)ControlsEnum.LABLE_POINTS].rectRatio.width = 10;
		controls[(int)ControlsEnum.LABLE_POINTS].rectRatio.height =  5;

		// Box Highlight Ctrl
		controls[(int)ControlsEnum.BOX_HIGHLIGHT].rectRatio.x = 85;
		controls[(int)ControlsEnum.BOX_HIGHLIGHT].rectRatio.y = 26;
		controls[(int)ControlsEnum.BOX_HIGHLIGHT].rectRatio.width = 10;
		controls[(int)ControlsEnum.BOX_HIGHLIGHT].rectRatio.height =  5;

	}

	void Awake() {
		Reset();
		Initialize() ;
	}
	
	// Use this for initialization
	void Start()
	{
		Initialize() ;
	
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	
	void OnGUI()
	{
		if (!showGUI) {
			return;
		}
		Initialize() ;
		
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect ,string.Empty);
		GUI.Label(controls[(int)ControlsEnum.LABLE_TITLE].rect ,controls[(int)ControlsEnum.LABLE_TITLE].text);
		
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_BACK].rect  ,  controls[(int)ControlsEnum.BUTTON_BACK].text)) {
			
			if (jobDoneDel != null) {
				jobDoneDel(this,GUI_RESULT.BACK);
			}			
			
		}
		
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].rect  ,  controls[(int)ControlsEnum.BUTTON_ALLPLAYERS].text)) {

		}

		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_MYFRIENDS].rect  ,  controls[(int)ControlsEnum.BUTTON_MYFRIENDS].text)) {
			
		}

		// The column rects are copied on every event so the per-row offsets below start again from
		// the controls' own positions.
		int label;
		label = (int)ControlsEnum.LABLE_RANK;
		rankLableRect.Set(controls[label].rect.x,controls[label].rect.y ,controls[label].rect.width,controls[label].rect.height) ;
		label = (int)ControlsEnum.LABLE_NAME;
		nameLableRect.Set(controls[label].rect.x,controls[label].rect.y ,controls[label].rect.width,controls[label].rect.height);	
		label = (int)ControlsEnum.LABLE_POINTS;
		pointsLableRect.Set(controls[label].rect.x,controls[label].rect.y ,controls[label].rect.width,controls[label].rect.height);	
		
	

		// Draws up to showAmount rows from startIndex and stops at playerCount; with startIndex 8,
		// showAmount 12 and playerCount 20, it draws rows 8 to 19.
		for(int i = startIndex,  n = 0 ; n < showAmount && i < playerCount; n++, i++)
		{
			// The highlight starts 10 pixels left of and 5 pixels above the rank cell, spans the
			// sum of the three column widths and is 2 pixels taller than the name cell; it is
			// computed for every row but drawn only when i equals playerIndex.
			controls[(int)ControlsEnum.BOX_HIGHLIGHT].rect.x = rankLableRect.x - 10;
			controls[(int)ControlsEnum.BOX_HIGHLIGHT].rect.y = rankLableRect.y - 5;
			controls[(int)ControlsEnum.BOX_HIGHLIGHT].rect.width = rankLableRect.width + nameLableRect.width + pointsLableRect.width;
			controls[(int)ControlsEnum.BOX_HIGHLIGHT].rect.height = nameLableRect.height + 2f ;

			if(playerIndex == i)
			{
				GUI.Box(controls[(int)ControlsEnum.BOX_HIGHLIGHT].rect , string.Empty) ;

			}
			// Placeholder text comes from the row index, so row 5 reads "5", "Player5" and "5
			// pts".
			GUI.Label(rankLableRect,i.ToString());
			GUI.Label(nameLableRect,"Player" + i.ToString());
			GUI.Label(pointsLableRect,i.ToString() + " pts");

			rankLableRect.y += slideYOffSet ;
			nameLableRect.y += slideYOffSet ;
			pointsLableRect.y += slideYOffSet ;
		}	

		// The scroll buttons appear only when the rows exceed one page; because the rows are
		// already drawn, a change shows on the next event.
		if (playerCount > showAmount) {
			if (GUI.Button(controls[(int)ControlsEnum.BUTTON_UP].rect  ,  controls[(int)ControlsEnum.BUTTON_UP].text)) {
				// Up stops at 0.
				startIndex--;
				if (startIndex < 0) {
					startIndex = 0;
				}
			}

			if (GUI.Button(controls[(int)ControlsEnum.BUTTON_DOWN].rect  ,  controls[(int)ControlsEnum.BUTTON_DOWN].text)) {
				startIndex++;
				// Down keeps the last page full: with 20 players and 12 shown, the largest start
				// is 8, so pressing Down at 7 gives 8, and 8 + 12 >= 20 sets it to 8 again.
				if (startIndex + showAmount >= playerCount) {
					startIndex = playerCount - showAmount ;
				}
			}
		}
	}
}
