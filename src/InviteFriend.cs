/*
 * Shows an invite form with a title, two labelled text fields for the player's name and a friend's
 * email, a message label, and Back and Send buttons. Reset creates any missing controls and sets
 * each one's rectRatio and text. Awake runs Reset and then Initialize, and OnGUI runs Initialize
 * again on every GUI event before drawing. Typed text is kept in the text fields' own controls
 * between events, and the buttons report BACK or SUCCESS through jobDoneDel.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InviteFriend : childGUIBase
{
	public GUISkin gSkin;
	public Texture2D backdrop;

	#region GUIvariables

	private GUIStyle backGroundStyle = new GUIStyle();


	
	/// <summary>
	/// Holds one entry per ControlsEnum value before CONTROLS_COUNT.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT]; 
		
	/// <summary>
	/// The enum order gives each control its array index; new entries go before CONTROLS_COUNT and
	/// need their layout set in Reset, and each entry's name is what Initialize passes to OnReset.
	/// </summary>
	enum ControlsEnum
	{
		BACKGROUND = 0,
		LABLE_TITLE,
		LABLE_YOUR_NAME,
		LABLE_FRIEND_EMAIL,
		LABLE_SENDING_MESSAGE,

		TEXTFIELD_YOUR_NAME,
		TEXTFIELD_FRIEND_EMAIL,

		BUTTON_BACK,
		BUTTON_SEND,
		
		CONTROLS_COUNT,
	}

	
	private bool showGUI = true;

	#endregion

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
	/// well; null slots are filled first so the assignments below never index a missing control.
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
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 30;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 10;
		controls[(int)ControlsEnum.LABLE_TITLE].text = "Send an Invitation to a friend! \n You will receive 50 crystals";

		//Your Name
		controls[(int)ControlsEnum.LABLE_YOUR_NAME].rectRatio.x = 35 ;
		controls[(int)ControlsEnum.LABLE_YOUR_NAME].rectRatio.y = 35 ;
		controls[(int)ControlsEnum.LABLE_YOUR_NAME].rectRatio.width = 35;
		controls[(int)ControlsEnum.LABLE_YOUR_NAME].rectRatio.height = 5;
		controls[(int)ControlsEnum.LABLE_YOUR_NAME].text = "Your Name :";
		
		//Your Friend's email
		controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].rectRatio.x = 35 ;
		controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].rectRatio.y = 55 ;
		controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].rectRatio.width = 35;
		controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].rectRatio.height = 5;
		controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].text = "Your friend's email :";
		
		

		// Your name text field
		controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].rectRatio.x = 65 ;
		controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].rectRatio.y = 35 ;
		controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].rectRatio.width = 35;
		controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].rectRatio.height = 5;


		// Email for frinds text field
		controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].rectRatio.x = 65 ;
		controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].rectRatio.y = 55 ;
		controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].rectRatio.width = 35;
		controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].rectRatio.height = 5;



		
		// Msg lable
		controls[(int)ControlsEnum.LABLE_SENDING_MESSAGE].rectRatio.x = 50 ;
		controls[(int)ControlsEnum.LABLE_SENDING_MESSAGE].rectRatio.y = 75 ;
		controls[(int)ControlsEnum.LABLE_SENDING_MESSAGE].rectRatio.width = 35;
		controls[(int)ControlsEnum.LABLE_SENDING_MESSAGE].text = "Player XYZ is playing Dinoterra and is inviting you \n Come and play with dinosaurs, \n you'll get 50 free crystals!" ;

		
		// Back button 
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x	= 5;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y	= 95;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width = 5f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_BACK].text = "Back" ;
		
		// Sddn button
		controls[(int)ControlsEnum.BUTTON_SEND].rectRatio.x	= 50;
		controls[(int)ControlsEnum.BUTTON_SEND].rectRatio.y	= 95;
		controls[(int)ControlsEnum.BUTTON_SEND].rectRatio.width = 8f;
		controls[(int)ControlsEnum.BUTTON_SEND].rectRatio.height = 5;
		controls[(int)ControlsEnum.BUTTON_SEND].text = "SEND" ;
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
		// Initialize runs again before any drawing, so OnReset has run for every control on this
		// event.
		Initialize() ;

		// Controls here are drawn with the active skin's default styles, not with per-control
		// styles.
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect ,string.Empty);
		GUI.Label(controls[(int)ControlsEnum.LABLE_TITLE].rect ,controls[(int)ControlsEnum.LABLE_TITLE].text);

		GUI.Label(controls[(int)ControlsEnum.LABLE_YOUR_NAME].rect,controls[(int)ControlsEnum.LABLE_YOUR_NAME].text);
		GUI.Label(controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].rect,controls[(int)ControlsEnum.LABLE_FRIEND_EMAIL].text);


		// GUI.TextField returns the edited string, which is written back to the control's text so
		// typing persists across events; input is capped at 30 characters.
		controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].text = GUI.TextField(controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].rect,controls[(int)ControlsEnum.TEXTFIELD_YOUR_NAME].text,30);
		controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].text = GUI.TextField(controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].rect,controls[(int)ControlsEnum.TEXTFIELD_FRIEND_EMAIL].text,30 );







		GUI.Label(controls[(int)ControlsEnum.LABLE_SENDING_MESSAGE].rect ,controls[(int)ControlsEnum.LABLE_SENDING_MESSAGE].text);



		// Back reports BACK to jobDoneDel when a listener is set.
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_BACK].rect  ,  controls[(int)ControlsEnum.BUTTON_BACK].text)) {
			
			if (jobDoneDel != null) {
				jobDoneDel(this,GUI_RESULT.BACK);
			}			
			
		}

		// Send reports SUCCESS only; the typed name and email are not passed in the call and
		// remain in the controls' text.
		if (GUI.Button(controls[(int)ControlsEnum.BUTTON_SEND].rect  ,  controls[(int)ControlsEnum.BUTTON_SEND].text)) {
			
			if (jobDoneDel != null) {
				jobDoneDel(this,GUI_RESULT.SUCCESS);
			}			
			
		}
	}
}
