/*
 * Tests the avatar, dino and track selection screens, and PlayerProfile's dino cycling. Menu tests
 * start from AvatarScreen, click named images and buttons, and check what run.Shows reports and
 * which analytics lines Run.Do returned. Other tests create screens on new GameObjects after
 * Player.Prepare(null) and step them with Engine.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests
{
	/// <summary>
	/// Opens the avatar screen from the main menu: 30 frames, then Button_Play, then 20 frames.
	/// </summary>
	static Run AvatarScreen() { var run = new Run(); run.Do("frames 30", "click Button_Play", "frames 20"); return run; }

	[Fact]
	public void ChosenAvatarDinoAndTrackLoadTheTrackScene()
	{
		var run = AvatarScreen();
		// Do returns the text printed during these steps, which holds the selection analytics.
		string printed = run.Do("click Img_Leena", "frames 20", "click Img_Galli_Small", "frames 20", "click Button_Next", "frames 20");
		Assert.Contains("\"Game Character Selected\", \"Dino Charge - Leena\"", printed);
		Assert.Contains("\"Game Dino Selected\", \"Dino Charge - Gallimimus\"", printed);
		Assert.True(run.Shows("Img_Track01_Select"));
		printed = run.Do("click Button_Done", "frames 5");
		Assert.Contains("\"Game Level Selected\", \"Dino Charge - Track 1\"", printed);
		Assert.Contains("\"Game Level Load\", \"Dino Charge - Track 1\", \"Task Start\"", printed);
		Assert.Equal("track_01", Engine.loadedLevel);
		Assert.Equal(CHARACTERS.LEENA, PlayerProfile.profile.playerAvatar);
		Assert.Equal(DINOS.GALLIMIMUS, PlayerProfile.profile.playerDino);
		Assert.Equal(TRACK.TRACK_1, PlayerProfile.profile.currTrack.track);
	}

	[Fact]
	public void LockedDinoOffersNoNextAndBackKeepsDefault()
	{
		var run = AvatarScreen();
		// Selecting a locked dino shows its locked picture and takes away Button_Next.
		run.Do("click Img_Vic_Small", "frames 20");
		Assert.True(run.Shows("Img_Vic_Big_Locked"));
		Assert.False(run.Shows("Button_Next"));
		run.Do("click Button_Back", "frames 20");
		Assert.True(run.Shows("Button_Play"));
		// Backing out leaves the default BABY_TREX as the player's dino.
		Assert.Equal(DINOS.BABY_TREX, PlayerProfile.profile.playerDino);
	}

	[Fact]
	public void LockedTrackIsRefusedAndBackReturnsToDinos()
	{
		var run = AvatarScreen();
		// The locked track is clicked, but Track 1 stays selected.
		run.Do("click Button_Next", "frames 20", "click Img_Track02_Locked", "frames 20");
		Assert.True(run.Shows("Img_Track01_Select"));
		Assert.True(run.Shows("Img_Track02_Locked"));
		run.Do("click Button_Back", "frames 20");
		Assert.True(run.Shows("Button_Next"));
	}

	[Fact]
	public void TrackScreenOpensWithoutAProfileAndGoesBackWithoutTheMainMenu()
	{
		Player.Prepare(null);
		// One screen is opened with no game loaded. Then the profile is cleared and a second
		// screen is opened, and neither may raise an error.
		new GameObject("no game loaded").AddComponent<TrackSelection_02>();
		Engine.Frame();
		PlayerProfile.profile = null;
		new GameObject("no profile").AddComponent<TrackSelection_02>();
		Engine.Frame();
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
		Assert.Equal(GUI_RESULT.BACK, MenuTests.BackWithoutMenu<TrackSelection_02>());
	}

	[Fact]
	public void OldTrackScreenKeepsItsEntryInsideAShorterTrack()
	{
		Player.Prepare(null);
		PlayerProfile.profile.ReadApplicationProfile();
		PlayerProfile.profile.GetNextLevel();
		TrackProgress track = PlayerProfile.profile.currGame.tracks[0];
		PlayerProfile.profile.currTrack = track;
		var screen = new GameObject("tracks").AddComponent<TrackSelection>();
		// A start index past the track's entries must be clamped to 1, and the text of dinos[1]
		// must be drawn.
		screen.startIndex = 2;
		Engine.Frame();
		Assert.Equal(1, screen.startIndex);
		Assert.Contains(GUI.screen, d => d.text == track.dinos[1].ToString());
		// A frame with no dinos at all must also run without errors.
		track.dinos.Clear();
		Engine.Frame();
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}

	[Fact]
	public void DinoCyclingWrapsToTheLastAndEndsWhenNoneHasACharacter()
	{
		Player.Prepare(null);
		PlayerProfile p = PlayerProfile.profile;
		new DinoLibrary().Initialize();
		p.InitializePlayerProfileDinos();
		// Only dino 4 has a character, so stepping back from dino 0 must wrap round to it.
		p.dinos[4].hasCharacter = true;
		PlayerDinoProfile d = p.dinos[0];
		Assert.True(p.GetPreviousDinoProfile(GAME_MODE.DINO_CHARGE, ref d));
		Assert.Same(p.dinos[4], d);

		foreach (PlayerDinoProfile dino in p.dinos) dino.hasCharacter = false;
		PlayerDinoProfile none = null;
		bool found = true;
		// The scan runs on a background thread, so an endless loop fails the Join rather than
		// hanging the test run. The | operator makes both the next and the previous scan run.
		var scan = new System.Threading.Thread(() => found = p.GetNextDinoProfile(GAME_MODE.DINO_CHARGE, ref none)
			| p.GetPreviousDinoProfile(GAME_MODE.DINO_CHARGE, ref none)) { IsBackground = true };
		scan.Start();
		Assert.True(scan.Join(5000));   // no endless scan
		// With no dino having a character, neither direction may find one.
		Assert.False(found);
	}
}
