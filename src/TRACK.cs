using UnityEngine;

// TRACK_1, 2 and 3 are used by dinopark
// TRACK_4 and 5 are used as extra levels for the game.
public enum TRACK
{
	/// <summary>
	/// TRACK_0 sits before the numbered tracks, so TRACK_1 has value one.
	/// </summary>
	TRACK_0 = 0,
	TRACK_1,
	TRACK_2,
	TRACK_3,
	TRACK_4,
	TRACK_5,
	COUNT
}
