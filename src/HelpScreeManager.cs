/*
 * Keeps one shared sequence of help screens in step with the player's profile state. OnGUI watches
 * PlayerProfile.profile.profileState. On a change, it looks up the current race's list of
 * INFO_SCREEN_TYPES for that state, exits the old screen and builds the first screen through
 * CreateHelpInstance. Each later call draws the active screen. Once that screen's isWorkDone turns
 * true, OnGUI exits it and moves to the next entry, setting helpProcessDone after the last one.
 * ShowLoadingScreen drives a separate ControlsUseState that is flagged as a loading screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpScreeManager
{
	/// <summary>
	/// Single shared instance, created by the static constructor.
	/// </summary>
	public static HelpScreeManager tut = null;

	public PlayerProfileState		currState;
	private IGUI_State 				currObject;
		
	private int						helpIndex;
	private INFO_SCREEN_TYPES[]		infoScn;
	public bool						helpProcessDone = false;

	private ControlsUseState		loadingObj;
	/// <summary>
	/// Message table indexed by help step. The constructor pads it to 17 entries so indices 0 to 16
	/// are valid; entries 0 and 12 to 16 stay empty.
	/// </summary>
	public List<string>	helpMsq = new List<string>();

	private HelpScreeManager()
	{
		while(helpMsq.Count<17)
		{
			helpMsq.Add(string.Empty);
		}
		helpMsq[1] = "Race against Other dinos! \n Hit the button RACE";
		helpMsq[2] = "Your Dino will run automatically \n steer left and right to turn";
		helpMsq[3] = "You can jump over obstacles....";
		helpMsq[4] = "Or pass under low obstacles....";
		helpMsq[5] = "Finish 3rd for moving into next race ";
		helpMsq[6] = "Invite friends, you'll earn 50 crystals!";
		helpMsq[7] = "Pickup 30 crystals for moving into next race";
		helpMsq[8] = "Finish 2nd for moving into next race";
		helpMsq[9] = "Pickup 40 crystals for moving into next race";
		helpMsq[10] = "Finish 1st for moving into next race";
		helpMsq[11] = "Beat your onw record to complete this track and earn the charge crystal! ";
		helpMsq[12] = string.Empty;
		helpMsq[13] = string.Empty;
		helpMsq[14] = string.Empty;
		helpMsq[15] = string.Empty;
		helpMsq[16] = string.Empty;
	}
	
	/// <summary>
	/// The runtime runs a static constructor once, before the first access to a static member, so
	/// tut is set before anyone reads it.
	/// </summary>
	static HelpScreeManager()
	{
		if(tut==null)
		{
			tut = new HelpScreeManager();
		}
	}	
	/// <summary>
	/// Sets currObject for infoScn[helpIndex]. It relies on OnGUI having set infoScn and kept
	/// helpIndex inside it. When ApplicationManager exists and updateHelpScreens is on, the screen
	/// object prepared there is reused; otherwise a new screen is built on each call. A type with
	/// no case here leaves currObject unchanged.
	/// </summary>
	public void CreateHelpInstance()
	{
		if(infoScn.Length>0)
		{
			switch(infoScn[helpIndex])
			{
			case INFO_SCREEN_TYPES.REGISTRATION_ON_LAUNCH:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.regOnLaunch;
				}
				else
				{
					currObject = new RegistrationOnLaunchState();	
				}
				break;
			case INFO_SCREEN_TYPES.GAME_OBJECTIVE_1:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.gmObj1;
				}
				else
				{
					currObject = new GAME_OBJECTIVE_1();	
				}
				break;
			case INFO_SCREEN_TYPES.GAME_OBJECTIVE_2:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.gmObj2;
				}
				else
				{
					currObject = new GAME_OBJECTIVE_2();	
				}
				break;
			case INFO_SCREEN_TYPES.GAME_OBJECTIVE_3:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.gmObj3;
				}
				else
				{
					currObject = new GAME_OBJECTIVE_3();	
				}
				break;
			case INFO_SCREEN_TYPES.CONTROLS_USE:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.contUse;
				}
				else
				{
					currObject = new ControlsUseState();	
				}
				break;
			case INFO_SCREEN_TYPES.REGISTRATION_AFTER_RACE:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.regHelp;
				}
				else
				{
					currObject = new RegistrationHelpState();	
				}
				break;
			case INFO_SCREEN_TYPES.GAME_STATUS:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.raceResult;
				}
				else
				{
					currObject = new RaceResultState();	
				}
				break;
			case INFO_SCREEN_TYPES.ACHIEVEMENTS:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.achieCmpl;
				}
				else
				{
					currObject = new AchievementCompleted();	
				}
				break;
			case INFO_SCREEN_TYPES.GAME_OBJECTIVE_COMPLETED:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.gmObjCmpl;
				}
				else
				{
					currObject = new GameObjectiveCompleted();	
				}
				
				break;
			case INFO_SCREEN_TYPES.RACE_AGAIN:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.raceAgain;
				}
				else
				{
					currObject = new RaceAgain();	
				}
				
				break;
			case INFO_SCREEN_TYPES.LEVEL_COMPLETE:
				if(ApplicationManager.appMng != null && ApplicationManager.appMng.updateHelpScreens)
				{
					currObject = ApplicationManager.appMng.lvlCmpl3;
				}
				else
				{
					currObject = new LevelCompletedState2();	
				}
				break;
			}//switch ends
		}//if ends
	}

	public void OnGUI()
	{
		// Nothing runs, the screen sequence included, until the profile has a current race.
		RaceProgress currTrack = PlayerProfile.profile.currRace;
 
		if(currTrack==null)
		{
			return;
		}	
		// A change of profile state restarts the sequence. A state with no entry in infoScreens
		// gets an empty list, so helpProcessDone is set at once.
		if(currState != PlayerProfile.profile.profileState )
		{
			currState = PlayerProfile.profile.profileState;
			infoScn 	= new INFO_SCREEN_TYPES[0];
			if(currTrack.infoScreens.ContainsKey(currState))
			{
				infoScn 	= currTrack.infoScreens[currState];
			}
			
			helpIndex	= 0;
			helpProcessDone = false;
			
			// The previous screen is exited before the new list takes over, so it does not stay
			// active across states.
			if(currObject!=null)
			{
				currObject.Exit();
				currObject = null;
			}
			
			if(infoScn.Length>helpIndex)
			{	
				CreateHelpInstance();
				if(currObject!=null)
				{
					currObject.Start();
					currObject.SetActive(true);
				}
			}
			else
			{
				helpProcessDone = true;
			}
		}
		
		if(currObject != null)
		{
			currObject.OnGUI();
			// Advances the sequence. With three screens, finishing the third makes helpIndex 3,
			// which is not below Length, so the sequence ends and currObject is cleared.
			if(currObject.isWorkDone())
			{
				helpIndex++;
				if(infoScn.Length>helpIndex)
				{	
					currObject.Exit();
					CreateHelpInstance();
					if(currObject!=null)
					{
						currObject.Start();
						currObject.SetActive(true);
					}
				}
				else
				{
					helpProcessDone = true;
					currObject.Exit();
					currObject = null;
				}
			}
		}
		
	}
	
	/// <summary>
	/// The first call only creates, starts, activates and updates the loading screen. Drawing
	/// begins on the next call, and the same object is reused after that.
	/// </summary>
	public void ShowLoadingScreen()
	{
		if(loadingObj == null)
		{
			loadingObj = new ControlsUseState();
			loadingObj.isLoadingScreen = true;
			loadingObj.Start();
			loadingObj.SetActive(true);
			loadingObj.Update();
		}
		else
		{
			loadingObj.OnGUI();
		}
	}
}
