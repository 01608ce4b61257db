/*
 * Creates pooled particle objects at start and plays effects on demand. Start instantiates four
 * copies of the first dinoHitParticle prefab and one object each from SpikeParticle, FireWorks,
 * NicoTrail and TwitchTrail, caching each object's ParticleSystem. StartSequence spawns an array
 * of prefabs one at a time and hands each to the HUD. Update moves to the next prefab once the
 * current prefab's startLifetime has passed.
 */
using UnityEngine;

public class ParticleInstance
{
	public ParticleSystem particle;

	public GameObject gObject;

	public ParticleInstance()
	{
		particle = null;
		gObject = null;
	}

	/// <summary>
	/// gObject must be set first; particle is null if the object has no ParticleSystem.
	/// </summary>
	public void init()
	{
		particle = gObject.GetComponent<ParticleSystem>();
	}
}
public class ParticleManager : MonoBehaviour
{
	public GameObject[] dinoHitParticle;

	public GameObject[] countDown;

	public GameObject DinoRun;

	public GameObject DinoBoost;

	public GameObject DinoRunWater;

	public GameObject SpikeParticle;

	public GameObject NicoTrail;

	public GameObject TwitchTrail;

	public GameObject[] RaceWon;

	public GameObject[] Lap2;

	public GameObject[] LastLap;

	public GameObject[] RaceCompleted;

	public GameObject FireWorks;

	public GameObject Race_End_Smoke;

	public GameObject Race_End_Explosion;

	public GameObject BoostParticle;

	public GameObject SparkParticle;

	public ParticleInstance[] hurtParticles;

	public ParticleInstance fruitParticle;

	public ParticleInstance sparkParticle;

	public ParticleInstance _nicoTrail;

	public ParticleInstance _twitchTrail;

	private int seqCounter;

	private GameObject currentParticle;

	private ParticleSystem currParticleSys;

	private PlayerHUD t_hud;

	private float pTime;

	private GameObject[] currSeq;

	private void Start()
	{
		// Finds the HUD by object name and logs an error if that object has no PlayerHUD.
		GameObject hudCamera = GameObject.Find("DC_Cam_prefab");
		t_hud = hudCamera.GetComponent<PlayerHUD>();
		if (t_hud == null)
		{
			Debug.LogError("Hud cannot be found @ParticleManager");
		}
		hurtParticles = new ParticleInstance[4];
		for (int i = 0; i < 4; i++)
		{
			hurtParticles[i] = new ParticleInstance();
			hurtParticles[i].gObject = Object.Instantiate(dinoHitParticle[0], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			hurtParticles[i].init();
		}
		fruitParticle = new ParticleInstance();
		fruitParticle.gObject = Object.Instantiate(SpikeParticle, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		fruitParticle.init();
		sparkParticle = new ParticleInstance();
		sparkParticle.gObject = Object.Instantiate(FireWorks, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		sparkParticle.init();
		_nicoTrail = new ParticleInstance();
		_nicoTrail.gObject = Object.Instantiate(NicoTrail, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		_nicoTrail.init();
		_twitchTrail = new ParticleInstance();
		_twitchTrail.gObject = Object.Instantiate(TwitchTrail, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		_twitchTrail.init();
	}

	public void StartSequence(GameObject[] seq)
	{
		currSeq = seq;
		seqCounter = 0;
		NextParticle();
	}

	/// <summary>
	/// The lifetime is read from the prefab, not from the spawned copy. Example with three prefabs:
	/// StartSequence shows [0] and sets seqCounter to 1. Update then shows [1] and [2] as each
	/// lifetime passes, and stops advancing when seqCounter reaches 3.
	/// </summary>
	private void NextParticle()
	{
		currParticleSys = currSeq[seqCounter].GetComponent<ParticleSystem>();
		currentParticle = Object.Instantiate(currSeq[seqCounter]) as GameObject;
		t_hud.DisplayEffect(currentParticle);
		if (seqCounter < currSeq.Length)
		{
			seqCounter++;
		}
		pTime = 0f;
	}

	private void Update()
	{
		if (currSeq != null && seqCounter < currSeq.Length && currParticleSys != null)
		{
			pTime += Time.deltaTime;
			if (pTime > currParticleSys.startLifetime)
			{
				NextParticle();
			}
		}
	}

	/// <summary>
	/// Picks one pooled hurt effect at random (Random.Range excludes the upper bound) and restarts
	/// it if it is playing. It then attaches the effect to t at local offset (0, 2, -2) and plays
	/// it with its children.
	/// </summary>
	public void startHurtParticle(Transform t, bool isPlayer)
	{
		int index = Random.Range(0, hurtParticles.Length);
		if (hurtParticles[index] == null)
		{
			Debug.LogError("Instance not created");
		}
		if (hurtParticles[index].particle.isPlaying)
		{
			hurtParticles[index].particle.Stop(true);
		}
		hurtParticles[index].gObject.transform.parent = t;
		hurtParticles[index].gObject.transform.localPosition = -Vector3.forward * 2f;
		hurtParticles[index].gObject.transform.localPosition += Vector3.up * 2f;
		hurtParticles[index].particle.Play(true);
	}
}
