// The host's part of each scene: the objects, components and inspector values a Unity scene
// would hold, with blank placeholder art. All behaviour comes from the game's scripts.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public const string First = "Launch";

	public static void Register()
	{
		Engine.scenes[First] = Launch;
	}

	static void Launch()
	{
	}
}
