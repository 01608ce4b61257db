/*
 * Dino movement states; idle is 0, so it is the default value.
 */
using UnityEngine;

public enum EDinoPlayerState	{
	eDinoPlayerState_idle = 0,
	eDinoPlayerState_running,
	eDinoPlayerState_jumping,
	eDinoPlayerState_crouching
};
