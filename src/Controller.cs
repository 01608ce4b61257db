/*
 * Tracks each racer's progress along a waypoint track, ranks the racers and attaches a rider to
 * the creature. Each Update runs a state machine over PathState. Initialization finds the main
 * track. On the main path the racer's flattened position is projected onto the segment from
 * prevPoint to targetPoint, and the node index advances once the segment is passed. At a junction
 * both branches are tested until one is taken, and the side path later rejoins the main path. Slot
 * 0 of the paired arrays serves the main path and slot 1 the side path. SortPositions ranks the
 * shared static allControllers list by lap, then by remaining distance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Controller : DinoConstants
{

    public const float METERS_TO_KILOMETERS = 3.6f;         //1 meter/sec = 3.6 km/h
    public const float KILOMETERS_TO_METERS = 0.27777778f;  //1 km/h = 0.2777778 meters/sec
    public readonly string  IDLE               = "idle_01";
    public readonly string  BOOST_RUN          = "boost_run_01";
    public readonly string  BREAK_RUN          = "break_run_01";
    public readonly string  DUCK_RUN           = "duck_run_01";
    public readonly string  HURT_DOWN          = "hurt_down_01";
    public readonly string  HURT_UP            = "hurt_up_01";
    public readonly string  IN_AIR_IDLE        = "inAirIdle_01";
    public readonly string  JUMP_END           = "jump_end_01";
    public readonly string  JUMP_START         = "jump_start_01";
    public readonly string  RUN                = "run_01";
    public readonly string  RUN_LEFT           = "run_left_01";
    public readonly string  RUN_RIGHT          = "run_right_01";
   
    /// <summary>
    /// The states Update dispatches on. ON_NONE has no case in that switch, so a racer left in it
    /// does no path tracking. ON_INITIALIZE is the starting value of currState.
    /// </summary>
    public enum PathState
    {
        ON_NONE = -1,
        ON_INITIALIZE,
        ON_MAIN_PATH,
        ON_JUNCTION,
        ON_SIDE_PATH,
        ON_JOIN_MAIN_PATH,
    }

    /// <summary>
    /// These equal the array slots 0 and 1 below, which the code indexes with literal numbers.
    /// </summary>
    public const int MAIN_PATH = 0;
    public const int SIDE_PATH = 1;
    public float offSetFromPath = 0.0f;
    public float currSpeed   = 0.0f;
    protected ParticleManager particleMgr = null;

    public DriverController driver;
    public Transform _DriverTransform;
    /// <summary>
    /// SortPositions overwrites this with a zero-based rank, so the leader ends up with 0 even
    /// though it starts at 1.
    /// </summary>
    protected int myRacePosition = 1;
    protected int myTargetPosition = 1;
    protected float stoneHitTime = 0.0f;
    protected float mainPathForcedTime = 0.0f;
    protected float mainPathForcedDuration = 4.0f;
    protected SoundManager soundMgr = null;
    protected PathState currState = PathState.ON_INITIALIZE;
    public bool isAvatar = false;
    public DINOS dinoType;

    public int CrystalsCollected = 0;

    public int lapNumber = 1;
    public float GameStartTime = 0.0f;
    public float lapStartTime = 0.0f;
    /// <summary>
    /// Grows by Time.deltaTime each Update while updateLapTime is set. OnLapCompleted folds it into
    /// bestLapTime and totalTime, then zeroes it.
    /// </summary>
    public float m_LapTime = 0;
    protected bool updateLapTime = false;
    /// <summary>
    /// Starts at the game's maximum time, so the first completed lap under that limit becomes the
    /// best lap.
    /// </summary>
    public float bestLapTime = ApplicationManager.MAX_GAME_TIME;
    public float totalTime = 0.0f;
    public Vector3 spwPntsMid = new Vector3();
    /// <summary>
    /// Read from the current path's distances at the current node index and treated as the distance
    /// left from that node to the path's end. Added to distanceToNextNode, it gives the ranking
    /// key, where smaller means further ahead.
    /// </summary>
    public float distanceToEndNode = 0;
    public float distanceToNextNode = 0;
    public float distanceToLine = 0;
    public Vector3 directionToLine = new Vector3();
    /// <summary>
    /// Used only in OnJunction: the racer must be this close to a branch's target node before that
    /// branch is taken.
    /// </summary>
    public float nodeTouchRadius = 10.0f;
    /// <summary>
    /// Length along the current segment from prevPoint to the racer's projected point. It is
    /// compared with distToTarget to decide when to advance.
    /// </summary>
    private float currDist = 0.0f;
    /// <summary>
    /// Makes the next OnMainPath or OnSidePath advance to the next node whatever the distance. It
    /// is cleared once used.
    /// </summary>
    protected bool forceNextPoint = false;

    protected trackPath mainPath;
    private trackPath nextPath;
    private childPathInfo nextPathInfo;

    private trackPath[] allTracks;
    public static List<Controller> allControllers = new List<Controller>();
    public static List<Controller> sortedPlayers = new List<Controller>();

    /// <summary>
    /// Points are stored flattened to y = 0. Vector3.zero in targetPoint and pointOnLine means the
    /// slot is not set yet, and several methods test for it.
    /// </summary>
    protected Vector3 [] targetPoint = new Vector3[2];
    protected Vector3[] prevPoint = new Vector3[2];
    protected Vector3[] targetDir = new Vector3[2];
    protected Vector3[] pointOnLine = new Vector3[2];
    private float[] distToTarget = new float[2];
    /// <summary>
    /// Current node index into each path's points: slot 0 into mainPath, slot 1 into nextPath.
    /// </summary>
    private int[] currIndex = new int[2];
    public bool isInWrongDirection = false;

    /// <summary>
    /// One-shot flag. OnJunction and OnJoinningMainPath do their setup work on the first frame
    /// after it is set, then clear it.
    /// </summary>
    private bool justEnteredJunction = true;

    private int startIndex = 0;
    private Vector3 myPos = new Vector3();
 
    /// <summary>
    /// While set, the first GetMainPathNextNode uses the racer's own position as prevPoint, because
    /// targetPoint[0] is still zero at that point.
    /// </summary>
    private bool justInitialized = false;
    private Vector3 tmpTarget = new Vector3();
    private Vector3 tmpPrevPoint = new Vector3();
    private Vector3 tmpMyPos = new Vector3();
    /// <summary>
    /// Set when the main index wraps past the last node. The lap is counted on the following
    /// GetMainPathNextNode call, which clears it.
    /// </summary>
    private bool lastNode = false;
    private Rect rectPos = new Rect();
    private float respawnTime = 0.0f;
    private bool isRespawning = false;
    private PICKUPS friendPicked = PICKUPS.NONE;

	/// <summary>
	/// While true, SortPositions returns at once, leaving sortedPlayers and every race position
	/// frozen.
	/// </summary>
	public static bool stopSortingPositions = false;



	public virtual void SetRacePosition(int pos) {
        myRacePosition = pos;
    }
    public virtual int GetRacePosition() {
        return myRacePosition;
    }

    public virtual void SetTargetPosition(int pos) {
        myTargetPosition = pos;
    }

    public virtual int GetTargetPosition() {
        return myTargetPosition;
    }

    /// <summary>
    /// By default the racer's own transform is returned. Subclasses can override this to return a
    /// specific bone.
    /// </summary>
    public virtual Transform GetFruitHitBone() {
        return transform;
    }
    /// <summary>
    /// Builds sortedPlayers by insertion. Each controller goes in front of the first entry it
    /// beats: a higher lap, or the same lap with less remaining distance. Otherwise it is appended,
    /// so ties stay in allControllers order. Example: A (lap 2, 50 left), B (lap 2, 30 left) and C
    /// (lap 1, 10 left) give B, A, C with ranks 0, 1 and 2.
    /// </summary>
    public static void SortPositions()
    {
		if(stopSortingPositions)
			return;

		sortedPlayers.Clear();
        foreach (Controller ctr in allControllers)
        {
            bool wasInserted = false;
            for (int i = 0; i < sortedPlayers.Count; i++)
            {
                if (ctr.lapNumber > sortedPlayers[i].lapNumber)
                {
                    sortedPlayers.Insert(i, ctr);
                    wasInserted = true;
                    break;
                }
                else if (ctr.lapNumber == sortedPlayers[i].lapNumber)
                {
                    // Remaining distance this lap: distance to the next node plus the path
                    // distance from that node to the end.
                    float dist = ctr.distanceToEndNode + ctr.distanceToNextNode;
                    float currDist = sortedPlayers[i].distanceToEndNode + sortedPlayers[i].distanceToNextNode;
                    if (dist < currDist)
                    {
                        sortedPlayers.Insert(i, ctr);
                        wasInserted = true;
                        break;
                    }
                }
            }
            if (!wasInserted)
            {
                sortedPlayers.Add(ctr);
            }
        }

        // Ranks are assigned as zero-based list indexes.
        for (int i = 0; i < sortedPlayers.Count; i++)
        {
            sortedPlayers[i].SetRacePosition(i);
        }

    }

    /// <summary>
    /// The lists are static and shared by every Controller, so they keep their contents until this
    /// is called.
    /// </summary>
    public static void Clear()
    {
        allControllers.Clear();
        sortedPlayers.Clear();
    }


    /// <summary>
    /// Depth-first search of the children of parent for a transform with this exact name, not
    /// counting parent itself. reqTrans is left unchanged when nothing matches.
    /// </summary>
    public bool GetTransByName(string name, Transform parent, ref Transform reqTrans)
    {
        int cnt = parent.GetChildCount();
        bool returnVal = false;
        for (int i = 0; i < cnt; i++)
        {
            Transform t = parent.GetChild(i);
            if (t.name == name)
            {
                reqTrans = t;
                return true;
            }
            // A match found deeper does not stop the loop, so a later sibling or its subtree that
            // also matches overwrites reqTrans.
            returnVal |= GetTransByName(name, t, ref reqTrans);
        }
        return returnVal;
    }

    /// <summary>
    /// Attaches the player to this creature's "chest_J" bone. It returns false when no such bone
    /// exists, but even then driver has already been taken from the player and given this
    /// creature's dinoType.
    /// </summary>
    public bool AddPlayer(GameObject player)
    {
        if (gameObject != null)
        {
            driver = player.GetComponent<DriverController>();
			if (driver != null) {
				driver.DinoType = dinoType;

			}
            Transform chestBone = null;
            GetTransByName("chest_J", gameObject.transform, ref chestBone);
            if (chestBone != null)
            {
                // The player is moved onto the bone before being parented to it, so it sits at the
                // bone's origin with no rotation of its own. Once seated, its root is the creature.
                player.transform.position = new Vector3(chestBone.position.x, chestBone.position.y, chestBone.position.z);
                player.transform.rotation = chestBone.rotation;
                player.transform.parent = chestBone;
                _DriverTransform = player.transform;
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// With a driver, reports the driver's charType; otherwise it reports this creature's dinoType.
    /// hasPlayer tells the caller which enum the id belongs to.
    /// </summary>
    public void GetHudType(ref bool hasPlayer, ref int id)
    {
        if (driver != null)
        {
            hasPlayer = true;
            id = (int)driver.charType;
        }
        else
        {
            hasPlayer = false;
            id = (int)dinoType;
            Debug.Log("id " + id);
        }
    }

    public PICKUPS FriendAssist {
        get { return friendPicked; }
        set { friendPicked = value; }
    }

    public float StoneHitTime {
        get { return stoneHitTime; }
    }


    /// <summary>
    /// Only records the hit time, which StoneHitTime exposes. Subclasses can override this to react
    /// to the hit.
    /// </summary>
    public virtual void HitByStone(Transform stone) {
        stoneHitTime = Time.time;
    }

    public float MainPathForcedTime {
        get { return mainPathForcedTime; }
    }

    /// <summary>
    /// Only records the time, which MainPathForcedTime exposes. Subclasses can override this.
    /// </summary>
    public virtual void ForceMainPath() {
        mainPathForcedTime = Time.time;
    }
    
    /// <summary>
    /// Finds the particle and sound managers by scene object name and logs an error when the object
    /// lacks the component.
    /// </summary>
    public virtual void Start () {
        GameObject obj = GameObject.Find("ParticleManager");
        particleMgr = obj.GetComponent<ParticleManager>();
        if (particleMgr == null) {
            Debug.LogError("Particle manager is NULL");
        }

        obj = GameObject.Find("SoundManager");
        soundMgr = obj.GetComponent<SoundManager>();
        if (soundMgr == null) {
            Debug.LogError("soundMgr manager is NULL");
        }

    }

    /// <summary>
    /// Zero-based index in the last sort. A racer not in the list gets the last index, which is -1
    /// when the list is empty.
    /// </summary>
    public int GetMyPosition()
    {
        for (int i = 0; i < sortedPlayers.Count; i++)
        {
            if (sortedPlayers[i] == this)
                return i;
        }
        return sortedPlayers.Count-1;
    }

    /// <summary>
    /// Walks forward through the nodes ahead of the racer and returns the first one more than
    /// spawnDistance ahead. It returns the zero vector with no mainPath, in the junction or
    /// initialize states, or when no node is far enough ahead. The distance to node ind is
    /// distanceToNextNode + distances[current] - distances[ind]. Example: 5 + 100 - 80 = 25, which
    /// beats a spawnDistance of 20.
    /// </summary>
    public Vector3 GetSpawnLocation(float spawnDistance)
    {
        Vector3 returnVal = new Vector3();
        if (mainPath == null)
            return returnVal;

        float calcDist = distanceToNextNode;
        if (currState == PathState.ON_SIDE_PATH && nextPathInfo != null)
        {
            int ind = currIndex[1];
            // When the side path's current target node is already far enough ahead, it is returned
            // directly.
            if (distanceToNextNode > spawnDistance)
            {
                returnVal.Set(nextPath.points[ind].x, nextPath.points[ind].y, nextPath.points[ind].z);
                return returnVal;
            }

            float prevDist = nextPath.distances[ind];
            // The side nodes are tried up to ChildEndNode, then the main path from the rejoin node
            // ParentEndNode to its end.
            for (ind = currIndex[1] + 1; ind < nextPathInfo.ChildEndNode; ind++)
            {
                calcDist = distanceToNextNode + prevDist - nextPath.distances[ind];
                if (calcDist > spawnDistance)
                {
                    returnVal.Set(nextPath.points[ind].x, nextPath.points[ind].y, nextPath.points[ind].z);
                    return returnVal;
                }
            }
            for (ind = nextPathInfo.ParentEndNode; ind < mainPath.distances.Count; ind++)
            {
                calcDist = distanceToNextNode + prevDist - mainPath.distances[ind];
                if (calcDist > spawnDistance)
                {
                    returnVal.Set(mainPath.points[ind].x, mainPath.points[ind].y, mainPath.points[ind].z);
                    return returnVal;
                }
            }
            // prevTotalDist is the distance ahead of the main path's last node. The search then
            // wraps to the start of the next lap and measures from node 0.
            float prevTotalDist = distanceToNextNode + prevDist - mainPath.distances[mainPath.distances.Count - 1];
            prevDist = mainPath.distances[0];
            for (ind = 1; ind < mainPath.distances.Count; ind++)
            {
                calcDist = prevTotalDist + prevDist - mainPath.distances[ind];
                if (calcDist > spawnDistance)
                {
                    returnVal.Set(mainPath.points[ind].x, mainPath.points[ind].y, mainPath.points[ind].z);
                    return returnVal;
                }
            }
        }
        else if (currState == PathState.ON_MAIN_PATH || currState == PathState.ON_JOIN_MAIN_PATH)
        {
            // On the main path, the search starts at the node after the current target and wraps
            // past the end in the same way as above.
            int ind = currIndex[0];
            float prevDist = mainPath.distances[ind];
            for (ind = currIndex[0]+1; ind < mainPath.distances.Count; ind++)
            {
                calcDist = distanceToNextNode + prevDist - mainPath.distances[ind];
                if (calcDist > spawnDistance)
                {
                    returnVal.Set(mainPath.points[ind].x, mainPath.points[ind].y, mainPath.points[ind].z);
                    return returnVal;
                }
            }
            float prevTotalDist = distanceToNextNode + prevDist - mainPath.distances[mainPath.distances.Count - 1];
            prevDist = mainPath.distances[0];
            for (ind = 1; ind < mainPath.distances.Count; ind++)
            {
                calcDist = prevTotalDist + prevDist - mainPath.distances[ind];
                if (calcDist > spawnDistance)
                {
                    returnVal.Set(mainPath.points[ind].x, mainPath.points[ind].y, mainPath.points[ind].z);
                    return returnVal;
                }
            }
        }
        return returnVal;
    }

    /// <summary>
    /// This is the same sum SortPositions uses as its ranking key.
    /// </summary>
    public float GetTotalDistanceToEndNode()
    {
        return distanceToEndNode + distanceToNextNode;
    }

    /// <summary>
    /// Picks the child path whose ParentStartNode is the smallest at or after the current main
    /// index; on a tie, the first in the list wins. Both nextPath and nextPathInfo stay null when
    /// no junction lies ahead.
    /// </summary>
    private void GetNextJunction()
    {
        if (mainPath == null)
            return;

        nextPath = null;
        nextPathInfo = null;
        childPathInfo info = null;
        for (int i = 0; i < mainPath.childPaths.Count; i++)
        {
            info = mainPath.childPaths[i];
            if (info.ParentStartNode >= currIndex[0])
            {
                if (nextPathInfo == null)
                    nextPathInfo = info;
                if (nextPathInfo.ParentStartNode > info.ParentStartNode)
                    nextPathInfo = info;
            }
        }

        if (nextPathInfo != null)
        {
            nextPath = SetupGame.setupGame.GetPath(nextPathInfo.childID);
        }
    }

	/// <summary>
	/// Counts the lap, updates the best lap before adding to the total, and restarts lap timing.
	/// For the player's avatar, the new lap number is also pushed to SetupGame.
	/// </summary>
	public virtual void OnLapCompleted()
	{
		lapNumber++;
		if (m_LapTime < bestLapTime)
		{
			bestLapTime = m_LapTime;
		}
		totalTime += m_LapTime;
		lapStartTime = Time.time;
		m_LapTime = 0;
		lastNode = false;

		if (isAvatar)
        {

			if(SetupGame.setupGame != null)
			{
				SetupGame.setupGame.LAP_NUMBER = lapNumber;
			}
		}


	}

    /// <summary>
    /// Loads main node currIndex[0] as the new target and shifts the old target into prevPoint.
    /// Past the last node, the index wraps to 0, the junction search restarts for the new lap and
    /// lastNode is set. Example: with 90 points, index 90 wraps to 0, and the call after that
    /// counts the lap.
    /// </summary>
    private void GetMainPathNextNode()
    {
        if (mainPath != null && mainPath.points.Count > 0)
		{
			if(lastNode)
			{
				OnLapCompleted();
			}

			int ind = currIndex[0];

			if (ind >= mainPath.points.Count)
			{
				ind = currIndex[0] = 0;
				distanceToEndNode = 0;
				lastNode = true;
				GetNextJunction();
			}
			else
			{
				distanceToEndNode = mainPath.distances[ind];
			}

            prevPoint[0].Set(targetPoint[0].x, 0, targetPoint[0].z);
            targetPoint[0].Set(mainPath.points[ind].x, 0, mainPath.points[ind].z);

            if (justInitialized)
            {
                prevPoint[0].Set(transform.position.x, 0, transform.position.z);
                justInitialized = false;
            }


            // A zero projection means none has been made since start or since the last junction
            // reset, so the segment is measured from prevPoint. Otherwise distToTarget is measured
            // from the racer's last projected point.
            if (pointOnLine[0] == Vector3.zero)
            {
                targetDir[0] = (targetPoint[0] - prevPoint[0]).normalized;
                distanceToNextNode = distToTarget[0] = Vector3.Distance(prevPoint[0], targetPoint[0]);
            }
            else
            {
                targetDir[0] = (targetPoint[0] - pointOnLine[0]).normalized;
                distanceToNextNode = distToTarget[0] = Vector3.Distance(pointOnLine[0], targetPoint[0]);
            }
		}
    }

	
    /// <summary>
    /// Same as GetMainPathNextNode for slot 1. Running off the end of the side path moves to
    /// ON_JOIN_MAIN_PATH instead of wrapping.
    /// </summary>
    private void GetSidePathNextNode()
    {
        if (nextPath != null && nextPath.points.Count > 0)
        {

            int ind = currIndex[1];

            if (ind >= nextPath.points.Count)
            {
                currState = PathState.ON_JOIN_MAIN_PATH;
                justEnteredJunction = true;
                return;
            }

            prevPoint[1].Set(targetPoint[1].x, 0, targetPoint[1].z);
            targetPoint[1].Set(nextPath.points[ind].x, 0, nextPath.points[ind].z);
            targetDir[1] = (targetPoint[1] - prevPoint[1]).normalized;
            distanceToNextNode = distToTarget[1] = Vector3.Distance(prevPoint[1], targetPoint[1]);
            distanceToEndNode = nextPath.distances[ind];

        }
    }

    /// <summary>
    /// Runs just after the main index advances. Once it passes the next junction's ParentStartNode,
    /// the racer enters ON_JUNCTION. The main index jumps to ParentSidePathEqual, or only
    /// increments when that is -1 or out of range. Clearing both projections makes the next-node
    /// distances measure from prevPoint.
    /// </summary>
    private void CheckForStartJunction()
    {
        if ((nextPath != null) && (nextPathInfo != null) &&
           (currIndex[0] > nextPathInfo.ParentStartNode) 
           )
        {
            if(nextPathInfo.ChildStartNode >= nextPath.points.Count)
                return;

            if (nextPathInfo.ParentSidePathEqual == -1 || nextPathInfo.ParentSidePathEqual >= mainPath.points.Count)
            {
                currIndex[0]++;
            }
            else
            {
                currIndex[0] = nextPathInfo.ParentSidePathEqual;
            }
            
            pointOnLine[0].Set(0, 0, 0);
            pointOnLine[1].Set(0, 0, 0);
            justEnteredJunction = true;
            currState = PathState.ON_JUNCTION;
        }
    }

    /// <summary>
    /// Returns true once the side index has passed ChildEndNode and the rejoin node lies within the
    /// main path. OnSidePath then skips loading another side node.
    /// </summary>
    private bool CheckForEndJunction()
    {

        if (mainPath != null && nextPathInfo != null)
        {
            if(currIndex[1] > nextPathInfo.ChildEndNode && nextPathInfo.ParentEndNode < mainPath.points.Count)
            {    
            currState = PathState.ON_JOIN_MAIN_PATH;
            justEnteredJunction = true;
            return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the first track flagged isMainPath. Without SetupGame the state stays ON_INITIALIZE, so
    /// this runs again on the next frame.
    /// </summary>
    private void OnInitializePath()
    {
        if (SetupGame.setupGame != null)
        {
            allTracks = SetupGame.setupGame.tracks;
            if (allTracks != null)
            {
                for (int i = 0; i < allTracks.Length; i++)
                {
                    if (allTracks[i].isMainPath)
                    {
                        mainPath = allTracks[i];
                        currIndex[0] = startIndex;
                        lapNumber = 1;
                        GameStartTime = Time.time;
                        lapStartTime = Time.time;
                        justInitialized = true;
                        break;
                    }
                }
            }

            GetMainPathNextNode();
            GetNextJunction();
            currState = PathState.ON_MAIN_PATH;
        }
    }

    /// <summary>
    /// Projects the flattened position onto the line through prevPoint and targetPoint. Example:
    /// prev (0,0,0), target (10,0,0), racer (7,0,3). Then calc = 7, pointOnLine = (7,0,0),
    /// distanceToNextNode = 3, distanceToLine = 3 and currDist = 7, which is below 10, so there is
    /// no advance yet.
    /// </summary>
    private void OnMainPath()
    {
        int ind = 0;
        if (targetPoint[ind] != Vector3.zero)
        {
            myPos.Set(transform.position.x, 0, transform.position.z);

            float calc = Vector3.Dot(myPos - prevPoint[ind], (targetPoint[ind] - prevPoint[ind]).normalized);
            pointOnLine[ind] = prevPoint[ind] + ((targetPoint[ind] - prevPoint[ind]).normalized * calc);
            distanceToNextNode = Vector3.Distance(pointOnLine[ind], targetPoint[ind]);

            distanceToLine = Vector3.Distance(pointOnLine[ind], myPos);
            directionToLine = myPos - pointOnLine[ind];

            currDist = Vector3.Distance(prevPoint[ind], pointOnLine[ind]);

            // Facing more than 110 degrees away from the segment blocks advancing. When the check
            // is off, the last computed value is kept.
            if (SetupGame.setupGame.checkWrongDirection)
            {
                isInWrongDirection = Vector3.Angle(transform.forward, targetPoint[ind] - prevPoint[ind]) > 110;
            }

            if (!isInWrongDirection)
            {
                if (currDist >= distToTarget[ind] * 1f || forceNextPoint)
                {
                    currIndex[ind]++;
                    if (currIndex[ind] > 89)
                    {
                        Debug.Log(currIndex);
                    }
                    // This runs before GetMainPathNextNode, so the target that gets loaded
                    // reflects any index jump made for a junction.
                    CheckForStartJunction();
                    GetMainPathNextNode();
                    forceNextPoint = false;
                }
            }
            else
            {
                Debug.Log("Is in wrong Dir " + currState);
            }

            tmpMyPos.Set(myPos.x, transform.position.y + 3.0f, myPos.z);
            tmpPrevPoint.Set(prevPoint[ind].x, tmpMyPos.y, prevPoint[ind].z);
            Debug.DrawLine(tmpPrevPoint, tmpMyPos, Color.blue);

            // pointOnLine keeps this raised height until it is recomputed on the next frame.
            pointOnLine[ind].y = tmpMyPos.y;
            tmpTarget.Set(targetPoint[ind].x, tmpMyPos.y, targetPoint[ind].z);
            Debug.DrawLine(pointOnLine[ind], tmpTarget, Color.red);

            Debug.DrawLine(tmpPrevPoint, tmpTarget, Color.red);
            Debug.DrawLine(tmpPrevPoint, pointOnLine[ind], Color.white);
        }
    }

    /// <summary>
    /// The first frame seeds the side slot at ChildStartNode, with prevPoint copied from the main
    /// slot so both branches start from the same point. Later frames test both slots. A branch is
    /// taken when its segment is completed within nodeTouchRadius of its target. If both qualify in
    /// one frame, slot 1 runs last and its state wins.
    /// </summary>
    private void OnJunction()
    {
        if (justEnteredJunction)
        {
            int ind = currIndex[1] = nextPathInfo.ChildStartNode;
            if (ind < nextPath.points.Count)
            {
                prevPoint[1].Set(prevPoint[0].x, 0, prevPoint[0].z);
                targetPoint[1].Set(nextPath.points[ind].x, 0, nextPath.points[ind].z);
                targetDir[1] = (targetPoint[1] - prevPoint[1]).normalized;
                distanceToNextNode = distToTarget[1] = Vector3.Distance(prevPoint[1], targetPoint[1]);
                distanceToEndNode = nextPath.distances[ind];
            }
            justEnteredJunction = false;
        }
        else
        {
            int ind = 0;
            myPos.Set(transform.position.x, 0, transform.position.z);
            if (SetupGame.setupGame.checkWrongDirection)
            {
                // Only the main slot's direction is checked here, with a looser 120-degree limit.
                isInWrongDirection = Vector3.Angle(transform.forward, targetPoint[ind] - prevPoint[ind]) > 120;
            }
            if (!isInWrongDirection)
            {
                // The loop stops early at a slot whose target is still zero.
                while (targetPoint[ind] != Vector3.zero)
                {
                    Vector3 pointOnSegment = prevPoint[ind] + Vector3.Project(myPos - prevPoint[ind], targetDir[ind]);

                    distanceToNextNode = Vector3.Distance(pointOnSegment, targetPoint[ind]);

                    distanceToLine = Vector3.Distance(pointOnSegment, myPos);
                    directionToLine = myPos - pointOnSegment;

                    currDist = Vector3.Distance(prevPoint[ind], pointOnSegment);
                    if (currDist >= distToTarget[ind] && distanceToNextNode < nodeTouchRadius)
                    {
                        currIndex[ind]++;

                        if (ind == 0)
                        {
                            currState = PathState.ON_MAIN_PATH;
                            GetNextJunction();
                            GetMainPathNextNode();
                        }
                        else if (ind == 1)
                        {
                            currState = PathState.ON_SIDE_PATH;
                            GetSidePathNextNode();
                            CheckForEndJunction();
                        }

                    }


                    tmpMyPos.Set(myPos.x, transform.position.y + 3.0f, myPos.z);
                    tmpPrevPoint.Set(prevPoint[ind].x, tmpMyPos.y, prevPoint[ind].z);
                    Debug.DrawLine(tmpPrevPoint, tmpMyPos, Color.blue);

                    tmpTarget.Set(targetPoint[ind].x, tmpMyPos.y, targetPoint[ind].z);
                    if (ind == 0)
                    {
                        Debug.DrawLine(tmpPrevPoint, tmpTarget, Color.red);
                    }
                    else
                    {
                        Debug.DrawLine(tmpPrevPoint, tmpTarget, Color.yellow);
                    }

                    ind++;
                    if (ind >= targetPoint.Length)
                        break;
                }
            }
            else
            {
                Debug.Log("Is in wrong Dir " + currState);
            }

        }
    }

    /// <summary>
    /// Mirrors OnMainPath for slot 1. On advancing, the end of the branch is checked before another
    /// side node is loaded.
    /// </summary>
    private void OnSidePath()
    {
        int ind = 1;
        if (targetPoint[ind] != Vector3.zero)
        {
            myPos.Set(transform.position.x, 0, transform.position.z);

            float calc = Vector3.Dot(myPos - prevPoint[ind], (targetPoint[ind] - prevPoint[ind]).normalized);
            pointOnLine[ind] = prevPoint[ind] + ((targetPoint[ind] - prevPoint[ind]).normalized * calc);
            distanceToNextNode = Vector3.Distance(pointOnLine[ind], targetPoint[ind]);

            distanceToLine = Vector3.Distance(pointOnLine[ind], myPos);
            directionToLine = myPos - pointOnLine[ind];

            currDist = Vector3.Distance(prevPoint[ind], pointOnLine[ind]);
            if (SetupGame.setupGame.checkWrongDirection)
            {
                isInWrongDirection = Vector3.Angle(transform.forward, targetPoint[ind] - prevPoint[ind]) > 110;
            }
            if (!isInWrongDirection)
            {
                if (currDist >= distToTarget[ind] * 1f || forceNextPoint)
                {
                    currIndex[ind]++;
                    if (!CheckForEndJunction())
                    {
                        GetSidePathNextNode();
                    }

                    forceNextPoint = false;
                }
            }
            else
            {
                Debug.Log("Is in wrong Dir " + currState);
            }

            tmpMyPos.Set(myPos.x, transform.position.y + 3.0f, myPos.z);
            tmpPrevPoint.Set(prevPoint[ind].x, tmpMyPos.y, prevPoint[ind].z);
            Debug.DrawLine(tmpPrevPoint, tmpMyPos, Color.blue);

            pointOnLine[ind].y = tmpMyPos.y;
            tmpTarget.Set(targetPoint[ind].x, tmpMyPos.y, targetPoint[ind].z);
            Debug.DrawLine(pointOnLine[ind], tmpTarget, Color.yellow);

            Debug.DrawLine(tmpPrevPoint, tmpTarget, Color.red);
            Debug.DrawLine(tmpPrevPoint, pointOnLine[ind], Color.white);

        }
    }

    /// <summary>
    /// Sets the main index to the rejoin node and copies the last side target into targetPoint[0].
    /// GetMainPathNextNode then shifts that target into prevPoint[0], so the first main segment
    /// runs from the last side node to the rejoin node.
    /// </summary>
    private void OnJoinningMainPath()
    {
        if (justEnteredJunction)
        {
            pointOnLine[0].Set(0, 0, 0);
            pointOnLine[1].Set(0, 0, 0);
            currIndex[0] = nextPathInfo.ParentEndNode;
            targetPoint[0].Set(targetPoint[1].x, 0, targetPoint[1].z);
            GetMainPathNextNode();
            GetNextJunction();
            currState = PathState.ON_MAIN_PATH;
            justEnteredJunction = false;
        }
    }

    /// <summary>
    /// Update re-enables every child renderer 1.8 seconds after this call.
    /// </summary>
    public void OnRespawning()
    {
        respawnTime = Time.time;
        isRespawning = true;
    }

    /// <summary>
    /// Drops the racer onto whatever lies below by casting down from its position before the 1-unit
    /// lift, and clears rigidbody velocity on a hit. With no hit, the racer is put back where it was.
    /// </summary>
    public void AdjustSpawnHeight()
    {
        Vector3 startPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        RaycastHit hit;
        if (Physics.Raycast(startPos, -Vector3.up, out hit))
        {
            transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z);
            if (rigidbody != null)
                rigidbody.velocity = new Vector3();
            
        }
        else
        {
            transform.position = new Vector3(startPos.x, startPos.y, startPos.z);
        }        

    }

	// Update is called once per frame
	public virtual void Update () {
        // While still initializing, AdjustSpawnHeight runs every frame, including the frame on
        // which initialization succeeds.
        switch (currState)
        {
            case PathState.ON_INITIALIZE:
                OnInitializePath();
                AdjustSpawnHeight();
                break;
            case PathState.ON_MAIN_PATH:
                OnMainPath();
                break;
            case PathState.ON_JUNCTION:
                OnJunction();
                break;
            case PathState.ON_SIDE_PATH:
                OnSidePath();
                break;
            case PathState.ON_JOIN_MAIN_PATH:
                OnJoinningMainPath();
                break;
        }

        if (updateLapTime)
        {
            m_LapTime += Time.deltaTime;
        }

        if (isRespawning)
        {
            if (respawnTime + 1.8f < Time.time)
            {
                Renderer[] nRender = GetComponentsInChildren<Renderer>();
                foreach (Renderer r in nRender)
                {
                    r.enabled = true;
                }
                isRespawning = false;
            }
        }
	}

    /// <summary>
    /// Converts the racer's position to a GUI rect. WorldToScreenPoint measures y from the bottom
    /// of the screen, while GUI rects measure it from the top.
    /// </summary>
    private void OnGUI()
    {
        if (Camera.allCameras.Length > 0)
        {
            Vector3 screen = Camera.allCameras[0].WorldToScreenPoint(transform.position);
            rectPos.x = screen.x;
            rectPos.y = Screen.height - screen.y;
            rectPos.width = 120;
            rectPos.height = 50;
        }
    }

    public virtual void SetSpeed(float speed) {

        m_Speed = speed;

    }

    public float m_Speed;
    public bool bInWater;

    /// <summary>
    /// Only colliders whose name contains "Water" set the flag, but leaving any trigger clears it.
    /// Staying in water sets it again on the next stay callback.
    /// </summary>
    protected void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name.Contains("Water"))
        {
            bInWater = true;
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        bInWater = false;
    }

    /// <summary>
    /// This is not a Unity message name, so it only runs when called explicitly. During
    /// ON_JUNCTION, a "SidePath" or "MainPath" trigger commits the racer to that branch.
    /// targetPoint is set to the racer's position so the next node load turns it into prevPoint,
    /// and the new segment starts where the racer is.
    /// </summary>
    public void TriggerEnter(Collider other) {
        if (other.gameObject.name == "SidePath")
        {
            if (currState == PathState.ON_JUNCTION)
            {
                currIndex[1]++;
                currState = PathState.ON_SIDE_PATH;
                targetPoint[1].Set(transform.position.x, 0, transform.position.z);
                pointOnLine[0].Set(0, 0, 0);
                pointOnLine[1].Set(0, 0, 0);
                 
                GetSidePathNextNode();
                CheckForEndJunction();
            }
        }
        else if (other.gameObject.name == "MainPath")
        {
            if (currState == PathState.ON_JUNCTION)
            {
                Debug.Log("MainPath");
                currIndex[0]++;
                currState = PathState.ON_MAIN_PATH;
                targetPoint[0].Set(transform.position.x, 0, transform.position.z);
                pointOnLine[0].Set(0, 0, 0);
                pointOnLine[1].Set(0, 0, 0);
                GetNextJunction();
                GetMainPathNextNode();
            }
        }
    }
}
