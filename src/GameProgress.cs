/*
 * Loads a game mode's track list from a GAME XML element, saves per-track progress as a
 * '$'-separated profile string and picks the track and race to play. ReadFromProfile only updates
 * tracks Initialize already added, matched by track id, so Initialize must run first.
 * GetCurrentRace, GetNextTrack and UnlockNextTrack treat list order as play order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Text;

/*-- Game Progress consists tracks Player has played -*/
[System.Serializable]
public class GameProfile
{	
	public GAME_MODE gMode;
	public List<TrackProgress> tracks = new List<TrackProgress>();

	public GameProfile()
	{
	}

	public void Initialize( ref XmlTextReader reader )
	{
		// Get Attributes
		if(reader.HasAttributes)
		{
			while(reader.MoveToNextAttribute())
			{				
				if(reader.Name == "TITLE")
				{
					try
					{
						gMode = (GAME_MODE) System.Enum.Parse( typeof(GAME_MODE), reader.Value );
					}
					catch( Exception e )
					{
						Debug.Log( e.Message );
						// An unparseable TITLE falls back to DINO_CHARGE rather than failing the
						// load.
						gMode = GAME_MODE.DINO_CHARGE;
					}
				}
			}
		}
		
		// Get Children
		TrackProgress track = null;
		bool done = false;
		// Reads on until the closing GAME tag; elements other than TRACK are skipped.
		while(reader.Read())
		{
			switch( reader.NodeType )
			{
				case XmlNodeType.Element:
					if(reader.Name == "TRACK")
					{
						track = new TrackProgress();
						track.Initialize( ref reader );
						tracks.Add( track );
					}
					break;
				
				case XmlNodeType.EndElement: 
					if(reader.Name == "GAME")
					{
						done = true;
					}
					break;
				
				default: break;
			}
			
			if(done)
				break;
		}
	}
}

/*-- Display player's progress in lobby -*/
[System.Serializable]
public class GameProgress : GameProfile
{
	#region Player Profile
	public GameProgress()
	{
	}

	#region Handle In/Out
	public bool ReadFromProfile( ref string st )
	{
		string[] stGameProgress = st.Split( '$' );
		int iGameProgressIdx = 0;

		// Layout is a count, then an id and a data entry per track: "2$1$a$2$b$" splits into 6
		// parts, and 6 > 1+2+2 lets the loop run; otherwise nothing is read, yet true is returned.
		int iTracks = Convert.ToInt32( stGameProgress[iGameProgressIdx++] );
		if( stGameProgress.Length > iGameProgressIdx + iTracks + iTracks )	// make sure server sent tracks info
		{
			for(int i=0; i<iTracks; i++)
			{
				TRACK track = (TRACK)Convert.ToInt32( stGameProgress[iGameProgressIdx++] );
				for(int j=0; j<tracks.Count; j++)
				{
					if( tracks[j].track == track )
					{
						tracks[j].ReadFromProfile( ref stGameProgress[iGameProgressIdx] );
						break;
					}
				}
				// Steps past the data even when no track matched the id, so later pairs stay
				// aligned.
				iGameProgressIdx++;
			}
		}

		return true;
	}
	
	public bool WriteToProfile( ref StringBuilder sb )
	{
		sb.Append( tracks.Count.ToString() + '$' );
		for(int i=0; i<tracks.Count; i++)
		{
			sb.Append( ( (int) tracks[i].track ).ToString() + '$' );
			tracks[i].WriteToProfile( ref sb );
			sb.Append( '$' );
		}
		
		return true;
	}
	#endregion
	
	/// <summary>
	/// Returns the first unlocked track that still has a race; if none has one, tp is left at the
	/// last unlocked track and false is returned.
	/// </summary>
	public bool GetCurrentRace( ref TrackProgress tp, ref RaceProgress rp )
	{
		for(int i=0; i<tracks.Count; i++)
		{
			if(tracks[i].isLocked)
				continue;

			// found a race to play
			if( tracks[i].GetCurrentRace( ref rp ) )
			{
				tp = tracks[i];
				return true;
			}

			// Set last unlcoked track if all are played
			tp = tracks[i];
		}

		return false;
	}

	// retruns actual race not next race
	public bool GetNextTrack( ref TrackProgress tp, ref RaceProgress rp )
	{
		if(tracks.Count == 0)
			return false;

		if(tp == null)
		{
			// return 1st track
			tp = tracks[0];
		}
		else
		{
			// Moves on only when the following track is unlocked; if tp is last or not in the
			// list, it stays as given.
			for(int i=0; i<tracks.Count -1; i++)
			{
				// Set basde on reference pointer nor value
				if( tracks[i] == tp & tracks[i+1].isLocked == false )
				{
					tp = tracks[i+1];
					break;
				}
			}
			// Dont do anything if current track not found
		}
		return tp.GetActiveRace( ref rp );
	}

	public void UnlockNextTrack( TrackProgress track )
	{
		for(int i=0; i<tracks.Count; i++)
		{
			// Matches by reference, and the last track has no next track to unlock.
			if(tracks[i] == track && (i+1) < tracks.Count)
			{
				tracks[i+1].isLocked = false;
				break;
			}
		}
	}
	
	public void InitializeUIDisplay()
	{
		for(int i=0; i<tracks.Count; i++)
			tracks[i].InitializeUIDisplay( gMode );
	}
	#endregion
}
