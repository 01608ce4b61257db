using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Race settings read from a RACE element in the flow XML: number, level, objectives and help
/// screens for each state.
/// </summary>
public class RaceProfile
{
	public int raceNumber;

	public List<RACE_OBJECTIVES> objectives = new List<RACE_OBJECTIVES>();

	public string levelName = string.Empty;

	public Dictionary<PlayerProfileState, INFO_SCREEN_TYPES[]> infoScreens = new Dictionary<PlayerProfileState, INFO_SCREEN_TYPES[]>();

	/// <summary>
	/// Reads the next text node as a comma-separated list of objective names. Duplicates are
	/// dropped, and any name that cannot be parsed adds FINISH_1ST once.
	/// </summary>
	public void ReadObjective(ref XmlTextReader reader)
	{
		if (reader.Read() && reader.NodeType == XmlNodeType.Text)
		{
			string[] array = reader.Value.Split(',');
			for (int i = 0; i < array.Length; i++)
			{
				try
				{
					RACE_OBJECTIVES item = (RACE_OBJECTIVES)(int)Enum.Parse(typeof(RACE_OBJECTIVES), array[i]);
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

	public void ReadHelpScreens(ref XmlTextReader reader)
	{
		bool flag = false;
		// Reads until the closing HELP tag. Each child element's name is a profile state, and its
		// text lists the screens to show.
		while (!flag && reader.Read())
		{
			XmlNodeType nodeType = reader.NodeType;
			if (nodeType == XmlNodeType.Element)
			{
				PlayerProfileState playerProfileState = PlayerProfileState.NONE;
				try
				{
					playerProfileState = (PlayerProfileState)(int)Enum.Parse(typeof(PlayerProfileState), reader.Name);
				}
				catch (Exception ex)
				{
					Debug.Log(ex.Message);
					// If the element name is not a profile state, that element's text is skipped.
					continue;
				}
				if (reader.Read() && reader.NodeType == XmlNodeType.Text)
				{
					string[] array = reader.Value.Split(',');
					if (array.Length <= 0)
					{
						continue;
					}
					INFO_SCREEN_TYPES[] array2 = new INFO_SCREEN_TYPES[array.Length];
					for (int i = 0; i < array.Length; i++)
					{
						try
						{
							array2[i] = (INFO_SCREEN_TYPES)(int)Enum.Parse(typeof(INFO_SCREEN_TYPES), array[i]);
						}
						catch (Exception ex2)
						{
							Debug.Log(ex2.Message);
							// An unknown screen name becomes NONE, so the array keeps its length
							// and order.
							array2[i] = INFO_SCREEN_TYPES.NONE;
						}
					}
					// The first entry for a state is kept, and later duplicates are ignored.
					if (!infoScreens.ContainsKey(playerProfileState))
					{
						infoScreens.Add(playerProfileState, array2);
					}
				}
			}
			else if (nodeType == XmlNodeType.EndElement)
			{
				flag = reader.Name == "HELP";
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
					// "RACE_DEFAULT" maps to 0, and "RACE_3" maps to 3. A suffix that is not a
					// number also falls back to 0.
					if (reader.Value.Contains("RACE_DEFAULT"))
					{
						raceNumber = 0;
					}
					else if (reader.Value.Contains("RACE_"))
					{
						string text = reader.Value.Replace("RACE_", string.Empty);
						if (text.Length > 0)
						{
							try
							{
								raceNumber = Convert.ToInt32(text);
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
		bool flag = false;
		while (!flag && reader.Read())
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
				// Child elements are read until the closing RACE tag.
				flag = reader.Name == "RACE";
				break;
			}
		}
	}
}
