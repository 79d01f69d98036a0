/*
 * These tests drive the lobby through `game.Do` command strings and `Press` calls on row buttons.
 * Each one then checks both the shown widgets and the server's `State`: accounts, items, history
 * records and market listings. Every test builds a fresh `Game`, signs accounts up through
 * `Server.Handle(3, …)`, seeds bags straight into state and logs in through the login screen.
 * Tests with two players log out with `menu.reset`, wait two seconds, log the other account in and
 * fetch `bm` again. Server-side changes between presses, such as a lower IP, removed items or
 * `Server.Now`, are made on `State` directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;

// The lobby's shop, bag, rune page, rune crafting, black market and champion/skin choice: the player logs in and presses
// the buttons; the server stand-in keeps the accounts. A second player uses the same client after the menu's reset
// (log out), as two people sharing a device would.
public class ShopTests
{
	/// <summary>
	/// It is assigned straight to `Account.Exp`. The low-level market test starts at 0 and only
	/// sets this value after the refusal.
	/// </summary>
	const int Lv5 = 1000;   // account exp at level 5, the level the market needs

	// An account made by the server's sign-up (3), with items put in its bag or slots: "kind:itemId:qty[:slot]".
	static Account Account(Game game, string id, string nick, int exp = 0, params string[] items)
	{
		// Keys `i2` and `i3` carry the same password twice, and `i4` the nickname. `Find` on the
		// next line expects this sign-up to have created the account; `Exp` and `Items` are then
		// written into state without going through the server.
		game.Server.Handle(3, new Dictionary<string, string> { { "i1", id }, { "i2", "pw" }, { "i3", "pw" }, { "i4", nick } });
		Account a = game.Server.State.Find(id);
		a.Exp = exp;
		foreach (string item in items) {
			// Example: `"0:0_0_1:2"` gives `Kind` "0", `ItemId` "0_0_1", `Qty` 2 and `Slot` "";
			// `"0:0_0_1:1:re0"` also sets `Slot` "re0". `NextId++` gives each seeded row its own
			// `RowId`, and `int.Parse` throws on a non-numeric quantity.
			string[] p = item.Split(':');
			a.Items.Add(new Item { RowId = game.Server.State.NextId++, Kind = p[0], ItemId = p[1], Qty = int.Parse(p[2]), Slot = p.Length > 3 ? p[3] : "" });
		}
		return a;
	}

	static void Login(Game game, string id)
	{
		// The password "pw" matches the one `Account` signs every account up with.
		game.Do("LoginScreen.lgInput[0] = " + id, "LoginScreen.lgInput[1] = pw", "LoginScreen.btn_lg");
	}

	// A game with the player logged in as alice (Alice), her bag as given.
	static Game Alice(int exp = 0, params string[] items)
	{
		Game game = new Game();
		Account(game, "alice", "Alice", exp, items);
		Login(game, "alice");
		return game;
	}

	// A press on a row's button (rows are many objects of one class, so the test names the row).
	static void Press(Action button)
	{
		button();
		// Running the engine half a second after the press lets the reply and the widget updates
		// land before the asserts read them.
		Engine.Run(0.5f);
	}

	/// <summary>
	/// Both properties read fixed slots of `UiManager.info` as text, so the asserts compare strings
	/// such as "2700", not numbers.
	/// </summary>
	static string IP { get { return UiManager.GetInst().info[2]; } }
	static string RP { get { return UiManager.GetInst().info[7]; } }

	// The shown bag rows: "itemId xQty".
	static string[] Bag()
	{
		// Only active rows count, so hidden rows in the list drop out. `sprite[1]` holds the item
		// id and `label[0]` the quantity.
		return Game.Get<piv>().list.Where(r => r.gameObject.activeSelf).Select(r => r.sprite[1].spriteName + " x" + r.label[0].text).ToArray();
	}

	static pivList BagRow(string itemId)
	{
		// `First` throws when no active row shows the id, so a missing item fails the test at the
		// lookup.
		return Game.Get<piv>().list.First(r => r.gameObject.activeSelf && r.sprite[1].spriteName == itemId);
	}

	// ---- jobs ----

	[Fact]
	public void BuyingARuneAndASkinInTheShopTakesTheirIPAndPutsThemInTheBag()
	{
		using Game game = Alice();
		ms shop = Game.Get<ms>();
		game.Do("ms.openStore 0", "ms.tab_type 0", "ms.tab_tier 0");
		Assert.Equal(new[] { "하급 치명타 룬", "치명타 확률 +1", "300 IP" }, shop.list[1].label.Take(3).Select(l => l.text));
		game.Do("ms_list[1].btn_buy", "ms_list[1].btn_buy");   // the second row: the first press selects it, the second buys
		Assert.Equal("룬 구매 완료!", Game.Banner);
		// The balances imply 3000 IP at start: 3000 − 300 for the rune gives 2700, then 2700 −
		// 2000 for the skin gives 700.
		Assert.Equal("2700", IP);

		game.Do("ms.openStore 1");
		Assert.Equal(new[] { "아리아 스페셜", "2000 IP" }, new[] { shop.skinList[1].label[0].text, shop.skinList[1].label[2].text });
		game.Do("ms_list[1].btn_buy_skin", "ms_list[1].btn_buy_skin");   // the open skin store's second row
		Assert.Equal("스킨 구매 완료!", Game.Banner);
		Assert.Equal("700", IP);

		game.Do("profile.tabManager 3");
		// `Single` means only the rune purchase left a history record; the skin purchase added
		// none.
		Assert.Equal(new[] { "0_0_3 x1", "1_1 x1" }, Bag());
		Assert.Equal("rb/0_0_3", game.Server.State.Find("alice").History.Single().Record);
	}

	[Fact]
	public void ChangingTheNicknameRenamesThePlayerForIP()
	{
		using Game game = Alice();
		game.Do("ms.openNC", "ms.ncInput[0] = Alicia", "ms.ncInput[1] = Alicia", "ms.btnNC");
		Assert.Equal("닉네임이 변경되었습니다.", Game.Banner);
		Assert.Equal("Alicia", PhotonNetwork.playerName);
		// 3000 − 2000 gives a rename cost of 1000 IP, which is why 999 IP is refused in the
		// nickname-refusal test.
		Assert.Equal("2000", IP);
		// On success the nickname panel, `etcObj[0]`, closes.
		Assert.False(Game.Get<ms>().etcObj[0].activeSelf);
	}

	[Fact]
	public void UsingBagItemsEquipsARuneOpensAChestAndAppliesASkin()
	{
		using Game game = Alice(0, "0:0_0_1:2", "1:c0:1", "2:0_1:1");
		game.Do("profile.tabManager 3");
		piv bag = Game.Get<piv>();
		// Rows appear in the order the items were seeded.
		Assert.Equal(new[] { "0_0_1 x2", "c0 x1", "0_1 x1" }, Bag());

		Press(BagRow("0_0_1").select);
		Assert.Equal(new[] { "하급 공격력 룬", "2 개", "공격력 +3" }, bag.siLabel.Take(3).Select(l => l.text));
		game.Do("piv.btn_use");
		Assert.Equal("장착 완료!", Game.Banner);
		// Equipping moves the rune into the rune page's first slot, `list0[0]`.
		Assert.Equal("0_0_1", Game.Get<pr>().list0[0].sprite[1].spriteName);

		Press(BagRow("c0").select);
		Assert.Equal("나무 상자", bag.siLabel[0].text);
		game.Do("piv.btn_use");
		Assert.True(bag.crObj[0].activeSelf);
		// The chest's reward is not fixed, so the expected label is built from the recorded
		// outcome. Example: "chest/c0/ip/150" splits into `reward[3]` "150", and the label must
		// read "150 IP"; an "r" record looks up the rune's name instead.
		string[] reward = game.Server.State.Find("alice").History.Last().Record.Split('/');   // chest/c0/ip/<n> or chest/c0/r/<runeId>
		Assert.Equal(reward[2] == "ip" ? reward[3] + " IP" : game.Server.Tables.Rune(reward[3]).Name, bag.crLabel[0].text);
		game.Do("piv.crClose");
		Assert.False(bag.crObj[0].activeSelf);

		Press(BagRow("0_1").select);
		game.Do("piv.btn_use");
		Assert.Equal("스킨 사용 완료", Game.Banner);
		// The single skin is used up, so its row leaves the bag.
		Assert.DoesNotContain("0_1 x1", Bag());
	}

	[Fact]
	public void TheRunePageShowsEquippedRunesWithTheirSummedStatsAndRemovesOne()
	{
		using Game game = Alice(0, "0:0_0_1:1:re0", "0:0_1_1:1:re0", "0:1_0_0:1:re1");
		pr runes = Game.Get<pr>();
		Assert.Equal(new[] { "0_0_1", "0_1_1" }, runes.list0.Take(2).Select(s => s.sprite[1].spriteName));
		Assert.Equal("체력 +30", runes.list1[0].label[0].text);
		// The attack total is 0_0_1's +3, as the bag detail shows, plus 0_1_1's +6, giving 9.
		// After the removal below it drops to 6.
		Assert.Equal(new[] { "체력 +30.00", "공격력 +9.00" }, runes.label.Take(2).Select(l => l.text));
		Assert.Equal(new[] { "30", "9" }, UiManager.GetInst().rop.Take(2));

		Press(runes.list0[0].unset);
		Assert.Equal("탈착 완료!", Game.Banner);
		Assert.Equal("0_1_1", runes.list0[0].sprite[1].spriteName);
		Assert.Equal("6", UiManager.GetInst().rop[1]);
		// The removed rune is the only bag row, because the other two are still equipped.
		Assert.Equal(new[] { "0_0_1 x1" }, Bag());
	}

	[Fact]
	public void CraftingTwoRunesShowsTheCostAndTheNewRune()
	{
		using Game game = Alice(0, "0:0_0_1:3");
		rCraft craft = Game.Get<rCraft>();
		game.Do("rCraft.createList");
		// `label[2]` shows how many of the rune are still outside the craft slots. Three `set`
		// presses take it from x3 to x0, and one `unset` brings it back to x1.
		Assert.Equal(new[] { "하급 공격력 룬", "공격력 +3", "x3" }, craft.list[0].label.Take(3).Select(l => l.text));
		Press(craft.list[0].set);
		Press(craft.list[0].set);
		Press(craft.list[0].set);
		// `bObj[0]` is hidden while all three slots are full and shows again once one slot
		// empties.
		Assert.False(craft.bObj[0].activeSelf);
		Press(craft.cSprite[2].GetComponent<rCraft_list>().unset);
		Assert.True(craft.bObj[0].activeSelf);
		Assert.Equal("x1", craft.list[0].label[2].text);

		game.Do("rCraft.craftCheckOpen 2");
		Assert.Equal(new[] { "2", "100 IP" }, craft.ccLabel.Take(2).Select(l => l.text));
		game.Do("rCraft.Btn_craft");
		// `Substring(3)` drops the "rc/" prefix of the history record.
		string made = game.Server.State.Find("alice").History.Last().Record.Substring(3);   // rc/<runeId>
		Assert.True(craft.cObj[2].activeSelf);
		Assert.Equal(made, craft.crSprite[0].spriteName);
		Assert.Equal(game.Server.Tables.Rune(made).Name, craft.crLabel[0].text);
		// Crafting cost 100 IP: 3000 − 100 gives 2900.
		Assert.Equal("2900", IP);
		// Two runes were consumed, leaving x1. If the crafted rune is 0_0_1 itself, it joins the
		// count and gives x2.
		Assert.Equal(made == "0_0_1" ? "x2" : "x1", craft.list[0].label[2].text);
	}

	[Fact]
	public void AListingRegisteredByOnePlayerIsBoughtByAnotherAndTheSellerCollectsTheProceeds()
	{
		using Game game = Alice(Lv5, "0:0_0_1:3");
		Account(game, "bob", "Bob", Lv5);
		bm market = Game.Get<bm>();
		Press(market.list[0].select);
		Assert.Equal(new[] { "하급 공격력 룬", "3" }, market.siLabel.Take(2).Select(l => l.text));
		// `siInput[0]` is the count and `siInput[1]` the price. The price covers the whole lot:
		// bob pays 25 for both runes below.
		game.Do("bm.siInput[0] = 2", "bm.siInput[1] = 25", "bm.regCheckOpen");
		Assert.Equal("물품 등록시 지불 금액 : [ffff00]3[-] RP", market.rcLabel[3].text);
		Assert.Equal("물품 판매실 받을 금액 : [ffff00]20[-] RP", market.rcLabel[4].text);
		game.Do("bm.Btn_reg");
		Assert.Equal("물품이 등록되었습니다.", Game.Banner);
		// Alice's RP evidently starts at 100: minus the 3 RP fee gives 97. Bob later pays 25 (100
		// → 75), and alice collects 20 (97 + 20 = 117).
		Assert.Equal("97", RP);
		// One of the three runes is left in her market list after two were listed.
		Assert.Equal("1", market.list[0].label[0].text);

		// The market component is fetched again after each log-in rather than reused from before
		// the reset.
		game.Do("menu.reset", "wait 2");
		Login(game, "bob");
		market = Game.Get<bm>();
		game.Do("bm.tabManager 1");
		// 1440 minutes is 24 hours, which the expiry test passes by moving the server clock 25
		// hours ahead.
		Assert.Equal(new[] { "[ffff00]Alice[-]", "[ffff00]하급 공격력 룬[-]", "[ffff00]2[-] 개", "[ffff00]25[-] RP", "[ffff00]1440[-] 분" },
			market.bll[0].label.Take(5).Select(l => l.text));
		game.Do("bm.page_up");
		Assert.Equal("1", market.pageLabel.text);
		Assert.False(market.bll[0].gameObject.activeSelf);
		// Starting from page 1, two `page_down` presses end at 0, so the page number does not go
		// below zero.
		game.Do("bm.page_down", "bm.page_down");
		Assert.Equal("0", market.pageLabel.text);
		Press(market.bll[0].Btn_buy);
		Assert.Equal("구매가 완료되었습니다. 가방을 확인해 주세요.", Game.Banner);
		Assert.Equal("75", RP);
		Assert.False(market.bll[0].gameObject.activeSelf);
		game.Do("bm.tabManager 2");
		Assert.Equal("[ffff00]하급 공격력 룬[-]", market.bllb[0].label[0].text);

		game.Do("menu.reset", "wait 2");
		Login(game, "alice");
		market = Game.Get<bm>();
		game.Do("bm.tabManager 2");
		Assert.Equal("[00ff00]판매[-]", market.bllr[0].label[3].text);
		// The seller's log row is marked as a sale, and `btn_excute("sell")` collects the 20 RP
		// proceeds.
		Press(() => market.bllr[0].btn_excute("sell"));
		Assert.Equal("판매 대금을 제외한 금액을 받았습니다.", Game.Banner);
		Assert.Equal("117", RP);
	}

	[Fact]
	public void ChoosingAChampionAndAnOwnedSkinShowsThemOnTheStartPanel()
	{
		using Game game = Alice(0, "2:0_1:1:use");
		ch_mg champions = Game.Get<ch_mg>();
		board start = Game.Get<board>();
		game.Do("ch_mg.select 0");
		Assert.Equal("레온", start.selectChampLabel[0].text);
		Assert.Equal(new[] { "0_0", "0_1" }, champions.list.Where(r => r.gameObject.activeSelf).Select(r => r.sprite[0].spriteName));

		Press(champions.list[1].select);
		Assert.Equal("스킨 변경 완료.", Game.Banner);
		Assert.Equal("레온 스페셜", start.selectChampLabel[0].text);
		Assert.Equal("0_1", start.selectChampSprite[1].spriteName);

		// Switching to another champion and back keeps the chosen skin in `csTemp`, and the start
		// panel still names it.
		game.Do("ch_mg.select 1", "ch_mg.select 0");
		Assert.Equal("0_0", UiManager.GetInst().cTemp);
		Assert.Equal("0_1", UiManager.GetInst().csTemp);
		Assert.Equal("레온 스페셜", start.selectChampLabel[0].text);
	}

	// ---- checks and reply codes ----

	[Fact]
	public void TheShopSaysNotEnoughIPAndKeepsTheBalance()
	{
		using Game game = Alice();
		// 200 IP is below the 300 IP rune. The two presses select and then try to buy, and no item
		// reaches state.
		game.Server.State.Find("alice").IP = 200;
		ms shop = Game.Get<ms>();
		game.Do("ms.tab_type 0", "ms.tab_tier 0");
		Press(shop.list[0].btn_buy);
		Press(shop.list[0].btn_buy);
		Assert.Equal("IP가 부족합니다.", Game.Banner);
		Assert.Empty(game.Server.State.Find("alice").Items);
	}

	[Fact]
	public void TheNicknameFormAsksForBothEntriesAlike()
	{
		using Game game = Alice();
		// Each press fills one more field, so the three checks are met in turn: empty first entry,
		// empty second entry, mismatched entries.
		game.Do("ms.openNC", "ms.btnNC");
		Assert.Equal("원하시는 닉네임을 입력해 주세요.", Game.Banner);
		game.Do("ms.ncInput[0] = Alicia", "ms.btnNC");
		Assert.Equal("닉네임을 재입력 해주세요.", Game.Banner);
		game.Do("ms.ncInput[1] = Alice2", "ms.btnNC");
		Assert.Equal("원하시는 닉네임과 재입력한 닉네임이 다릅니다.", Game.Banner);
		Assert.Equal("Alice", game.Server.State.Find("alice").Nickname);
	}

	[Fact]
	public void TheServerRefusesAnInvalidATakenOrAnUnaffordableNickname()
	{
		using Game game = Alice();
		Account(game, "bob", "Bob");
		// Each attempt meets one refusal: the space in "Al ice", bob's nickname already in use,
		// and 999 IP against the 1000 IP cost. The player name stays Alice throughout.
		game.Do("ms.ncInput[0] = Al ice", "ms.ncInput[1] = Al ice", "ms.btnNC");
		Assert.Equal("닉네임은 한글, 영어, 숫자만 가능합니다.", Game.Banner);
		game.Do("ms.ncInput[0] = Bob", "ms.ncInput[1] = Bob", "ms.btnNC");
		Assert.Equal("이미 존재하는 닉네임 입니다.", Game.Banner);
		game.Server.State.Find("alice").IP = 999;
		game.Do("ms.ncInput[0] = Alicia", "ms.ncInput[1] = Alicia", "ms.btnNC");
		Assert.Equal("IP가 부족합니다.", Game.Banner);
		Assert.Equal("Alice", PhotonNetwork.playerName);
	}

	[Fact]
	public void TheBagSaysWhenARuneGroupIsFullOrASkinIsInUseOrGone()
	{
		using Game game = Alice(0, "0:0_0_1:1:re0", "0:0_0_1:1:re0", "0:0_0_1:1:re0", "0:0_0_3:1", "2:0_1:1:use", "2:0_1:1", "2:1_1:1");
		game.Do("profile.tabManager 3");
		Press(BagRow("0_0_3").select);
		game.Do("piv.btn_use");
		Assert.Equal("더 이상 장착하실 수 업습니다.", Game.Banner);
		Press(BagRow("0_1").select);
		game.Do("piv.btn_use");
		Assert.Equal("이미 사용중인 스킨 입니다.", Game.Banner);
		Press(BagRow("1_1").select);
		game.Server.State.Find("alice").Items.RemoveAll(i => i.ItemId == "1_1");   // used up on another device meanwhile
		game.Do("piv.btn_use");
		Assert.Equal("보유 중인 스킨이 아닙니다.", Game.Banner);
	}

	[Fact]
	public void CraftingTakesOnlyRunesOfTheSameKindAndGrade()
	{
		using Game game = Alice(0, "0:0_0_1:1", "0:1_0_0:1", "0:0_1_1:1");
		rCraft craft = Game.Get<rCraft>();
		game.Do("rCraft.createList");
		// Rows are picked by sprite name, so the result does not depend on their order. After both
		// refusals only the first slot holds a rune.
		Press(craft.list.First(r => r.sprite[0].spriteName == "0_0_1").set);
		Press(craft.list.First(r => r.sprite[0].spriteName == "1_0_0").set);
		Assert.Equal("조합창에 있는 같은 종류의 룬만 조합 가능합니다.", Game.Banner);
		Press(craft.list.First(r => r.sprite[0].spriteName == "0_1_1").set);
		Assert.Equal("조합창에 있는 같은 등급의 룬만 조합 가능합니다.", Game.Banner);
		Assert.Equal(new[] { "0_0_1", "", "" }, craft.cSprite.Take(3).Select(s => s.spriteName));
	}

	[Fact]
	public void CraftingWithoutEnoughIPSaysTheCostIsShort()
	{
		using Game game = Alice(0, "0:0_0_1:2");
		// 50 IP is below the 100 IP craft cost. `BagCount` afterwards shows the failed craft kept
		// both runes.
		game.Server.State.Find("alice").IP = 50;
		rCraft craft = Game.Get<rCraft>();
		game.Do("rCraft.createList");
		Press(craft.list[0].set);
		Press(craft.list[0].set);
		game.Do("rCraft.craftCheckOpen 2", "rCraft.Btn_craft");
		Assert.Equal("조합 비용이 부족합니다.", Game.Banner);
		Assert.Equal(2, game.Server.State.BagCount(game.Server.State.Find("alice"), "0", "0_0_1"));
	}

	[Fact]
	public void TheMarketChecksCountPriceFeeAndBuyerBeforeSending()
	{
		using Game game = Alice(Lv5, "0:0_0_1:3");
		bm market = Game.Get<bm>();
		Press(market.list[0].select);
		// The checks are met in order: count missing, price 0, then price 9 under the 10 RP
		// minimum. The confirm panel `obj[0]` stays closed throughout.
		game.Do("bm.siInput[1] = 25", "bm.regCheckOpen");
		Assert.Equal("물품 개수를 입력해 주세요.", Game.Banner);
		game.Do("bm.siInput[0] = 2", "bm.siInput[1] = 0", "bm.regCheckOpen");
		Assert.Equal("물품 가격를 입력해 주세요.", Game.Banner);
		game.Do("bm.siInput[1] = 9", "bm.regCheckOpen");
		Assert.Equal("가격은 10 RP 이상만 등록 가능합니다.", Game.Banner);
		Assert.False(market.obj[0].activeSelf);
		// `Btn_reg` is pressed directly here. First 4 is more than the 3 owned; then a 2000 price
		// needs more fee than alice's RP, which shows `rpObj`, and `rpOpen` brings up the `adpop`
		// window.
		game.Do("bm.siInput[0] = 4", "bm.siInput[1] = 20", "bm.Btn_reg");
		Assert.Equal("소지하신 개수보다 높게 입력하였습니다.", Game.Banner);
		game.Do("bm.siInput[0] = 1", "bm.siInput[1] = 2000", "bm.Btn_reg");
		Assert.Equal("등록 수수료가 부족합니다.", Game.Banner);
		Assert.True(market.rpObj.activeSelf);
		game.Do("bm.rpOpen");
		Assert.True(Game.Get<adpop>().obj.activeSelf);
		Assert.Empty(game.Server.State.Listings);

		game.Do("bm.siInput[0] = 1", "bm.siInput[1] = 10", "bm.Btn_reg", "bm.tabManager 1");
		Press(market.bll[0].Btn_buy);
		Assert.Equal("본인 물품은 구매하실 수 없습니다.", Game.Banner);
		Account(game, "bob", "Bob", Lv5, "0:0_0_3:1");
		// This registers bob's listing on the server directly: `i3` kind, `i4` item, `i5` count
		// and `i6` a price of 500, more RP than alice holds.
		game.Server.Handle(47, new Dictionary<string, string> { { "i1", "bob" }, { "i2", "pw" }, { "i3", "0" }, { "i4", "0_0_3" }, { "i5", "1" }, { "i6", "500" } });
		game.Do("bm.tabManager 1");
		Press(market.bll[0].Btn_buy);
		Assert.Equal("RP가 부족합니다.", Game.Banner);
	}

	[Fact]
	public void TheMarketServerRefusesALowLevelAndTooManyListings()
	{
		using Game game = Alice(0, "0:0_0_1:9");
		bm market = Game.Get<bm>();
		Press(market.list[0].select);
		game.Do("bm.siInput[0] = 1", "bm.siInput[1] = 10", "bm.regCheckOpen", "bm.Btn_reg");
		Assert.Equal("Lv.5 이상부터 이용이 가능합니다.", Game.Banner);
		game.Server.State.Find("alice").Exp = Lv5;
		for (int i = 0; i < 5; i++)   // listed from another device meanwhile
			game.Server.Handle(47, new Dictionary<string, string> { { "i1", "alice" }, { "i2", "pw" }, { "i3", "0" }, { "i4", "0_0_1" }, { "i5", "1" }, { "i6", "10" } });
		game.Do("bm.Btn_reg");
		Assert.Equal("더 이상 등록 하실 수 없습니다.", Game.Banner);
		Assert.Equal(5, game.Server.State.Listings.Count);
	}

	[Fact]
	public void AnExpiredListingIsReclaimedFromTheLog()
	{
		using Game game = Alice(Lv5, "0:0_0_1:1");
		bm market = Game.Get<bm>();
		Press(market.list[0].select);
		game.Do("bm.siInput[0] = 1", "bm.siInput[1] = 10", "bm.regCheckOpen", "bm.Btn_reg");
		// Replacing `Server.Now` moves the server clock 25 hours ahead, past the listing's 1440
		// minutes. The seller's log row then shows the listing as ended with `label[5]` visible,
		// and `"timeover"` reclaims the rune into the bag.
		game.Server.Now = () => DateTime.Now.AddHours(25);
		game.Do("bm.tabManager 2");
		Assert.Equal("[ff0000]종료[-]", market.bllr[0].label[3].text);
		Assert.True(market.bllr[0].label[5].gameObject.activeSelf);
		Press(() => market.bllr[0].btn_excute("timeover"));
		Assert.Equal("물품을 받았습니다. 가방을 확인해 주세요.", Game.Banner);
		game.Do("profile.tabManager 3");
		Assert.Equal(new[] { "0_0_1 x1" }, Bag());
	}

	[Fact]
	public void AChampionsSkinNotOwnedCannotBeChosen()
	{
		using Game game = Alice();
		ch_mg champions = Game.Get<ch_mg>();
		game.Do("ch_mg.select 0");
		// With no skin owned, the choice is refused. `csTemp` keeps the base skin 0_0 and the
		// panel keeps the base name.
		Press(champions.list[1].select);
		Assert.Equal("보유 중인 스킨이 아닙니다. 구입 하셨다면 가방을 확인해 주세요.", Game.Banner);
		Assert.Equal("0_0", UiManager.GetInst().csTemp);
		Assert.Equal("레온", Game.Get<board>().selectChampLabel[0].text);
	}
}
