/*
 * Achievement kinds, starting from NONE = 0; COUNT is 9, one past the last real entry.
 */
using UnityEngine;

public enum ACHIEVEMENT_TYPES {
	NONE = 0,
	CRYSTALS_PICKED_UP,						// ACH_1_EXPERIENCED
	PICKED_ALL_CRYSTALS,					// ACH_2_GEM_LOVER
	FINISHED_FIRST,							// ACH_10_UNDEFEATED
	USED_FRIEND_ASSISTANCE,					// ACH_7_TAG_TEAM
	BEAT_FRIENDS,
	BEAT_OWN_RECORD,
	WIN_RACE_EVERY_DAY,						// ACH_6_OGTA
	FIRST_IN_ROW,							// ACH_11_WINS_FIRST_FEW_ROWS
	
	COUNT
};
