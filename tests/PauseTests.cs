/*
 * Tests the in-race pause menu on a race started by Race.Start. Pausing with Escape or the HUD's
 * pause button sets Time.timeScale to 0. Each menu button is then followed to where it leads, with
 * a check on whether the game stays paused. Paused does the shared setup, and AssertPauseMenu
 * checks that all five buttons and the title are drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
	/// <summary>
	/// Positions of every racer, compared before and after some frames to tell whether the race
	/// moved.
	/// </summary>
	static Vector3[] Racers() { return Controller.allControllers.Select(c => c.transform.position).ToArray(); }

	static void NoErrors() { Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors)); }

	static void AssertPauseMenu(Run run)
	{
		string s = run.Screen();
		foreach (string b in new[] { "Continue", "Restart", "Help", "Options", "Exit race" })
			Assert.Contains("button \"" + b + "\"", s);
		Assert.True(run.Shows("Pause"), s);
	}

	/// Pauses the race with the key, or with the HUD's pause button.
	static Run Paused(bool byButton = false)
	{
		Run run = Race.Start();
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		Assert.Equal(1f, Time.timeScale);
		run.Do(byButton ? "click pause_img" : "key Escape", "frames 20");
		AssertPauseMenu(run);
		Assert.Equal(0f, Time.timeScale);
		return run;
	}

	[Fact]
	public void EscapePausesRacersAndContinueOrEscapeResumes()
	{
		Run run = Paused();
		Assert.False(run.Shows("pause_img"));
		float t = Time.time;
		Vector3[] before = Racers();
		// With timeScale at 0, 50 frames leave Time.time and every racer's position unchanged.
		run.Do("frames 50");
		Assert.Equal(t, Time.time);
		Assert.Equal(before, Racers());

		run.Do("click Continue", "frames 5");
		Assert.False(run.Shows("Continue"));
		Assert.Equal(1f, Time.timeScale);
		before = Racers();
		// After Continue, 30 frames move the racers and bring back the HUD's pause button.
		run.Do("frames 30");
		Assert.True(run.Shows("pause_img"));
		Assert.True(Time.time > t);
		Assert.NotEqual(before, Racers());
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);

		// Escape opens it again after the 0.3 s guard and Escape closes it.
		run.Do("key Escape", "frames 20");
		AssertPauseMenu(run);
		Assert.Equal(0f, Time.timeScale);
		run.Do("key Escape", "frames 5");
		Assert.False(run.Shows("Continue"));
		Assert.Equal(1f, Time.timeScale);

		// The HUD's pause button opens it too; keyboard Return on the focused Continue closes it.
		run.Do("frames 30", "click pause_img", "frames 20");
		AssertPauseMenu(run);
		Assert.Equal(0f, Time.timeScale);
		run.Do("key Return", "frames 5");
		Assert.False(run.Shows("Continue"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		NoErrors();
	}

	[Fact]
	public void RestartAsksToConfirmThenLoadsTheSameRaceFromTheStart()
	{
		Run run = Paused();
		string level = Engine.loadedLevel;
		DinoController avatar = Race.Avatar();

		// No keeps the race paused.
		run.Do("click Restart", "frames 20");
		Assert.True(run.Shows("Are you sure?"), run.Screen());
		Assert.False(run.Shows("Continue"));
		run.Do("click No", "frames 5");
		AssertPauseMenu(run);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		// The same avatar object shows that the scene was not reloaded.
		Assert.Same(avatar, Race.Avatar());

		// Yes loads the same track again.
		run.Do("frames 20", "click Restart", "frames 20");
		Assert.True(run.Shows("Are you sure?"));
		run.Do("click Yes", "frames 20");
		Assert.Equal(level, Engine.loadedLevel);
		// Yes reloads the scene, so the profile and race return to their pre-start states and a
		// new avatar exists.
		Assert.Equal(PlayerProfileState.GAME_AFTER_LOADING, PlayerProfile.profile.profileState);
		Assert.Equal(RACE_STATES.WAITING_FOR_START, SetupGame.setupGame.rm.raceState);
		Assert.NotSame(avatar, Race.Avatar());
		Assert.False(PlayerProfile.profile.playerStatus.exitRace);

		// The same intro key presses as Race.Begin start the reloaded race again at full speed.
		run.Do("frames 60", "key Space", "frames 150", "key Space", "frames 150", "key Space", "frames 400");
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		Assert.Equal(RACE_STATES.RACE_RUNNING, SetupGame.setupGame.rm.raceState);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(run.Shows("pause_img"));
		NoErrors();
	}

	[Fact]
	public void HelpShowsControlsGuideAndReturnsToPauseMenu()
	{
		Run run = Paused();
		run.Do("click Help", "frames 40");
		Assert.True(run.Shows("Controls"), run.Screen());
		Assert.True(run.Shows("Steer left"));
		Assert.False(run.Shows("Continue"));
		Assert.Equal(0f, Time.timeScale);
		// Space closes the guide and returns to the pause menu with time still stopped.
		run.Do("key Space", "frames 20");
		AssertPauseMenu(run);
		Assert.False(run.Shows("Steer left"));

		// The guide's OK button closes it as well.
		run.Do("click Help", "frames 40", "click Button_Done", "frames 20");
		AssertPauseMenu(run);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		NoErrors();
	}

	[Fact]
	public void OptionsOpensAndBackReturnsToPauseMenu()
	{
		Run run = Paused();
		run.Do("click Options", "frames 20");
		Assert.True(run.Shows("Brightness"), run.Screen());
		Assert.True(run.Shows("Button_Back"));
		Assert.False(run.Shows("Continue"));
		Assert.Equal(0f, Time.timeScale);
		run.Do("click Button_Back", "frames 20");
		AssertPauseMenu(run);
		// Leaving Options keeps the game paused until Continue is pressed.
		Assert.False(run.Shows("Brightness"));
		Assert.Equal(0f, Time.timeScale);
		run.Do("click Continue", "frames 5");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		NoErrors();
	}

	[Fact]
	public void ExitAsksToConfirmThenEndsRaceAndShowsMainMenu()
	{
		Run run = Paused();
		run.Do("click Exit race", "frames 20");
		Assert.True(run.Shows("Are you sure?"), run.Screen());
		// Yes marks the race as exited without a replay; 300 frames later the main menu is drawn
		// and time runs again.
		run.Do("click Yes", "frames 5");
		Assert.True(PlayerProfile.profile.playerStatus.exitRace);
		Assert.False(PlayerProfile.profile.playerStatus.raceAgain);
		run.Do("frames 300");
		Assert.Equal(PlayerProfileState.GAME_BEFORE_LOADING, PlayerProfile.profile.profileState);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(run.Shows("Button_Play"), run.Screen());
		// The race's track is no longer the loaded scene.
		Assert.NotEqual("track_01", Engine.loadedLevel);
		NoErrors();
	}

	[Fact]
	public void KeyboardMovesFocusAndReturnPicksButtons()
	{
		Run run = Paused();
		// Tab x3 -> Options (focus 3); Return opens Options.
		run.Do("key Tab", "frames 20", "key Tab", "frames 20", "key Tab", "frames 20");
		// The focused button is drawn with style Font_Select, which is how the focus is read from
		// the screen dump.
		Assert.Contains("button \"Options\" style=Font_Select", run.Screen());
		// LeftArrow moves focus back one button and RightArrow forward one.
		run.Do("key LeftArrow", "frames 20");
		Assert.Contains("button \"Help\" style=Font_Select", run.Screen());
		run.Do("key RightArrow", "frames 20", "key Return", "frames 20");
		Assert.True(run.Shows("Brightness"), run.Screen());
		run.Do("click Button_Back", "frames 20");
		AssertPauseMenu(run);

		// Exit race by keyboard: focus starts on No, Return on No goes back; Tab to Yes exits.
		run.Do("key RightArrow", "frames 20", "key Return", "frames 20");
		Assert.True(run.Shows("Are you sure?"), run.Screen());
		Assert.Contains("button \"No\" style=Font_Select", run.Screen());
		// Return on the focused No closes the question and keeps the race in progress.
		run.Do("key Return", "frames 20");
		AssertPauseMenu(run);
		Assert.Equal(PlayerProfileState.GAME_IN_PROGRESS, PlayerProfile.profile.profileState);
		NoErrors();
	}
}
