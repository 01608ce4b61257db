/*
 * Acts as a hazard for dinos. On contact, a dino plays its hurt animation and has its requested
 * speed zeroed. While it is still touching after that animation ends, it is moved to RespawnPoint
 * and told it respawned. The player's DinoController also has actions disabled on contact, and
 * re-enabled on respawn or when contact ends.
 */
using UnityEngine;
using System.Collections;

public class Respawn : MonoBehaviour 
{
	public Transform RespawnPoint;
	
	Renderer[] renderers;
	
	bool bCoroutineStatus;			


	// Use this for initialization
	void Start () {
		bCoroutineStatus = false;			
				
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void OnCollisionEnter(Collision other)
	{
		// Caches the latest collider's renderers for SetRenderers, so it must run before Blink.
		renderers = other.gameObject.GetComponentsInChildren<Renderer>();
			
		if(other.gameObject.GetComponent<DinoController>()!=null && other.gameObject.GetComponent<DinoController>().enabled==true)	
		{
			other.gameObject.animation.Play("hurt_up_01");
			other.gameObject.GetComponent<DinoController>().reqSpeed = 0f;			
			other.gameObject.GetComponent<DinoController>().bDisableAction=true;			
		}
		if(other.gameObject.GetComponent<DinoAIController>()!=null && other.gameObject.GetComponent<DinoAIController>().enabled==true)	
		{
			other.gameObject.animation.Play("hurt_up_01");
			other.gameObject.GetComponent<DinoAIController>().reqSpeed = 0f;	
		}
	}


	void OnCollisionStay(Collision other)
	{
		// Checked on every contact frame, so the teleport waits until hurt_up_01 finishes. The
		// colliding object needs an Animation component.
		if(!other.gameObject.animation.IsPlaying("hurt_up_01")) 
		{
			other.gameObject.transform.position = RespawnPoint.position;
			if(other.gameObject.GetComponent<DinoController>()!=null && other.gameObject.GetComponent<DinoController>().enabled==true)	
			{
				other.gameObject.GetComponent<DinoController>().bHasRespawned = true;
				// Marks the player as airborne at the respawn point.
				other.gameObject.GetComponent<DinoController>().offGround = true;
				other.gameObject.GetComponent<DinoController>().isGrounded = false;			
				other.gameObject.GetComponent<DinoController>().OnRespawning();
				
			}
			if(other.gameObject.GetComponent<DinoAIController>()!=null && other.gameObject.GetComponent<DinoAIController>().enabled==true)	
			{
				other.gameObject.GetComponent<DinoAIController>().OnRespawning();
				
			}				
			
			DinoController p= other.gameObject.GetComponent<DinoController>();
			
			if (p!=null)
			{
				p.bDisableAction =false;
			}
		}			
	}

	void OnCollisionExit(Collision other)
	{
		DinoController p= other.gameObject.GetComponent<DinoController>();
		if (p!=null)
		{
			p.bDisableAction = false;
		}					

	}

	/// <summary>
	/// Shows the cached renderers for timeOn and hides them for timeOff, nTimes over, and always
	/// ends visible. For example, 3, 0.2, 0.1 runs 0.9 seconds.
	/// </summary>
	IEnumerator Blink(int nTimes, float timeOn, float timeOff, Collision other)
	{
		bCoroutineStatus = true;
		while( nTimes > 0)
		{
			SetRenderers(true);
			yield return new WaitForSeconds(timeOn);

			SetRenderers(false);
			yield return new WaitForSeconds(timeOff);

			nTimes--;
		}

		SetRenderers(true);
		bCoroutineStatus = false;

	}

	void SetRenderers(bool _value)
	{
		foreach(Renderer r in renderers)
		{
			r.enabled = _value;
		}

	}


}
