using UnityEngine;

public class LevelData {
	public int LevelID; 	//Level ID for the level
	public int BestTime;	//Best time for finishing the level
	public int Score;	//Score for the level completed
	public int MaxStars; //Max Number of stars achieved for this level
}

public class AchievementsData{
	//# of times assisted by your friend (Nico, Spike or Twich)
	public int FriendAssist_Nico;
	public int FriendAssist_Twich;
	public int FriendAssist_Spike;
	//total gems collected
	public int TotalGems;
	//Records New (New Record breaker has been turned on)
	public int NewRecord; 
	//TotalRaceCount
	public int TotalRaceCount;
	//TotalWinCount
	public int TotalWinCount;
	//TotalWinInaRow
	public int TotalWinInaRow;
	//Max Number of times won before losing (same thing as TotalWinInaRow, but a stat)
	public int TotalWinInaRowMax;
};

/// <summary>
/// Holds three abilities and one accessory ability, each built in advance so they are never null.
/// </summary>
public class AssetsData{
			public int id;
			public string name;
			public string price;
			public DinoAbility[] abilities = new DinoAbility[3];	
			public bool isUnlocked = false;
			/// <summary>
			/// An accesoryID of -1 means no accessory is set.
			/// </summary>
			public int accesoryID = -1;
			public DinoAbility accesoryAbility = new DinoAbility();
			public int Speed = 0;
			public int Acceleration = 0;
			public int Agility = 0;

			public AssetsData(){
				abilities[0] = new DinoAbility();
				abilities[1] = new DinoAbility();
				abilities[2] = new DinoAbility();
			}
};

public class SetWorldResponse{
	public bool progressStatus;
	public int TreasurePoints;
	/// <summary>
	/// A LeaderBoardIndex of -1 means no leaderboard position, and progressStatus starts as false.
	/// </summary>
	public int LeaderBoardIndex;
	public SetWorldResponse(){
		progressStatus = false;
		TreasurePoints = 0;
		LeaderBoardIndex = -1;
	}
};

public class DinoAbility{
	public string type;
	public int value;
	/// <summary>
	/// Type starts as an empty string and value as zero, so a new ability carries no effect.
	/// </summary>
	public DinoAbility(){
			type = string.Empty;
			value = 0;
	}
}
