/*
 * Declares empty Start, Update and OnGUI methods on a class with no base type.
 */
using UnityEngine;

public class ChallengedGUI 
{
	void Start ()
	{
	}



	void Update ()
	{

	}
	

	void OnGUI() 
	{
	}
}
