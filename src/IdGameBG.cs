/*
 * Background sound identifiers, numbered 0 to 2 in declaration order.
 */
using UnityEngine;


public enum IdGameBG
{
	soundone = 0,
	soundtwo,
	soundthree
};
