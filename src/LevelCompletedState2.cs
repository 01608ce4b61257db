/*
 * Shows the level-completed results panel as one step of the help-screen sequence;
 * HelpScreeManager builds it for LEVEL_COMPLETE, calls Start, draws it through OnGUI and polls
 * isWorkDone. Start resets the layout, reads the race outcome from PlayerProfile, formats the
 * position and times, stores the final points and counts, and picks a button layout based on
 * whether a next level is offered. Update counts the shown gem, time and points values up toward
 * those finals one step at a time. OnGUI draws every control and ends the screen when Menu, Next
 * or Replay is pressed, leaving flags on playerStatus.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelCompletedState2 : HelpScreenBase, IGUI_State
{
	/// <summary>
	/// Indexes into controls. CONTROLS_COUNT sizes the array and bounds the loops; keyboard focus
	/// order is set separately in Start.
	/// </summary>
	enum ControlsEnum
	{
		BACKGROUND = 0,
		LABLE_TRACK_COMPLETED,
		STAR_1,
		STAR_2,
		STAR_3,
		LABLE_POSITION,
		LABLE_YOUR_TIME,
		LABLE_POSITION_VAL,
		LABLE_YOUR_TIME_VAL,
		LABLE_BEST_TIME,
		LABLE_BEST_TIME_VAL,
		IMAGE_GEM,
		LABLE_GEM_COUNT,
		LABLE_GEM_POINTS,
		IMAGE_TIME,
		LABLE_TIME_VAL,
		LABLE_TIME_POINTS,
		LABLE_TOTAL_POINTS,
		LABLE_TOTAL_POINTS_VAL,
		BUTTON_MENU,
		BUTTON_REPLAY,
		BUTTON_NEXT_TRACK,
		BACKGROUND_OVERLAY,
		CONTROLS_COUNT
	};
	
	public GUISkin gSkin;
	
	public ControlBase testBackGround = new ControlBase();
	
	private string racePosStr = "1st";
	private string raceFinishTime = "02 mins 15 sec";
	
	public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];
	private bool done =false;
	
	/// <summary>
	/// False when the player finished third or worse, or when the track is TRACK_3. In that case
	/// the Next button is neither drawn nor clickable, and focus starts on Menu.
	/// </summary>
	private bool nextTrackButton = true;
	
	/// <summary>
	/// Values currently shown during the count-up. Reset sets them to 0, and Update raises them
	/// toward the matching Final fields.
	/// </summary>
	private int racePosStartPoints;
	private int gemsStartCount;
	private int gemsStartPoints;
	private int timeStartVal;
	private int timeStartPoints;
	private int totalStartPoints;
	
	/// <summary>
	/// Targets read from playerStatus in Start. Update stops each shown value at these.
	/// </summary>
	private int racePosFinalPoints;
	private int gemsFinalCount;
	private int gemsFinalPoints;
	private int timeFinalVal;
	private int timeFinalPoints;
	private int totalFinalPoints;

	/// <summary>
	/// Time of the last points step. With pointsUpdateDelay left at 0, a step happens on every
	/// Update where Time.time has moved past this value.
	/// </summary>
	private float pointsUpdateTime;
	public float pointsUpdateDelay;
	
	/// <summary>
	/// Time of the last gem-count and time-bonus step. At the default 0.03 s delay, these counters
	/// rise by at most one per Update and by at most about 33 per second.
	/// </summary>
	private float gemsUpdateTime;
	public float gemsCountUpdateDelay = 0.03f;
	
	/// <summary>
	/// Looks up the skin only while gSkin is null, trying the main menu first and
	/// ApplicationManager second, then binds custom styles to controls by name. Later calls skip
	/// the style pass and only repeat OnReset on each control with its enum name. Star styles
	/// follow the medal count: with 2 medals, STAR_1 and STAR_2 get Img_Star_02 and STAR_3 gets
	/// Img_Star_01_BG. Because medals &gt; k-1 and medals &lt; k cannot both hold, each star gets
	/// exactly one of the two styles whatever order the skin lists them in.
	/// </summary>
	void Initialize()
	{
		if(gSkin == null)
		{
			if(MainMenuGUI_02.mainMenu!=null)
			{
				gSkin = MainMenuGUI_02.mainMenu.gMainSkinFeb;
			}
			else if (ApplicationManager.appMng != null)
			{
				gSkin = ApplicationManager.appMng.gMainSkinFeb;
			}
			if(gSkin != null)
			{
				foreach(GUIStyle style in gSkin.customStyles)
				{
					if(style.name == "testBG")
						testBackGround.style = style;
					if(style.name == "UI_BG")
						controls[(int)ControlsEnum.BACKGROUND].style = style;

					if(style.name == "RaceResult_Overlay")
						controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style = style;
	
					if(style.name == "titleFont")
						controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].style = style;
					if(style.name == "Img_Star_02")
					{
						if(PlayerProfile.profile!=null && PlayerProfile.profile.playerStatus.medals>0)
							controls[(int)ControlsEnum.STAR_1].style = style;
						if(PlayerProfile.profile!=null && PlayerProfile.profile.playerStatus.medals>1)
							controls[(int)ControlsEnum.STAR_2].style = style;
						if(PlayerProfile.profile!=null && PlayerProfile.profile.playerStatus.medals>2)
							controls[(int)ControlsEnum.STAR_3].style = style;
					}
					if(style.name == "Img_Star_01_BG")
					{
						if(PlayerProfile.profile!=null && PlayerProfile.profile.playerStatus.medals<1)
							controls[(int)ControlsEnum.STAR_1].style = style;
						if(PlayerProfile.profile!=null && PlayerProfile.profile.playerStatus.medals<2)
							controls[(int)ControlsEnum.STAR_2].style = style;
						if(PlayerProfile.profile!=null && PlayerProfile.profile.playerStatus.medals<3)
							controls[(int)ControlsEnum.STAR_3].style = style;
					}
					// One style name can serve several controls, so each name is tested in its own
					// if statement rather than in an else chain.
					if(style.name == "Font_Times")
						controls[(int)ControlsEnum.LABLE_YOUR_TIME].style = style;
					if(style.name == "Font_Times")
						controls[(int)ControlsEnum.LABLE_BEST_TIME].style = style;
					if(style.name == "Font_Points")
						controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].style = style;
					if(style.name == "Font_RacePosition")
						controls[(int)ControlsEnum.LABLE_POSITION_VAL].style = style;
					if(style.name == "Font_Time_Values")
						controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].style = style;
					if(style.name == "Font_Time_Values")
						controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].style = style;
					if(style.name == "Font_GemCount")
						controls[(int)ControlsEnum.LABLE_GEM_COUNT].style = style;
					if(style.name == "Font_GemCount")
						controls[(int)ControlsEnum.LABLE_TIME_VAL].style = style;
					if(style.name == "Button_Menu")
					{
						controls[(int)ControlsEnum.BUTTON_MENU].style = style;
					}
					if(style.name == "Button_NextTrack")
					{
						controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].style = style;
					}
					if(style.name == "Button_Replay")
					{
						controls[(int)ControlsEnum.BUTTON_REPLAY].style = style;
					}
					if(style.name == "Font_Points_Val")
					{
						controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VAL].style = style;
					}
					if(style.name == "Img_Gem")
					{
						controls[(int)ControlsEnum.IMAGE_GEM].style = style;
					}
					if(style.name == "Img_Clock")
					{
						controls[(int)ControlsEnum.IMAGE_TIME].style = style;
					}
				}	
			}
		}
		
		// Runs on every call, each OnGUI included, and relies on Reset having filled every slot.
		for(int i=0;i<(int)ControlsEnum.CONTROLS_COUNT;++i)
		{
			ControlsEnum type = (ControlsEnum)i;
			controls[i].OnReset(type.ToString());
		}
	}
	/// <summary>
	/// Fills empty slots, sets each control's rect ratio and default text, and zeroes the count-up
	/// values. Start calls it again on each showing, so changes from an earlier showing do not
	/// carry over, such as the button x positions that Start moves.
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

		controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].rectRatio.height = 17.7f;
		controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].text  ="LEVEL COMPLETED";
		
		controls[(int)ControlsEnum.STAR_1].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.STAR_1].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.STAR_1].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.STAR_1].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.STAR_2].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.STAR_2].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.STAR_2].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.STAR_2].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.STAR_3].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.STAR_3].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.STAR_3].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.STAR_3].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.LABLE_POSITION].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_POSITION].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_POSITION].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_POSITION].rectRatio.height = 17.7f;
		// The text field is passed by ref, so TextList.GetString can write the looked-up string
		// straight into the control.
		TextList.GetString(AppStrings.POSITION,ref controls[(int)ControlsEnum.LABLE_POSITION].text);

		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME].rectRatio.height = 17.7f;
		TextList.GetString(AppStrings.YOUR_TIME,ref controls[(int)ControlsEnum.LABLE_YOUR_TIME].text);
		
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME].rectRatio.height = 17.7f;
		TextList.GetString(AppStrings.BEST_TIME,ref controls[(int)ControlsEnum.LABLE_BEST_TIME].text);
		
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].rectRatio.height = 17.7f;
		TextList.GetString(AppStrings.TOTAL_POINTS,ref controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].text);
		
		controls[(int)ControlsEnum.LABLE_POSITION_VAL].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_POSITION_VAL].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_POSITION_VAL].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_POSITION_VAL].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.height = 17.7f;

		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.x = 48.9f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.y = 17.35f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.width = 48.6f;
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].rectRatio.height = 17.7f;
		
		controls[(int)ControlsEnum.LABLE_GEM_COUNT].rectRatio.x = 38f;
		controls[(int)ControlsEnum.LABLE_GEM_COUNT].rectRatio.y = 27.28f;
		controls[(int)ControlsEnum.LABLE_GEM_COUNT].rectRatio.width = 15f;
		controls[(int)ControlsEnum.LABLE_GEM_COUNT].rectRatio.height = 5f;
		
		controls[(int)ControlsEnum.LABLE_TIME_VAL].rectRatio.x = 60f;
		controls[(int)ControlsEnum.LABLE_TIME_VAL].rectRatio.y = 15;
		controls[(int)ControlsEnum.LABLE_TIME_VAL].rectRatio.width = 30f;
		controls[(int)ControlsEnum.LABLE_TIME_VAL].rectRatio.height = 5f;
		
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.x = 15.83f;
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.y = 64.43f;
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.width = 20;
		controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.height = 9;
		controls[(int)ControlsEnum.BUTTON_MENU].text = "Menu";
		TextList.GetString(AppStrings.MENU,ref controls[(int)ControlsEnum.BUTTON_MENU].text);

		controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].rectRatio.x = 80.2f;
		controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].rectRatio.y = 65.63f;
		controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].rectRatio.width = 14.96f;
		controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].rectRatio.height = 18.16f;
		controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].text  = "Play Next Level";
		TextList.GetString(AppStrings.NEXT_TRACK,ref controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].text);
		
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.x = 15.9f;
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.y = 74.5f;
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.width = 20;
		controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.height = 9;
		controls[(int)ControlsEnum.BUTTON_REPLAY].text = "Replay";
		TextList.GetString(AppStrings.REPLAY,ref controls[(int)ControlsEnum.BUTTON_REPLAY].text);
		
		// Zeroing these on each Reset makes the counters replay from zero whenever the screen is
		// shown again.
		racePosStartPoints = 0;
		gemsStartCount = 0;
		gemsStartPoints =0;
		timeStartVal = 0;
		timeStartPoints = 0;
		totalStartPoints = 0;
		
		
	}
	
	void Awake() 
	{
		Reset();
		Initialize();
	}
	
	/// <summary>
	/// Called by HelpScreeManager and needs PlayerProfile.profile to be set, since it is read
	/// before any null test. If playerStatus already has exitRace or raceAgain set, the screen
	/// marks itself done at once. HelpScreeManager then moves past it in the same OnGUI call
	/// without drawing it.
	/// </summary>
	public void Start () 
	{
		done =false;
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
		// Clearing gSkin makes the next Initialize fetch the skin and bind styles again, so the
		// stars reflect this race's medal count.
		gSkin = null;
		for(int i=0;i<(int)ControlsEnum.CONTROLS_COUNT;++i)
		{
			controls[i].enable = true;
		}
		
		ReadFromXML(ref controls);
	
		if(PlayerProfile.profile != null)
		{
			PlayerStatus player = PlayerProfile.profile.playerStatus;
			
			controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].text = "LEVEL "+ PlayerProfile.profile.currTrack.displayName+" COMPLETED";
			// Finish places outside 1 to 5 match no case and keep FIFTH.
			AppStrings pos = AppStrings.FIFTH ;
			switch(player.finishedAt)
			{
			case 1:
				pos  = AppStrings.FIRST;
				break;
			case 2:
				pos  = AppStrings.SECOND;
				break;
			case 3:
				pos  = AppStrings.THIRD;
				break;
			case 4:
				pos  = AppStrings.FOURTH;
				break;
			case 5:
				pos  = AppStrings.FIFTH;
				break;
			}
			 
			TextList.GetString(pos,ref controls[(int)ControlsEnum.LABLE_POSITION_VAL].text);
			
			int minutes = 0 ;
			int second = 0 ;
			// Durations outside the range 0 to MAX_GAME_TIME show as 00min 00s. For 135.7 s,
			// minutes is 2 and seconds is (int)15.7 = 15, giving "02min 15s".
			if(player.gameDuration>0 && player.gameDuration<ApplicationManager.MAX_GAME_TIME)
			{
				minutes = (int)(player.gameDuration/60);
				second = (int)(player.gameDuration%60);
			}
			string time = minutes.ToString("00")+"min "+second.ToString("00")+"s";
			controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].text = raceFinishTime = time;
			
			// The track's best time is used only when it exists and is in range. Otherwise the
			// best-time row repeats this race's time, so the two rows match.
			if(PlayerProfile.profile.currTrack != null && PlayerProfile.profile.currTrack.GetBestTime() > 0 
					&& PlayerProfile.profile.currTrack.GetBestTime()<ApplicationManager.MAX_GAME_TIME)
			{
				float bestTime = PlayerProfile.profile.currTrack.GetBestTime();
				// Whole minutes and seconds are truncated through int before being stored as
				// float, so ToString("00") prints them without decimals. For example, 75.9 s gives
				// "01min 15s".
				float bestMinutes = (int)(bestTime/60);
				float bestSeconds = (int)(bestTime%60);
				
				string bestTimeStr = bestMinutes.ToString("00")+"min "+bestSeconds.ToString("00")+"s";
				controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].text = bestTimeStr;
			}
			else
			{
				controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].text = time;
			}
			
			// Targets for the count-up. The start fields are still at the 0 that Reset left, so
			// Update climbs from 0 to these values.
			racePosFinalPoints 	= PlayerProfile.profile.playerStatus.race_Pos_points;
			gemsFinalCount		= PlayerProfile.profile.playerStatus.crystalPicked;
			gemsFinalPoints		= PlayerProfile.profile.playerStatus.gem_collected_points;
			timeFinalVal		= PlayerProfile.profile.playerStatus.time_bonus_secs;
			timeFinalPoints 	= PlayerProfile.profile.playerStatus.time_bonus_points;
			totalFinalPoints 	= PlayerProfile.profile.playerStatus.total_points;
			
			nextTrackButton = true;
			if(PlayerProfile.profile != null)
			{
				if(PlayerProfile.profile.playerStatus.finishedAt>2 || PlayerProfile.profile.currTrack.track == TRACK.TRACK_3)
				{
					nextTrackButton = false;
				}
			}
			
			// Button x positions depend on whether Next is shown. With Next: Menu 41, Replay 50,
			// Next 59. Without it: Menu 41, Replay 59, and Next's x moves to 50.33 although Next
			// is not drawn.
			if(nextTrackButton)
			{
				controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.x = 41;
				controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.x = 50;
				controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].rectRatio.x = 59;
			}
			else
			{
				controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].rectRatio.x = 50.33f;
				controls[(int)ControlsEnum.BUTTON_MENU].rectRatio.x = 41;
				controls[(int)ControlsEnum.BUTTON_REPLAY].rectRatio.x = 59;
			}
		}
		
		
		
		// Focus order runs Next, Menu, Replay, and focus starts on Next, or on Menu when Next is hidden.
		int focus = 0;
		controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].focusIndex = focus++;
		controls[(int)ControlsEnum.BUTTON_MENU].focusIndex = focus++;
		controls[(int)ControlsEnum.BUTTON_REPLAY].focusIndex = focus++;
		// maxIndex becomes 3, one past the highest focus index given out.
		maxIndex = focus;
		currIndex = controls[(int)(nextTrackButton ? ControlsEnum.BUTTON_NEXT_TRACK : ControlsEnum.BUTTON_MENU)].focusIndex;
		
		// Runs after gSkin was cleared, so the full style pass, stars included, runs again here.
		Initialize();
		// Runs after the level-name title set above and writes into the same text field.
		TextList.GetString(AppStrings.RACE_COMPLETED,ref controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].text);
		// One Update before the first draw gives the count-up labels their text.
		Update();
	}
	
	/// <summary>
	/// Advances the on-screen counters. The gem, time-bonus and total points counters step by diff
	/// each time pointsUpdateDelay has passed, and snap to the final once a step would reach or
	/// pass it; for a final of 20, the label reads 7, 14 and then 20, since 14 + 7 = 21 is not
	/// below 20. Time-bonus seconds and gem count rise by one per gemsCountUpdateDelay. A final
	/// below the shown value makes the counter jump straight to the final.
	/// </summary>
	public override void Update()
	{
		ControlBase.UpdateSelectedControl();
		int diff = 7;
       
		
		if(pointsUpdateTime + pointsUpdateDelay < Time.time)
		{
			if( gemsStartPoints+diff<gemsFinalPoints)
			{
				gemsStartPoints+=diff;
			}else
			{
				gemsStartPoints = gemsFinalPoints;
			}
			controls[(int)ControlsEnum.LABLE_GEM_POINTS].text  = "+ "+ gemsStartPoints;
			
			if(timeStartPoints+diff<timeFinalPoints)
			{
				timeStartPoints+=diff;
			}else
			{
				timeStartPoints = timeFinalPoints;
			}
			controls[(int)ControlsEnum.LABLE_TIME_POINTS].text  = "+ "+ timeStartPoints;
			
			if(totalStartPoints+diff<totalFinalPoints)
			{
				totalStartPoints+=diff;
			}else
			{
				totalStartPoints = totalFinalPoints;
			}
			controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VAL].text  = totalStartPoints.ToString();
			
			
			// The time is stamped once, after all three steps, so the three points counters move
			// together.
			pointsUpdateTime = Time.time;
			
		}
		
		if(	gemsUpdateTime + gemsCountUpdateDelay < Time.time)
		{
			if(timeStartVal<timeFinalVal)
			{
				timeStartVal++;
			}else
			{
				timeStartVal = timeFinalVal;
			}
			// Values below 10 get a leading zero, for example 5 shows as "05s", and the gem count
			// below as "05".
			if(timeStartVal<10)
			{
				controls[(int)ControlsEnum.LABLE_TIME_VAL].text = "0"+timeStartVal.ToString()+"s";
			}
			else
			{
				controls[(int)ControlsEnum.LABLE_TIME_VAL].text = timeStartVal.ToString()+"s";
			}
			
			
			gemsUpdateTime = Time.time;
		
			if(gemsStartCount<gemsFinalCount)
			{
				gemsStartCount++;
			}else
			{
				gemsStartCount = gemsFinalCount;
			}
			if(gemsStartCount<10)
			{
				controls[(int)ControlsEnum.LABLE_GEM_COUNT].text = "0"+ gemsStartCount.ToString();
			}
			else
			{
				controls[(int)ControlsEnum.LABLE_GEM_COUNT].text = gemsStartCount.ToString();
			}
			gemsUpdateTime = Time.time;
		
		}
		
		// The base update runs last, after all label texts for this frame are set.
		base.Update();
	}
	
	/// <summary>
	/// Returns at once once done is set, so the panel stops drawing as soon as a button ends it.
	/// </summary>
	public void OnGUI()
	{
		if(done)
		{
			return;
		}
		// After the first call this only repeats each control's OnReset, since gSkin is already
		// set.
		Initialize();

		testBackGround.SetRatio(string.Empty, 50, 50, 100,100);
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect,string.Empty,controls[(int)ControlsEnum.BACKGROUND].style);
		GUI.Box(controls[(int)ControlsEnum.BACKGROUND_OVERLAY].rect,string.Empty,controls[(int)ControlsEnum.BACKGROUND_OVERLAY].style);
		
		GUI.Box(controls[(int)ControlsEnum.STAR_1].rect,string.Empty,controls[(int)ControlsEnum.STAR_1].style);
		GUI.Box(controls[(int)ControlsEnum.STAR_2].rect,string.Empty,controls[(int)ControlsEnum.STAR_2].style);
		GUI.Box(controls[(int)ControlsEnum.STAR_3].rect,string.Empty,controls[(int)ControlsEnum.STAR_3].style);
		GUI.Label(controls[(int)ControlsEnum.LABLE_YOUR_TIME].rect,controls[(int)ControlsEnum.LABLE_YOUR_TIME].text,controls[(int)ControlsEnum.LABLE_YOUR_TIME].style);
		GUI.Label(controls[(int)ControlsEnum.LABLE_BEST_TIME].rect,controls[(int)ControlsEnum.LABLE_BEST_TIME].text,controls[(int)ControlsEnum.LABLE_BEST_TIME].style);

		controls[(int)ControlsEnum.LABLE_POSITION_VAL].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_YOUR_TIME_VAL].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_BEST_TIME_VAL].DisplayLableStyle();

		controls[(int)ControlsEnum.LABLE_GEM_COUNT].DisplayLableStyle();
		
		controls[(int)ControlsEnum.LABLE_TIME_VAL].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS_VAL].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_TRACK_COMPLETED].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_POSITION].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_GEM_POINTS].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_TIME_POINTS].DisplayLableStyle();
		controls[(int)ControlsEnum.LABLE_TOTAL_POINTS].DisplayLableStyle();
		
		GUI.Box(controls[(int)ControlsEnum.IMAGE_GEM].rect,string.Empty,controls[(int)ControlsEnum.IMAGE_GEM].style);
		GUI.Box(controls[(int)ControlsEnum.IMAGE_TIME].rect,string.Empty,controls[(int)ControlsEnum.IMAGE_TIME].style);

		// Menu only ends the screen. Unlike Next and Replay, it leaves no flag on playerStatus.
		if(controls[(int)ControlsEnum.BUTTON_MENU].DisplayButtonStyle())
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			done = true;
		}
		// The && skips drawing the Next button entirely when nextTrackButton is false, so it
		// cannot be clicked then.
		if(nextTrackButton && controls[(int)ControlsEnum.BUTTON_NEXT_TRACK].DisplayButtonStyle())
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			PlayerProfile.profile.playerStatus.playNextLeve = true;
			done = true;
		}
		if(controls[(int)ControlsEnum.BUTTON_REPLAY].DisplayButtonStyle())
		{
			if(MainMenuGUI_02.mainMenu != null)
				MainMenuGUI_02.mainMenu.PlayButtonClick(MainMenuGUI_02.ButtonSoundType.ButtonSound_Click);
			// raceAgain stays set on playerStatus; while it is set, a later Start of this screen
			// ends at once.
			PlayerProfile.profile.playerStatus.raceAgain = true;
			done =true ;
		}

	}
	/// <summary>
	/// Only clears the inherited isActive flag. done and the counters are reset by the next Start
	/// and Reset.
	/// </summary>
	public void Exit()
	{
		isActive = false;
	}
	/// <summary>
	/// HelpScreeManager.OnGUI polls this after each draw to decide when to move to the next help
	/// screen.
	/// </summary>
	public bool isWorkDone()
	{
		return done;
	}
}
