using UnityEngine;
using System;
using System.Text;

// This class tracks the players progress thru another
// track for this game mode
[System.Serializable]
public class TrackProgress : TrackProfile
{
	public TrackInfo baseTrackInfo;

	public bool completed;			// When completed track is fully completed incl. medal
	public int playedCount;			// How many times this track has been played
	public float lastRaceDuration;		// Last race duration, time taken to finish last race
	public float bestRaceTime = ApplicationManager.MAX_GAME_TIME; // Best time out of all races
	public float totalDuration;		// Sum total of all races time
	public int lastRaceCrystals;		// Number of crystals collected in last race
	public int bestRaceCrystals;		// Highest number of crystals collected in all races
	public int totalCrystals;		// Sum total of crystals collect in all races
	public int nicoUsed;			// Quanyity of nico calls
	public int twichUsed;			// Quanyity of twich calls
	public int spikeUsed;			// Quanyity of spike calls
	public int firstInRace;			// How many times finished first in this race
	public int finishedAt = 5;		// Lowest rank at which one finished this race. Dfeault is little high in order
	public float bestScore = -1f;	// Points scored in best race
	public int bestMedals;			// Best medals achieved in this track


	
	public TrackProgress()
	{
	}

	#region In/Out player Profile
	/// <summary>
	/// Writes the race count, then for each race its number and its own data, each piece closed by
	/// '%', then this track's fields joined by '&amp;' and a closing '%'. ReadFromProfile reads the
	/// '&amp;' fields in this exact order, so new fields belong at the end.
	/// </summary>
	public bool WriteToProfile( ref StringBuilder sb )
	{
		sb.Append( races.Count.ToString() + '%' );
		for(int i=0; i<races.Count; i++)
		{
			sb.Append( races[i].raceNumber.ToString() + '%' );
			races[i].WriteToProfile( ref sb );
			sb.Append( '%' );
		}

		sb.Append( isLocked.ToString() + '&' );
		sb.Append( ( (int) currObjective ).ToString() + '&' );
		sb.Append( completed.ToString() + '&' );
		sb.Append( finishedAt.ToString() + '&' );
		sb.Append( playedCount.ToString() + '&' );
		sb.Append( lastRaceDuration.ToString() + '&' );
		sb.Append( bestRaceTime.ToString() + '&' );
		sb.Append( totalDuration.ToString() + '&' );
		sb.Append( lastRaceCrystals.ToString() + '&' );
		sb.Append( bestRaceCrystals.ToString() + '&' );
		sb.Append( totalCrystals.ToString() + '&' );
		sb.Append( nicoUsed.ToString() + '&' );
		sb.Append( twichUsed.ToString() + '&' );
		sb.Append( spikeUsed.ToString() + '&' );
		sb.Append( firstInRace.ToString() + '&' );
		sb.Append( bestScore.ToString() + '&' );
		sb.Append( bestMedals.ToString() + '&' );
		sb.Append( '%' );

		return true;
	}

	/// <summary>
	/// Reads the layout written by WriteToProfile. Each '&amp;' field is read only while one is
	/// left, so a shorter string still loads and the missing trailing fields keep their current
	/// values.
	/// </summary>
	public bool ReadFromProfile( ref string st )
	{
		string[] stTrackProgress = st.Split( '%' );
		int iTrackProgressIdx = 0;

		int iRaces = Convert.ToInt32( stTrackProgress[iTrackProgressIdx++] );
		if( stTrackProgress.Length > iTrackProgressIdx + iRaces + iRaces )	// make sure server sent races info
		{
			for(int i=0; i<iRaces; i++)
			{
				int iRace = Convert.ToInt32( stTrackProgress[iTrackProgressIdx++] );
				for(int j=0; j<races.Count; j++)
				{
					if( races[j].raceNumber == iRace )
					{
						races[j].ReadFromProfile( ref stTrackProgress[iTrackProgressIdx] );
						break;
					}
				}
				iTrackProgressIdx++;
			}
		}

		// The '&' block comes straight after the race entries; its field order must match
		// WriteToProfile.
		string[] stInfo = stTrackProgress[iTrackProgressIdx++].Split( '&' );
		int iInfoIdx = 0;
		if(iInfoIdx < stInfo.Length)
			isLocked = Convert.ToBoolean( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			currObjective = (RACE_OBJECTIVES) Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			completed = Convert.ToBoolean( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			finishedAt = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			playedCount = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			lastRaceDuration = Convert.ToSingle( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			bestRaceTime = Convert.ToSingle( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			totalDuration = Convert.ToSingle( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			lastRaceCrystals = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			bestRaceCrystals = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			totalCrystals = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			nicoUsed = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			twichUsed = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			spikeUsed = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			firstInRace = Convert.ToInt32( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			bestScore = Convert.ToSingle( stInfo[iInfoIdx++] );
		if(iInfoIdx < stInfo.Length)
			bestMedals = Convert.ToInt32( stInfo[iInfoIdx++] );

		return true;
	}
	#endregion

	#region Player Profile
	/// <summary>
	/// Picks the race numbered playedCount + 1, so after 2 plays race 3 is returned. If no such
	/// race exists it falls back to race 0, then to race 1. Returns false and leaves rp unchanged
	/// when no race matches.
	/// </summary>
	public bool GetActiveRace( ref RaceProgress rp )
	{
		// Nothing played yet, so start at race 1.
		if(playedCount == 0)
		{
			for(int i=0; i<races.Count; i++)
			{
				if(races[i].raceNumber == 1)
				{
					rp = races[i];
					return true;
				}
			}
		}
		else
		{
			for(int i=0; i<races.Count; i++)
			{
				// Get next race if played last one
				// playedCount can exceed race count
				if(races[i].raceNumber == (playedCount + 1))
				{
					rp = races[i];
					return true;
				}
			}

			// if next race not found try tutorial race
			for(int i=0; i<races.Count; i++)
			{
				if(races[i].raceNumber == 0)
				{
					rp = races[i];
					return true;
				}
			}

			// if tutorial not found restart with first race
			for(int i=0; i<races.Count; i++)
			{
				if(races[i].raceNumber == 1)
				{
					rp = races[i];
					return true;
				}
			}
		}

		return false;
	}

	// retruns actual race not played next race
	public bool GetCurrentRace( ref RaceProgress rp )
	{
		// A completed track gives no current race even if it still has races.
		if(completed)
			return false;	// No active races

		return GetActiveRace( ref rp );
	}
			
	/// <summary>
	/// Links this track to the shared TrackInfo with the same game mode and track. Returns false
	/// and leaves baseTrackInfo unchanged when the manager is missing or has no match.
	/// </summary>
	public bool InitializeUIDisplay( GAME_MODE gMode )
	{
		if(ApplicationManager.appMng != null && ApplicationManager.appMng.trackInfo.Length > 0)
		{
			for( int i = 0; i < ApplicationManager.appMng.trackInfo.Length; i++ )
			{
				if( ApplicationManager.appMng.trackInfo[i].gameMode == gMode &&
					ApplicationManager.appMng.trackInfo[i].track == track )
				{
					baseTrackInfo = ApplicationManager.appMng.trackInfo[i];
					return true;
				}
			}
		}
	
		return false;
	}

	/// <summary>
	/// Folds one race result into this track's totals and bests.
	/// </summary>
	public void OnRaceComplete( PlayerStatus plyStatus )
	{
		playedCount++;

		// Keeps the lowest rank number. The default of 5 lets any placing from 1 to 4 replace it.
		if( plyStatus.finishedAt < finishedAt )
			finishedAt = plyStatus.finishedAt;

		if( plyStatus.finishedAt == 1 )
			firstInRace++;

		lastRaceDuration = plyStatus.gameDuration;
		// A zero duration never becomes the best time. beatenOwnRecord is set only when an earlier
		// best exists: best at MAX_GAME_TIME and a finish of 80 gives best 80 with no flag, then a
		// finish of 75 sets the flag.
		if(plyStatus.gameDuration > 0 && plyStatus.gameDuration < bestRaceTime)
		{
			if(bestRaceTime != ApplicationManager.MAX_GAME_TIME)
				plyStatus.beatenOwnRecord = true;
			
			bestRaceTime = plyStatus.gameDuration;
		}
		totalDuration += plyStatus.gameDuration;

		lastRaceCrystals = plyStatus.crystalPicked;
		if( plyStatus.crystalPicked > bestRaceCrystals )
			bestRaceCrystals = plyStatus.crystalPicked;
		totalCrystals += plyStatus.crystalPicked;

		nicoUsed += plyStatus.nicoUsed;
		twichUsed += plyStatus.twichUsed;
		spikeUsed += plyStatus.spikeUsed;

		// bestScore starts at -1, so a first score of 0 is still recorded.
		if( plyStatus.total_points > bestScore )
			bestScore = plyStatus.total_points;

		switch(track)
		{
			case TRACK.TRACK_1:
				ApplicationManager.AnalyticEventCalled( EVENT_ID.TRACK1_RACE_ENDS );
				break;
			case TRACK.TRACK_2:
				ApplicationManager.AnalyticEventCalled( EVENT_ID.TRACK2_RACE_ENDS );
				break;
			case TRACK.TRACK_3:
				ApplicationManager.AnalyticEventCalled( EVENT_ID.TRACK3_RACE_ENDS );
				break;
		}
	}

	/// <summary>
	/// Moves currObjective to the objective after obj. Only finishing first, beating one's own
	/// record or finishing at least second completes the track, and the next track unlocks only
	/// when a game is loaded and the profile is registered. If obj is the last objective,
	/// currObjective stays as it is.
	/// </summary>
	public void OnObjectiveComplete( RACE_OBJECTIVES obj )
	{
		for(int i=0; i<objectives.Count; i++)
		{
			if( objectives[i] == obj )
			{
				if( obj == RACE_OBJECTIVES.FINISH_1ST || 
				   obj == RACE_OBJECTIVES.BEAT_OWN_RECORD ||
				   obj == RACE_OBJECTIVES.ATLEAST_2ND)
				{
					completed = true;

					// Unlock next track
					if(PlayerProfile.profile.currGame!=null && PlayerProfile.profile.isRegistered)
						PlayerProfile.profile.currGame.UnlockNextTrack( this );
				}

				if(i + 1 < objectives.Count)
				{
					currObjective = objectives[i+1];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Never returns more than MAX_GAME_TIME.
	/// </summary>
	public float GetBestTime()
	{
		float time = ApplicationManager.MAX_GAME_TIME;
		if(bestRaceTime < time)
			time = bestRaceTime;

		return time;
	}

	/// <summary>
	/// Clears statistics only; races, isLocked and currObjective keep their values.
	/// </summary>
	public void Reset()
	{
		completed = false;
		playedCount = 0;
		finishedAt = 5;
		lastRaceDuration = 0f;
		bestRaceTime = ApplicationManager.MAX_GAME_TIME;
		totalDuration = 0f;
		lastRaceCrystals = 0;
		bestRaceCrystals = 0;
		totalCrystals = 0;
		nicoUsed = 0;
		twichUsed = 0;
		spikeUsed = 0;
		firstInRace = 0;
		bestScore = -1f;
		bestMedals = 0;
	}
	#endregion
}
