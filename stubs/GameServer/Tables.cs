// Stand-in for the game's web server: the game data of tables.json. Its "tables" object is the
// reply to request 8 as it stands; the server reads prices, levels and rewards from the same rows,
// and the notice (17) and link (34) rows from "notices" and "links".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Rune { public string Id, Name; public int Price, Type, Tier; }
	public class Skin { public string Id, Name; public int Price; }

	public class Tables
	{
		public string Reply8;
		public List<Rune> Runes = new List<Rune>();
		public List<Skin> Skins = new List<Skin>();
		public List<string> Chests = new List<string>();
		public List<int> ExpLevels = new List<int>();     // account exp at which level i+1 starts
		public List<int> ClanLevels = new List<int>();    // clan points at which level i+1 starts
		public List<int> ClanMax = new List<int>();       // clan members allowed at level i+1
		public int Champions;
		public List<string[]> Notices, Links;

		public Tables(string path)
		{
			JsonNode root = JsonNode.Parse(File.ReadAllText(path));
			JsonNode t = root["tables"];
			Reply8 = t.ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
			foreach (JsonNode r in t["riList"].AsArray())
			{
				string id = (string)r["bi"][0];
				string[] parts = id.Split('_');
				Runes.Add(new Rune { Id = id, Name = (string)r["bi"][1], Price = int.Parse((string)r["bi"][2]), Type = int.Parse(parts[0]), Tier = int.Parse(parts[1]) });
			}
			foreach (JsonNode r in t["siList"].AsArray())
				Skins.Add(new Skin { Id = (string)r["bi"][0], Name = (string)r["bi"][1], Price = int.Parse((string)r["bi"][2]) });
			foreach (JsonNode r in t["chestiList"].AsArray()) Chests.Add((string)r["bi"][0]);
			foreach (JsonNode r in t["expList"].AsArray()) ExpLevels.Add(int.Parse((string)r["exp"]));
			foreach (JsonNode r in t["clan_study_list"].AsArray())
			{
				ClanLevels.Add(int.Parse((string)r["value"]));
				ClanMax.Add(int.Parse((string)r["max"]));
			}
			Champions = t["ciList"].AsArray().Count;
			Notices = StringRows(root["notices"]);
			Links = StringRows(root["links"]);
		}

		static List<string[]> StringRows(JsonNode rows)
		{
			List<string[]> list = new List<string[]>();
			foreach (JsonNode row in rows.AsArray())
			{
				JsonArray a = row.AsArray();
				string[] s = new string[a.Count];
				for (int i = 0; i < s.Length; i++) s[i] = (string)a[i];
				list.Add(s);
			}
			return list;
		}

		public Rune Rune(string id) { return Runes.Find(r => r.Id == id); }
		public Skin Skin(string id) { return Skins.Find(s => s.Id == id); }

		// Account level (1-based) for an exp total.
		public int UserLevel(int exp)
		{
			int lv = 1;
			for (int i = 0; i < ExpLevels.Count; i++) if (exp >= ExpLevels[i]) lv = i + 1;
			return lv;
		}

		// Clan level (1-based) for a points total; the last row only marks the top level's end.
		public int ClanLevel(int points)
		{
			int lv = 1;
			for (int i = 0; i < ClanLevels.Count - 1; i++) if (points >= ClanLevels[i]) lv = i + 1;
			return lv;
		}

		public int ClanMaxMembers(int points) { return ClanMax[ClanLevel(points) - 1]; }
	}
}
