/*
 * Plain class, not a MonoBehaviour, whose Start, Update and OnGUI are empty.
 */
using UnityEngine;

public class PauseGUI
{
	public PauseGUI () 
	{
	}
	
	void Start()
	{
	}
	
	void Update () 
	{
	
	}
	
	void OnGUI()
	{
	}
}
