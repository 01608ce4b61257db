using UnityEngine;

public class TwichFruit : FruitBase
{
	// Use this for initialization
	public override void Start ()
	{
		// Start runs the base Update rather than a base Start.
		base.Update ();
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		
	}
}
