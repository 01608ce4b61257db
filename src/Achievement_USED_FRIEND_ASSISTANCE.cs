/*
 * Tracks how often friend assistance was used and saves the count seen at the last race. After
 * each race it walks the milestones 100, 150, 200 and on in steps of 50, and it takes the first
 * one passed since that stored count. Only 100 adds the tracker to the player's achievements with
 * localized text. The slider shows the stored count against 100.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class Achievement_USED_FRIEND_ASSISTANCE : AchievementTracker
{
	public int lastFriendAssistanceCount = 0;
	public int currAchievement = 0;
	public int fixedInterval = 50;
	public int [] intervals = {100};
	
	public Achievement_USED_FRIEND_ASSISTANCE ():base(ACHIEVEMENT_TYPES.USED_FRIEND_ASSISTANCE)
	{
	}  
	
	public override void OnRaceCompleted ()
	{
		base.OnRaceCompleted ();
		if (PlayerProfile.profile != null)
		{
			int i = 0;
			int interval = intervals[i];
			currAchievement = 0;
			description = myType.ToString ();
			while (interval <= PlayerProfile.profile.friendAssistanceUsedCount)
			{
				// Example: stored 95 and profile 120 take 100 and award it. Stored 100 and profile
				// 160 skip 100, which is not above the baseline, and keep 150 in currAchievement
				// with no award.
				if (interval > lastFriendAssistanceCount && interval <= PlayerProfile.profile.friendAssistanceUsedCount)
				{
					currAchievement = interval;
					if (currAchievement == 100)
					{
					
						PlayerProfile.profile.playerStatus.achievements.Add (this);
						name = "Racing BFFs";
						description = "Use Friends Assist "+currAchievement+ " times";
						
						TextList.GetString(AppStrings.RACING_BFFs, ref name);  
						TextList.GetString(AppStrings.FRIEND_ASSIST_100, ref description);  				
						
					}
					break;
				}
				i++;
				if (i < intervals.Length)
				{
					interval = intervals[i];
				}
				else
				{
					interval += fixedInterval;
				}
			}
			// Because the baseline is updated every race, each milestone can be found at most
			// once.
			lastFriendAssistanceCount = PlayerProfile.profile.friendAssistanceUsedCount;
		}
	}
	public override bool WriteProfile (ref StringBuilder sb)
	{
		sb.Append (lastFriendAssistanceCount.ToString ()+ '#');
		return true;
	}
		
	public override bool ReadFromProfile (ref string st)
	{
		string [] data = st.Split ('#');
		int i = 0;
		// An empty save string makes Convert.ToInt32 throw.
		if (i < data.Length)
			lastFriendAssistanceCount = Convert.ToInt32 (data [i++]);
		return true;		
	}  
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{		
		for (int i = 0; i < intervals.Length; i++)
		{
			AchievementGUIStruct ags = new AchievementGUIStruct();
			ags.Name = "Racing BFFs";
			ags.description = "Use Friends Assist "+intervals [i].ToString()+ " Times";
			ags.min = 0;
			ags.max = 100;
			if (lastFriendAssistanceCount >= intervals [i])
				ags.val = 100;
			else
				ags.val = ((float)lastFriendAssistanceCount/(float)intervals [i])*100;		
			TextList.GetString(AppStrings.RACING_BFFs, ref ags.Name);  
		    TextList.GetString(AppStrings.FRIEND_ASSIST_100, ref ags.description);  	
			ags.max = intervals [i];
			// The final slider values are the raw count over 100, e.g. 40 of 100.
			ags.val = lastFriendAssistanceCount;
			achList.Add (ags);
		}
	}
}
