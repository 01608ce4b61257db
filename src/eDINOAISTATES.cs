/*
 * AI dino states; STATE_IDLE is 0, so it is the default value.
 */
using UnityEngine;

public enum eDINOAISTATES {
	STATE_IDLE = 0,
	STATE_AHEAD,
	STATE_NEAR,
	STATE_BEHIND
}
