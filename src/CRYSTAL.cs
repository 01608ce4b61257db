/*
 * Three crystal kinds from zero; COUNT equals 3, usable as an array length.
 */
using UnityEngine;

public enum CRYSTAL {
	CRYSTAL1 = 0,
	CRYSTAL2,
	CRYSTAL3,
	
	COUNT
};
