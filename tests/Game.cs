using System.IO;
using System.Linq;
using UnityEngine;

/// Starts the game through the player as the README does, and reads what it prints.
public class Run
{
	public StringWriter output = new StringWriter();
	public Player player;

	public Run(string src = null) { player = new Player(output, src); }

	/// Runs the commands and returns what they printed.
	public string Do(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string c in commands) player.Do(c);
		return output.ToString();
	}

	public string Screen() { return Do("screen"); }
	public bool Shows(string text) { return GUI.screen.Any(d => d.text == text || d.style == text); }
}
