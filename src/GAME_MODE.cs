/*
 * Three game modes from zero; COUNT equals 3, usable as an array length.
 */
using UnityEngine;

public enum GAME_MODE
{
	DINO_CHARGE = 0,
	DINO_GLIDE,
	DINO_ROAR,

	COUNT
};
