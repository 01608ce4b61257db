/*
 * Holds one track read from XML: its identity, display name, lock state, reference duration and
 * gem count, allowed dinos, objectives and races. Initialize reads the TRACK element's attributes,
 * then its children until the closing TRACK tag. Each RACE child becomes a RaceProgress parsed by
 * the inherited RaceProfile reader, which consumes everything up to the race's own closing tag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class TrackProfile
{
	public TRACK track;

	public string levelName = string.Empty;

	public string displayName = string.Empty;

	public List<RACE_OBJECTIVES> objectives = new List<RACE_OBJECTIVES>();

	public List<DINOS> dinos = new List<DINOS>();

	public float ref_RaceDuration = 180f;

	public int ref_totalGems = 100;

	public bool isLocked = true;

	public RACE_OBJECTIVES currObjective = RACE_OBJECTIVES.FINISH_1ST;

	public List<RaceProgress> races = new List<RaceProgress>();

	/// <summary>
	/// Works like the race version, but also makes the first listed objective current.
	/// </summary>
	public void ReadObjective(ref XmlTextReader reader)
	{
		if (reader.Read() && reader.NodeType == XmlNodeType.Text)
		{
			string[] objectiveNames = reader.Value.Split(',');
			for (int i = 0; i < objectiveNames.Length; i++)
			{
				try
				{
					RACE_OBJECTIVES item = (RACE_OBJECTIVES)Enum.Parse(typeof(RACE_OBJECTIVES), objectiveNames[i]);
					if (!objectives.Contains(item))
					{
						objectives.Add(item);
					}
				}
				catch (Exception ex)
				{
					Debug.Log(ex.Message);
					if (!objectives.Contains(RACE_OBJECTIVES.FINISH_1ST))
					{
						objectives.Add(RACE_OBJECTIVES.FINISH_1ST);
					}
				}
			}
			if (objectives.Count > 0)
			{
				currObjective = objectives[0];
			}
		}
	}

	public void Initialize(ref XmlTextReader reader)
	{
		if (reader.HasAttributes)
		{
			while (reader.MoveToNextAttribute())
			{
				// A title without TRACK_, or one that fails to parse, leaves track unchanged.
				if (reader.Name == "TITLE" && reader.Value.Contains("TRACK_"))
				{
					try
					{
						track = (TRACK)Enum.Parse(typeof(TRACK), reader.Value);
					}
					catch (Exception ex)
					{
						Debug.Log(ex.Message);
					}
				}
				else if (reader.Name == "LEVEL_NAME")
				{
					levelName = reader.Value;
				}
				else if (reader.Name == "DISPLAY_NAME")
				{
					displayName = reader.Value;
				}
				else if (reader.Name == "LOCKED_DEFAULT")
				{
					// Only the exact value Y unlocks the track; any other value locks it.
					isLocked = reader.Value.CompareTo("Y") == 0;
				}
				else if (reader.Name == "RACE_DURATION")
				{
					// Invariant culture makes "180.5" parse the same under any system locale.
					ref_RaceDuration = Convert.ToSingle(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (reader.Name == "TOTAL_GEMS")
				{
					ref_totalGems = Convert.ToInt32(reader.Value);
				}
			}
		}
		RaceProgress raceProgress = null;
		bool done = false;
		while (reader.Read())
		{
			switch (reader.NodeType)
			{
			case XmlNodeType.Element:
				if (reader.Name == "RACE")
				{
					raceProgress = new RaceProgress();
					// Returns with the reader on the race's end tag, so the DINOS and OBJECTIVE
					// checks below do not match it.
					raceProgress.Initialize(ref reader);
					races.Add(raceProgress);
				}
				if (reader.Name == "DINOS")
				{
					// Reads the NAMES attribute as a comma list; unknown names are logged and
					// skipped, and repeated names are kept.
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name != "NAMES")
						{
							continue;
						}
						string[] dinoNames = reader.Value.Split(',');
						for (int i = 0; i < dinoNames.Length; i++)
						{
							try
							{
								DINOS item = (DINOS)Enum.Parse(typeof(DINOS), dinoNames[i]);
								dinos.Add(item);
							}
							catch (Exception ex2)
							{
								Debug.Log(ex2.Message);
							}
						}
					}
				}
				if (reader.Name == "OBJECTIVE")
				{
					ReadObjective(ref reader);
				}
				break;
			case XmlNodeType.EndElement:
				if (reader.Name == "TRACK")
				{
					done = true;
				}
				break;
			}
			if (done)
			{
				break;
			}
		}
	}
}
