using UnityEngine;

/// <summary>
/// One player's result for a single race, folded into TrackProgress by OnRaceComplete.
/// </summary>
public class PlayerStatus
{
	public int crystalPicked;			// Gems picked in this race
	public float bestLapTime;			// Best Lap time this race
	public int nicoUsed;				// How many times nico called 
	public int twichUsed;				// How many times twich called 
	public int spikeUsed;				// How many times spike called 
	/// <summary>
	/// 5 means unplaced; any real finish of 1 to 4 is lower.
	/// </summary>
	public int finishedAt = 5;			// Position at which player ended, Default set to one above last
	/// <summary>
	/// MAX_GAME_TIME stands for not finished and never becomes a best time in TrackProgress.
	/// </summary>
	public float gameDuration = ApplicationManager.MAX_GAME_TIME; // Total race time
	public bool raceCompleted;			// If player finished the race
	public bool objectiveCompleted;		// If player achived the objeective of this race
	public RACE_OBJECTIVES currObjective = RACE_OBJECTIVES.NONE;
	public bool beatenOwnRecord;		// If player beaten his own record timing
	public bool unlockedNewTrack;		// If player unlocked new track this race
	public System.Collections.Generic.List<AchievementTracker> achievements = new System.Collections.Generic.List<AchievementTracker>();

	// New Track Lock Un locked
	public bool raceAgain;
	public bool playNextLeve;
	// Post Game Score Sheet
	//-- For track 1 and 2
	public int race_Pos_points;
	public int gem_collected_points;
	public int time_bonus_secs;
	public int time_bonus_points;
	//-- For Track 3
	public int total_points;
	
	public int medals;

	//For beat the victor Track 3
	public bool pickedAllGems = false;
	public bool exitRace = false;
	public bool beatenGardianDino = false;
	public DINOS dinoTyp = DINOS.BABY_TREX;

	public PlayerStatus()
	{
		
	}

	/// <summary>
	/// Copies only dino type, duration, points, crystals and rank; every other field keeps its
	/// value.
	/// </summary>
	public void Copy( PlayerStatus pStatus )
	{
		dinoTyp = pStatus.dinoTyp;
		gameDuration = pStatus.gameDuration;
		total_points = pStatus.total_points;
		crystalPicked = pStatus.crystalPicked;
		finishedAt = pStatus.finishedAt;
	}

	/// <summary>
	/// Restores the same defaults the field initializers give.
	/// </summary>
	public void Reset()
	{
		crystalPicked = 0;
		finishedAt = 5;
		gameDuration = ApplicationManager.MAX_GAME_TIME;
		bestLapTime = 0;
		nicoUsed = 0;
		twichUsed = 0;
		spikeUsed =0;
		raceCompleted = false;
		objectiveCompleted = false;
		currObjective = RACE_OBJECTIVES.NONE;
		beatenOwnRecord = false;
		unlockedNewTrack = false;
		achievements.Clear();
		raceAgain = false;
		playNextLeve = false;
		race_Pos_points = 0;
		gem_collected_points = 0;
		time_bonus_secs = 0;
		time_bonus_points = 0;
		total_points = 0;
		medals = 0;
		pickedAllGems = false;
		exitRace = false;
		beatenGardianDino = false;
		dinoTyp = DINOS.BABY_TREX;
	}
	
	/// <summary>
	/// Copies every field. The achievements list is shared rather than copied, so a Reset on either
	/// status clears the list for both.
	/// </summary>
	public void SynGameStatus( PlayerStatus gs )
	{
		crystalPicked = gs.crystalPicked;
		finishedAt = gs.finishedAt;
		gameDuration = gs.gameDuration;
		bestLapTime = gs.bestLapTime;
		nicoUsed = gs.nicoUsed;
		twichUsed = gs.twichUsed;
		spikeUsed = gs.spikeUsed;
		raceCompleted = gs.raceCompleted;
		objectiveCompleted = gs.objectiveCompleted;
		currObjective = gs.currObjective;
		beatenOwnRecord = gs.beatenOwnRecord;
		unlockedNewTrack = gs.unlockedNewTrack;
		achievements = gs.achievements;
		raceAgain = gs.raceAgain;
		playNextLeve = gs.playNextLeve;
		race_Pos_points = gs.race_Pos_points;
		gem_collected_points = gs.gem_collected_points;
		time_bonus_secs = gs.time_bonus_secs;
		time_bonus_points = gs.time_bonus_points;
		total_points = gs.total_points;
		medals = gs.medals;
		pickedAllGems = gs.pickedAllGems;
		exitRace = gs.exitRace;
		beatenGardianDino = gs.beatenGardianDino;
		dinoTyp = gs.dinoTyp;
	}
}
