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
		int racers = Controller.allControllers.Count;
		Assert.True(racers >= 4);
		string printed = "";
		Race.Drive(run, 6000, () =>
		{
			if (PlayerProfile.profile.profileState != PlayerProfileState.GAME_IN_PROGRESS) return;
			int[] pos = Controller.allControllers.Select(c => c.GetRacePosition()).OrderBy(p => p).ToArray();
			Assert.Equal(Enumerable.Range(0, racers), pos);
			printed += run.output.ToString();
		});
		Assert.Equal(PlayerProfileState.GAME_ENDED, PlayerProfile.profile.profileState);
		PlayerStatus status = PlayerProfile.profile.playerStatus;
		Assert.InRange(status.finishedAt, 1, racers);
		Assert.InRange(status.gameDuration, 1f, 1000f);
		Assert.Equal(PlayerProfile.profile.playerDino, status.dinoTyp);
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}
}
