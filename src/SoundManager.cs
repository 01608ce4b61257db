/*
 * Serializable holders of audio clips that Unity shows in the inspector: GameBG for background
 * music, DinoSFX for one dino's footstep and hurt sounds, and SoundManager for UI, pickup, helper
 * and character clips. Start and Update are empty, so the component only stores these references.
 */
using UnityEngine;

[System.Serializable]
public class GameBG
{
	public AudioClip[] Clips;
	public AudioClip mainMenu;
}

[System.Serializable]
public class DinoSFX
{
	public AudioClip leftFoot;
	public AudioClip rightFoot;
	public AudioClip waterStepLeft;
    public AudioClip waterStepRight;
	public AudioClip hurt;
	public AudioClip hurtLand;
	
	public DINOS type = DINOS.GALLIMIMUS;
}

[System.Serializable]
public class SoundManager : MonoBehaviour
{	
	/// <summary>
	/// One entry per dino, told apart by its type field, which defaults to GALLIMIMUS.
	/// </summary>
	public DinoSFX[] DinoSounds;

	
	public AudioClip ButtonClick;
	public AudioClip ButtonHover;
	public AudioClip ButtonSelect;
	public AudioClip ButtonNext;
	
	public AudioClip Booster;
	public AudioClip Brake;
	public AudioClip Pickup;
    public AudioClip gemPickup;
	public AudioClip Nico;
	public AudioClip Spike;
	public AudioClip Twitch;
	
	public AudioClip[] MaxHurt;
	public AudioClip[] LeenaHurt;
	
	public AudioClip[] MaxJumpSuccess;
	public AudioClip[] LeenaJumpSuccess;
	
	void Start()
	{
	}
	
	void Update()
	{
		
	}
}
