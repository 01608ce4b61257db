/*
 * HUD message kinds; COUNT equals 2, usable as an array length.
 */
using UnityEngine;

public enum HUD_MESSAGES {
	FRIEND_ASSISTANCE = 0,
	SPEED_BOOST,
	
	COUNT
};
