// The start: plays the host's part for the game's scripts. It builds each scene's objects
// (Scenes.cs), loads the first scene, then reads commands, one a line, and prints what happens.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Player
{
	public TextWriter output;

	public Player(TextWriter output, string src)
	{
		this.output = output;
		Prepare(src);
		Engine.Output = line => this.output.WriteLine(line);
		Scenes.Register();
		Engine.LoadFirst(Scenes.First);
	}

	/// A new start: an empty engine, the game's data folders, and the game's statics as a fresh
	/// process has them (Unity runs the game once a process; tests start it many times).
	public static void Prepare(string src)
	{
		Engine.Reset();
		string root = Root();
		Resources.path = Path.Combine(root, "src", "Resources");
		Application.dataPath = Path.Combine(root, "src", "WebPlayer");
		Application.srcValue = src ?? "";
		var types = typeof(PlayerProfile).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		foreach (Type t in types) if (t.TypeInitializer != null) Rerun(t.TypeInitializer);
	}

	// Reflection will not run a type initializer twice; a call through its address does.
	static unsafe void Rerun(ConstructorInfo cctor)
	{
		((delegate*<void>)cctor.MethodHandle.GetFunctionPointer())();
	}

	static string Root()
	{
		for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
			if (Directory.Exists(Path.Combine(d, "src", "Resources"))) return d;
		return Directory.GetCurrentDirectory();
	}

	/// Runs one command; false on quit.
	public bool Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		KeyCode k;
		switch (w[0])
		{
			case "frames":
				int n = w.Length > 1 ? int.Parse(w[1]) : 1;
				for (int i = 0; i < n; i++) Engine.Frame();
				break;
			case "screen":
				foreach (Drawn d in GUI.screen) output.WriteLine(d);
				break;
			case "click":
				float x, y;
				if (w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y)) GUI.Click(x, y);
				else
				{
					string name = string.Join(" ", w.Skip(1));
					Drawn c = GUI.screen.LastOrDefault(d => d.kind == "button" && (d.text == name || d.style == name))
						?? GUI.screen.LastOrDefault(d => d.text == name || d.style == name);
					if (c == null) { output.WriteLine("click: nothing named " + name); break; }
					GUI.Click(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
				}
				Engine.Frame();
				Engine.Frame();
				break;
			case "key":
				if (!Key(w, out k)) break;
				Input.Press(k);
				Engine.Frame();
				Input.Release(k);
				Engine.Frame();
				break;
			case "hold": if (Key(w, out k)) Input.Press(k); break;
			case "release": if (Key(w, out k)) Input.Release(k); break;
			case "send":
				if (!Engine.SendMessage(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null))
					output.WriteLine("send: no receiver " + w[1] + "." + w[2]);
				break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + w[0]); break;
		}
		return true;
	}

	bool Key(string[] w, out KeyCode k)
	{
		k = KeyCode.None;
		if (w.Length > 1 && Enum.TryParse(w[1], true, out k) && Enum.IsDefined(typeof(KeyCode), k)) return true;
		output.WriteLine(w[0] + ": unknown key " + string.Join(" ", w.Skip(1)));
		return false;
	}

	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--src");
		var player = new Player(Console.Out, at >= 0 && at + 1 < args.Length ? args[at + 1] : null);
		string line;
		while ((line = Console.ReadLine()) != null && player.Do(line)) { }
	}
}
