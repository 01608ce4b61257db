using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Base of every achievement. The constructor puts the tracker into AchievementManager.am.ATs at the
/// index of its type, which is where the manager looks it up.
/// </summary>
public class AchievementTracker
{
	public ACHIEVEMENT_TYPES myType;
	public string name;
	public string description = string.Empty;

	public AchievementTracker (ACHIEVEMENT_TYPES type)
	{
		myType = type;
		name = type.ToString ();
		List <AchievementTracker> ATs = AchievementManager.am.ATs;
		while (ATs.Count <= (int) type)
			ATs.Add (null);
		ATs [(int) type] = this;
	}

	public virtual void Reset () {}
	public virtual void Awake () {}
	public virtual void Start () {}
	public virtual void Update () {}
	public virtual void OnGUI () {}
	public virtual void OnRaceCompleted () {}

	/// <summary>
	/// The reader stands on the NAME attribute of this tracker's ACHIEVEMENT_TYPE element; the
	/// attributes after it may give DISPLAY_NAME and DESCRIPTION.
	/// </summary>
	public virtual void ReadFromXML (ref XmlTextReader reader)
	{
		while (reader.MoveToNextAttribute ())
		{
			if (reader.Name == "DISPLAY_NAME")
				name = reader.Value;
			else if (reader.Name == "DESCRIPTION")
				description = reader.Value;
		}
	}

	/// <summary>
	/// A tracker with nothing to keep writes nothing; any text written here must hold no ';' or '&'.
	/// </summary>
	public virtual bool WriteProfile (ref StringBuilder sb)
	{
		return true;
	}

	public virtual bool ReadFromProfile (ref string st)
	{
		return true;
	}

	public virtual void GetSliderValues (ref List <AchievementGUIStruct> achList) {}

	public string GetName ()
	{
		return name;
	}

	public string GetDescription ()
	{
		return description;
	}
}
