/*
 * Adds a completed flag to a race and stores it as its Boolean text followed by '&', e.g. "True&";
 * reading parses the first '&'-separated field back.
 */
using System;
using System.Text;

public class RaceProgress : RaceProfile
{
	public bool completed;

	public bool WriteToProfile(ref StringBuilder sb)
	{
		sb.Append(completed.ToString() + '&');
		return true;
	}

	public bool ReadFromProfile(ref string st)
	{
		string[] stRaceProgress = st.Split('&');
		int iRaceProgressIdx = 0;
		if (iRaceProgressIdx < stRaceProgress.Length)
		{
			completed = Convert.ToBoolean(stRaceProgress[iRaceProgressIdx++]);
		}
		return true;
	}
}
