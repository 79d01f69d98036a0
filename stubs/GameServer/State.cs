// Stand-in for the game's web server: what it keeps in memory (accounts with their items and
// history, clans, board posts, market listings). Nothing is saved.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Account
	{
		public string Id, Password, Nickname;
		public long Uid;
		public int IP, RP, Exp, LP;
		public int[] Mastery;                        // champion mastery exp, by champion index
		public int NormalGames, NormalWins, RankedGames, RankedWins;
		public DateTime Created, LastSeen;
		public DateTime ChatBanUntil;                // board/chat ban end
		public string Email = "", PendingEmail = "", PendingPassword = "";
		public DateTime EmailMailAt, PasswordMailAt;   // last mails sent (resend wait)
		public DateTime AttendDay;                   // date of the last attendance claim
		public bool ReviewClaimed;
		public DateTime NextRewardAt;                // exploration reward (38/39)
		public string Clan;                          // clan name or null
		public List<string> Invites = new List<string>();   // clan names that invited this account
		public List<Item> Items = new List<Item>();
		public List<HistoryRow> History = new List<HistoryRow>();
	}

	// One owned stack: kind "0" rune, "1" chest, "2" skin; Slot "" = in the bag, "re0".."re3" =
	// equipped rune group, "use" = applied skin.
	public class Item
	{
		public int RowId;
		public string Kind, ItemId, Slot = "";
		public int Qty;
	}

	// Category 0 normal games, 1 ranked games, 2 spending, 3 rewards, 4 misc (history.cs).
	public class HistoryRow
	{
		public int Category;
		public string Record, Date, Amount;
	}

	public class Clan
	{
		public string Name, Notice = "";
		public int Points;
		public List<ClanMember> Members = new List<ClanMember>();
		public List<ChatLine> Chat = new List<ChatLine>();
	}

	// Rank 0 leader, 1 manager, 2 member; Score = RP donated.
	public class ClanMember
	{
		public Account Account;
		public int Rank, Score;
	}

	public class ChatLine
	{
		public int Id;
		public string Nickname, Text;
		public int LP;
	}

	public class Post
	{
		public int Id;
		public string Nickname, Text;
		public int LP;
		public DateTime At;
	}

	// State: "regist" listed, "sell" sold (proceeds not yet collected), "timeover" expired (item
	// not yet reclaimed), "done" settled.
	public class Listing
	{
		public int Id;
		public Account Seller, Buyer;
		public string Kind, ItemId, State = "regist";
		public int Qty, Price;
		public DateTime Ends;
	}

	public class State
	{
		public List<Account> Accounts = new List<Account>();
		public List<Clan> Clans = new List<Clan>();
		public List<Post> Posts = new List<Post>();
		public List<Listing> Listings = new List<Listing>();
		public int NextId = 1;
		public long NextUid = 1001;

		public Account Find(string id)
		{
			return Accounts.Find(a => a.Id == id);
		}

		public Account FindNick(string nick)
		{
			return Accounts.Find(a => a.Nickname == nick);
		}

		public Clan FindClan(string name)
		{
			return name == null ? null : Clans.Find(c => c.Name == name);
		}

		// Adds qty of an item to the bag, on the bag stack of the same item if there is one.
		public void Give(Account a, string kind, string itemId, int qty)
		{
			Item stack = a.Items.Find(i => i.Kind == kind && i.ItemId == itemId && i.Slot == "");
			if (stack != null) stack.Qty += qty;
			else a.Items.Add(new Item { RowId = NextId++, Kind = kind, ItemId = itemId, Qty = qty });
		}

		// Takes qty from the bag stack of that item; false if the bag holds fewer.
		public bool Take(Account a, string kind, string itemId, int qty)
		{
			Item stack = a.Items.Find(i => i.Kind == kind && i.ItemId == itemId && i.Slot == "");
			if (stack == null || stack.Qty < qty) return false;
			stack.Qty -= qty;
			if (stack.Qty == 0) a.Items.Remove(stack);
			return true;
		}

		public int BagCount(Account a, string kind, string itemId)
		{
			Item stack = a.Items.Find(i => i.Kind == kind && i.ItemId == itemId && i.Slot == "");
			return stack == null ? 0 : stack.Qty;
		}
	}
}
