/*
 * Drives the clan panel and the ranking tabs through a Game, with other accounts acting by calling
 * Server.Handle directly, as a second client would. The helpers build each fixture in a fixed
 * order: request 3 signs an account up, 65 founds a clan, 66 invites by nickname and 67 accepts by
 * clan name. The panel is opened only after that, so its first load already sees the server state.
 * The player's own presses go through Game.Do, which lets half a second run after each line.
 * Assertions then read the scene's components and the server's State directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The clan panel and the rankings between accounts of the server stand-in: the player logs in and presses the buttons;
// another player acts by sending its requests to the same server (Server.Handle), as a second client would.
public class ClanTests
{
	/// <summary>
	/// A founder below this exp gets the low-level refusal in the creation theory, so every helper
	/// that founds a clan gives the founder this much.
	/// </summary>
	const int Lv5 = 1000;   // account exp at level 5, the level a clan founder needs

	// An account on the server (as sign-up makes it) with this exp.
	static GameServer.Account Account(Game game, string id, string nick, int exp = 0)
	{
		// Sign-up sends the password twice (i2 and i3) and the nickname as i4; every later request
		// for the account reuses "pw" as i2.
		game.Server.Handle(3, new Dictionary<string, string> { { "i1", id }, { "i2", "pw" }, { "i3", "pw" }, { "i4", nick } });
		GameServer.Account a = game.Server.State.Find(id);
		// Exp is written straight into server state after sign-up, so the client sees it only when
		// it next logs in or fetches.
		a.Exp = exp;
		return a;
	}

	// Another client's request for that account, e.g. Other(game, "bob", 66, "Alice"); returns the reply code.
	static string Other(Game game, string id, int request, string i3 = null)
	{
		// i1 and i2 identify the account on every request. The one optional argument goes in i3:
		// the clan name for 65 and 67, or a nickname for 66.
		Dictionary<string, string> f = new Dictionary<string, string> { { "i1", id }, { "i2", "pw" } };
		if (i3 != null)
			f["i3"] = i3;
		return game.Server.Handle(request, f);
	}

	// A game with the player logged in as "alice" (Alice).
	static Game AliceInLobby(int exp = Lv5)
	{
		Game game = new Game();
		// The account exists on the server before the login screen is driven, so logging in as
		// "alice" with "pw" succeeds; the default exp lets her found clans.
		Account(game, "alice", "Alice", exp);
		game.Do("LoginScreen.lgInput[0] = alice", "LoginScreen.lgInput[1] = pw", "LoginScreen.btn_lg");
		return game;
	}

	// Alice leads "Wolves" with Bob as a member (both made through the server); the clan panel is open.
	static Game AliceLeadsWolvesWithBob()
	{
		Game game = AliceInLobby();
		Account(game, "bob", "Bob");
		// The order matters: the clan must exist before 66 can invite into it, and Bob can accept
		// (67) only an invitation already sent. Opening the panel last makes it load both members.
		Other(game, "alice", 65, "Wolves");
		Other(game, "alice", 66, "Bob");
		Other(game, "bob", 67, "Wolves");
		game.Do("clan.myClanInfo");
		return game;
	}

	// Bob (level 5) founds "Wolves" and invites Alice.
	static void BobInvitesAlice(Game game)
	{
		// Without level-5 exp, request 65 would be refused and no invitation would follow.
		Account(game, "bob", "Bob", Lv5);
		Other(game, "bob", 65, "Wolves");
		Other(game, "bob", 66, "Alice");
	}

	// Bob leads "Wolves" with Alice as a member; the clan panel is open.
	static Game AliceInBobsClan()
	{
		Game game = AliceInLobby();
		BobInvitesAlice(game);
		// Alice accepts through the server rather than the panel, so the panel opened next shows
		// her as a plain member of Bob's clan.
		Other(game, "alice", 67, "Wolves");
		game.Do("clan.myClanInfo");
		return game;
	}

	/// <summary>
	/// Looks up the scene's clan component on each use, so a test always reads the current panel.
	/// </summary>
	static clan Clan { get { return Game.Get<clan>(); } }

	// The shown member rows: "label0|label1|label2".
	static string[] Members()
	{
		// Hidden rows are filtered out, so the result holds just the member rows the panel shows,
		// in row order.
		return Clan.memberList.Where(m => m.gameObject.activeSelf)
			.Select(m => m.label[0].text + "|" + m.label[1].text + "|" + m.label[2].text).ToArray();
	}

	// ---- one test a job ----

	[Fact]
	public void WithoutAClanThePanelListsThePendingInvitations()
	{
		using Game game = AliceInLobby();
		BobInvitesAlice(game);

		// With no clan, opening shows the no-clan view (obj[0]) with one invitation row; the
		// second row stays hidden because only one invitation is pending.
		game.Do("clan.myClanInfo");
		Assert.True(Clan.obj[0].activeSelf);
		Assert.False(Clan.obj[1].activeSelf);
		Assert.Equal("Wolves", Clan.inviteList[0].label[0].text);
		Assert.True(Clan.inviteList[0].gameObject.activeSelf);
		Assert.False(Clan.inviteList[1].gameObject.activeSelf);

		// Pressing the same button again closes the panel it opened.
		game.Do("clan.myClanInfo");
		Assert.False(Clan.obj[0].activeSelf);
	}

	/// <summary>
	/// Bob's LastSeen is set three days back while Alice is online, so his row reads "3일" and hers
	/// shows as connected. At level 1 the cap is 10 members, which gives "2 / [sub]10 명".
	/// </summary>
	[Fact]
	public void TheClanViewShowsNameNoticeLevelAndMembersWithTheirRankAndLastSeen()
	{
		using Game game = AliceInLobby();
		Account(game, "bob", "Bob");
		Other(game, "alice", 65, "Wolves");
		Other(game, "alice", 73, "Welcome");
		Other(game, "alice", 66, "Bob");
		Other(game, "bob", 67, "Wolves");
		game.Server.State.Find("bob").LastSeen = System.DateTime.Now.AddDays(-3);

		game.Do("clan.myClanInfo", "clan.tabManager_info 0");
		Assert.True(Clan.obj[1].activeSelf);
		Assert.True(Clan.tabObj[0].activeSelf);
		Assert.Equal("Wolves", Clan.mainLabel[0].text);
		Assert.Equal("Welcome", Clan.mainLabel[1].text);
		Assert.Equal("Lv.1", Clan.mainLabel[2].text);
		Assert.Equal("2 / [sub]10 명", Clan.mainLabel[3].text);
		Assert.Equal("Alice", Clan.mainLabel[4].text);
		Assert.Equal(new[] { "Lv.5 Alice|클랜장|접속중", "Lv.1 Bob|클랜원|3일" }, Members());
		// obj2[0] shows here, where Alice leads, and is hidden in the tests where she is a member
		// or has handed over leadership.
		Assert.True(Clan.obj2[0].activeSelf);

		// closeAll hides the clan view and the open tab together.
		game.Do("clan.closeAll");
		Assert.False(Clan.obj[1].activeSelf);
		Assert.False(Clan.tabObj[0].activeSelf);
	}

	/// <summary>
	/// A fresh account holds 100 RP (the RP ranking shows Alice at 100), and founding leaves
	/// info[7] at "0". The creation theory shows that 99 RP is refused.
	/// </summary>
	[Fact]
	public void CreatingAClanOpensItAndSpendsTheRP()
	{
		using Game game = AliceInLobby();
		game.Do("clan.myClanInfo", "clan.createInput = Wolves", "clan.btn_clan_create");
		Assert.Equal("성공적으로 클랜을 만들었습니다.", Game.Banner);
		Assert.True(Clan.obj[1].activeSelf);
		Assert.Equal("Wolves", Clan.mainLabel[0].text);
		Assert.Equal(new[] { "Lv.5 Alice|클랜장|접속중" }, Members());
		Assert.Equal("0", Game.Get<UiManager>().info[7]);
	}

	[Fact]
	public void InvitingAPlayerSendsThemTheInvitation()
	{
		using Game game = AliceLeadsWolvesWithBob();
		Account(game, "carol", "Carol");
		// The invitation is sent by nickname. On success the field is cleared and the server adds
		// the clan's name to Carol's Invites.
		game.Do("clan.inviteInput = Carol", "clan.btn_clan_invite");
		Assert.Equal("클랜 초대장을 보냈습니다.", Game.Banner);
		Assert.Equal("", Clan.inviteInput.value);
		Assert.Equal(new[] { "Wolves" }, game.Server.State.Find("carol").Invites);
	}

	[Fact]
	public void AcceptingAnInvitationJoinsTheClan()
	{
		using Game game = AliceInLobby();
		BobInvitesAlice(game);
		// clan_invite_list.btn_ok accepts the first invitation row; the view then switches to the
		// clan, with Bob as leader in the first row.
		game.Do("clan.myClanInfo", "clan_invite_list.btn_ok");
		Assert.Equal("클랜에 가입했습니다.", Game.Banner);
		Assert.True(Clan.obj[1].activeSelf);
		Assert.Equal(new[] { "Lv.5 Bob|클랜장|접속중", "Lv.5 Alice|클랜원|접속중" }, Members());
		Assert.False(Clan.obj2[0].activeSelf);
	}

	[Fact]
	public void RejectingAnInvitationRemovesIt()
	{
		using Game game = AliceInLobby();
		BobInvitesAlice(game);
		// Rejecting keeps the no-clan view but empties both the invitation row and the server-side
		// Invites list.
		game.Do("clan.myClanInfo", "clan_invite_list.btn_reject");
		Assert.Equal("클랜 초대를 거절했습니다.", Game.Banner);
		Assert.True(Clan.obj[0].activeSelf);
		Assert.False(Clan.inviteList[0].gameObject.activeSelf);
		Assert.Empty(game.Server.State.Find("alice").Invites);
	}

	/// <summary>
	/// Alice has 1500 RP and gives 1200, which leaves "300". The clan goes from 0 to 1200 points.
	/// That reaches level 2 and raises the member cap from 10 to 15. The panel shows 200 of that
	/// level's 2000 points, and 200 / 2000 = 10 %. The first member row's score reads 1200.
	/// </summary>
	[Fact]
	public void DonatingRPRaisesTheClanPointsAndTheMembersScore()
	{
		using Game game = AliceInBobsClan();
		game.Server.State.Find("alice").RP = 1500;
		// The donate button passes its amount field.
		game.Do("clan.tabManager_info 0", "clan.studyList[0].input[0] = 1200", "clan.btn_clan_study_donate_0 clan.studyList[0].input[0]");
		Assert.Equal("기부하였습니다.", Game.Banner);
		Assert.Equal("", Clan.studyList[0].input[0].value);
		Assert.Equal("Lv.2", Clan.mainLabel[2].text);
		Assert.Equal("클랜 레벨 Lv.2", Clan.studyList[0].label[0].text);
		Assert.Equal("10 %", Clan.studyList[0].label[1].text);
		Assert.Equal("200 / 2000", Clan.studyList[0].label[2].text);
		Assert.Equal("2 / [sub]15 명", Clan.mainLabel[3].text);
		Assert.Equal("1200", Clan.memberList[0].label[3].text);
		Assert.Equal("300", Game.Get<UiManager>().info[7]);
	}

	[Fact]
	public void LeavingTheClanShowsTheNoClanView()
	{
		using Game game = AliceInBobsClan();
		// Bob leads, so Alice may leave, and Wolves keeps Bob as its only member.
		game.Do("clan.btn_clan_out");
		Assert.Equal("클랜을 탈퇴하였습니다.", Game.Banner);
		Assert.True(Clan.obj[0].activeSelf);
		Assert.False(Clan.obj[1].activeSelf);
		Assert.Single(game.Server.State.FindClan("Wolves").Members);
	}

	[Fact]
	public void KickingAMemberRemovesTheirRow()
	{
		using Game game = AliceLeadsWolvesWithBob();
		// Kicking by nickname clears Bob's Clan on the server and drops his row from the panel.
		game.Do("clan.banInput = Bob", "clan.btn_clan_ban");
		Assert.Equal("클랜원을 강퇴하였습니다.", Game.Banner);
		Assert.Equal(new[] { "Lv.5 Alice|클랜장|접속중" }, Members());
		Assert.Null(game.Server.State.Find("bob").Clan);
	}

	[Fact]
	public void PostingANoticeShowsItInThePanel()
	{
		using Game game = AliceLeadsWolvesWithBob();
		// The posted text replaces the panel's notice label, and the field is cleared.
		game.Do("clan.noticeInput = Practice at nine", "clan.btn_clan_notice");
		Assert.Equal("공지를 작성하였습니다.", Game.Banner);
		Assert.Equal("Practice at nine", Clan.mainLabel[1].text);
		Assert.Equal("", Clan.noticeInput.value);
	}

	[Fact]
	public void ASentChatMessageAppearsInTheBottomRow()
	{
		using Game game = AliceLeadsWolvesWithBob();
		game.Do("clan.tabManager_info 1", "clan.chatInput = hello", "clan.btn_clan_chat_send");
		// Rows fill from the bottom: the newest message takes the last row, and with only one
		// message the row above stays hidden. The label begins with markup around the nickname, so
		// only its end is compared.
		clan_chat_list bottom = Clan.chatList[Clan.chatList.Length - 1];
		Assert.EndsWith("]Alice[-] [ffffff]: hello", bottom.label[0].text);
		Assert.True(bottom.gameObject.activeSelf);
		Assert.False(Clan.chatList[Clan.chatList.Length - 2].gameObject.activeSelf);
		Assert.Equal("", Clan.chatInput.value);
	}

	[Fact]
	public void TheOpenChatTabShowsAnotherMembersMessageWithinThreeSeconds()
	{
		using Game game = AliceLeadsWolvesWithBob();
		// With LP 350, Bob's chat line is expected to carry the icon "3".
		game.Server.State.Find("bob").LP = 350;
		game.Do("clan.tabManager_info 1");
		// Bob's message reaches the server directly, so only the open tab's polling can bring it
		// to Alice's panel; 3.1 seconds covers the three-second window.
		Other(game, "bob", 74, "hi all");
		Engine.Run(3.1f);
		clan_chat_list bottom = Clan.chatList[Clan.chatList.Length - 1];
		Assert.EndsWith("Bob[-] [ffffff]: hi all", bottom.label[0].text);
		Assert.Equal("3", bottom.sprite[0].spriteName);
	}

	[Fact]
	public void HandingOverLeadershipMakesTheOldLeaderAManager()
	{
		using Game game = AliceLeadsWolvesWithBob();
		// Bob becomes leader and Alice becomes manager. obj2[0] hides because Alice no longer
		// leads.
		game.Do("clan.delegateInput = Bob", "clan.btn_clan_delegate");
		Assert.Equal("클랜장을 위임 하였습니다.", Game.Banner);
		Assert.Equal(new[] { "Lv.5 Alice|클랜 관리자|접속중", "Lv.1 Bob|클랜장|접속중" }, Members());
		Assert.False(Clan.obj2[0].activeSelf);
	}

	// ---- the checks and reply codes the jobs rest on ----

	[Theory]
	[InlineData("clan.btn_clan_create", 65, "클랜명을 입력해 주세요.")]
	[InlineData("clan.btn_clan_invite", 66, "초대할 플레이어 닉네임을 입력해 주세요.")]
	[InlineData("clan.btn_clan_ban", 71, "강퇴할 플레이어 닉네임을 입력해 주세요.")]
	[InlineData("clan.btn_clan_notice", 73, "공지 내용을 입력해 주세요.")]
	[InlineData("clan.btn_clan_chat_send", 74, "대화 내용을 입력해 주세요.")]
	[InlineData("clan.btn_clan_delegate", 76, "위임할 플레이어 닉네임을 입력해 주세요.")]
	public void AnEmptyFieldAsksForItAndSendsNothing(string button, int request, string message)
	{
		using Game game = AliceLeadsWolvesWithBob();
		// Program.Do presses the button without running frames. The assertions then read
		// TableManager's csw entry at the request the button would send, which must stay false,
		// and the banner that asks for the field.
		Program.Do(button);
		Assert.False(TableManager.GetInst().csw[request]);
		Assert.Equal(message, Game.Banner);
	}

	/// <summary>
	/// Each case changes one condition of a founding that would otherwise pass. Bob already owns
	/// "Wolves"; the space makes "Wolves Den" invalid; "low" logs Alice in with 0 exp; "poor"
	/// leaves her 99 RP; "member" has her join Wolves first. Her server-side Clan stays null except
	/// in the member case.
	/// </summary>
	[Theory]
	[InlineData("bob", "Wolves", "클랜명이 이미 존재합니다.")]           // dupl
	[InlineData("bob", "Wolves Den", "클랜명은 한글, 영어, 숫자만 사용 가능합니다.")]   // invalid
	[InlineData("low", "Bears", "클랜을 생성하기에는 레벨이 낮습니다.")]  // exp
	[InlineData("poor", "Bears", "RP가 부족합니다.")]                    // rp
	[InlineData("member", "Bears", "이미 클랜에 가입중 입니다.")]         // already
	public void CreatingAClanIsRefusedForATakenOrBadNameALowLevelTooLittleRPOrAClanMember(string who, string name, string message)
	{
		using Game game = AliceInLobby(who == "low" ? 0 : Lv5);
		Account(game, "bob", "Bob", Lv5);
		Other(game, "bob", 65, "Wolves");
		if (who == "poor")
			game.Server.State.Find("alice").RP = 99;
		if (who == "member") {
			Other(game, "bob", 66, "Alice");
			Other(game, "alice", 67, "Wolves");
		}
		game.Do("clan.createInput = " + name, "clan.btn_clan_create");
		Assert.Equal(message, Game.Banner);
		Assert.Equal(who == "member" ? "Wolves" : null, game.Server.State.Find("alice").Clan);
	}

	/// <summary>
	/// Carol already has a pending invitation, so inviting her again is refused. For Dave, members
	/// M0 to M7 join first, so Wolves holds 2 + 8 = 10, the level-1 cap. Carol and Dave both exist,
	/// so only "Nobody" is unknown.
	/// </summary>
	[Theory]
	[InlineData("Alice", "본인을 초대할 수 없습니다.")]              // me
	[InlineData("Nobody", "해당 플레이어를 찾을 수 없습니다.")]       // noexist
	[InlineData("Bob", "해당 플레이어는 이미 클랜에 가입중 입니다.")]  // already
	[InlineData("Carol", "이미 초대 하였습니다.")]                     // invite
	[InlineData("Dave", "클랜에 인원이 가득찼습니다.")]                // full
	public void InvitingIsRefusedForOneselfAStrangerAMemberAnInvitedPlayerOrAFullClan(string nick, string message)
	{
		using Game game = AliceLeadsWolvesWithBob();
		Account(game, "carol", "Carol");
		Account(game, "dave", "Dave");
		Other(game, "alice", 66, "Carol");
		if (nick == "Dave")
			for (int i = 0; i < 8; i++) {
				Account(game, "m" + i, "M" + i);
				Other(game, "alice", 66, "M" + i);
				Other(game, "m" + i, 67, "Wolves");
			}
		game.Do("clan.inviteInput = " + nick, "clan.btn_clan_invite");
		Assert.Equal(message, Game.Banner);
	}

	[Theory]
	[InlineData("clan.inviteInput = Carol", "clan.btn_clan_invite", "클랜장만 초대가 가능합니다.")]
	[InlineData("clan.banInput = Bob", "clan.btn_clan_ban", "클랜장만 강퇴가 가능합니다.")]
	[InlineData("clan.noticeInput = hi", "clan.btn_clan_notice", "클랜장만 공지 작성이 가능합니다.")]
	[InlineData("clan.delegateInput = Bob", "clan.btn_clan_delegate", "클랜장만 위임이 가능합니다.")]
	[InlineData("clan.btn_clan_out", "wait 0", "클랜장은 탈퇴할 수 없습니다.")]
	public void LeaderCommandsAreTheLeadersOnlyAndTheLeaderCannotLeave(string line1, string line2, string message)
	{
		// Leaving is tried with Alice as leader. The four leader commands are tried with Alice as
		// a member of Bob's clan. "wait 0" fills the second line for the single-press case, and
		// Wolves keeps two members in every case.
		bool asLeader = line1 == "clan.btn_clan_out";
		using Game game = asLeader ? AliceLeadsWolvesWithBob() : AliceInBobsClan();
		Account(game, "carol", "Carol");
		game.Do(line1, line2);
		Assert.Equal(message, Game.Banner);
		Assert.Equal(2, game.Server.State.FindClan("Wolves").Members.Count);
	}

	[Theory]
	[InlineData("clan.banInput = Carol", "clan.btn_clan_ban", "해당 플레이어를 찾을 수 없습니다.")]
	[InlineData("clan.banInput = Alice", "clan.btn_clan_ban", "본인을 강퇴할 수 없습니다.")]
	[InlineData("clan.delegateInput = Carol", "clan.btn_clan_delegate", "해당 플레이어를 찾을 수 없습니다.")]
	[InlineData("clan.delegateInput = Alice", "clan.btn_clan_delegate", "본인을 위임할 수 없습니다.")]
	public void KickAndHandOverNeedAnotherMemberOfTheClan(string line1, string line2, string message)
	{
		using Game game = AliceLeadsWolvesWithBob();
		// Carol exists but is not in Wolves, so kicking her or handing over to her is refused as
		// not found. Naming Alice herself gets its own refusal. The rank-0 member stays Alice in
		// every case.
		Account(game, "carol", "Carol");
		game.Do(line1, line2);
		Assert.Equal(message, Game.Banner);
		Assert.Equal("Alice", game.Server.State.FindClan("Wolves").Members.Single(m => m.Rank == 0).Account.Nickname);
	}

	[Theory]
	[InlineData("", "기부 금액을 입력해 주세요.")]   // input
	[InlineData("101", "RP가 부족합니다.")]           // rp
	public void DonatingNeedsAnAmountTheRPCovers(string amount, string message)
	{
		using Game game = AliceInBobsClan();
		// As a member of Bob's clan, Alice still holds the fresh account's 100 RP, so 101 is one
		// too many; an empty field asks for an amount. The donate method is called with the field,
		// as the button passes it, and then half a second runs. The clan's Points stay 0.
		game.Do("clan_study_list.input[0] = " + amount);
		Clan.btn_clan_study_donate_0(Clan.studyList[0].input[0]);
		game.Do("wait 0.5");
		Assert.Equal(message, Game.Banner);
		Assert.Equal(0, game.Server.State.FindClan("Wolves").Points);
	}

	[Fact]
	public void AcceptingIsRefusedWhenTheInvitingClanIsFull()
	{
		using Game game = AliceInLobby();
		BobInvitesAlice(game);
		// Bob plus nine members reaches the level-1 cap of 10. Alice's acceptance of the earlier
		// invitation is therefore refused, and her Clan stays null.
		for (int i = 0; i < 9; i++) {
			Account(game, "m" + i, "M" + i);
			Other(game, "bob", 66, "M" + i);
			Other(game, "m" + i, 67, "Wolves");
		}
		game.Do("clan.myClanInfo", "clan_invite_list.btn_ok");
		Assert.Equal("클랜에 인원이 가득찼습니다.", Game.Banner);
		Assert.Null(game.Server.State.Find("alice").Clan);
	}

	[Fact]
	public void ASecondChatMessageBeforeTheNextPollMustWait()
	{
		using Game game = AliceLeadsWolvesWithBob();
		// The second press comes half a second after the first, before the chat poll, and is
		// refused. The field keeps "two", since an empty field would send nothing. So the press
		// after "wait 3" sends it, and the server then holds two messages.
		game.Do("clan.tabManager_info 1", "clan.chatInput = one", "clan.btn_clan_chat_send", "clan.chatInput = two", "clan.btn_clan_chat_send");
		Assert.Equal("잠시후 보내실 수 있습니다.", Game.Banner);
		Assert.Single(game.Server.State.FindClan("Wolves").Chat);
		game.Do("wait 3", "clan.btn_clan_chat_send");
		Assert.Equal(2, game.Server.State.FindClan("Wolves").Chat.Count);
	}

	// ---- rankings ----

	// Alice (the player), Bob and Carol with different records, and two clans: Wolves (Bob, 1200 points) and Bears.
	static Game ThreePlayersAndTwoClans()
	{
		// Exp 0, 1000 and 1500 give Alice Lv.1, Bob Lv.5 and Carol Lv.6. Alice keeps the fresh
		// account's 3000 IP and 100 RP. Bob is raised to 5000 IP, and Carol is set to 900 RP after
		// founding Bears, so her founding cost does not show. Wolves' 1200 points make it Lv.2,
		// while Bears stays at 0.
		Game game = AliceInLobby(0);
		GameServer.Account bob = Account(game, "bob", "Bob", Lv5), carol = Account(game, "carol", "Carol", 1500);
		bob.LP = 350; carol.LP = 1200;
		bob.Mastery[3] = 500; carol.Mastery[0] = 200;
		carol.NormalWins = 7; bob.NormalWins = 2;
		bob.RankedWins = 4;
		bob.IP = 5000;
		// Gives Carol four of item "1_2_3" of kind "0", which tab 5 counts as "4 개 보유".
		game.Server.State.Give(carol, "0", "1_2_3", 4);
		Other(game, "bob", 65, "Wolves");
		game.Server.State.FindClan("Wolves").Points = 1200;
		Other(game, "carol", 65, "Bears");
		carol.RP = 900;
		return game;
	}

	// The shown player rows: "name|rank|value".
	internal static string[] Rows(bool clans = false)
	{
		// Clan rows read the label2 set, player rows read label, and hidden rows are left out.
		return Game.Get<ranking>().list.Where(r => r.gameObject.activeSelf)
			.Select(r => clans ? r.label2[0].text + "|" + r.label2[1].text + "|" + r.label2[2].text
				: r.label[0].text + "|" + r.label[1].text + "|" + r.label[2].text).ToArray();
	}

	/// <summary>
	/// Each tab sorts by its own value, so the top two change from case to case. For example, tab 4
	/// puts Bob's 5000 IP above Alice's 3000. Three accounts exist, so every player tab shows three
	/// rows.
	/// </summary>
	[Theory]
	[InlineData("1", "Bob|1위|500 XP", "Carol|2위|200 XP")]
	[InlineData("2", "Carol|1위|7 회", "Bob|2위|2 회")]
	[InlineData("3", "Bob|1위|4 회", "Alice|2위|0 회")]
	[InlineData("4", "Bob|1위|5000 IP", "Alice|2위|3000 IP")]
	[InlineData("5", "Carol|1위|4 개 보유", "Alice|2위|0 개 보유")]
	[InlineData("6", "Carol|1위|900 RP", "Alice|2위|100 RP")]
	[InlineData("7", "Carol|1위|Lv.6", "Bob|2위|Lv.5")]
	public void EachPlayerRankingTabListsThePlayersByItsValue(string tab, string first, string second)
	{
		using Game game = ThreePlayersAndTwoClans();
		game.Do("ranking.tabManager " + tab);
		string[] rows = Rows();
		Assert.Equal(3, rows.Length);
		Assert.Equal(first, rows[0]);
		Assert.Equal(second, rows[1]);
	}

	[Fact]
	public void TheLPLadderShowsWhenThePlayerComesBackToItsTab()
	{
		using Game game = ThreePlayersAndTwoClans();
		// The LP ladder is tab 0. Leaving it for tab 4 and coming back must show it again, and
		// Carol's 1200 LP gets the icon "5".
		game.Do("ranking.tabManager 4", "ranking.tabManager 0");
		Assert.Equal(new[] { "Carol|1위|1200 LP", "Bob|2위|350 LP", "Alice|3위|0 LP" }, Rows());
		Assert.Equal("5", Game.Get<ranking>().list[0].sprite[0].spriteName);
	}

	[Fact]
	public void ChoosingTheOpenTabAgainFetchesNothing()
	{
		using Game game = ThreePlayersAndTwoClans();
		// After tab 6 is open, Bob's RP is raised to 5000 on the server. Choosing tab 6 again
		// sends no request 52, and half a second later Carol still heads the list, so the old rows
		// are kept.
		game.Do("ranking.tabManager 6");
		game.Server.State.Find("bob").RP = 5000;
		Program.Do("ranking.tabManager 6");
		Assert.False(TableManager.GetInst().csw[52]);
		Engine.Run(0.5f);
		Assert.StartsWith("Carol|1위", Rows()[0]);
	}

	[Fact]
	public void TheClanTabRanksClansByPoints()
	{
		using Game game = ThreePlayersAndTwoClans();
		// Clan rows rank by points and take their level from the same points, so Wolves at 1200
		// shows Lv.2.
		game.Do("ranking.tabManager 9");
		Assert.Equal(new[] { "Lv.2 Wolves|1위|1200 CP", "Lv.1 Bears|2위|0 CP" }, Rows(true));
		Assert.True(Game.Get<ranking>().list[0].obj[1].activeSelf);
	}

	[Fact]
	public void TheChampionTabRanksPlayersByTheChosenChampionsExp()
	{
		using Game game = ThreePlayersAndTwoClans();
		// Tab 8 shows the champion picker (cObj) instead of rows. Choosing icon 3 dims the other
		// icons to 0.3 alpha. Bob's 500 XP on champion 3 heads the list, and the next row shows 0
		// XP, since no one else has mastery on it.
		game.Do("ranking.tabManager 8");
		ranking r = Game.Get<ranking>();
		Assert.True(r.cObj.activeSelf);
		// The icon's button passes the icon itself.
		r.clist[3].view_champ_rank(r.clist[3]);
		Engine.Run(0.5f);
		Assert.Equal(1f, r.clist[3].sprite[0].alpha);
		Assert.Equal(0.3f, r.clist[0].sprite[0].alpha);
		Assert.Equal("Bob|1위|500 XP", Rows()[0]);
		Assert.Equal("0 XP", r.list[1].label[2].text);
	}
}
