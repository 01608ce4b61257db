/*
 * Outcomes a GUI step can report; SUCCESS is 0, the default value.
 */
using UnityEngine;

public enum GUI_RESULT		{
	SUCCESS = 0,
	FAILURE,
	BACK,
	EXIT
};
