// Stand-in for the game server, not the real one. A small console program for trying the game
// (src/DinopenInterfacer.cs) against something local: it answers the three POSTs the game sends,
//   /getWorldProgress   <xml><PlayerID>n</PlayerID><WorldID>w</WorldID></xml>
//   /getAssets          the same body
//   /setWorldProgress   the race report SendDataToServer builds
// each with a raw XML body (Content-Type text/xml), on http://127.0.0.1:PORT/ only.
//
// Usage: dotnet run --project stubs/GameServer [PORT [DATA_FOLDER]]
//   PORT         else $GAME_SERVER_PORT, else 8765
//   DATA_FOLDER  else $GAME_SERVER_DATA, else <temp>/dino-game-server; progress is kept there in
//                progress.json. The dino catalogue is assets.xml beside the program.
// One line per request goes to stdout; a body that is not XML gets HTTP 400.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace GameServer
{
	public static class Program
	{
		const int MaxBody = 64 * 1024;

		public static int Main(string[] args)
		{
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = 8765;
			if (!string.IsNullOrEmpty(portText) && (!int.TryParse(portText, out port) || port < 1 || port > 65535))
			{
				Console.Error.WriteLine("bad port: " + portText);
				return 2;
			}
			string dataDir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			if (string.IsNullOrEmpty(dataDir)) dataDir = Path.Combine(Path.GetTempPath(), "dino-game-server");
			string dataFile = Path.Combine(dataDir, "progress.json");
			string assetsFile = Path.Combine(AppContext.BaseDirectory, "assets.xml");

			Store store;
			try
			{
				Directory.CreateDirectory(dataDir);
				store = new Store(dataFile);
				Protocol.LoadCatalogue(assetsFile);
			}
			catch (Exception e)
			{
				// A progress file that does not read is left as it is rather than overwritten.
				Console.Error.WriteLine("cannot start: " + e.Message);
				return 1;
			}

			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try { listener.Start(); }
			catch (Exception e)
			{
				Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
				return 1;
			}

			var stopping = new ManualResetEventSlim();
			Action stop = () => { if (!stopping.IsSet) { stopping.Set(); try { listener.Stop(); } catch { } } };
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop();

			Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/ (data " + dataFile + ", " + store.Count + " stored players)");
			while (!stopping.IsSet)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { break; }
				// One request at a time: the store needs no locking.
				Handle(ctx, store, assetsFile);
			}
			Console.WriteLine("game server stand-in stopped");
			return 0;
		}

		/// Serves on 127.0.0.1:port from a background thread (for tests in the same process);
		/// Stop() on the listener returned ends it. Throws if it cannot start.
		public static HttpListener Start(int port, string dataDir)
		{
			Directory.CreateDirectory(dataDir);
			var store = new Store(Path.Combine(dataDir, "progress.json"));
			string assetsFile = Path.Combine(AppContext.BaseDirectory, "assets.xml");
			Protocol.LoadCatalogue(assetsFile);
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext ctx;
					try { ctx = listener.GetContext(); }
					catch (Exception) { break; }
					Handle(ctx, store, assetsFile);
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		static void Handle(HttpListenerContext ctx, Store store, string assetsFile)
		{
			HttpListenerRequest req = ctx.Request;
			string path = req.Url.AbsolutePath;
			int status = 200;
			string answer, note;
			try
			{
				if (path != "/getWorldProgress" && path != "/getAssets" && path != "/setWorldProgress")
				{
					status = 404; answer = "not found"; note = "";
				}
				else if (req.HttpMethod != "POST")
				{
					status = 405; answer = "POST only"; note = "";
					ctx.Response.AddHeader("Allow", "POST");
				}
				else
				{
					answer = Answer(path, ReadBody(req), store, assetsFile, out note);
				}
			}
			catch (BadRequest e) { status = e.Status; answer = e.Message; note = e.Message; }
			catch (Exception e) { status = 500; answer = "server error"; note = e.GetType().Name + ": " + e.Message; }

			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = status == 200 ? "text/xml; charset=utf-8" : "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception e) { note += " (reply failed: " + e.Message + ")"; }
			Console.WriteLine(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") + " " + req.HttpMethod + " " + path + " " + status + (note == "" ? "" : " " + note));
		}

		static string ReadBody(HttpListenerRequest req)
		{
			if (req.ContentLength64 > MaxBody) throw new BadRequest("body too large", 413);
			var buf = new MemoryStream();
			var chunk = new byte[8192];
			int n;
			while ((n = req.InputStream.Read(chunk, 0, chunk.Length)) > 0)
			{
				buf.Write(chunk, 0, n);
				if (buf.Length > MaxBody) throw new BadRequest("body too large", 413);
			}
			return Encoding.UTF8.GetString(buf.ToArray());
		}

		/// Computes the answer for one call from the body and what is stored; note is for the log.
		static string Answer(string path, string body, Store store, string assetsFile, out string note)
		{
			var root = Protocol.ParseBody(body);
			int player, world;
			if (path == "/setWorldProgress")
			{
				RaceReport race = Protocol.ReadRace(root);
				PlayerRecord p = store.Record(race);
				int points = p.TreasurePoints(), rank = store.LeaderBoardIndex(p);
				note = "player=" + race.PlayerId + " world=" + race.WorldId + " level=" + race.LevelId + " asset=" + race.AssetId
					+ " time=" + race.Time + " score=" + race.Score + " stars=" + race.Stars + " position=" + race.Position
					+ " -> TreasurePoints=" + points + " LeaderBoardIndex=" + rank;
				return Protocol.SetProgressAnswer(true, points, rank);
			}

			Protocol.ReadIds(root, out player, out world);
			PlayerRecord stored = store.Find(player, world);
			note = "player=" + player + " world=" + world + (stored == null ? " (nothing stored)" : "");
			if (path == "/getWorldProgress")
			{
				int leftOut;
				string answer = Protocol.WorldProgressAnswer(stored, out leftOut);
				if (stored != null) note += " levels=" + Math.Min(stored.Levels.Count, Protocol.MaxLevels) + " races=" + stored.TotalRaceCount;
				if (leftOut > 0) note += " (" + leftOut + " more levels not sent: the game reads three)";
				return answer;
			}

			XElement catalogue = Protocol.LoadCatalogue(assetsFile);
			XElement w = Protocol.World(catalogue, world);
			note += " assets=" + w.Elements("Asset").Count();
			return Protocol.AssetsAnswer(w, stored);
		}
	}
}
