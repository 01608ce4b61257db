/*
 * Tests whole races and their data. One driven race is checked for its start, jump, distinct
 * positions, HUD text, finish results and the order of analytics calls in the run log. Other tests
 * cover putting the avatar back on the track, loading tracks 2 and 3 through the menus, and the
 * out-of-range respawn with the place shown. Race tests step the game with Run.Do commands such as
 * "hold", "key", "click" and "frames". Library and XML tests call Initialize directly after
 * Player.Prepare(null), one of them under a German locale.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void DrivenRaceEndsWithFinishPositionAndDistinctPositions()
	{
		Run run = Race.Start();
		Assert.Equal(RACE_STATES.RACE_RUNNING, SetupGame.setupGame.rm.raceState);
		Assert.True(run.Shows("lap1") && run.Shows("crystal_img"));
		int racers = Controller.allControllers.Count;
		// At least four controllers must be racing.
		Assert.True(racers >= 4);
		Assert.All(Controller.allControllers, c => Assert.NotNull(c.driver));   // every racer is ridden
		Assert.DoesNotContain("Error:", run.log);   // each rider seated once, on its own dino
		// No key held through the countdown and after it: the avatar stays on the start grid.
		Vector3 start = Race.Avatar().transform.position;
		run.Do("frames 100");
		// After 100 frames with no key, the avatar must have moved less than 0.1 units from the
		// grid.
		Assert.True(Vector3.Distance(start, Race.Avatar().transform.position) < 0.1f, Race.Avatar().transform.position.ToString());
		// Up is held for 20 frames before Space, and the height is read 15 frames after the press.
		run.Do("hold UpArrow", "frames 20", "key Space", "frames 15");
		Assert.True(Race.Avatar().transform.position.y > 1f);   // Space jumps
		var shown = new HashSet<string>();
		Race.Drive(run, 12000, () =>
		{
			// Text elements are recorded by their text, and elements with empty text by style
			// name. "lap2" and "lap3" are matched that way.
			foreach (Drawn d in GUI.screen) shown.Add(d.text == "" ? d.style : d.text);
			// Positions are checked only while the game is in progress.
			if (PlayerProfile.profile.profileState != PlayerProfileState.GAME_IN_PROGRESS) return;
			// The sorted positions must be exactly 0..racers-1. With four racers that is
			// {0,1,2,3}, so a duplicate such as {0,1,1,3} fails.
			int[] pos = Controller.allControllers.Select(c => c.GetRacePosition()).OrderBy(p => p).ToArray();
			Assert.Equal(Enumerable.Range(0, racers), pos);
		});
		Assert.Equal(PlayerProfileState.GAME_ENDED, PlayerProfile.profile.profileState);
		PlayerStatus status = PlayerProfile.profile.playerStatus;
		// finishedAt is 1-based and runs from first to last place.
		Assert.InRange(status.finishedAt, 1, racers);
		Assert.InRange(status.gameDuration, 1f, 1000f);
		Assert.Equal(PlayerProfile.profile.playerDino, status.dinoTyp);
		// xUnit's Subset takes the superset first, so all four strings must have been drawn at
		// some point.
		Assert.Subset(shown, new HashSet<string> { "Lap 2", "Final lap", "lap2", "lap3" });
		// Identical log lines are grouped, and none may appear 50 or more times.
		Assert.True(run.log.Split('\n').GroupBy(l => l).All(g => g.Count() < 50), "a line repeats every frame");
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));

		// The page hears the run's analytics in the order they happen.
		string[] events = run.log.Split('\n').Where(l => l.StartsWith("ExternalCall trackGameEvent")).ToArray();
		// Each fragment includes the escaped quotes between arguments, so it matches one call's
		// argument text.
		string[] expected = { "Game Character Selected", "Game Dino Selected", "Game Level Selected", "Game Level Load\", \"Dino Charge - Track 1\", \"Task Start",
			"Game Level Load\", \"Dino Charge - Track 1\", \"Task Complete", "Game Levels Played\", \"Dino Charge - Track 1\", \"Task Start",
			"Game Levels Played\", \"Dino Charge - Track 1\", \"Task Complete" };
		int at = 0;
		// The expected fragments are matched as an in-order subsequence, and other events in
		// between are skipped. For example, with events [A, C, B] and expected [A, B, C], at
		// reaches only 2, so the assert fails.
		foreach (string e in events) if (at < expected.Length && e.Contains(expected[at])) at++;
		Assert.Equal(expected.Length, at);
	}

	[Fact]
	public void AvatarPutBackOnTheTrackDrivesForwardWithUpHeld()
	{
		Run run = Race.Start();
		run.Do("hold UpArrow");   // straight on, off the circle, until the game puts it back
		DinoController avatar = Race.Avatar();
		Vector3 last = avatar.transform.position;
		// The avatar's position is sampled every 5 frames, for up to 1500 frames. The loop stops
		// at the first step that moves it 20 units or more, which is taken as the put-back.
		for (int f = 0; f < 1500 && Vector3.Distance(last, avatar.transform.position) < 20f; f += 5)
		{
			last = avatar.transform.position;
			run.Do("frames 5");
		}
		Vector3 back = avatar.transform.position;
		// The put-back position must lie within 5 units of the track radius around the centre.
		Assert.InRange((back - Scenes.TrackCentre).magnitude, Scenes.TrackRadius - 5f, Scenes.TrackRadius + 5f);
		run.Do("frames 150");
		// The dot product with the current facing must exceed 10, meaning the avatar travelled at
		// least 10 units along its own heading while Up was still held.
		Assert.True(Vector3.Dot(avatar.transform.position - back, avatar.transform.forward) > 10f, (avatar.transform.position - back).ToString());
	}

	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void OtherTracksLoadAndStartTheSameWay(int track)
	{
		var run = new Run();
		run.Do("frames 30");
		// Unlocks every track so that Img_Track02 and Img_Track03 can be clicked.
		foreach (TrackProgress t in PlayerProfile.profile.currGame.tracks) t.isLocked = false;
		run.Do("click Button_Play", "frames 20", "click Button_Next", "frames 20", $"click Img_Track0{track}", "frames 20",
			"click Button_Done", "frames 60", "key Space", "frames 150", "key Space", "frames 150", "key Space", "frames 400");
		// For example, track 2 expects "track_02".
		Assert.Equal("track_0" + track, Engine.loadedLevel);
		Assert.Equal(RACE_STATES.RACE_RUNNING, SetupGame.setupGame.rm.raceState);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void LibrariesGiveRacersAndStatsAsTheDataFiles()
	{
		Player.Prepare(null);
		CharacterLibrary characters = new CharacterLibrary().Initialize();
		Assert.Equal(new[] { CHARACTERS.QUEEN_FELINA }, characters.GetEnemiesWhoCanRace());
		Assert.Equal(new[] { CHARACTERS.SHADOW_MASTER }, characters.GetEnemieSBossWhoCanRace());
		Assert.Equal(new[] { CHARACTERS.LEENA }, characters.GetFriendsWhoCanRace());   // not the player's own MAX
		// Base 30, 6 and 70; Gallimimus has SPEED 20, ACCELERATION 10, AGILITY -10.
		DinoInfo galli = new DinoLibrary().Initialize().dinoInfo[(int)DINOS.GALLIMIMUS];
		// The expected values are the base scaled by the percentage: 30 × 1.2 = 36, 6 × 1.1 = 6.6
		// and 70 × 0.9 = 63.
		Assert.Equal(36f, galli.speed, 0.001f);
		Assert.Equal(6.6f, galli.acceleration, 0.001f);
		Assert.Equal(63f, galli.agility, 0.001f);
	}

	[Fact]
	public void TrackAndRaceDataReadWithAnyLocaleAndNoWhitespace()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE uses a comma as the decimal separator, so "90.5" reads as 90.5 only if parsing
		// ignores the current culture. The finally block restores the original culture.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			// The XML has no whitespace between elements. The second race is empty.
			var reader = new System.Xml.XmlTextReader(new System.IO.StringReader("<TRACK TITLE=\"TRACK_2\" RACE_DURATION=\"90.5\"><RACE TITLE=\"RACE_1\"><HELP>"
				+ "<GAME_ENDED>LEVEL_COMPLETE</GAME_ENDED></HELP><OBJECTIVE>FINISH_1ST</OBJECTIVE></RACE><RACE TITLE=\"RACE_2\"></RACE></TRACK>"));
			// Moves the reader onto the TRACK element before Initialize reads it.
			reader.Read();
			var track = new TrackProgress();
			track.Initialize(ref reader);
			Assert.Equal(90.5f, track.ref_RaceDuration);
			// Race numbers 1 and 2 follow the titles RACE_1 and RACE_2.
			Assert.Equal(new[] { 1, 2 }, track.races.Select(r => r.raceNumber));
			Assert.Equal(new[] { RACE_OBJECTIVES.FINISH_1ST }, track.races[0].objectives);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void AvatarRunningIntoAnOutOfRangeObjectIsPutBackAndSixthPlaceIsShown()
	{
		Run run = Race.Start();
		DinoController avatar = Race.Avatar();
		var wall = new GameObject("OutOfRange");
		wall.AddComponent<BoxCollider>().size = new Vector3(40, 10, 2);
		// The wall is 40 wide and stands 15 units ahead of the avatar, so driving straight with Up
		// held hits it.
		wall.transform.position = avatar.transform.position + avatar.transform.forward * 15f;
		run.Do("hold UpArrow", "frames 150", "release UpArrow");
		Assert.Contains("Respawn after out of range", run.log);

		// With sorting stopped, the forced position below is not overwritten. The static flag is
		// cleared at the end of the test.
		Controller.stopSortingPositions = true;   // the avatar drops to sixth of six
		// Position 5 is zero-based, so it is shown as "6th".
		avatar.SetRacePosition(5);
		run.Do("frames 100");
		Assert.True(run.Shows("6th"));
		Controller.stopSortingPositions = false;
	}
}
