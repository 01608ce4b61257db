/*
 * Tests the after-race flow on the shared PlayerProfile.profile in two ways. Direct tests set a
 * result with Result and call ComputePoints, OnRaceCompleted, UpdateObjective or a TrackProgress
 * method, then check points, medals, records, streaks and objective order. Screen tests either
 * drive a whole race through Race and Run and pass the following screens with Results and Until,
 * or show one IGUI_State alone on a Host object and press it with Click and Key. Most screen tests
 * end by requiring Engine.errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AfterRaceTests
{
	/// <summary>
	/// Resets the game, loads the application profile and selects the first game mode's first
	/// track, which the scoring and objective code reads through currGame and currTrack.
	/// </summary>
	static PlayerProfile Fresh()
	{
		Player.Prepare(null);
		PlayerProfile p = PlayerProfile.profile;
		p.ReadApplicationProfile();
		p.currGame = p.games[0];
		p.currTrack = p.currGame.tracks[0];
		return p;
	}

	static void Result(PlayerProfile p, int pos, int crystals, float secs)
	{
		p.playerStatus.finishedAt = pos;
		p.playerStatus.crystalPicked = crystals;
		p.playerStatus.gameDuration = secs;
	}

	/// <summary>
	/// Expected points: places 1 to 3 give 300, 200 and 100, and fourth gives none. Each crystal is
	/// worth 10, so 50 crystals give 500. The time bonus is 700 up to 180 s and falls to nothing at
	/// 360 s, so 270 s gives 350. Totals of 2000 and 1400 earn three medals, 1200 earns two and 750
	/// earns one. 150 crystals score as 100.
	/// </summary>
	[Theory]
	[InlineData(1, 100, 100f, 300, 1000, 700, 3)]   // everything: 2000 of 2000
	[InlineData(2, 50, 180f, 200, 500, 700, 3)]     // 1400 = 70%
	[InlineData(3, 30, 270f, 100, 300, 350, 1)]     // 90 s over a 180 s reference: 750 = 37.5%
	[InlineData(4, 0, 360f, 0, 0, 0, 0)]            // no bonus at twice the reference
	[InlineData(2, 150, 400f, 200, 1000, 0, 2)]     // crystals are capped at the track's total
	public void ComputePointsGivesPointsAndMedalsForPositionCrystalsAndTime(int pos, int crystals, float secs, int posPts, int gemPts, int timePts, int medals)
	{
		PlayerProfile p = Fresh();
		Result(p, pos, crystals, secs);
		p.ComputePoints();
		Assert.Equal(posPts, p.playerStatus.race_Pos_points);
		Assert.Equal(gemPts, p.playerStatus.gem_collected_points);
		Assert.Equal(timePts, p.playerStatus.time_bonus_points);
		Assert.Equal(posPts + gemPts + timePts, p.playerStatus.total_points);
		Assert.Equal(medals, p.playerStatus.medals);
		// Collecting 100 crystals, the track's total in these cases, counts as picking all gems.
		Assert.Equal(crystals >= 100, p.playerStatus.pickedAllGems);
	}

	[Fact]
	public void TrackKeepsBestTimeAndFlagsOnlyABeatenEarlierRecord()
	{
		PlayerProfile p = Fresh();
		TrackProgress t = p.currTrack;
		var s = new PlayerStatus();
		s.finishedAt = 2; s.gameDuration = 80f;
		// The first race sets the best time but is not a beaten record, because there was no
		// earlier time.
		t.OnRaceComplete(s);
		Assert.Equal(80f, t.bestRaceTime);
		Assert.False(s.beatenOwnRecord);

		s = new PlayerStatus(); s.finishedAt = 3; s.gameDuration = 95f;
		t.OnRaceComplete(s);
		Assert.Equal(80f, t.bestRaceTime);
		Assert.False(s.beatenOwnRecord);

		// Only a faster time replaces the best one and sets beatenOwnRecord; the track also keeps
		// this race's place and counts all three plays.
		s = new PlayerStatus(); s.finishedAt = 1; s.gameDuration = 75f;
		t.OnRaceComplete(s);
		Assert.Equal(75f, t.bestRaceTime);
		Assert.True(s.beatenOwnRecord);
		Assert.Equal(1, t.finishedAt);
		Assert.Equal(3, t.playedCount);
	}

	[Fact]
	public void ObjectiveMovesOnByOneAndRegisteredPlayersUnlockTheNextTrack()
	{
		PlayerProfile p = Fresh();
		TrackProgress t1 = p.currTrack, t2 = p.currGame.tracks[1];
		Assert.Equal(RACE_OBJECTIVES.ATLEAST_3RD, t1.currObjective);
		p.playerStatus.objectiveCompleted = true;
		// UpdateObjective moves currObjective one step along the track's list when the last race
		// met it.
		p.UpdateObjective();
		Assert.Equal(RACE_OBJECTIVES.PICKUP_CRYSTALS_1, t1.currObjective);
		p.UpdateObjective();
		Assert.Equal(RACE_OBJECTIVES.ATLEAST_2ND, t1.currObjective);

		// ATLEAST_2ND completes the track; a guest does not unlock the next one.
		Assert.True(t2.isLocked);
		p.isRegistered = false;
		t1.OnObjectiveComplete(RACE_OBJECTIVES.ATLEAST_2ND);
		Assert.True(t1.completed);
		Assert.True(t2.isLocked);
		Assert.Equal(RACE_OBJECTIVES.ATLEAST_2ND, t1.currObjective);   // last objective stays

		// Completing it again as a registered player unlocks only the following track, not the one
		// after it.
		p.isRegistered = true;
		t1.OnObjectiveComplete(RACE_OBJECTIVES.ATLEAST_2ND);
		Assert.False(t2.isLocked);
		Assert.True(p.currGame.tracks[2].isLocked);
	}

	[Fact]
	public void ObjectiveMetInRaceMovesOnByOneThroughOnRaceCompleted()
	{
		PlayerProfile p = Fresh();
		p.profileState = PlayerProfileState.GAME_IN_PROGRESS;
		Result(p, 2, 10, 150f);
		// Second place with 10 crystals in 150 s meets ATLEAST_3RD. OnRaceCompleted records that
		// and ends the game, but currObjective stays until UpdateObjective is called.
		p.OnRaceCompleted();
		Assert.Equal(PlayerProfileState.GAME_ENDED, p.profileState);
		Assert.True(p.playerStatus.objectiveCompleted);
		Assert.Equal(RACE_OBJECTIVES.ATLEAST_3RD, p.currTrack.currObjective);
		p.UpdateObjective();
		Assert.Equal(RACE_OBJECTIVES.PICKUP_CRYSTALS_1, p.currTrack.currObjective);
	}

	/// <summary>
	/// Plays one race result for each place and returns how many FIRST_IN_ROW awards the races
	/// gave. Achievements are cleared before each race, so each count belongs to that race alone.
	/// </summary>
	static int Streaks(PlayerProfile p, params int[] places)
	{
		int awards = 0;
		foreach (int place in places)
		{
			p.playerStatus.achievements.Clear();
			// Each race starts from GAME_IN_PROGRESS with objectiveCompleted cleared, so no
			// earlier race's state carries into this one.
			p.profileState = PlayerProfileState.GAME_IN_PROGRESS;
			Result(p, place, 0, 150f);
			p.playerStatus.objectiveCompleted = false;
			p.OnRaceCompleted();
			awards += p.playerStatus.achievements.Count(a => a.myType == ACHIEVEMENT_TYPES.FIRST_IN_ROW);
		}
		return awards;
	}

	[Fact]
	public void ThreeFirstPlacesInARowAwardTheStreakOnce()
	{
		PlayerProfile p = Fresh();
		Assert.Equal(0, Streaks(p, 1, 1));
		Assert.Equal(1, Streaks(p, 1));
		Assert.Equal(3, p.finishedFirstInRowCount);
		// Trace: the fourth win raises the run to 4 and the 2 resets it. The closing three wins
		// reach three again without a second award, which leaves the best run at 4.
		Assert.Equal(0, Streaks(p, 1, 2, 1, 1, 1));   // a later streak of three is not awarded again
		Assert.Equal(4, p.finishedFirstInRowMaxCount);
	}

	[Fact]
	public void ProfileWrittenToPlayerPrefsReadsBack()
	{
		PlayerProfile p = Fresh();
		p.profileState = PlayerProfileState.GAME_IN_PROGRESS;
		Result(p, 1, 42, 120f);
		p.OnRaceCompleted();
		p.playerStatus.objectiveCompleted = true;
		p.UpdateObjective();   // writes the profile
		int points = p.totalGamePointsEarned;
		Assert.True(PlayerPrefs.HasKey(p.playerName));

		TrackProgress t = p.games[0].tracks[0];
		// The chained assignment zeroes all five counters, and the track's time and objective are
		// also cleared, so every value asserted next has to come from PlayerPrefs.
		p.totalGamePointsEarned = p.totalGameCrystals = p.finishedFirstCount = p.finishedFirstInRowCount = p.totalRaceCount = 0;
		t.bestRaceTime = 0; t.currObjective = RACE_OBJECTIVES.NONE;
		Assert.True(p.ReadProfile());
		Assert.Equal(points, p.totalGamePointsEarned);
		Assert.Equal(42, p.totalGameCrystals);
		Assert.Equal(1, p.finishedFirstCount);
		Assert.Equal(1, p.finishedFirstInRowCount);
		Assert.Equal(1, p.totalRaceCount);
		Assert.Equal(120f, t.bestRaceTime);
		Assert.Equal(RACE_OBJECTIVES.PICKUP_CRYSTALS_1, t.currObjective);
	}

	[Fact]
	public void RaceEndsShowsResultsAndMenuButtonReturnsToMainMenu()
	{
		// Drive stops when the game leaves GAME_IN_PROGRESS or after 6000 frames. The place and
		// whether the objective was met depend on the race, so they are read before the screens
		// change them.
		var run = Race.Start();
		Race.Drive(run, 6000);
		PlayerProfile p = PlayerProfile.profile;
		Assert.Equal(PlayerProfileState.GAME_ENDED, p.profileState);
		RACE_OBJECTIVES before = p.currTrack.currObjective;
		int index = p.currTrack.objectives.IndexOf(before);
		bool met = p.playerStatus.objectiveCompleted;

		Results(run);
		Assert.True(run.Shows("Button_Replay"));
		Assert.Equal(p.playerStatus.finishedAt <= 2, run.Shows("Button_NextTrack"));   // hidden from third down
		Assert.True(p.playerStatus.total_points > 0);
		// The points label counts up to the race's total.
		run.Do("frames 300");
		Assert.Equal(p.playerStatus.total_points.ToString(), GUI.screen.Single(d => d.style == "Font_Points_Val").text);

		string clicked = run.Do("click Button_Menu");
		Assert.DoesNotContain("nothing named", clicked);   // only the next screens' layout reading is printed
		Until(run, "MainMenu_02");
		// A met objective must move exactly one step along the track's list; otherwise it stays
		// the same.
		if (met) Assert.Equal(p.currTrack.objectives[index + 1], p.currTrack.currObjective);
		else Assert.Equal(before, p.currTrack.currObjective);

		// The track screen shows the new best time and high score.
		run.Do("frames 30", "click Button_Play", "frames 20", "click Button_Next", "frames 20");
		// The high score is expected as the race total followed by " points", and the best time
		// must differ from the zero text.
		Assert.True(run.Shows(p.playerStatus.total_points + " points"), run.Screen());
		Assert.NotEqual("00:00 min", GUI.screen.First(d => d.style == "Font_ScoreVal").text);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void ObjectiveMetInARaceMovesOnByOneThroughTheResultScreens()
	{
		var run = Race.Start();
		Race.Drive(run, 6000);
		PlayerProfile p = PlayerProfile.profile;
		Assert.Equal(PlayerProfileState.GAME_ENDED, p.profileState);
		// The driven race is expected to meet the first objective, which only takes effect once
		// the result screens are left for the menu.
		Assert.Equal(RACE_OBJECTIVES.ATLEAST_3RD, p.currTrack.currObjective);
		Assert.True(p.playerStatus.objectiveCompleted);

		Results(run);
		run.Do("click Button_Menu");
		Until(run, "MainMenu_02");
		Assert.Equal(RACE_OBJECTIVES.PICKUP_CRYSTALS_1, p.currTrack.currObjective);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	// Waits for the result screen of a finished race.
	static void Results(Run run)
	{
		// Checks every 10 frames, for up to 600 frames.
		for (int i = 0; i < 60 && !run.Shows("Button_Menu"); i++) run.Do("frames 10");
		Assert.True(run.Shows("Button_Menu"), run.Screen());
	}

	// Moves past the screens after the results (a guest's register prompt, an award) until a scene loads.
	static void Until(Run run, string level)
	{
		SetupGame before = SetupGame.setupGame;
		// Keeps stepping until the wanted scene is loaded. Unless that scene is the main menu, a
		// new SetupGame must also have replaced the one seen on entry, so a reload of the same
		// track counts only once it has restarted. The loop runs for at most 1000 frames.
		for (int i = 0; i < 100 && (Engine.loadedLevel != level || SetupGame.setupGame == before && level != "MainMenu_02"); i++)
		{
			run.Do("frames 10");
			if (run.Shows("Log in")) run.Do("click Log in");
			if (run.Shows("You unlocked an achievement!")) run.Do("key Space");
		}
		Assert.Equal(level, Engine.loadedLevel);
	}

	[Fact]
	public void ResultScreenButtonsAreChosenByKeyboard()
	{
		var run = Race.Start();
		Race.Drive(run, 6000);
		Assert.Equal(1, PlayerProfile.profile.playerStatus.finishedAt);   // Next shows: focus runs Next, Menu, Replay
		Results(run);
		// Two Tabs and then LeftArrow leave focus on Menu, so Return loads the main menu.
		run.Do("key Tab", "key Tab", "key LeftArrow", "key Return");
		Until(run, "MainMenu_02");
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void ReplayRacesTheSameTrackAgainAndEveryRacerFinishes()
	{
		var run = Race.Start();
		Race.Drive(run, 6000);
		Results(run);
		run.Do("click Button_Replay");
		Until(run, "track_01");
		// After the replay loads, the same intro key presses as Race.Begin bring the race to
		// RACE_RUNNING.
		run.Do("frames 60", "key Space", "frames 150", "key Space", "frames 150", "key Space", "frames 400");
		Assert.Equal(RACE_STATES.RACE_RUNNING, SetupGame.setupGame.rm.raceState);
		// AI rivals ride copies of the avatar's dino prefab (a triceratops drawn for one rides as a baby
		// T-rex), and each racer keeps its own way round.
		Assert.Equal(3, Controller.allControllers.Count(c => c.dinoType == Race.Avatar().dinoType));
		// The avatar holds forward and right. The loop then waits up to 6000 more frames, in steps
		// of 50, for every controller to pass lap 3.
		run.Do("hold UpArrow", "hold RightArrow");
		for (int f = 0; f < 6000 && Controller.allControllers.Any(c => c.lapNumber <= 3); f += 50) run.Do("frames 50");
		Assert.All(Controller.allControllers, c => Assert.True(c.lapNumber > 3, c.name + " is on lap " + c.lapNumber));
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void ObjectivesMetByPlayUnlockTrackTwoAndNextLoadsIt()
	{
		// A page address with a PlayerID marks the player registered, and the next-track unlock
		// requires that.
		var run = Race.Start(1, "http://page.example/game?PlayerID=7&CountryID=1&LanguageID=1");
		PlayerProfile p = PlayerProfile.profile;
		foreach (RACE_OBJECTIVES objective in new[] { RACE_OBJECTIVES.ATLEAST_3RD, RACE_OBJECTIVES.PICKUP_CRYSTALS_1, RACE_OBJECTIVES.ATLEAST_2ND })
		{
			Assert.Equal(objective, p.currTrack.currObjective);
			Assert.True(p.currGame.tracks[1].isLocked);
			Race.Drive(run, 6000);
			Assert.True(p.playerStatus.objectiveCompleted, objective + ": place " + p.playerStatus.finishedAt + ", crystals " + p.playerStatus.crystalPicked);
			Results(run);
			bool last = objective == RACE_OBJECTIVES.ATLEAST_2ND;
			// The first two objectives are retried on the same track with Replay; after the third,
			// Next loads track two.
			run.Do(last ? "click Button_NextTrack" : "click Button_Replay");
			Until(run, last ? "track_02" : "track_01");
			// Presses Space every 150 frames, at most eight times, until the race is running.
			for (int i = 0; i < 8 && SetupGame.setupGame.rm.raceState != RACE_STATES.RACE_RUNNING; i++) run.Do("key Space", "frames 150");
		}
		Assert.False(p.currGame.tracks[1].isLocked);
		Assert.Equal(TRACK.TRACK_2, p.currTrack.track);
		Assert.Equal(RACE_STATES.RACE_RUNNING, SetupGame.setupGame.rm.raceState);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void AwardWonInTheRaceIsShownAndAKeyMovesOn()
	{
		var run = Race.Start();
		// With 999 crystals already counted, any crystal picked up in this race reaches the
		// 1000-gem award.
		PlayerProfile.profile.totalGameCrystals = 999;
		Race.Drive(run, 6000);
		Results(run);
		run.Do("click Button_Menu", "frames 20");
		Assert.True(run.Shows("Gem Lover") && run.Shows("Pick up 1000 gems"), run.Screen());
		run.Do("frames 100", "key Space", "frames 20");
		Assert.False(run.Shows("Gem Lover"));
		Until(run, "MainMenu_02");
	}

	[Fact]
	public void PageAddressWithPlayerIdMarksThePlayerRegistered()
	{
		// Each new Run starts a new Player, so registration follows that run's page address:
		// present with a PlayerID, then absent.
		new Run("http://page.example/game?PlayerID=7&CountryID=1&LanguageID=1").Do("frames 5");
		Assert.True(PlayerProfile.profile.isRegistered);
		new Run().Do("frames 5");
		Assert.False(PlayerProfile.profile.isRegistered);
	}

	// A screen shown alone, as the help screen manager drives it, in a scene with no main menu object.
	class Host : MonoBehaviour
	{
		/// <summary>
		/// The screen being shown; Host forwards Unity's Update and OnGUI calls to it every frame.
		/// </summary>
		public IGUI_State screen;
		void Update() { screen.Update(); }
		void OnGUI() { screen.OnGUI(); }
	}

	/// <summary>
	/// Loads the string table the screens draw from, starts and activates the screen, and attaches
	/// it to a new Host. It then runs one frame, so GUI.screen holds the first drawing.
	/// </summary>
	internal static IGUI_State Show(IGUI_State screen)
	{
		TextList.Initialize(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.dataPath, "Language.xml")));
		screen.Start();
		screen.SetActive(true);
		new GameObject("Host").AddComponent<Host>().screen = screen;
		Engine.Frame();
		return screen;
	}

	static void Key()
	{
		Input.Press(KeyCode.Space); Engine.Frame();
		Input.Release(KeyCode.Space); Engine.Frame();
	}

	internal static void Click(Drawn d)
	{
		GUI.Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
		// Clicks the centre of the drawn rectangle, then runs two frames before the caller checks
		// the screen.
		Engine.Frame(); Engine.Frame();
	}

	static bool Shows(string text) { return GUI.screen.Any(d => d.text == text); }

	[Fact]
	public void RaceResultAndRaceAgainScreensShowAndCloseOnTheirButtons()
	{
		PlayerProfile p = Fresh();
		Result(p, 2, 10, 225.7f);
		IGUI_State s = Show(new RaceResultState());
		// 225.7 s is shown as minutes and seconds with the fraction dropped: 225 s is 3 min 45 s.
		Assert.True(Shows("03 : 45"), string.Join("\n", GUI.screen));
		Click(GUI.screen.First(d => d.kind == "button"));
		Assert.True(s.isWorkDone());

		Fresh();
		s = Show(new RaceAgain());
		Assert.True(Shows("I want to race"), string.Join("\n", GUI.screen));
		Click(GUI.screen.First(d => d.text == "I want to race"));
		Assert.True(s.isWorkDone());
		Assert.True(PlayerProfile.profile.playerStatus.raceAgain);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void LevelCompletedShowsTitlePositionAndEveryPoints()
	{
		PlayerProfile p = Fresh();
		Result(p, 1, 50, 100f);
		p.ComputePoints();
		Show(new LevelCompletedState2());
		for (int i = 0; i < 100; i++) Engine.Frame();
		foreach (string t in new[] { "Race completed", "Position", "Total points", "+ " + p.playerStatus.gem_collected_points, "+ " + p.playerStatus.time_bonus_points })
			Assert.True(Shows(t), t + "\n" + string.Join("\n", GUI.screen));
	}

	[Fact]
	public void AwardAndObjectiveScreensCloseOnAKeyWithNoMainMenu()
	{
		PlayerProfile p = Fresh();
		p.playerStatus.achievements.Add(new Achievement_FINISHED_FIRST { name = "First" });
		p.playerStatus.achievements.Add(new Achievement_FINISHED_FIRST { name = "Second" });
		// Each Space closes the award on show and brings up the next queued one; the screen is
		// done after the last.
		IGUI_State s = Show(new AchievementCompleted());
		Assert.True(Shows("First"));
		Key();
		Assert.True(Shows("Second"));
		Key();
		Assert.True(s.isWorkDone());

		p.playerStatus.beatenGardianDino = true;
		// With beatenGardianDino set, the objective screen stays open until a key is pressed.
		s = Show(new GameObjectiveCompleted());
		Assert.False(s.isWorkDone());
		Key();
		Assert.True(s.isWorkDone());
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}
}
