using UnityEngine;

public class SetScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetFullScreen()
	{
		// Each call flips between windowed and full screen.
		Screen.fullScreen = !Screen.fullScreen;
	}	
}
