/*
 * Base lifecycle for spawned helper pickups. Update runs one handler per frame for the current
 * pickup_state. SPAWNNING waits spawnDuration and picks an avatar as dino if none was given, and
 * WAITING_FOR_PLAYER waits until dino comes within actionStartDistance. ACTION runs the subclass
 * behaviour until actionDuration passes, UN_INITIALIZE releases the pickup, and DISPOSED schedules
 * destruction. Whatever the state, Move steers the object along an optional path and drags its
 * trail particle with it, and SpawnAtLocation places the object and restarts the cycle.
 */
using UnityEngine;


public class PickUPBase : MonoBehaviour
{
    public Controller dino;

    public PICKUPS myTyp;

    public int maxAllowedCount = 2;


    public GameObject fruitGO;

    public enum pickup_state
    {
        NONE = 0,
        SPAWNNING,
        WAITING_FOR_PLAYER,
        ACTION,
        UN_INITIALIZE,
        DISPOSED
    }

    protected pickup_state currPickupState = pickup_state.SPAWNNING;
    protected float spawnTime;
    float actionStartTime;
    protected float spawnDuration = 0.5f;


    public float actionDuration = 10.0f;
    public float spawnDistance = 100.0f;
    public float frontDinoMaxDistance = 50.0f;
    public float actionStartDistance = 80.0f;
    public bool ShortCut_ToLeft = true;

    Transform[] path;
    /// <summary>
    /// Path following starts at index 1, so path[0] is never steered toward.
    /// </summary>
    int CurrentPathNode = 1;
    float NodeRadius = 5.0f;
    float Speed = 10.0f;

    /// <summary>
    /// Resets spawnTime so the spawn delay counts from placement; any path and speed from an
    /// earlier spawn are kept.
    /// </summary>
    public virtual bool SpawnAtLocation(Vector3 loc, Quaternion rot, Controller contr)
    {
        dino = contr;
        transform.position = new Vector3(loc.x, loc.y, loc.z);
        transform.rotation = rot;

        spawnTime = Time.time;
        currPickupState = pickup_state.SPAWNNING;
        return true;
    }

    public virtual bool SpawnAtLocation(Vector3 loc, Quaternion rot, Controller contr, Transform[] path, float MoveSpeed)
    {
        dino = contr;
        transform.position = new Vector3(loc.x, loc.y, loc.z);
        transform.rotation = rot;

        spawnTime = Time.time;
        currPickupState = pickup_state.SPAWNNING;

        this.path = path;
        Speed = MoveSpeed;

        return true;
    }

    void Move()
    {
        // Only Nico and Twitch pickups get a trail; the instance is fetched from the particle
        // manager once and then cached.
        if (myTyp == PICKUPS.NICO_PICKUP)
        {
            if (nicoTrail == null)
                if (particleMgr.NicoTrail != null)
                    nicoTrail = particleMgr._nicoTrail;
            trail = nicoTrail;
        }
        if (myTyp == PICKUPS.TWICH_PICKUP)
        {
            if (twitchTrail == null)
                if (particleMgr.TwitchTrail != null)
                    twitchTrail = particleMgr._twitchTrail;
            trail = twitchTrail;
        }
        if ( path != null && CurrentPathNode < path.Length )
        {
            // At Speed 10 and a 0.02 s frame the step is 0.2 units. Once the object is within
            // NodeRadius 5 of a node, the next node becomes the target, and after the last node
            // movement stops.
            transform.position = transform.position + ( path[CurrentPathNode].position - transform.position).normalized * Time.deltaTime * Speed;
            trail.gObject.transform.position = transform.position;

            if ( Vector3.Magnitude( path[CurrentPathNode].position - transform.position ) < NodeRadius )
            {
                CurrentPathNode++;
            }
        }
    }

    // Use this for initialization	
    ParticleManager particleMgr;
    SoundManager soundMgr;
    ParticleInstance nicoTrail;
    ParticleInstance twitchTrail;
    ParticleInstance trail;

    public virtual void Start()
    {
        // The managers are looked up by GameObject name, so the scene must contain objects named
        // ParticleManager and SoundManager.
        GameObject managerObj = GameObject.Find("ParticleManager");
        particleMgr = managerObj.GetComponent<ParticleManager>();
        if (particleMgr == null)
            Debug.LogError("Particle manager is NULL");

        managerObj = GameObject.Find("SoundManager");
        soundMgr = managerObj.GetComponent<SoundManager>();
        if (soundMgr == null)
            Debug.LogError("soundMgr manager is NULL");
    }

    public virtual void OnSpawnning()
    {
        // Without an assigned dino, the first avatar in Controller.allControllers becomes the
        // target.
        if (dino == null)
        {
            foreach (Controller c in Controller.allControllers)
            {
                if (c.isAvatar == true)
                {
                    dino = c;
                    break;
                }
            }
        }
        if (spawnTime + spawnDuration < Time.time)
        {
            currPickupState = pickup_state.WAITING_FOR_PLAYER;
        }
    }

    public virtual void OnWaitingForPlayer()
    {
        // dino must be set by now; the distance is measured between object origins.
        if (Vector3.Distance(transform.position, dino.transform.position) < actionStartDistance)
        {
            actionStartTime = Time.time;
            currPickupState = pickup_state.ACTION;
        }
    }

    public virtual void OnAction()
    {
        if (actionStartTime + actionDuration < Time.time)
        {
            currPickupState = pickup_state.UN_INITIALIZE;
        }
    }

    public virtual void OnUnInitialize()
    {
        // Clears the dino's helper slot, then has the manager destroy this object and drop it from
        // its active list.
        dino.FriendAssist = PICKUPS.NONE;
        SetupGame.setupGame.pickUpMng.RemovePickUp(myTyp, this);
        if (trail != null)
        {
            trail.gObject.transform.position = new Vector3(0, -100, 0);
        }
        // Without a path, Move leaves the parked trail where it is.
        path = null;
        currPickupState = pickup_state.DISPOSED;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        switch (currPickupState)
        {
            case pickup_state.SPAWNNING:
                OnSpawnning();
                break;
            case pickup_state.WAITING_FOR_PLAYER:
                OnWaitingForPlayer();
                break;
            case pickup_state.ACTION:
                OnAction();
                break;
            case pickup_state.UN_INITIALIZE:
                OnUnInitialize();
                break;
            // This case runs every frame until Unity destroys the object, rescheduling the
            // two-second destroy each time.
            case pickup_state.DISPOSED:
                Debug.Log("Still not disposed... remove me");
                DestroyObject(this.gameObject, 2.0f);
                break;
        }

        /* Movement code */
        Move();
    }
}
