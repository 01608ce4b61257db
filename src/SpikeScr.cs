/*
 * Turns a pickup into a thrower when an enabled DinoController enters its trigger. It hides the
 * pineapple under the parent's first child, saves its own pose, moves to spawnPoint[0], shows the
 * spike geometry and spawns an inactive copy of fruitGO. It then plays the throw animation and
 * hands the fruit to SpikeFruitScr, aimed at that dino. Update clears the destroy block three
 * seconds later and hides the geometry after five, and MakeActive puts the pickup back at its
 * saved pose.
 */
using UnityEngine;

public class SpikeScr : PickupIcon
{
	Renderer[] renderers;
	Renderer[] pineappleRenderers;
	
	bool bRenDisabled;
	DinoController dinoContr;
	bool moveToPosition;
	float movedTime;
	float animationDuration = 1.0f;
	float Speed = 10.0f;
	
	public GameObject fruitGO;
	
	Vector3 originalPos = new Vector3 ();
	Quaternion originalRot = new Quaternion();
	
	Vector3 targetPos = new Vector3 ();
	GameObject objectToThrow;
	
	// Use this for initialization
	public override void Start ()
	{
		pickupType = PICKUPS.SPIKE_PICKUP;
		
		base.Start ();
		//get all Child objects and find the one that has the "pineapple_geo"
		Transform parent = transform.parent;
		
		// Only the parent's first child is searched for pineapple renderers.
		Transform child = parent.GetChild (0);
		
		if (child != null) {
			pineappleRenderers = child.gameObject.GetComponentsInChildren<Renderer> ();
		}
	
	
	
		renderers = gameObject.GetComponentsInChildren<Renderer> ();
		
		foreach(Renderer r in renderers) {
			if (r.name == "pineapple_geo") {
				r.enabled = false;
			}
			if (r.name == "spike_geo"){
				r.enabled = false;
			}
		}
	
	}

	public override void OnTriggerEnter(Collider col)
	{
        if (used)
            return;
		// Stays true until Update clears it three seconds after the trigger and calls
		// CheckDestroy.
		disableDestroy = true;
		base.OnTriggerEnter(col); //this we call standard version to trigger the destroy callback
		
		if (col.gameObject.GetComponent<DinoController> () != null && col.gameObject.GetComponent<DinoController> ().enabled)
		{
		     
			foreach(Renderer r in pineappleRenderers) {
				r.enabled = false;
			}
			
			// MakeActive treats a non-zero saved position as proof that a throw happened and
			// restores this pose.
			originalPos.Set(transform.position.x, transform.position.y, transform.position.z);
			originalRot = transform.rotation;
			
			dinoContr = col.gameObject.GetComponent<DinoController >();
			
			moveToPosition = true;
			bRenDisabled = false;
			// Both Update timers count from here: a trigger at 20s runs CheckDestroy once past 23s
			// and hides geometry once past 25s.
			movedTime = Time.time;
			
			SetPosition ();
		}
	}
	
	public void CreateObject()
	{
		foreach(Renderer r in renderers) {
			if (r.name == "pineapple_geo") {
				r.enabled = true;
			}
			if (r.name == "spike_geo"){
				r.enabled = true;
			}
		}
		
		if (fruitGO == null)
			return;
		
		objectToThrow = (GameObject)GameObject.Instantiate (fruitGO, transform.position, transform.rotation);
		if (objectToThrow != null) {
			// Kept inactive until ThrowObject finds a SpikeFruitScr and activates it.
			objectToThrow.active = false;
			
			Collider objCol = objectToThrow.GetComponent<Collider>();
			// The fruit spawns at this object's position, so collisions between the two colliders
			// are turned off.
			if (collider != null && objCol != null) {
				Physics.IgnoreCollision(objCol, collider);
				Debug.Log ("Ignore collision called");
			}
			
		}
	}
	
	public void ThrowObject()
	{
		if (dinoContr == null)
			return;
		
		// Right after a trigger bRenDisabled is false, so the pineapple stays visible during the
		// throw.
		if (bRenDisabled) {
			foreach(Renderer r in renderers) {
				if (r.name == "pineapple_geo") {
					r.enabled = false;
				}
			}
		}
		// The target keeps this object's own height, so the turn is only horizontal; each call
		// turns 30% of the way toward the dino.
		targetPos.Set (dinoContr.transform.position.x, transform.position.y, dinoContr.transform.position.z);
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (targetPos - transform.position), 0.3f);
		
		if (objectToThrow == null)
			return;
		
		SpikeFruitScr fruitScr = objectToThrow.GetComponent<SpikeFruitScr>(); 
		
		if (fruitScr != null) {
			//this script will handle the fruit movement
			fruitScr.HitTarget (transform, dinoContr.transform);
			objectToThrow.active = true;
		} else {
			// A fruit with no SpikeFruitScr cannot move, so it is removed.
			GameObject.DestroyObject(objectToThrow);
		}
		
		// Cleared so a repeated call cannot throw the same fruit again.
		objectToThrow = null;
	}
	
	public void Update()
	{
		if (moveToPosition && movedTime + 3.0f < Time.time) {
			
			disableDestroy = false;
			
			CheckDestroy();
			
			moveToPosition = false;
		}
		
		// movedTime starts at zero, so this also runs five seconds into play, before any trigger.
		if (Time.time - movedTime > 5.0f && !bRenDisabled) {
			foreach(Renderer r in renderers) {
				if (r.name == "pineapple_geo") {
					r.enabled = false;
				}
				if (r.name == "spike_geo"){
					r.enabled = false;
				}
			}
			
						bRenDisabled = true;
		}
	}
	
	
	public override void MakeActive (bool active)
	{
		base.MakeActive (active);
		
		foreach(Renderer r in pineappleRenderers) {
			r.enabled = active;
		}
		
		//make sure to return to our pickup position
		if (active && originalPos != Vector3.zero) {
			transform.position = new Vector3(originalPos.x, originalPos.y, originalPos.z);
			transform.rotation = originalRot;
		}
	}
	
	private void SetPosition()
	{
		// Moving first makes CreateObject spawn the fruit at the spawn point, and the throw then
		// aims from there.
		if (spawnPoint[0] != null) {
			transform.position = spawnPoint[0].position;
		}
		
		CreateObject ();
		animation.Play ("throwing_01");
		ThrowObject();
	}
}
