/*
 * Spike pickup that throws fruitCount copies of fruitGO at its dino while PickUPBase keeps it in
 * ACTION. Each fruit is created parented to the pickup, held for half a second, released through
 * FruitBase.HitTarget, and followed by a one-second pause. After the last throw, the pickup
 * switches itself to UN_INITIALIZE. With fruitCount 2, the second fruit is created just over 1 s
 * after the first is thrown.
 */
using UnityEngine;


public class SpikeAdvanced : PickUPBase
{
    public enum ACTION_STATE
    {
        CREATE_FRUIT = 0,
        THROW_FRUIT,
        WAIT_FOR_NEXT,
        ACTION_STATE_DONE
    }

    ACTION_STATE currActionState;

    FruitBase fruitScr;
    int currentCount;
    public int fruitCount = 2;
    float fruitCreatedTime;
    float fruitThrowedTime;
    public float nextFruitThrowDelay = 0.5f;
    float fruitThrowDelay = 1.0f;
    bool throwAnimationDone;


    // Use this for initialization
    public override void Start()
    {		
        myTyp = PICKUPS.SPIKE_PICKUP;
        base.Start();
    }

    Transform GetFruitJoinBone()
    {
        return transform;
    }

    void OnCreateFruit()
    {
        // With no fruitGO it only logs and stays in CREATE_FRUIT, trying again each frame.
        if (fruitGO != null)
        {
            GameObject fruitObj = (GameObject)Instantiate(fruitGO);
            if (fruitObj == null)
            {
                currActionState = ACTION_STATE.ACTION_STATE_DONE;
                return;
            }
            fruitScr = fruitObj.GetComponent<FruitBase>();
            // A missing FruitBase ends the sequence in ACTION_STATE_DONE, which has no case in
            // OnAction, so the pickup idles until the base action timeout.
            if (fruitScr == null)
            {
                currActionState = ACTION_STATE.ACTION_STATE_DONE;
                return;
            }
            Transform bone = GetFruitJoinBone();
            fruitObj.transform.position = new Vector3(bone.position.x, bone.position.y, bone.position.z);
            fruitObj.transform.rotation = Quaternion.identity;
            // Parenting makes the held fruit follow the pickup until it is thrown.
            fruitObj.transform.parent = bone;


            fruitCreatedTime = Time.time;
            currActionState = ACTION_STATE.THROW_FRUIT;
        }
        else
        {
            Debug.Log("Fruit game object is empty.....");
        }

    }

    void OnThrowFruit()
    {
        if (dino != null)
        {
            // The hold takes at least two frames: one marks the half-second as passed, and a later
            // one does the release.
            if (throwAnimationDone == false)
            {
                if (fruitCreatedTime + 0.5f < Time.time)
                {
                    throwAnimationDone = true;
                }
            }
            else
            {
                // The fruit is unparented before HitTarget so that its own homing movement is not
                // carried along by the pickup.
                fruitScr.gameObject.transform.parent = null;
                fruitScr.HitTarget(transform, dino.transform);
                fruitThrowedTime = Time.time;
                ++currentCount;
                throwAnimationDone = false;
                currActionState = ACTION_STATE.WAIT_FOR_NEXT;
            }
        }
    }

    void OnWaitToThrowNextFruit()
    {
        if (currentCount < fruitCount)
        {
            if (fruitThrowedTime + fruitThrowDelay < Time.time)
            {
                currActionState = ACTION_STATE.CREATE_FRUIT;
            }
        }
        else
        {
            currPickupState = pickup_state.UN_INITIALIZE;
            currActionState = ACTION_STATE.ACTION_STATE_DONE;
        }

    }


    public override void OnAction()
    {
        switch (currActionState)
        {
            case ACTION_STATE.CREATE_FRUIT:
                OnCreateFruit();
                break;

            case ACTION_STATE.THROW_FRUIT:
                OnThrowFruit();
                break;
            case ACTION_STATE.WAIT_FOR_NEXT:
                OnWaitToThrowNextFruit();
                break;
        }
        // Runs after the step, so the base timeout can override a state set here.
        base.OnAction();
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }
}
