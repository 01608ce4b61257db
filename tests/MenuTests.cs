using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static Run Menu() { var run = new Run(); run.Do("frames 30"); return run; }

	[Fact]
	public void SettingsSlidersChangeBrightnessAndVolumeThenBackReturns()
	{
		var run = Menu();
		run.Do("click Button_Settings", "frames 20");
		Drawn[] sliders = GUI.screen.Where(d => d.kind == "slider").ToArray();
		Assert.Equal(2, sliders.Length);
		Rect b = sliders[0].rect, v = sliders[1].rect;
		run.Do($"click {b.x + b.width / 2} {b.y + 5}", $"click {v.x + v.width / 4} {v.y + 5}", "frames 2");
		Assert.Equal(0.5f, ApplicationManager.appMng.brightness, 2);
		Assert.Equal(0.25f, AudioListener.volume, 2);
		Assert.Equal(0.5f, GUI.screen.Last(d => d.kind == "texture").alpha, 2);
		run.Do("frames 20", "click Button_Back", "frames 20");
		Assert.True(run.Shows("Button_Play"));
		Assert.False(run.Shows("Options_Overlay"));
	}

	[Fact]
	public void AchievementsListsMilestonesAndTellsThePage()
	{
		var run = Menu();
		string printed = run.Do("click Button_Achievements", "frames 20");
		Assert.Contains("ExternalCall trackGameEvent(\"Custom\", \"Game Achievements Click\"", printed);
		string screen = run.Screen();
		Assert.Contains("\"Gem Lover\"", screen);
		Assert.Contains("\"/1000\"", screen);
		run.Do("click Button_Back", "frames 20");
		Assert.True(run.Shows("Button_Play"));
	}

	[Fact]
	public void KeyboardFocusPressesPlayAndEarlyClicksAreIgnored()
	{
		var run = new Run();
		run.Do("frames 5", "click Button_Settings", "frames 2");
		Assert.False(run.Shows("Options_Overlay"));
		run.Do("frames 30", "key Tab", "frames 2", "key Return", "frames 5");
		Assert.True(run.Shows("Button_Next"));
	}

	[Fact]
	public void FullScreenButtonToggles()
	{
		var run = Menu();
		run.Do("click Button_FullScr_Max", "frames 2");
		Assert.True(Screen.fullScreen);
		Assert.True(run.Shows("Button_FullScr_Min"));
		run.Do("frames 20", "click Button_FullScr_Min", "frames 2");
		Assert.False(Screen.fullScreen);
		// Each key is one press: five Tabs reach the button, and Return toggles once.
		run.Do("frames 20", "key Tab", "key Tab", "key Tab", "key Tab", "key Tab", "key Return");
		Assert.True(Screen.fullScreen);
	}
}
