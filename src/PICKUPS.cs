using UnityEngine;

/// <summary>
/// NONE sits after the real pickups, so zero is CRYSTAL, not an empty pickup.
/// </summary>
public enum PICKUPS {
	CRYSTAL = 0,
	SPIKE_PICKUP,
	TWICH_PICKUP,
	NICO_PICKUP,
	NONE,
	
	COUNT
};

/// <summary>
/// How a pickup reappears after being taken.
/// </summary>
public enum PICKUP_BEHAVIOUR {
	SPAWN_ONCE = 0,								// Crystals or pickup is spawned just once. Note: Crystals have boxes around them so they can be picked up once the box is hit.
	RESPAWN_AFTER_INTERVAL,						// Spike boost pickup
	SPAWN_FOR_ONE_LAP,							// Twith shield pickup
	RESPAWN_ON_LAP_START,						// Nico point boost pickup
	
	COUNT
};
