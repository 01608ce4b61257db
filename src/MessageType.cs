/*
 * Race message kinds, from GO = 0 through Race_Completed = 4.
 */
using UnityEngine;

public enum MessageType
{
	GO = 0,
	LAP_2,
	Final_Lap,
	You_Win,
	Race_Completed
}
