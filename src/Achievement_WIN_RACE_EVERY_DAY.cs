/*
 * Holds a date and a race count for the daily-win achievement and saves and loads them as two
 * '#'-ended pieces. Race completion adds nothing beyond the base tracker.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


public class Achievement_WIN_RACE_EVERY_DAY : AchievementTracker
{	
	int raceCount = 0;
    DateTime lastDate;

	public Achievement_WIN_RACE_EVERY_DAY () : base (ACHIEVEMENT_TYPES.WIN_RACE_EVERY_DAY)
	{
	}
	
	public override void OnRaceCompleted ()
	{
		base.OnRaceCompleted ();
	}
	
	public override bool WriteProfile (ref StringBuilder sb)
	{
		// DateTime.ToString and Convert.ToDateTime both use the current culture, so the saved date
		// text follows that culture's format on both write and read.
		sb.Append (lastDate.ToString ()+ '#');
		sb.Append (raceCount.ToString ()+ '#');
		return true;
	}
		
	public override bool ReadFromProfile (ref string st)
	{
		string [] data = st.Split ('#');
		int i = 0;
		if (i < data.Length)
			lastDate = Convert.ToDateTime (data [i++]);
		if (i < data.Length)
			raceCount = Convert.ToInt32 (data [i++]);
			
		return true;		
	}  	
	public override void GetSliderValues (ref List <AchievementGUIStruct> achList)
	{		
	}
}
