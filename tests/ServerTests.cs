/*
 * Runs the game's login and world-progress calls against an HTTP server from
 * GameServer.Program.Start on a free loopback port. xUnit creates a new instance for each test, so
 * each test gets its own port and two temp directories: data for the server's store and page for
 * the game's files. Game copies the game's data files into page, points settings.xml at the port,
 * and switches Application.dataPath to page. Tests send page messages through run.Do, then read
 * DinopenInterfacer's flags and, by reflection, its private fields. Dispose closes any server and
 * deletes both directories.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The page's LoginCallBack and SetWorldProgress against the game server stand-in (stubs/GameServer).
public class ServerTests : IDisposable
{
	/// <summary>
	/// The login uses PlayerID 7, which later matches the store lookup.
	/// </summary>
	const string Login = "send ApplicationManager LoginCallBack <xml><PlayerID>7</PlayerID><CountryID>ind</CountryID><LanguageID>eng</LanguageID></xml>";
	int port = FreePort();
	string data = Directory.CreateTempSubdirectory("dino-server").FullName;
	string page = Directory.CreateTempSubdirectory("dino-page").FullName;
	HttpListener server;

	static int FreePort()
	{
		// Binding port 0 lets the OS choose a free port. The port is read and the listener stopped
		// so the server can take the port.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	/// The game at the main menu, its settings.xml pointing at this test's port.
	Run Game()
	{
		var run = new Run();
		// Only top-level files are copied.
		foreach (string f in Directory.GetFiles(Application.dataPath)) File.Copy(f, Path.Combine(page, Path.GetFileName(f)));
		string settings = Path.Combine(page, "settings.xml");
		// Replaces the port in the server address with this test's port.
		File.WriteAllText(settings, File.ReadAllText(settings).Replace(":8765/", ":" + port + "/"));
		Application.dataPath = page;
		run.Do("frames 30");
		return run;
	}

	static DinopenInterfacer Dinopen { get { return ApplicationManager.appMng.dinoPenInterface; } }

	public void Dispose()
	{
		// server stays null in the test that starts no server.
		if (server != null) server.Close();
		Directory.Delete(data, true);
		Directory.Delete(page, true);
	}

	[Fact]
	public void LoginCallBackFetchesWorldProgressAndAssets()
	{
		server = GameServer.Program.Start(port, data);
		var run = Game();
		run.Do(Login, "frames 2");
		Assert.True(PlayerProfile.profile.isRegistered);
		Assert.True(Dinopen.levelDataUpdated && Dinopen.assetsUpdated);
		Assert.False(Dinopen.bGetWorldDataErr || Dinopen.bGetAssetDataErr);
		// The dinos must arrive in this order, and the fourth is locked.
		Assert.Equal(new[] { "BABY_TREX", "STEGOSAURUS", "GALLIMIMUS", "VELECIRAPTOR" }, Array.ConvertAll(Dinopen.DinoData, d => d.name));
		Assert.False(Dinopen.DinoData[3].isUnlocked);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SetWorldProgressIsStoredAndReadBackByALaterLogin()
	{
		server = GameServer.Program.Start(port, data);
		var run = Game();
		run.Do(Login, "frames 2");
		Race.Begin(run);
		Race.Drive(run, 6000);
		PlayerProfile p = PlayerProfile.profile;
		Assert.Equal(PlayerProfileState.GAME_ENDED, p.profileState);
		int track = (int)p.currTrack.track;
		PlayerStatus s = p.playerStatus;
		run.Do("send ApplicationManager SetWorldProgress", "frames 2");
		Assert.False(Dinopen.bSetWorldDataErr);
		// The record is read straight from the server's progress.json, indexed by the track's enum
		// value.
		GameServer.LevelRecord stored = new GameServer.Store(Path.Combine(data, "progress.json")).Find(7, 4).Levels[track];
		// The (int) cast truncates the duration, so 83.9 seconds is stored as 83.
		Assert.Equal(((int)s.gameDuration, s.total_points, s.crystalPicked), (stored.BestTime, stored.Score, stored.BestStars));

		run.Do(Login, "frames 2");
		// Reads the private levels array, which the second login fills, and takes its first entry.
		var level = ((LevelData[])typeof(DinopenInterfacer).GetField("levels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dinopen))[0];
		Assert.Equal((track, (int)s.gameDuration, s.total_points, s.crystalPicked), (level.LevelID, level.BestTime, level.Score, level.MaxStars));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ServerDownSetsErrorFlagsAndTheGameGoesOn()
	{
		// No server is started, so every request fails.
		var run = Game();
		run.Do(Login, "frames 2");
		PlayerProfile.profile.currTrack = PlayerProfile.profile.currGame.tracks[0];
		run.Do("send ApplicationManager SetWorldProgress", "frames 2");
		Assert.True(Dinopen.bGetWorldDataErr && Dinopen.bGetAssetDataErr && Dinopen.bSetWorldDataErr);
		Assert.False(Dinopen.serverDataResponse || Dinopen.assetsUpdated);
		// The menus must still work after the failures.
		run.Do("frames 30", "click Button_Play", "frames 20");
		Assert.True(run.Shows("Button_Next"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NoCurrentTrackAtStartResetsOnceAndEmptyBestTimeKeepsTheRest()
	{
		var run = new Run();
		PlayerProfile.profile.currTrack = null;
		run.Do("frames 2");
		// The value set after the first frames must survive two more frames, so the reset for a
		// missing track happens only once.
		PlayerProfile.profile.totalGameCrystals = 40;
		run.Do("frames 2");
		Assert.Equal(40, PlayerProfile.profile.totalGameCrystals);

		// BestTime is empty, while Score and BestStarsCollected still have values.
		typeof(DinopenInterfacer).GetField("worldXmlData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Dinopen,
			"<xml><Level id='1'><BestTime></BestTime><Score>700</Score><BestStarsCollected>9</BestStarsCollected></Level></xml>");
		// The private updateWorldProgress is invoked directly on the injected XML.
		typeof(DinopenInterfacer).GetMethod("updateWorldProgress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Dinopen, null);
		var level = ((LevelData[])typeof(DinopenInterfacer).GetField("levels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dinopen))[0];
		Assert.Equal((1, 700, 9), (level.LevelID, level.Score, level.MaxStars));
		Assert.True(Dinopen.levelDataUpdated);
	}
}
