using UnityEngine;

/// <summary>
/// Top-level application flow states.
/// </summary>
public enum APPLICATION_STATE
{
	LAUNCH = 0,
	MAIN_MENU,								// Main menu
	GAME_RUNNING,							// Game

	END_APPLICATION,

	/// <summary>
	/// Keep last; used as the number of states.
	/// </summary>
	COUNT
}
