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
		tracker.lastTotalCrystals = 0;
		profile.totalGameCrystals = 0;
		Assert.True(profile.ReadProfile());
		Assert.Equal(1000, tracker.lastTotalCrystals);
		Assert.Equal(1000, profile.totalGameCrystals);
	}
}
