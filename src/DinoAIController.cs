/*
 * DinoAIController.cs
 * 
 * Controls AI dino's behavior and movement based upon the leader player 
 * and its current position (i.e. relative to other AI dino's) in the race.
 *
**/

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives one computer-controlled dino. Update picks a target point on the current path, shifted
/// sideways by an offset, and tunes a speed bonus. FixedUpdate then steers the rigidbody toward
/// that point, plays out scripted jumps and restores the collider after a crouch. The instance
/// stored in aiController also sorts every AI dino into a skill group, and each group uses its own
/// distance band relative to the avatar dino.
/// </summary>
public class DinoAIController : Controller {

	public float SpeedRatio = 0.7f;
	public float AccelerationRatio = 1.0f;
	public float AgilityRatio = 0.1f;
	public float ProbabilityJumpMiss = 0.2f;
	public float ProbabilityMossPit = 0.2f;
	public float ProbabilityShortcut = 0.2f;
	private NavMeshAgent agent;
	public float UpdateInterval = 0.5f;					// how often to update AI
	public float TurnSpeed = 120.0f;					// turning agility (in degrees/s)
	public float MaxSpeed = 30.0f;						// max running speed
	public float currSpeedThreshold = 1.0f;
	public float forwardAcceleration = 300.0f;
	public float Acceleration = 6.0f;			// how fast the dino speeds up
	public AnimationCurve runAnimSpeed = new AnimationCurve ();
	private eDINOAISTATES m_DinoState;
	private DinoController avatarDinoController;
	private CapsuleCollider myCollider;
	/// <summary>
	/// Forward speed that FixedUpdate adjusts every running step. Collisions and stone hits also
	/// change it. It is clamped to at least 15 before it is used for movement.
	/// </summary>
	public float reqSpeed;
	public float GravitationalForce = 20f;
	public AnimationCurve jumpY = new AnimationCurve (); // curve to represent how jump takes place on Y (always start at 0 and end at 1)
	public float jumpDistance = 50.0f;		// jump distance
	[HideInInspector]
	public EDinoPlayerState m_currentPlayerState;
	[HideInInspector]
	public bool isGrounded = false;
	[HideInInspector]
	public bool isJumpping = false;
	[HideInInspector]
	public bool isCrouching = false;
	[HideInInspector]
	public float m_JumpStartY=0.0f;
	private Vector3 startPos=new Vector3();
	private Vector3 prevVel=new Vector3();
	private Vector3 prevPos=new Vector3();
	/// <summary>
	/// Forward distance covered so far in the current jump. The step's advance is this value minus
	/// jumpLastDistPerc.
	/// </summary>
	public float jumpDistPerc = 0.0f;
	public float jumpLastDistPerc = 0.0f;
	private float CurrTime = 0.0f;
	private float CurrY = 0.0f;
	public float jumpAnimDuration = 0.0f;
	/// <summary>
	/// Set to 1 while a jump is in progress and back to 0 on landing. JumpAnimationController reads
	/// it to keep the jump-start clip fading in.
	/// </summary>
	private int jumpState = 0;
	private float jumpStartDuration = 0.0f;
	private float m_TimeInterval;					// time remaining before next update
	/// <summary>
	/// Indexed by the integer value of an eDINOAISTATES in the private SetSpeed overload. It holds
	/// 0, 0.8, 1 and 1.25 times the m_Speed value read in Start.
	/// </summary>
	private float[] m_ActorSpeed;
	private float crossFadetime;
	private List<Vector3> points = new List<Vector3> ();
	private float colliderPrevRadius = 0.0f;
	private float colliderPrevYOffSet = 0.0f;
	private float crouchStartTime = 0.0f;
	/// <summary>
	/// The path state GetNextGoal last acted on. pathIndex is re-chosen only when currState differs
	/// from it.
	/// </summary>
	private Controller.PathState lastPathState = PathState.ON_NONE;
	/// <summary>
	/// Path target flattened to this dino's own height. It is compared with aiPrevTargetPoint to
	/// detect when the base class has moved on to a new point.
	/// </summary>
	private Vector3 aiTargetPoint= new Vector3();
	private Vector3 aiPrevTargetPoint= new Vector3();
	/// <summary>
	/// Point FixedUpdate actually steers at. It stays at zero until GetNextGoal first sets it, and
	/// FixedUpdate does nothing while it is zero.
	/// </summary>
	private Vector3 currTrgPoint= new Vector3();
	private int pathIndex = 0;
	/// <summary>
	/// lastOffsetTime plus offsetDelayTime sets when GetNextGoal next picks a new lateral offset.
	/// </summary>
	private float lastOffsetTime = 25.0f;
	private float offsetDelayTime = 25.0f;
	private bool useNavMesh = false;
	public float CrouchBlendTime = 0.2f;
	public float stoneHitSpeedReduce = 5.0f;
	public float wallsHitMinSpeed = 10.0f;
	public float otherDinoHitMinSpeed = 15.0f;
	public float TimeToCrouch;

	private float frontDinoDist = 50.0f;
	private float backDinoDist = 50.0f;
	/// <summary>
	/// Bounds and per-call step for speedVariation. FixedUpdate adds speedVariation on top of
	/// reqSpeed.
	/// </summary>
	private float speedVariationMin = -5.0f;
	private float speedVariationMax = 10.0f;
	private float speedVariationStep = 0.5f;
	private Rect rectPos2 = new Rect();

	// stuck detection through distance change per time
	public Vector3 lastPosition= new Vector3();
	/// <summary>
	/// Stuck detection works like this: if the dino moves no more than 0.25 units from lastPosition
	/// for struckWaitTime seconds, CheckRespawnOnStruck puts it back on the path.
	/// </summary>
	private float diffDist = 0.0f;
	private float timeOfStruck = 0.0f;
	private float struckWaitTime = 3.0f;
	private float inCollisionSateTime = 0.0f;
	private bool isStruck = false;

	//AI manager 
	public enum AIManagerStates {
		INITIALIZE,
		RACE_IN_PROGRESS,
		RACE_ENDING_STATE,
	}
	/// <summary>
	/// Skill groups assigned by SetAIGroups. NONE means not yet assigned, and UpdateCurrentDinoAI
	/// does nothing until a real group is set.
	/// </summary>
	public enum AIGroups {
		BACK_GROUP = 0,
		MIDDLE_GROUP = 1,
		ADVANCED_GROUP = 2,
		NEAR_GROUP = 3,
		NONE = 4,
		COUNT = 5,
	};
	
	/// <summary>
	/// Shared manager instance. Every Start overwrites it, so the dino whose Start ran last is the
	/// one that runs UpdateAIManager and GeneratePositions.
	/// </summary>
	public static DinoAIController aiController;
	/// <summary>
	/// Starts at -30 so that with a 30 second delay the first GeneratePositions call already passes
	/// its timer check.
	/// </summary>
	public static float timeEvalPos = -30.0f;	
	public static float delayEvalPos = 30.0f;
	public static float distVariation = 10.0f;
	private float speedVariation = 0.0f;
	private AI_GOAL myGoal = AI_GOAL.NONE;
	private int playersInEachGroup = 1;
	private List<DinoAIController> allAiContr = new List<DinoAIController>();
	[HideInInspector]
	private AIGroups currAiGrp = AIGroups.NONE;
	/// <summary>
	/// Spread, in path distance units, of where each group places itself relative to the avatar.
	/// UpdateCurrentDinoAI shrinks it for NEAR_GROUP.
	/// </summary>
	private float totalOffSetSpan = 350.0f;
	private float skillVariationSpan = 100.0f;
	public float totalRaceDistance=0.0f;
	public AIManagerStates currMngState= AIManagerStates.INITIALIZE;

	public enum DinoAIStates{
		INITIAL_STATE = 0,
		RACE_IN_FIRST_PHASE,
		RACE_IN_MIDDLE_PHASE,
		RACE_IN_FINAL_PHASE,
		AFTER_RACE_STATE,
	};
	/// <summary>
	/// Values kept by UpdateCurrentDinoAI for its offset calculation.
	/// </summary>
	private float minOffSet =0.0f; 
	private float currOffSet = 0.0f;
	private float startPercent = 0.0f;
	private DinoAIStates currAiState = DinoAIStates.INITIAL_STATE;
	public float firstPhaseDuration = 5.0f;
	private float firstPhaseStartTime=0.0f;
	private float avatarRemainingDist = 0.0f;
	private float offSetPercent = 0.0f;
	private float diffInDist =0.0f;
	private float remainingDist =0.0f;


	/// <summary>
	/// Caches the collider early. Start fetches it again.
	/// </summary>
	void Awake () {
		myCollider = GetComponent<CapsuleCollider>();
	}

	// Use this for initialization
	override public void Start () {
		base.Start ();

		// NavMesh steering is used only when the scene's SetupGame asks for it. Otherwise only the
		// rigidbody path in FixedUpdate moves the dino.
		if (SetupGame.setupGame != null)
		{
			useNavMesh = SetupGame.setupGame.useNavMesh;
		}

		if (useNavMesh)
		{
			agent = GetComponent<NavMeshAgent>();
			agent.speed = m_Speed;
		}

		// The jump curve and run speed curve are taken from the DinoController on the same object,
		// so that component must be present.
		jumpY = gameObject.GetComponent<DinoController>().jumpY;
		runAnimSpeed = gameObject.GetComponent<DinoController>().runAnimSpeed;
		myCollider = GetComponent<CapsuleCollider>();
		
		m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_idle;

		// prepare the interval tile
		m_TimeInterval = UpdateInterval;

		// prepare the speed array
		m_ActorSpeed = new float[] { 0.0f, m_Speed * 0.8f, m_Speed, m_Speed * 1.25f };

		// Integer Range, so the first lateral offset change waits 3, 4 or 5 seconds. crossFadetime
		// is a float in [0, 3].
		offsetDelayTime = Random.Range (3, 6);
		crossFadetime = Random.Range (0.0f, 3.0f);
		
		animation[IDLE].wrapMode = WrapMode.Loop;
		animation[RUN].wrapMode = WrapMode.Loop;
		animation[RUN_LEFT].wrapMode = WrapMode.Loop;
		animation[RUN_RIGHT].wrapMode = WrapMode.Loop;
		animation[JUMP_START].wrapMode = WrapMode.ClampForever;
		animation[JUMP_END].wrapMode = WrapMode.ClampForever;
		animation[DUCK_RUN].wrapMode = WrapMode.Loop;
		animation[BREAK_RUN].wrapMode = WrapMode.Loop;
		animation[HURT_DOWN].wrapMode = WrapMode.ClampForever;
		animation[HURT_UP].wrapMode = WrapMode.ClampForever;
		
		// Clips are assigned to layers: idle on -1, running and jump start on 1, and landing and
		// hurt on 10. Hurt and landing therefore play over the run clips instead of replacing
		// them.
		animation[IDLE].layer = -1;
		animation[RUN].layer = 1;
		animation[RUN_LEFT].layer = 1;
		animation[RUN_RIGHT].layer = 1;
		animation[DUCK_RUN].layer = 1;
		animation[BREAK_RUN].layer = 1;
		animation[JUMP_START].layer = 1;
		animation.SyncLayer (1);
		animation[JUMP_END].layer = 10;
		animation[HURT_DOWN].layer = 10;
		animation[HURT_UP].layer = 10;
		animation.SyncLayer (10);
		animation.Stop ();
		animation.Play (IDLE);

		if (_DriverTransform != null)
		{
			_DriverTransform.animation[IDLE].wrapMode = WrapMode.Loop;
			_DriverTransform.animation[RUN].wrapMode = WrapMode.Loop;
			_DriverTransform.animation[RUN_LEFT].wrapMode = WrapMode.Loop;
			_DriverTransform.animation[RUN_RIGHT].wrapMode = WrapMode.Loop;
			_DriverTransform.animation[JUMP_START].wrapMode = WrapMode.ClampForever;
			_DriverTransform.animation[JUMP_END].wrapMode = WrapMode.ClampForever;
			_DriverTransform.animation[DUCK_RUN].wrapMode = WrapMode.Loop;
			_DriverTransform.animation[BREAK_RUN].wrapMode = WrapMode.Loop;
			_DriverTransform.animation[HURT_DOWN].wrapMode = WrapMode.ClampForever;
			_DriverTransform.animation[HURT_UP].wrapMode = WrapMode.ClampForever;
			
			_DriverTransform.animation[IDLE].layer = -1;
			_DriverTransform.animation[RUN].layer = 1;
			_DriverTransform.animation[RUN_LEFT].layer = 1;
			_DriverTransform.animation[RUN_RIGHT].layer = 1;
			_DriverTransform.animation[DUCK_RUN].layer = 1;
			_DriverTransform.animation[BREAK_RUN].layer = 1;
			_DriverTransform.animation[JUMP_START].layer = 1;
			_DriverTransform.animation.SyncLayer (1);
			_DriverTransform.animation[JUMP_END].layer = 10;
			_DriverTransform.animation[HURT_DOWN].layer = 10;
			_DriverTransform.animation[HURT_UP].layer = 10;
			_DriverTransform.animation.SyncLayer (10);
			_DriverTransform.animation.Stop ();
			_DriverTransform.animation.Play (IDLE);
		}

		// Overrides the inspector speed, acceleration and turn rate with the first DinoLibrary
		// entry whose dinoType matches this dino.
		if (DinoLibrary.IsInitialized()) {
			
			for(int i=0; i<DinoLibrary.dl.dinoInfo.Length; i++){
				if(DinoLibrary.dl.dinoInfo[i].dinoType == dinoType){
					MaxSpeed = DinoLibrary.dl.dinoInfo[i].speed;
					Acceleration = DinoLibrary.dl.dinoInfo[i].acceleration;
					TurnSpeed = DinoLibrary.dl.dinoInfo[i].agility;
					break;
				}
			}	
		}
		aiController = this;
	}

	void FixedUpdate() {
	
		// No target has been chosen yet, so the dino is not moved.
		if (currTrgPoint == Vector3.zero) {
			return;
		}
		
		// After the final lap, Acceleration drops by 1 each physics step until it reaches 0. Then
		// speed is zeroed and movement stops.
		if (lapNumber > DinoConstants.MAX_LAPS) {
			if (Acceleration > 0.0f) {
				Acceleration--;
			}
			if (Acceleration <= 0.0f) {
				Acceleration = 0.0f;
				currSpeed = 0.0f;
				return;
			}
		}
		
		if (SetupGame.setupGame != null && 
		    SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_STARTED && 
		    SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_RUNNING) {
			return;
		}
		// Running branch. The required speed comes from comparing the time needed to turn toward
		// the target with the time needed to reach it.
		if (m_currentPlayerState==EDinoPlayerState.eDinoPlayerState_running) {
			
			Vector3 direction = (currTrgPoint- transform.position);
			Vector3 targetdir = direction.normalized;
			float targetAngle = Vector3.Angle (transform.forward, targetdir);
			Vector3 dir = Vector3.Cross(Vector3.up, transform.forward);
			float turnDir = Vector3.Dot(targetdir, dir) > 0.0f ? 1.0f : -1.0f;
			// Measured speed is the distance moved since the previous step divided by the step
			// time.
			currSpeed = Vector3.Distance (transform.position, prevPos) / Time.deltaTime;

			// Example: with a target 60 degrees off and TurnSpeed 120, turning needs 0.5 s. At 10
			// units away and 25 units/s, the target is reached in 0.4 s, so the dino slows. At 20
			// units away it would take 0.8 s, so the dino speeds up.
			float angleTolerance = targetAngle/TurnSpeed;
			// If currSpeed is 0, float division gives infinity here, so the check below lets the
			// dino speed up.
			float timeToTarget = Vector3.Distance(transform.position, currTrgPoint) / currSpeed;
			
			if(timeToTarget < angleTolerance){
				reqSpeed -= Acceleration * Time.deltaTime;
			}
			else{
				reqSpeed += Acceleration * Time.deltaTime;
			}
			
			// Junctions cap speed 10 below MaxSpeed. Everywhere the floor is 15.
			if(currState==PathState.ON_JUNCTION){
				reqSpeed = Mathf.Clamp (reqSpeed, 15.0f, MaxSpeed-10);
			}
			else{
				reqSpeed = Mathf.Clamp (reqSpeed, 15.0f, MaxSpeed);
			}
			
			float forwardSpeed = reqSpeed;
			// For 2 seconds after stoneHitTime, the dino crawls at a fixed 15 and the speed bonus
			// is ignored.
			if(stoneHitTime + 2.0f < Time.time){
				forwardSpeed = forwardSpeed + speedVariation;
			}
			else{
				forwardSpeed = 15.0f;
			}
			// move forwards		
			rigidbody.MovePosition(transform.position + transform.forward * forwardSpeed * Time.deltaTime);
			
			// If this step's turn budget exceeds the remaining angle, the dino turns by the exact
			// angle and does not overshoot.
			if(TurnSpeed*Time.deltaTime > targetAngle){
				transform.Rotate (0.0f, turnDir * targetAngle, 0.0f);
			}
			else {
				transform.Rotate (0.0f, turnDir * TurnSpeed * Time.deltaTime, 0.0f);
			}
			
			prevPos.Set (transform.position.x, transform.position.y, transform.position.z);
			// Ends a crouch once TimeToCrouch has passed. It puts back the collider radius and
			// centre height that OnCrouchTriggered saved.
			if ( isCrouching && (crouchStartTime + TimeToCrouch) < Time.time) {
				if(myCollider != null){
					myCollider.radius = (colliderPrevRadius);
					myCollider.center = new Vector3(myCollider.center.x, colliderPrevYOffSet, myCollider.center.z);
				}
				isCrouching = false;
				m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
			}

			if(!isGrounded){
                rigidbody.AddForce (Vector3.down  * GravitationalForce, ForceMode.Acceleration);
			}

		} else if (m_currentPlayerState == EDinoPlayerState.eDinoPlayerState_jumping) {
			
			// isJumpping is true only on the first step after OnJumpTriggered. This step records
			// the start time, start height and velocity, and reads the curve length from its last
			// key.
			if (isJumpping == true) {
				CurrTime = Time.time;
				CurrY = this.transform.position.y;
				jumpAnimDuration = jumpY [jumpY.length - 1].time;
				rigidbody.useGravity = false;
				jumpState = 1;
				jumpStartDuration = 0.0f;
				prevVel.Set (rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z);
                rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                jumpDistPerc = jumpLastDistPerc = 0.0f;
                startPos.Set (transform.position.x, transform.position.y, transform.position.z);
			}

			// The curve gives height above the take-off Y at the elapsed time. Forward travel is
			// spread evenly over the curve's duration.
			float jumpHeight = jumpY.Evaluate (Time.time - CurrTime);
			if ((Time.time - CurrTime) < jumpAnimDuration) {
                // Example: with jumpDistance 50 and a 1 s curve, at 0.5 s the covered distance is
                // 25. Each step moves forward by the change since the previous step.
                jumpDistPerc = jumpDistance * ((Time.time - CurrTime) / jumpAnimDuration);
				
				Vector3 jumpDist = new Vector3 (transform.position.x, CurrY + jumpHeight, transform.position.z)
                        + transform.forward * (jumpDistPerc - jumpLastDistPerc);
                rigidbody.MovePosition(jumpDist);
                jumpLastDistPerc = jumpDistPerc;

                rigidbody.AddForce(Vector3.down * GravitationalForce, ForceMode.Acceleration);
                
            }else{
                rigidbody.AddForce(Vector3.down * GravitationalForce, ForceMode.Acceleration);
			} 

			// Landing is accepted only after half the curve has played, so the ground contact at
			// take-off does not end the jump at once. Landing restores the saved velocity and
			// gravity.
			if( (Time.time - CurrTime) > (jumpAnimDuration/2) && isGrounded){
				rigidbody.velocity = new Vector3 (prevVel.x,prevVel.y, prevVel.z);
				m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
				rigidbody.useGravity = true;
				jumpState = 0;
			}
			
			isJumpping = false;
					
			// While airborne, the heading is eased toward the path direction: 9% per step on the
			// side path, 5% on the main path.
			if (currState == PathState.ON_SIDE_PATH) {
				transform.rotation = Quaternion.LookRotation (Vector3.Lerp (transform.forward, targetDir[1], (0.09f)));
			} else if (currState == PathState.ON_MAIN_PATH) {
				transform.rotation = Quaternion.LookRotation (Vector3.Lerp (transform.forward, targetDir[0], (0.05f)));
			}
		} else if (m_currentPlayerState == EDinoPlayerState.eDinoPlayerState_crouching) {
		}
	}
	
	public override void Update ()
	{
		base.Update ();
		
		// Order matters. GetNextGoal sets the target first, and the animation state machine may
		// move the dino out of idle before the AI and stuck checks run.
		GetNextGoal ();
		PlayerAnimationStateMachine ();

		if (m_currentPlayerState != EDinoPlayerState.eDinoPlayerState_idle) {
			// Only the shared aiController runs the manager, and only once the avatar dino is
			// known.
			if (aiController == this && avatarDinoController !=null) {
				UpdateAIManager ();
			}
			UpdateCurrentDinoAI ();
		}

		CheckRespawnOnStruck ();
	}

	void GetNextGoal ()
	{
		
		if (lapNumber > DinoConstants.MAX_LAPS) {
			return;
		}
		
		if (SetupGame.setupGame != null && 
		    SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_STARTED && 
		    SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_RUNNING) {
			return;
		}
		
		// Random integer offset in [-3, 2] units sideways from the path, picked every
		// offsetDelayTime seconds.
		if (lastOffsetTime + offsetDelayTime < Time.time) {
			offSetFromPath = Random.Range (-3, 3);
			lastOffsetTime = Time.time;
		}
		
		// On a change of path state, pathIndex picks which targetPoint entry to follow: 0 for the
		// main path, 1 for the side path.
		if (lastPathState != currState) {
			if (currState == PathState.ON_JUNCTION) {
				// At a junction, the side path is taken only when it has a target and the main
				// path is not currently forced. lastPathState is left unchanged until a side
				// target exists, so this check repeats each frame.
				if (targetPoint [1] != Vector3.zero) {
					if (mainPathForcedTime + mainPathForcedDuration < Time.time) {
						pathIndex = 1;
					} else {
						pathIndex = 0;
					}
					lastPathState = currState;
				}
			} else {
				if (currState == PathState.ON_MAIN_PATH) {
					pathIndex = 0;
				} else if (currState == PathState.ON_SIDE_PATH) {
					pathIndex = 1;
				}
				lastPathState = currState;
			}
		}
		
		aiTargetPoint.Set(targetPoint [pathIndex].x, transform.position.y, targetPoint [pathIndex].z);
		
		// A new route segment has begun. The offset is applied across the direction from the
		// previous target (or the spawn midpoint the first time) to the new one.
		if (aiTargetPoint.x != aiPrevTargetPoint.x || aiTargetPoint.z != aiPrevTargetPoint.z) {
			if(aiPrevTargetPoint == Vector3.zero){
				aiPrevTargetPoint.Set(spwPntsMid.x, spwPntsMid.y, spwPntsMid.z);
			}
			Vector3 routeDir = (aiTargetPoint - aiPrevTargetPoint).normalized;
			// Cross(up, routeDir) points to the right of travel. For a route along +z it gives +x,
			// so positive offsets go right.
			Vector3 offsetDir = Vector3.Cross (Vector3.up, routeDir);
			currTrgPoint = aiTargetPoint + offsetDir*offSetFromPath;

			if(useNavMesh){
				agent.destination = currTrgPoint;
			}

			aiPrevTargetPoint.Set (aiTargetPoint.x, aiTargetPoint.y, aiTargetPoint.z);
		}
		
		if (Vector3.Distance (transform.position, currTrgPoint) < 3.0f) {
		}
		
	}
	
	void RunAndCrouchAnimationController ()
	{
		
		// Crouching uses the duck-run blend. Otherwise the run clip plays above 1.5 units/s, and
		// below that the dino idles with the run clips faded out over 0.3 s.
		if (isCrouching) {
			animation.CrossFade (DUCK_RUN, CrouchBlendTime);
			if (_DriverTransform != null) {
				_DriverTransform.animation.CrossFade (DUCK_RUN, CrouchBlendTime);
			}
		} else {
            if (currSpeed > 1.5f)
            {
                animation.CrossFade(RUN);
                if (_DriverTransform != null)
                {
                    _DriverTransform.animation.CrossFade(RUN);
                }
            }
            else
            {
                animation.CrossFade(IDLE);
				animation.Blend(RUN, 0.0f, 0.3f);
				animation.Blend(RUN_LEFT, 0.0f, 0.3f);
				animation.Blend(RUN_RIGHT, 0.0f, 0.3f);
				animation.Blend(DUCK_RUN, 0.0f, 0.3f);
               
                if (_DriverTransform != null)
                {
					_DriverTransform.animation.CrossFade(IDLE);
					_DriverTransform.animation.Blend(RUN, 0.0f, 0.3f);
					_DriverTransform.animation.Blend(RUN_LEFT, 0.0f, 0.3f);
					_DriverTransform.animation.Blend(RUN_RIGHT, 0.0f, 0.3f);
					_DriverTransform.animation.Blend(DUCK_RUN, 0.0f, 0.3f);
                }
            }

           

		}


	}

	private void JumpAnimationController ()
	{
		
		// Only while a jump is in progress. jumpStartDuration counts how long the jump-start clip
		// has been fading in.
		if (jumpState == 1) {
			animation.CrossFade (JUMP_START, 0.2f);
			if (_DriverTransform != null) {
				_DriverTransform.animation.CrossFade (JUMP_START, 0.2f);
			}
			jumpStartDuration += Time.deltaTime;
		}
	}

	void OnCrouchTriggered ()
	{
		
		// A repeated crouch trigger is ignored, so the saved collider size is not overwritten with
		// the shrunken one.
		if (isCrouching) {
			return;
		}
		if (myCollider != null) {
			crouchStartTime = Time.time;
			colliderPrevRadius = myCollider.radius;
			colliderPrevYOffSet = myCollider.center.y;
			// Shrinks and lowers the collider to radius 2 and centre height 2. FixedUpdate
			// restores it after TimeToCrouch.
			myCollider.radius = 2.0f;
			myCollider.center = new Vector3 (myCollider.center.x, 2.0f, myCollider.center.z);
		}
		isCrouching = true;
		// Set to running so that FixedUpdate's running branch performs the timed restore.
		m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
	}
	
	void OnJumpTriggered ()
	{
		m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_jumping;
		isJumpping = true;
	}
	
	void StartGame() {
		
		// Called every frame while idle until the avatar dino is found. Then the dino starts
		// running.
		if (avatarDinoController == null && SetupGame.setupGame != null  && SetupGame.setupGame.avatarAndDino != null) {
			avatarDinoController = SetupGame.setupGame.avatarAndDino.dino.GetComponent<DinoController> ();
		}
		
		if (avatarDinoController != null) {
			m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
			updateLapTime = (m_currentPlayerState != EDinoPlayerState.eDinoPlayerState_idle);
			// Delays the first lateral offset change by 25 seconds plus offsetDelayTime.
			lastOffsetTime = Time.time + 25.0f;
		}
	}
	
	public override void HitByStone (Transform stone)
	{	
		base.HitByStone (stone);		
		// The hurt clip is only started if it is not already playing, so repeated hits do not
		// restart it.
		if (!animation.IsPlaying (HURT_UP)) {
			animation.Play (HURT_UP);
			if (_DriverTransform != null) {
				_DriverTransform.animation.Play (HURT_UP);
			}
		}
		
		// Lowers reqSpeed, with 0 as the floor. The next running step in FixedUpdate clamps it
		// back to at least 15.
		reqSpeed -= stoneHitSpeedReduce;
		if (reqSpeed < 0.0f) {
			reqSpeed = 0.0f;
		}
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (this.enabled == false) { return; };
		// The jump check stands apart from the if/else below. A collider whose name contains
		// "Jump" but not "Crouch" triggers a jump and is also passed to TriggerEnter.
		if (other.name.Contains ("Jump")) {
			OnJumpTriggered ();
		}
		
		if (other.name.Contains ("Crouch")) {
			OnCrouchTriggered ();
			
		} else {
			TriggerEnter (other);
		}
		
	}
	
	void PlayerAnimationStateMachine ()
	{
		// Idle keeps polling StartGame. Running and jumping drive their animation controllers.
		// Crouching has no case.
		switch (m_currentPlayerState) {
		case EDinoPlayerState.eDinoPlayerState_idle:
			StartGame ();
			break;
		case EDinoPlayerState.eDinoPlayerState_running:
			RunAndCrouchAnimationController ();
			break;
		case EDinoPlayerState.eDinoPlayerState_jumping:
			JumpAnimationController ();
			break;
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (!this.enabled) { return; };
		float colAngle = 0.0f;
	}
	
	void OnCollisionStay (Collision collision)
	{
		if (!this.enabled) { return; };
		// Touching the object named "Terrain" marks the dino as grounded, which FixedUpdate uses
		// for gravity and landing.
		if (collision.gameObject.name == "Terrain") {
			isGrounded = true;
			isStruck = false;
		} else {
			Controller col = collision.gameObject.GetComponent<Controller> ();
			if (col != null) {
				
				Vector3 dirToOther = (col.transform.position - transform.position).normalized;
				// Another dino behind this one (negative dot product) makes this dino speed up by
				// 2. One ahead makes it slow by 2. In both cases speed stays at least
				// otherDinoHitMinSpeed.
				if (Vector3.Dot (transform.forward, dirToOther) < 0.0f) {
					reqSpeed += 2.0f;
				} else {
					reqSpeed -= 2.0f;
				}
				if (reqSpeed < otherDinoHitMinSpeed) {
					reqSpeed = otherDinoHitMinSpeed;
				}
				isStruck = false;
			} else {
				// Any other contact, such as walls, keeps a minimum speed and eases the heading
				// back toward the path direction.
				if (reqSpeed < wallsHitMinSpeed) {
					reqSpeed = wallsHitMinSpeed;
				}
				
				if (currState == PathState.ON_SIDE_PATH) {
					transform.rotation = Quaternion.LookRotation (Vector3.Lerp (transform.forward, targetDir[1], (0.09f)));
				} else if (currState == PathState.ON_MAIN_PATH) {
					transform.rotation = Quaternion.LookRotation (Vector3.Lerp (transform.forward, targetDir[0], (0.05f)));
				}
			}
		}
	}
	
	void OnCollisionExit (Collision collision)
	{
		if (!this.enabled) { return; };
		if (collision.gameObject.name == "Terrain") {
			isGrounded = false;
		}
	}
	
	public override void SetSpeed (float speed)
	{
		float aiSpeed = speed;
		
		if (useNavMesh)
		{
			// Mathf.Lerp clamps t to [0, 1], so once a second of game time has passed this returns
			// speed directly.
			aiSpeed = Mathf.Lerp(agent.speed, speed, Time.time);
			agent.speed = aiSpeed;
		}
		
		m_Speed = aiSpeed;
	}
	
	private void SetSpeed (eDINOAISTATES dinoState)
	{
		if (useNavMesh)
		{
			agent.speed = m_ActorSpeed[(int)dinoState];
		}
	}
	public AI_GOAL MyGoal {
		get {
			return myGoal;
		}
		set {
			myGoal = value;
		}
	}
	public override void SetTargetPosition (int pos)
	{
		base.SetTargetPosition (pos);
		myGoal = AI_GOAL.MOVING_TO_POSITION;
	}
	
	/// <summary>
	/// Every delayEvalPos seconds, gives each sorted player a target position by drawing them in
	/// random order. Index 0 is the first target.
	/// </summary>
	void GeneratePositions ()
	{
		if (timeEvalPos + delayEvalPos < Time.time) {
			List<Controller> tmpPlayers = new List<Controller> ();
			for (int i = 0; i < sortedPlayers.Count; i++) {
				tmpPlayers.Add (sortedPlayers [i]);
			}
			int goalPosition = 0;
			while (tmpPlayers.Count > 1) {
				// The integer Range excludes its upper bound, so the entry last in sortedPlayers
				// is never drawn in the loop. It always receives the final goal position.
				int index = Random.Range (0, (tmpPlayers.Count - 1));
				if (index < tmpPlayers.Count) {
					tmpPlayers [index].SetTargetPosition (goalPosition++);
					tmpPlayers.RemoveAt (index);
				}
			}
			if (tmpPlayers.Count == 1) {
				tmpPlayers [0].SetTargetPosition (goalPosition++);
			}
			tmpPlayers.Clear ();
			timeEvalPos = Time.time;
		}
	}

	void UpateGoalState ()
	{

		// Once the avatar is past lap 2, the speed bonus is dropped for good.
		if (avatarDinoController != null && avatarDinoController.lapNumber > 2 ) {
			speedVariation = 0.0f;
			return;
		}

		if (myGoal == AI_GOAL.NONE) {
			return;
		}
		
		int racePosition = GetMyPosition ();
		if (racePosition != myTargetPosition) {
			myGoal = AI_GOAL.MOVING_TO_POSITION;
		} else {
			myGoal = AI_GOAL.MAINTAIN_POSITION;
		}
		
		// Behind the target position (a higher number), the dino takes the full bonus. Ahead of
		// it, the dino takes the full penalty.
		if (racePosition > myTargetPosition) {
			speedVariation = speedVariationMax;
		} else if (racePosition < myTargetPosition) {
			speedVariation = speedVariationMin;
		} else {
			// At the target position, the dino keeps a gap to a neighbour. The neighbour is the
			// dino ahead if the avatar is ahead, otherwise the dino behind.
			bool avatarIsFrontOfMe = avatarDinoController.GetRacePosition () < racePosition;

			if (avatarIsFrontOfMe) {
				if (racePosition == 0) {
					return;
				}
				Controller aheadPlayer = sortedPlayers [racePosition - 1];
				if (aheadPlayer != null) {
					
					// The difference between the two GetTotalDistanceToEndNode values is compared
					// with frontDinoDist plus or minus distVariation, a band of 40 to 60 with the
					// defaults.
					float frontDist = this.GetTotalDistanceToEndNode () - aheadPlayer.GetTotalDistanceToEndNode ();
					
					// Example: a gap of 35 is under 40, so any positive bonus is cleared and 0.5
					// is taken off each call. Inside the band, the bonus decays by 0.5 toward zero
					// and snaps to 0 once it is within plus or minus 1.
					if (frontDist < (frontDinoDist - distVariation)) {
						if (speedVariation > 0.0f)
							speedVariation = 0.0f;
						speedVariation -= speedVariationStep;;
					} else if (frontDist > (frontDinoDist + distVariation)) {
						if (speedVariation < 0.0f)
							speedVariation = 0.0f;
						speedVariation += speedVariationStep;
					} else {
						if (speedVariation > 0.0f) {
							speedVariation -= speedVariationStep;
						} else if (speedVariation < 0.0f){
							speedVariation += speedVariationStep;
						}
						
						if( speedVariation < 1.0f && speedVariation > -1.0f){
							speedVariation = 0.0f;
						}

					}
				}
			} else {
				if (racePosition >= (sortedPlayers.Count - 1)) {
					return; //I am at last place 
				}
				Controller behindPlayer = sortedPlayers [racePosition + 1];
				if (behindPlayer != null) {
					float behindDist = behindPlayer.GetTotalDistanceToEndNode () - this.GetTotalDistanceToEndNode ();
					
					// Mirror of the front case. If the dino behind is too close, this dino speeds
					// up. If it is too far, this dino eases off.
					if (behindDist < (backDinoDist - distVariation)) {
						if (speedVariation < 0.0f)
							speedVariation = 0.0f;
						speedVariation += speedVariationStep;
					} else if (behindDist > (backDinoDist + distVariation)) {
						if (speedVariation > 0.0f)
							speedVariation = 0.0f;
						speedVariation -= speedVariationStep;
					} else {
						
						if (speedVariation > 0.0f) {
							speedVariation -= speedVariationStep;
						} else if (speedVariation < 0.0f){
							speedVariation += speedVariationStep;
						}
						
						if( speedVariation < 1.0f && speedVariation > -1.0f){
							speedVariation = 0.0f;
						}
					}
				}
			}
		}
		
		speedVariation = Mathf.Clamp (speedVariation, speedVariationMin, speedVariationMax);	
	}

	void UpdatePlayerAIStates ()
	{

		if( avatarDinoController == null) {
			return;
		}

		if (m_currentPlayerState != EDinoPlayerState.eDinoPlayerState_idle) {
			if (aiController != null && aiController == this) {
				GeneratePositions ();
			}
			UpateGoalState ();
		}
	}

	public void OnGUI ()
	{
		if (Camera.allCameras.Length > 0) {
			Vector3 screenPosition = Camera.allCameras[0].WorldToScreenPoint (transform.position);
			
			rectPos2.x = screenPosition.x;
			// Screen coordinates start at the bottom and GUI coordinates at the top, so y is
			// flipped.
			rectPos2.y = Screen.height - screenPosition.y;
			
			rectPos2.width = 120;
			rectPos2.height = 50 ;
		}
	}
	
	public void CheckRespawnOnStruck(){
		if (m_currentPlayerState == EDinoPlayerState.eDinoPlayerState_idle) {
			return;
		}

		if (lapNumber > DinoConstants.MAX_LAPS) {
			return;
		}

		if (SetupGame.setupGame != null && 
		    SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_STARTED && 
		    SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_RUNNING) {
			return;
		}
		
		diffDist = Vector3.Distance (lastPosition, transform.position);
		
		// Any movement over 0.25 units restarts the stuck timer from the new position.
		if (Mathf.Abs (diffDist) > 0.25f) {
			lastPosition.Set (transform.position.x, transform.position.y, transform.position.z);
			timeOfStruck = Time.time;
			return;
		}
		
		if (timeOfStruck + struckWaitTime > Time.time) {
			return;
		}
		
		int pathindex = 0;
		if (currState == PathState.ON_SIDE_PATH) {
			pathindex = 1;
		}
		
		float halfRad = 2.0f;
		
		CapsuleCollider col = GetComponent<CapsuleCollider> ();
		if (col != null) {
			halfRad = col.radius * 0.5f;
		}
		
		RaycastHit hit;
		// Casts down from 1000 units above the current path target to find the ground. The dino is
		// placed half its collider radius above the hit, facing along the path, with speed and
		// velocity zeroed.
		Vector3 heightPoint = new Vector3 (targetPoint[pathindex].x, targetPoint[pathindex].y + 1000.0f, targetPoint[pathindex].z);
		if (Physics.Raycast (heightPoint, -Vector3.up, out hit)) {
			
			pointOnLine[0].Set (0.0f, 0.0f, 0.0f);
			pointOnLine[1].Set (0.0f, 0.0f, 0.0f);
			
			transform.rotation = Quaternion.LookRotation (targetDir[pathindex], Vector3.up);
			transform.position = new Vector3 (hit.point.x, hit.point.y + halfRad, hit.point.z);
			
			reqSpeed = 0.0f;
			if (rigidbody != null) {
				rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
			}
			isInWrongDirection = false;
			forceNextPoint = true;
		}
		
		Debug.Log("Respawn after struck ");

	}

	private bool GetTotalRaceDistance()
	{
		if (mainPath == null || mainPath.distances.Count == 0) {
			return false;
		}
		// Total race length is the first path distance times MAX_LAPS. It returns false while the
		// main path has no distance data.
		totalRaceDistance = mainPath.distances [0] * DinoConstants.MAX_LAPS;
		return true;
	}

	public float GetRemainingRaceDistance()
	{
		if (mainPath != null) {
			if (lapNumber <= DinoConstants.MAX_LAPS	) {
				// Remaining distance is the whole laps still to run after the current one, plus
				// distanceToNextNode and distanceToEndNode. It returns 0 after the last lap or
				// with no path.
				return (mainPath.distances [0] * (DinoConstants.MAX_LAPS - lapNumber) + (distanceToNextNode + distanceToEndNode));
			}

		}

		return 0.0f;
	}

    /// <summary>
    /// Three passes each take playersInEachGroup unassigned dinos. Top MaxSpeed goes to ADVANCED,
    /// top Acceleration to MIDDLE and top TurnSpeed to NEAR, and all the rest go to BACK. The
    /// strict comparison means ties go to the earlier list entry, and a value of 0 or less is never
    /// picked. Example: 8 AI dinos give 2 per group. 3 AI dinos give one each to ADVANCED, MIDDLE
    /// and NEAR, and none to BACK.
    /// </summary>
    private bool SetAIGroups(ref List<DinoAIController> allAiContr)
	{
		for (int i = 0; i < playersInEachGroup; i++) { 
			float topDinoSpeed = 0.0f;
			DinoAIController speedDino = null;
			for (int j = 0; j < allAiContr.Count; j++) {
				if (allAiContr [j].CurrAiGrp == AIGroups.NONE) {
					if (allAiContr [j].MaxSpeed > topDinoSpeed) {
						topDinoSpeed = allAiContr [j].MaxSpeed;
						speedDino = allAiContr [j];
					}
				}
			}

			if (speedDino != null) {
				speedDino.CurrAiGrp = DinoAIController.AIGroups.ADVANCED_GROUP;
			}
		}

		for (int i = 0; i < playersInEachGroup; i++) { 		
			float topDinoAccel = 0.0f;
			DinoAIController topAccelDino = null;
			for (int j = 0; j < allAiContr.Count; j++) {
				if (allAiContr [j].CurrAiGrp == AIGroups.NONE) {
					if (allAiContr [j].Acceleration > topDinoAccel) {
						topDinoAccel = allAiContr [j].Acceleration;
						topAccelDino = allAiContr [j];
					}
				}
			}
			if (topAccelDino != null) {
				topAccelDino.CurrAiGrp = DinoAIController.AIGroups.MIDDLE_GROUP;								
			}
		}
		for (int i = 0; i < playersInEachGroup; i++) { 
			float topTurnDino = 0.0f;
			DinoAIController topTurnSpeedDino = null;
			for (int j = 0; j < allAiContr.Count; j++) {
				if (allAiContr [j].CurrAiGrp == AIGroups.NONE) {
					if (allAiContr [j].TurnSpeed > topTurnDino) {
						topTurnDino = allAiContr [j].TurnSpeed;
						topTurnSpeedDino = allAiContr [j];
					}
				}
			}
			if (topTurnSpeedDino != null) {
				topTurnSpeedDino.CurrAiGrp = DinoAIController.AIGroups.NEAR_GROUP;			
			}
		}

		for (int i = 0; i < allAiContr.Count; i++) {
			if (allAiContr [i].CurrAiGrp == AIGroups.NONE) {
				allAiContr [i].CurrAiGrp = DinoAIController.AIGroups.BACK_GROUP;
			}
		}

		return true;
	}

    private void UpdateAIManager()
    {

		switch (currMngState) {
		case AIManagerStates.INITIALIZE:
						// Waits until the path length is known, then collects every non-avatar AI
						// dino, shares the race length with each and clears its group. The state
						// then advances, so the grouping runs once.
						if (!GetTotalRaceDistance ()) {
								return;
						}

			allAiContr.Clear ();
			for (int i = 0; i < sortedPlayers.Count; i++) {
				if (!sortedPlayers [i].isAvatar && sortedPlayers [i] is DinoAIController) {
					DinoAIController controller = (DinoAIController)sortedPlayers [i];
					if (controller != null) {
						controller.totalRaceDistance = totalRaceDistance;
						controller.CurrAiGrp = DinoAIController.AIGroups.NONE;
						allAiContr.Add (controller);
					}
				}
			}

			// Groups are a quarter of the AI count by integer division, with a minimum of 1.
			playersInEachGroup = allAiContr.Count / 4;
			if (playersInEachGroup < 1) {
				playersInEachGroup = 1;
			}
			
			if (!SetAIGroups (ref allAiContr)) {
				return;
			}

			currMngState = AIManagerStates.RACE_IN_PROGRESS;

			break;
		case AIManagerStates.RACE_IN_PROGRESS:
			break;
		case AIManagerStates.RACE_ENDING_STATE:
			break;
		}
    }

	public AIGroups CurrAiGrp {
		get {
			return currAiGrp;
		}
		set {
			currAiGrp = value;
		}
	}

    public void UpdateCurrentDinoAI()
    {
		if (currAiGrp == AIGroups.NONE) {
			return; 
		}
		
		switch (currAiState) {
		case DinoAIStates.INITIAL_STATE:
			
			// Each group gets a minOffSet: ADVANCED 0, MIDDLE -175 and BACK -262.5 with the
			// default span of 350. NEAR_GROUP instead uses a tight -10 with a span of 50 and a
			// skill span of 10.
			skillVariationSpan = totalOffSetSpan/(DinoConstants.MAX_LAPS+2);

			if (currAiGrp == AIGroups.ADVANCED_GROUP) {
				minOffSet = 0.0f;
			} else if (currAiGrp == AIGroups.MIDDLE_GROUP) {
				minOffSet = -(totalOffSetSpan*0.5f);
			} else if (currAiGrp == AIGroups.BACK_GROUP) {
				minOffSet = -(totalOffSetSpan*0.75f);
			} else if (currAiGrp == AIGroups.NEAR_GROUP) {
				minOffSet = -10.0f;
				totalOffSetSpan = 50.0f;
				skillVariationSpan = 10.0f;
			}
			
			currAiState = DinoAIStates.RACE_IN_FIRST_PHASE;
			firstPhaseStartTime = Time.time;
			GetTotalRaceDistance ();
			break;
		case DinoAIStates.RACE_IN_FIRST_PHASE:
			
			// For firstPhaseDuration seconds after the start, every grouped dino runs with the
			// maximum bonus.
			if (firstPhaseStartTime + firstPhaseDuration < Time.time) {
				currAiState = DinoAIStates.RACE_IN_MIDDLE_PHASE;
			} else {
				speedVariation = speedVariationMax;
			}
			
			break;
		case DinoAIStates.RACE_IN_MIDDLE_PHASE:
			
			if (avatarDinoController != null) {
				avatarRemainingDist = avatarDinoController.GetRemainingRaceDistance ();
				if (avatarRemainingDist > 0.0f) {
					
					offSetPercent = (avatarRemainingDist / totalRaceDistance);
					if (offSetPercent > 0.1f) {
						// The desired lead over the avatar is minOffSet plus the span scaled by
						// the fraction of the race the avatar has left, so the lead shrinks toward
						// minOffSet as the race goes on.
						currOffSet = minOffSet + (totalOffSetSpan * offSetPercent);
						
						remainingDist = GetRemainingRaceDistance ();

						// A positive value means this dino is further ahead than desired, so it
						// slows. A negative value means it speeds up, in proportion up to one
						// skill span.
						diffInDist = avatarRemainingDist - currOffSet - remainingDist;
						if (diffInDist > 0) {
							if (diffInDist > skillVariationSpan) {	
								speedVariation = speedVariationMin;
							} else {
								// Example for NEAR_GROUP: the avatar has half the race left at
								// 1000 remaining, so the desired lead is -10 + 25 = 15. With 990
								// remaining for this dino, the difference is -5, giving a bonus of
								// 10 × 5/10 = 5.
								speedVariation = speedVariationMin * (diffInDist / skillVariationSpan);
							}
						} else {
							if (diffInDist < -skillVariationSpan) {	
								speedVariation = speedVariationMax;
							} else {
								speedVariation = speedVariationMax * (Mathf.Abs (diffInDist) / skillVariationSpan);
							}
						}
					} else {
						// Once the avatar has 10% or less of the race left, or has finished,
						// offset tracking ends and the final phase runs with no bonus.
						currAiState = DinoAIStates.RACE_IN_FINAL_PHASE;
					}
				} else {
					currAiState = DinoAIStates.RACE_IN_FINAL_PHASE;
				}
			}			
			break;
		case DinoAIStates.RACE_IN_FINAL_PHASE:
			speedVariation = 0.0f;
			break;
		}

    }
}
