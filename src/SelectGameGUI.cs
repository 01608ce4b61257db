/*
 * Draws a game picker with Unity's immediate-mode GUI. It has three game buttons, a frame that
 * moves behind the last one clicked, a Play button that loads the "TheGame" scene, and a Quit
 * button that is left out in web player builds. Awake sets the default layout ratios, and
 * Initialize turns them into rects through OnReset; everything else happens in OnGUI. The picked
 * game is only stored in selectedGame.
 */
using UnityEngine;

/// <summary>
/// The select game GUI class.
/// </summary>
[ExecuteInEditMode]
public class SelectGameGUI : MonoBehaviour 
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
	/// The settings.
	/// </summary>
	enum ControlsEnum
	{
		/// <summary>
		/// A member's position is its index in controls and its name is the key passed to OnReset;
		/// CONTROLS_COUNT stays last to size the array.
		/// </summary>
		BACKGROUND,
		GAME_SELECT,		
		PLAY,
		QUIT,
		LOADING,
		SELECTED_GAME,
		GAME_1,
		GAME_2,
		GAME_3,
		CONTROLS_COUNT,
	};
	
	/// <summary>
	/// The controls.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
	
	/// <summary>
	/// Set when Play is clicked so that the Loading label shows while the scene loads.
	/// </summary>
	bool isLoading = false;
	
	/// <summary>
	/// The background style.
	/// </summary>
	GUIStyle backGroundStyle = new GUIStyle();
	Rect tempRect = new Rect();
	Rect tempRectRation = new Rect();
	/// <summary>
	/// The game.
	/// </summary>
	enum GameEnum
	{
		GAME_1,
		GAME_2,
		GAME_3,
		COUNT,
	}
	/// <summary>
	/// The selected game.
	/// </summary>
	GameEnum selectedGame;
	
	/// <summary>
	/// Keeps the Loading label visible for layout work in the editor; Start clears it once the game
	/// is playing.
	/// </summary>
	public bool showAllControls = true;
	
	public string[] GameName = new string[(int)GameEnum.COUNT];
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Initialize()
	{
		// Runs from Awake and Start; a missing skin or backdrop is only logged.
		if (gSkin != null)
		{			
			GUI.skin = gSkin;
		}	
		else
		{
			Debug.Log("Custom skin not assigned....");
		}
		
		if (backdrop != null)
		{
			backGroundStyle.normal.background = backdrop;
		}
		else
		{
			Debug.Log("Background texture not assigned....");
		}
		
		for (int i = 0;i < controls.Length;i++)
		{
			ControlsEnum ctrlEnum = (ControlsEnum)i;
			controls[i].OnReset(ctrlEnum.ToString());
		}
	}
	
	// Reset initial control settings.
	void Reset()
	{
		// background settings.
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 0.0f;
		// This Reset creates no controls, so every element of controls must already be non-null
		// when Awake calls it.
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 0.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 0.0f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 0.0f;
		// game select text box settings.
		controls[(int)ControlsEnum.GAME_SELECT].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.GAME_SELECT].rectRatio.y = 20.0f;
		controls[(int)ControlsEnum.GAME_SELECT].rectRatio.width = 210f;
		controls[(int)ControlsEnum.GAME_SELECT].rectRatio.height = 10.0f;
		
		// The selection frame starts 3 units larger than a game button (28 against 25) at GAME_1's
		// position, which matches the grow step in OnGUI and the default selectedGame of GAME_1.
		controls[(int)ControlsEnum.SELECTED_GAME].rectRatio.x = 20.0f;
		controls[(int)ControlsEnum.SELECTED_GAME].rectRatio.y = 45.0f;
		controls[(int)ControlsEnum.SELECTED_GAME].rectRatio.width = 28.0f;
		controls[(int)ControlsEnum.SELECTED_GAME].rectRatio.height = 28.0f;
		// for game 1
		controls[(int)ControlsEnum.GAME_1].rectRatio.x = 20.0f;
		controls[(int)ControlsEnum.GAME_1].rectRatio.y = 45.0f;
		controls[(int)ControlsEnum.GAME_1].rectRatio.width = 25f;
		controls[(int)ControlsEnum.GAME_1].rectRatio.height = 25.0f;
		
		// for game 2
		controls[(int)ControlsEnum.GAME_2].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.GAME_2].rectRatio.y = 45.0f;
		controls[(int)ControlsEnum.GAME_2].rectRatio.width = 25f;
		controls[(int)ControlsEnum.GAME_2].rectRatio.height = 25.0f;
		
		// for game 3.
		controls[(int)ControlsEnum.GAME_3].rectRatio.x = 80.0f;
		controls[(int)ControlsEnum.GAME_3].rectRatio.y = 45.0f;
		controls[(int)ControlsEnum.GAME_3].rectRatio.width = 25f;
		controls[(int)ControlsEnum.GAME_3].rectRatio.height = 25.0f;
		
		// load button
		controls[(int)ControlsEnum.LOADING].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.LOADING].rectRatio.y = 70.0f;
		controls[(int)ControlsEnum.LOADING].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LOADING].rectRatio.height = 4.0f;
		// play (Continue button )
		controls[(int)ControlsEnum.PLAY].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.PLAY].rectRatio.y = 85.0f;
		controls[(int)ControlsEnum.PLAY].rectRatio.width = 20f;
		controls[(int)ControlsEnum.PLAY].rectRatio.height = 6.0f;
		// quit button.
		controls[(int)ControlsEnum.QUIT].rectRatio.x = 50.0f;
		controls[(int)ControlsEnum.QUIT].rectRatio.y = 95.0f;
		controls[(int)ControlsEnum.QUIT].rectRatio.width = 20.0f;
		controls[(int)ControlsEnum.QUIT].rectRatio.height = 6.0f;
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
		// Start also runs in the editor, but there isPlaying is false, so all controls stay
		// visible.
		if (Application.isPlaying)
			showAllControls = false;
	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	void OnGUI()
	{
		GUI.Label (controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty,backGroundStyle);
		
		// The title text comes from PlayerProfile.profile, which must exist when this draws.
		GUI.Label(controls[(int)ControlsEnum.GAME_SELECT].rect,PlayerProfile.profile.tmpString);
		
		ControlBase btn = null; 
		
		// Drawn before the game buttons so that it sits behind them as the selection frame; its
		// click result is not used.
		GUI.Button(controls[(int)ControlsEnum.SELECTED_GAME].rect,string.Empty);
		
		if (GUI.Button(controls[(int)ControlsEnum.GAME_1].rect,"GAME 1"))
		{
			btn = controls[(int)ControlsEnum.GAME_1];
			selectedGame = GameEnum.GAME_1;
		}
		if (GUI.Button(controls[(int)ControlsEnum.GAME_2].rect,"GAME 2"))
		{
			btn = controls[(int)ControlsEnum.GAME_2];
			selectedGame = GameEnum.GAME_2;
		}
		if (GUI.Button(controls[(int)ControlsEnum.GAME_3].rect,"GAME 3"))
		{
			btn = controls[(int)ControlsEnum.GAME_3];
			selectedGame = GameEnum.GAME_3;
		}
		// After a click, the frame takes the clicked button's rect and ratio and grows by 3 in
		// width and height, and OnReset recomputes its rect: a 25 by 25 button gives a 28 by 28
		// frame at the same place.
		if (btn != null)
		{
			controls[(int)ControlsEnum.SELECTED_GAME].Set(ControlsEnum.SELECTED_GAME.ToString(),btn.rect,btn.rectRatio);
			controls[(int)ControlsEnum.SELECTED_GAME].rectRatio.width += 3.0f;
			controls[(int)ControlsEnum.SELECTED_GAME].rectRatio.height += 3.0f;
			controls[(int)ControlsEnum.SELECTED_GAME].OnReset();
		}
		
		if (GUI.Button(controls[(int)ControlsEnum.PLAY].rect,"Play"))
		{			
			isLoading = true;
			Application.LoadLevel("TheGame");
		}
		
		// Quit is not drawn on the two web player platforms.
		bool isWebPlayer = Application.platform == RuntimePlatform.OSXWebPlayer
			|| Application.platform == RuntimePlatform.WindowsWebPlayer;
		
		if (isWebPlayer == false && GUI.Button(controls[(int)ControlsEnum.QUIT].rect,"Quit"))
		{						
			Application.Quit();
		}
		
		if (isLoading == true || showAllControls == true)
			GUI.Label(controls[(int)ControlsEnum.LOADING].rect,"Loading...");
	}// OnGUI
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		
	}
}
