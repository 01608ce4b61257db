using UnityEngine;

public class TwichFruit : FruitBase
{
	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();
		
	}
}
