using UnityEngine;

/// <summary>
/// Progress stages of a player profile; NONE is zero so a new profile starts there.
/// </summary>
public enum PlayerProfileState {
	NONE = 0,
	GAME_BEFORE_LOADING,	// The profile has just been created maybe until the timerate is 30
	GAME_LOADING,
	GAME_AFTER_LOADING,	// Updated when egg is broken. updated every 30 seconds after that
	GAME_IN_PROGRESS,
	GAME_ENDED,
	GAME_OBJECTIVE_COMPLETED,
	
	COUNT
}
