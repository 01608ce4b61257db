// Stand-in for the game server, not the real one: what it remembers of each player, kept in
// memory and written to a JSON file after every change so a restart keeps it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	/// One level's bests for one player.
	public class LevelRecord
	{
		public int BestTime;		// lowest finishing time in whole seconds; 0 = no finish yet
		public int Score;			// highest score
		public int BestStars;		// most stars (gems) collected in one race
		public int BestPosition;	// best finishing place, 1 = first; 0 = none yet
		public int Races;
	}

	/// Everything stored for one player in one world.
	public class PlayerRecord
	{
		public int PlayerId;
		public int WorldId;
		public SortedDictionary<int, LevelRecord> Levels = new SortedDictionary<int, LevelRecord>();
		public int[] FriendAssist = new int[3];		// Nico, Twich, Spike: running totals the game sends
		public int TotalGems;						// gems over every reported race
		public int NewRecord;						// races that beat the level's earlier best time
		public int TotalRaceCount;
		public int Wins;							// races finished first
		public int WinsInARow;
		public int MaxWinsInARow;
		public SortedSet<int> AssetsRaced = new SortedSet<int>();

		/// TreasurePoints: the sum of the stored best level scores.
		public int TreasurePoints() { return Levels.Values.Sum(l => l.Score); }
	}

	/// One race as SendDataToServer posts it.
	public class RaceReport
	{
		public int PlayerId, WorldId, AssetId, LevelId, Time, Score, Stars, Position;
		public int[] FriendAssist;	// null when the body had none
	}

	public class Store
	{
		/// The game's "no finish" time (ApplicationManager.MAX_GAME_TIME, cast to int): never a best.
		public const int NoFinishTime = 1000000;

		readonly string file;
		readonly List<PlayerRecord> records;
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public Store(string file)
		{
			this.file = file;
			records = File.Exists(file)
				? JsonSerializer.Deserialize<List<PlayerRecord>>(File.ReadAllText(file), json) ?? new List<PlayerRecord>()
				: new List<PlayerRecord>();
		}

		public int Count { get { return records.Count; } }

		public PlayerRecord Find(int player, int world)
		{
			return records.FirstOrDefault(r => r.PlayerId == player && r.WorldId == world);
		}

		/// Folds one race into the player's record and saves the file.
		public PlayerRecord Record(RaceReport race)
		{
			PlayerRecord p = Find(race.PlayerId, race.WorldId);
			if (p == null)
			{
				p = new PlayerRecord { PlayerId = race.PlayerId, WorldId = race.WorldId };
				records.Add(p);
			}

			LevelRecord level;
			if (!p.Levels.TryGetValue(race.LevelId, out level))
			{
				level = new LevelRecord();
				p.Levels[race.LevelId] = level;
			}

			bool finished = race.Time > 0 && race.Time < NoFinishTime;
			if (finished)
			{
				// As the game counts it: beating your own record needs an earlier best to beat.
				if (level.BestTime > 0 && race.Time < level.BestTime) p.NewRecord++;
				if (level.BestTime == 0 || race.Time < level.BestTime) level.BestTime = race.Time;
			}
			level.Score = Math.Max(level.Score, race.Score);
			level.BestStars = Math.Max(level.BestStars, race.Stars);
			if (race.Position > 0 && (level.BestPosition == 0 || race.Position < level.BestPosition))
				level.BestPosition = race.Position;
			level.Races++;

			p.TotalRaceCount++;
			p.TotalGems += Math.Max(0, race.Stars);
			if (race.Position == 1)
			{
				p.Wins++;
				p.WinsInARow++;
				p.MaxWinsInARow = Math.Max(p.MaxWinsInARow, p.WinsInARow);
			}
			else p.WinsInARow = 0;

			// The game sends its profile's running totals; a fresh browser profile starts again
			// from 0, so the server keeps the highest total it has seen.
			if (race.FriendAssist != null)
				for (int i = 0; i < 3; i++) p.FriendAssist[i] = Math.Max(p.FriendAssist[i], race.FriendAssist[i]);

			if (race.AssetId > 0) p.AssetsRaced.Add(race.AssetId);
			Save();
			return p;
		}

		/// 1-based place by TreasurePoints among the stored players of the same world; equal sums
		/// share a place.
		public int LeaderBoardIndex(PlayerRecord p)
		{
			int mine = p.TreasurePoints();
			return 1 + records.Count(r => r.WorldId == p.WorldId && r.TreasurePoints() > mine);
		}

		void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			string tmp = file + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(records, json));
			File.Move(tmp, file, true);
		}
	}
}
