/*
 * Tracks first-place finishes and saves the count seen at the last race. After each race it walks
 * the milestones 20 and 50, then 75, 100 and on in steps of 25. It adds itself to the player's
 * achievements for the first milestone passed since that stored count, and only 20 and 50 get
 * named text. The slider lists 20 and 50, each with the stored count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


public class Achievement_FINISHED_FIRST : AchievementTracker
{
	public int lastFinishedFirstCount = 0;
	public int currAchievement = 0;
	public int fixedInterval = 25;
	public int [] intervals = {20, 50};
	
	public Achievement_FINISHED_FIRST ():base(ACHIEVEMENT_TYPES.FINISHED_FIRST)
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
			while (interval <= PlayerProfile.profile.finishedFirstCount)
			{
				// Example: stored 19 and profile 21 takes 20. Stored 49 and profile 80 takes 50
				// and leaves 75 behind, because the new baseline of 80 is already past it.
				if (interval > lastFinishedFirstCount && interval <= PlayerProfile.profile.finishedFirstCount)
				{
					currAchievement = interval;
					// The add comes before the name check, so milestones such as 75 are added too,
					// with the type name as description.
					PlayerProfile.profile.playerStatus.achievements.Add (this);
					if (currAchievement == 20)
					{						
						name = "Dino Rider";
						description = "Finished 1st, "+currAchievement+ " times";
						
						TextList.GetString(AppStrings.DINO_RIDER, ref name);  
						TextList.GetString(AppStrings.FIRST_20_TIMES, ref description);  
					}
					else if (currAchievement == 50)
					{						
						name = "Dino Jockey";
						description = "Finished 1st, "+currAchievement+ " times";
						
						TextList.GetString(AppStrings.DINO_JOCKEY, ref name);  
						TextList.GetString(AppStrings.FIRST_50_TIMES, ref description);  
					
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
			lastFinishedFirstCount = PlayerProfile.profile.finishedFirstCount;
		}
	}
	public override bool WriteProfile (ref StringBuilder sb)
	{
		sb.Append (lastFinishedFirstCount.ToString ()+ '#');
		return true;
	}
		
	/// <summary>
	/// An empty save string makes Convert.ToInt32 throw; otherwise the first '#' piece is the
	/// count.
	/// </summary>
	public override bool ReadFromProfile (ref string st)
	{
		string [] data = st.Split ('#');
		int i = 0;
		if (i < data.Length)
			lastFinishedFirstCount = Convert.ToInt32 (data [i++]);
		return true;		
	}  
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{		
		for (int i = 0; i < intervals.Length; i++)
		{
			AchievementGUIStruct ags = new AchievementGUIStruct();
			if (intervals [i] == 20)
			{						
				ags.Name = "Dino Rider";
				ags.description = "Finished 1st "+intervals [i].ToString()+ " times";
				
				TextList.GetString(AppStrings.DINO_RIDER, ref ags.Name);  
				TextList.GetString(AppStrings.FIRST_20_TIMES, ref ags.description);  
			}
			else if (intervals [i] == 50)
			{						
				ags.Name = "Dino Jockey";
				ags.description = "Finished 1st "+intervals [i].ToString()+ " times";
				
				TextList.GetString(AppStrings.DINO_JOCKEY, ref ags.Name);  
				TextList.GetString(AppStrings.FIRST_50_TIMES, ref ags.description);  
		
			}
			ags.min = 0;
			ags.max = 100;
			
			if (lastFinishedFirstCount >= intervals [i])
				ags.val = 100;
			else
				ags.val = ((float)lastFinishedFirstCount/(float)intervals [i])*100;
			// The slider shows the raw count over the milestone, e.g. 30 of 20 and 30 of 50.
			ags.val = lastFinishedFirstCount;
			ags.max = intervals [i];
			achList.Add (ags);
		}
	}
}
