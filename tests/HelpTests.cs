/*
 * Drives real runs through the help screens around a race: the objective notice and controls guide
 * before the start, the register prompt after the finish, and the guide used as a loading screen.
 * Expected texts come from Language.xml through Str, so the checks follow that file. ToObjective
 * is the shared path to the first notice, and the tests end by requiring Engine.errors to be
 * empty.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// The help screens HelpScreeManager shows on each change of the profile's state.
public class HelpTests
{
	/// English text of a name in the strings file (src/WebPlayer/Language.xml).
	static string Str(string name)
	{
		// Reloads the file on each call and expects exactly one APP_STRING with the name; Single
		// throws when the name is missing or repeated.
		return XDocument.Load(Path.Combine(Application.dataPath, "Language.xml")).Descendants("APP_STRING")
			.Single(e => (string)e.Attribute("NAME") == name).Attribute("ENGLISH").Value;
	}

	/// From the menu to the track, past the intro, stopping on the frame the objective notice appears.
	static Run ToObjective()
	{
		var run = new Run();
		run.Do("frames 30", "click Button_Play", "frames 20", "click Button_Next", "frames 20", "click Button_Done", "frames 60", "key Space");
		string objective = Str("WIN_CRYSTAL_OF_CHARGE");
		// Steps one frame at a time, up to 300 frames, so the run stops on the first frame the
		// notice is drawn.
		for (int f = 0; f < 300 && !run.Shows(objective); f++) run.Do("frames 1");
		Assert.True(run.Shows(objective), run.Screen());
		return run;
	}

	static void NoErrors() { Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors)); }

	[Fact]
	public void ObjectiveNoticeShowsRaceObjectiveAndClosesOnKeyAfterDelay()
	{
		Run run = ToObjective();
		string objective = Str("WIN_CRYSTAL_OF_CHARGE");
		Assert.Contains(GUI.screen, d => d.text == objective && d.style == "Font_Objective");
		// Five frames after the notice appears is still inside its delay, so this key is expected
		// to be ignored.
		run.Do("key Space", "frames 5");
		Assert.True(run.Shows(objective), "a key before the delay must not close the notice");
		run.Do("frames 150", "key Space", "frames 5");
		Assert.False(run.Shows(objective));
		Assert.True(run.Shows(Str("CONTROLS")), run.Screen());
		NoErrors();
	}

	[Fact]
	public void ControlsGuideListsKeysClosesOnKeyOrOkAfterDelayAndServesAsLoadingScreen()
	{
		var run = new Run();
		run.Do("frames 30", "click Button_Play", "frames 20", "click Button_Next", "frames 20", "click Button_Done", "frames 1");
		// One frame after Done, before the track has loaded, the guide's loading label is already
		// drawn.
		Assert.Contains(GUI.screen, d => d.kind == "label" && d.text == Str("MSG_LOADING") && d.style == "loadingFont");

		// By key.
		run = ToObjective();
		// Waiting 150 frames passes the notice's delay; the key then closes the notice and opens
		// the controls guide.
		run.Do("frames 150", "key Space", "frames 1");
		foreach (string s in new[] { "CONTROLS", "STEER_LEFT", "STEER_RIGHT", "BRAKE", "JUMP_CROUCH", "MOVE_FORWARD", "PRESS_ANY_KEY" })
			Assert.True(run.Shows(Str(s)), s + "\n" + run.Screen());
		// Before its delay, the guide draws no OK button, so the click reports nothing to press.
		Assert.Equal("click: nothing named Button_Done\n", run.Do("click Button_Done").Replace("\r", ""));
		run.Do("key Space", "frames 1");
		Assert.True(run.Shows(Str("CONTROLS")), "a key before the delay must not close the guide");
		run.Do("frames 150", "key Space", "frames 5");
		Assert.False(run.Shows(Str("CONTROLS")));
		Assert.False(PlayerProfile.profile.showControlsHelp);
		NoErrors();

		// By OK.
		run = ToObjective();
		// Waiting 150 frames after the guide opens makes its OK button available.
		run.Do("frames 150", "key Space", "frames 150");
		Assert.True(run.Shows(Str("CONTROLS")));
		Assert.DoesNotContain("nothing named", run.Do("click Button_Done"));
		run.Do("frames 5");
		Assert.False(run.Shows(Str("CONTROLS")));
		NoErrors();
	}

	[Fact]
	public void RegisterPromptAfterRaceOpensRegisterLinkAndCloses()
	{
		Run run = Race.Start();
		Race.Drive(run, 6000);
		Assert.Equal(PlayerProfileState.GAME_ENDED, PlayerProfile.profile.profileState);
		run.Do("frames 300");
		Assert.True(run.Shows("Button_Menu"), run.Screen());  // LEVEL_COMPLETE
		run.Do("click Button_Menu", "frames 30");              // ACHIEVEMENTS: none won, so it passes at once
		Assert.True(run.Shows(Str("HELP_REGISTRATION")), run.Screen());
		Assert.Equal(PlayerProfileState.GAME_ENDED, PlayerProfile.profile.profileState);

		// The link that the login click must open is read from settings.xml, so the check follows
		// that file.
		string url = XDocument.Load(Path.Combine(Application.dataPath, "settings.xml")).Root.Element("MaxAdventuresLink").Value;
		string printed = run.Do("click " + Str("LOGIN"), "frames 5");
		Assert.Contains("OpenURL " + url, printed);
		Assert.False(run.Shows(Str("HELP_REGISTRATION")));
		// Choosing login ends the help process; the profile stays GAME_ENDED until the following
		// frames move it on toward the menu.
		Assert.True(HelpScreeManager.tut.helpProcessDone);
		run.Do("frames 30");
		Assert.Equal(PlayerProfileState.GAME_BEFORE_LOADING, PlayerProfile.profile.profileState);  // on to the menu
		NoErrors();
	}

	[Fact]
	public void RaceWaitsInCountdownWhileHelpShowsThenStarts()
	{
		Run run = ToObjective();
		// With no key pressed for 600 frames, the notice stays up and the race is held in its
		// countdown.
		run.Do("frames 600");
		Assert.True(run.Shows(Str("WIN_CRYSTAL_OF_CHARGE")));
		Assert.Equal(RACE_STATES.RACE_STARTING, SetupGame.setupGame.rm.raceState);
		Assert.Equal(PlayerProfileState.GAME_AFTER_LOADING, PlayerProfile.profile.profileState);
		run.Do("key Space", "frames 600");
		Assert.True(run.Shows(Str("CONTROLS")));
		Assert.Equal(RACE_STATES.RACE_STARTING, SetupGame.setupGame.rm.raceState);
		Assert.False(HelpScreeManager.tut.helpProcessDone);
		// Once the guide closes, the help process is done and the race starts within 400 frames.
		run.Do("key Space", "frames 400");
		Assert.True(HelpScreeManager.tut.helpProcessDone);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		Assert.Equal(RACE_STATES.RACE_RUNNING, SetupGame.setupGame.rm.raceState);
		NoErrors();
	}

	[Fact]
	public void RegisterPromptClosesOnNoThanksAndShowsWithNoProfile()
	{
		Player.Prepare(null);
		IGUI_State s = AfterRaceTests.Show(new RegistrationHelpState());
		Drawn no = GUI.screen.Single(d => d.kind == "button" && d.text == Str("NO_THANKS"));
		AfterRaceTests.Click(no);
		Assert.True(s.isWorkDone());
		Assert.False(PlayerProfile.profile.isRegistered);

		Player.Prepare(null);
		// Even with no profile at all, the prompt must still draw and stay open.
		PlayerProfile.profile = null;
		s = AfterRaceTests.Show(new RegistrationHelpState());
		Engine.Frame();
		Assert.Contains(GUI.screen, d => d.text == Str("HELP_REGISTRATION"));
		Assert.False(s.isWorkDone());
		NoErrors();
	}
}
