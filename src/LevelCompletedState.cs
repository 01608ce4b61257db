/*
 * Shows the end-of-race results screen with immediate-mode GUI, drawing one array of controls
 * indexed by ControlsEnum. Reset fills that array and lays it out, Start loads the player's
 * results from PlayerProfile, and Initialize applies skin styles. Update then counts the displayed
 * points and gem totals up toward their final values, and OnGUI draws the screen. The Menu, Play
 * Next Level and Replay buttons set flags on the player status and mark the screen done, and
 * isWorkDone reports that to whoever polls this state.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelCompletedState : HelpScreenBase, IGUI_State
{
	/// <summary>
	/// One entry per control slot. CONTROLS_COUNT sizes the controls array, so new entries must go
	/// before it. Initialize passes each entry's name to OnReset, so renaming an entry changes that
	/// string.
	/// </summary>
	private enum ControlsEnum
	{
		BACKGROUND,
		LABLE_TITLE,
		LABLE_FINISH_TIME,
		LABLE_FINISH_TIME_VALUE,

		LABLE_RACE_POS,
		LABLE_RACE_POS_VALUE,
		LABLE_RACE_POS_POINTS,
		
		LABLE_GEMS_COLLECTED,
		LABLE_GEMS_COLLECTED_VALUE,
		LABLE_GEMS_COLLECTED_POINTS,

		LABLE_TIME_BONUS,
		LABLE_TIME_BONUS_VALUE,
		LABLE_TIME_BONUS_POINTS,

		LABLE_TOTAL_POINTS,
		LABLE_TOTAL_POINTS_VALUE,
		LABLE_TOTAL_POINTS_POINTS,

		LABLE_MEDALS,
		LABLE_MEDALS_VALUE_1,
		LABLE_MEDALS_VALUE_2,
		LABLE_MEDALS_VALUE_3,
	
		BUTTON_MENU,
		BUTTON_PLAY_NEXT_LEVEL,
		BUTTON_REPLAY,
		BUTTON_EXIT,
		
		CONTROLS_COUNT
	}
	public GUISkin gSkin;
	
	public ControlBase testBackGround = new ControlBase(); 
	/// <summary>
	/// The initializer creates only null slots. Reset fills them with new ControlBase objects, and
	/// it must run before anything indexes the array.
	/// </summary>
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];

	private string racePosStr = "1st";
	/// <summary>
	/// Holds the formatted finish time that OnGUI appends to the "Finish Time :" label. Start
	/// overwrites it with the real duration.
	/// </summary>
	private string raceFinishTime = "02 mins 15 sec";
	
	/// <summary>
	/// When true, OnGUI draws nothing and returns early, and isWorkDone reports the screen as
	/// finished.
	/// </summary>
	private bool done;

	/// <summary>
	/// Displayed counters start at zero and are raised by Update until they reach the matching
	/// *Final* value below.
	/// </summary>
	private int racePosStartPoints;
	private int gemsStartCount;
	private int gemsStartPoints;
	private int timeStartPoints;
	private int totalStartPoints;

	/// <summary>
	/// Targets copied from the player status in Start, which the animated counters settle on.
	/// </summary>
	private int racePosFinalPoints;
	private int gemsFinalCount;
	private int gemsFinalPoints;
	private int timeFinalPoints;
	private int totalFinalPoints;

	/// <summary>
	/// Time.time of the last counter step. Starting at zero makes the first Update step as soon as
	/// Time.time passes the delay.
	/// </summary>
	private float pointsUpdateTime = 0f;
	private float gemsUpdateTime = 0f;
	
	/// <summary>
	/// Seconds between steps of 50 points, and between steps of one gem, for the two counter
	/// animations.
	/// </summary>
	public float pointsUpdateDelay;
	public float gemsCountUpdateDelay;
	
	/// <summary>
	/// Applies skin styles to the controls and then calls OnReset on every control with its enum
	/// name. The style lookup runs only while gSkin is null, so after a skin is found later calls
	/// only repeat the OnReset loop.
	/// </summary>
	void Initialize()
	{
		// The skin comes from the main menu if one exists and otherwise from the application
		// manager. If neither exists, styles stay unset and the lookup is tried again on the next
		// call.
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
			if(gSkin != null)
			{
				// Styles are matched by name, so a style missing from the skin leaves that
				// control's style unchanged.
				for(int i = 0; i < gSkin.customStyles.Length; i++)
				{
					GUIStyle style = gSkin.customStyles[i];
					if(style.name == "testBG")
					{
						testBackGround.style = style;
					}
					if(style.name == "LevelCompleteBG")
					{
						controls[(int)ControlsEnum.BACKGROUND].style = style;
					}
					// The title style depends on the current track: LevelComplete_2 for TRACK_2,
					// LevelComplete_3 for TRACK_3, and LevelComplete_1 otherwise, including when
					// no profile or track is set.
					string titleStyleName = "LevelComplete_1";
					if(PlayerProfile.profile != null && PlayerProfile.profile.currTrack != null)
					{
						if(PlayerProfile.profile.currTrack.track == TRACK.TRACK_2)
						{
							titleStyleName = "LevelComplete_2";
						}
						if(PlayerProfile.profile.currTrack.track == TRACK.TRACK_3)
						{
							titleStyleName = "LevelComplete_3";
						}
					}
					if(style.name == titleStyleName)
					{
						controls[(int)ControlsEnum.LABLE_TITLE].style = style;
					}
					if(style.name == "time_font")
					{
						controls[(int)ControlsEnum.LABLE_FINISH_TIME].style = style;
					}
					if(style.name == "Font_LvlCom")
					{
						controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].style = style;
					}
					if(style.name == "Font_LvlCom")
					{
						controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].style = style;
					}
					if(style.name == "Font_LvlCom")
					{
						controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].style = style;
					}
					if(style.name == "Font_LvlCom")
					{
						controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].style = style;
					}
					if(style.name == "Font_LvlCom")
					{
						controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].style = style;
					}
					if(style.name == "Font_LvlCom")
					{
						controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].style = style;
					}
					if(style.name == "ButtonCommon")
					{
						controls[(int)ControlsEnum.BUTTON_MENU].style = style;
					}
					if(style.name == "PlayCircle")
					{
						controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].style = style;
					}
					if(style.name == "ButtonCommon")
					{
						controls[(int)ControlsEnum.BUTTON_REPLAY].style = style;
					}
					if(style.name == "exit")
					{
						controls[(int)ControlsEnum.BUTTON_EXIT].style = style;
					}
				}
			}
			
		}
		for(int i = 0; i < controls.Length; i++)
		{
			ControlsEnum controlType = (ControlsEnum)i;
			controls[i].OnReset(controlType.ToString());
		}
	}
	
	/// <summary>
	/// Puts every control back to its default layout and text. Null slots are replaced first, so
	/// this is also what makes the array usable after construction or deserialization.
	/// </summary>
	void Reset()
	{
		for(int i = 0; i < controls.Length; i++)
		{
			if(controls[i] == null)
			{
				controls[i] = new ControlBase();
			}
		}
		// rectRatio holds x, y, width and height for each control. The background uses the same
		// 50, 50, 100, 100 that OnGUI passes to SetRatio for testBackGround.
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.x = 50f;	
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.y = 50f; 
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.width = 100f; 
		controls[(int)ControlsEnum.BACKGROUND].rectRatio.height = 100f;

		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_TITLE].rectRatio.height = 17.7f; 
		controls[(int)ControlsEnum.LABLE_TITLE].text = "LEVEL COMPLETED";
		
		controls[(int)ControlsEnum.LABLE_FINISH_TIME].rectRatio.x = 38;
		controls[(int)ControlsEnum.LABLE_FINISH_TIME].rectRatio.y = 27.28f;
		controls[(int)ControlsEnum.LABLE_FINISH_TIME].rectRatio.width = 15f;
		controls[(int)ControlsEnum.LABLE_FINISH_TIME].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_FINISH_TIME].text = "Finish Time :";
		
		controls[(int)ControlsEnum.LABLE_FINISH_TIME_VALUE].rectRatio.x = 60f;
		controls[(int)ControlsEnum.LABLE_FINISH_TIME_VALUE].rectRatio.y = 15;
		controls[(int)ControlsEnum.LABLE_FINISH_TIME_VALUE].rectRatio.width = 30;
		controls[(int)ControlsEnum.LABLE_FINISH_TIME_VALUE].rectRatio.height = 5f; 
		// The placeholder times, positions and points below are shown only until Start and Update
		// replace them with the player's results.
		controls[(int)ControlsEnum.LABLE_FINISH_TIME_VALUE].text = "02 mins 15 sec";
		
		controls[(int)ControlsEnum.LABLE_RACE_POS].rectRatio.x = 20f;
		controls[(int)ControlsEnum.LABLE_RACE_POS].rectRatio.y = 30f;
		controls[(int)ControlsEnum.LABLE_RACE_POS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_RACE_POS].rectRatio.height = 10f; 
		controls[(int)ControlsEnum.LABLE_RACE_POS].text = "Race \n Position";
		

		controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].rectRatio.x = 55.3f;
		controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].rectRatio.y = 34.6f;
		controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].text = "1st";
		
		controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].rectRatio.x = 58.8f;
		controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].rectRatio.y = 39.45f;
		controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].text = "300 pts";
		
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED].rectRatio.x = 40f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED].rectRatio.y = 30f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED].rectRatio.height = 10f; 
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED].text = "Gems \n Collected";
		
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].rectRatio.x = 49.2f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].rectRatio.y = 48.18f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].text = "100";
		
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].rectRatio.x = 58.7f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].rectRatio.y = 48.09f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].text = "500 pts";
		
		controls[(int)ControlsEnum.LABLE_TIME_BONUS].rectRatio.x = 60f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS].rectRatio.y = 30f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS].rectRatio.height = 10f; 
		controls[(int)ControlsEnum.LABLE_TIME_BONUS].text = "Time \n Bonus";
		
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_VALUE].rectRatio.x = 60f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_VALUE].rectRatio.y = 40f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_VALUE].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_VALUE].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_VALUE].text = string.Empty;
		
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].rectRatio.x = 58.5f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].rectRatio.y = 57.17f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].text = "500 pts";
		
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.x = 80f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.y = 30f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.height = 10f; 
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].text = "Total \n Points";
		
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VALUE].rectRatio.x = 80f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VALUE].rectRatio.y = 40f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VALUE].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VALUE].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VALUE].text = string.Empty;
		
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].rectRatio.x = 58.23f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].rectRatio.y = 65.9f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].text = "1300 pts";
		
		controls[(int)ControlsEnum.LABLE_MEDALS].rectRatio.x = 20f;
		controls[(int)ControlsEnum.LABLE_MEDALS].rectRatio.y = 70f;
		controls[(int)ControlsEnum.LABLE_MEDALS].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_MEDALS].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_MEDALS].text = "Medals";
		
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_1].rectRatio.x = 40f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_1].rectRatio.y = 70f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_1].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_1].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_1].text = "1";
		
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_2].rectRatio.x = 60f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_2].rectRatio.y = 70f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_2].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_2].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_2].text = "2";
		
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_3].rectRatio.x = 80f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_3].rectRatio.y = 70f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_3].rectRatio.width = 10f;
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_3].rectRatio.height = 5f; 
		controls[(int)ControlsEnum.LABLE_MEDALS_VALUE_3].text = "3";
		
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.x = 15.83f;
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.y = 64.43f;
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.width = 20f;
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.height = 9f; 
		controls[(int)ControlsEnum.BUTTON_MENU].text = "Menu";
		// The English literal is set first and then passed by ref to TextList.GetString, so the
		// literal stays in place unless the lookup replaces it.
		TextList.GetString(AppStrings.MENU,ref controls[(int)ControlsEnum.BUTTON_MENU].text);
		
		controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].rectRatio.x = 80.2f;
		controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].rectRatio.y = 65.63f;
		controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].rectRatio.width = 14.96f;
		controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].rectRatio.height = 18.16f; 
		controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].text = "Play Next Level";
		
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.x = 15.9f;
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.y = 74.5f;
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.width = 20f;
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.height = 9f; 
		controls[(int)ControlsEnum.BUTTON_REPLAY].text = "Replay";
		TextList.GetString(AppStrings.REPLAY,ref controls[(int)ControlsEnum.BUTTON_REPLAY].text);
		
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.x = 96.5f;
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.y = 5f;
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.width = 7f;
		controls[(int)ControlsEnum.BUTTON_EXIT].rectRatio.height = 9f; 
		controls[(int)ControlsEnum.BUTTON_EXIT].text = "X";
	}
	
	/// <summary>
	/// If the player chose to race again, setup is skipped and the screen is marked done so it
	/// draws nothing. Otherwise Reset must come before Initialize, because Initialize indexes every
	/// slot.
	/// </summary>
	void Awake()
	{
		if(PlayerProfile.profile.playerStatus.raceAgain)
		{
			done = true;
			return;
		}
		Reset();
		Initialize();
	}
	/// <summary>
	/// done is cleared first, then set again for an exited race or a replay request, which both
	/// skip all setup. The remaining steps run in order: default layout, enabling every control,
	/// reading overrides from XML, filling in results, focus order, styles, and a first Update so
	/// the labels are current before the first draw.
	/// </summary>
	public void Start()
	{
		done = false;
		if(PlayerProfile.profile.playerStatus.exitRace)
		{
			done = true;
			return; 
		}
		if(PlayerProfile.profile.playerStatus.raceAgain)
		{
			done = true;
			return;
		}
		Reset();
		for(int i = 0; i < controls.Length; i++)
		{
			controls[i].enable = true;
		}
		
		// Called after Reset, so the XML read works on the default layout and can override it.
		ReadFromXML(ref controls);
		
		
		if(PlayerProfile.profile != null)
		{
			PlayerStatus playerStatus = PlayerProfile.profile.playerStatus;
			// Any finishing position whose value is greater than RACE_POS_1 marks the screen done,
			// so OnGUI draws nothing. The labels and totals below are still filled in.
			if(PlayerProfile.profile.playerStatus.finishedAt > (int)PlayerPositions.RACE_POS_1)
			{
				done = true;
			}
			controls[(int)ControlsEnum.LABLE_TITLE].text = "LEVEL " + PlayerProfile.profile.currTrack.displayName + " COMPLETED";
			string strRacePos = string.Empty;
			// Positions other than the five listed cases leave the label empty.
			switch(playerStatus.finishedAt)
			{
				case (int)PlayerPositions.RACE_POS_1:
				{
					strRacePos = "1st";
				}break;
				case (int)PlayerPositions.RACE_POS_2:
				{
					strRacePos = "2nd";
				}break;
				case (int)PlayerPositions.RACE_POS_3:
				{
					strRacePos = "3rd";
				}break;
				case (int)PlayerPositions.RACE_POS_4:
				{
					strRacePos = "4th";
				}break;
				case (int)PlayerPositions.RACE_POS_5:
				{
					strRacePos = "5th";
				}break;
			}
			controls[(int)ControlsEnum.LABLE_RACE_POS_VALUE].text = strRacePos;
			
			// The cast applies to gameDuration before dividing. For example, 135.7 seconds gives
			// 135 / 60 = 2 and 135 % 60 = 15, which formats as "02 mins 15 secs".
			int minutes = (int)playerStatus.gameDuration / 60;
			int secs = (int)playerStatus.gameDuration % 60;
			string strFinishTime = (minutes.ToString("00") + " mins " + secs.ToString("00") + " secs");
			controls[(int)ControlsEnum.LABLE_FINISH_TIME_VALUE].text = raceFinishTime = strFinishTime;
			
			// Only the targets are set here. The visible point and gem labels reach these values
			// step by step in Update.
			racePosFinalPoints 	= PlayerProfile.profile.playerStatus.race_Pos_points;
			gemsFinalCount 	= PlayerProfile.profile.playerStatus.crystalPicked;
			gemsFinalPoints	 	= PlayerProfile.profile.playerStatus.gem_collected_points;
			timeFinalPoints 	= PlayerProfile.profile.playerStatus.time_bonus_points;
			totalFinalPoints 	= PlayerProfile.profile.playerStatus.total_points;
		}	
		
		// Keyboard or pad focus order is Play Next Level (0), Menu (1), Replay (2). maxIndex
		// becomes 3, and focus starts on Play Next Level.
		int focusIndex = 0;
		controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].focusIndex = focusIndex++;
		controls[(int)ControlsEnum.BUTTON_MENU].focusIndex = focusIndex++;
		controls[(int)ControlsEnum.BUTTON_REPLAY].focusIndex = focusIndex++;
		
		maxIndex = focusIndex;
		currIndex = controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].focusIndex;
		// Initialize runs after the title text is set, and it also picks the title style for the
		// current track.
		Initialize();
		Update();
	}
	
	
	/// <summary>
	/// Advances the count-up animations, then lets the base class run its own update.
	/// ControlBase.UpdateSelectedControl is called first on every frame.
	/// </summary>
	public override void Update()
	{
		ControlBase.UpdateSelectedControl();
		
		int incVal = 50;
		// Each time pointsUpdateDelay has passed, all four point counters rise by 50 together. For
		// example, with a target of 300 the label reads 50, 100 and so on up to 300 over six
		// steps. Once a counter is no longer below its target, the else branch sets it equal to
		// the target.
		if((pointsUpdateTime + pointsUpdateDelay) < Time.time)
		{
			if(racePosStartPoints < racePosFinalPoints)
			{
				racePosStartPoints += incVal;
			}
			else
			{
				racePosStartPoints = racePosFinalPoints;
			}
			// The label text is rewritten on every step, including after the counter has settled,
			// so it always shows the current counter.
			controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].text = racePosStartPoints + " pts";		
			
			if(gemsStartPoints < gemsFinalPoints)
			{
				gemsStartPoints += incVal;
			}
			else
			{
				gemsStartPoints = gemsFinalPoints;
			}
			controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].text = gemsStartPoints + " pts";
			
			if(timeStartPoints < timeFinalPoints)
			{
				timeStartPoints += incVal;
			}
			else
			{
				timeStartPoints = timeFinalPoints;
			}
			controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].text = timeStartPoints + " pts";
			
			if(totalStartPoints < totalFinalPoints)
			{
				totalStartPoints += incVal;
			}
			else
			{
				totalStartPoints = totalFinalPoints;
			}
			controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].text = totalStartPoints + " pts";
			
			// Restarting the timer from now makes the steps at least pointsUpdateDelay apart,
			// however often Update runs.
			pointsUpdateTime = Time.time;
		}
		
		// The gem count climbs by one per gemsCountUpdateDelay, independently of the points timer.
		// For example, 12 gems take twelve steps.
		if((gemsUpdateTime + gemsCountUpdateDelay) < Time.time)
		{
			if(gemsStartCount < gemsFinalCount)
			{
				gemsStartCount ++;
			}
			else
			{
				gemsStartCount = gemsFinalCount;
			}
			controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].text = gemsStartCount.ToString();
			
			gemsUpdateTime = Time.time;
		}

		base.Update();
	}
	/// <summary>
	/// Draws the result labels and buttons each GUI pass unless the screen is done. Initialize is
	/// called on every pass, so each control's OnReset runs before drawing.
	/// </summary>
	public void OnGUI()
	{
		if(done)
		{
			return; 
		}
		Initialize();
		testBackGround.SetRatio(string.Empty, 50f, 50f, 100f, 100f);
		
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty, controls[(int)ControlsEnum.BACKGROUND].style);
		
		GUI.Box(controls[(int)ControlsEnum.LABLE_TITLE].rect, string.Empty, controls[(int)ControlsEnum.LABLE_TITLE].style);
		
		// The static caption and the stored finish time are joined into one label, giving for
		// example "Finish Time :02 mins 15 secs".
		GUI.Label(controls[(int)ControlsEnum.LABLE_FINISH_TIME].rect, controls[(int)ControlsEnum.LABLE_FINISH_TIME].text + raceFinishTime, controls[(int)ControlsEnum.LABLE_FINISH_TIME].style);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].rect, controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].text, controls[(int)ControlsEnum.LABLE_RACE_POS_POINTS].style);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].rect, controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].text, controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_VALUE].style);
		GUI.Label(controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].rect, controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].text, controls[(int)ControlsEnum.LABLE_GEMS_COLLECTED_POINTS].style);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].rect, controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].text, controls[(int)ControlsEnum.LABLE_TIME_BONUS_POINTS].style);
		
		GUI.Label(controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].rect, controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].text, controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_POINTS].style);
		
		// Menu only plays the click sound and marks the screen done. It sets no player-status
		// flag.
		if(controls[(int)ControlsEnum.BUTTON_MENU].DisplayButtonStyleText())
		{
			MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			done = true;
		}
		
		// Sets playNextLeve on the player status before marking done, so code that reads that flag
		// can tell this choice apart from Menu.
		if(controls[(int)ControlsEnum.BUTTON_PLAY_NEXT_LEVEL].DisplayButtonStyle())
		{
			MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			PlayerProfile.profile.playerStatus.playNextLeve = true;
			done = true;
		}
		
		// Sets raceAgain, which makes the next Awake or Start of this screen skip setup and stay
		// done.
		if(controls[(int)ControlsEnum.BUTTON_REPLAY].DisplayButtonStyleText())
		{
			MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			PlayerProfile.profile.playerStatus.raceAgain = true;
			done = true;
		}
		
	}
	/// <summary>
	/// Only clears isActive. It does not change done or any player-status flags.
	/// </summary>
	public void Exit()
	{
		isActive = false;
	}
	
	/// <summary>
	/// Returns true once a button is pressed, or when Awake or Start skipped or suppressed the
	/// screen.
	/// </summary>
	public bool isWorkDone()
	{
		return done;
	}
}
