using UnityEngine;
using Xunit;

public class SelectionTests
{
	static Run AvatarScreen() { var run = new Run(); run.Do("frames 30", "click Button_Play", "frames 20"); return run; }

	[Fact]
	public void ChosenAvatarDinoAndTrackLoadTheTrackScene()
	{
		var run = AvatarScreen();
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
		run.Do("click Img_Vic_Small", "frames 20");
		Assert.True(run.Shows("Img_Vic_Big_Locked"));
		Assert.False(run.Shows("Button_Next"));
		run.Do("click Button_Back", "frames 20");
		Assert.True(run.Shows("Button_Play"));
		Assert.Equal(DINOS.BABY_TREX, PlayerProfile.profile.playerDino);
	}

	[Fact]
	public void LockedTrackIsRefusedAndBackReturnsToDinos()
	{
		var run = AvatarScreen();
		run.Do("click Button_Next", "frames 20", "click Img_Track02_Locked", "frames 20");
		Assert.True(run.Shows("Img_Track01_Select"));
		Assert.True(run.Shows("Img_Track02_Locked"));
		run.Do("click Button_Back", "frames 20");
		Assert.True(run.Shows("Button_Next"));
	}
}
