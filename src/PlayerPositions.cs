using UnityEngine;

/// <summary>
/// Finishing places, numbered from 1 as PlayerStatus.finishedAt is.
/// </summary>
public enum PlayerPositions {
	RACE_POS_1 = 1,
	RACE_POS_2,
	RACE_POS_3,
	RACE_POS_4,
	RACE_POS_5
};
