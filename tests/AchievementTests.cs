/*
 * Checks the achievement trackers in AchievementManager.am through the shared
 * PlayerProfile.profile, which each test sets up with Player.Prepare and then
 * ReadApplicationProfile. One test wins the crystals milestone from a race result and reads its
 * totals back from the saved profile. The other saves, changes the in-memory lists so some saved
 * entries no longer match, and expects ReadProfile to skip those entries and still restore the
 * rest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	[Fact]
	public void RaceResultPassingMilestoneAwardsTrackerAndProfileReadsBack()
	{
		Player.Prepare(null);
		PlayerProfile profile = PlayerProfile.profile;
		profile.ReadApplicationProfile();
		// ATs must be indexed by enum value, because the casts below pick a tracker by (int)type.
		for (var t = ACHIEVEMENT_TYPES.CRYSTALS_PICKED_UP; t < ACHIEVEMENT_TYPES.COUNT; t++)
			Assert.Equal(t, AchievementManager.am.ATs[(int)t].myType);

		profile.playerStatus.crystalPicked = 1000;
		profile.updatePlayerProfileInfo();
		AchievementManager.am.OnRaceCompleted();
		AchievementTracker won = Assert.Single(profile.playerStatus.achievements);
		Assert.Equal(ACHIEVEMENT_TYPES.CRYSTALS_PICKED_UP, won.myType);
		Assert.False(string.IsNullOrEmpty(won.GetName()));

		profile.WriteProfile();
		var tracker = (Achievement_CRYSTALS_PICKED)won;
		// Both totals are zeroed after the write, so the 1000s asserted below can only come from
		// ReadProfile.
		tracker.lastTotalCrystals = 0;
		profile.totalGameCrystals = 0;
		Assert.True(profile.ReadProfile());
		Assert.Equal(1000, tracker.lastTotalCrystals);
		Assert.Equal(1000, profile.totalGameCrystals);
	}

	[Fact]
	public void ProfileReadSkipsSavedEntriesWithNoPlaceAndKeepsTheBestStreak()
	{
		Player.Prepare(null);
		PlayerProfile profile = PlayerProfile.profile;
		new DinoLibrary().Initialize();
		profile.InitializePlayerProfileDinos();
		profile.ReadApplicationProfile();
		GameProgress game = profile.games[0];
		var tracker = (Achievement_CRYSTALS_PICKED)AchievementManager.am.ATs[(int)ACHIEVEMENT_TYPES.CRYSTALS_PICKED_UP];
		tracker.lastTotalCrystals = 1000;
		profile.finishedFirstInRowMaxCount = 4;
		game.tracks[2].playedCount = 2;
		profile.WriteProfile();

		profile.finishedFirstInRowMaxCount = 0;
		game.tracks[2].playedCount = 0;
		tracker.lastTotalCrystals = 0;
		profile.dinos.Clear();				// more saved dinos than the list holds
		game.tracks.RemoveAt(0);			// a saved track that is not in the list
		game.tracks[1].races.Clear();		// a saved race that is not in the track
		Assert.True(profile.ReadProfile());
		Assert.Equal(4, profile.finishedFirstInRowMaxCount);
		// After RemoveAt(0), the track saved at index 2 sits at index 1, so its count is matched
		// by track rather than by position.
		Assert.Equal(2, game.tracks[1].playedCount);
		Assert.Equal(1000, tracker.lastTotalCrystals);

		tracker.lastTotalCrystals = 0;
		profile.games.Clear();				// a saved game mode that is not loaded
		Assert.True(profile.ReadProfile());
		Assert.Equal(1000, tracker.lastTotalCrystals);

		string cut = "2$1$x";				// fewer fields than two tracks need
		Assert.True(new GameProgress().ReadFromProfile(ref cut));
	}
}
