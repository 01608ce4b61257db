/*
 * Goals an AI may hold; NONE is -1, so default value is WAITING_FOR_GOAL.
 */
using UnityEngine;

public enum AI_GOAL {
	NONE = -1,
	WAITING_FOR_GOAL = 0,
	MAINTAIN_POSITION,
	MOVING_TO_POSITION
}
