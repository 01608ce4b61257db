/*
 * Tests the main menu and the controls it is built from. These include the settings sliders, the
 * achievements list, keyboard focus and the full-screen toggle. They also cover ControlBase's
 * scale pulse and XML round trip, the sign-in prompt on a guest's first launch, and option screens
 * opened with no main menu. Menu starts a run and waits 30 frames before input.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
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
		// Clicking at half the first slider's width sets brightness to 0.5, and at a quarter of
		// the second's sets volume to 0.25. The last texture drawn takes the brightness as its
		// alpha.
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
		// A click five frames after launch is expected to do nothing; after 30 more frames, Tab
		// focuses Play and Return presses it.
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

	[Fact]
	public void FocusedButtonsPressOnceForReturnThoughOnGuiRunsTwiceAFrame()
	{
		var run = Menu();
		// Both buttons start focused, and one Return must count one press each, even though Unity
		// calls OnGUI for more than one event per frame.
		var buttons = new GameObject("buttons").AddComponent<FocusedButtons>();
		run.Do("key Return", "frames 2");
		Assert.Equal(1, buttons.styled);
		Assert.Equal(1, buttons.texted);
	}

	[Fact]
	public void LoopingPulseKeepsItsRestSizeAfterAFrameSpike()
	{
		var run = Menu();
		// The curve manager supplies the scaleX curve that a ControlBase with scaleAnim reads;
		// here it is a straight line from 0 to 4 over one second.
		var curves = new GameObject("curves").AddComponent<CurvesManagerScr>();
		curves.scaleX.curve = AnimationCurve.Linear(0, 0, 1, 4);
		var c = new ControlBase { scaleAnim = true };
		run.Do("frames 1");
		c.Update();
		// Three times over, ten single frames are followed by a 10-frame jump between updates. The
		// width checked afterwards must still equal the expected rest size.
		for (int spike = 0; spike < 3; spike++)
		{
			for (int f = 0; f < 10; f++) { run.Do("frames 1"); c.Update(); }
			run.Do("frames 10");
			c.Update();
		}
		run.Do("frames 1");
		c.Update();
		Assert.Equal(10.08f, c.rectRatio.width, 3);
	}

	[Fact]
	public void LayoutSavedAndLoadedWithCommaDecimalsKeepsItsValues()
	{
		// Switches to a culture with a comma decimal separator to show that the XML keeps values
		// such as 12.5 and 7.25 exact. The finally block restores the culture so other tests keep
		// theirs.
		CultureInfo was = CultureInfo.CurrentCulture;
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			var c = new ControlBase { rectRatio = new Rect(12.5f, 40f, 7.25f, 3f), translateXStart = 1.5f };
			var text = new StringWriter();
			var writer = new XmlTextWriter(text);
			writer.WriteStartElement("C");
			c.WriteToXML(ref writer);
			writer.WriteEndElement();
			writer.Close();
			var reader = new XmlTextReader(new StringReader(text.ToString()));
			// Read moves the reader onto the C element before ReadFromXML reads its contents.
			reader.Read();
			var back = new ControlBase();
			back.ReadFromXML(ref reader);
			Assert.Equal(c.rectRatio, back.rectRatio);
			Assert.Equal(1.5f, back.translateXStart);
		}
		finally { CultureInfo.CurrentCulture = was; }
	}

	[Fact]
	public void UnregisteredFirstLaunchShowsTheSignInPromptAndLocksTheMenu()
	{
		var run = Menu();
		// A fresh run is a guest's first launch; the prompt must stay open and keep avatar
		// selection locked.
		Assert.True(PlayerProfile.profile.justLaunched);
		Assert.False(PlayerProfile.profile.isRegistered);
		var prompt = new RegistrationOnLaunchState();
		prompt.Start();
		Assert.False(prompt.isWorkDone());
		Assert.False(MainMenuGUI_02.mainMenu.canSelectAvatar);
	}

	/// Opens a screen on its own, with no main menu (the fallback its Start allows), and presses
	/// its Back button, the first button it draws.
	internal static GUI_RESULT? BackWithoutMenu<T>() where T : childGUIBase
	{
		// Prepares the profile and picks the next level, then adds the screen to a new object and
		// records the GUI_RESULT passed to its jobDoneDel. Twenty frames let it draw before the
		// centre of its first button is clicked.
		Player.Prepare(null);
		PlayerProfile.profile.ReadApplicationProfile();
		PlayerProfile.profile.GetNextLevel();
		GUI_RESULT? result = null;
		new GameObject("screen").AddComponent<T>().jobDoneDel = (o, r) => result = r;
		for (int f = 0; f < 20; f++) Engine.Frame();
		Rect b = GUI.screen.First(d => d.kind == "button").rect;
		GUI.Click(b.x + b.width / 2, b.y + b.height / 2);
		Engine.Frame();
		Engine.Frame();
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
		return result;
	}

	[Fact]
	public void OptionsAndAchievementsGoBackWithoutTheMainMenu()
	{
		Assert.Equal(GUI_RESULT.BACK, BackWithoutMenu<Options>());
		Assert.Equal(GUI_RESULT.BACK, BackWithoutMenu<AchievementsGUI>());
	}
}

/// Two focused buttons drawn by one script, to count the presses keyboard Return gives them.
public class FocusedButtons : MonoBehaviour
{
	/// <summary>
	/// Press counts for each button, read by the test after Return.
	/// </summary>
	public int styled, texted;
	ControlBase a = new ControlBase { isFocused = true, rectRatio = new Rect(10, 10, 5, 5) };
	ControlBase b = new ControlBase { isFocused = true, rectRatio = new Rect(30, 10, 5, 5) };

	void OnGUI()
	{
		if (a.DisplayButtonStyle()) styled++;
		if (b.DisplayButtonStyleText()) texted++;
	}
}
