/*
 * Tests crystals, the friend helpers and thrown fruit as the race uses them. Most tests begin with
 * Race.Start, then Race.Drive runs the race with a callback that copies game state into local
 * variables as it runs. The tests then assert on those samples and on PlayerProfile's player
 * status after the run. Most of them end by requiring Engine.errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests
{
	[Fact]
	public void CrystalsPlacedOnTheTrackAreCountedAtTheFinish()
	{
		Run run = Race.Start();
		// Crystals present at race start; there must be some, or the later recount on a new lap
		// would prove nothing.
		int lap1 = Object.FindObjectsOfType(typeof(CrystalScr)).Length;
		Assert.True(lap1 > 0);
		// lap holds the last lap number seen, starting at 1. shownOnNewLap holds the crystal count
		// taken at the latest lap change.
		int lap = 1, shownOnNewLap = 0;
		Race.Drive(run, 6000, () =>
		{
			DinoController d = Race.Avatar();
			// The avatar can be null while sampling, so it is checked first. Only changes up to
			// lap 3 are recorded, so a lap number reached after the finish cannot replace the
			// count. For example, 1→2 records a count and 2→3 records another, so the lap 3 count
			// is the one asserted.
			if (d != null && d.lapNumber != lap && d.lapNumber <= 3) { lap = d.lapNumber; shownOnNewLap = Object.FindObjectsOfType(typeof(CrystalScr)).Length; }
		});
		Assert.Equal(PlayerProfileState.GAME_ENDED, PlayerProfile.profile.profileState);
		Assert.True(shownOnNewLap > 0);
		Assert.InRange(PlayerProfile.profile.playerStatus.crystalPicked, 1, 100);
		// The joined errors form the failure message, one per line.
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void FriendsTouchedHelpThePlayerAndAreCounted()
	{
		Run run = Race.Start();
		// Reads DinoController's private isBoostOn field by reflection. GetField returns null if
		// no such instance field exists.
		var boost = typeof(DinoController).GetField("isBoostOn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		// Each flag is combined with |=, so one true sample keeps it true for the rest of the run.
		bool rivalHit = false, rivalHeld = false, boosted = false;
		Race.Drive(run, 6000, () =>
		{
			foreach (DinoAIController ai in Controller.allControllers.OfType<DinoAIController>())
			{
				// A positive StoneHitTime or MainPathForcedTime on any AI rival counts as that
				// rival having been hit or held.
				rivalHit |= ai.StoneHitTime > 0;
				rivalHeld |= ai.MainPathForcedTime > 0;
			}
			DinoController d = Race.Avatar();
			if (d != null) boosted |= (bool)boost.GetValue(d);
		});
		PlayerStatus status = PlayerProfile.profile.playerStatus;
		// Tuple equality requires each of the three friend counters to be exactly 1.
		Assert.Equal((1, 1, 1), (status.nicoUsed, status.twichUsed, status.spikeUsed));
		Assert.True(rivalHit && rivalHeld && boosted, $"hit {rivalHit} held {rivalHeld} boost {boosted}");
		foreach (string friend in new[] { "Nikko", "Twitch", "Spike" })
			Assert.Contains("\"Game Friend Assist Selected\", \"Dino Charge - " + friend + "\"", run.log);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void ThrownFruitIsRemovedOnContactAndFliesAtItsSpeed()
	{
		Run run = Race.Start();
		Collider ground = GameObject.Find("Terrain").GetComponent<Collider>();
		// The three fruits are built directly on fresh GameObjects at the world origin rather than
		// thrown in play.
		var fruits = new FruitBase[] { new GameObject("NicoFruit").AddComponent<NicoFruitScr>(), new GameObject("SpikeFruit").AddComponent<SpikeFruitScr>(), new GameObject("TwichFruit").AddComponent<TwichFruit>() };
		GameObject[] objects = fruits.Select(f => f.gameObject).ToArray();
		// Only the third fruit is launched, at the ground's transform, so its position after one
		// frame gives its speed.
		fruits[2].HitTarget(fruits[2].transform, ground.transform);
		run.Do("frames 1");
		// Starting from the origin, one frame moves the fruit movingSpeed × deltaTime. For
		// example, 30 × 0.02 gives a distance of 0.6, compared to 3 decimal places.
		Assert.Equal(fruits[2].movingSpeed * Time.deltaTime, fruits[2].transform.position.magnitude, 3);
		// Contact is simulated by calling OnTriggerEnter with the terrain collider on every fruit.
		foreach (FruitBase f in fruits) f.OnTriggerEnter(ground);
		run.Do("frames 1");
		// Unity's overloaded == reports a destroyed object as null. The test therefore passes only
		// if each fruit object was destroyed during the frame that follows the contact.
		Assert.All(objects, o => Assert.True(o == null, o.name + " stays"));
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void SpikeWithNoFruitTakesTheTouchWithoutAnError()
	{
		Run run = Race.Start();
		SpikeScr spike = (SpikeScr)Object.FindObjectOfType(typeof(SpikeScr));
		// With fruitGO cleared, Spike has no fruit to throw when the avatar touches it.
		spike.fruitGO = null;
		Race.Drive(run, 1500);
		Assert.Equal(1, PlayerProfile.profile.playerStatus.spikeUsed);
		// Unity's == is true once the SpikeScr has been destroyed, so the touch must remove Spike
		// even without fruit.
		Assert.True(spike == null);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void PatternCrystalsStayAboveTheGroundAndUntakenIconsStayOnANewLap()
	{
		Run run = Race.Start();
		// A pattern whose first crystal lands on a rock, not the ground: the rest still float above the ground.
		new GameObject("Rock").AddComponent<BoxCollider>().transform.position = new Vector3(200, 0.5f, 588);
		// Passed by ref and starting null, so CreatePattern may set it.
		CrystalManager cryMng = null;
		// The snapshot lets Except isolate exactly the crystals this pattern creates.
		var before = Object.FindObjectsOfType(typeof(CrystalScr)).ToList();
		// The crystal prefab is picked by casting PICKUPS.CRYSTAL to an index into pickupsInfo.
		new CrystalPattern_Crouch().CreatePattern(new Vector3(200, 0, 600), Vector3.forward, SetupGame.setupGame.pickUpMng.pickupsInfo[(int)PICKUPS.CRYSTAL].pickupPrefab, ref cryMng, 1);
		var made = Object.FindObjectsOfType(typeof(CrystalScr)).Except(before).Cast<CrystalScr>().ToList();
		Assert.NotEmpty(made);
		// Every new crystal must be above y = 1, the rock's top being at 0.5 plus its half height.
		Assert.All(made, c => Assert.True(c.transform.position.y > 1f, c.transform.position.ToString()));

		// A friend's icon off the driven line is still there on lap 2.
		GameObject nico = GameObject.Find("NicoIcon");
		// Moves the icon to 1.5 units above the track centre.
		nico.transform.position = Scenes.TrackCentre + Vector3.up * 1.5f;
		// null means lap 2 has not been seen yet. Only the first lap 2 sample is stored.
		bool? shownOnLap2 = null;
		Race.Drive(run, 1500, () => { if (shownOnLap2 == null && Race.Avatar().lapNumber == 2) shownOnLap2 = nico.activeSelf; });
		// The bool? overload fails both when lap 2 was never reached (null) and when the icon was
		// inactive.
		Assert.True(shownOnLap2);
	}
}
