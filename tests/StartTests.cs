/*
 * Checks startup: one frame shows the logo, and ten more load MainMenu_02 with its three buttons
 * and no engine errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LaunchScreenLeadsToMainMenu()
	{
		var run = new Run();
		run.Do("frames 1");
		Assert.Contains("Display Logo", run.Screen());
		run.Do("frames 10");
		Assert.Equal("MainMenu_02", Engine.loadedLevel);
		foreach (string button in new[] { "Button_Play", "Button_Settings", "Button_Achievements" })
			Assert.True(run.Shows(button), button);
		Assert.Empty(Engine.errors);
	}
}
