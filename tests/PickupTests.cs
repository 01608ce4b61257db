using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests
{
	[Fact]
	public void CrystalsPlacedOnTheTrackAreCountedAtTheFinish()
	{
		Run run = Race.Start();
		int lap1 = Object.FindObjectsOfType(typeof(CrystalScr)).Length;
		Assert.True(lap1 > 0);
		int lap = 1, shownOnNewLap = 0;
		Race.Drive(run, 6000, () =>
		{
			DinoController d = Race.Avatar();
			if (d != null && d.lapNumber != lap && d.lapNumber <= 3) { lap = d.lapNumber; shownOnNewLap = Object.FindObjectsOfType(typeof(CrystalScr)).Length; }
		});
		Assert.Equal(PlayerProfileState.GAME_ENDED, PlayerProfile.profile.profileState);
		Assert.True(shownOnNewLap > 0);
		Assert.InRange(PlayerProfile.profile.playerStatus.crystalPicked, 1, 100);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}
}
