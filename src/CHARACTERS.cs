using UnityEngine;

/// <summary>
/// Values follow the order of characters used across the game; COUNT must stay last.
/// </summary>
public enum CHARACTERS {
	MAX = 0,
	LEENA,
	SPIKE,		// SPEED BOOST PICKUP
	TWITCH,		// FULL SHIELD PICKUP
	NICO,		// POINT BOOST PICKUP
	SHADOW_MASTER,
	QUEEN_FELINA,
	
	COUNT
};

/// <summary>
/// Groups characters by role in a race.
/// </summary>
public enum CHARACTER_CATEGORY {
	AVATAR,					// Polinpop and Leena
	FRIEND,					// Nico, Twith and Spike
	ENEMY,					// Apully
	ENEMY_BOSS,				// ShadowMaster
	
	COUNT
};
