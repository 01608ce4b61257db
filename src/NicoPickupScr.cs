/*
 * Icon that hands out the Nico pickup; it sets pickupType before the base Start registers it, and
 * it ignores touches once used.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class NicoPickupScr : PickupIcon
{

    // Use this for initialization
    public override void Start()
    {
        pickupType = PICKUPS.NICO_PICKUP;
        base.Start();
    }

    public override void OnTriggerEnter(Collider col)
    {
        if (used == true)
        {
            return;
        }
        base.OnTriggerEnter(col);
    }

}
