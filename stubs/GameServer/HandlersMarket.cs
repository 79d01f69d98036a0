// Stand-in for the game's web server: the player market (46 list, 47 register, 48 buy, 49 log,
// 50 reclaim or collect). Prices in RP; the fee and proceeds as bm.cs shows them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		public const int MarketLevel = 5, MarketMinPrice = 10, MarketMaxListings = 5;
		public const int MarketPageRows = 8, MarketLogRows = 10, MarketHours = 24;

		public static int MarketFee(int price) { return (int)Math.Ceiling(price * 0.1); }
		public static int MarketProceeds(int price) { return (int)Math.Ceiling(price - price * 0.2); }

		// Listings past their end become "timeover".
		void ExpireListings()
		{
			foreach (Listing l in State.Listings)
				if (l.State == "regist" && Now() >= l.Ends) l.State = "timeover";
		}

		long SecondsLeft(Listing l) { return Math.Max(0, (long)(l.Ends - Now()).TotalSeconds); }

		void AddMarketHandlers()
		{
			// 46: i1 page: listed items, newest first: listing id, seller, kind, item id, quantity,
			// price, seconds left.
			handlers[46] = f =>
			{
				ExpireListings();
				int page;
				int.TryParse(F(f, "i1"), out page);
				return State.Listings.Where(l => l.State == "regist").OrderByDescending(l => l.Id)
					.Skip(Math.Max(0, page) * MarketPageRows).Take(MarketPageRows)
					.Select(l => new[] { S(l.Id), l.Seller.Nickname, l.Kind, l.ItemId, S(l.Qty), S(l.Price), S(SecondsLeft(l)) }).ToList();
			};

			// 47: cred, i3 kind ("0" rune, "2" skin), i4 item id, i5 quantity, i6 price.
			// Codes: invalid, lv + level, low + minimum price, max (listing limit), noexist (not in
			// the bag), rp (fee), ok (the items leave the bag, the fee is paid).
			handlers[47] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("invalid");
				ExpireListings();
				string kind = F(f, "i3"), item = F(f, "i4");
				int qty, price;
				if (!int.TryParse(F(f, "i5"), out qty) || !int.TryParse(F(f, "i6"), out price) || qty <= 0) return Code("invalid");
				if (kind == "0" ? Tables.Rune(item) == null : kind == "2" ? Tables.Skin(item) == null : true) return Code("invalid");
				if (Tables.UserLevel(a.Exp) < MarketLevel) return Code("lv", S(MarketLevel));
				if (price < MarketMinPrice) return Code("low", S(MarketMinPrice));
				if (State.Listings.Count(l => l.Seller == a && l.State == "regist") >= MarketMaxListings) return Code("max");
				if (State.BagCount(a, kind, item) < qty) return Code("noexist");
				if (a.RP < MarketFee(price)) return Code("rp");
				State.Take(a, kind, item, qty);
				a.RP -= MarketFee(price);
				State.Listings.Add(new Listing { Id = State.NextId++, Seller = a, Kind = kind, ItemId = item, Qty = qty, Price = price, Ends = Now().AddHours(MarketHours) });
				return Code("ok");
			};

			// 48: cred, i3..i8 listing id, seller, kind, item id, quantity, price as listed.
			// Codes: invalid (the fields differ from the listing, or the buyer's own), lv + level,
			// noexist (sold or ended), rp (not enough), ok (the items go to the buyer's bag).
			handlers[48] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("invalid");
				ExpireListings();
				Listing l = State.Listings.Find(x => S(x.Id) == F(f, "i3"));
				if (l == null) return Code("noexist");
				if (l.Seller.Nickname != F(f, "i4") || l.Kind != F(f, "i5") || l.ItemId != F(f, "i6")
					|| S(l.Qty) != F(f, "i7") || S(l.Price) != F(f, "i8") || l.Seller == a) return Code("invalid");
				if (Tables.UserLevel(a.Exp) < MarketLevel) return Code("lv", S(MarketLevel));
				if (l.State != "regist") return Code("noexist");
				if (a.RP < l.Price) return Code("rp");
				a.RP -= l.Price;
				State.Give(a, l.Kind, l.ItemId, l.Qty);
				l.State = "sell";
				l.Buyer = a;
				return Code("ok");
			};

			// 49: cred: the account's purchases (type buy) and its own listings not yet settled
			// (regist, sell, timeover): listing id, kind, item id, quantity, price, seconds left, type.
			handlers[49] = f =>
			{
				Account a = Auth(f);
				if (a == null) return new List<string[]>();
				ExpireListings();
				List<string[]> rows = State.Listings.Where(l => l.Buyer == a).OrderByDescending(l => l.Id).Take(MarketLogRows)
					.Select(l => new[] { S(l.Id), l.Kind, l.ItemId, S(l.Qty), S(l.Price), "0", "buy" }).ToList();
				rows.AddRange(State.Listings.Where(l => l.Seller == a && l.State != "done").OrderByDescending(l => l.Id).Take(MarketLogRows)
					.Select(l => new[] { S(l.Id), l.Kind, l.ItemId, S(l.Qty), S(l.Price), S(SecondsLeft(l)), l.State }));
				return rows;
			};

			// 50: cred, i3..i7 listing id, kind, item id, quantity, price; i8 the button's value
			// (not needed: the listing's state tells reclaim from collect).
			// Codes: invalid (fields differ), noexist (not the seller's, or nothing to settle),
			// ok1 (expired item back to the bag), ok2 (sold: MarketProceeds RP paid).
			handlers[50] = f =>
			{
				Account a = Auth(f);
				if (a == null) return Code("invalid");
				ExpireListings();
				Listing l = State.Listings.Find(x => S(x.Id) == F(f, "i3") && x.Seller == a);
				if (l == null || (l.State != "sell" && l.State != "timeover")) return Code("noexist");
				if (l.Kind != F(f, "i4") || l.ItemId != F(f, "i5") || S(l.Qty) != F(f, "i6") || S(l.Price) != F(f, "i7")) return Code("invalid");
				if (l.State == "timeover")
				{
					State.Give(a, l.Kind, l.ItemId, l.Qty);
					l.State = "done";
					return Code("ok1");
				}
				a.RP += MarketProceeds(l.Price);
				l.State = "done";
				return Code("ok2");
			};
		}
	}
}
