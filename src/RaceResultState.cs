/*
 * Builds the post-race summary from the player's status. It shows the current and best time, a
 * new-record badge, zero to three medals based on the share of crystals picked, a trophy for first
 * place, a finishing-position image and an unlocked-track notice. Start runs Reset for the default
 * layout and texts, then ReadFromXML, then derives strings and flags from PlayerProfile before
 * calling Initialize, which binds skin styles by name and resets each control with its enum name.
 * OnGUI repeats Initialize every frame, draws only the parts the flags allow, and finishes when
 * Next or Race again is pressed; Race again also sets playerStatus.raceAgain.
 */
using System;
using UnityEngine;
using System.Text;

/// <summary>
/// Race result screen.
/// Shows race times, medals, trophy, finishing position and unlocked track.
/// </summary>
[System.Serializable]
public class RaceResultState : HelpScreenBase , IGUI_State
{
	/// <summary>
	/// Each member serves as the index into controls and, through ToString, as the name passed to
	/// OnReset. CONTROLS_COUNT must stay last so the array is sized to hold every member.
	/// </summary>
	private enum ControlsEnum
	{
		BACKGROUND						= 0,
		IMAGE_CURRENT_AND_BEST			= 1,
		LABLE_YOUR_TIME_VALUE			= 2,
		LABLE_BEST_TIME_VALUE			= 3,
		IMAGE_NEW_RECORD				= 4,
		IMAGE_MEDAL						= 5,
		IMAGE_TROPHY					= 6,
		IMAGE_RACE_POS					= 7,
		IMAGE_TRACK						= 8,
		IMAGE_TEXT_UNLOCKED				= 9,
		BUTTON_NEXT						= 10,
		LABLE_BEST_TIME					= 11,
		LABLE_YOUR_TIME					= 12,
		LABLE_TRACK_UNLOCKED			= 13,
		BUTTON_RACE_AGAIN				= 14,
		CONTROLS_COUNT					= 15,
	}

	public GUISkin gSkin;
	
	private bool done;


	// For View Beating Game Record
	private string racePosStr 					= "1st";
	private string yourTimeStr					= "03 : 45";
	private string bestTimeStr 					= "03 : 10";
	/// <summary>
	/// Display flags copied from playerStatus in Start and read by OnGUI each frame.
	/// </summary>
	private bool beatenOwnRecord;
	private bool unlockedNewTrack;
	private bool showTrophy;
	/// <summary>
	/// Number of medal images OnGUI draws, from 0 to 3, set in Start.
	/// </summary>
	public int noOfMedals;
	/// <summary>
	/// Horizontal step between medals in rectRatio units. medalXStart holds the first medal's x
	/// during a draw so it can be restored afterwards.
	/// </summary>
	public float medalXGap							= 10f;
	public float medalXStart;

    public Texture2D backdrop;
	public ControlBase testBackGround				= new ControlBase();
	GUIStyle backGroundStyle 						= new GUIStyle();
	
	public ControlBase[] controls 	= new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
	
	/// <summary>
	/// Called from Start and again at the top of every OnGUI, so the style binding and the OnReset
	/// pass run each frame. gSkin is fetched only while it is null, but the style loop runs
	/// whenever a skin exists, so a change to racePosStr is picked up on the next call.
	/// </summary>
	private void Initialize ()
	{
		if(gSkin == null)
		{
			if(MainMenuGUI_02.mainMenu != null)
			{
				gSkin = MainMenuGUI_02.mainMenu.gSkin;
			}
			else if(ApplicationManager.appMng != null)
			{
				gSkin = ApplicationManager.appMng.gMainSkin;
			}
		}
		
		
		if(gSkin != null)
		{
			for(int i = 0; i < gSkin.customStyles.Length; i++)
			{
				GUIStyle s 				= gSkin.customStyles[i];
				
				if(s.name				== "testBG")
				{
					testBackGround.style 	= s;
				}
				if(s.name 				== "RaceResultBG")
				{
					controls[(int)ControlsEnum.BACKGROUND].style	= s;
				}
				
				// Matches the position image against racePosStr, for example RaceResult_2nd after
				// a second-place finish. If no custom style has that name, the image keeps its
				// previous style.
				if(s.name 				== racePosStr )
				{
					controls[(int)ControlsEnum.IMAGE_RACE_POS].style	= s;
				}	

				if(s.name 				== "currAndBest_img")
				{
					controls[(int)ControlsEnum.IMAGE_CURRENT_AND_BEST].style	= s;
				}

				if(s.name 				== "time_font")
				{
					controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].style	= s;
				}
				
				if(s.name 				== "time_font")
				{
					controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].style	= s;
				}
				
				if(s.name 				== "newRecord_img")
				{
					controls[(int)ControlsEnum.IMAGE_NEW_RECORD].style	= s;
				}
				
				if(s.name 				== "medal_img")
				{
					controls[(int)ControlsEnum.IMAGE_MEDAL].style	= s;
				}
				
				if(s.name 				== "Trophy_img")
				{
					controls[(int)ControlsEnum.IMAGE_TROPHY].style	= s;
				}
				
				if(s.name 				== racePosStr )
				{
					controls[(int)ControlsEnum.IMAGE_RACE_POS].style	= s;
				}	
				
				if(s.name 				== "miniMap_img")
				{
					controls[(int)ControlsEnum.IMAGE_TRACK].style	= s;
				}
				
				if(s.name 				== "UHaveUnlockedTrack_txt")
				{
					controls[(int)ControlsEnum.IMAGE_TEXT_UNLOCKED].style	= s;
				}
	
				if(s.name 				== "ButtonCommon")
				{
					controls[(int)ControlsEnum.BUTTON_NEXT].style	= s;
				}

				if(s.name 				== "mediumTxtFont")
				{
					controls[(int)ControlsEnum.LABLE_BEST_TIME].style	= s;
				}
				
				if(s.name 				== "mediumTxtFont")
				{
					controls[(int)ControlsEnum.LABLE_YOUR_TIME].style	= s;
				}
				
				if(s.name 				== "mediumTxtFont")
				{
					controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].style	= s;
				}
				
				if(s.name 				== "ButtonCommon")
				{
					controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].style	= s;
				}
			}
		}
		
		// Relies on Reset having filled every slot. Each control is reset under the name of its
		// enum member, for example index 10 under BUTTON_NEXT.
		for(int i=0; i<controls.Length; i++)
		{
			ControlsEnum e	= (ControlsEnum) i;
			
			controls[i].OnReset(e.ToString());
		}
	}

	/// <summary>
	/// Fills empty slots and writes the default centre and size ratios for every control, plus the
	/// texts of both buttons and three labels fetched from TextList. Start runs it before
	/// ReadFromXML and before anything that reads controls.
	/// </summary>
	private void Reset ()
	{
		for(int i = 0; i<controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		
		// BACKGROUND						= 0;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x		= 49.5f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y		= 50f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width	= 100f;
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height	= 100f;

		// IMAGE_CURRENT_AND_BEST			= 1;
		controls[(int)ControlsEnum.IMAGE_CURRENT_AND_BEST].rectRatio.x		= 23.5f;
		controls[(int)ControlsEnum.IMAGE_CURRENT_AND_BEST].rectRatio.y		= 35f;
		controls[(int)ControlsEnum.IMAGE_CURRENT_AND_BEST].rectRatio.width	= 15.2f;
		controls[(int)ControlsEnum.IMAGE_CURRENT_AND_BEST].rectRatio.height = 11.1f;
		
		// LABLE_YOUR_TIME_VALUE			= 2;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].rectRatio.x		= 36.8f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].rectRatio.y		= 34.55f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].rectRatio.width 	= 10f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].rectRatio.height 	= 10f;
		
		// LABLE_BEST_TIME_VALUE			= 3;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].rectRatio.x		= 36.8f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].rectRatio.y		= 40.3f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].rectRatio.width	= 10f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].rectRatio.height	= 10f;

		// IMAGE_NEW_RECORD					= 4,
		controls[(int)ControlsEnum.IMAGE_NEW_RECORD].rectRatio.x			= 14.2f;
		controls[(int)ControlsEnum.IMAGE_NEW_RECORD].rectRatio.y			= 21f;
		controls[(int)ControlsEnum.IMAGE_NEW_RECORD].rectRatio.width		= 17.75f;
		controls[(int)ControlsEnum.IMAGE_NEW_RECORD].rectRatio.height		= 18.11f;
		
		// IMAGE_MEDAL						= 5,
		controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.x				= 59.78f;
		controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.y				= 33.1f;
		controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.width			= 13f;
		controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.height			= 23.6f;	
		
		// IMAGE_TROPHY						= 6,
		controls[(int)ControlsEnum.IMAGE_TROPHY].rectRatio.x				= 32.9f;
		controls[(int)ControlsEnum.IMAGE_TROPHY].rectRatio.y				= 53f;
		controls[(int)ControlsEnum.IMAGE_TROPHY].rectRatio.width			= 14.6f;
		controls[(int)ControlsEnum.IMAGE_TROPHY].rectRatio.height			= 18.7f;
		
		// IMAGE_RACE_POS					= 7,
		controls[(int)ControlsEnum.IMAGE_RACE_POS].rectRatio.x				= 59.7f;
		controls[(int)ControlsEnum.IMAGE_RACE_POS].rectRatio.y				= 52.84f;
		controls[(int)ControlsEnum.IMAGE_RACE_POS].rectRatio.width			= 38.3f;
		controls[(int)ControlsEnum.IMAGE_RACE_POS].rectRatio.height			= 12.43f;
		
		// IMAGE_TRACK						= 8,
		controls[(int)ControlsEnum.IMAGE_TRACK].rectRatio.x				= 32.9f;
		controls[(int)ControlsEnum.IMAGE_TRACK].rectRatio.y				= 70.1f;
		controls[(int)ControlsEnum.IMAGE_TRACK].rectRatio.width			= 17.5f;
		controls[(int)ControlsEnum.IMAGE_TRACK].rectRatio.height			= 15.5f;
		
		// IMAGE_TEXT_UNLOCKED				= 9,	
		controls[(int)ControlsEnum.IMAGE_TEXT_UNLOCKED].rectRatio.x		= 61f;
		controls[(int)ControlsEnum.IMAGE_TEXT_UNLOCKED].rectRatio.y		= 70.2f;
		controls[(int)ControlsEnum.IMAGE_TEXT_UNLOCKED].rectRatio.width	= 33.4f;
		controls[(int)ControlsEnum.IMAGE_TEXT_UNLOCKED].rectRatio.height	= 15.2f;
		
		// BUTTON_NEXT						= 10,
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.x			= 52f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.y			= 85f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.width		= 18f;
		controls[(int)ControlsEnum.BUTTON_NEXT].rectRatio.height	= 8f;
		TextList.GetString( AppStrings.NEXT , ref controls[(int)ControlsEnum.BUTTON_NEXT].text );
		


		// LABLE_BEST_TIME					= 11,
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.x			= 32.9f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.y			= 70.1f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.width		= 17.5f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.height		= 15.5f;
		TextList.GetString( AppStrings.BEST_TIME , ref controls[(int)ControlsEnum.LABLE_BEST_TIME].text );
		
		// LABLE_YOUR_TIME					= 12,
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.x		= 61f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.y		= 70.2f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.width		= 33.4f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.height		= 15.2f;
		TextList.GetString( AppStrings.YOUR_TIME , ref controls[(int)ControlsEnum.LABLE_YOUR_TIME].text );
		
		// LABLE_TRACK_UNLOCKED				= 13,
		controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].rectRatio.x		= 52f;
		controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].rectRatio.y		= 85f;
		controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].rectRatio.width	= 18f;
		controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].rectRatio.height	= 8f;
		TextList.GetString( AppStrings.HAVE_UNLOCKED_LEVEL , ref controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].text );
		
		// BUTTON_RACE_AGAIN					= 14,
		controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].rectRatio.x		= 52f;
		controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].rectRatio.y		= 85f;
		controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].rectRatio.width	= 18f;
		controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].rectRatio.height	= 8f;
		TextList.GetString( AppStrings.RACE_AGAIN , ref controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].text );
		
	}
	
	// ----------------------------------------
	// Public Methods
	// ----------------------------------------
	public RaceResultState () 
	{
	}

	public void Start ()
	{
		done		= false;
		
		// An exited race ends the screen before any control is built. OnGUI then returns at its
		// first check, so the unfilled array is never read.
		if(PlayerProfile.profile.playerStatus.exitRace)
		{
			done = true;
			return;
		}
		
		Reset();

		// Called after Reset so every slot exists and already has its default layout.
		ReadFromXML(ref controls);

		// Every control is enabled here, including those OnGUI draws only when a flag allows.
		for(int i=0; i<controls.Length; i++)
		{
			controls[i].enable 		= true;
		}
		
		if(PlayerProfile.profile != null)
		{
			PlayerStatus ps				= PlayerProfile.profile.playerStatus;
			
			// Only positions 1 to 5 have a style name. Any other value keeps the previous
			// racePosStr.
			switch(ps.finishedAt)
			{
				case 1:
					racePosStr = "RaceResult_1st";
					break;
				case 2:
					racePosStr = "RaceResult_2nd";
					break;
				case 3:
					racePosStr = "RaceResult_3rd";
					break;
				case 4:
					racePosStr = "RaceResult_4th";
					break;
				case 5:
					racePosStr = "RaceResult_5th";
					break;
			}
			
			showTrophy					= (ps.finishedAt == 1);
			
			// Example: a gameDuration of 225.7 seconds gives min 3 and sec 45, formatted as 03 :
			// 45. Minutes are not capped, so 3700 seconds shows as 61 : 40.
			int min						= (int) (ps.gameDuration / 60.0f);
			int sec						= (int) (ps.gameDuration % 60);
			
			yourTimeStr					= string.Format(min.ToString("00") + " : " + sec.ToString("00"));
			
			// The best time shows the current time unless the track has a stored best above zero
			// and below MAX_GAME_TIME, which then replaces it.
			bestTimeStr					= yourTimeStr;
			
			if(PlayerProfile.profile.currTrack != null)
			{
				TrackProgress trackProgress	= PlayerProfile.profile.currTrack;
				
				if(trackProgress.bestRaceTime > 0)
				{
					if(trackProgress.bestRaceTime < ApplicationManager.MAX_GAME_TIME )
					{
						min					= (int) (trackProgress.bestRaceTime / 60.0f);
						sec					= (int) (trackProgress.bestRaceTime % 60);
						
						bestTimeStr			= string.Format(min.ToString("00") + " : " + sec.ToString("00"));
					}
				}
			}
			
			beatenOwnRecord				= ps.beatenOwnRecord;
			
			unlockedNewTrack			= ps.unlockedNewTrack;
			
			noOfMedals					= 0;
			
			if(ApplicationManager.appMng != null)
			{
				// Example: 18 of 20 crystals gives 0.9 and three medals, 15 of 20 gives 0.75 and
				// two, 14 of 20 gives 0.7 and one, and 12 of 20 gives 0.6 and none. Without the
				// application manager, noOfMedals stays 0.
				float pickPercentage		= (float) ps.crystalPicked / (float) ApplicationManager.appMng.CrystalPerGame;
				// 85% gold, 75% silver, 65% bronze
				if(pickPercentage >= 0.85f)
				{
					noOfMedals		= 3;
				}
				else if(pickPercentage >= 0.75f)
				{
					noOfMedals		= 2;
				}
				else if(pickPercentage >= 0.65f)
				{
					noOfMedals		= 1;
				}
			}
			// Positioning of RACE POS
			if(ps.finishedAt > 1)
			{
				controls[(int)ControlsEnum.IMAGE_RACE_POS].rectRatio.x				= 50f;
			}
			else
			{
				controls[(int)ControlsEnum.IMAGE_RACE_POS].rectRatio.x				= 61f;
			}
		}
		// Only Next is given a focus index, so maxIndex is 1 and currIndex 0. Race again can still
		// be clicked.
		int index	= 0;

		// Set up the indices for each maped button
		controls[(int)ControlsEnum.BUTTON_NEXT].focusIndex 			= index++;

		maxIndex						= index;
		currIndex						= controls[(int)ControlsEnum.BUTTON_NEXT].focusIndex;

		// Must follow the switch above so Initialize finds the style named by the new racePosStr.
		Initialize();
		Update();
	}

	public override void Update ()
	{
		base.Update();
	}
	
	public void OnGUI ()
	{
		if(done)
			return;

		if(gSkin != null)
		{
			GUI.skin 				= gSkin;
		}

		// Runs every frame, repeating the style binding and the per-control OnReset.
		Initialize();
		testBackGround.SetRatio("",50f, 50f, 100f, 100f);

		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty,controls[(int)ControlsEnum.BACKGROUND].style);
		controls[(int)ControlsEnum.LABLE_BEST_TIME].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].DisplayLableStyle();
	
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].rect, yourTimeStr, controls[(int)ControlsEnum.LABLE_YOUR_TIME_VALUE].style);
		GUI.Label(controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].rect, bestTimeStr,controls[(int)ControlsEnum.LABLE_BEST_TIME_VALUE].style);
		
		if(beatenOwnRecord)
		{
			GUI.Box(controls[(int)ControlsEnum.IMAGE_NEW_RECORD].rect, string.Empty,controls[(int)ControlsEnum.IMAGE_NEW_RECORD].style);
		}
		
		// The first medal sits at the base ratio and each later one sits medalXGap further right.
		// With x at 59.78 and a gap of 10, three medals use 59.78, 69.78 and 79.78. Restoring x
		// after the loop keeps the base from drifting across frames.
		medalXStart		= controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.x;
		
		for(int i=0; i<noOfMedals; i++)
		{
			GUI.Box(controls[(int)ControlsEnum.IMAGE_MEDAL].rect, string.Empty,controls[(int)ControlsEnum.IMAGE_MEDAL].style);
			controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.x		+= medalXGap;
			controls[(int)ControlsEnum.IMAGE_MEDAL].OnReset();
		}
		controls[(int)ControlsEnum.IMAGE_MEDAL].rectRatio.x		= medalXStart;
		
		
		if(showTrophy)
		{
			GUI.Box(controls[(int)ControlsEnum.IMAGE_TROPHY].rect, string.Empty,controls[(int)ControlsEnum.IMAGE_TROPHY].style);
		}
		
		GUI.Box(controls[(int)ControlsEnum.IMAGE_RACE_POS].rect, string.Empty,controls[(int)ControlsEnum.IMAGE_RACE_POS].style);
		
		
		// The track image and its label appear only together.
		if(unlockedNewTrack)
		{
			GUI.Box(controls[(int)ControlsEnum.IMAGE_TRACK].rect, string.Empty,controls[(int)ControlsEnum.IMAGE_TRACK].style);
			controls[(int)ControlsEnum.LABLE_TRACK_UNLOCKED].DisplayLableStyle();
		}
		
		if (controls[(int)ControlsEnum.BUTTON_NEXT].DisplayButtonStyleText())
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			done = true;
		}

		// Next only finishes the screen. Race again sets raceAgain first, so the flag is in place
		// when isWorkDone turns true.
		if (controls[(int)ControlsEnum.BUTTON_RACE_AGAIN].DisplayButtonStyleText())
		{
			
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			PlayerProfile.profile.playerStatus.raceAgain = true;
			done = true;
		}
		
	}

	// IGUI_State
	public void Exit ()
	{
		isActive	= false;
	}

	public bool isWorkDone ()
	{
		return done;
	}
}
