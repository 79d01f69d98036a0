// Stand-in for the game's web server: rankings. Player rows: uid, nickname, LP, value (for 9 the
// value is the LP); clan rows (77): name, name, points, points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		public const int RankingRows = 20;

		List<string[]> Ranking(Func<Account, long> value)
		{
			return State.Accounts.OrderByDescending(value).ThenBy(a => a.Uid).Take(RankingRows)
				.Select(a => new[] { S(a.Uid), a.Nickname, S(a.LP), S(value(a)) }).ToList();
		}

		void AddRankingHandlers()
		{
			handlers[9] = f => Ranking(a => a.LP);                              // LP
			handlers[19] = f => Ranking(a => a.Mastery.Sum());                  // champion XP, all champions
			handlers[41] = f => Ranking(a => a.NormalWins);                     // normal wins
			handlers[42] = f => Ranking(a => a.RankedWins);                     // ranked wins
			handlers[43] = f => Ranking(a => a.IP);                             // IP
			handlers[44] = f => Ranking(a => a.Items.Sum(i => i.Qty));          // items owned
			handlers[52] = f => Ranking(a => a.RP);                             // RP
			handlers[53] = f => Ranking(a => a.Exp);                            // account exp (shown as level)
			// 54: i1 champion index: that champion's mastery exp.
			handlers[54] = f =>
			{
				int c;
				if (!int.TryParse(F(f, "i1"), out c) || c < 0 || c >= Tables.Champions) return new List<string[]>();
				return Ranking(a => a.Mastery[c]);
			};
			handlers[77] = f => State.Clans.OrderByDescending(c => c.Points).Take(RankingRows)
				.Select(c => new[] { c.Name, c.Name, S(c.Points), S(c.Points) }).ToList();
		}
	}
}
