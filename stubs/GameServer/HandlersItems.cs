// Stand-in for the game's web server: bag and runes (12, 13, 14), shop (15, 37), nickname change
// (23), rune crafting (29, 30).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		public const int RuneSlotsPerGroup = 3, NicknameIP = 1000;

		void AddItemHandlers()
		{
			// 12: the bag and equipped items: row id, kind, item id, quantity, slot ("" in the bag,
			// re0..re3 equipped rune group, use = applied skin), "".
			handlers[12] = f =>
			{
				Account a = Auth(f);
				if (a == null) return new List<string[]>();
				return a.Items.Select(i => new[] { S(i.RowId), i.Kind, i.ItemId, S(i.Qty), i.Slot, "" }).ToList();
			};

			// 13: cred, i3 row id: use a bag item.
			// Rune: 1000 equipped in group re<type>, 1001 that group is full.
			// Chest: 1002 + "ip/<n>" or "r/<runeId>" (the reward).
			// Skin: 1004 applied, 1005 that skin is already applied, 1006 not owned.
			handlers[13] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				Item it = a.Items.Find(i => S(i.RowId) == F(f, "i3") && i.Slot == "");
				if (it == null) return Code("1006");
				if (it.Kind == "0")
				{
					Rune r = Tables.Rune(it.ItemId);
					string group = "re" + r.Type;
					if (a.Items.Count(i => i.Slot == group) >= RuneSlotsPerGroup) return Code("1001");
					State.Take(a, "0", it.ItemId, 1);
					a.Items.Add(new Item { RowId = State.NextId++, Kind = "0", ItemId = r.Id, Qty = 1, Slot = group });
					return Code("1000");
				}
				if (it.Kind == "1")
				{
					State.Take(a, "1", it.ItemId, 1);
					string reward;
					if (Rng.Next(10) < 7)
					{
						int ip = 100 + 50 * Rng.Next(9);
						a.IP += ip;
						reward = "ip/" + ip;
					}
					else
					{
						List<Rune> low = Tables.Runes.FindAll(r => r.Tier == 0);
						Rune r = low[Rng.Next(low.Count)];
						State.Give(a, "0", r.Id, 1);
						reward = "r/" + r.Id;
					}
					AddHistory(a, 4, "chest/" + it.ItemId + "/" + reward, "0");
					return Code("1002", reward);
				}
				if (a.Items.Exists(i => i.Kind == "2" && i.ItemId == it.ItemId && i.Slot == "use")) return Code("1005");
				State.Take(a, "2", it.ItemId, 1);
				a.Items.Add(new Item { RowId = State.NextId++, Kind = "2", ItemId = it.ItemId, Qty = 1, Slot = "use" });
				return Code("1004");
			};

			// 14: cred, i3 row id of an equipped rune: back to the bag, 1002.
			handlers[14] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				Item it = a.Items.Find(i => S(i.RowId) == F(f, "i3") && i.Kind == "0" && i.Slot.StartsWith("re"));
				if (it == null) return Code("noexist");
				a.Items.Remove(it);
				State.Give(a, "0", it.ItemId, it.Qty);
				return Code("1002");
			};

			// 15: cred, i3 rune id: rune_buy_ok or rune_buy_fail (not enough IP).
			handlers[15] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				Rune r = Tables.Rune(F(f, "i3"));
				if (r == null) return Code("noexist");
				if (a.IP < r.Price) return Code("rune_buy_fail");
				a.IP -= r.Price;
				State.Give(a, "0", r.Id, 1);
				AddHistory(a, 2, "rb/" + r.Id, S(r.Price));
				return Code("rune_buy_ok");
			};

			// 37: cred, i3 skin id: skin_buy_ok (a skin item in the bag) or skin_buy_fail.
			handlers[37] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				Skin s = Tables.Skin(F(f, "i3"));
				if (s == null) return Code("noexist");
				if (a.IP < s.Price) return Code("skin_buy_fail");
				a.IP -= s.Price;
				State.Give(a, "2", s.Id, 1);
				return Code("skin_buy_ok");
			};

			// 23: cred, i3 new nickname: bn (not Hangul/English/digits), dp (taken), st (not enough
			// IP), "" = changed for NicknameIP.
			handlers[23] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string nick = F(f, "i3");
				if (!PlainName(nick)) return Code("bn");
				if (State.FindNick(nick) != null) return Code("dp");
				if (a.IP < NicknameIP) return Code("st");
				a.IP -= NicknameIP;
				AddHistory(a, 2, "nc/" + a.Nickname + "/" + nick, S(NicknameIP));
				a.Nickname = nick;
				return Code("");
			};

			// 29: i1 a rune id: "<cost for 2>/<cost for 5>" in IP for runes of its tier.
			handlers[29] = f =>
			{
				Rune r = Tables.Rune(F(f, "i1"));
				if (r == null) return Code("noexist");
				return Code(S(CraftCost(r.Tier, 2)) + "/" + S(CraftCost(r.Tier, 5)));
			};

			// 30: cred, i3..i7 the craft slots (2 or 5 runes of one type and tier, "" for empty).
			// Two runes give a random rune of the same type and tier, five one of the next tier.
			// Codes: craft/<runeId>, f0 (bad craft info), f1 (materials not in the bag), st (IP).
			handlers[30] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				List<Rune> mats = new List<Rune>();
				foreach (string k in new[] { "i3", "i4", "i5", "i6", "i7" })
					if (F(f, k).Length > 0) mats.Add(Tables.Rune(F(f, k)));
				if ((mats.Count != 2 && mats.Count != 5) || mats.Contains(null)) return Code("f0");
				if (mats.Exists(m => m.Type != mats[0].Type || m.Tier != mats[0].Tier)) return Code("f0");
				foreach (IGrouping<string, Rune> g in mats.GroupBy(m => m.Id))
					if (State.BagCount(a, "0", g.Key) < g.Count()) return Code("f1");
				int cost = CraftCost(mats[0].Tier, mats.Count);
				if (a.IP < cost) return Code("st");
				int maxTier = Tables.Runes.Max(r => r.Tier);
				int tier = mats.Count == 5 ? Math.Min(mats[0].Tier + 1, maxTier) : mats[0].Tier;
				List<Rune> pool = Tables.Runes.FindAll(r => r.Type == mats[0].Type && r.Tier == tier);
				Rune made = pool[Rng.Next(pool.Count)];
				foreach (Rune m in mats) State.Take(a, "0", m.Id, 1);
				a.IP -= cost;
				State.Give(a, "0", made.Id, 1);
				AddHistory(a, 2, "rc/" + made.Id, S(cost));
				return Code("craft/" + made.Id);
			};
		}

		static int CraftCost(int tier, int count) { return (count == 5 ? 300 : 100) * (tier + 1); }
	}
}
