/*
 * Dinosaur kinds with explicit values 0 to 4; COUNT equals 5.
 */
using UnityEngine;

public enum DINOS {
	BABY_TREX			= 0,
	STEGOSAURUS			= 1,
	GALLIMIMUS			= 2,
	VELECIRAPTOR		= 3,
	TRICERATOPS			= 4,

	COUNT
};
