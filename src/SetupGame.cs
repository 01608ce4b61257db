/*
 * Builds a race when the scene starts: it reads the track paths, gathers spawn points, creates a
 * rider and dinosaur for each spawn point, hands each dinosaur to player input or AI, and scatters
 * crystal pickups along the main path lap by lap. Start fixes the order. Leftovers are destroyed
 * first and the race objective is read. Tracks are loaded before spawn points so lanes can be
 * measured against the main path, and the crystal manager exists before crystals are generated.
 * Spawned pairs live in playerAndDino, indexed by spawn category, and the avatar's pair decides
 * which controller each dinosaur gets.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(OrbitCamera))]
[RequireComponent(typeof(RaceManager))]
[RequireComponent(typeof(PlayerHUD))]
[RequireComponent(typeof(ParticleManager))]



public class SetupGame : MonoBehaviour
{
 	public trackPath[]	tracks;
	
	bool 				spawPointfound;
	public bool			useNavMesh;
	public Player_Dino	avatarAndDino;
	public bool			checkWrongDirection;
	trackPath			mainPath;
		
	/// <summary>
	/// Set to this instance in Start, so it stays null until the first Start has run.
	/// </summary>
	public static SetupGame	setupGame = null;
	CrystalManager			cryMng;
	public RaceManager		rm;
	public ParticleManager	particleMgr;
	/// <summary>
	/// Created along with the component; Start, Update and OnDisable forward to it, and every
	/// LAP_NUMBER assignment notifies it.
	/// </summary>
	public PickupManager	pickUpMng = new PickupManager();	

	public bool canDuplicate=true;
	
	List<SpawnPointScript>	spwPnts = new List<SpawnPointScript>();
	
	/// <summary>
	/// One list per spawn category, indexed by the category's integer value; pairs whose category
	/// value is four or more are never stored.
	/// </summary>
	public List<Player_Dino>[] playerAndDino = new List<Player_Dino>[] 
											{
												new List<Player_Dino>(),
												new List<Player_Dino>(),
												new List<Player_Dino>(),
												new List<Player_Dino>()
											};
	
	int 					currLapNumber = 1; 
	/// <summary>
	/// Midpoint of the spawn points and the facing and right vectors derived from it, written by
	/// UpdateSpawnPointAttributes, copied into each dinosaur AI and drawn by OnGUI.
	/// </summary>
	Vector3 				spwPntsMid = new Vector3();
	Vector3 				spwPntDirection = new Vector3();
	Vector3 				rightVec = new Vector3();
	RACE_OBJECTIVES				currRaceObjective = RACE_OBJECTIVES.FINISH_1ST;
	
	List<CrystalPattern>	allCrystalPatterns = new List<CrystalPattern>();
	List<ObstacleAndPathPoints> obstAndPoint = new List<ObstacleAndPathPoints>();

	public int 				crystalsPerGame = 100;
	public int				crystalsPerlap = 33;
	/// <summary>
	/// Per lap, random patterns are picked until their crystal counts add up to at least this
	/// value; crystalsPerlap and crystalsPerGame decide how many crystals GenerateCrystals is asked
	/// to place.
	/// </summary>
	public int				crystalsPerlapForGap = 50;
	public int				totalNoOfCrystals = 100;
	public float				crystalGenStartDist = 100.0f;
	public bool				crystalsUseOnlyMainPath= true;
	List<CrystalPattern>	lapCrystalPatterns = new List<CrystalPattern>();

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// CLASS_DEF		: Player_Dino                                                                          //
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class Player_Dino
	{
		public GameObject		player;
		public GameObject		dino; 
	};

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// CLASS_DEF		: ObstacleAndPathPoints                                                                //
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class ObstacleAndPathPoints
	{
		public GameObject obstacle;
		public float lastDist = 100000.0f;
		public int	pathIndex = -1;
		public int	nodeIndex  = -1;
	};

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: GetPath                                                                          ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////

	public trackPath GetPath(int uniqueID)
	{
		// Linear search; returns the first track whose uniqueID matches, or null if none does.
		for (int i=0;i<tracks.Length;i++)
		{
			if (tracks[i].uniqueID == uniqueID)
			{
				return tracks[i];
			}
		}
		return null;
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: SetupTracks                                                                      ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void SetupTracks()
	{
		// Every track reads its points in a first pass before any main path computes its distances
		// in the second pass.
		for (int i=0;i<tracks.Length;i++)
		{
			tracks[i].ReadPoints();			
		}
		for (int i=0;i<tracks.Length;i++)
		{
			if(tracks[i].isMainPath)
			{
				tracks[i].CalculateDistances();				
			}
		}		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: LAP_NUMBER                                                                       ///////
	// DEF		   	: SetGet LAP_NUMBER                                                                ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////

	public int LAP_NUMBER
	{
		get{return currLapNumber;}
		set
		{
			// The pickup manager is told on every assignment, even when the value does not change.
			currLapNumber = value;
			pickUpMng.OnNewLapStarted(currLapNumber);			
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: UpdateSpawnPointAttributes                                                       ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void UpdateSpawnPointAttributes()
	{
		//set spawn point par
		Vector3 spwPntsMin = new Vector3(10000.0f,10000.0f,10000.0f);
		// The box starts inverted so the first spawn point sets both bounds; with no spawn points
		// the bounds stay inverted and the midpoint is left untouched.
		Vector3 spwPntsMax = new Vector3(-10000.0f,-10000.0f,-10000.0f);
		
		foreach (SpawnPointScript spp in spwPnts)
		{
			
			if(spp.transform.position.x < spwPntsMin.x)
			{
				spwPntsMin.x = spp.transform.position.x;	
			}
			if(spp.transform.position.x > spwPntsMax.x)
			{
				spwPntsMax.x = spp.transform.position.x;	
			}
			
			if(spp.transform.position.y < spwPntsMin.y)
			{
				spwPntsMin.y = spp.transform.position.y;	
			}
			
			if(spp.transform.position.y > spwPntsMax.y)
			{
				spwPntsMax.y = spp.transform.position.y;	
			}
			
			if(spp.transform.position.z < spwPntsMin.z)
			{
				spwPntsMin.z = spp.transform.position.z;	
			}
			
			if(spp.transform.position.z > spwPntsMax.z)
			{
				spwPntsMax.z = spp.transform.position.z;	
			}
		}
		
		// Centre of the axis-aligned box around all spawn points, e.g. x values 0 and 10 give a
		// middle x of 5.
		if(spwPntsMin.x <= spwPntsMax.x && spwPntsMin.y <= spwPntsMax.y && spwPntsMin.z <= spwPntsMax.z)
		{
			Vector3 spwPntsMidTmp = new Vector3(spwPntsMin.x + (spwPntsMax.x - spwPntsMin.x) * 0.5f, 
												spwPntsMin.y + (spwPntsMax.y - spwPntsMin.y) * 0.5f,
												spwPntsMin.z + (spwPntsMax.z - spwPntsMin.z) * 0.5f); 
			
			
			spwPntsMid.Set( spwPntsMidTmp.x,spwPntsMidTmp.y,spwPntsMidTmp.z);
		}
							

		//find near path point(first track is main path)
		if(spwPntsMid != Vector3.zero)
		{
			// A midpoint of exactly zero is treated as unset (GetInitialSpawnPoints resets it to
			// zero), so lanes are assigned only after a real midpoint was found.
			bool foundPathPoint = false;
			if(tracks!=null && tracks.Length>0)
			{
				foreach (trackPath tf in tracks)
				{
					if(tf.isMainPath && tf.points.Count>0)
					{
						// Only the first main path with points is used: the midpoint is lifted to
						// 2 units above that path's first point, and the facing direction runs
						// from the midpoint toward that point.
						spwPntsMid.y = tf.points[0].y + 2.0f; 
						spwPntDirection = (tf.points[0]-spwPntsMid).normalized;
						foundPathPoint = true; 
						break;
					}
				}
			}
			
			//find spwn points right and left of path
			if(foundPathPoint)
			{
												
				// Crossing up with the facing direction gives the vector to the path's right in
				// Unity's left-handed coordinates.
				rightVec = Vector3.Cross(Vector3.up,spwPntDirection);
				
				// Lanes are assigned in list order. Left goes -2, -6, -10, then wraps back to -2.
				// Right goes 2, 6, 10, then wraps back to 2.
				float leftCurrDist = 2.0f;
				float rightCurrDist = -2.0f;
				float currDist = 4.0f;

				foreach (SpawnPointScript spp in spwPnts)
				{
					float sideOffset;
					// The sign of the projection onto the right vector picks the side, with
					// negative meaning left; lane values advance per side in spawn point order,
					// which is id order.
					sideOffset = Vector3.Dot(rightVec,spp.transform.position-spwPntsMid);
					
					if(sideOffset<0.0f)
					{
						spp.isLeftSideToPath = true;
						leftCurrDist -= currDist;
						if(leftCurrDist < -10.0f)
						{
							leftCurrDist = -2.0f;
						}
						spp.distanceFromPath = leftCurrDist;
					}
					else
					{
						spp.isLeftSideToPath = false;
						rightCurrDist += currDist;
						if(rightCurrDist > 10.0f)
						{
							rightCurrDist = 2.0f;
						}
						spp.distanceFromPath = rightCurrDist;

					}
				}
			}	
		}
	}	
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: OnGUI                                                                            ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////	
	void OnGUI()
	{
		// Draws the facing direction in red and the right vector in green, each 10 units long, in
		// the Scene view for checking spawn lanes.
		Debug.DrawLine(spwPntsMid,spwPntsMid+spwPntDirection*10.0f,Color.red);
		Debug.DrawLine(spwPntsMid,spwPntsMid+rightVec*10.0f,Color.green);

	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: GetInitialSpawnPoints                                                            ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void GetInitialSpawnPoints()
	{
		// Resetting the midpoint to zero lets UpdateSpawnPointAttributes tell whether any spawn
		// point set it.
		spwPnts.Clear();
		spwPntsMid = new Vector3();

		Object[] objs = Object.FindObjectsOfType(typeof(SpawnPointScript));
		if(objs != null)
		{
			for(int j = 0; j < objs.Length; j++)
			{
				int objIdNo = ((SpawnPointScript)objs[j]).idNumber;
				// idNumber is used directly as the list index, so ids must be zero or more; the
				// list is padded with nulls up to the highest id, e.g. ids 3 and 1 give [null, p1,
				// null, p3].
				while(objIdNo >= spwPnts.Count )
				{
					spwPnts.Add(null);//make sure that this can store id up to idNumber
				}
				// On duplicate ids the first object found keeps the slot. Every spawn point
				// object, duplicates included, is then deactivated, and FindObjectsOfType skips
				// inactive objects, so a later call finds none of them.
				if(spwPnts[objIdNo] == null)
				{
					spwPnts[objIdNo] = (SpawnPointScript)objs[j];
				}
				else
				{
					Debug.Log("two spawn points have the same id :: " + objIdNo.ToString());
				}
				((SpawnPointScript)objs[j]).gameObject.active = false;
			}
			
			// Removing the null gaps leaves the spawn points sorted by id: [null, p1, null, p3]
			// becomes [p1, p3].
			for(int i = 0; i < spwPnts.Count;)
			{
				if(spwPnts[i] == null)
				{
					spwPnts.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			
			UpdateSpawnPointAttributes();
			
			// In the guardian objective only the first avatar point and the first enemy point, by
			// id, are kept; every other point is removed, so at most two pairs are spawned.
			if(currRaceObjective == RACE_OBJECTIVES.BEAT_GARDIAN_DINO)
			{
				bool avatarFound = false;
				bool enemyFound = false;
				for(int i = 0; i < spwPnts.Count;)
				{
					if(spwPnts[i] != null)
					{
						if(avatarFound == false && spwPnts[i].category == CHARACTER_CATEGORY.AVATAR)
						{
							avatarFound = true;
						}
						else if(enemyFound == false && spwPnts[i].category == CHARACTER_CATEGORY.ENEMY)
						{
							enemyFound = true;
						}
						else
						{
							spwPnts.RemoveAt(i);
							continue;
						}
					}
					i++;
				}
			}
		}
		
		spawPointfound = spwPnts.Count > 0;
	}	

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: DestroyExistingPlayersAndDinos                                                   ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void DestroyExistingPlayersAndDinos()
	{
		// Clears the controller registry and spawn list, then destroys every stored rider and
		// dinosaur; avatarAndDino itself is not reset here.
		Controller.allControllers.Clear();
		spwPnts.Clear();
		
		//destroy all dinos and players
		for(int j = 0; j < playerAndDino.Length; j++)
		{
			for(int i = 0; i < playerAndDino[j].Count; i++)
			{
				if(playerAndDino[j][i].player != null)
				{
					// DestroyImmediate removes the objects now rather than at the end of the
					// frame, before InitializePlayerAndDinos spawns replacements.
					DestroyImmediate(playerAndDino[j][i].player);
				}
				if(playerAndDino[j][i].dino != null)
				{
					DestroyImmediate(playerAndDino[j][i].dino);
				}
			}
			playerAndDino[j].Clear();	
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: CreatePlayersAndDinos                                                            ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void CreatePlayersAndDinos()
	{
		// Characters and dinosaurs are chosen per spawn point in id order; each of the three
		// character lists is handed out by its own counter.
		List<CHARACTERS> friendAvatars = CharacterLibrary.cl.GetFriendsWhoCanRace();	
		List<CHARACTERS> enemies = CharacterLibrary.cl.GetEnemiesWhoCanRace();
		List<CHARACTERS> enemieBosses = CharacterLibrary.cl.GetEnemieSBossWhoCanRace();
		List<DINOS> dinos = DinoLibrary.dl.GetDinoList();	
		int friendId = 0;
		int enemyId = 0;
		int enemyBossId = 0;
		
		for(int i = 0; i < spwPnts.Count; i++)
		{
			SpawnPointScript pnt = spwPnts[i];
			
			CHARACTERS ch_enum = CHARACTERS.MAX;
			DINOS dn_enum = DINOS.STEGOSAURUS;
			bool isAvatar = false;
			bool isPlayer = false;
			switch(pnt.category)
			{
			case CHARACTER_CATEGORY.AVATAR:
				// Only one avatar is spawned: once an avatar pair has been stored, any further
				// avatar point is skipped entirely, dinosaur included.
				if(playerAndDino[(int)CHARACTER_CATEGORY.AVATAR].Count > 0)
				{
					Debug.Log("Multipe avatar spawn points");
					continue;
				}
				ch_enum = PlayerProfile.profile.playerAvatar;
				dn_enum = PlayerProfile.profile.playerDino;
				isAvatar = true;
				isPlayer = true;
				break;
			case CHARACTER_CATEGORY.FRIEND:
				if(friendAvatars.Count > friendId)
				{
					ch_enum = friendAvatars[friendId++];
					isPlayer = true;
					// With canDuplicate the counter wraps so characters repeat: two friends over
					// three friend points give friend 0, 1, 0. Without it, points past the list
					// end get no rider, as isPlayer stays false, but still get a dinosaur.
					if(canDuplicate && friendId >= friendAvatars.Count)
					{ friendId =0;}
				}
				break;
			case CHARACTER_CATEGORY.ENEMY:
				if(enemies.Count > enemyId)
				{
					ch_enum = enemies[enemyId++];
					isPlayer = true;
					if(canDuplicate && enemyId >= enemies.Count)
					{ enemyId =0;}
				}
				break;
			case CHARACTER_CATEGORY.ENEMY_BOSS:
				if(enemieBosses.Count > enemyBossId)
				{
					ch_enum = enemieBosses[enemyBossId++];
					isPlayer = true;
					if(canDuplicate && enemyBossId >= enemieBosses.Count)
					{ enemyBossId =0;}
				}
				break;
			}
			
			if(isAvatar == false)
			{
				// Non-avatar dinosaurs are drawn at random without repeats, and the list is
				// fetched again when it runs out, so repeats begin only after every dinosaur has
				// been used. If the list stays empty, the default stegosaurus is used.
				if(dinos.Count == 0)
				{
					dinos = DinoLibrary.dl.GetDinoList();
				}
				if(dinos.Count > 0)
				{
					int randIdx = Random.Range(0,dinos.Count);
					dn_enum = dinos[randIdx];
					// Outside the guardian objective a drawn triceratops is swapped for a baby
					// T-rex; the drawn entry is still removed from the list.
					if(currRaceObjective != RACE_OBJECTIVES.BEAT_GARDIAN_DINO &&
						dn_enum == DINOS.TRICERATOPS)
					{
						dn_enum = DINOS.BABY_TREX;
					}
					dinos.RemoveAt(randIdx);
				}
			}
			
			Player_Dino pd = new Player_Dino();
			Vector3 spwnP = new Vector3(pnt.transform.position.x, pnt.transform.position.y, pnt.transform.position.z);
			// Characters and dinosaurs spawn 3 units below the spawn point's position, using its
			// rotation.
			spwnP.y -= 3.0f;

			// In the guardian objective every enemy point gets a riderless triceratops, overriding
			// the random pick and any character chosen above.
			if(currRaceObjective == RACE_OBJECTIVES.BEAT_GARDIAN_DINO &&
				pnt.category == CHARACTER_CATEGORY.ENEMY)
			{
				isPlayer = false;
				dn_enum = DINOS.TRICERATOPS;
			}
			
			if(isPlayer)
			{
				CharacterLibrary.cl.CreateCharacter(ch_enum, ref pd.player, spwnP, pnt.transform.rotation);
			}
			
			DinoLibrary.dl.CreateDino(dn_enum, ref pd.dino, spwnP, pnt.transform.rotation);
			if(pd.dino != null)
			{
				DinoAIController ai = pd.dino.GetComponent("DinoAIController") as DinoAIController;
				if(ai != null)
				{
					// The AI receives this point's lane offset and the shared spawn midpoint
					// before linking.
					ai.offSetFromPath = pnt.distanceFromPath;
					ai.spwPntsMid.Set(spwPntsMid.x,spwPntsMid.y,spwPntsMid.z);
				}
				int spwPntCategory = (int)pnt.category;
				// A pair is stored only when its dinosaur was created and its category index fits
				// the four lists.
				if(spwPntCategory < playerAndDino.Length)
				{
					playerAndDino[spwPntCategory].Add(pd);//add to specific category list
				}
			}
		}
		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: CreateDefaultPlayersAndDinos                                                     ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void CreateDefaultPlayersAndDinos()
	{
		// Fallback used when the character or dinosaur library is not initialized: each spawn
		// point's own prefabs are instantiated at its exact position, without the 3-unit drop.
		for(int i = 0; i < spwPnts.Count; i++)
		{
			SpawnPointScript pnt = spwPnts[i];
			
			// Points lacking either default prefab produce nothing, and a pair is stored only if
			// both instances were created.
			if(pnt.defaultDino != null && pnt.defaultPlayer != null)
			{
				Player_Dino pd = new Player_Dino();
				pd.dino = Instantiate(pnt.defaultDino, pnt.transform.position, pnt.transform.rotation) as GameObject;
				pd.player = Instantiate(pnt.defaultPlayer, pnt.transform.position, pnt.transform.rotation) as GameObject;
				
				if(pd.player != null && pd.dino != null)
				{
					DinoAIController ai = pd.dino.GetComponent("DinoAIController") as DinoAIController;
					if(ai != null)
					{
						ai.offSetFromPath = pnt.distanceFromPath;
						ai.spwPntsMid.Set(spwPntsMid.x,spwPntsMid.y,spwPntsMid.z);
					}
					int spwPntCategory = (int)pnt.category;
					if(spwPntCategory < playerAndDino.Length)
					{
						playerAndDino[spwPntCategory].Add(pd);//add to specific category list
					}
				}
			}	
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: LinkPlayersAndDinos                                                              ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void LinkPlayersAndDinos()
	{
		// Each dinosaur is configured by comparing its pair with avatarAndDino by reference, so
		// avatarAndDino must already be set.
		Controller.Clear();
		//enable/disable ai and player, add all controllers to control list
		for(int i = 0; i < playerAndDino.Length; i++)
		{
			List<Player_Dino> pdL = playerAndDino[i];
			for(int j = 0; j < pdL.Count; j++)
			{
				Player_Dino pd = pdL[j];
				if(pd.dino != null)
				{
					NavMeshAgent nav = pd.dino.GetComponent("NavMeshAgent") as NavMeshAgent;					
					if(nav != null)
					{
						// For non-avatar dinosaurs the NavMeshAgent is on only when useNavMesh is
						// set, and the Rigidbody below is kinematic in exactly that case.
						nav.enabled = (useNavMesh && pd != avatarAndDino);
					}
					DinoAIController ai = pd.dino.GetComponent("DinoAIController") as DinoAIController;					
					if(ai != null)
					{
						// AI drives every non-avatar dinosaur and is registered in
						// Controller.allControllers once; the avatar's DinoController is enabled
						// and registered instead.
						ai.enabled = (pd != avatarAndDino);
						if(ai.enabled && Controller.allControllers.Contains(ai) == false)
						{
							Controller.allControllers.Add(ai);
						}
					}
					Rigidbody rb = pd.dino.GetComponent("Rigidbody") as Rigidbody;					
					if(rb != null)
					{
						rb.isKinematic = (useNavMesh && pd != avatarAndDino);
					}
					DinoController dc = pd.dino.GetComponent("DinoController") as DinoController;
					if(dc != null)
					{
						dc.enabled=(pd == avatarAndDino);
						if(dc.enabled && Controller.allControllers.Contains(dc) == false)
						{
							Controller.allControllers.Add(dc);
						}
					}
					// The rider is added to both controllers when they exist, whether they are
					// enabled or not.
					if(pd.player != null)
					{
						if(ai!=null)
						{
							ai.AddPlayer(pd.player);
						}
						if(dc!=null)
						{
							dc.AddPlayer(pd.player);
						}
					}
				}
			}
		}
		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: InitializePlayerAndDinos                                                         ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void InitializePlayerAndDinos()
	{
		// Order matters: old pairs are destroyed, spawn points gathered, pairs created, the avatar
		// chosen, and only then controllers linked. If no avatar pair exists, avatarAndDino keeps
		// its earlier value.
		DestroyExistingPlayersAndDinos();
		GetInitialSpawnPoints();
		
		if(spawPointfound)
		{
			if(CharacterLibrary.IsInitialized() && DinoLibrary.IsInitialized())
			{
				CreatePlayersAndDinos();	
			}
			else
			{
				CreateDefaultPlayersAndDinos();
			}
			
			if(playerAndDino[(int)CHARACTER_CATEGORY.AVATAR].Count > 0)
			{
				avatarAndDino = playerAndDino[(int)CHARACTER_CATEGORY.AVATAR][0];
			}
			
			LinkPlayersAndDinos();
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: InitializeCrystalPatterns                                                        ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void InitializeCrystalPatterns()
	{		
		// Appends five straight patterns; calling this again adds duplicates, which makes those
		// patterns likelier picks in InitializeCrystals.
		allCrystalPatterns.Add(new CrystalPattern_Straight(-6));
		allCrystalPatterns.Add(new CrystalPattern_Straight(0));
		allCrystalPatterns.Add(new CrystalPattern_Straight(6));
		allCrystalPatterns.Add(new CrystalPattern_Straight(4));
		allCrystalPatterns.Add(new CrystalPattern_Straight(-4));
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: GetObstaclesNearestPathPoint                                                     ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void GetObstaclesNearestPathPoint()
	{
		GameObject		pickupObj = null;	//normal crystal

		// When several entries are crystals, the last one's prefab is used; with none, no obstacle
		// patterns are placed.
		for(int i = 0; i < pickUpMng.pickupsInfo.Length; i++)
		{
			if(pickUpMng.pickupsInfo[i].pickupTyp == PICKUPS.CRYSTAL)
			{
				pickupObj = pickUpMng.pickupsInfo[i].pickupPrefab;
			}
		}
		if(pickupObj == null)
		{
			return;
		}
		
		///////////////////////////////////
		//get jump obstacle position 
		GameObject[] jumpsObj = GameObject.FindGameObjectsWithTag("obstacle_jump");
		// Each object tagged obstacle_jump gets one jump pattern at its position, oriented by its
		// forward vector; crouch obstacles are then handled the same way after the list is
		// cleared.
		for(int i = 0; i < jumpsObj.Length; i++)
		{
			ObstacleAndPathPoints colliInfo = new ObstacleAndPathPoints();
			colliInfo.obstacle = jumpsObj[i];
			obstAndPoint.Add(colliInfo);
		}
		
		CrystalPattern_Jump jumpObj = new CrystalPattern_Jump();
		//create pattern at the obstacle
		for(int j=0;j<obstAndPoint.Count;j++)
		{					
			ObstacleAndPathPoints colliInfo = obstAndPoint[j];
			jumpObj.CreatePattern(colliInfo.obstacle.transform.position,colliInfo.obstacle.transform.forward,pickupObj,ref cryMng,1);			
		}

		
		//////////////////////////////////
		//get crouch obstacles position
		jumpsObj = GameObject.FindGameObjectsWithTag("obstacle_crouch");
		obstAndPoint.Clear();
		for(int i = 0; i < jumpsObj.Length; i++)
		{
			ObstacleAndPathPoints colliInfo = new ObstacleAndPathPoints();
			colliInfo.obstacle = jumpsObj[i];
			obstAndPoint.Add(colliInfo);
		}
		
		CrystalPattern_Crouch crouchObj = new CrystalPattern_Crouch();
		//create pattern at the obstacle
		for(int j=0;j<obstAndPoint.Count;j++)
		{					
			ObstacleAndPathPoints colliInfo = obstAndPoint[j];
			crouchObj.CreatePattern(colliInfo.obstacle.transform.position,colliInfo.obstacle.transform.forward,pickupObj,ref cryMng,1);						
		}		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: InitializeCrystals                                                               ///////
	// DEF		   	: 																				   ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void InitializeCrystals()
	{					
		// The main path is the first track flagged isMainPath; if none is flagged, mainPath keeps
		// its earlier value, and while it is null no crystals are generated.
		InitializeCrystalPatterns();
		
		if(tracks != null)
		{
			for(int i = 0 ; i < tracks.Length;i++)
			{
				if(tracks[i].isMainPath)
				{
					mainPath = tracks[i];
					break;
				}
			}
		}
		
		// Crystal IDs restart from 1 for each generation run.
		CrystalPattern.crystalID = 1;
		// The last generated lap takes the remainder so the laps add up to crystalsPerGame: with
		// MAX_LAPS of 3 and the default values, 33 + 100 - 99 = 34, giving laps of 33, 33 and 34.
		int lapCrystalls = crystalsPerlap+crystalsPerGame-crystalsPerlap*DinoConstants.MAX_LAPS;
		// Laps are generated from the highest number down to lap 1, so lap 1 is the lap that
		// receives the remainder.
		for(int currLap=DinoConstants.MAX_LAPS;currLap>0;currLap--)
		{			
			if(mainPath!=null)
			{
				// Crystals are spread over the path length that remains after the first
				// crystalGenStartDist units.
				float totalDistance = mainPath.GetPathDistances(crystalsUseOnlyMainPath) -crystalGenStartDist;
				
				lapCrystalPatterns.Clear();
				
				int currTotalCrystals = 0;
				if(allCrystalPatterns.Count > 0)
				{
					// Random patterns are added until their crystal counts reach
					// crystalsPerlapForGap; every pattern must report at least one crystal or this
					// loop cannot end.
					while(currTotalCrystals < crystalsPerlapForGap) 
					{
						int randID = Random.Range(0,allCrystalPatterns.Count);
						
						if(randID < allCrystalPatterns.Count)
						{
							currTotalCrystals += allCrystalPatterns[randID].GetNoOfCrystals();
							lapCrystalPatterns.Add(allCrystalPatterns[randID]);
						}
					}	
				}
				else
				{
					Debug.Log(" Crystal patterns not found, crystals could not be generated");
				}
				
				
				if(lapCrystalPatterns.Count>0)
				{
					// Patterns are spaced evenly: a 1100-unit path with a start distance of 100
					// and 10 patterns puts them 100 units apart.
					float distBtwPatterns = totalDistance /	lapCrystalPatterns.Count; 	
					
					GameObject	pickupObj = null;	//normal crystal

					for(int i = 0; i < pickUpMng.pickupsInfo.Length; i++)
					{
						if(pickUpMng.pickupsInfo[i].pickupTyp == PICKUPS.CRYSTAL)
						{
							pickupObj = pickUpMng.pickupsInfo[i].pickupPrefab;
						}
					}

					int currCrystalToGenerate = crystalsPerlap;
					if(currLap==1 )
						currCrystalToGenerate = lapCrystalls;

					if(pickupObj != null)
					{
						mainPath.GenerateCrystals(ref lapCrystalPatterns,currLap,distBtwPatterns,crystalGenStartDist,pickupObj,ref cryMng,currCrystalToGenerate);
					}
					else
					{
						Debug.Log(" Crystal prefab is empty, crystals could not be generated");
					}
				}
				lapCrystalPatterns.Clear();
			}
		}
		
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: Awake                                                                            ///////
	// DEF		   	: 		                                                                           ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// RequireComponent ensures a RaceManager sits on the same object; it is cached here before
		// Start uses it.
		rm = GetComponent<RaceManager>();
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: Start                                                                            ///////
	// DEF		   	: 		                                                                           ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void Start()
	{
		// Clears pairs left from a previous run before the singleton is published.
		DestroyExistingPlayersAndDinos();

		setupGame = this;
		
		if(PlayerProfile.profile!=null && PlayerProfile.profile.currTrack!=null)
		{
			// The objective is read before spawning because the guardian objective changes which
			// spawn points are kept and which dinosaurs are created.
			currRaceObjective = PlayerProfile.profile.currTrack.currObjective; 
		}
		
		// Tracks must be loaded before spawn points, since lane assignment reads the main path's
		// points.
		SetupTracks();
		InitializePlayerAndDinos();

		pickUpMng.Start();

		if(rm!=null)
		{
			// Tells the race manager that setup is complete once pairs are spawned and pickups are
			// started.
			rm.StateCompleted(RACE_STATES.RACE_SETUP);	
		}
		
		// The crystal manager must exist before crystal generation, which passes it by reference
		// to the patterns.
		cryMng = new CrystalManager();		
		InitializeCrystals();

		// The particle manager is looked up by GameObject name; if that object lacks the
		// component, only an error is logged.
		GameObject obj = GameObject.Find("ParticleManager");
		particleMgr = obj.GetComponent<ParticleManager>();
		if(particleMgr == null)
		{
			Debug.LogError("Particle manager is NULL");
		}
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: Update                                                                           ///////
	// DEF		   	: 		                                                                           ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void Update()
	{
		// Re-armed to true every frame.
		checkWrongDirection=true;
		pickUpMng.Update();
	}
	
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: OnDisable                                                                        ///////
	// DEF		   	: 		                                                                           ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	void OnDisable()
	{
		// Destroys all pairs, shuts down pickups and clears the controller registry whenever the
		// component is disabled.
		DestroyExistingPlayersAndDinos();	
		pickUpMng.OnDisable();
		Controller.Clear();
	}	

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// FN_DEF	   	: PauseOnStart                                                                     ///////
	// DEF		   	: 		                                                                           ///////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////	
	public bool PauseOnStart(bool pause)
	{
		// Forwards to the race manager and returns false when there is none.
		if(rm != null)
		{
			return rm.PauseRaceStart(pause);
		}			
		
		return false;
	}
};
