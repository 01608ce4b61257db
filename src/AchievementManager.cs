/*
 * Keeps one shared manager, built by the static constructor, that owns the ATs list of achievement
 * trackers. It passes lifecycle calls, race completion, GUI drawing, slider queries and profile
 * saving and loading on to each non-null tracker in list order. Saved profile text is a flat
 * '&'-separated run of pairs, each a type value followed by a payload, and each pair is matched
 * back to its tracker by type. XML input instead picks a tracker by using the parsed type as a
 * list index.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;

public class AchievementManager
{

	private AchievementManager ()
	{
	}
	
	static AchievementManager ()
	{
		// am is set before the trackers below are built, so code their constructors run can
		// already reach AchievementManager.am; this constructor does not keep the new instances.
		if (am == null)
			am = new AchievementManager ();	
		
		new Achievement_CRYSTALS_PICKED ();
		new Achievement_ALL_CRYSTALS ();
		new Achievement_FINISHED_FIRST ();
		new Achievement_USED_FRIEND_ASSISTANCE ();
		new Achievement_BEAT_FRIEND ();
		new Achievement_BEAT_OWN_RECORD ();
		new Achievement_WIN_RACE_EVERY_DAY ();
		new Achievement_FIRST_IN_ROW ();
		
	}
	
	public void ReadFromXML (ref XmlTextReader reader)
	{
		bool done = false;	
		while (reader.Read ())
		{
			switch (reader.NodeType)
			{
			case XmlNodeType.Element:
				// The node is an element.				
				if (reader.Name == "ACHIEVEMENT_TYPE")
				{
					if (reader.HasAttributes)
					{
						// Read the first attribute.
						if (reader.MoveToNextAttribute ())
						{
							ACHIEVEMENT_TYPES type = ACHIEVEMENT_TYPES.NONE;
							if (reader.Name == "NAME")
							{
								try
								{
									// A NAME value that is not an enum member is logged and leaves
									// type at NONE, so the element is skipped.
									type = (ACHIEVEMENT_TYPES) Enum.Parse (typeof(ACHIEVEMENT_TYPES), reader.Value);
								}
								catch (Exception ex)
								{
									Debug.Log (ex.Message);
								}
								if (type != ACHIEVEMENT_TYPES.NONE)
								{
									// The type value doubles as the ATs index, so each tracker
									// must sit at its type's position; an index past the end makes
									// the List indexer throw.
									AchievementTracker at = ATs [(int) type];
									if (at != null)
										at.ReadFromXML (ref reader);
								}
							}
						}
					}
				}			
				break;
			
			case XmlNodeType.EndElement:			
				// Reading stops at the closing ACHIEVEMENTS tag.
				if (reader.Name == "ACHIEVEMENTS")
				{
					done = true;
				}
				break;
			}
			if (done)
				break;
		}
	}
	
	
	public static AchievementManager am;
	PlayerProfileState lastState;
	
	public List <AchievementTracker> ATs = new List <AchievementTracker> ();
		
		
	public void Reset ()
	{	
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
				at.Reset ();
		}
	}
	
	// Use this for initialization
	public void  Awake ()
	{
		// Every tracker is reset before any of them gets Awake.
		Reset ();
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
				at.Awake ();
		}
	}
	
	// Use this for initialization
	public void  Start ()
	{
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
				at.Start ();
		}
	}
	
	public void  CheckStateChange ()
	{
		// lastState is the state seen on the previous call, so the switch runs only when the
		// profile state changes.
		if (lastState != PlayerProfile.profile.profileState)
		{
			lastState = PlayerProfile.profile.profileState;
			switch (PlayerProfile.profile.profileState)
			{
			case PlayerProfileState.GAME_LOADING:
				break;
			
			case PlayerProfileState.GAME_AFTER_LOADING:
				break;
			
			case PlayerProfileState.GAME_IN_PROGRESS:				
				break;
			
			case PlayerProfileState.GAME_ENDED:
				break;
			
			case PlayerProfileState.GAME_OBJECTIVE_COMPLETED:
				break;
			}
		}
	}
	
	public void  OnUpdateState ()
	{
		switch (PlayerProfile.profile.profileState)
		{
		case PlayerProfileState.GAME_LOADING:		
			break; 
			
		case PlayerProfileState.GAME_AFTER_LOADING:		
			break;
			
		case PlayerProfileState.GAME_IN_PROGRESS:
			break;
			
		case PlayerProfileState.GAME_ENDED:
			break;
			
		case PlayerProfileState.GAME_OBJECTIVE_COMPLETED:
			break;
		}
	}

	public void  Update ()
	{
		CheckStateChange ();
		OnUpdateState ();
		
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
				at.Update ();
		}
	}
	
	
	public void  OnGUI ()
	{
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
				at.OnGUI ();
		}
	}
	
	public bool WriteProfile (ref StringBuilder sb)
	{
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
			{
				// Each tracker adds its type value, '&', its own payload and another '&', e.g.
				// 5&1500#& for a payload of 1500#; trackers separate values inside a payload with
				// '#', so the '&' split still finds the pairs.
				sb.Append (((int) at.myType).ToString ()+ '&');
				at.WriteProfile (ref sb);
				sb.Append ('&');
			}
		}
		return true;
	}
	
	public bool ReadFromProfile (ref string st)
	{
		string [] datas = st.Split ('&');
		
		int i = 0;
		while (i < datas.Length)
		{
			bool found = false;
			if (datas [i].Length > 0)
			{
				// Example: 5&1500#& splits into 5, 1500# and an empty tail. The 5 picks the
				// tracker, 1500# goes to it, and the empty tail is skipped. A type with no tracker
				// leaves found false, so its payload is stepped over.
				ACHIEVEMENT_TYPES resType = (ACHIEVEMENT_TYPES) (Convert.ToInt32 (datas [i++]));
				foreach (AchievementTracker at in ATs)
				{
					if ((at != null) && (at.myType == resType))
					{
						at.ReadFromProfile (ref datas [i++]);
						found = true;
						break;
					}
				}
			}
			if (!found)
				i++;
		}		
		return true;
	}
	
	public void OnRaceCompleted ()
	{
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
			{
				at.OnRaceCompleted ();
			}
		}
	}
	
	public void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{
		foreach (AchievementTracker at in ATs)
		{
			if (at != null)
			{
				at.GetSliderValues (ref achList);
			}
		}
	}	 
	
	
}
