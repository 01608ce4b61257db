/*
 * Tracks level pickup icons and spawned helper pickups. PickUpInfo pairs each pickup type with its
 * prefab, and both pickupsInfo and activePickups are indexed by the enum's integer value, so their
 * order must match PICKUPS. This is a plain serializable class, so its Update runs only when its
 * owner calls it; it moves newly started icons into pickupIcons and brings interval icons back.
 * Icons report through JustPickedUp and lap changes arrive through OnNewLapStarted, while
 * CreatePickUp and RemovePickUp keep activePickups in step with live helper objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PickUpInfo
{
    public PICKUPS pickupTyp;
    public GameObject pickupPrefab;

    public PickUpInfo(PICKUPS typ)
    {
        pickupTyp = typ;
    }
}
[System.Serializable]
public class PickupManager
{
    public PickUpInfo[] pickupsInfo = new PickUpInfo[]
        {
            new PickUpInfo(PICKUPS.CRYSTAL),		
            new PickUpInfo(PICKUPS.SPIKE_PICKUP),
            new PickUpInfo(PICKUPS.TWICH_PICKUP),
            new PickUpInfo(PICKUPS.NICO_PICKUP),	
        };


    // the list that has the persistent information of all the active pickups in the game
    List<PickupIcon> pickupIcons = new List<PickupIcon>();
    // the list of all pickup that will respawn 
    List<PickupIcon> pickupSpawnAfterInterval = new List<PickupIcon>();


    /// <summary>
    /// One list of live instances per pickup type, four in all, matching the four pickupsInfo
    /// entries.
    /// </summary>
    List<PickUPBase>[] activePickups = 
    {
        new List<PickUPBase>(), new List<PickUPBase>() , new List<PickUPBase>(),  new List<PickUPBase>()
    };

    public void Initialize()
    {

    }

    public void Start()
    {


    }


    public void Update()
    {

        if (PickupIcon.pickupIconList.Count > 0)
        {

            // The i--, i++ step leaves i at zero, so each pass handles and removes the head of the
            // static list until the list is empty.
            for (int i = 0; i < PickupIcon.pickupIconList.Count; i--, i++)
            {
                PickupIcon.pickupIconList[i].CheckForMakeActive();
                pickupIcons.Add(PickupIcon.pickupIconList[i]);
                PickupIcon.pickupIconList.RemoveAt(i);
            }
        }

        for (int i = 0; i < pickupSpawnAfterInterval.Count; ++i)
        {
            if (pickupSpawnAfterInterval[i].CheckForMakeActive())
            {
                pickupSpawnAfterInterval.RemoveAt(i);
                // Stepping back keeps the entry that slid into slot i from being skipped.
                i--;
            }
        }
    }

    public void OnDisable()
    {

    }

    // This functions are called by the pickupIcon
    public void JustPickedUp(PickupIcon pickup)
    {
        switch (pickup.behaviour)
        {
            case PICKUP_BEHAVIOUR.SPAWN_ONCE:
                {
                    pickupIcons.Remove(pickup);
                }
                break;
            case PICKUP_BEHAVIOUR.RESPAWN_AFTER_INTERVAL:
                {
                    pickupSpawnAfterInterval.Add(pickup);
                }
                break;
            case PICKUP_BEHAVIOUR.RESPAWN_ON_LAP_START:
                {
                }
                break;
            case PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP:
                {
                    // the event onNewLapStarted will do everything for me 
                }
                break;
        }
    }

    public void OnNewLapStarted(int newLapNumber)
    {
        foreach (PickupIcon pickup in pickupIcons)
        {
            // && binds tighter than ||, so a one-lap icon shows only on its own lap while
            // lap-start icons always show; for example, activeForLap 2 shows on lap 2 and hides on
            // lap 3.
            if (pickup.behaviour == PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP && newLapNumber == pickup.activeForLap ||
                pickup.behaviour == PICKUP_BEHAVIOUR.RESPAWN_ON_LAP_START)
            {
                pickup.MakeActive(true);
            }
            else if (pickup.behaviour == PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP)
            {
                // One-lap icons of other laps are hidden; interval and one-time icons keep their state.
                pickup.MakeActive(false);
            }
        }
    }

    public bool CanTakePickup(PICKUPS pickupTyp)
    {
        List<PickUPBase> currActivePickups = activePickups[(int)pickupTyp];


        if (currActivePickups.Count > 0)
        {
            // The limit comes from the first live instance's maxAllowedCount: with 2, one live
            // instance allows another and two refuse; an empty list always allows.
            if (currActivePickups.Count < currActivePickups[0].maxAllowedCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {

            return true;
        }
    }

    public PickUPBase CreatePickUp(PICKUPS pickupTyp, Controller contr)
    {
        PickUPBase pickUpObj = null;

        // Returns null for an index past pickupsInfo, a missing prefab, or a prefab without
        // PickUPBase; only a found component is registered.
        if ((int)pickupTyp >= pickupsInfo.Length)
        {
            return pickUpObj;
        }

        PickUpInfo pickUpInfoObj = pickupsInfo[(int)pickupTyp];

        if (pickUpInfoObj.pickupPrefab != null)
        {
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(pickUpInfoObj.pickupPrefab);
            if (obj != null)
            {
                PickUPBase pickUpInstance = obj.GetComponent<PickUPBase>();

                if (pickUpInstance != null)
                {
                    activePickups[(int)pickupTyp].Add(pickUpInstance);
                    pickUpObj = pickUpInstance;
                }
            }
        }

        return pickUpObj;
    }

    public void MoveTo(GameObject GO, Vector3 Pos)
    {
        Debug.Log("Moving Spawned Char");
        // Translate moves by Pos in the object's local space, so Pos is an offset rather than a
        // destination.
        GO.transform.Translate(Pos);
    }

    public void RemovePickUp(PICKUPS pickupTyp, PickUPBase pickupObj)
    {
        if ((int)pickupTyp >= pickupsInfo.Length)
        {
            return;
        }

        List<PickUPBase> currActivePickups = activePickups[(int)pickupTyp];

        for (int i = 0; i < currActivePickups.Count; ++i)
        {
            if (currActivePickups[i] == pickupObj)
            {
                // Unity completes Destroy after the current update, so the calling pickup's
                // OnUnInitialize still runs to its end.
                UnityEngine.Object.Destroy(pickupObj.gameObject);
                currActivePickups.RemoveAt(i);
            }
        }
    }
};
