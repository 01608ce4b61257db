/*
 * Each frame, copies four race results from the inspector into the current profile's player
 * status, so screens that read it can be tested without a race. Awake calls Reset, so the values
 * saved in the inspector are replaced by the defaults at start. Only edits made during play reach
 * the profile.
 */
using UnityEngine;

public class GameStatusTest : MonoBehaviour
{
    public int crystalPicked = 0;
    public int finishedAt = 5;
    public float gameDuration = ApplicationManager.MAX_GAME_TIME;
    public bool raceCompleted = false;

    private void Reset()
    {
        crystalPicked = 0;
        finishedAt = 5;
        gameDuration = ApplicationManager.MAX_GAME_TIME;
        raceCompleted = false;
    }


    private void Awake()
    {
        Reset();
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        PlayerStatus ps = PlayerProfile.profile.playerStatus;
        ps.crystalPicked = crystalPicked;
        ps.finishedAt = finishedAt;
        ps.gameDuration = gameDuration;
        ps.raceCompleted = raceCompleted;
	}
}
