/*
 * Holds the player's saved progress and lifetime stats, and runs the bookkeeping for each race
 * through the shared static instance. Initialize builds the dino list and the games list from the
 * "flow" resource, then ReadProfile fills them from a ';'-separated string stored in PlayerPrefs
 * under playerName; if none is stored, a default string is written. During play, currGame,
 * currTrack and currRace mark the race in progress. OnRaceCompleted scores playerStatus with
 * ComputePoints and adds it to the lifetime counters. It saves with WriteProfile either at once
 * or, when the objective was met, later through UpdateObjective.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class PlayerProfile {

	/// <summary>
	/// Written as the first field of the saved string, and overwritten by whatever version was
	/// stored.
	/// </summary>
	public int profileInfoVersion = 00;
	public string playerName = "PLAYER ONE";
	public string uniqueID = "teststring";
	public string mailID = "player@studio.example";
	/// <summary>
	/// isRegistered, playerAvatar and playerDino are not written by WriteProfile, so ReadProfile
	/// leaves them at their current values.
	/// </summary>
	public bool isRegistered = false;
	public int tokens = 3;
	public int stars = 2;
	public CHARACTERS playerAvatar;
	public DINOS playerDino;	
	public int totalGamePointsEarned = 0;
	public int totalGameCrystals = 0;
	public int finishedFirstCount = 0;
	public int beatOwnRecordCount = 0;
	public int pickedUpAllGemsCount = 0;
	public int finishedFirstInRowCount = 0;
	public int finishedFirstInRowMaxCount = 0;
	public int nicoUsed = 0;
	public int twichUsed = 0;
	public int spikeUsed = 0;
	public int friendAssistanceUsedCount = 0;
	/// <summary>
	/// Set once UpdateFromServer gets a true result from the dino pen interface; after that the
	/// call is not repeated.
	/// </summary>
	public bool serverDataUpdated = false;
	public bool isConnectedToInternet = false;
	public bool tutorialCompleted = false;
	public float gameRatting = 0.0f;
	public int totalRaceCount = 0;	
	/// <summary>
	/// Filled by InitializePlayerProfileDinos with one entry per library dino, in library order;
	/// saved entries are matched to it by position.
	/// </summary>
	public List<PlayerDinoProfile> dinos = new List<PlayerDinoProfile>();	
	/// <summary>
	/// Filled from the "flow" resource by ReadApplicationProfile; saved entries are matched to it
	/// by gMode.
	/// </summary>
	public List<GameProgress> games = new List<GameProgress>();
	
	// Tracking variables
	public PlayerProfileState profileState = PlayerProfileState.GAME_BEFORE_LOADING;
	/// <summary>
	/// Set together with currTrack and currRace, and only when all three lookups return non-null
	/// values.
	/// </summary>
	public GameProgress currGame = null;
	public TrackProgress currTrack = null;
	public RaceProgress currRace = null;
	
	/// <summary>
	/// The track that was current before the last change made by EvaluateCurrentRace or
	/// GetNextLevel.
	/// </summary>
	public TrackProgress prevTrack = null;
	
	/// <summary>
	/// Result of the race being played; ComputePoints fills its point and medal fields from the raw
	/// race values.
	/// </summary>
	public PlayerStatus playerStatus = new PlayerStatus();	
	public PlayerStatus lastPlayerStatus = new PlayerStatus();
	
	public bool justLaunched = true;
	public bool showControlsHelp = true;
	
	public bool dataUpdatedToServer = true;
	
	// Debug
	public string tmpString = string.Empty;
	/// <summary>
	/// Gate so the flow resource is parsed once; ReadApplicationProfile clears it even when the
	/// resource is missing.
	/// </summary>
	public bool getApplicationProfile = true;
	
	/// <summary>
	/// Shared instance, passed to SyncPlayerProfile during Initialize.
	/// </summary>
	public static PlayerProfile profile = new PlayerProfile();
	
	public PlayerProfile() {
		
	}
	
	/// <summary>
	/// Zeroes the lifetime race counters in memory only; tokens, stars and the dino and game
	/// entries keep their values, and nothing is stored until WriteProfile is called.
	/// </summary>
	public void ForceReset() {
		
		this.totalGamePointsEarned = 0;
		this.totalGameCrystals = 0;
		this.finishedFirstCount = 0;
		this.beatOwnRecordCount = 0;
		this.finishedFirstInRowCount = 0;			
		this.nicoUsed = 0;
		this.twichUsed = 0;
		this.spikeUsed = 0;
		this.totalRaceCount = 0;
		this.friendAssistanceUsedCount = 0;
		this.beatOwnRecordCount = 0;
		this.finishedFirstInRowMaxCount = 0;
	}
	
	public bool WriteProfile() {
		
		// Field order here must match the read order in ReadProfile exactly, since fields are
		// found by position only. Each value is followed by ';', so the string ends with ';', and
		// a value containing ';', such as in playerName or mailID, would shift every later field.
		StringBuilder profileString = new StringBuilder();
		profileString.Append(this.profileInfoVersion.ToString() + ';');		
		profileString.Append(this.playerName + ';');
		profileString.Append(this.uniqueID + ';');
		profileString.Append(this.mailID + ';');
		profileString.Append(this.tokens.ToString() + ';');
		profileString.Append(this.stars.ToString() + ';');
		profileString.Append(this.totalGamePointsEarned.ToString() + ';');
		profileString.Append(this.totalGameCrystals.ToString() + ';');
		profileString.Append(this.finishedFirstCount.ToString() + ';');
		profileString.Append(this.beatOwnRecordCount.ToString() + ';');
		profileString.Append(this.pickedUpAllGemsCount.ToString() + ';');
		profileString.Append(this.finishedFirstInRowCount.ToString() + ';');
		profileString.Append(this.nicoUsed.ToString() + ';');
		profileString.Append(this.twichUsed.ToString() + ';');
		profileString.Append(this.spikeUsed.ToString() + ';');
		profileString.Append(this.friendAssistanceUsedCount.ToString() + ';');		
		profileString.Append(this.tutorialCompleted.ToString() + ';');
		profileString.Append(this.gameRatting.ToString() + ';');
		profileString.Append(this.totalRaceCount.ToString() + ';');
		profileString.Append(this.finishedFirstInRowMaxCount.ToString() + ';');
		
		// After this count, each dino writes one field; ReadProfile expects exactly one field per
		// dino, and for each game a mode field followed by one data field.
		profileString.Append(this.dinos.Count.ToString() + ';');
		
		for(int i = 0; i < this.dinos.Count; i++) {
			
			this.dinos[i].WriteToProfile(ref profileString);
			profileString.Append(';');
		}
		
		profileString.Append(this.games.Count.ToString() + ';');
		for(int i = 0; i < this.games.Count; i++) {
			
			// The mode number lets ReadProfile find the matching entry in games whatever the list
			// order.
			profileString.Append(((int)this.games[i].gMode).ToString() + ';');
			this.games[i].WriteToProfile(ref profileString);
			profileString.Append(';');
		}
		
		// Achievement data goes last, as a single field.
		AchievementManager.am.WriteProfile(ref profileString);
		profileString.Append(';');
		
		// The key is the player name, so changing playerName before saving stores a separate
		// entry.
		PlayerPrefs.SetString(this.playerName, profileString.ToString());
		return true;
	}
	
	public bool ReadProfile() {
		
		// Returns false only when no entry exists under playerName; once the key exists it returns
		// true, even if fields are missing.
		if (PlayerPrefs.HasKey(this.playerName)) {
			
			// The "NotFound" fallback only applies to a missing key, which HasKey has ruled out,
			// but a stored value equal to it is also treated as absent.
			string profileString = PlayerPrefs.GetString(this.playerName, "NotFound");
			Debug.Log(profileString);
			tmpString = profileString;
					
			if (profileString == "NotFound") {
				
				Debug.Log("Profile Info for player " + this.playerName + " Not found...");
				return false;
			}
			else {
				
				// The trailing ';' gives Split a final empty element, so a complete string yields
				// one more element than fields written.
				string[] profileData = profileString.Split(new Char[] {';'});
				
				// i walks the fields in write order; each guard below lets an older, shorter
				// string load, leaving the fields past its end at their current values.
				int i = 0;
				// Current profile version
				if (profileData.Length > i) {
					
					// Convert.ToInt32 throws FormatException on a non-numeric field, and the
					// exception is not caught in this method.
					profileInfoVersion = Convert.ToInt32(profileData[i++]);
				}
				
				// Name
				if (profileData.Length > i) {
					
					// Reads the stored name, which matches the key just used for the lookup.
					this.playerName = profileData[i++];
				}
				// ID String
				if (profileData.Length > i) {
					
					// The stored id replaces the one passed to ReadProfile(string, string).
					this.uniqueID = profileData[i++];
				}
				// MailID
				if (profileData.Length > i) {
					
					this.mailID = profileData[i++];
				}
				// tokens
				if (profileData.Length > i) {
					
					this.tokens = Convert.ToInt32(profileData[i++]);
				}
				// stars
				if (profileData.Length > i) {
					
					this.stars = Convert.ToInt32(profileData[i++]);
				}
				// totalGamePointsEarned
				if (profileData.Length > i) {
					
					this.totalGamePointsEarned = Convert.ToInt32(profileData[i++]);
				}
				// totalGameCrystals
				if (profileData.Length > i) {
					
					this.totalGameCrystals = Convert.ToInt32(profileData[i++]);
				}
				// finishedFirstCount
				if (profileData.Length > i) {
					
					this.finishedFirstCount = Convert.ToInt32(profileData[i++]);
				}
				// beatOwnRecordCount
				if (profileData.Length > i) {
					
					this.beatOwnRecordCount = Convert.ToInt32(profileData[i++]);
				}
				// pickedUpAllGemsCount
				if (profileData.Length > i) {
					
					this.pickedUpAllGemsCount = Convert.ToInt32(profileData[i++]);
				}
				// finishedFirstInRowCount
				if (profileData.Length > i) {
					
					this.finishedFirstInRowCount = Convert.ToInt32(profileData[i++]);
				}
				// nicoUsed
				if (profileData.Length > i) {
					
					this.nicoUsed = Convert.ToInt32(profileData[i++]);
				}
				// twichUsed
				if (profileData.Length > i) {
					
					this.twichUsed = Convert.ToInt32(profileData[i++]);
				}
				
				// spikeUsed
				if (profileData.Length > i) {
					
					this.spikeUsed = Convert.ToInt32(profileData[i++]);
				}
				
				// friendAssistanceUsedCount
				if (profileData.Length > i) {
					
					this.friendAssistanceUsedCount = Convert.ToInt32(profileData[i++]);
				}				
				// tutorialCompleted
				if (profileData.Length > i) {
					
					this.tutorialCompleted = Convert.ToBoolean(profileData[i++]);
				}
				// gameRatting
				if (profileData.Length > i) {
					
					// Written with float.ToString and parsed with Convert.ToSingle, both using the
					// current culture.
					this.gameRatting = Convert.ToSingle(profileData[i++]);
				}
				// totalRaceCount
				if (profileData.Length > i) {
					
					this.totalRaceCount = Convert.ToInt32(profileData[i++]);
				}
				// finishedFirstInRowMaxCount
				if (profileData.Length > i) {
					
					this.finishedFirstInRowMaxCount = Convert.ToInt32(profileData[i++]);
				}
									
				// Dinos
				if (profileData.Length > i) {
					
					// The saved dino count. Entries beyond the current dinos list are skipped.
					int dinoCount = Convert.ToInt32(profileData[i++]);
					
					// Requires every dino field plus at least one later field. Example: with the
					// count read at index 20, i is 21, and a count of 3 needs more than 24
					// elements; otherwise no dino field is read.
					if(profileData.Length > dinoCount + i) {
					
						for (int j = 0; j < dinoCount; j++) {
						
							if (j < this.dinos.Count) {
								
								// Entries are matched by position, so the dinos list must already
								// be built in the same order as when it was saved.
								this.dinos[j].ReadFromProfile(ref profileData[i]);		
							}
							i++;
						}
					}
				}
							
				// Games
				if (profileData.Length > i) {
					
					int numGames =  Convert.ToInt32(profileData[i++]);
					
					// Each game takes two fields, mode then data. Example: 2 games with i at 30
					// need more than 34 elements.
					if(profileData.Length > i + numGames + numGames) {
					
						for (int j = 0; j < numGames; j++) {
							
							// If no loaded game has this mode, its data field is skipped.
							GAME_MODE gameMode = (GAME_MODE)Convert.ToInt32(profileData[i++]);
							
							// Search for the game
							for (int k = 0; k < this.games.Count; k++) {
								
								if (this.games[k].gMode == gameMode) {
									// Only the first game with this mode receives the data.
									this.games[k].ReadFromProfile(ref profileData[i]);
									break;
								}
							}			
							i++;
						}
					}
				}
				
				if(profileData.Length > i) {
					
					// This is the field right after the last game, just before the trailing empty
					// element.
					AchievementManager.am.ReadFromProfile(ref profileData[i++]);
				}
			}			
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Sets the lookup key and id first; ReadProfile then finds the entry under player_Name.
	/// </summary>
	public bool ReadProfile(string player_Name, string unique_ID) {
		
		playerName = player_Name;
		uniqueID = unique_ID;
		return ReadProfile();
	}
	
	public bool CheckInternetConnection() {
		
		// Future feature
		return true;
	}
	
	public bool CheckIfServerIsLatest() {
		
		// Future feature
		return true;
	}
	
	public bool UpdateToServer() {
		
		// Future feature
		return true;
	}
	
	public bool UpdateFromServer() {	
		
		// Once a call succeeds, later calls do nothing; the method returns true whether or not the
		// update succeeded.
		if(!this.serverDataUpdated) {
		
			if(ApplicationManager.appMng != null && ApplicationManager.appMng.dinoPenInterface != null) {
			
				this.serverDataUpdated = ApplicationManager.appMng.dinoPenInterface.updateDataToGame();
			}
		}
		
		return true;
	}
	
	public void ReadApplicationProfile() {
		
		if(this.getApplicationProfile == false) return;
		
		// Get a reference to our file:
        TextAsset flowFile = (TextAsset)Resources.Load("flow", typeof(TextAsset));	       

        // Make sure it's actually there:
        if(flowFile != null) {
			
			// Set up XML reader
			StringReader textReader = new StringReader(flowFile.ToString());
			// Setting XmlResolver to null keeps the reader from fetching external resources named
			// in the XML.
			XmlTextReader reader = new XmlTextReader(textReader);
			reader.XmlResolver = null;
			GameProgress currGame = null;
			
			while (reader.Read()) {
				XmlNodeType nType = reader.NodeType;
							
				// if node type is an element
				if (nType == XmlNodeType.Element) {
					
					if(reader.Name == "GAME") {
					
						currGame = new GameProgress();
						// The reader is passed by ref, so GameProgress reads the game's content
						// from the current position, and this loop resumes wherever it leaves the
						// reader.
						currGame.Initialize(ref reader);
						// Games are appended, so a second parse would add duplicates; the flag
						// cleared below prevents that.
						this.games.Add(currGame);
					}
					else if(reader.Name == "ACHIEVEMENTS") {
						
						AchievementManager.am.ReadFromXML(ref reader);
					}
				}
			}
        }
		// Cleared even when the resource was missing, so a later call does not retry.
		this.getApplicationProfile = false;	
	}
	
	public bool SyncPlayerProfile(ref PlayerProfile pf) {
		
		// Returns false only for null and changes nothing otherwise.
		if(pf == null) {
		
			return false;
		}
		
		return true;
	}
	
	public bool InitializePlayerProfileDinos() {
		
		// Cleared first so repeated calls do not add duplicates; if the library is not ready, the
		// list stays empty and false is returned.
		dinos.Clear();
		
		if(DinoLibrary.IsInitialized() == false) {
			
			return false;
		}
		
		
		foreach(DinoInfo dinfo in DinoLibrary.dl.dinoInfo) {
			
			dinos.Add(new PlayerDinoProfile(dinfo));
		}
		
		return true;
	}
	
	public void InitializeTrackUIDisplay() {
		
		for(int i = 0; i < this.games.Count; i++) {
			
			this.games[i].InitializeUIDisplay();
		}
	}
	
	public bool Initialize() { 
		
		// Note this has to happen before read profile call
		this.InitializePlayerProfileDinos();
		// Games must be built from the flow resource before ReadProfile, which copies saved game
		// data only into existing entries matched by mode, and before InitializeTrackUIDisplay.
		this.ReadApplicationProfile();
		this.InitializeTrackUIDisplay();
		
		bool valid = ReadProfile();
		SyncPlayerProfile(ref PlayerProfile.profile);
		
		// When no stored entry exists, the defaults and the newly built dinos and games are saved
		// as the new entry.
		if (valid == false) {
			
			Debug.Log("Could not file local profile, so creating default........");
			if(WriteProfile() == false) {
				
				Debug.Log("Failed to create a local profile............");
				return false;
			}
		}
		
		// Both checks return true, so this path runs UpdateFromServer and then saves.
		if(CheckInternetConnection() == true) {
			
			if(CheckIfServerIsLatest() == true) {
				
				this.UpdateFromServer();
				this.WriteProfile();
			}
			else {
				
				UpdateToServer();
			}
		}
		
		// Picks the race to resume from the loaded game progress.
		EvaluateCurrentRace();
		return true;
	}
	
	
	public void EvaluateCurrentRace() {
		
		GameProgress tmpGameProgress = null;
		TrackProgress tmpTrackProgress = null;
		RaceProgress tmpRaceProgress = null;
		
		// Takes the first game whose GetCurrentRace returns true. If none does, the last game is
		// kept, together with whatever track and race the calls left in the shared refs. The
		// current fields change only when all three are non-null.
		for(int i = 0; i < games.Count; i++) {
			
			if(games[i].GetCurrentRace(ref tmpTrackProgress, ref tmpRaceProgress) == true){ 
				
				tmpGameProgress = games[i];
				break;
			}
			else {
				
				tmpGameProgress = games[i];
			}
		}
		
		if(tmpGameProgress != null && tmpTrackProgress != null && tmpRaceProgress != null) {
			
			this.prevTrack = this.currTrack;
			
			this.currGame = tmpGameProgress;
			this.currTrack = tmpTrackProgress;
			this.currRace = tmpRaceProgress;			
		}
	}
	
	public void GetNextLevel() {
		
		// Starting from the current track and race, GetNextTrack moves the refs forward; with no
		// current game, the first game is used.
		GameProgress tmpGameProgress = this.currGame;
		TrackProgress tmpTrackProgress = this.currTrack;
		RaceProgress tmpRaceProgress = this.currRace;	
		
		if(games.Count == 0) {
			
			return;
		}
		
		if(tmpGameProgress == null) {
			
			tmpGameProgress = games[0];
		}
		
		tmpGameProgress.GetNextTrack(ref tmpTrackProgress, ref tmpRaceProgress);		
		
		if(tmpGameProgress != null && tmpTrackProgress != null && tmpRaceProgress != null) {
			
			// prevTrack keeps the track being left.
			this.prevTrack = this.currTrack;
			
			this.currGame = tmpGameProgress;
			this.currTrack = tmpTrackProgress;
			this.currRace = tmpRaceProgress;			
		}
	}
	
	public void ComputePoints() {
		
		// Position points are 300, 200 and 100 for places one to three, and 0 otherwise.
		switch(playerStatus.finishedAt) {

		case 1:
			playerStatus.race_Pos_points = 300;
			break;
			
		case 2:
			playerStatus.race_Pos_points = 200;
			break;
			
		case 3:
			playerStatus.race_Pos_points = 100;
			break;
			
		default:
			playerStatus.race_Pos_points = 0;
			break;			
		}
		
		// Without a current track, the time block below is skipped, so time_bonus_points and
		// time_bonus_secs keep their previous values and crystals are not clamped.
		int max_time_points = 700;
		
		// Time
		if(this.currTrack != null) {		
			
			playerStatus.time_bonus_secs = 0;
			
			if(playerStatus.gameDuration > this.currTrack.ref_RaceDuration) {
			
				float diff = playerStatus.gameDuration - this.currTrack.ref_RaceDuration;
				
				// Simply we have the track duration(reference duration) = 2 mins, and if its 3 mins, i.e. diff = 1 mins,
				// we have to reduce it by 2/3, i.e. 1(diff) - 1/3(factor) = 2/3. Also reference duration wont be same for all tracks, so
				// reference * factor removes 2/ 3
				float factor = diff / this.currTrack.ref_RaceDuration;
				
				// Example: reference 120 s and duration 180 s give diff 60, factor 0.5 and percent
				// 0.5, so 350 time points and time_bonus_secs 60; at twice the reference or
				// slower, the clamp gives 0.
				float compute_percent = 1.0f - factor;				
			
				// Just in case
				compute_percent = Mathf.Clamp(compute_percent, 0.0f, 1.0f);
				
				playerStatus.time_bonus_secs = (int)diff;
				playerStatus.time_bonus_points = (int)(max_time_points * compute_percent);
			}
			else {
				
				// At or under the reference duration, the full 700 is given and time_bonus_secs
				// stays 0.
				playerStatus.time_bonus_points = max_time_points;	
			}
						
			// Gems
			playerStatus.crystalPicked = Mathf.Clamp(playerStatus.crystalPicked, 0, this.currTrack.ref_totalGems);
			
			// Because of the clamp above, picking more than ref_totalGems also counts as picking
			// all gems.
			if(playerStatus.crystalPicked == this.currTrack.ref_totalGems) {
				
				playerStatus.pickedAllGems = true;
			}			
			
			
			float percent = (((float)playerStatus.crystalPicked)/((float)this.currTrack.ref_totalGems))*100.0f;
		}
	
		// 1 crystal = 10 points
		playerStatus.gem_collected_points = playerStatus.crystalPicked * 10;
		// PLAYER POINTS
		playerStatus.total_points = playerStatus.race_Pos_points + playerStatus.gem_collected_points + playerStatus.time_bonus_points;
		
		// ------------------------------------------------------------
		
		int max_race_pos_points = 300;
		int max_gem_points = 1000; // CONSTANT as dino is not applicable
		// max_points is 300 + 1000 + 700 = 2000.
		int max_points = max_race_pos_points + max_gem_points + max_time_points;
		// Example: first place (300), 20 crystals (200) and the full time bonus (700) give 1200 of
		// 2000, which is 60%, so 2 medals.
		float total_percent = ((float)playerStatus.total_points / (float)max_points) * 100.0f;
		
		// The 70, 50 and 30 percent thresholds correspond to 1400, 1000 and 600 points.
		if(total_percent >= 70.0f) {
			
			playerStatus.medals = 3;
		}
		else if(total_percent >= 50.0f) {
			
			playerStatus.medals = 2;
		}
		else if(total_percent >= 30.0f) {
			
			playerStatus.medals = 1;
		}
		else {
			
			playerStatus.medals = 0;
		}
	}
	
	public void updatePlayerProfileInfo() {
		
		// Adds the race in playerStatus to the lifetime totals; OnRaceCompleted calls it once per
		// finished race, after ComputePoints.
		totalGamePointsEarned  += playerStatus.total_points;
		totalGameCrystals 	   += playerStatus.crystalPicked;
		nicoUsed 			   += playerStatus.nicoUsed;
		spikeUsed 			   += playerStatus.spikeUsed;
		twichUsed 			   += playerStatus.twichUsed;		
		// Counts every use of the three helpers combined.
		friendAssistanceUsedCount += (playerStatus.nicoUsed + playerStatus.spikeUsed + playerStatus.twichUsed);
		
		if(playerStatus.finishedAt == 1) {
			
			finishedFirstCount++;
			finishedFirstInRowCount++;
		}
		else {
			
			// The best streak is brought up to date only when a streak ends, so a streak still
			// running is not yet in finishedFirstInRowMaxCount.
			if(finishedFirstInRowCount > finishedFirstInRowMaxCount) {
				
				finishedFirstInRowMaxCount = finishedFirstInRowCount;
			}
			
			finishedFirstInRowCount =0;
		}
		
		if(playerStatus.beatenOwnRecord == true) {
			
			beatOwnRecordCount++;
		}
		
		if(playerStatus.pickedAllGems == true) {
			
			pickedUpAllGemsCount++;
		}	
		
		totalRaceCount++;
	}
	
	public void UpdateObjective() {
		
		// Completes the save that OnRaceCompleted defers: the flag is set there when the objective
		// was met, and here the track is told and the profile is written.
		if(this.playerStatus.objectiveCompleted == true && this.currTrack != null) {
			
			this.currTrack.OnObjectiveComplete(this.currTrack.currObjective);			
			WriteProfile();
		}
	}
	
	public void OnRaceCompleted() {
		
		// The state moves to GAME_ENDED below, so a second call does nothing until profileState is
		// set to GAME_IN_PROGRESS again.
		if(this.profileState == PlayerProfileState.GAME_IN_PROGRESS) {
			
			if(this.currTrack != null) {
				
				// An exited race skips scoring and saving but still ends the game state.
				if(this.playerStatus.exitRace == false) {
				
					bool taskDone = false;
					
					// Objectives not listed leave taskDone false.
					switch(this.currTrack.currObjective) {
						
						case RACE_OBJECTIVES.ATLEAST_3RD:
							taskDone = this.playerStatus.finishedAt <= 3;
							break;
							
						case RACE_OBJECTIVES.ATLEAST_2ND:
							taskDone = this.playerStatus.finishedAt <= 2;
							break;
						
						case RACE_OBJECTIVES.FINISH_1ST:
							taskDone = this.playerStatus.finishedAt == 1;
							break;
							
						case RACE_OBJECTIVES.PICKUP_CRYSTALS_1:
							taskDone = this.playerStatus.crystalPicked >= 30;
							break;
							
						case RACE_OBJECTIVES.PICKUP_CRYSTALS_2:		
							taskDone = this.playerStatus.crystalPicked >= 40;
							break;
						
						case RACE_OBJECTIVES.BEAT_OWN_RECORD:
							// Compared with the track's bestRaceTime before OnRaceComplete is
							// given this race.
							taskDone = this.playerStatus.gameDuration < this.currTrack.bestRaceTime;
							break;
							
						case RACE_OBJECTIVES.BEAT_GARDIAN_DINO:
							taskDone = this.playerStatus.finishedAt == 1;
							this.playerStatus.beatenGardianDino = taskDone;
							break;
					}
					
					// ComputePoints must run first, because OnRaceComplete and
					// updatePlayerProfileInfo both read the filled playerStatus.
					ComputePoints();
					this.currTrack.OnRaceComplete(this.playerStatus);				
					updatePlayerProfileInfo();
					
					// Achievement Manager
					AchievementManager.am.OnRaceCompleted();
					
					// Pass to server
					UpdateToServer();
					
					// Write to Profile
					if(taskDone == true) {
					
						// Saving is left to UpdateObjective, which writes after the track records
						// the objective.
						this.playerStatus.objectiveCompleted = true;
					}
					else {
					
						WriteProfile();
						
					}					
				}
				
				profileState = PlayerProfileState.GAME_ENDED;
			}
		}
	}
	
	/// <summary>
	/// Moves currDinoProfile to the next dino of gMode that has a character; with no current dino,
	/// it takes the first such one. It returns false, leaving the reference unchanged, when the
	/// current dino is not found or no other candidate has a character. Example: six dinos with
	/// candidates at 1, 3 and 5, current at 5: index 5 sets prevFound, the last index triggers the
	/// restart, and index 1 is chosen.
	/// </summary>
	public bool GetNextDinoProfile(GAME_MODE gMode, ref PlayerDinoProfile currDinoProfile) {
		
		if(dinos.Count == 0) {
			
			return false;
		}
		
		bool prevFound    = false;
		bool allchecked   = false;
		bool characterSet = false;
		
		for(int i = 0; i < dinos.Count; i++) {
			
			if(dinos[i].gameMode != gMode) continue;	
			
			if(currDinoProfile == null) {
				
				if(dinos[i].hasCharacter) {
					
					currDinoProfile = dinos[i];
					characterSet = true;
					break;
				}
							
			}
			else {
				
				
				if(prevFound) {
				
					if(dinos[i] == currDinoProfile) {
						
						allchecked = true;
					}
					else if(dinos[i].hasCharacter == true) {
							
						currDinoProfile = dinos[i];
						characterSet = true;
						break;
					}
				}
				else {
					
					if(dinos[i] == currDinoProfile) {
						
						prevFound = true;
					}
				}
			}
			
			if(i == (dinos.Count - 1)) {
				
				if(allchecked || !prevFound) {
					
					break;
				}
				else {
					
					// Setting i to -1 lets the loop's i++ restart the scan at index 0, which gives
					// the wrap-around. It stops after coming back to the current dino, or after one
					// pass when there is no current dino in the list.
					i = -1;
				}
			}
		}
		
		return characterSet;
	}
	
	/// <summary>
	/// Mirror of GetNextDinoProfile scanning from the end toward index 0; setting i to dinos.Count
	/// lets the loop's i-- restart at the last index.
	/// </summary>
	public bool GetPreviousDinoProfile(GAME_MODE gMode, ref PlayerDinoProfile currDinoProfile) {
		
		if(dinos.Count == 0) {
			
			return false;
		}
		
		bool prevFound    = false;
		bool allchecked   = false;
		bool characterSet = false;
		
		for(int i = dinos.Count - 1; i >= 0; i--) {
			
			if(dinos[i].gameMode != gMode) continue;	
			
			if(currDinoProfile == null) {
				
				if(dinos[i].hasCharacter) {
					
					currDinoProfile = dinos[i];
					characterSet = true;
					break;
				}
			}
			else {
				
				
				if(prevFound) {
				
					if(dinos[i] == currDinoProfile) {
						
						allchecked = true;
					}
					else if(dinos[i].hasCharacter) {
							
						currDinoProfile = dinos[i];
						characterSet = true;
						break;
					}
				}
				else {
					
					if(dinos[i] == currDinoProfile) {
						
						prevFound = true;
					}
				}
			}
			
			if(i == 0) {
				
				if(allchecked || !prevFound) {
					
					break;
				}
				else {
					
					i = dinos.Count;
				}
			}
		}
		
		return characterSet;
	}
	
	/// <summary>
	/// When several entries share the type, the last one wins; with no match, dinoProfile keeps its
	/// value, and true is returned either way.
	/// </summary>
	public bool GetDinoProfile(DINOS dino_Typ, ref PlayerDinoProfile dinoProfile) {
		
		for(int i = 0; i < dinos.Count; i++) {
			
			if(dinos[i].dinoType == dino_Typ) {
				
				dinoProfile = dinos[i];
			}
		}
		
		return true;
	}
}
