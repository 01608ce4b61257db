/*
 * Holds one race read from an XML flow description: its number, level name, objectives and help
 * screens per profile state. Initialize is called with the reader on a RACE element and reads its
 * attributes. It then walks the children and hands OBJECTIVE and HELP to the two readers, which
 * advance the same reader. It returns with the reader on the closing RACE tag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class RaceProfile
{
	public int raceNumber;

	public List<RACE_OBJECTIVES> objectives = new List<RACE_OBJECTIVES>();

	public string levelName = string.Empty;

	public Dictionary<PlayerProfileState, INFO_SCREEN_TYPES[]> infoScreens = new Dictionary<PlayerProfileState, INFO_SCREEN_TYPES[]>();

	/// <summary>
	/// Reads the element's text as a comma list. Duplicates are skipped and each unparsable name
	/// adds FINISH_1ST instead, so "FINISH_1ST,XYZ" gives just FINISH_1ST.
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
		}
	}

	/// <summary>
	/// Parses each child element's name as a PlayerProfileState and its text as a comma list of
	/// screens. Unknown states are skipped, unknown screens become NONE, and the first list for a
	/// state is kept. Stops at the closing HELP tag.
	/// </summary>
	public void ReadHelpScreens(ref XmlTextReader reader)
	{
		bool done = false;
		while (!done && reader.Read())
		{
			XmlNodeType nodeType = reader.NodeType;
			if (nodeType == XmlNodeType.Element)
			{
				PlayerProfileState playerProfileState = PlayerProfileState.NONE;
				try
				{
					playerProfileState = (PlayerProfileState)Enum.Parse(typeof(PlayerProfileState), reader.Name);
				}
				catch (Exception ex)
				{
					Debug.Log(ex.Message);
					continue;
				}
				if (reader.Read() && reader.NodeType == XmlNodeType.Text)
				{
					string[] screenNames = reader.Value.Split(',');
					if (screenNames.Length <= 0)
					{
						continue;
					}
					INFO_SCREEN_TYPES[] screens = new INFO_SCREEN_TYPES[screenNames.Length];
					for (int i = 0; i < screenNames.Length; i++)
					{
						try
						{
							screens[i] = (INFO_SCREEN_TYPES)Enum.Parse(typeof(INFO_SCREEN_TYPES), screenNames[i]);
						}
						catch (Exception ex2)
						{
							Debug.Log(ex2.Message);
							screens[i] = INFO_SCREEN_TYPES.NONE;
						}
					}
					if (!infoScreens.ContainsKey(playerProfileState))
					{
						infoScreens.Add(playerProfileState, screens);
					}
				}
			}
			else if (nodeType == XmlNodeType.EndElement)
			{
				done = reader.Name == "HELP";
			}
		}
	}

	public void Initialize(ref XmlTextReader reader)
	{
		if (reader.HasAttributes)
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.Name == "TITLE")
				{
					// RACE_DEFAULT is tested first because it also contains RACE_. "RACE_3" yields
					// 3, while a non-numeric rest such as "RACE_X" logs and yields 0.
					if (reader.Value.Contains("RACE_DEFAULT"))
					{
						raceNumber = 0;
					}
					else if (reader.Value.Contains("RACE_"))
					{
						string raceNumberText = reader.Value.Replace("RACE_", string.Empty);
						if (raceNumberText.Length > 0)
						{
							try
							{
								raceNumber = Convert.ToInt32(raceNumberText);
							}
							catch (Exception)
							{
								Debug.Log("Wrong Track name In flow.xml");
								raceNumber = 0;
							}
						}
					}
				}
				else if (reader.Name == "LEVEL_NAME")
				{
					levelName = reader.Value;
				}
			}
		}
		bool done = false;
		while (!done && reader.Read())
		{
			switch (reader.NodeType)
			{
			case XmlNodeType.Element:
				if (reader.Name == "OBJECTIVE")
				{
					ReadObjective(ref reader);
				}
				else if (reader.Name == "HELP")
				{
					ReadHelpScreens(ref reader);
				}
				break;
			case XmlNodeType.EndElement:
				done = reader.Name == "RACE";
				break;
			}
		}
	}
}
