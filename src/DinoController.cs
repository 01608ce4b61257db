/*
 * Drives one racing dinosaur from keyboard input and Unity physics. Update runs the state machine
 * (idle, running, jumping, crouching), which reads the axes and keys, turns the body and picks
 * run, brake, duck or jump clips. FixedUpdate turns the current state into rigidbody forces, a
 * clamped target speed reqSpeed and a curve-driven jump. Collision and trigger callbacks write
 * back into the same fields: terrain contact sets isGrounded, rivals and walls change reqSpeed,
 * and OutOfRange hits put the dino back on its path. Pickups enter through OnPickUpTouched.
 * Finishing the last lap freezes the body, swaps the camera and shows an end banner.
 */
using System;
using System.Collections;
using UnityEngine;

public class DinoController : Controller
{
    private PickupManager pickupMng;
    /// <summary>
    /// Set by OnSpikePickupTouched. FixedUpdate clears it once boostStartTime + boostDuration (15 s
    /// by default) has passed, and Update also clears it at race end.
    /// </summary>
    private bool isBoostOn;
    private float boostStartTime;
    private float boostDuration = 15f;
    /// <summary>
    /// Boost particle instance. It is created on the first boosted frame and from then on
    /// PlayBoostEffect only switches its emitter on and off; bBoostParActive keeps it from being
    /// created twice.
    /// </summary>
    private GameObject BoostPar;
    private bool bBoostParActive;
    /// <summary>
    /// Extra top speed while boosting. The spike pickup overwrites it with its amount, so MaxSpeed
    /// 50 with an amount of 20 gives a boosted ceiling of 70.
    /// </summary>
    public float boostSpeedAdd = 20f;
    /// <summary>
    /// Rate per second at which reqSpeed rises or falls while a boost is on, used in place of
    /// Acceleration.
    /// </summary>
    public float boostAcceleration = 10f;
    public float cameraDistance = 10f;
    public float cameraHeight = 3f;
    public float cameraJumpHeight = 8f;
    public float cameraCrouchHeight;
    public float cameraYOffSet = 3f;
    public float cameraJumpYOffSet;
    public float cameraCrouchYOffSet;
    /// <summary>
    /// Lower clamp for reqSpeed on laps up to MAX_LAPS; after the last lap the lower clamp becomes
    /// 0.
    /// </summary>
    public float MinSpeed;
    /// <summary>
    /// Sideways acceleration per unit of Horizontal input, applied only while the dino is below its
    /// target speed.
    /// </summary>
    public float StrafeSpeed;
    public float JumpHeight;
    /// <summary>
    /// Seconds the shrunk crouch collider lasts. Both the ChangeCollider coroutine and the crouch
    /// check in FixedUpdate read it.
    /// </summary>
    public float TimeToCrouch;
    public float JumpDelay;
    /// <summary>
    /// Change of reqSpeed per second from throttle or braking when no boost is on; at 6 it takes
    /// about 8.3 s to go from 0 to a MaxSpeed of 50.
    /// </summary>
    public float Acceleration = 6f;
    public float MaxSpeed = 50f;
    /// <summary>
    /// Degrees per second used by Move. FixedUpdate recomputes it on every running step from the
    /// speed ratio, so at half of MaxSpeed the defaults give 30 + (40 - 30) * 0.5 = 35.
    /// </summary>
    public float TurnSpeed = 80f;
    public float MaxTurnSpeed = 40f;
    public float MinTurnSpeed = 30f;
    public bool bHasRespawned;
    public float CollisionSpeedReductionFactor = 1f;
    /// <summary>
    /// Extra downward acceleration. It is added on top of Unity gravity when airborne or below
    /// target speed, and during a jump it replaces gravity, since useGravity is off then.
    /// </summary>
    public float GravitationalForce = 20f;
    public float CrouchBlendTime;
    public float breakingSpeed;
    /// <summary>
    /// Set by Move from the Vertical axis while grounded. Any value at or below zero counts as
    /// braking, so letting go of the throttle slows the dino.
    /// </summary>
    private bool isBraking;
    [HideInInspector]
    public float m_JumpStartY;
    /// <summary>
    /// Height offset over the jump's elapsed time. The time of its last key becomes
    /// jumpAnimDuration, so the curve needs at least one key.
    /// </summary>
    public AnimationCurve jumpY = new AnimationCurve();
    public AnimationCurve jumpCameraAimOffset = new AnimationCurve();
    public AnimationCurve jumpCameraOffSet = new AnimationCurve();
    /// <summary>
    /// Forward distance for one jump, recomputed from the current speed when each jump starts.
    /// </summary>
    public float jumpDistance = 50f;
    /// <summary>
    /// Distance covered so far in the current jump. jumpLastDistPerc holds the previous step's
    /// value, so each step moves only by the difference.
    /// </summary>
    public float jumpDistPerc;
    public float jumpLastDistPerc;
    public GameObject[] particles;
    private Vector3 startPos = new Vector3();
    private RaceManager m_RaceManager;
    private Controller DinoAIController;
    private CapsuleCollider DinoCollider;
    [HideInInspector]
    public EDinoPlayerState m_currentPlayerState;
    [HideInInspector]
    public bool isGrounded;
    public float NoGroundCheckTime = 0.2f;
    /// <summary>
    /// One-shot flag raised by Move. The jumping branch of FixedUpdate uses it to set up the jump
    /// and then clears it.
    /// </summary>
    [HideInInspector]
    public bool JumpPressed;
    [HideInInspector]
    public bool isCrouching;
    /// <summary>
    /// Start time and start height of the current jump; the jump curve is evaluated against these.
    /// </summary>
    private float CurrTime;
    private float CurrY;
    public bool DinoCollision;
    private GameObject camera;
    /// <summary>
    /// Time of the last OnCollisionExit from the terrain.
    /// </summary>
    private float UngroundedInstant;
    private bool hasLeftGround;
    private bool jumpLandAnimStarted;
    public bool isJumping;
    /// <summary>
    /// Velocity saved at take-off and restored on landing, so the run resumes at the same speed.
    /// </summary>
    private Vector3 prevVel = new Vector3();
    private AnimationEventHandler AnimEventHandler;
    public bool raceCompleted;
    public bool bRaceOver;
    public AudioClip[] sounds;
    public AnimationCurve runAnimSpeed = new AnimationCurve();
    /// <summary>
    /// Together with wrongDirStartTime, remembers when isInWrongDirection turned true, so a respawn
    /// comes only after wrongDirWaitDuration seconds of continuous wrong-way travel.
    /// </summary>
    private bool lastIsWrongDir;
    private float wrongDirStartTime;
    private Vector3 tmpPosVec = Vector2.zero;
    private float wrongDirWaitDuration = 2f;
    private bool reSpawn;
    public float currMass = 1f;
    public float currSpeedThreshold = 2f;
    private bool bPerformAction;
    public bool bDisableAction;
    /// <summary>
    /// Forward acceleration along the body's facing, pushed on each physics step while currSpeed is
    /// below reqSpeed.
    /// </summary>
    public float forwardAcceleration = 300f;
    public float jumpAnimDuration;
    /// <summary>
    /// 1 from take-off until landing and 0 otherwise; JumpAnimationController only crossfades while
    /// it is 1.
    /// </summary>
    private int jumpState;
    private float jumpStartDuration;
    /// <summary>
    /// Capsule radius and centre height recorded in Awake, so crouching can put them back.
    /// </summary>
    private float colliderPrevRadius;
    private float colliderPrevYOffSet;
    private float crouchStartTime;
    /// <summary>
    /// Target speed. FixedUpdate pushes the body forward while below it and rescales velocity down
    /// to it; input, collisions, respawns and the race end all change it.
    /// </summary>
    public float reqSpeed;
    private bool turningRight;
    private bool turningLeft;
    /// <summary>
    /// Rival collider whose contacts are currently ignored after an airborne hit. The next terrain
    /// or wall contact, or the next airborne rival contact, turns collisions back on and clears it.
    /// </summary>
    private Collider lastCollider;
    /// <summary>
    /// True from leaving the terrain until the next terrain stay contact.
    /// </summary>
    public bool offGround;
    public float wallsHitMinSpeed = 10f;
    /// <summary>
    /// Floor for reqSpeed after rubbing against another racer.
    /// </summary>
    public float otherDinoHitMinSpeed = 15f;
    /// <summary>
    /// True while inside the Crouch_01 trigger with a positive reqSpeed; while it is set, the jump
    /// keys crouch instead.
    /// </summary>
    private bool bCrouch;
    /// <summary>
    /// Keeps the race-end smoke from spawning more than once.
    /// </summary>
    private bool bSmokeParAct;
    /// <summary>
    /// Optional listeners for jump start and end, crouch changes and collision strength; every call
    /// site checks them for null first.
    /// </summary>
    public DinoController.OnJumpDelegate jumpDelegate;
    public DinoController.OnCrouchDelegate crouchDelegate;
    public DinoController.OnCollisionDelegate collisionDelegate;

    /// <summary>
    /// Spawns a NICO_PICKUP helper at the icon's first spawn point, lifted by spawnPointYOffSet. If
    /// creation or spawning fails, it returns false and the caller counts nothing. With a null icon
    /// or spawn list it skips the spawn but still plays the sound and returns true.
    /// </summary>
    private bool OnNicoTouched(PickupIcon pickupIcon)
    {
        if (pickupIcon != null && pickupIcon.spawnPoint != null)
        {
            PickUPBase pickUp = pickupMng.CreatePickUp(PICKUPS.NICO_PICKUP, this);
            if (pickUp == null)
                return false;
            // Only the first spawn point sets the start position and rotation; the whole list is
            // handed to the pickup.
            Vector3 position = pickupIcon.spawnPoint[0].position + new Vector3(0.0f, pickupIcon.spawnPointYOffSet, 0.0f);
            if (!pickUp.SpawnAtLocation(position, pickupIcon.spawnPoint[0].rotation, this, pickupIcon.spawnPoint, pickupIcon.MoveSpeed))
            {
                // Hands the pickup that failed to spawn back to the manager before reporting
                // failure.
                pickupMng.RemovePickUp(PICKUPS.NICO_PICKUP, pickUp);
                return false;
            }
            // FriendAssist is set only after a successful spawn.
            this.FriendAssist = PICKUPS.NICO_PICKUP;
            ApplicationManager.AnalyticEventCalled(EVENT_ID.NIKKO_PICKED);
        }
        // Stopping first lets the pickup sound replace any clip that is still playing.
        if (this.audio.isPlaying)
            this.audio.Stop();
        this.audio.clip = this.soundMgr.Nico;
        this.audio.Play();
        return true;
    }

    /// <summary>
    /// Starts a boost, or restarts its timer if one is already running. FixedUpdate then raises the
    /// speed ceiling by the icon's amount until boostDuration seconds have passed.
    /// </summary>
    private bool OnSpikePickupTouched(PickupIcon pickupIcon)
    {
        this.isBoostOn = true;
        this.boostStartTime = Time.time;
        this.boostSpeedAdd = pickupIcon.amount;
        this.FriendAssist = PICKUPS.SPIKE_PICKUP;
        ApplicationManager.AnalyticEventCalled(EVENT_ID.SPIKE_PICKED);
        if (this.audio.isPlaying)
            this.audio.Stop();
        this.audio.clip = this.soundMgr.Spike;
        this.audio.Play();
        return true;
    }

    /// <summary>
    /// Called at the start of every Update. On the first boosted frame it creates the boost
    /// particle 2 units above the dino and parents it there; afterwards it only turns the emitter
    /// on while isBoostOn is set and off when it is not.
    /// </summary>
    private void PlayBoostEffect()
    {
        if (this.isBoostOn)
        {
            if (this.particleMgr.BoostParticle != null && !this.bBoostParActive)
            {
                this.bBoostParActive = true;
                this.BoostPar = (GameObject)UnityEngine.Object.Instantiate(this.particleMgr.BoostParticle, this.transform.position + Vector3.up * 2f, Quaternion.identity);
                this.BoostPar.transform.parent = this.transform;
                // Set after parenting, so the tilt is relative to the dino's own heading.
                this.BoostPar.transform.localRotation = Quaternion.Euler(90f, 180f, 0.0f);
            }
            if (this.BoostPar != null && !this.BoostPar.GetComponent<ParticleEmitter>().emit)
                this.BoostPar.GetComponent<ParticleEmitter>().emit = true;
        }
        else
        {
            if (this.BoostPar == null || !this.BoostPar.GetComponent<ParticleEmitter>().emit)
                return;
            this.BoostPar.GetComponent<ParticleEmitter>().emit = false;
        }
    }

    /// <summary>
    /// Follows the same flow as OnNicoTouched for TWICH_PICKUP, and also copies the icon's
    /// ShortCut_ToLeft onto the spawned pickup.
    /// </summary>
    private bool OnTwichTouched(PickupIcon pickupIcon)
    {
        if (pickupIcon != null && pickupIcon.spawnPoint != null)
        {
            PickUPBase pickUp = pickupMng.CreatePickUp(PICKUPS.TWICH_PICKUP, this);
            if (pickUp == null)
                return false;
            Vector3 position = pickupIcon.spawnPoint[0].position + new Vector3(0.0f, pickupIcon.spawnPointYOffSet, 0.0f);
            if (!pickUp.SpawnAtLocation(position, pickupIcon.spawnPoint[0].rotation, this, pickupIcon.spawnPoint, pickupIcon.MoveSpeed))
            {
                pickupMng.RemovePickUp(PICKUPS.TWICH_PICKUP, pickUp);
                return false;
            }
            pickUp.ShortCut_ToLeft = pickupIcon.ShortCut_ToLeft;
            this.FriendAssist = PICKUPS.TWICH_PICKUP;
            ApplicationManager.AnalyticEventCalled(EVENT_ID.TWITCH_PICKED);
        }
        if (this.audio.isPlaying)
            this.audio.Stop();
        this.audio.clip = this.soundMgr.Twitch;
        this.audio.Play();
        return true;
    }

    /// <summary>
    /// Always counts the crystal and returns true. The fireworks appear only when the particle
    /// manager has them.
    /// </summary>
    private bool OnCrystalTouched(PickupIcon pickup)
    {
        if (this.particleMgr != null && this.particleMgr.FireWorks != null)
            UnityEngine.Object.Instantiate(this.particleMgr.FireWorks, this.transform.position + Vector3.up, this.transform.rotation);
        if (this.audio.isPlaying)
            this.audio.Stop();
        this.audio.clip = this.soundMgr.gemPickup;
        this.audio.Play();
        ++this.CrystalsCollected;
        return true;
    }

    /// <summary>
    /// Entry point for pickups. It fetches and caches the pickup manager on first use, asks
    /// CanTakePickup, then dispatches by type. It returns true only when a handler took the pickup;
    /// a missing manager, a refused type or an unlisted type returns false. Profile counters rise
    /// only for helper and spike pickups that were taken.
    /// </summary>
    public bool OnPickUpTouched(PICKUPS pickupTyp, PickupIcon pickupIcon)
    {
        if (this.pickupMng == null)
            this.pickupMng = SetupGame.setupGame.pickUpMng;
        bool taken = false;
        if (this.pickupMng != null)
        {
            if (this.pickupMng.CanTakePickup(pickupTyp))
            switch (pickupTyp)
            {
                case PICKUPS.CRYSTAL:
                    taken = this.OnCrystalTouched(pickupIcon);
                    break;
                case PICKUPS.NICO_PICKUP:
                    taken = this.OnNicoTouched(pickupIcon);
                    if (taken && PlayerProfile.profile != null)
                    {
                        ++PlayerProfile.profile.playerStatus.nicoUsed;
                        break;
                    }
                    break;
                case PICKUPS.SPIKE_PICKUP:
                    taken = this.OnSpikePickupTouched(pickupIcon);
                    if (taken && PlayerProfile.profile != null)
                    {
                        ++PlayerProfile.profile.playerStatus.spikeUsed;
                        break;
                    }
                    break;
                case PICKUPS.TWICH_PICKUP:
                    taken = this.OnTwichTouched(pickupIcon);
                    if (taken && PlayerProfile.profile != null)
                    {
                        ++PlayerProfile.profile.playerStatus.twichUsed;
                        break;
                    }
                    break;
            }
        }
        return taken;
    }

    /// <summary>
    /// Records the capsule's original radius and centre height before any crouch changes them.
    /// </summary>
    private void Awake()
    {
        this.DinoCollider = this.GetComponent<CapsuleCollider>();
        if (this.DinoCollider == null)
            return;
        this.colliderPrevRadius = this.DinoCollider.radius;
        this.colliderPrevYOffSet = this.DinoCollider.center.y;
    }

    /// <summary>
    /// Sets up legacy animation layers. IDLE sits on layer -1 beneath the run, turn, duck, brake
    /// and jump clips on layer 1, and the hurt clips on layer 10 take priority over both, so a hurt
    /// clip plays over running. SyncLayer matches playback speed within a layer. The same setup is
    /// repeated on _DriverTransform when it exists, and both start in IDLE.
    /// </summary>
    public override void Start()
    {
        base.Start();
        // The camera is found by name; if it is not found, ChangeCamera later does nothing.
        this.camera = GameObject.Find("DC_Cam_prefab");
        this.isAvatar = true;
        this.DinoCollision = false;
        // Move turns the body through the transform, so the physics engine must not rotate it.
        this.rigidbody.freezeRotation = true;
        this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_idle;
        this.animation[this.IDLE].wrapMode = WrapMode.Loop;
        this.animation[this.RUN].wrapMode = WrapMode.Loop;
        this.animation[this.RUN_LEFT].wrapMode = WrapMode.Loop;
        this.animation[this.RUN_RIGHT].wrapMode = WrapMode.Loop;
        this.animation[this.JUMP_START].wrapMode = WrapMode.Once;
        this.animation[this.JUMP_END].wrapMode = WrapMode.Once;
        this.animation[this.DUCK_RUN].wrapMode = WrapMode.Loop;
        this.animation[this.BREAK_RUN].wrapMode = WrapMode.Loop;
        this.animation[this.HURT_DOWN].wrapMode = WrapMode.Once;
        this.animation[this.HURT_UP].wrapMode = WrapMode.Once;
        this.animation[this.IDLE].layer = -1;
        this.animation[this.RUN].layer = 1;
        this.animation[this.RUN_LEFT].layer = 1;
        this.animation[this.RUN_RIGHT].layer = 1;
        this.animation[this.DUCK_RUN].layer = 1;
        this.animation[this.BREAK_RUN].layer = 1;
        this.animation[this.JUMP_START].layer = 1;
        this.animation[this.JUMP_END].layer = 1;
        this.animation.SyncLayer(1);
        this.animation[this.HURT_DOWN].layer = 10;
        this.animation[this.HURT_UP].layer = 10;
        this.animation.SyncLayer(10);
        this.animation.Stop();
        this.animation.Play(this.IDLE);
        if (this._DriverTransform != null)
        {
            this._DriverTransform.animation[this.IDLE].wrapMode = WrapMode.Loop;
            this._DriverTransform.animation[this.RUN].wrapMode = WrapMode.Loop;
            this._DriverTransform.animation[this.RUN_LEFT].wrapMode = WrapMode.Loop;
            this._DriverTransform.animation[this.RUN_RIGHT].wrapMode = WrapMode.Loop;
            this._DriverTransform.animation[this.JUMP_START].wrapMode = WrapMode.Once;
            this._DriverTransform.animation[this.JUMP_END].wrapMode = WrapMode.Once;
            this._DriverTransform.animation[this.DUCK_RUN].wrapMode = WrapMode.Loop;
            this._DriverTransform.animation[this.BREAK_RUN].wrapMode = WrapMode.Loop;
            this._DriverTransform.animation[this.HURT_DOWN].wrapMode = WrapMode.Once;
            this._DriverTransform.animation[this.HURT_UP].wrapMode = WrapMode.Once;
            this._DriverTransform.animation[this.IDLE].layer = -1;
            this._DriverTransform.animation[this.RUN].layer = 1;
            this._DriverTransform.animation[this.RUN_LEFT].layer = 1;
            this._DriverTransform.animation[this.RUN_RIGHT].layer = 1;
            this._DriverTransform.animation[this.DUCK_RUN].layer = 1;
            this._DriverTransform.animation[this.BREAK_RUN].layer = 1;
            this._DriverTransform.animation[this.JUMP_START].layer = 1;
            this._DriverTransform.animation[this.JUMP_END].layer = 1;
            this._DriverTransform.animation.SyncLayer(1);
            this._DriverTransform.animation[this.HURT_DOWN].layer = 10;
            this._DriverTransform.animation[this.HURT_UP].layer = 10;
            this._DriverTransform.animation.SyncLayer(10);
            this._DriverTransform.animation.Stop();
            this._DriverTransform.animation.Play(this.IDLE);
        }
        if (!DinoLibrary.IsInitialized())
            return;
        int index = 0;
        while (true)
        {
            if (index < DinoLibrary.dl.dinoInfo.Length)
            {
                if (DinoLibrary.dl.dinoInfo[index].dinoType != this.dinoType)
                    ++index;
                else
                    break;
            }
            else
                return;
        }
    }

    /// <summary>
    /// While bHasRespawned is set, it pulls the body down at 400 units/s² on each physics step.
    /// FixedUpdate calls it just before RestoreGravitationalForce, which clears the flag once the
    /// dino is grounded.
    /// </summary>
    public void ApplyRespawnForce()
    {
        if (!this.bHasRespawned)
            return;
        this.rigidbody.AddForce(Vector3.down * 400f, ForceMode.Acceleration);
        Debug.Log("Restoring Force");
    }

    public void RestoreGravitationalForce()
    {
        if (!this.bHasRespawned || !this.isGrounded)
            return;
        Debug.Log("Normal Gravitational Force Restored");
        this.bHasRespawned = false;
    }

    /// <summary>
    /// Casts a 1-unit ray down from one capsule radius below the pivot. On a hit it plays the
    /// landing clip once per jump; jumpLandAnimStarted is reset when the next jump starts.
    /// </summary>
    public void CheckForJumpLand()
    {
        if (this.jumpLandAnimStarted)
            return;
        CapsuleCollider capsule = this.GetComponent<CapsuleCollider>();
        float rayStartOffset = 0.0f;
        float rayLength = 1f;
        if (capsule != null)
            rayStartOffset = capsule.radius;
        Vector3 position = this.transform.position;
        RaycastHit hitInfo;
        if (!Physics.Raycast(new Vector3(position.x, position.y - rayStartOffset, position.z), -Vector3.up, out hitInfo, rayLength))
            return;
        this.animation.Play(this.JUMP_END);
        this._DriverTransform.animation.Play(this.JUMP_END);
        this.jumpLandAnimStarted = true;
        this.isJumping = false;
    }

    /// <summary>
    /// Physics side of the states. While running, it updates reqSpeed from input, boost and lap,
    /// then uses forces and velocity rescaling to move the body toward that target. While jumping,
    /// it moves the body along the jumpY curve with gravity off until it lands.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.AnimEventHandler == null)
            this.AnimEventHandler = this.GetComponent<AnimationEventHandler>();
        this.ApplyRespawnForce();
        this.RestoreGravitationalForce();
        // Caps upward velocity at 7.5 for non-kinematic bodies. Jumps move by MovePosition with
        // velocity zeroed, so this cap does not shorten them.
        if (!this.rigidbody.isKinematic && this.rigidbody.velocity.y > 7.5)
            this.rigidbody.velocity = new Vector3(this.rigidbody.velocity.x, 7.5f, this.rigidbody.velocity.z);
        if (this.m_currentPlayerState == EDinoPlayerState.eDinoPlayerState_running)
        {
            // t1 is actual speed as a share of the current top speed and sets turn speed; t2 is
            // the target as a share of MaxSpeed and sets run-clip speed.
            this.currSpeed = this.rigidbody.velocity.magnitude;
            float t1 = this.currSpeed / this.MaxSpeed;
            float t2 = this.reqSpeed / this.MaxSpeed;
            if (this.lapNumber <= DinoConstants.MAX_LAPS)
            {
                if (this.isBoostOn)
                {
                    // Expiry is checked before the speed update, so the step on which the boost
                    // ends still uses the boosted rate and ceiling.
                    if (this.boostStartTime + this.boostDuration < Time.time)
                    {
                        this.isBoostOn = false;
                        this.FriendAssist = PICKUPS.NONE;
                    }
                    if (this.isBraking)
                        this.reqSpeed -= this.boostAcceleration * Time.deltaTime;
                    else if (Input.GetAxis("Vertical") > 0.0)
                        this.reqSpeed += this.boostAcceleration * Time.deltaTime;
                    // Example: MaxSpeed 50 and boostSpeedAdd 20 give a ceiling of 70. On the next
                    // unboosted step reqSpeed is clamped back to 50.
                    this.reqSpeed = Mathf.Clamp(this.reqSpeed, this.MinSpeed, this.MaxSpeed + this.boostSpeedAdd);
                    t1 = this.currSpeed / (this.MaxSpeed + this.boostSpeedAdd);
                }
                else
                {
                    if (this.isBraking)
                        this.reqSpeed -= this.Acceleration * Time.deltaTime;
                    else if (Input.GetAxis("Vertical") > 0.0)
                        this.reqSpeed += this.Acceleration * Time.deltaTime;
                    this.reqSpeed = Mathf.Clamp(this.reqSpeed, this.MinSpeed, this.MaxSpeed);
                    t1 = this.currSpeed / this.MaxSpeed;
                }
            }
            else
            {
                // After the final lap, the target falls by Acceleration per second toward 0
                // whatever the input.
                this.reqSpeed -= this.Acceleration * Time.deltaTime;
                this.reqSpeed = Mathf.Clamp(this.reqSpeed, 0.0f, this.MaxSpeed);
                t1 = this.currSpeed / this.MaxSpeed;
            }
            if (!this.rigidbody.isKinematic)
            {
                // Thrust, strafe and the extra gravity are added only below the target, so they
                // stop once currSpeed reaches reqSpeed.
                if (this.currSpeed < this.reqSpeed)
                    this.rigidbody.AddForce(this.transform.right * Input.GetAxis("Horizontal") * this.StrafeSpeed + Vector3.down * this.GravitationalForce + this.rigidbody.transform.forward * this.forwardAcceleration, ForceMode.Acceleration);
                if (this.currSpeed < 2.0)
                {
                    this.rigidbody.velocity = -this.rigidbody.velocity;
                    this.rigidbody.angularVelocity = Vector3.zero;
                }
                // Above the target, velocity is rescaled to exactly reqSpeed; braking and
                // collision penalties slow the body this way.
                if (this.currSpeed > this.reqSpeed)
                    this.rigidbody.velocity = this.rigidbody.velocity.normalized * this.reqSpeed;
                if (!this.isGrounded)
                    this.rigidbody.AddForce(Vector3.down * this.GravitationalForce, ForceMode.Acceleration);
            }
            // The curve is read at the target ratio t2, so the legs follow the requested speed
            // rather than the actual one.
            this.animation[this.RUN].speed = this.runAnimSpeed.Evaluate(t2);
            this.animation[this.BREAK_RUN].speed = this.runAnimSpeed.Evaluate(t2);
            this.animation[this.RUN_LEFT].speed = this.runAnimSpeed.Evaluate(t2);
            this.animation[this.RUN_RIGHT].speed = this.runAnimSpeed.Evaluate(t2);
            this.TurnSpeed = this.MinTurnSpeed + (this.MaxTurnSpeed - this.MinTurnSpeed) * t1;
            if (this.isCrouching)
            {
                // Once TimeToCrouch has passed, the original collider is restored here;
                // ChangeCollider restores it too when its wait ends.
                if (this.crouchStartTime + this.TimeToCrouch < Time.time)
                {
                    if (this.DinoCollider != null)
                    {
                        this.DinoCollider.radius = this.colliderPrevRadius;
                        this.DinoCollider.center = new Vector3(this.DinoCollider.center.x, this.colliderPrevYOffSet, this.DinoCollider.center.z);
                    }
                    this.isCrouching = false;
                }
                // While crouching, the delegate receives the current crouch state on every running
                // step, including the step that ends the crouch.
                if (this.crouchDelegate != null)
                    this.crouchDelegate(this.isCrouching);
            }
        }
        else if (this.m_currentPlayerState == EDinoPlayerState.eDinoPlayerState_jumping)
        {
            // First jumping step. It records start time and height, turns gravity off, saves and
            // zeroes the velocity, and sizes the jump from the current speed.
            if (this.JumpPressed)
            {
                this.CurrTime = Time.time;
                this.CurrY = this.rigidbody.position.y;
                this.jumpAnimDuration = this.jumpY[this.jumpY.length - 1].time;
                this.rigidbody.useGravity = false;
                this.jumpState = 1;
                this.jumpStartDuration = 0.0f;
                this.prevVel.Set(this.rigidbody.velocity.x, this.rigidbody.velocity.y, this.rigidbody.velocity.z);
                this.rigidbody.velocity = Vector3.zero;
                this.jumpLastDistPerc = this.jumpDistPerc = 0.0f;
                this.startPos.Set(this.transform.position.x, this.transform.position.y, this.transform.position.z);
                // Example: currSpeed 30 with a 1 s curve gives (30 + 10) * 1 = 40, inside the 15
                // to 45 clamp. A 2 s curve would give 80, which is clamped to 45.
                this.jumpDistance = (this.currSpeed + 10f) * this.jumpAnimDuration;
                this.jumpDistance = Mathf.Clamp(this.jumpDistance, this.currSpeed - 15f, this.currSpeed + 15f);
                this.jumpLandAnimStarted = false;
                if (this.jumpDelegate != null)
                    this.jumpDelegate(true);
                this.isJumping = true;
            }
            // Height comes straight from the curve at the elapsed time. Forward motion adds only
            // the distance gained since the last step, so the steps sum to nearly jumpDistance.
            float jumpHeight = this.jumpY.Evaluate(Time.time - this.CurrTime);
            if (Time.time - this.CurrTime < this.jumpAnimDuration)
            {
                this.jumpDistPerc = this.jumpDistance * ((Time.time - this.CurrTime) / this.jumpAnimDuration);
                Vector3 position = this.rigidbody.position;
                this.tmpPosVec.Set(position.x, this.CurrY + jumpHeight, position.z);
                this.tmpPosVec += this.transform.forward * (this.jumpDistPerc - this.jumpLastDistPerc);
                this.rigidbody.MovePosition(this.tmpPosVec);
                this.jumpLastDistPerc = this.jumpDistPerc;
                this.rigidbody.AddForce(Vector3.down * this.GravitationalForce, ForceMode.Acceleration);
            }
            else
                this.rigidbody.AddForce(Vector3.down * this.GravitationalForce, ForceMode.Acceleration);
            // Landing is accepted only after half the jump time and with ground contact, because
            // isGrounded is usually still true at take-off. The saved run velocity and gravity are
            // then restored.
            if (Time.time - this.CurrTime > this.jumpAnimDuration / 2.0 && this.isGrounded)
            {
                this.rigidbody.velocity = new Vector3(this.prevVel.x, this.prevVel.y, this.prevVel.z);
                this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
                this.rigidbody.useGravity = true;
                this.jumpState = 0;
                if (this.jumpDelegate != null)
                    this.jumpDelegate(false);
                this.isJumping = false;
            }
            // Cleared on every jumping step, so the setup block runs only once per jump.
            this.JumpPressed = false;
        }
    }

    public void UpdateGameStatus()
    {
    }

    /// <summary>
    /// Shows the lap-2 and final-lap banners; each appears only when the matching particle asset
    /// (Lap2 or LastLap) is set. When lapNumber goes past MAX_LAPS, it marks the race over and
    /// writes the results into the player profile.
    /// </summary>
    public override void OnLapCompleted()
    {
        base.OnLapCompleted();
        Debug.Log("lapcompleted :: " + this.lapNumber);
        if (this.lapNumber == 2 && this.particleMgr.Lap2 != null)
        {
            MessageProperties properties = new MessageProperties();
            TextList.GetString(AppStrings.MSG_LAP_2, ref properties.msg);
            properties.endFntSize = 80;
            if (ApplicationManager.appMng != null && ApplicationManager.appMng.textDisplay != null)
                ApplicationManager.appMng.textDisplay.displayMessage(properties);
        }
        if (this.lapNumber == DinoConstants.MAX_LAPS && this.particleMgr.LastLap != null)
        {
            MessageProperties properties = new MessageProperties();
            TextList.GetString(AppStrings.MSG_FINAL_LAP, ref properties.msg);
            properties.endFntSize = 80;
            if (ApplicationManager.appMng != null && ApplicationManager.appMng.textDisplay != null)
                ApplicationManager.appMng.textDisplay.displayMessage(properties);
        }
        // Laps up to MAX_LAPS stop here; only the lap that takes lapNumber past MAX_LAPS ends the
        // race.
        if (this.lapNumber <= DinoConstants.MAX_LAPS)
            return;
        this.raceCompleted = true;
        this.bRaceOver = true;
        if (PlayerProfile.profile == null)
            return;
        PlayerStatus playerStatus = PlayerProfile.profile.playerStatus;
        playerStatus.crystalPicked = this.CrystalsCollected;
        // myRacePosition counts from 0, so the stored finishing place counts from 1.
        playerStatus.finishedAt = this.myRacePosition + 1;
        playerStatus.bestLapTime = this.bestLapTime;
        playerStatus.gameDuration = this.totalTime;
        playerStatus.raceCompleted = true;
        playerStatus.dinoTyp = this.dinoType;
        PlayerProfile.profile.OnRaceCompleted();
        this.updateLapTime = false;
    }

    /// <summary>
    /// Switches the named camera from its follow script to an orbit around this dino; Update calls
    /// it once at race end.
    /// </summary>
    private void ChangeCamera()
    {
        if (this.camera == null)
            return;
        this.camera.GetComponent<ThirdPersonCamera>().enabled = false;
        this.camera.GetComponent<OrbitCamera>().LookAtTransform = this.transform;
        this.camera.GetComponent<OrbitCamera>().Initialize();
        this.camera.GetComponent<OrbitCamera>().enabled = true;
    }

    /// <summary>
    /// Called every Update. Once isInWrongDirection has stayed true for more than
    /// wrongDirWaitDuration (2 s), it drops the dino onto the ground under its current target
    /// point, faces it along the path direction and sets speed to zero. On the side path it uses
    /// the second target point and direction.
    /// </summary>
    public void CheckForWrongDirection()
    {
        if (this.lastIsWrongDir != this.isInWrongDirection)
        {
            if (this.isInWrongDirection)
                this.wrongDirStartTime = Time.time;
            this.lastIsWrongDir = this.isInWrongDirection;
        }
        if (!this.isInWrongDirection || this.wrongDirStartTime + this.wrongDirWaitDuration >= Time.time)
            return;
        this.reSpawn = true;
        int index = 0;
        if (this.currState == Controller.PathState.ON_SIDE_PATH)
            index = 1;
        float liftHeight = 2f;
        CapsuleCollider capsule = this.GetComponent<CapsuleCollider>();
        if (capsule != null)
            liftHeight = capsule.radius * 0.5f;
        RaycastHit hitInfo;
        // Casts down from 1000 units above the target point to find the ground. With no hit
        // nothing moves, and the check runs again next frame.
        if (!Physics.Raycast(new Vector3(this.targetPoint[index].x, this.targetPoint[index].y + 1000f, this.targetPoint[index].z), -Vector3.up, out hitInfo))
            return;
        // Clears pointOnLine here and sets forceNextPoint at the end, so the base path tracking
        // restarts from the new spot.
        this.pointOnLine[0].Set(0.0f, 0.0f, 0.0f);
        this.pointOnLine[1].Set(0.0f, 0.0f, 0.0f);
        this.transform.rotation = Quaternion.LookRotation(this.targetDir[index], Vector3.up);
        // liftHeight is half the capsule radius (2 without a capsule), placing the dino just above
        // the hit point.
        this.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y + liftHeight, hitInfo.point.z);
        this.reqSpeed = 0.0f;
        if (this.rigidbody != null)
            this.rigidbody.velocity = Vector3.zero;
        this.isInWrongDirection = this.reSpawn = false;
        this.forceNextPoint = true;
    }

    /// <summary>
    /// Uses the same placement as the wrong-direction respawn, but at once; OnCollisionEnter calls
    /// it on hitting an OutOfRange object. If the ray misses, the dino stays where it is and only
    /// the log line runs.
    /// </summary>
    public void RespawnOnOutOfRange()
    {
        this.reSpawn = true;
        int index = 0;
        if (this.currState == Controller.PathState.ON_SIDE_PATH)
            index = 1;
        float liftHeight = 2f;
        CapsuleCollider capsule = this.GetComponent<CapsuleCollider>();
        if (capsule != null)
            liftHeight = capsule.radius * 0.5f;
        RaycastHit hitInfo;
        if (Physics.Raycast(new Vector3(this.targetPoint[index].x, this.targetPoint[index].y + 1000f, this.targetPoint[index].z), -Vector3.up, out hitInfo))
        {
            this.pointOnLine[0].Set(0.0f, 0.0f, 0.0f);
            this.pointOnLine[1].Set(0.0f, 0.0f, 0.0f);
            this.transform.rotation = Quaternion.LookRotation(this.targetDir[index], Vector3.up);
            this.transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y + liftHeight, hitInfo.point.z);
            this.reqSpeed = 0.0f;
            if (this.rigidbody != null)
                this.rigidbody.velocity = Vector3.zero;
            this.isInWrongDirection = this.reSpawn = false;
            this.forceNextPoint = true;
        }
        Debug.Log("Respawn after out of range ");
    }

    /// <summary>
    /// Runs in this order each frame: boost effect, base update, state machine, wrong-direction
    /// check, then the race-end sequence. In the editor, holding F sets a first-place finish with
    /// 100 crystals and calls OnLapCompleted.
    /// </summary>
    public override void Update()
    {
        this.PlayBoostEffect();
        base.Update();
        this.PlayerStateMachine();
        this.CheckForWrongDirection();
        if (Application.isEditor && Input.GetKey(KeyCode.F))
        {
            PlayerProfile.profile.playerStatus.beatenOwnRecord = true;
            this.lapNumber = DinoConstants.MAX_LAPS;
            this.myRacePosition = 0;
            this.CrystalsCollected = 100;
            this.OnLapCompleted();
        }
        // Holds isGrounded false for NoGroundCheckTime (0.2 s) after leaving the terrain, even if
        // a stay callback sets it in between.
        if (this.offGround && Time.time - this.UngroundedInstant < this.NoGroundCheckTime)
            this.isGrounded = false;
        // The finish sequence needs raceCompleted plus a grounded, running dino. Clearing
        // raceCompleted at the end makes it run only once.
        if (!this.raceCompleted || !this.isGrounded || this.m_currentPlayerState != EDinoPlayerState.eDinoPlayerState_running)
            return;
        this.reqSpeed = 0.0f;
        this.isBoostOn = false;
        this.animation.Play(this.IDLE, PlayMode.StopAll);
        this._DriverTransform.animation.Play(this.IDLE, PlayMode.StopAll);
        // A kinematic body skips every force and velocity change in FixedUpdate, so the dino stays
        // where it stopped.
        this.rigidbody.isKinematic = true;
        Vector3 position = GameObject.Find("Race_End_Explosion_Position").transform.position;
        if (this.particleMgr.Race_End_Explosion != null)
            UnityEngine.Object.Instantiate(this.particleMgr.Race_End_Explosion, position, Quaternion.identity);
        this.ChangeCamera();
        // finishedAt was written in OnLapCompleted; 1 means first place.
        if (PlayerProfile.profile.playerStatus.finishedAt == 1 && this.particleMgr.RaceWon != null)
        {
            MessageProperties properties = new MessageProperties();
            TextList.GetString(AppStrings.MSG_WIN_MESSAGE, ref properties.msg);
            properties.endFntSize = 80;
            if (ApplicationManager.appMng != null && ApplicationManager.appMng.textDisplay != null)
                ApplicationManager.appMng.textDisplay.displayMessage(properties);
        }
        else
        {
            MessageProperties properties = new MessageProperties();
            TextList.GetString(AppStrings.MSG_RACE_FINISHED, ref properties.msg);
            properties.endFntSize = 70;
            if (ApplicationManager.appMng != null && ApplicationManager.appMng.textDisplay != null)
                ApplicationManager.appMng.textDisplay.displayMessage(properties);
        }
        this.raceCompleted = false;
    }

    /// <summary>
    /// Input side of the states, run once per frame. Idle waits for the race to start; running and
    /// jumping read input through Move; crouching starts the collider change and returns to running
    /// in the same frame.
    /// </summary>
    private void PlayerStateMachine()
    {
        switch (this.m_currentPlayerState)
        {
            case EDinoPlayerState.eDinoPlayerState_idle:
                this.StartGame();
                break;
            case EDinoPlayerState.eDinoPlayerState_running:
                this.CrouchAnimationController();
                this.RunnigAnimationController();
                this.Move();
                break;
            case EDinoPlayerState.eDinoPlayerState_jumping:
                this.JumpAnimationController();
                this.Move();
                break;
            case EDinoPlayerState.eDinoPlayerState_crouching:
                this.Crouch();
                break;
        }
    }

    /// <summary>
    /// Switches to running and starts lap timing once the race manager reports RACE_STARTED or
    /// RACE_RUNNING. Without SetupGame it starts at once.
    /// </summary>
    private void StartGame()
    {
        bool raceStarted = false;
        if (SetupGame.setupGame != null)
            raceStarted = SetupGame.setupGame.rm.raceState == RACE_STATES.RACE_STARTED || SetupGame.setupGame.rm.raceState == RACE_STATES.RACE_RUNNING;
        else
            raceStarted = true;
        if (!raceStarted)
            return;
        this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
        this.updateLapTime = true;
        if (!this.updateLapTime)
            return;
        this.GameStartTime = this.lapStartTime = Time.time;
    }

    /// <summary>
    /// While jumpState is 1, crossfades into the jump-start clip over 0.2 s and adds up how long
    /// this has lasted.
    /// </summary>
    private void JumpAnimationController()
    {
        if (this.jumpState == 1)
        {
            this.animation.CrossFade(this.JUMP_START, 0.2f);
            if (this._DriverTransform != null)
                this._DriverTransform.animation.CrossFade(this.JUMP_START, 0.2f);
            this.jumpStartDuration += Time.deltaTime;
        }
    }

    private void InAirAnimationController()
    {
        this.jumpState = 2;
    }

    /// <summary>
    /// Lasts one frame: it sets isCrouching, starts the collider coroutine and goes back to
    /// running, where CrouchAnimationController plays DUCK_RUN.
    /// </summary>
    private void Crouch()
    {
        this.isCrouching = true;
        this.StartCoroutine(this.ChangeCollider(this.TimeToCrouch));
        this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_running;
    }

    /// <summary>
    /// Shrinks the capsule to radius 2 with its centre at height 2 for forTime seconds, then
    /// restores the values recorded in Awake. The crouch delegate is told at both ends.
    /// </summary>
    private IEnumerator ChangeCollider(float forTime)
    {
        if (this.crouchDelegate != null)
            this.crouchDelegate(this.isCrouching);
        this.DinoCollider.radius = 2f;
        this.DinoCollider.center = new Vector3(this.DinoCollider.center.x, 2f, this.DinoCollider.center.z);
        this.crouchStartTime = Time.time;
        yield return new WaitForSeconds(forTime);
        this.isCrouching = false;
        this.DinoCollider.radius = this.colliderPrevRadius;
        this.DinoCollider.center = new Vector3(this.DinoCollider.center.x, this.colliderPrevYOffSet, this.DinoCollider.center.z);
        if (this.crouchDelegate != null)
            this.crouchDelegate(this.isCrouching);
    }

    /// <summary>
    /// Reads input while running or jumping. Braking, jumping and crouching are read only when
    /// grounded; turning is applied whenever reqSpeed is positive, including in mid-air. The turn
    /// flags are cleared first on every call, so they reflect only this frame.
    /// </summary>
    private void Move()
    {
        this.turningLeft = this.turningRight = false;
        // After the final lap, no input is read and the turn flags stay false.
        if (this.lapNumber > DinoConstants.MAX_LAPS)
            return;
        if (this.isGrounded)
        {
            // With the throttle released, no jump or crouch key is read.
            if (Input.GetAxis("Vertical") <= 0.0)
            {
                this.isBraking = true;
            }
            else
            {
                this.isBraking = false;
                if (!this.bDisableAction)
                {
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.RightShift))
                    {
                        // Inside a crouch zone the jump keys crouch instead.
                        if (this.bCrouch)
                            this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_crouching;
                        else
                        {
                            this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_jumping;
                            this.JumpPressed = true;
                        }
                    }
                    else if (Application.isEditor && Input.GetKeyDown(KeyCode.C))
                        this.m_currentPlayerState = EDinoPlayerState.eDinoPlayerState_crouching;
                }
            }
        }
        if (this.reqSpeed <= 0.0)
            return;
        if (Input.GetAxis("Horizontal") > 0.0)
        {
            // Any positive Horizontal value turns at the full TurnSpeed, scaled by frame time; at
            // 35 that is 35 degrees for one second held.
            this.transform.Rotate(0.0f, this.TurnSpeed * Time.deltaTime, 0.0f);
            this.turningRight = true;
        }
        else
        {
            if (Input.GetAxis("Horizontal") >= 0.0)
                return;
            this.transform.Rotate(0.0f, -this.TurnSpeed * Time.deltaTime, 0.0f);
            this.turningLeft = true;
        }
    }

    /// <summary>
    /// Picks the running clip. When turning, the turn clip blends in at weight 0.9 over 0.3 s;
    /// otherwise RUN plays above speed 1.5, or IDLE with every run clip faded to zero. When
    /// braking, BREAK_RUN or IDLE is picked instead. While crouching and not braking nothing is
    /// picked, so DUCK_RUN keeps playing.
    /// </summary>
    private void RunnigAnimationController()
    {
        if (!this.isCrouching && !this.isBraking)
        {
            if (this.turningRight)
            {
                this.animation.Blend(this.RUN_RIGHT, 0.9f, 0.3f);
                if (this._DriverTransform != null)
                    this._DriverTransform.animation.Blend(this.RUN_RIGHT, 0.9f, 0.3f);
            }
            else if (this.turningLeft)
            {
                this.animation.Blend(this.RUN_LEFT, 0.9f, 0.3f);
                if (this._DriverTransform != null)
                    this._DriverTransform.animation.Blend(this.RUN_LEFT, 0.9f, 0.3f);
            }
            else if (this.currSpeed > 1.5)
            {
                this.animation.CrossFade(this.RUN);
                if (this._DriverTransform != null)
                    this._DriverTransform.animation.CrossFade(this.RUN);
            }
            else
            {
                this.animation.CrossFade(this.IDLE);
                this.animation.Blend(this.RUN, 0.0f, 0.3f);
                this.animation.Blend(this.BREAK_RUN, 0.0f, 0.3f);
                this.animation.Blend(this.RUN_LEFT, 0.0f, 0.3f);
                this.animation.Blend(this.RUN_RIGHT, 0.0f, 0.3f);
                if (this._DriverTransform != null)
                {
                    this._DriverTransform.animation.CrossFade(this.IDLE);
                    this._DriverTransform.animation.Blend(this.RUN, 0.0f, 0.3f);
                    this._DriverTransform.animation.Blend(this.BREAK_RUN, 0.0f, 0.3f);
                    this._DriverTransform.animation.Blend(this.RUN_LEFT, 0.0f, 0.3f);
                    this._DriverTransform.animation.Blend(this.RUN_RIGHT, 0.0f, 0.3f);
                }
            }
        }
        if (!this.isBraking)
            return;
        if (this.currSpeed > 1.5)
        {
            this.animation.CrossFade(this.BREAK_RUN);
            if (this._DriverTransform != null)
                this._DriverTransform.animation.CrossFade(this.BREAK_RUN);
        }
        else
        {
            this.animation.CrossFade(this.IDLE);
            this.animation.Blend(this.RUN, 0.0f, 0.3f);
            this.animation.Blend(this.BREAK_RUN, 0.0f, 0.3f);
            this.animation.Blend(this.RUN_LEFT, 0.0f, 0.3f);
            this.animation.Blend(this.RUN_RIGHT, 0.0f, 0.3f);
            if (this._DriverTransform == null)
                return;
            this._DriverTransform.animation.CrossFade(this.IDLE);
            this._DriverTransform.animation.Blend(this.RUN, 0.0f, 0.3f);
            this._DriverTransform.animation.Blend(this.BREAK_RUN, 0.0f, 0.3f);
            this._DriverTransform.animation.Blend(this.RUN_LEFT, 0.0f, 0.3f);
            this._DriverTransform.animation.Blend(this.RUN_RIGHT, 0.0f, 0.3f);
        }
    }

    /// <summary>
    /// Crossfades to DUCK_RUN over CrouchBlendTime while crouching, unless the race is over.
    /// </summary>
    private void CrouchAnimationController()
    {
        if (!this.isCrouching || this.bRaceOver)
            return;
        this.animation.CrossFade(this.DUCK_RUN, this.CrouchBlendTime);
        if (this._DriverTransform == null)
            return;
        this._DriverTransform.animation.CrossFade(this.DUCK_RUN, this.CrouchBlendTime);
    }

    /// <summary>
    /// Clears DinoCollision after forTime seconds.
    /// </summary>
    private IEnumerator SetCameraShakeTime(float forTime)
    {
        yield return new WaitForSeconds(forTime);
        this.DinoCollision = false;
    }

    /// <summary>
    /// Sorts collisions by the other object's name. An OutOfRange hit respawns the dino. A Terrain
    /// hit returns at once unless the dino is off the ground mid-jump. A trunks2 hit plays the hurt
    /// clip and reports strength 1.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (this.enabled == false)
        {
            return;
        }
        if (!collision.gameObject.name.Contains("OutOfRange"))
        {
            if (collision.gameObject.name == "Terrain" && (!this.offGround || this.m_currentPlayerState != EDinoPlayerState.eDinoPlayerState_jumping))
            {
                return;
            }
            // A collision with another racer calls the delegate twice: first here with the impact
            // magnitude, then with 0.5 in the else branch below.
            if (collision.gameObject.GetComponent<Controller>() != null && this.collisionDelegate != null)
                this.collisionDelegate(collision.impactForceSum.magnitude);
            if (collision.gameObject.name == "trunks2")
            {
                this.animation.CrossFade(this.HURT_UP);
                if (this._DriverTransform != null)
                    this._DriverTransform.animation.CrossFade(this.HURT_UP);
                if (this.collisionDelegate != null)
                    this.collisionDelegate(1f);
            }
            else
            {
                if (collision.gameObject.GetComponent<Controller>() == null || this.collisionDelegate == null)
                    return;
                this.collisionDelegate(0.5f);
            }
        }
        else
            this.RespawnOnOutOfRange();
    }

    /// <summary>
    /// Terrain contact marks the dino grounded and turns back on any rival collision that was being
    /// ignored. Contact with another racer spawns sparks and adjusts reqSpeed. Any other object is
    /// treated as a wall: it steers the dino back toward the path and bleeds off speed.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (this.enabled == false)
        {
            return;
        }
        if (collision.gameObject.name == "Terrain")
        {
            this.offGround = false;
            this.isGrounded = true;
            if (this.collider == null || this.lastCollider == null)
                return;
            Physics.IgnoreCollision(this.lastCollider, this.collider, false);
            this.lastCollider = null;
        }
        else
        {
            // Spawns a spark at the first contact point on every stay step against a racer.
            if (this.particleMgr.SparkParticle != null && collision.gameObject.GetComponent<Controller>() != null)
                UnityEngine.Object.Instantiate(this.particleMgr.SparkParticle, collision.contacts[0].point, Quaternion.identity);
            Controller otherDino = collision.gameObject.GetComponent<Controller>();
            if (otherDino != null)
            {
                // A rival ahead slows this dino by 2 and a rival behind speeds it up by 2, never
                // below otherDinoHitMinSpeed.
                Vector3 dirToOther = (otherDino.transform.position - this.transform.position).normalized;
                if (Vector3.Dot(this.transform.forward, dirToOther) < 0.0)
                    this.reqSpeed += 2f;
                else
                    this.reqSpeed -= 2f;
                if (this.reqSpeed < this.otherDinoHitMinSpeed)
                    this.reqSpeed = this.otherDinoHitMinSpeed;
                // Only while airborne: the first rival contact starts ignoring that rival's
                // collider, and the next airborne contact turns collisions back on. Grounded
                // contacts leave this unchanged.
                if (this.isGrounded || this.collider == null || collision.collider == null)
                    return;
                if (this.lastCollider != null)
                {
                    Physics.IgnoreCollision(this.lastCollider, this.collider, false);
                    this.lastCollider = null;
                }
                else
                {
                    Physics.IgnoreCollision(this.collider, collision.collider);
                    this.lastCollider = collision.collider;
                }
            }
            else
            {
                // Each step along a wall turns the heading 9% (side path) or 5% (main path) of the
                // way toward the path direction.
                if (this.currState == Controller.PathState.ON_SIDE_PATH)
                    this.transform.rotation = Quaternion.LookRotation(Vector3.Lerp(this.transform.forward, this.targetDir[1], 0.09f));
                else if (this.currState == Controller.PathState.ON_MAIN_PATH)
                    this.transform.rotation = Quaternion.LookRotation(Vector3.Lerp(this.transform.forward, this.targetDir[0], 0.05f));
                // Removes 0.1 from reqSpeed per physics step of wall contact, never going below 0.
                this.reqSpeed -= 0.1f;
                if (this.reqSpeed < 0.0)
                    this.reqSpeed = 0.0f;
                if (this.collider != null && this.lastCollider != null)
                {
                    Physics.IgnoreCollision(this.lastCollider, this.collider, false);
                    this.lastCollider = null;
                }
            }
        }
    }

    /// <summary>
    /// Leaving the terrain starts the NoGroundCheckTime window that Update uses to hold isGrounded
    /// false.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        if (this.enabled == false)
        {
            return;
        }
        if (collision.gameObject.name != "Terrain")
            return;
        this.offGround = true;
        this.UngroundedInstant = Time.time;
    }

    /// <summary>
    /// After the base handling, marks crouch zones. On the final lap, inside a Race_End trigger, it
    /// spawns the race-end smoke at two named positions, only once.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (this.enabled == false)
        {
            return;
        }
        base.OnTriggerStay(other);
        if (other.gameObject.name == "Crouch_01" && this.reqSpeed > 0.0)
            this.bCrouch = true;
        if (this.lapNumber != DinoConstants.MAX_LAPS || !other.gameObject.name.Contains("Race_End") || this.bSmokeParAct)
            return;
        Vector3 position1 = GameObject.Find("Smoke_Spawn_Position_00").transform.position;
        Vector3 position2 = GameObject.Find("Smoke_Spawn_Position_01").transform.position;
        if (this.particleMgr.Race_End_Smoke != null)
        {
            // Both copies are tilted -90 degrees about X.
            UnityEngine.Object.Instantiate(this.particleMgr.Race_End_Smoke, position1, Quaternion.Euler(-90f, 0.0f, 0.0f));
            UnityEngine.Object.Instantiate(this.particleMgr.Race_End_Smoke, position2, Quaternion.Euler(-90f, 0.0f, 0.0f));
        }
        this.bSmokeParAct = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (this.enabled == false)
        {
            return;
        }
        this.TriggerEnter(other);
    }

    /// <summary>
    /// Leaving any trigger clears bCrouch, not only leaving the crouch zone.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (this.enabled == false)
        {
            return;
        }
        base.OnTriggerExit(other);
        this.bCrouch = false;
    }

    /// <summary>
    /// Multiplies the laps left by the first entry of mainPath.distances, then adds
    /// distanceToNextNode and distanceToEndNode. Example: MAX_LAPS 3 on lap 2 with a first entry of
    /// 1000 and 150 + 400 still to go gives 1000 + 550 = 1550. Returns 0 after the last lap or when
    /// there is no path.
    /// </summary>
    public float GetRemainingRaceDistance()
    {
        if (this.mainPath != null && this.lapNumber <= DinoConstants.MAX_LAPS)
            return this.mainPath.distances[0] * (DinoConstants.MAX_LAPS - this.lapNumber) + (this.distanceToNextNode + this.distanceToEndNode);
        return 0.0f;
    }

    /// <summary>
    /// Receives a collision strength: the impact magnitude, then 0.5, for racers, and 1 for
    /// trunks2.
    /// </summary>
    public delegate void OnCollisionDelegate(float amount);

    /// <summary>
    /// Receives isCrouching when a crouch starts and ends, and on each running step in between.
    /// </summary>
    public delegate void OnCrouchDelegate(bool isCrouching);

    /// <summary>
    /// Called with true when a jump starts and false when it lands.
    /// </summary>
    public delegate void OnJumpDelegate(bool isJumping);
}
