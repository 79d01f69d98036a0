// Stand-in for the game's web server: lobby requests: board (4, 5), notices (17), match record
// (20), attendance (24, 25), review reward (26, 27), history (28), links (34), exploration reward
// (38, 39), player search (84), account (86, 87, 88).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		public const int BoardRows = 10, HistoryRows = 10;
		public const int AttendIP = 100, ReviewIP = 500, MatchExp = 100, RankedLP = 20;
		public const int RewardWaitSeconds = 1800, MailWaitSeconds = 60;

		void AddLobbyHandlers()
		{
			// 4: posts, newest first: post id, nickname, text, LP, date.
			handlers[4] = f => State.Posts.OrderByDescending(p => p.Id).Take(BoardRows)
				.Select(p => new[] { S(p.Id), p.Nickname, p.Text, S(p.LP), p.At.ToString("yyyy-MM-dd HH:mm") }).ToList();

			// 5: cred, i3 text (the client checks the level and the empty text). Codes: ban/<seconds>
			// (chat ban), ok.
			handlers[5] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string text = F(f, "i3");
				long ban = (long)(a.ChatBanUntil - Now()).TotalSeconds;
				if (ban > 0) return Code("ban/" + ban);
				State.Posts.Add(new Post { Id = State.NextId++, Nickname = a.Nickname, Text = text, LP = a.LP, At = Now() });
				AddHistory(a, 4, "nt/" + text, "0");
				return Code("ok");
			};

			// 17: notice rows title, body, url, button caption (tables.json "notices").
			handlers[17] = f => Tables.Notices;

			// 34: link rows caption, sub-caption, url (tables.json "links").
			handlers[34] = f => Tables.Links;

			// 20: cred, i3 = players in the room - 1, i4 champion index, i5 in-match XP, i6 game
			// seconds, i7 combat power, i8 points, i9 final rank (0-based), i10 "1" for a ranked game,
			// i11 "1" for a win. Stores a history row (category 0 or 1), credits MatchExp account and
			// mastery exp, counts the game and the win; a ranked win gains RankedLP LP, a loss loses
			// as much (not below 0).
			handlers[20] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				Func<string, string> n = k => F(f, k).Length > 0 ? F(f, k) : "0";
				bool ranked = n("i10") == "1", win = n("i11") == "1";
				int champ = int.Parse(n("i4"));
				int lpChange = !ranked ? 0 : win ? RankedLP : -Math.Min(RankedLP, a.LP);
				string record = string.Join("/", "0", "0", "0", S(lpChange), S(champ), n("i5"), n("i6"), n("i7"), n("i8"), n("i9"), n("i3"));
				AddHistory(a, ranked ? 1 : 0, record, S(MatchExp));
				a.Exp += MatchExp;
				if (champ >= 0 && champ < a.Mastery.Length) a.Mastery[champ] += MatchExp;
				if (ranked) { a.RankedGames++; if (win) a.RankedWins++; a.LP += lpChange; }
				else { a.NormalGames++; if (win) a.NormalWins++; }
				return Code("ok");
			};

			// 24/25: attendance, once a day. 24: ok (claimable) or al; 25: ok (AttendIP granted) or al.
			handlers[24] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				return Code(a.AttendDay == Now().Date ? "al" : "ok");
			};
			handlers[25] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				if (a.AttendDay == Now().Date) return Code("al");
				a.AttendDay = Now().Date;
				a.IP += AttendIP;
				AddHistory(a, 3, "attend", S(AttendIP));
				return Code("ok");
			};

			// 26/27: review reward, once per account; same codes.
			handlers[26] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				return Code(a.ReviewClaimed ? "al" : "ok");
			};
			handlers[27] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				if (a.ReviewClaimed) return Code("al");
				a.ReviewClaimed = true;
				a.IP += ReviewIP;
				AddHistory(a, 3, "review", S(ReviewIP));
				return Code("ok");
			};

			// 28: cred, i3 category "0".."4": rows record, date, amount, newest first.
			handlers[28] = f =>
			{
				Account a = Auth(f);
				if (a == null) return new List<string[]>();
				int cat;
				int.TryParse(F(f, "i3"), out cat);
				return a.History.Where(h => h.Category == cat).Reverse().Take(HistoryRows)
					.Select(h => new[] { h.Record, h.Date, h.Amount }).ToList();
			};

			// 38: ok (a reward is ready) or al/<seconds left>.
			handlers[38] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				long left = (long)Math.Ceiling((a.NextRewardAt - Now()).TotalSeconds);
				return Code(left > 0 ? "al/" + left : "ok");
			};

			// 39: claim: ok/1/<chestId> or ok/2/<skinId> (the item goes to the bag; the next one in
			// RewardWaitSeconds), or al if the wait is not over.
			handlers[39] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				if (Now() < a.NextRewardAt) return Code("al");
				a.NextRewardAt = Now().AddSeconds(RewardWaitSeconds);
				if (Rng.Next(5) == 0)
				{
					Skin s = Tables.Skins[Rng.Next(Tables.Skins.Count)];
					State.Give(a, "2", s.Id, 1);
					return Code("ok/2/" + s.Id);
				}
				string chest = Tables.Chests[Rng.Next(Tables.Chests.Count)];
				State.Give(a, "1", chest, 1);
				return Code("ok/1/" + chest);
			};

			// 84: i1 nickname. name (empty), noexist, or "", uid, nickname, exp, LP, normal wins,
			// ranked wins, ladder position, ladder size, seconds since last seen, then the mastery
			// exp of each champion.
			handlers[84] = f =>
			{
				string nick = F(f, "i1");
				if (nick.Length == 0) return Code("name");
				Account t = State.FindNick(nick);
				if (t == null) return Code("noexist");
				List<string> row = new List<string>
				{
					"", S(t.Uid), t.Nickname, S(t.Exp), S(t.LP), S(t.NormalWins), S(t.RankedWins),
					S(1 + State.Accounts.Count(o => o.LP > t.LP)), S(State.Accounts.Count),
					S(IdleSeconds(t))
				};
				foreach (int m in t.Mastery) row.Add(S(m));
				return Code(row.ToArray());
			};

			// 86: nickname, email ("" when none is registered).
			handlers[86] = f =>
			{
				Account a = Auth(f);
				if (a == null) return new List<string[]>();
				return Code(a.Nickname, a.Email);
			};

			// 87: cred, i3 email. email (empty), already (registered; the confirmed address is
			// shown by 86), time/<seconds> (resend wait), ok (a confirmation link is "mailed":
			// ConfirmEmail stands for following it).
			handlers[87] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				if (a.Email.Length > 0) return Code("already");
				string email = F(f, "i3");
				if (email.Length == 0) return Code("email");
				long wait = MailWaitSeconds - (long)(Now() - a.EmailMailAt).TotalSeconds;
				if (wait > 0) return Code("time/" + wait);
				a.PendingEmail = email;
				a.EmailMailAt = Now();
				return Code("ok");
			};

			// 88: cred, i3 new password. email (none registered), password (empty),
			// time/<seconds>, ok (a change link is "mailed": ConfirmPassword stands for following it).
			handlers[88] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				if (a.Email.Length == 0) return Code("email");
				string pw = F(f, "i3");
				if (pw.Length == 0) return Code("password");
				long wait = MailWaitSeconds - (long)(Now() - a.PasswordMailAt).TotalSeconds;
				if (wait > 0) return Code("time/" + wait);
				a.PendingPassword = pw;
				a.PasswordMailAt = Now();
				return Code("ok");
			};
		}

		// Following the mailed links (the stand-in sends no mail).
		public void ConfirmEmail(Account a)
		{
			lock (State) { if (a.PendingEmail.Length > 0) { a.Email = a.PendingEmail; a.PendingEmail = ""; } }
		}

		public void ConfirmPassword(Account a)
		{
			lock (State) { if (a.PendingPassword.Length > 0) { a.Password = a.PendingPassword; a.PendingPassword = ""; } }
		}
	}
}
