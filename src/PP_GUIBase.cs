using UnityEngine;

#pragma warning disable 618

/// <summary>
/// Base for menu screens; every hook does nothing unless overridden.
/// </summary>
public class PP_GUIBase {
	
	public PP_GUIBase()
	{
	}
	
	// Use this for initialization
    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
    }
	
    
    public virtual void OnGUI()
    {
    }
	
	
	/// <summary>
	/// Screens draw a background by default.
	/// </summary>
	public virtual bool HasBackground()
	{
		return true;
	}
}
