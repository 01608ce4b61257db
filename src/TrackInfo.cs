/*
 * Inspector-editable record linking a track and game mode to its level name and lock images.
 */
using UnityEngine;

[System.Serializable]
public class TrackInfo {
	
	public GAME_MODE gameMode;
	public string levelName = string.Empty;
	public TRACK track;
	
	public Texture2D imageUnlocked;
	public Texture2D imageLocked;
}
