// Stand-in for the game's web server: clans (64 info, 65 create, 66 invite, 67 accept, 68 reject,
// 70 donate, 71 kick, 72 leave, 73 notice, 74 chat, 75 chat list, 76 hand over leadership).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameServer
{
	public partial class Server
	{
		public const int ClanLevel = 5, ClanRP = 100, ClanInviteRows = 5, ClanChatRows = 10;

		Clan ClanOf(Account a) { return State.FindClan(a.Clan); }
		static ClanMember MemberOf(Clan c, Account a) { return c.Members.Find(m => m.Account == a); }

		// The common checks of the leader's commands with a target nickname (66, 71, 76): cred, i3 nickname.
		List<string[]> LeaderCheck(Dictionary<string, string> f, out Account a, out string nick, out Clan c)
		{
			c = null;
			nick = F(f, "i3");
			a = Auth(f);
			if (a == null) return Code("fail");
			if (nick.Length == 0) return Code("target");
			c = ClanOf(a);
			if (c == null) return Code("noClan");
			if (MemberOf(c, a).Rank != 0) return Code("noMaster");
			if (nick == a.Nickname) return Code("me");
			return null;
		}

		void AddClanHandlers()
		{
			// 64: ["none"] + one row per pending invitation (clan name), or ["info"] + the clan row:
			// name, notice, leader, "<points>/<clan rank>", members "name,exp,LP,idle seconds,in game,
			// rank,score/.../" (rank 0 leader, 1 manager, 2 member; score = RP donated; "in game"
			// is always 0: no request tells the server that a match is running).
			handlers[64] = f =>
			{
				Account a = Auth(f);
				if (a == null) return new List<string[]>();
				Clan c = ClanOf(a);
				if (c == null)
				{
					List<string[]> rows = Code("none");
					rows.AddRange(a.Invites.Take(ClanInviteRows).Select(n => new[] { n }));
					return rows;
				}
				StringBuilder sb = new StringBuilder();
				foreach (ClanMember m in c.Members)
				{
					Account p = m.Account;
					sb.Append(string.Join(",", p.Nickname, S(p.Exp), S(p.LP), S(IdleSeconds(p)), "0", S(m.Rank), S(m.Score))).Append('/');
				}
				string leader = c.Members.Find(m => m.Rank == 0).Account.Nickname;
				int rank = 1 + State.Clans.Count(o => o.Points > c.Points);
				return Rows(new[] { "info" }, new[] { c.Name, c.Notice, leader, S(c.Points) + "/" + S(rank), sb.ToString() });
			};

			// 65: cred, i3 clan name: name, invalid, already, dupl, exp (level < ClanLevel), rp
			// (ClanRP needed), ok.
			handlers[65] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string name = F(f, "i3");
				if (name.Length == 0) return Code("name");
				if (!PlainName(name)) return Code("invalid");
				if (ClanOf(a) != null) return Code("already");
				if (State.FindClan(name) != null) return Code("dupl");
				if (Tables.UserLevel(a.Exp) < ClanLevel) return Code("exp");
				if (a.RP < ClanRP) return Code("rp");
				a.RP -= ClanRP;
				Clan c = new Clan { Name = name };
				c.Members.Add(new ClanMember { Account = a, Rank = 0 });
				State.Clans.Add(c);
				a.Clan = name;
				a.Invites.Clear();
				return Code("ok");
			};

			// 66: cred, i3 nickname: target, noClan, noMaster, me, noexist, already (in a clan),
			// invite (already invited), full, ok.
			handlers[66] = f =>
			{
				Account a;
				string nick;
				Clan c;
				List<string[]> fail = LeaderCheck(f, out a, out nick, out c);
				if (fail != null) return fail;
				Account t = State.FindNick(nick);
				if (t == null) return Code("noexist");
				if (t.Clan != null) return Code("already");
				if (t.Invites.Contains(c.Name)) return Code("invite");
				if (c.Members.Count >= Tables.ClanMaxMembers(c.Points)) return Code("full");
				t.Invites.Add(c.Name);
				return Code("ok");
			};

			// 67: cred, i3 clan name: name, already, noexist (no such clan or invitation), full, ok.
			handlers[67] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string name = F(f, "i3");
				if (name.Length == 0) return Code("name");
				if (a.Clan != null) return Code("already");
				Clan c = State.FindClan(name);
				if (c == null || !a.Invites.Contains(name)) return Code("noexist");
				if (c.Members.Count >= Tables.ClanMaxMembers(c.Points)) return Code("full");
				c.Members.Add(new ClanMember { Account = a, Rank = 2 });
				a.Clan = name;
				a.Invites.Clear();
				return Code("ok");
			};

			// 68: cred, i3 clan name: name, noexist (no such invitation), ok.
			handlers[68] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string name = F(f, "i3");
				if (name.Length == 0) return Code("name");
				if (!a.Invites.Remove(name)) return Code("noexist");
				return Code("ok");
			};

			// 70: cred, i3 RP amount: input, noClan, rp, ok (clan points and the member's score
			// grow by the amount).
			handlers[70] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				int amount;
				if (!int.TryParse(F(f, "i3"), out amount) || amount <= 0) return Code("input");
				Clan c = ClanOf(a);
				if (c == null) return Code("noClan");
				if (a.RP < amount) return Code("rp");
				a.RP -= amount;
				c.Points += amount;
				MemberOf(c, a).Score += amount;
				return Code("ok");
			};

			// 71: cred, i3 nickname: target, noClan, noMaster, me, noexist (not a member), ok.
			handlers[71] = f =>
			{
				Account a;
				string nick;
				Clan c;
				List<string[]> fail = LeaderCheck(f, out a, out nick, out c);
				if (fail != null) return fail;
				ClanMember m = c.Members.Find(x => x.Account.Nickname == nick);
				if (m == null) return Code("noexist");
				c.Members.Remove(m);
				m.Account.Clan = null;
				return Code("ok");
			};

			// 72: cred: noClan, master (the leader cannot leave), ok.
			handlers[72] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				Clan c = ClanOf(a);
				if (c == null) return Code("noClan");
				if (MemberOf(c, a).Rank == 0) return Code("master");
				c.Members.Remove(MemberOf(c, a));
				a.Clan = null;
				return Code("ok");
			};

			// 73: cred, i3 notice: content, noClan, noMaster, ok.
			handlers[73] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string text = F(f, "i3");
				if (text.Length == 0) return Code("content");
				Clan c = ClanOf(a);
				if (c == null) return Code("noClan");
				if (MemberOf(c, a).Rank != 0) return Code("noMaster");
				c.Notice = text;
				return Code("ok");
			};

			// 74: cred, i3 message: content, noClan, ok.
			handlers[74] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string text = F(f, "i3");
				if (text.Length == 0) return Code("content");
				Clan c = ClanOf(a);
				if (c == null) return Code("noClan");
				c.Chat.Add(new ChatLine { Id = State.NextId++, Nickname = a.Nickname, Text = text, LP = a.LP });
				return Code("ok");
			};

			// 75: cred: chat lines, newest first: line id, nickname, message, LP.
			handlers[75] = f =>
			{
				Account a = Auth(f);
				Clan c = a == null ? null : ClanOf(a);
				if (c == null) return new List<string[]>();
				return c.Chat.AsEnumerable().Reverse().Take(ClanChatRows)
					.Select(l => new[] { S(l.Id), l.Nickname, l.Text, S(l.LP) }).ToList();
			};

			// 76: cred, i3 nickname: target, noClan, noMaster, me, noexist (not a member), ok (the
			// target leads, the old leader becomes a manager).
			handlers[76] = f =>
			{
				Account a;
				string nick;
				Clan c;
				List<string[]> fail = LeaderCheck(f, out a, out nick, out c);
				if (fail != null) return fail;
				ClanMember m = c.Members.Find(x => x.Account.Nickname == nick);
				if (m == null) return Code("noexist");
				MemberOf(c, a).Rank = 1;
				m.Rank = 0;
				return Code("ok");
			};
		}
	}
}
