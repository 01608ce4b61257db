/*
 * Draws a track-selection screen with Unity's immediate-mode GUI. The screen has a back button
 * and, for each track of the current game, an image button with its name, medals, best time and
 * high score, plus a start button and a full-screen toggle. Layout lives in one ControlBase per
 * ControlsEnum entry: Reset fills default ratios, lets an XML resource named after the class
 * override them, then sets the spacing used to place tracks side by side. Initialize reads the
 * profile's game and track, sizes the per-track style arrays and picks skin styles by name. Awake
 * runs Reset then Initialize, and Start runs Initialize again once a skin is fetched and assigns
 * medals from scores; Update moves keyboard focus, while OnGUI draws and reports choices through
 * jobDoneDel.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;

[ExecuteInEditMode]
public class TrackSelection_02 : childGUIBase
{
	public GUISkin gSkin;

	/// <summary>
	/// Each entry's integer value indexes controls, and its name is the XML element name for that
	/// control, so CONTROLS_COUNT has to stay last to size the array. Inserting an entry shifts the
	/// indices of the controls array Unity has serialized with the scene.
	/// </summary>
	private enum ControlsEnum
	{
		BACKGROUND,					//Background image
		LABLE_TITLE,				//Track title

		BUTTON_BACK,				//Back button
		BUTTON_TRACK_IMAGE,			//Track 1 image
		LABLE_TRACK_NAME,			//Track name
		BOX_TRACK_DISCRIPTION,		//Track bock
		LABLE_TRACK_DISCRIPTION,	//Track discription
		LABLE_TRACK_HI_SCORE,		//Track high score
		BUTTON_EXIT,				//Exit button
		BUTTON_START,				//Start button

		BUTTON_TRACK_IMAGE_2,		//Track 2 image
		BUTTON_TRACK_IMAGE_3,		//Track 3 image
		LABLE_TRACK_NAME_2,			//Track 2 name
		LABLE_TRACK_NAME_3,			//Track 3 name
		LABLE_BEST_TIME_VAL,		//Track best time value
		LABLE_HI_SCORE_VAL,			//Track high score value

		FULL_SCREEN,				//Full screen button

		FULL_SCREEN_MIN,			//Full screen min button

		IMAGE_CRYSTAL,				//Crystal image

		BACKGROUND_OVERLAY,			//Track selection Overlay

		IMAGE_STAR,					//Track medals image
		IMAGE_STARS_BG,				//Track medals Background image

		CONTROLS_COUNT,
	}

	/// <summary>
	/// One control per ControlsEnum entry; Reset replaces any null slot, and the other methods
	/// index its elements without null checks.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
	public ControlBase testBackground = new ControlBase();

	/// <summary>
	/// currIndex is the focus index of the highlighted control, passed to each focusable control's
	/// Update; maxIndex is one past the last focus index given out in Initialize, 5 for the five
	/// focusable buttons.
	/// </summary>
	private int currIndex           = 0;
	private int maxIndex            = 0;
    /// <summary>
    /// Zero means the profile has not been read yet: Initialize only loads gp and currTrack while
    /// it is zero, and OnGUI lays out this many track slots.
    /// </summary>
    public int noOfTracks			= 0;

	/// <summary>
	/// Editor flags: updateFromXML makes the next Update re-read the layout XML, and updateXML
	/// makes it write the current layout back; each is cleared once handled.
	/// </summary>
	public bool updateFromXML		= false;
	public bool updateXML			= false;

	private string minutsStr		= "mins";
	private string pointsStr		= "Points";

	/// <summary>
	/// Normal, selected and locked button styles per track. The three-slot arrays are placeholders
	/// that Initialize replaces with arrays of noOfTracks entries; only slots 0 to 2 can get a skin
	/// style, and any later slot keeps an empty GUIStyle.
	/// </summary>
	private GUIStyle[] tracks		= new GUIStyle[3];
	private GUIStyle[] tracksSelected	= new GUIStyle[3];
	private GUIStyle[] tracksLocked		= new GUIStyle[3];
	/// <summary>
	/// Track shown as highlighted; it starts from the profile's current track and changes when an
	/// unlocked track image is clicked.
	/// </summary>
	private TRACK currTrack;

	public int startIndex			= 0;
	private GameProgress gp;

	/// <summary>
	/// Horizontal starting ratios of the first track's widgets. Reset overwrites any Inspector
	/// values after reading XML, and OnGUI adds one step per track to each.
	/// </summary>
	public float trackImgXPos		= 27.27f;
	public float trackNameXPos		= 27.27f;

	public float bestTimeXPos		= 27.27f;
	public float bestTimeXPosVal	= 27.27f;

	public float highScoreXPos		= 27.27f;
	public float highScoreXPosVal	= 27.27f;

	public float starBG_XPos		= 30f;
	public float star_XPos			= 29.7f;
	public float starsGap			= 0.5f;

	/// <summary>
	/// The horizontal step per track is trackImgWidth + gapBetweenTrackImgs; Reset copies
	/// trackImgWidth from the first image control's width.
	/// </summary>
	private float trackImgWidth		= 19.05f;

	public float gapBetweenTrackImgs	= 6f;
	/// <summary>
	/// Real time at which the screen was last enabled; back, track-select-on-lock and start clicks
	/// within 0.3 seconds after it are ignored.
	/// </summary>
	public float waitTime			= 0;
	public float trackXStart		= 20;

	public int showAmount			= 3;

	public int dinoCount			= 3;

	/// <summary>
	/// OnGUI draws nothing while this is false; Initialize sets it to true.
	/// </summary>
	private bool showGUI = true;

	/// <summary>
	/// Awake and Start both call this. The profile block only runs while noOfTracks is zero, so gp
	/// and currTrack come from the first call that finds a profile with a game.
	/// </summary>
	void Initialize()
	{
		if(noOfTracks == 0 && PlayerProfile.profile != null)
		{
			gp	= PlayerProfile.profile.currGame;
			if(PlayerProfile.profile.currTrack != null)
			{
				currTrack	= PlayerProfile.profile.currTrack.track;
			}
			// With no current game the count stays zero, and the whole block runs again on the
			// next Initialize.
			noOfTracks						= gp == null ? 0 : gp.tracks.Count;

			controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.x			= trackImgXPos;
			controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.x			= trackImgXPos;
			controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.x		= trackImgXPos;

		}

		// The array is rebuilt while it is empty or its first slot is still null, so a count of
		// zero from a first call without a profile is rebuilt on the next call.
		if(tracks.Length == 0 || tracks[0] == null)
		{
			tracks				= new GUIStyle[noOfTracks];
			//Set the Skin
			for(int i=0; i<tracks.Length; i++)
			{
				tracks[i]		= new GUIStyle();
			}
		}

		if(tracksSelected.Length == 0 || tracksSelected[0] == null)
		{
			tracksSelected		= new GUIStyle[noOfTracks];
			//Set the Skin
			for(int i=0; i<tracks.Length; i++)
			{
				tracksSelected[i]	= new GUIStyle();
			}
		}

		if(tracksLocked.Length == 0 || tracksLocked[0] == null)
		{
			tracksLocked = new GUIStyle[noOfTracks];
			//Set the Skin
			for(int i=0; i<tracksLocked.Length; i++)
			{
				tracksLocked[i]	= new GUIStyle();
			}
		}


		//Set the Enum names for all cotrols, to use in key pressed Focus functionality
		for(int i = 0; i<controls.Length; i++)
		{
			ControlsEnum controlEnum = (ControlsEnum)i;
			controls[i].OnReset(controlEnum.ToString());
		}

		// Styles are matched by exact name, so a name missing from the skin leaves that control's
		// previous style. One name may feed several controls, and the track-image names only fill
		// slots that exist in the resized arrays, e.g. two tracks leave Img_Track03 unused.
		if(gSkin != null)
		{
			for(int i=0; i<gSkin.customStyles.Length; i++)
			{
				GUIStyle s = gSkin.customStyles[i];
				if(s.name == "UI_BG")
				{
					controls[(int)ControlsEnum.BACKGROUND].style				= s;
				}
				if(s.name == "StageSelection_Overlay")
				{
					controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style		= s;
				}

				if(s.name == "Font_Stage_Select")
				{
					controls[(int)ControlsEnum.LABLE_TITLE].style				= s;
				}

				if(s.name == "Font_Track_No")
				{
					controls[(int)ControlsEnum.LABLE_TRACK_NAME].style			= s;
				}

				if(s.name == "Font_Track_No")
				{
					controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].style		= s;
				}

				if(s.name == "Font_Track_No")
				{
					controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].style		= s;
				}

				if(s.name == "Img_Track01")
				{
					if(tracks.Length > 0)
					tracks[0]													= s;
				}

				if(s.name == "Img_Track02")
				{
					if(tracks.Length > 1)
					tracks[1]													= s;
				}

				if(s.name == "Img_Track03")
				{
					if(tracks.Length > 2)
					tracks[2]													= s;
				}

				if(s.name == "Img_Track01_Select")
				{
					if(tracksSelected.Length > 0)
						tracksSelected[0]													= s;
				}

				if(s.name == "Img_Track02_Select")
				{
					if(tracksSelected.Length > 1)
						tracksSelected[1]													= s;
				}

				if(s.name == "Img_Track03_Select")
				{
					if(tracksSelected.Length > 2)
						tracksSelected[2]													= s;
				}


				if(s.name == "Img_Track01_Locked")
				{
					if(tracksLocked.Length > 0)
						tracksLocked[0]													= s;
				}
				
				if(s.name == "Img_Track02_Locked")
				{
					if(tracksLocked.Length > 1)
						tracksLocked[1]													= s;
				}
				
				if(s.name == "Img_Track03_Locked")
				{
					if(tracksLocked.Length > 2)
						tracksLocked[2]													= s;
				}

				if(s.name == "Font_ScoreTitle")
				{
					controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].style	= s;
				}

				if(s.name == "Font_ScoreTitle")
				{
					controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].style		= s;
				}

				if(s.name == "Font_ScoreVal")
				{
					controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].style		= s;
				}

				if(s.name == "Font_ScoreVal")
				{
					controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].style		= s;
				}

				if(s.name == "Button_Back")
				{
					controls[(int)ControlsEnum.BUTTON_BACK].style				= s;
				}

				if(s.name == "Button_Done")
				{
					controls[(int)ControlsEnum.BUTTON_START].style				= s;
				}

				if(s.name == "Button_FullScr_Max")
				{
					controls[(int)ControlsEnum.FULL_SCREEN].style				= s;
				}

				if(s.name == "Button_FullScr_Min")
				{
					controls[(int)ControlsEnum.FULL_SCREEN_MIN].style			= s;
				}

				if(s.name == "Img_Stage_Star_PlaceHolder")
				{
					controls[(int)ControlsEnum.IMAGE_STARS_BG].style			= s;
				}

				if(s.name == "Img_Stage_Star")
				{
					controls[(int)ControlsEnum.IMAGE_STAR].style				= s;
				}
			}
						
		}

		// Focus order for keyboard navigation: back is 0, the three track images are 1 to 3, and
		// start is 4. maxIndex becomes 5, and focus starts on the first track image.
		int index = 0;
		controls[(int)ControlsEnum.BUTTON_BACK].focusIndex				= index++;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].focusIndex		= index++;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].focusIndex	= index++;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].focusIndex	= index++;		
		controls[(int)ControlsEnum.BUTTON_START].focusIndex				= index++;
		maxIndex														= index;

		currIndex

			= controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].focusIndex;

		showGUI = true;

	}

	/// <summary>
	/// Builds the default layout. It creates missing controls, sets each control's rectRatio and
	/// localized text, lets the XML resource override them, then fixes the per-track spacing and
	/// copies the first track's image and name sizes to the second and third. Unity also calls
	/// Reset when the component is reset in the editor.
	/// </summary>
	void Reset()
	{
		for(int i=0; i < controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}

		testBackground.SetRatio(string.Empty, 50f, 50f, 100f, 100f);

		//Background
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x		= 50f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y		= 50f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width	= 100f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height	= 100f;

		//Lable Title
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x		= 50f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y		= 8f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width	= 20f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height= 4f;
		// The text is filled through a ref argument from TextList for the given AppStrings key.
		TextList.GetString(AppStrings.STAGE_SELECTION,ref controls[(int)ControlsEnum.LABLE_TITLE].text);

		//Return Back
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.x		= 9f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.y		= 80f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.width	= 6f;
		controls[(int)ControlsEnum.BUTTON_BACK].rectRatio.height= 8f;

		//Exit the game
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.x		= 90f;
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.y		= 9f;
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.width	= 6f;
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.height= 9f;

		//track 1 discription
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.x		= 68f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.y		= 30f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.width	= 10f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.height	= 5f;
		TextList.GetString(AppStrings.STAGE1,ref controls[(int)ControlsEnum.LABLE_TRACK_NAME].text);

		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.x		= 68f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.y		= 30f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.width	= 10f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.height	= 5f;
		TextList.GetString(AppStrings.STAGE2,ref controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].text);

		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.x		= 68f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.y		= 30f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.width	= 10f;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.height	= 5f;
		TextList.GetString(AppStrings.STAGE3,ref controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].text);


		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.x		= 28f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.y		= 39.5f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.width	= 19.05f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.height	= 27.6f;

		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.x		= 28f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.y		= 39.5f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.width	= 19.05f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.height	= 27.6f;

		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.x		= 28f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.y		= 39.5f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.width	= 19.05f;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.height	= 27.6f;

		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.x		= 75.85f;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.y		= 79.14f;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.width	= 25f;
		controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.height	= 30f;
		// Each title label shares its y with its value label, 79.14 for time and 89.14 for score;
		// OnGUI sets their x apart per track.
		TextList.GetString(AppStrings.BEST_TIME,ref controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].text);

		controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].rectRatio.x		= 75.85f;
		controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].rectRatio.y		= 89.14f;
		controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].rectRatio.width	= 25;
		controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].rectRatio.height= 30f;
		TextList.GetString(AppStrings.HIGH_SCORE,ref controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].text);

		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.x		= 20f;
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.y		= 88f;
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.width	= 10f;
		controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rectRatio.height	= 5f;

		controls[(int)ControlsEnum.BUTTON_START].rectRatio.x		= 70f;
		controls[(int)ControlsEnum.BUTTON_START].rectRatio.y		= 80f;
		controls[(int)ControlsEnum.BUTTON_START].rectRatio.width	= 17f;
		controls[(int)ControlsEnum.BUTTON_START].rectRatio.height	= 10f;
		TextList.GetString(AppStrings.PLAY,ref controls[(int)ControlsEnum.BUTTON_START].text);

		//Best Time
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.x		= 75.85f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.y		= 79.14f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.width	= 25f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.height= 30f;
		// This text is only the unit; OnGUI puts the formatted time in front of it, and the points
		// label below works the same way with the score.
		TextList.GetString(AppStrings.MINUTES,ref controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].text);

		//Best/Highest Score
		controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].rectRatio.x		= 75.85f;
		controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].rectRatio.y		= 89.14f;
		controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].rectRatio.width	= 25f;
		controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].rectRatio.height	= 30f;
		TextList.GetString(AppStrings.POINTS,ref controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].text);

		//Full screen button max
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.x			= 98f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.y			= 98f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.width		= 4f;
		controls[(int)ControlsEnum.FULL_SCREEN].rectRatio.height	= 4f;

		//Full screen button min
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.x			= 98f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.y			= 98f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.width		= 4f;
		controls[(int)ControlsEnum.FULL_SCREEN_MIN].rectRatio.height	= 4f;


		//Crystal image
		controls[(int)ControlsEnum.IMAGE_CRYSTAL].SetRatio("CRYSTAL", 51f, 48f, 20f, 20f);


		// XML is read after the defaults, so any control it names overrides them. It is read
		// before the lines below, so the copies take the first track's values from XML.
		ReadFromXML();


		//2nd and 3rd track settings as they were set to other value from xml

		trackImgXPos = 26.4f;
		trackNameXPos = 24.32f;
		bestTimeXPos = 23.44f;
		bestTimeXPosVal = 31.0f;
		highScoreXPos = 23.7f;
		highScoreXPosVal = 32.0f;
		gapBetweenTrackImgs = -1.56f;

		starBG_XPos=30.1f;
		star_XPos=27.5f;
		starsGap=2.5f;

		// Tracks 2 and 3 take y, width and height from track 1; their x is set each frame in
		// OnGUI.
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.y = controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.y;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.width = controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.width;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_2].rectRatio.height = controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.height;

		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.y = controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.y;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.width = controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.width;
		controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE_3].rectRatio.height = controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.height;

		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.y = controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.y;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.width = controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.width;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_2].rectRatio.height = controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.height;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.y = controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.y;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.width = controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.width;
		controls[(int)ControlsEnum.LABLE_TRACK_NAME_3].rectRatio.height = controls[(int)ControlsEnum.LABLE_TRACK_NAME].rectRatio.height;

		// With default widths the step is 19.05 + (-1.56) = 17.49, so the images sit at x 26.4,
		// 43.89 and 61.38.
		trackImgWidth=controls[(int)ControlsEnum.BUTTON_TRACK_IMAGE].rectRatio.width;
	
	}

	// Use this for initialization
	void Awake () 
	{
		// Reset must run first, because Initialize reads every slot of controls without checking
		// for null.
		Reset();
		Initialize();
	}


	/// <summary>
	/// Loads the TextAsset named after the runtime type from a Resources folder and hands each
	/// element that has attributes to the matching control. It does nothing when the resource is
	/// missing.
	/// </summary>
	void ReadFromXML()
	{
		String fileName = this.GetType().ToString();

		//Read the file (Note this file should be in the Resources folder)
		TextAsset xmlFile = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

		if(xmlFile != null)
		{
			Debug.Log(" reading "+fileName);

			StringReader reader = new StringReader(xmlFile.ToString());
			
			//Start reading
			XmlTextReader xmlReader = new XmlTextReader(reader);
			// With no resolver, external entities or DTDs referred to by the text are not fetched.
			xmlReader.XmlResolver = null;
			while(xmlReader.Read())
			{
				XmlNodeType nType = xmlReader.NodeType; 
				
				//We are intrested in reading elements only
				if(nType == XmlNodeType.Element)
				{
					Debug.Log(xmlReader.Name + "  "+ xmlReader.Value);

					ControlsEnum cEnum = ControlsEnum.BACKGROUND;
					try
					{
						// Elements without attributes, such as the root Control element that
						// CheckXMLUpdate writes, are skipped.
						if(xmlReader.HasAttributes)
						{
							//Find the attribute Name and set the values to various variables
							cEnum = (ControlsEnum)Enum.Parse( typeof( ControlsEnum), xmlReader.Name);
							controls[(int)cEnum].ReadFromXML(ref xmlReader);
						}
					}
					catch(Exception e)
					{
						Debug.Log(e.Message);
						continue;
					}
				}
			}

			Debug.Log(" finished reading "+fileName);
		}


		// Cleared whether or not the resource was found, so a missing file is not retried every
		// frame.
		updateFromXML = false;
	}

	/// <summary>
	/// Writes the layout back only when updateXML is set and the file already exists under
	/// Assets/Resources relative to the working directory. The root element is Control, with one
	/// child per control named after its ControlsEnum entry so ReadFromXML can map it back. The
	/// flag is cleared in both cases.
	/// </summary>
	void CheckXMLUpdate()
	{
		if(updateXML)
		{
			//Now lets write to the XML file
			String XmlFilePath = @".\Assets\Resources\";
			String xmlName = this.GetType().ToString()+".xml";
			
			if(File.Exists(XmlFilePath+xmlName))
			{
				XmlTextWriter textWritter = new XmlTextWriter((XmlFilePath+xmlName) , null);
				textWritter.Formatting = Formatting.Indented;
				
				textWritter.WriteStartDocument();
				//Write the data to XML
				textWritter.WriteStartElement("Control");
				for(int i = 0; i <controls.Length; i++)
				{
					textWritter.WriteStartElement(((ControlsEnum)i).ToString()); 
					controls[i].WriteToXML(ref textWritter);
					textWritter.WriteEndElement();
				}
				textWritter.WriteEndElement();
				
				textWritter.WriteEndDocument();
				textWritter.Close();
				Debug.Log(xmlName+" updated");
			}
			else
			{
				Debug.Log(xmlName+" notFound");
			}
			
			updateXML = false;
		}
	}

	// Use this for initialization
	void Start () 
	{
		//Get the Single tone of MainMenu to get the GUI Skin information.
		if(MainMenuGUI_02.mainMenu != null)
		{
			gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
		}
		else if(ApplicationManager.appMng != null)
		{
			gSkin = ApplicationManager.appMng.gMainSkinFeb;
		}

		Initialize();

		for(int i=0; gp != null && i < gp.tracks.Count; i++)
		{
			TrackProgress t=gp.tracks[i];
			
			// The maximum score is 300 + 1000 + 700 = 2000, and the division is in float. A score
			// of 1400 or more gives 3 medals, 1000 gives 2, 600 gives 1, and 599 (29.95%) gives 0.
			int best_distance_score = 300;
			int best_stunt_score = 1000;
			int best_precision_score = 700;
			float totalScore = best_distance_score+best_stunt_score+best_precision_score;
			
			float currPercentage = t.bestScore/totalScore * 100f;
 
			if(currPercentage >= 70)
			{
				t.bestMedals = 3;
			}
			else if(currPercentage >= 50)
			{
				t.bestMedals = 2;
			}		
			else if(currPercentage >= 30)
			{
				t.bestMedals = 1;
			}		
			else
			{
				t.bestMedals = 0;
			}
			
			
		}
	}

	/// <summary>
	/// Tab or the right arrow steps focus forward and the left arrow steps it back, wrapping
	/// between 0 and maxIndex - 1; with five buttons, left from 0 goes to 4. Then every control is
	/// updated before the XML flags are handled.
	/// </summary>
	void CheckKeyboardFocusAndUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			currIndex ++;
			if(currIndex >= maxIndex)
			{
				currIndex = 0;
			}
		}
		else if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			currIndex--;
			if(currIndex < 0)
			{
				currIndex = maxIndex - 1;
			}
		}

		if(controls != null)
		{

			for(int i = 0; i < controls.Length; i++)
			{
				// Controls whose focusIndex is -1 or lower take the plain Update without the
				// current focus index.
				if(controls[i].focusIndex > -1)
				{
					controls[i].Update(currIndex, true);
				}
				else
				{
					controls[i].Update();
				}
			}
		}

		ControlBase.UpdateSelectedControl();
		
		if(updateFromXML)
		{
			ReadFromXML();
		}

		CheckXMLUpdate();
	}

	// Update is called once per frame
	void Update () 
	{
		CheckKeyboardFocusAndUpdate();
	}

	/// <summary>
	/// Draws in a fixed order: background, overlay and title, back button, one slot per track,
	/// start button, full-screen toggle, and last a black overlay for brightness that covers
	/// everything drawn before it.
	/// </summary>
	void OnGUI()
	{
		if(!showGUI)
		{
			return;
		}

		if(gSkin != null)
		{
			//Set the skin for the controls
			GUI.skin				= gSkin;
		}

		//Display Background and buttons
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect,string.Empty,controls[(int)ControlsEnum.BACKGROUND].style);

		GUI.Box(controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rect,string.Empty,controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style);

		GUI.Label(controls[(int)ControlsEnum.LABLE_TITLE].rect,controls[(int)ControlsEnum.LABLE_TITLE].text,controls[(int)ControlsEnum.LABLE_TITLE].style);


		if (controls [(int)ControlsEnum.BUTTON_BACK].DisplayButtonStyle()) {
			
			// Clicks count only after 0.3 seconds of real time since OnEnable; earlier clicks on
			// the button are ignored.
			if(waitTime+0.3f<Time.realtimeSinceStartup)
			{
				if(MainMenuGUI_02.mainMenu != null)
					MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);

				currIndex = controls[(int)ControlsEnum.BUTTON_BACK].focusIndex;
				
				if(jobDoneDel!=null)
				{
					jobDoneDel(this,GUI_RESULT.BACK);
				}
			}
		}

		//Update the controls
		float imgXPos = trackImgXPos;
		float trackNameX = trackNameXPos;

		float bestTimeX = bestTimeXPos;
		float bestTimeValX = bestTimeXPosVal;

		float hiScrX = highScoreXPos;
		float hiScrValX = highScoreXPosVal;

		float starBGx = starBG_XPos;
		float starX = star_XPos;

		for(int i = 0; i < noOfTracks; i++)
		{
			// Slot 0 and any slot past 2 use the first image control, since only three image
			// controls exist.
			int imgIndex = (int)ControlsEnum.BUTTON_TRACK_IMAGE;
			if(i == 1)
			{
				imgIndex = (int)ControlsEnum.BUTTON_TRACK_IMAGE_2;
			}
			else if(i == 2)
			{
				imgIndex = (int)ControlsEnum.BUTTON_TRACK_IMAGE_3;
			}
			
			controls[imgIndex].rectRatio.x = imgXPos;
			controls[imgIndex].OnReset();
			// The best-time and high-score title and value controls are single controls, moved to
			// this track's column and drawn once per track, 3 ratio units right of the running x.
			// Each ratio change is followed by OnReset before its rect is drawn.
			controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rectRatio.x=bestTimeX+3f;
			controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].OnReset();
			controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].rectRatio.x=hiScrX+3f;
			controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].OnReset();
			controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.x=bestTimeValX+3f;
			controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].OnReset();
			controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].rectRatio.x=hiScrValX+3f;
			controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].OnReset();


			if(gp != null )
			{

				if(i < gp.tracks.Count)
				{
					TrackProgress t = gp.tracks[i];

					// Without baseTrackInfo no image button is drawn, but the track's name,
					// medals, time and score still are.
					if(t.baseTrackInfo != null)
					{
						
						if(t.isLocked)
						{
							// A locked track shows its locked style, and a click on it changes
							// nothing.
							controls[imgIndex].style = tracksLocked[i];

							if (controls [imgIndex].DisplayButtonStyle()) {
								if(waitTime+0.3f<Time.realtimeSinceStartup)
								{
									//catch onclick of tapped locked track levels
								}
							}
						}
						else
						{
							// The highlight is chosen before the click is read, so a newly clicked
							// track shows as selected from the next GUI pass.
							if(t.track == currTrack)
							{
								controls[imgIndex].style = tracksSelected[i];
							}
							else
							{							
								controls[imgIndex].style = tracks[i];
							}
							
							if (controls [imgIndex].DisplayButtonStyle()) {
								if(MainMenuGUI_02.mainMenu != null)
									MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Select);
								
								currIndex = controls [imgIndex].focusIndex;							
								currTrack = t.track;
							}
						}


					}
					//Display Text
					int lblIndex = (int)ControlsEnum.LABLE_TRACK_NAME;
					if(i == 1)
					{
						lblIndex = (int)ControlsEnum.LABLE_TRACK_NAME_2;
					}
					else if(i == 2)
					{
						lblIndex = (int)ControlsEnum.LABLE_TRACK_NAME_3;
					}

					controls[lblIndex].rectRatio.x = trackNameX+3f;
					controls[lblIndex].OnReset();

					GUI.Box(controls[lblIndex].rect,controls[lblIndex].text,controls[lblIndex].style);

					controls[(int)ControlsEnum.IMAGE_STARS_BG].rectRatio.x = starBGx+3f;
					controls[(int)ControlsEnum.IMAGE_STARS_BG].OnReset();
					GUI.Box(controls[(int)ControlsEnum.IMAGE_STARS_BG].rect,string.Empty,controls[(int)ControlsEnum.IMAGE_STARS_BG].style);
					controls[(int)ControlsEnum.IMAGE_STAR].rectRatio.x = starX+3f;
					controls[(int)ControlsEnum.IMAGE_STAR].OnReset();
					// Draws one placeholder background, then up to three stars, each starsGap
					// further right (2.5 after Reset). The star's x is set again from starX for
					// the next track.
					for(int j=0;j<t.bestMedals && j<3;j++)
					{
						GUI.Box(controls[(int)ControlsEnum.IMAGE_STAR].rect,string.Empty,controls[(int)ControlsEnum.IMAGE_STAR].style);
						controls[(int)ControlsEnum.IMAGE_STAR].rectRatio.x+=starsGap;
						controls[(int)ControlsEnum.IMAGE_STAR].OnReset();
					}

					GUI.Label(controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].rect,controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].text,controls[(int)ControlsEnum.LABLE_TRACK_DISCRIPTION].style);
					float bestTime = t.GetBestTime();
					// Times at or above MAX_GAME_TIME show as 00:00. Otherwise minutes and seconds
					// are truncated, e.g. 125.7 s gives 2 and 5, shown as 02.05 before the unit
					// text.
					if(bestTime<ApplicationManager.MAX_GAME_TIME)
					{
						float mins=(int)(bestTime/60);
						float sec=(int)(bestTime%60);
						string timeString=mins.ToString("00")+"."+sec.ToString("00")+" ";
						GUI.Label(controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rect,timeString+controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].text,controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].style);
					}
					else
					{
						string timeString="00:00 ";
						GUI.Label(controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rect,timeString+controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].text,controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].style);
					}

					GUI.Label(controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].rect,controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].text,controls[(int)ControlsEnum.LABLE_TRACK_HI_SCORE].style);
					string scoreString="0 ";
					// Zero or negative scores show as 0.
					if(t.bestScore>0)
					{
						scoreString=t.bestScore.ToString()+" ";
					}
					GUI.Label(controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].rect,scoreString+controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].text,controls[(int)ControlsEnum.LABLE_HI_SCORE_VAL].style);

				}
				
			}


			imgXPos += (trackImgWidth+ gapBetweenTrackImgs);
			trackNameX += (trackImgWidth+ gapBetweenTrackImgs);

			bestTimeX += (trackImgWidth+ gapBetweenTrackImgs);
			bestTimeValX += (trackImgWidth+ gapBetweenTrackImgs);

			hiScrX += (trackImgWidth+ gapBetweenTrackImgs);
			hiScrValX += (trackImgWidth+ gapBetweenTrackImgs);

			starBGx += (trackImgWidth+ gapBetweenTrackImgs);
			starX += (trackImgWidth+ gapBetweenTrackImgs);
		}

		GUI.Label(controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].rect,controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].text,controls[(int)ControlsEnum.BOX_TRACK_DISCRIPTION].style);
		
		// Looks for the track equal to currTrack and, when it has an active race, stores that race
		// in the profile and reports SUCCESS through jobDoneDel. It then sends the analytics event
		// for that track and stops.
		if (controls [(int)ControlsEnum.BUTTON_START].DisplayButtonStyle()) {
			if(waitTime+0.3f<Time.realtimeSinceStartup)
			{
				if(MainMenuGUI_02.mainMenu != null)
					MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
				currIndex = controls[(int)ControlsEnum.BUTTON_START].focusIndex;
				
				if(gp != null )
				{
					for(int i = 0; i < gp.tracks.Count; i++)
					{
						TrackProgress t = gp.tracks[i];
						// profile.currTrack is set on every pass before the match check, so it
						// ends as the matched track when a race is found, and otherwise as the
						// last track in the list.
						PlayerProfile.profile.currTrack = t;
						if(t.track == currTrack)
						{
							RaceProgress r = null;
							t.GetActiveRace(ref r);
							
							if(r != null)
							{
								PlayerProfile.profile.currRace = r;
								
								if(jobDoneDel != null)
								{
									jobDoneDel(this,GUI_RESULT.SUCCESS);
								}

								// Only the three listed tracks send an analytics event; any other
								// value leaves the switch without one.
								switch(currTrack)
								{
								case TRACK.TRACK_1:
									ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK1_SELECT);
									break;
								case TRACK.TRACK_2:
									ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK2_SELECT);
									break;
								case TRACK.TRACK_3:
									ApplicationManager.AnalyticEventCalled(EVENT_ID.TRACK3_SELECT );
									break;
								}
								
								break;
							}
						}
					}
					
				}
			}
		}

		// Only one of the two full-screen buttons is drawn, chosen by the current mode. Both
		// toggle through the application manager, and neither waits on waitTime.
		if(!Screen.fullScreen)
		{
			if (controls [(int)ControlsEnum.FULL_SCREEN].DisplayButtonStyle ()) 
			{
				if(ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
		}
		else
		{
			if (controls [(int)ControlsEnum.FULL_SCREEN_MIN].DisplayButtonStyle ()) 
			{
				if(ApplicationManager.appMng != null)
				{
					ApplicationManager.appMng.ToggleFullScreen();
				}
			}
		}

		//set brightness
		if(ApplicationManager.appMng != null)
		{
			if(ApplicationManager.appMng.blackTexture != null)
			{
				// Alpha is 1 minus brightness, e.g. brightness 0.7 draws black at alpha 0.3 over
				// the whole screen, and brightness 1 draws it fully transparent.
				GUI.color=new Color(0,0,0,(1-ApplicationManager.appMng.brightness));
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), ApplicationManager.appMng.blackTexture);
			}
		}
	}

	/// <summary>
	/// Runs each time the component is enabled and restarts the 0.3 second click delay used in
	/// OnGUI.
	/// </summary>
	public void OnEnable()
	{
		this.enabled=true;
		waitTime=Time.realtimeSinceStartup;
	}

}
