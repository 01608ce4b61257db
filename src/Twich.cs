/*
 * Each OnAction moves a small state machine one step. It goes from SHOW_FRUIT to FIND_DINO, then
 * to FORCE_MAIN_PATH once a target is chosen, then back to FIND_DINO. The search takes the nearest
 * controller that is not the avatar, within 100 units, and not forced onto the main path in the
 * last 4 seconds. The chosen controller is then forced onto its main path and cleared.
 */
using System.Collections.Generic;

using UnityEngine;

public class Twich : PickUPBase
{
	public enum ACTION_STATES
	{
		SHOW_FRUIT,
		FIND_DINO,
		FORCE_MAIN_PATH
	}
	
	ACTION_STATES currActionState;
	
	GameObject objectToThrow;
	
	Controller enemyDino;
	float lastEnemyDinoDist;
	
	List<Controller> dinos;
	
	float nextForceMainPathDelay = 4.0f;
	float pathChangeRange = 100.0f;
	
	public override void Start ()
	{
		myTyp = PICKUPS.TWICH_PICKUP;
		
		base.Start();
	}
	
	public void OnShowFruit()
	{
		currActionState = ACTION_STATES.FIND_DINO;
		
	}
	
	public void FindDino()
	{

		
		// Controllers must also be nearer than pathChangeRange, so this starting value never
		// limits the pick: with controllers at 40 and 70 units, 40 wins.
		lastEnemyDinoDist = 1000.0f;
		enemyDino = null;
		
		if (dinos == null)
		{
			// Cached on the first search and reused afterward.
			dinos = Controller.allControllers;
		}
		
		for(int i = 0; i< dinos.Count; i++)
		{
			Controller controller = dinos[i];
			
			if (controller.isAvatar)
				continue;
			
			
			// A controller forced at 10s becomes eligible again only after 14s.
			if ((controller.MainPathForcedTime + nextForceMainPathDelay) <Time.time)
			{
				
				
				float dist = Vector3.Distance(transform.position, controller.transform.position);
				if (dist < pathChangeRange && dist < lastEnemyDinoDist)
				{
					enemyDino = controller;
					lastEnemyDinoDist = dist;
				}
			}
		}
		
		//now we should have the closest Dino
		if (enemyDino != null)
		{
			// If no controller qualifies, the state stays FIND_DINO and the next OnAction searches
			// again.
			currActionState = ACTION_STATES.FORCE_MAIN_PATH;
		}
	
	}
	
	public void OnForceMainPath()
	{
		if (enemyDino == null)
		{
			currActionState = ACTION_STATES.FIND_DINO;
			return;
		}
		enemyDino.ForceMainPath();
		enemyDino = null;
		currActionState = ACTION_STATES.FIND_DINO;
	
	}
	
	public override void OnUnInitialize ()
	{
		
		if (objectToThrow != null)
		{
			GameObject.DestroyObject(objectToThrow);
		}
		objectToThrow = null;
		
		base.OnUnInitialize ();
	}
	
	public override void OnAction ()
	{
		
		base.OnAction ();
		
		switch(currActionState)
		{
			case ACTION_STATES.SHOW_FRUIT: OnShowFruit(); break;
			case ACTION_STATES.FIND_DINO: FindDino(); break;
			case ACTION_STATES.FORCE_MAIN_PATH:
				OnForceMainPath();
				break;
		}
	}
	
	public override void Update ()
	{

			base.Update ();
		
	}
}
