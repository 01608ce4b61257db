/*
 * Tracks how many times the player has beaten their own record and saves the count seen at the
 * last race. After each race it walks the milestones 20, 45, 70 and on in steps of 25, and it
 * takes the first one passed since that stored count. Only 20 adds the tracker to the player's
 * achievements. The slider shows the stored count against 20.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


public class Achievement_BEAT_OWN_RECORD : AchievementTracker
{
	public int lastBeatOwnRecordCount = 0;
	public int currAchievement = 0;
	public int fixedInterval = 25;
	public int [] intervals = {20};
	
	public Achievement_BEAT_OWN_RECORD ():base(ACHIEVEMENT_TYPES.BEAT_OWN_RECORD)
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
			while (interval <= PlayerProfile.profile.beatOwnRecordCount)
			{
				// Example: stored 18 and profile 21 puts 20 in the range above 18 up to 21, so 20
				// is awarded. Stored 20 and profile 46 skips 20 and takes 45, which is only kept
				// in currAchievement.
				if (interval > lastBeatOwnRecordCount && interval <= PlayerProfile.profile.beatOwnRecordCount)
				{
					currAchievement = interval;
					if (interval == 20)
					{
						PlayerProfile.profile.playerStatus.achievements.Add (this);
						
						name = "Never Satisfied";
						description = "Beaten your own Record  "+currAchievement+ " times";
						
						TextList.GetString(AppStrings.NEVER_SATISFIED, ref name);  
						TextList.GetString(AppStrings.BEAT_OWN_RECORD_20, ref description);  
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
			// The baseline moves on every race, even without a milestone, so a milestone passed
			// once is not found again.
			lastBeatOwnRecordCount = PlayerProfile.profile.beatOwnRecordCount;
		}
	}
	public override bool WriteProfile (ref StringBuilder sb)
	{
		sb.Append (lastBeatOwnRecordCount.ToString ()+ '#');
		return true;
	}
		
	public override bool ReadFromProfile (ref string st)
	{
		string [] data = st.Split ('#');
		int i = 0;
		// Split always yields at least one piece, so the first is read; an empty save string makes
		// Convert.ToInt32 throw.
		if (i < data.Length)
			lastBeatOwnRecordCount = Convert.ToInt32 (data [i++]);
		return true;		
	}  	
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{	
		for (int i = 0; i < intervals.Length; i++)
		{
			AchievementGUIStruct ags = new AchievementGUIStruct();
			ags.Name = "Never Satisfied";
			ags.description = "Beat your own Record "+intervals [i].ToString()+ " Times";
			ags.min = 0;
			ags.max = 100;
			if (lastBeatOwnRecordCount >= intervals [i])
				ags.val = 100;
			else
				ags.val = ((float)lastBeatOwnRecordCount/(float)intervals [i])*100;		
				
			TextList.GetString(AppStrings.NEVER_SATISFIED, ref ags.Name);  
		    TextList.GetString(AppStrings.BEAT_OWN_RECORD_20, ref ags.description);  
			// The slider ends as the raw count over the milestone, e.g. 12 of 20.
			ags.max = intervals [i];
			ags.val = lastBeatOwnRecordCount;
			achList.Add (ags);
		}
	}
}
