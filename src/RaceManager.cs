/*
 * Moves the race through a fixed sequence of states. Each frame it runs the handler for the
 * current state, and it advances only through StateCompleted. Each advance records the time, may
 * switch between the orbit intro camera and the avatar camera, and passes the new state to the
 * HUD. The cameras and HUD are looked up on the same object in Awake, and any of them may be
 * missing.
 */
using UnityEngine;

public class RaceManager : MonoBehaviour 
{
	public RACE_STATES raceState;

	private OrbitCamera OrbitCam; // Initial Camera before race start
	private AvatarMainCamera	mainCam;
	private PlayerHUD			pHud;

	/// <summary>
	/// Time of the last advance; the wait and start handlers measure their delays from it.
	/// </summary>
	private float stateStartTime;
	private float waitDuration = 25f;

	public RACE_STATES RaceState
	{
		get {
			return this.raceState;
		}	
	}

	/// <summary>
	/// Maps the completed state to its successor, e.g. RACE_STARTING to RACE_STARTED.
	/// FINISH_LINE_REACHED and RACE_RESTART have no case, so completing them keeps the state but
	/// still resets the timer and notifies the HUD.
	/// </summary>
	public void StateCompleted(RACE_STATES state)
	{
		stateStartTime = Time.time;
		switch(state)
		{
		case RACE_STATES.RACE_SETUP:
			this.raceState = RACE_STATES.WAITING_FOR_START;
			if(mainCam != null)
				mainCam.enabled = false;
			if(OrbitCam != null)
			{
				OrbitCam.enabled = true;
				OrbitCam.Initialize();
			}

			break;
		case RACE_STATES.WAITING_FOR_START:
			this.raceState = RACE_STATES.RACE_STARTING;
			if(mainCam != null)
				mainCam.enabled = true;
			if(OrbitCam != null)
				OrbitCam.enabled = false;

			break;
		case RACE_STATES.RACE_STARTING:
			this.raceState = RACE_STATES.RACE_STARTED;
			break;
		case RACE_STATES.RACE_STARTED:
			this.raceState = RACE_STATES.RACE_RUNNING;
			break;
		case RACE_STATES.RACE_RUNNING:
			this.raceState = RACE_STATES.FINISH_LINE_REACHED;
			break;
		}
		if(pHud != null)
			pHud.OnStateChanged(this.raceState);
	}

	void Awake()
	{
		mainCam = GetComponent<AvatarMainCamera>();
		pHud = GetComponent<PlayerHUD>();
		OrbitCam = GetComponent<OrbitCamera>();
	}

	// Use this for initialization
	void Start ()
	{
		if(mainCam != null)
			mainCam.enabled = false;

		Controller.stopSortingPositions = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Positions are re-sorted every frame, before the state handler runs.
		Controller.SortPositions();
		switch(this.raceState)
		{
		case RACE_STATES.RACE_SETUP:
			this.OnRaceSetup();
			break;
		case RACE_STATES.WAITING_FOR_START:
			this.OnWaitingForStart();
			break;
		case RACE_STATES.RACE_STARTING:
			this.OnRaceStarting();
			break;
		case RACE_STATES.RACE_STARTED:
			this.OnRaceStarted();
			break;
		case RACE_STATES.RACE_RUNNING:
			this.OnRaceRunning();
			break;
		case RACE_STATES.FINISH_LINE_REACHED:
			this.OnFinishLineReached();
			break;
		case RACE_STATES.RACE_RESTART:
			this.OnRestartRace();
			break;
		}
		
	}

	void OnRaceSetup()
	{

	}

	void OnWaitingForStart()
	{	
		// The intro ends once the HUD display is done and the orbit camera, if present, has left
		// its path.
		if(pHud.OnDisplayProcessDone()==true) // Start Display Race Number
		{
			if(OrbitCam != null)
			{
				if(OrbitCam.RotatingOnPath() == false)
				{
					OrbitCam.enabled = false;
					this.StateCompleted(this.raceState);
				}
				else
				{
				}
			}
			else
			{
				this.StateCompleted(this.raceState);
			}
		}
		// After 25 seconds or any key, the intro is skipped, unless the completion above already
		// moved the race on this frame.
		if(this.raceState == RACE_STATES.WAITING_FOR_START && (stateStartTime + waitDuration < Time.time || Input.anyKey))
		{
			// Clears input so the key that skipped the intro is not also read as gameplay input.
			Input.ResetInputAxes();
			this.StateCompleted(this.raceState);
		}
	}

	void OnRaceStarting()
	{	
		if(pHud != null && pHud.OnDisplayProcessDone()==true) // Start Display Race Number
			this.StateCompleted(this.raceState);
	}

	void OnRaceStarted()
	{
		// RACE_STARTED lasts just over one second before becoming RACE_RUNNING.
		if(stateStartTime + 1f < Time.time)
			this.StateCompleted(this.raceState);
	}

	void OnRaceRunning()
	{

	}

	void OnFinishLineReached()
	{

	}

	void OnRestartRace()
	{

	}

	/// <summary>
	/// Returns false when no HUD was found, meaning the pause flag was not set.
	/// </summary>
	public bool PauseRaceStart(bool pause)
	{
		if(pHud != null)
		{
			pHud.pauseRaceStart = pause;
			return true;
		}
		return false;
	}

}
