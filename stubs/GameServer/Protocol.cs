// Stand-in for the game server, not the real one: reads the XML bodies DinopenInterfacer posts
// and builds the XML its parsers read (updateWorldProgress, updateAssetsData and the reply part
// of SendDataToServer), from the stored progress and assets.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace GameServer
{
	/// A request the server will not act on: answered with HTTP Status (400) and the message.
	public class BadRequest : Exception
	{
		public readonly int Status;
		public BadRequest(string message, int status = 400) : base(message) { Status = status; }
	}

	public static class Protocol
	{
		/// The game keeps three levels (DinopenInterfacer.levels) and four assets (DinoData), each
		/// with three abilities; more elements than that make its parser stop half-way.
		public const int MaxLevels = 3, MaxAssets = 4, MaxAbilities = 3;

		/// Parses a body as XML with no DTD or external entities; its root must be <xml>.
		public static XmlElement ParseBody(string body)
		{
			var doc = new XmlDocument { XmlResolver = null };
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			try
			{
				using (var reader = XmlReader.Create(new StringReader(body), settings)) doc.Load(reader);
			}
			catch (XmlException e) { throw new BadRequest("bad XML: " + e.Message); }
			if (doc.DocumentElement == null || doc.DocumentElement.Name != "xml")
				throw new BadRequest("the root element must be <xml>");
			return doc.DocumentElement;
		}

		static int Int(XmlNode parent, string name, bool required = true, int missing = 0)
		{
			XmlNode n = parent.SelectSingleNode(name);
			if (n == null || n.InnerText.Trim() == "")
			{
				if (required) throw new BadRequest("missing <" + name + ">");
				return missing;
			}
			int v;
			if (!int.TryParse(n.InnerText.Trim(), out v)) throw new BadRequest("<" + name + "> is not an integer: " + n.InnerText);
			return v;
		}

		/// PlayerID and WorldID, as GetWorldData and GetAssetData post them.
		public static void ReadIds(XmlElement root, out int player, out int world)
		{
			player = Int(root, "PlayerID");
			world = Int(root, "WorldID");
		}

		/// The body SendDataToServer builds: WorldID, PlayerID, AssetID, Level id='n' with BestTime,
		/// Score, BestStarsCollected, RacePosition and an empty Collectables, then FriendAssist "n,t,s".
		public static RaceReport ReadRace(XmlElement root)
		{
			var race = new RaceReport();
			ReadIds(root, out race.PlayerId, out race.WorldId);
			race.AssetId = Int(root, "AssetID", false);
			XmlNodeList levels = root.SelectNodes("Level");
			if (levels.Count != 1) throw new BadRequest("expected one <Level>, got " + levels.Count);
			XmlNode level = levels[0];
			XmlNode id = level.Attributes.GetNamedItem("id");
			if (id == null || !int.TryParse(id.Value.Trim(), out race.LevelId) || race.LevelId < 0)
				throw new BadRequest("<Level> needs a non-negative integer id attribute");
			race.Time = Int(level, "BestTime");
			race.Score = Int(level, "Score");
			race.Stars = Int(level, "BestStarsCollected");
			race.Position = Int(level, "RacePosition", false);

			XmlNode fa = root.SelectSingleNode("FriendAssist");
			if (fa != null && fa.InnerText.Trim() != "")
			{
				string[] parts = fa.InnerText.Split(',');
				var counts = new int[3];
				if (parts.Length != 3) throw new BadRequest("<FriendAssist> must be three counts n,t,s");
				for (int i = 0; i < 3; i++)
					if (!int.TryParse(parts[i].Trim(), out counts[i]) || counts[i] < 0)
						throw new BadRequest("<FriendAssist> must be three non-negative counts n,t,s");
				race.FriendAssist = counts;
			}
			return race;
		}

		/// The reply SendDataToServer reads. ProgressStatus goes through bool.Parse there, so it is
		/// "true"/"false" (a "1" would throw).
		public static string SetProgressAnswer(bool stored, int treasurePoints, int leaderBoardIndex)
		{
			return new XElement("xml",
				new XElement("ProgressStatus", stored ? "true" : "false"),
				new XElement("TreasurePoints", treasurePoints),
				new XElement("LeaderBoardIndex", leaderBoardIndex)).ToString(SaveOptions.DisableFormatting);
		}

		/// The reply updateWorldProgress reads: /xml/Level[@id] (BestTime, Score, BestStarsCollected)
		/// and /xml/Achievements. A player with nothing stored gets an empty <xml/>.
		public static string WorldProgressAnswer(PlayerRecord p, out int levelsLeftOut)
		{
			levelsLeftOut = 0;
			var xml = new XElement("xml");
			if (p == null) return xml.ToString(SaveOptions.DisableFormatting);

			// Lowest level ids first; the game has room for three.
			foreach (var kv in p.Levels.Take(MaxLevels))
				xml.Add(new XElement("Level", new XAttribute("id", kv.Key),
					new XElement("BestTime", kv.Value.BestTime),
					new XElement("Score", kv.Value.Score),
					new XElement("BestStarsCollected", kv.Value.BestStars)));
			levelsLeftOut = Math.Max(0, p.Levels.Count - MaxLevels);

			// The game reads every Rank's values in turn, so there is exactly one: first place.
			xml.Add(new XElement("Achievements",
				new XElement("FriendAssist", string.Join(",", p.FriendAssist)),
				new XElement("TotalGems", p.TotalGems),
				new XElement("NewRecord", p.NewRecord),
				new XElement("TotalRaceCount", p.TotalRaceCount),
				new XElement("RacePosition",
					new XElement("Rank", new XAttribute("id", 1),
						new XElement("TotalCount", p.Wins),
						new XElement("InaRow", p.WinsInARow),
						new XElement("MaxInaRow", p.MaxWinsInARow)))));
			return xml.ToString(SaveOptions.DisableFormatting);
		}

		/// The reply updateAssetsData reads: /xml/Assets/Asset[@id] with AssetName, Price,
		/// Abilities/Ability[@type], an optional Accessory[@id] with one Ability, and UnlockStatus
		/// (read with bool.Parse, so "true"/"false").
		public static string AssetsAnswer(XElement world, PlayerRecord p)
		{
			int points = p == null ? 0 : p.TreasurePoints();
			var assets = new XElement("Assets");
			foreach (XElement a in world.Elements("Asset"))
			{
				int id = (int)a.Attribute("id");
				int unlockPoints = (int?)a.Attribute("unlockPoints") ?? 0;
				bool unlocked = unlockPoints <= 0 || points >= unlockPoints || (p != null && p.AssetsRaced.Contains(id));
				var asset = new XElement("Asset", new XAttribute("id", id),
					new XElement("AssetName", (string)a.Element("AssetName")),
					new XElement("Price", (string)a.Element("Price")),
					new XElement("Abilities", a.Elements("Ability").Select(Ability)));
				XElement acc = a.Element("Accessory");
				if (acc != null)
					asset.Add(new XElement("Accessory", new XAttribute("id", (int)acc.Attribute("id")), Ability(acc.Element("Ability"))));
				asset.Add(new XElement("UnlockStatus", unlocked ? "true" : "false"));
				assets.Add(asset);
			}
			return new XElement("xml", assets).ToString(SaveOptions.DisableFormatting);
		}

		static XElement Ability(XElement a)
		{
			return new XElement("Ability", new XAttribute("type", (string)a.Attribute("type")), (int)a);
		}

		/// Loads assets.xml and checks it fits what the game can read; throws with the reason.
		public static XElement LoadCatalogue(string path)
		{
			XDocument doc;
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (var reader = XmlReader.Create(path, settings)) doc = XDocument.Load(reader);
			XElement root = doc.Root;
			if (root == null || root.Name != "Catalogue") throw new InvalidDataException(path + ": the root must be <Catalogue>");
			var worlds = new HashSet<int>();
			foreach (XElement w in root.Elements("World"))
			{
				int wid = (int)w.Attribute("id");
				if (!worlds.Add(wid)) throw new InvalidDataException(path + ": world " + wid + " twice");
				var assets = w.Elements("Asset").ToList();
				if (assets.Count > MaxAssets) throw new InvalidDataException(path + ": world " + wid + " has more than " + MaxAssets + " assets");
				var ids = new HashSet<int>();
				foreach (XElement a in assets)
				{
					string where = path + ": world " + wid + " asset " + (string)a.Attribute("id");
					int id = (int)a.Attribute("id");
					if (id < 1 || !ids.Add(id)) throw new InvalidDataException(where + ": ids are 1-based and unique");
					_ = (int?)a.Attribute("unlockPoints");   // the int casts throw on a value that is not an integer
					if (string.IsNullOrWhiteSpace((string)a.Element("AssetName")) || string.IsNullOrWhiteSpace((string)a.Element("Price")))
						throw new InvalidDataException(where + ": AssetName and Price are required");
					var abilities = a.Elements("Ability").ToList();
					if (abilities.Count > MaxAbilities) throw new InvalidDataException(where + ": more than " + MaxAbilities + " abilities");
					XElement acc = a.Element("Accessory");
					if (acc != null)
					{
						if (acc.Attribute("id") == null || acc.Element("Ability") == null)
							throw new InvalidDataException(where + ": an Accessory needs an id and one Ability");
						_ = (int)acc.Attribute("id");
						abilities.Add(acc.Element("Ability"));
					}
					foreach (XElement ab in abilities)
					{
						string type = (string)ab.Attribute("type") ?? "";
						int n;
						if (!int.TryParse(type.Split('-')[0], out n)) throw new InvalidDataException(where + ": ability type must be \"N-name\": " + type);
						_ = (int)ab;
					}
				}
			}
			return root;
		}

		/// The catalogue's world, or an empty one for a world it does not list.
		public static XElement World(XElement catalogue, int worldId)
		{
			return catalogue.Elements("World").FirstOrDefault(w => (int)w.Attribute("id") == worldId) ?? new XElement("World");
		}
	}
}
