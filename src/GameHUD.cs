/*
 * HUD class whose constructor, Reset and OnGUI all have empty bodies.
 */
using UnityEngine;

public class GameHUD
{


	public GameHUD ()
	{
		
	}

	public void Reset()
	{

	}

	public void OnGUI ()
	{
	}

}
