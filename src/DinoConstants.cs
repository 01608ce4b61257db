using UnityEngine;

public class DinoConstants : MonoBehaviour {

	public const int MAX_LAPS = 3;
	public const int SPIKE_LIFETIME = 10;
	public const int TWITCH_LIFETIME = 5;

	// Current game settings assume a fixed number of actors
	public const int DINO_AI_COUNT = 2;
	/// <summary>
	/// Three actors means the two AI dinos plus one more, so this must stay DINO_AI_COUNT + 1.
	/// </summary>
	public const int ACTORS_COUNT = 3;
	public const int CHECKPOINT_COUNT = 6;

	// Pickup Types
	public const int PICKUP_NONE   = 1000;
	/// <summary>
	/// Pickup IDs start at 1000, one apart, so each stays distinct from NONE.
	/// </summary>
	public const int PICKUP_SPIKE  = 1001;
	public const int PICKUP_TWITCH = 1002;
	public const int PICKUP_NICO   = 1003;
}
