/*
 * Race objectives, from NONE = 0 to BEAT_GARDIAN_DINO = 7; COUNT equals 8.
 */
using UnityEngine;

public enum RACE_OBJECTIVES
{
	NONE = 0,
	ATLEAST_3RD,
	PICKUP_CRYSTALS_1,
	ATLEAST_2ND,
	PICKUP_CRYSTALS_2,
	FINISH_1ST,
	BEAT_OWN_RECORD,
	BEAT_GARDIAN_DINO,
	
	COUNT
};
