/*
 * Each GUI pass draws a launch screen, either the background texture stretched over the whole
 * screen or a fallback text label, and always draws ApplicationManager's help string.
 */
using UnityEngine;

public class OnLaunchAppUI : MonoBehaviour {

	private float startTime;
	private float displayDuration;
	public Texture2D backGroundImage = null;
	
	private Rect tempRect = new Rect();
	private bool displayLauchScreen = true;
	private string DisplayString = "Display Logo OR Load a cut scene......";
	
	private GUIStyle backgroundstyle = new GUIStyle();
	// Use this for initialization
	void Start () {
		
		displayLauchScreen = true;
		startTime = Time.time;
		if(backGroundImage != null)
		{
			backgroundstyle.normal.background = backGroundImage;       
		}
	}
	
	void OnGUI(){
		
		if(displayLauchScreen)
		{
			tempRect.Set(Screen.width/2, Screen.height/2, 400, 100);
			if(backGroundImage != null)
			{
				tempRect.Set(0, 0, Screen.width, Screen.height);
				GUI.Label(tempRect, string.Empty, backgroundstyle);
			}
			else
			{
				GUI.Label(tempRect,DisplayString);
			}
			
			// Completion is flagged only when the timer has run past displayDuration and the XML
			// state is ready; displayLauchScreen is never cleared here, so drawing continues.
			if((Time.time - startTime) > displayDuration &&
				ApplicationManager.appMng.dinoPenInterface.LocalXMLState)
			{
				ApplicationManager.appMng.flagOnLaunchDisplayDone = true;
			}
		}
		
		if(ApplicationManager.appMng != null)
		{
			ApplicationManager.appMng.DisplayHelpString();
		}
	}	
}
