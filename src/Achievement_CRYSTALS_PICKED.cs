/*
 * Tracks the total number of gems collected and saves the total seen at the last race as one
 * '#'-ended number. After each race it walks the milestones 1000, 3000 and 10000, then 15000,
 * 20000 and on in steps of 5000. It adds itself to the player's achievements for the first
 * milestone passed since that stored total. Only the three listed milestones get localized names.
 * GetSliderValues reports one entry per listed milestone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


public class Achievement_CRYSTALS_PICKED : AchievementTracker
{
	public int lastTotalCrystals = 0;
	public int currAchievement = 0;
	public int fixedInterval = 5000;
	public int [] intervals = {1000, 3000, 10000};
	
	public Achievement_CRYSTALS_PICKED ():base(ACHIEVEMENT_TYPES.CRYSTALS_PICKED_UP)
	{
	}
	
	public override void OnRaceCompleted ()
	{
		// Scan milestones from the first and award only the first one crossed since the previous
		// race, then stop. Example: last total 900, now 3500 awards only 1000; 3000 is then not
		// above the new baseline of 3500, so it is never awarded.
		base.OnRaceCompleted ();
		if (PlayerProfile.profile != null)
		{
			int i = 0;
			int interval = intervals[i];
			currAchievement = 0;
			// description falls back to the type name each race, but name is not reset, so a
			// milestone past 10000 is added with the type name as description and whatever name
			// was last set.
			description = myType.ToString ();
			while (interval <= PlayerProfile.profile.totalGameCrystals)
			{
				if (interval > lastTotalCrystals && interval <= PlayerProfile.profile.totalGameCrystals)
				{
					currAchievement = interval;
					if (currAchievement == 1000)
					{
					
						TextList.GetString(AppStrings.GEM_LOVER, ref name);  
					    TextList.GetString(AppStrings.PICK_1000_GEMS, ref description);  
					}
					if (currAchievement == 3000)
					{
					
						TextList.GetString(AppStrings.GEM_COLLECTOR, ref name);  
					    TextList.GetString(AppStrings.PICK_3000_GEMS, ref description);  
					}
					if (currAchievement == 10000)
					{
					
						TextList.GetString(AppStrings.GEM_MASTER, ref name);  
					    TextList.GetString(AppStrings.PICK_10000_GEMS, ref description);  
					}
					PlayerProfile.profile.playerStatus.achievements.Add (this);
					break;
				}
				i++;
				if (i < intervals.Length)
				{
					interval = intervals[i];
				}
				else
				{
					// Past the array the step is fixed, so 10000 is followed by 15000, 20000 and
					// so on until the profile total is exceeded.
					interval += fixedInterval;
				}
			}
			lastTotalCrystals = PlayerProfile.profile.totalGameCrystals;
		}
	}
	
	public override bool WriteProfile (ref StringBuilder sb)
	{
		sb.Append (lastTotalCrystals.ToString ()+ '#');
		return true;
	}
		
	public override bool ReadFromProfile (ref string st)
	{
		string [] data = st.Split ('#');
		int i = 0;
		// Only the first '#' piece is read, so 1500# gives 1500.
		if (i < data.Length)
			lastTotalCrystals = Convert.ToInt32 (data [i++]);
		return true;		
	}  	
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{
		
		for (int i = 0; i < intervals.Length; i++)
		{
			AchievementGUIStruct ags = new AchievementGUIStruct();
			if (i == 0)
			{
				ags.Name = "Gem Lover";
				ags.description = "Picked up "+intervals [i].ToString()+ " Gems"; 
				
				TextList.GetString(AppStrings.GEM_LOVER, ref ags.Name);  
			    TextList.GetString(AppStrings.PICK_1000_GEMS, ref ags.description);  
				
			}
			else if (i == 1)
			{
				ags.Name = "Gem Collector";
				ags.description = "Picked up "+intervals [i].ToString()+ " Gems"; 
				
				TextList.GetString(AppStrings.GEM_COLLECTOR, ref ags.Name);  
			    TextList.GetString(AppStrings.PICK_3000_GEMS, ref ags.description);  
				
			}
			else if (i == 2)
			{
				ags.Name = "Gem Master";
				ags.description = "Picked up "+intervals [i].ToString()+ " Gems"; 
				
				TextList.GetString(AppStrings.GEM_MASTER, ref ags.Name);  
			    TextList.GetString(AppStrings.PICK_10000_GEMS, ref ags.description);  
				
			}
			ags.min = 0;
			ags.max = 100;
			
			if (lastTotalCrystals >= intervals [i])
				ags.val = 100;
			else
				ags.val = ((float)lastTotalCrystals/(float)intervals [i])*100;
				
			// Each entry ends as the raw total against its milestone: a total of 1500 shows 1500
			// of 1000, 1500 of 3000 and 1500 of 10000.
			ags.val = lastTotalCrystals;
			ags.max = intervals [i];
			achList.Add (ags);
		}
	}
	
}
