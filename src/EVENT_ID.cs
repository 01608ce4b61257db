using UnityEngine;

/// <summary>
/// Analytics event ids; values are sent as numbers, so append new events at the end.
/// </summary>
public enum EVENT_ID
{
	NONE = 0,
	
	LEADERBOARD_CLICK,				//	Leader board button is clicked on the main menu
	ACHIVEMENTS_CLICK,				//	Achivements button is clicked on the main menu
	FB_ICON_CLICK,					//	FB Icon on the top right coner of the screens is clicked
	
	VELRINOR_SELECT,				// avatar is clicked, else items below as appropriate
	LEENA_SELECT,
	STEGOSAURUS_SELECT,
	BABYTREX_SELECT,
	VELOCIRAPTOR_SELECT,
	GALLIMIMUS_SELECT,
	
	TRACK1_SELECT,
	TRACK2_SELECT,
	TRACK3_SELECT,

	TRACK1_STARTED_LOAD,
	TRACK1_LOADED,
	TRACK2_STARTED_LOAD,
	TRACK2_LOADED,
	TRACK3_STARTED_LOAD,
	TRACK3_LOADED,
	
	// Hot spot event ids
	NIKKO_PICKED,
	TWITCH_PICKED,
	SPIKE_PICKED,
	
	// Replay clicked for the first time
	REPLAY_TRACK1_CLICK,
	REPLAY_TRACK2_CLICK,
	REPLAY_TRACK3_CLICK,
	
	// Race start and end 
	TRACK1_RACE_STARTS,
	TRACK1_RACE_ENDS,
	
	TRACK2_RACE_STARTS,
	TRACK2_RACE_ENDS,
	
	TRACK3_RACE_STARTS,
	TRACK3_RACE_ENDS
}
