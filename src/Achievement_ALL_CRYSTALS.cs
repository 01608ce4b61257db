/*
 * Marks the all-gems achievement. After each race in which the player status shows every gem
 * picked, it counts the race and adds itself to the player's achievements, and its slider is
 * all-or-nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Achievement_ALL_CRYSTALS : AchievementTracker
{
	public int allCrystalsPickedCount = 0;
	
	public Achievement_ALL_CRYSTALS ():base(ACHIEVEMENT_TYPES.PICKED_ALL_CRYSTALS)
	{
	}  
	
	public override void OnRaceCompleted ()
	{
		if (PlayerProfile.profile.playerStatus.pickedAllGems)
		{             
			allCrystalsPickedCount++;
			// Each qualifying race adds this tracker to the list once more; the English text set
			// next is handed by ref to TextList.GetString by key.
			PlayerProfile.profile.playerStatus.achievements.Add (this);
			name = "Completionist";
			description = "Picked up all gems in a race";
			
			TextList.GetString(AppStrings.COMPLETIONIST, ref name);  
			TextList.GetString(AppStrings.PICK_ALL_GEMS, ref description);  
		}
	}
	
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{
		AchievementGUIStruct ags = new AchievementGUIStruct();
		
		ags.Name = "Completionist";
		ags.description = "Picked All Gems";
		ags.min = 0;
		ags.max = 100;
		ags.val = 0;

		TextList.GetString(AppStrings.COMPLETIONIST, ref ags.Name);
		TextList.GetString(AppStrings.PICK_ALL_GEMS, ref ags.description);
						
		// The slider reads 0 until the first such race, then 100 of 100.
		if (allCrystalsPickedCount > 0)					
			ags.val = 100;		
										
		achList.Add (ags);
	}
}
