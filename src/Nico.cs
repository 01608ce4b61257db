/*
 * Nico pickup behaviour: while PickUPBase holds it in the ACTION state, each frame runs one step
 * of a three-state throw loop. It creates a hidden copy of fruitGO that Update keeps one unit
 * above Nico, then searches for the nearest eligible opponent. After waiting half the throw clip,
 * it turns toward the target and releases the object through NicoFruitScr.HitTarget before
 * starting over. A missing fruitGO or a failed creation ends the pickup by switching it to
 * UN_INITIALIZE.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nico : PickUPBase
{

    public enum ACTION_STATES
    {
        CREATE_THROW_OBJECT = 0,
        FIND_DINO,
        THROW_OBJECT_AT_DINO
    }
    ACTION_STATES currActionState;
    GameObject objectToThrow;
    Controller enemyDino;
    float lastEnemyDinoDist;
    List<Controller> dinos;
    bool bDinoFound;

    float throwStartTime;
    bool startThrowAnim;
    float animationDuration = 1.0f;
    float nextStoneHitDelay = 0.2f;

    float hittingRange = 50.0f;
    Vector3 enemyPos = new Vector3();
    float throwDelay = 0.5f;
    // Use this for initialization
    public override void Start()
    {
        myTyp = PICKUPS.NICO_PICKUP;
        animation["young_nico_01"].wrapMode = WrapMode.Loop;
        // animationDuration serves twice: half of it is the throw wind-up, and all of it is the
        // cooldown that keeps a recently hit controller from being picked again.
        animationDuration = animation["young_nico_01"].length;
        animation.Play("young_nico_01");
        base.Start();
    }

    public bool AttachToBone(GameObject obj)
    {
        return true;
    }
    public bool DetachFromBone(GameObject obj)
    {
        return true;
    }

    /// <summary>
    /// Freezes the looping clip only while no target has been found; RestoreAnim rewinds and
    /// restarts it once one has.
    /// </summary>
    public void StopAnim()
    {
        if (!bDinoFound)
        {
            animation["young_nico_01"].speed = 0f;
        }
    }

    public void RestoreAnim()
    {
        if (bDinoFound)
        {
            animation.Rewind("young_nico_01");
            animation["young_nico_01"].speed = 1f;
        }
    }

    public void CreateObject()
    {
        if( fruitGO == null )
        {
            currPickupState = pickup_state.UN_INITIALIZE;
            return;
        }
        objectToThrow = (GameObject)Instantiate(fruitGO, this.transform.position, transform.rotation);
        if (objectToThrow != null && AttachToBone(objectToThrow))
        {
            // The object stays inactive while it rides above Nico, and the physics ignore pair
            // stops it from touching Nico's own collider.
            objectToThrow.active = false;
            Collider fruitComp = objectToThrow.GetComponent<Collider>();
            if (collider != null && fruitComp != null )
            {
                Physics.IgnoreCollision(fruitComp, collider);
                Debug.Log("Ignore collision called");
            }
            currActionState = ACTION_STATES.FIND_DINO;
        }
        else
        {
            currPickupState = pickup_state.UN_INITIALIZE;
        }
    }
    public void FindDino()
    {
        startThrowAnim = true;
        // Starting at 1000, far above hittingRange, so the 50-unit range is the real limit.
        lastEnemyDinoDist = 1000.0f;
        enemyDino = null;
        if (dinos == null)
        {
            dinos = Controller.allControllers;
        }
        for (int i = 0; i < dinos.Count; ++i)
        {
            Controller controller = dinos[i];
            // Skips avatar controllers, controllers past the lap limit, and any whose StoneHitTime
            // falls within the last animationDuration seconds; of the rest, the nearest one under
            // hittingRange wins.
            if (controller.isAvatar == true)
            {
                continue;
            }
            if (controller.lapNumber > DinoConstants.MAX_LAPS)
            {
                continue;
            }
            if (controller.StoneHitTime + animationDuration < Time.time)
            {
                float dist = Vector3.Distance(transform.position, controller.transform.position);
                if (dist < hittingRange && dist < lastEnemyDinoDist)
                {
                    enemyDino = controller;
                    lastEnemyDinoDist = dist;
                }
            }
        }
        // With no candidate, the state stays FIND_DINO and the search repeats on the next action
        // frame.
        if (enemyDino != null)
        {
            throwStartTime = Time.time;
            currActionState = ACTION_STATES.THROW_OBJECT_AT_DINO;
            bDinoFound = true;
            RestoreAnim();
            animation.Play("young_nico_01");
        }
    }
    public void ThrowObject()
    {
        if (enemyDino == null)
        {
            currActionState = ACTION_STATES.FIND_DINO;
            return;
        }

        // The target's height is replaced by Nico's so the turn stays level; the Lerp covers 30
        // percent of the angle in this single call.
        enemyPos.Set(enemyDino.transform.position.x, transform.position.y, enemyDino.transform.position.z);
        transform.rotation = Quaternion.Lerp(transform.rotation,
                      Quaternion.LookRotation(enemyPos - transform.position), 0.3f);


        if (startThrowAnim)
        {
            startThrowAnim = false;
        }
        DetachFromBone(objectToThrow);
        NicoFruitScr fruitComp = objectToThrow.GetComponent<NicoFruitScr>();
        // Without a NicoFruitScr the object cannot fly, so it is destroyed instead.
        if (fruitComp != null)
        {
            fruitComp.HitTarget(transform, enemyDino.transform);
            objectToThrow.active = true;
        }
        else
        {
            DestroyObject(objectToThrow);
        }
        objectToThrow = null;
        currActionState = ACTION_STATES.CREATE_THROW_OBJECT;

    }

    public override void OnUnInitialize()
    {
        if ( objectToThrow != null )
        {
            DestroyObject(objectToThrow);
        }
        objectToThrow = null;
        base.OnUnInitialize();
    }

    public override void OnAction()
    {
        base.OnAction();
        // base.OnAction runs first and may already have set UN_INITIALIZE, but this frame's step
        // still runs.
        switch (currActionState)
        {
            case ACTION_STATES.CREATE_THROW_OBJECT:
                CreateObject();
                break;
            case ACTION_STATES.FIND_DINO:
                FindDino();
                break;
            case ACTION_STATES.THROW_OBJECT_AT_DINO:
                // Example: a 1.2 s clip means the throw happens 0.6 s after the target was chosen.
                if (throwStartTime + animationDuration * 0.5f < Time.time)
                {
                    ThrowObject();
                }
                break;
        }
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        if (objectToThrow != null)
        {
            objectToThrow.transform.position = new Vector3(
                transform.position.x, transform.position.y + 1.0f, transform.position.z);
        }
    }
}
