/*
 * Trigger collectible placed in the level. Start adds each icon once to the static pickupIconList,
 * which PickupManager.Update drains into its own list. When an enabled DinoController touches the
 * icon and OnPickUpTouched accepts it, the icon is marked used, reported to the manager and plays
 * its sound. It is then destroyed or hidden according to behaviour, and MakeActive later brings a
 * hidden icon back and clears used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Third Person Props/Pickup")]
public class PickupIcon : MonoBehaviour
{
    public PICKUPS pickupType;

    public AudioClip sound;
    public float amount = 1.0f;
    public float soundVolume = 2.0f;

    public float respawnInterval = 10.0f;
    public int activeForLap = 1;
    public bool ShortCut_ToLeft = true;

    protected bool used;
    protected float usedTime;

    public PICKUP_BEHAVIOUR behaviour;

    public Transform[] spawnPoint;
    public float spawnPointYOffSet;
    public float MoveSpeed = 10.0f;

    protected bool disableDestroy;

    public static List<PickupIcon> pickupIconList = new List<PickupIcon>();

    public virtual void Start()
    {
        if (pickupIconList.Contains(this) == false)
        {
            pickupIconList.Add(this);
        }

    }


    public void Update()
    {

    }

    /// <summary>
    /// With a clip, the clip plays first and the destroy or hide waits for its length;
    /// disableDestroy leaves the icon fully in place.
    /// </summary>
    public void CheckDestroy()
    {
        if (disableDestroy == true)
        {
            return;
        }
        if (animation && animation.clip)
        {
            animation.Play();

            if (behaviour == PICKUP_BEHAVIOUR.SPAWN_ONCE)
            {
                Destroy(gameObject, animation.clip.length);
            }
            else
            {
                // Repeating icons are only hidden, once the clip has played, so they can come back later.
                StartCoroutine(HideAfter(animation.clip.length));
            }
        }
        else
        {
            if (behaviour == PICKUP_BEHAVIOUR.SPAWN_ONCE)
            {
                Destroy(gameObject);
            }
            else
            {
                MakeActive(false);
            }
        }
    }

    IEnumerator HideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        MakeActive(false);
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (used)
        {
            return;
        }
        DinoController dino = col.GetComponent<DinoController>();
        if (dino == null)
        {
            return;
        }
        if (!dino.enabled)
        {
            return;
        }

        // The dino can refuse the pickup, in which case nothing changes and a later touch can try
        // again.
        if (!dino.OnPickUpTouched(pickupType, this))
        {
            return;
        }

        // used is set before CheckDestroy so repeated trigger calls during the hide delay return
        // early.
        used = true;
        usedTime = Time.time;
        if (SetupGame.setupGame != null)
        {
            SetupGame.setupGame.pickUpMng.JustPickedUp(this);
        }
        if (sound)
        {
            AudioSource.PlayClipAtPoint(sound, transform.position, soundVolume);
        }

        CheckDestroy();
    }


    public virtual void MakeActive(bool active)
    {
        gameObject.SetActiveRecursively(active);
        used = false;
    }

    /// <summary>
    /// Returns true only when an interval icon comes back: for example, an icon used at 30 s with a
    /// 10 s interval returns after 40 s. One-lap icons are shown or hidden by lap number but always
    /// report false.
    /// </summary>
    public bool CheckForMakeActive()
    {

        if (behaviour == PICKUP_BEHAVIOUR.RESPAWN_AFTER_INTERVAL)
        {
            if (usedTime + respawnInterval < Time.time)
            {
                MakeActive(true);
                return true;
            }
        }
        if (behaviour == PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP)
        {
            if (SetupGame.setupGame.LAP_NUMBER == activeForLap )
            {
                MakeActive(true);
            }
            else
            {
                MakeActive(false);
            }
        }
        return false;
    }

    /// <summary>
    /// Editor reset hook: guarantees a trigger collider, adding a BoxCollider when none exists.
    /// </summary>
    public virtual void Reset()
    {
        if (collider == null)
        {
            gameObject.AddComponent(typeof(BoxCollider));
        }
        collider.isTrigger = true;
    }
}
