using System.IO;
using System.Linq;
using UnityEngine;

/// Starts the game through the player as the README does, and reads what it prints.
public class Run
{
	public StringWriter output = new StringWriter();
	public Player player;
	/// Everything printed since the start.
	public string log = "";

	public Run(string src = null) { player = new Player(output, src); }

	/// Runs the commands and returns what they printed.
	public string Do(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string c in commands) player.Do(c);
		log += output.ToString();
		return output.ToString();
	}

	public string Screen() { return Do("screen"); }
	public bool Shows(string text) { return GUI.screen.Any(d => d.text == text || d.style == text); }
}

/// Plays a race as a person would: from the main menu to a track, past the intro and help
/// screens, then holding Up and steering with Left and Right toward the track ahead.
public static class Race
{
	public static Run Start(int track = 1, string src = null)
	{
		var run = new Run(src);
		run.Do("frames 30");
		return Begin(run, track);
	}

	/// From the main menu into a running race.
	public static Run Begin(Run run, int track = 1)
	{
		run.Do("click Button_Play", "frames 20", "click Button_Next", "frames 20");
		if (track > 1) run.Do($"click Img_Track0{track}_Select", "frames 20");
		run.Do("click Button_Done", "frames 60", "key Space", "frames 150", "key Space", "frames 150", "key Space", "frames 400");
		return run;
	}

	public static DinoController Avatar()
	{
		return Object.FindObjectsOfType(typeof(DinoController)).Cast<DinoController>().FirstOrDefault(d => d.enabled);
	}

	/// Drives until the game leaves GAME_IN_PROGRESS or the frames run out; calls watch every 5 frames.
	public static void Drive(Run run, int frames, System.Action watch = null)
	{
		string held = null;
		run.Do("hold UpArrow");
		for (int f = 0; f < frames && PlayerProfile.profile.profileState == PlayerProfileState.GAME_IN_PROGRESS; f += 5)
		{
			DinoController d = Avatar();
			if (d != null)
			{
				// Aim a little ahead along the circle the track's nodes lie on.
				Vector3 c = Scenes.TrackCentre, p = d.transform.position - c;
				float a = (float)System.Math.Atan2(p.x, p.z) + 0.2f;
				Vector3 target = c + new Vector3((float)System.Math.Sin(a), 0, (float)System.Math.Cos(a)) * Scenes.TrackRadius;
				Vector3 to = target - d.transform.position;
				float side = Vector3.Cross(d.transform.forward, to).y;
				string want = side > 2f ? "RightArrow" : side < -2f ? "LeftArrow" : null;
				if (want != held)
				{
					if (held != null) run.Do("release " + held);
					if (want != null) run.Do("hold " + want);
					held = want;
				}
			}
			run.Do("frames 5");
			if (watch != null) watch();
		}
		run.Do("release UpArrow");
		if (held != null) run.Do("release " + held);
	}
}
