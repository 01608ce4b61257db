/*
 * Plain class, not a MonoBehaviour, whose Start, Update and OnGUI are empty.
 */
using UnityEngine;

public class OptionsGUI
{
	public OptionsGUI () 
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
