/*
 * Sets the twich pickup type before base startup and ignores trigger entries once the pickup is
 * used.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class TwichPickupScr : PickupIcon
{
	// Use this for initialization
	public override void Start ()
	{
		pickupType = PICKUPS.TWICH_PICKUP;
		
		base.Start ();
	}
	
	public override void OnTriggerEnter (Collider col)
	{
        if (used)
            return;
		
		base.OnTriggerEnter (col);
	}
}
