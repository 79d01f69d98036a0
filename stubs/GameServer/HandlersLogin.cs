// Stand-in for the game's web server: game tables (8), sign-up (3), login (2) and the login
// check (7).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GameServer
{
	public partial class Server
	{
		public const int StartIP = 3000, StartRP = 100;

		// Names may hold Hangul, English letters and digits only (the client's "bn" message).
		static bool PlainName(string s) { return Regex.IsMatch(s, "^[가-힣A-Za-z0-9]+$"); }

		void AddLoginHandlers()
		{
			// 8: the tables object of tables.json.
			handlers[8] = f => Tables.Reply8;

			// 3: i1 id, i2 password, i3 password again, i4 nickname. Reply [code, message to show]:
			// ok, pw (the two passwords differ), bn (id or nickname not plain letters and digits),
			// id (id taken), dp (nickname taken).
			handlers[3] = f =>
			{
				string id = F(f, "i1"), pw = F(f, "i2"), pw2 = F(f, "i3"), nick = F(f, "i4");
				if (pw != pw2) return Code("pw", "비밀번호 확인이 일치하지 않습니다.");
				if (!Regex.IsMatch(id, "^[A-Za-z0-9]+$") || !PlainName(nick)) return Code("bn", "아이디는 영어, 숫자만, 닉네임은 한글, 영어, 숫자만 가능합니다.");
				if (State.Find(id) != null) return Code("id", "이미 사용중인 아이디 입니다.");
				if (State.FindNick(nick) != null) return Code("dp", "이미 존재하는 닉네임 입니다.");
				Account a = new Account
				{
					Id = id, Password = pw, Nickname = nick, Uid = State.NextUid++,
					IP = StartIP, RP = StartRP, Mastery = new int[Tables.Champions],
					Created = Now(), LastSeen = Now(), NextRewardAt = Now()
				};
				State.Accounts.Add(a);
				return Code("ok", "회원가입이 완료되었습니다. 로그인해 주세요.");
			};

			// 2: i1 id, i2 password. [noexist or pw, message to show] (no such id, wrong password),
			// or the account row ok, id, password, IP, nickname, exp, LP, uid, RP, chat-ban seconds
			// left: fields 1..8 are UiManager.info[0..7]. syncInfo sends it again to refresh the state.
			handlers[2] = f =>
			{
				Account a = State.Find(F(f, "i1"));
				if (a == null) return Code("noexist", "존재하지 않는 아이디 입니다.");
				if (a.Password != F(f, "i2")) return Code("pw", "비밀번호가 일치하지 않습니다.");
				a.LastSeen = Now();
				return Code(AccountRow(a));
			};

			// 7: the same credentials; row 0 "ok" (or "fail"), row 1 the champion mastery exp by
			// champion index (UiManager.cinfo[i].info[0]).
			handlers[7] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("fail");
				string[] m = new string[a.Mastery.Length];
				for (int i = 0; i < m.Length; i++) m[i] = S(a.Mastery[i]);
				return Rows(new[] { "ok" }, m);
			};
		}

		string[] AccountRow(Account a)
		{
			long ban = Math.Max(0, (long)(a.ChatBanUntil - Now()).TotalSeconds);
			return new[] { "ok", a.Id, a.Password, S(a.IP), a.Nickname, S(a.Exp), S(a.LP), S(a.Uid), S(a.RP), S(ban) };
		}
	}
}
