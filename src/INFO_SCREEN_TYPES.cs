using UnityEngine;

/// <summary>
/// Info screens shown at set points; NONE means no screen pending.
/// </summary>
public enum INFO_SCREEN_TYPES {
	NONE = 0,
	REGISTRATION_ON_LAUNCH,	// Shown once to the user on first launch of the game.
	FIRST_LAUNCH,
	GAME_OBJECTIVE_1,			// Shown on second launch and before the first trace
	GAME_OBJECTIVE_2,			// Shown after first race if user ended at 3rd rank or below. Only Once. User might skip this if she likes.
	GAME_OBJECTIVE_3,			// Shown after every race as per instructions
	CONTROLS_USE,
	ADDITIONAL_INFO,					// Shown only the first the user visits XYZ screens
	CURRENT_OBJECTIVE,		// Shown after a race if a race objective was not completed.
	INVITE_FRIEND,			// Shown after the 5th race or later, 5,10,15,20 etc
	REGISTRATION_AFTER_RACE,// Shown after 10th,15th,25th, 35th race etc
	UNLOCK_TRACK,
	GAME_STATUS,			// can show lap, time, how much to go for some objective etc etc.
	UPGRADE_DINO,
	ACHIEVEMENTS,
	GAME_OBJECTIVE_COMPLETED,
	RACE_AGAIN,
	LEVEL_COMPLETE,
	
	/// <summary>
	/// Must stay last; it counts the screen types.
	/// </summary>
	COUNT
}
