using UnityEngine;

/// <summary>
/// One milestone row of the achievements screen: progress val between min and max.
/// </summary>
public struct AchievementGUIStruct
{
	public string Name;
	public string description;
	public float min;
	public float max;
	public float val;
}
