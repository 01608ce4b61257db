/*
 * Tracks winning streaks. After each race it copies the current and longest first-place streaks
 * from the profile and saves both as two '#'-ended numbers. It adds itself to the player's
 * achievements when the current streak is exactly 3 or 7 while the longest recorded streak is
 * still below that value. Each slider shows the longest streak once its goal is reached and the
 * current streak otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


public class Achievement_FIRST_IN_ROW : AchievementTracker
{
	int curInaRow = 0;
	int maxInaRow = 0;
	public int currAchievement = 0;
	public int fixedInterval = 5;
	public int [] intervals = {3, 7};
	
	public Achievement_FIRST_IN_ROW () : base (ACHIEVEMENT_TYPES.FIRST_IN_ROW)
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
			maxInaRow = PlayerProfile.profile.finishedFirstInRowMaxCount;
			curInaRow = PlayerProfile.profile.finishedFirstInRowCount;
			
			// Equality is tested, so the award fires only on the race where the streak reaches 3.
			// A longest streak of 3 or more blocks it: current 3 with longest 5 adds nothing.
			if ((curInaRow == 3) && (maxInaRow < 3))
			{
				PlayerProfile.profile.playerStatus.achievements.Add (this);
				TextList.GetString(AppStrings.WINNING_STREAK, ref name);  
				TextList.GetString(AppStrings.FIRST_3_TIMES, ref description);  
			    
			}
			else if ((curInaRow == 7) && (maxInaRow < 7))
			{
				PlayerProfile.profile.playerStatus.achievements.Add (this);
				
				TextList.GetString(AppStrings.UNDEFEATED, ref name);  
			    TextList.GetString(AppStrings.FIRST_7_TIMES, ref description);  
					
			}
		}
	}
	public override bool WriteProfile (ref StringBuilder sb)
	{
		sb.Append (curInaRow.ToString ()+ '#');
		sb.Append (maxInaRow.ToString ()+ '#');
		return true;
	}
		
	public override bool ReadFromProfile (ref string st)
	{
		string [] data = st.Split ('#');
		int i = 0;
		// Pieces are read in the order they were written: current streak first, then longest.
		if (i < data.Length)
			curInaRow = Convert.ToInt32 (data [i++]);
		if (i < data.Length)
			maxInaRow = Convert.ToInt32 (data [i++]);
		return true;		
	}
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{		
		for (int i = 0; i < intervals.Length; i++)
		{
			AchievementGUIStruct ags = new AchievementGUIStruct();
			if (i == 0)
			{
				ags.Name = "Winning Streak";
				ags.description = "Finish first 3 times in a row";
				
				TextList.GetString(AppStrings.WINNING_STREAK, ref ags.Name);  
			    TextList.GetString(AppStrings.FIRST_3_TIMES, ref ags.description);  
			
				// Example: longest 5 and current 1 give 5 of 3 here and 1 of 7 in the next entry.
				if (maxInaRow >= 3)
					ags.val = maxInaRow;
				else 
					ags.val = curInaRow;
			}
			else if (i == 1)
			{
				ags.Name = "Undefeated!";
				ags.description = "Finish first 7 times in a row";
				
				TextList.GetString(AppStrings.UNDEFEATED, ref ags.Name);  
			    TextList.GetString(AppStrings.FIRST_7_TIMES, ref ags.description);  
				
				if (maxInaRow >= 7)
					ags.val = maxInaRow;
				else 
					ags.val = curInaRow;
			}
			ags.min = 0;
			// The milestone itself is the slider max, 3 and then 7.
			ags.max = intervals [i];
			achList.Add (ags);
		}
	}
}
