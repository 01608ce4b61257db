using UnityEngine;

//GUI callback types
public enum GUI_TYPE
{
	GENERAL,
	DETAILED,
	LASTBUILDING,
	BUYOIL
};

// Base script for all GUI panels including "3rd event", 
//	remote for custom building placing, oil notification etc...

[ExecuteInEditMode]
public class childGUIBase : MonoBehaviour
{
	
	/// <summary>
	/// Receives the panel that finished and how it ended (SUCCESS, FAILURE, BACK or EXIT).
	/// </summary>
	public delegate void OnJobDoneDelegate(MonoBehaviour obj,GUI_RESULT result);
	/// <summary>
	/// Stays null until a caller assigns a handler.
	/// </summary>
	public OnJobDoneDelegate jobDoneDel;
}
