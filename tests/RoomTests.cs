/*
 * Tests for the room flow as seen from one logged-in client, alice: the lobby room lists, creating
 * and joining rooms, the start countdown, chat, the end of a match and its records, and the rules
 * that refuse a room or a start. Each test builds a fresh Game, runs Lobby first, since the server
 * account has to exist and be logged in, and then drives the UI through game.Do command strings.
 * Other players and rooms are added through PhotonStandIn. The static helpers are shared steps
 * that later tests chain: Finished builds on Lobby, CreateRoom and Join, and History and Ranking
 * read the screens only after btn_leave.
 */
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomTests
{
	/// <summary>
	/// Keys passed to AddRoom as the room's lobby-visible properties; Props fills the same seven
	/// keys.
	/// </summary>
	static readonly string[] Expose = { "Mode", "Password", "LP_UP", "LP_DOWN", "Mode2", "seqG", "State" };

	// The properties a room made by another client carries (as roomlist.createRoom / btn_fight set them).
	static Hashtable Props(string mode, string password = "", string state = "0", int lpUp = -99999, int lpDown = 99999)
	{
		// The default LP_UP of -99999 and LP_DOWN of 99999 make a ranked room whose range the
		// ranked test accepts; the range test narrows it to 100 and 200 to get a room that is
		// skipped.
		return new Hashtable { { "Mode", mode }, { "Password", password }, { "LP_UP", lpUp }, { "LP_DOWN", lpDown }, { "Mode2", "1" },
			{ "seqG", "" }, { "State", state } };
	}

	// Signs up and logs in as alice; before: what the server keeps for the account before the login (mastery, chat ban).
	static void Lobby(Game game, System.Action<GameServer.Account> before = null)
	{
		// Registration comes first so the account exists when before runs; btn_open and btn_rg
		// sign up with the password typed twice.
		game.Do("LoginScreen.btn_open", "LoginScreen.rgInput[0] = alice", "LoginScreen.rgInput[1] = pw", "LoginScreen.rgInput[2] = pw",
			"LoginScreen.rgInput[3] = Alice", "LoginScreen.btn_rg");
		// Runs between sign-up and login, so whatever it writes to the server account (mastery, a
		// chat ban) is what the login loads.
		before?.Invoke(game.Server.State.Find("alice"));
		// The one second wait lets the login finish before the caller's next step.
		game.Do("LoginScreen.lgInput[0] = alice", "LoginScreen.lgInput[1] = pw", "LoginScreen.btn_lg", "wait 1");
	}

	// Champion 0 at mastery Lv.1 (tables: 500 exp), which ranked games ask for.
	static void MasteryLv1(GameServer.Account account)
	{
		// 500 is exactly the threshold: RankedGameNeedsChampionMasteryLevelOne uses 499 and is
		// refused.
		account.Mastery[0] = 500;
	}

	// Picks champion 0 and creates a normal room from the start panel.
	static void CreateRoom(Game game, string title = "방", string password = "")
	{
		// With the default empty password the room is public; TheMasterMakesAPasswordRoomPublic
		// passes "1234" to get a private one.
		game.Do("ch_mg.select 0", "board.openStart", "board.nGame", "roomlist.nameInput = " + title, "roomlist.passInput = " + password,
			"roomlist.createRoom", "wait 1");
	}

	// Another client joins the room with champion 1, through the start's line.
	static PlayerController Join(Game game, string name)
	{
		// The trailing 1 is the champion the joining client picks.
		game.Do("join " + name + " 1");
		// Takes the last entry of pObjList, so the joined player has to be the most recently added
		// controller.
		return Manager.pObjList.Last();
	}

	/// <summary>
	/// Looks the manager up on every use instead of caching it, so each test sees its own Game's
	/// instance.
	/// </summary>
	static GameManager Manager { get { return Game.Get<GameManager>(); } }

	/// <summary>
	/// Name, message and system text of the newest chat row joined by "|": "Alice|안녕|" is a player
	/// line, "||공지" a system notice.
	/// </summary>
	static string LastChat { get { chat_list row = Manager.chat_list.Last(); return row.label[0].text + "|" + row.label[1].text + "|" + row.label[2].text; } }

	// ---- the jobs ----

	[Fact]
	public void RoomListShowsWaitingNormalRoomsJoinableFirstWithColouredNamesAndCounts()
	{
		using Game game = new Game();
		// Six of the seven rooms carry Props; of these only the four waiting normal ones get rows.
		Lobby(game);
		// The closed room is added with open set to false, so it lists last of the four.
		PhotonStandIn.AddRoom("닫힌방#10001", 6, Props("nGame"), Expose, 2).open = false;
		// Two of two players makes this room full.
		PhotonStandIn.AddRoom("가득찬방#10002", 2, Props("nGame"), Expose, 2);
		PhotonStandIn.AddRoom("공개방#10003", 6, Props("nGame"), Expose, 2);
		PhotonStandIn.AddRoom("비밀방#10004", 6, Props("nGame", "1234"), Expose, 1);
		PhotonStandIn.AddRoom("Room#10005", 6, Props("rGame"), Expose, 1);
		// State "1" is a match already under way, so it gets no row.
		PhotonStandIn.AddRoom("전투중#10006", 6, Props("nGame", state: "1"), Expose, 2);
		// With null properties and no exposed keys the room has no Mode, and no row.
		PhotonStandIn.AddRoom("Room#10007", 10, null, null, 1);   // made by rl.createRoom: no properties, so not listed
		game.Do("board.openStart", "board.nGame");

		roomlist_list[] rows = Game.Get<roomlist>().list;
		// Only active rows count; joinable rooms come first (public, then password), then the full
		// one, then the closed one.
		Assert.Equal(new[] { "공개방", "비밀방", "가득찬방", "닫힌방" }, rows.Where(r => r.gameObject.activeSelf).Select(r => r.label[0].text));
		// Cyan marks the public room's title and yellow the private one.
		Assert.Equal(Color.cyan, rows[0].label[0].color);
		Assert.Equal(Color.yellow, rows[1].label[0].color);
		Assert.Equal("[2 / 6]", rows[0].label[1].text);
		Assert.Equal("[2 / 2]", rows[2].label[1].text);
		// obj[2] is shown on the full room's row and obj[1] on the closed room's row.
		Assert.True(rows[2].obj[2].activeSelf);
		Assert.True(rows[3].obj[1].activeSelf);
		// 4 matches the normal rooms listed and 1 the single rGame room.
		Assert.Equal(new[] { 4, 1 }, Game.Get<roomlist>().roomCount.Take(2));
		// The label shows 7, every room added here, the unlisted ones included.
		Assert.Equal("7", Game.Get<roomlist>().roomCountLabel.text);
	}

	[Fact]
	public void CreatingANormalRoomEntersItWithItsSettings()
	{
		using Game game = new Game();
		Lobby(game);
		// No wait yet, so the loading label can be checked while the join is still pending.
		game.Do("ch_mg.select 0", "board.openStart", "board.nGame", "roomlist.nameInput = 즐겜", "roomlist.passInput = 1234", "roomlist.createRoom");
		Assert.Equal("방 입장중 입니다.", Game.Get<loading>().label.text);
		game.Do("wait 1");

		Room room = PhotonNetwork.room;
		Assert.StartsWith("즐겜#", room.name);
		Assert.Equal(6, room.maxPlayers);
		Assert.Equal("nGame", room.customProperties["Mode"]);
		Assert.Equal("1234", room.customProperties["Password"]);
		Assert.Equal("1", room.customProperties["Mode2"]);
		Assert.Equal("0", room.customProperties["State"]);
		// seqG is seqTemp with each entry followed by "/", for example 3, 1 gives "3/1/".
		Assert.Equal(string.Concat(Game.Get<mg_gate>().seqTemp.Select(n => n + "/")), room.customProperties["seqG"]);
		Assert.False(Game.Get<loading>().obj[0].activeSelf);
		Assert.False(Game.Get<board>().sObj[0].activeSelf);
		Assert.Equal(roomState.ReadyState, Manager.roomState);
		// The scoreboard button counts the players in the room, here alice only.
		Assert.Equal("점수판(1)", Manager.eLabel.text);
	}

	[Fact]
	public void JoiningAPublicRoomFromTheListShowsItsInfoAndEntersIt()
	{
		using Game game = new Game();
		Lobby(game);
		PhotonStandIn.AddRoom("공개방#10003", 6, Props("nGame"), Expose, 1);
		// enterRoom opens the info panel for the room; nothing is joined until roomlist.enter.
		game.Do("ch_mg.select 0", "board.openStart", "board.nGame", "roomlist_list.enterRoom");
		roomlist list = Game.Get<roomlist>();
		Assert.Equal("공개방", list.riLabel[0].text);
		Assert.Equal("[1 / 6]", list.riLabel[1].text);
		Assert.Equal("공개", list.riLabel[2].text);
		Assert.True(list.riObj[0].activeSelf);

		game.Do("roomlist.enter", "wait 1");
		Assert.Equal("공개방#10003", PhotonNetwork.room.name);
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Assert.NotNull(Manager.player);
	}

	[Fact]
	public void TheOlderListCreatesARoomAndJoinsOneByItsName()
	{
		using Game game = new Game();
		Lobby(game);
		// The older list keeps a fixed 30 rows.
		Assert.Equal(30, Game.Get<rl>().list.Length);
		game.Do("rl.tabManager 1");
		Assert.True(Game.Get<rl>().tabObj[1].activeSelf);
		Assert.False(Game.Get<rl>().tabObj[0].activeSelf);

		game.Do("ch_mg.select 0", "rl.createRoom", "wait 1");
		// rl.createRoom names the room "Room#…" with 10 places, unlike roomlist's 6.
		Assert.StartsWith("Room#", PhotonNetwork.room.name);
		Assert.Equal(10, PhotonNetwork.room.maxPlayers);

		game.Do("GameManager.btn_leave", "wait 1");
		PhotonStandIn.AddRoom("Room#20002", 10, null, null, 1);
		rl_l row = Game.Get<rl>().list[0];
		row.label[0].text = "Room#20002";
		row.enter();
		game.Do("wait 1");
		Assert.Equal("Room#20002", PhotonNetwork.room.name);
	}

	[Fact]
	public void RankedGameJoinsAnOpenRankedRoomInTheLPRange()
	{
		using Game game = new Game();
		Lobby(game, MasteryLv1);
		// No Mode property, so the ranked search does not take this room even though it was added
		// first.
		PhotonStandIn.AddRoom("Room#30002", 10, null, null, 1);   // rl.createRoom's: passed over
		PhotonStandIn.AddRoom("Room#30003", 6, Props("rGame"), Expose, 1);
		// board.rGame searches and joins on its own; there is no list step.
		game.Do("ch_mg.select 0", "board.openStart", "board.rGame", "wait 1");
		Assert.Equal("Room#30003", PhotonNetwork.room.name);
		Assert.False(Game.Get<board>().sObj[0].activeSelf);
	}

	[Fact]
	public void JoiningARoomSpawnsTheChosenChampionWithCameraHPBarAndMinimapDot()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		GameObject player = Manager.player;
		Assert.Equal("0", player.GetComponent<PlayerController>().PlayerInfo[0]);
		Assert.True(player.GetComponent<PhotonView>().isMine);
		Assert.Same(player.GetComponent<PlayerController>(), Manager.LocalPlayerController);
		Assert.Same(player.transform, CameraController.GetInst().trans[1]);
		UIFollowTarget bar = Manager.LocalPlayerController.bar_hp.GetComponent<UIFollowTarget>();
		// The HP bar is moved under "UI Root" and follows barPosition, so it stays over the
		// player.
		Assert.Same(GameObject.Find("UI Root").transform, bar.transform.parent);
		Assert.EndsWith("Alice", bar.nameLabel.text);
		Assert.Same(Manager.LocalPlayerController.barPosition.transform, bar.target);
		Assert.Same(Manager.positionParent, Manager.LocalPlayerController.positionSprite.transform.parent);
		game.Do("wait 1");
		// After a second the camera rig is on the player, within 0.1 units.
		Assert.True(Vector3.Distance(CameraController.GetInst().trans[0].position, player.transform.position) < 0.1f);
	}

	[Fact]
	public void ReadyAndStartAssignTeamsAndCountDownToTheBattle()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		PlayerController bob = Join(game, "Bob");
		game.Do("GameManager.btn_ready");
		Assert.True(Manager.LocalPlayerController.ready);
		// Cyan on rew_label[1] shows the ready state.
		Assert.Equal(Color.cyan, Manager.rew_label[1].color);

		game.Do("GameManager.sBtn_excute");
		// Five seconds of player checks come before teams are dealt.
		Assert.Equal("플레이어 확인중 입니다.", Game.Banner);
		game.Do("wait 5");
		Assert.NotEqual(TeamSide.none, Manager.LocalPlayerController.team);
		// Two players end up on opposite teams.
		Assert.NotEqual(Manager.LocalPlayerController.team, bob.team);
		Assert.Contains("초 후 전투가 시작됩니다.", Game.Banner);
		game.Do("wait 10");
		Assert.Equal(roomState.Playing, Manager.roomState);
		Assert.Equal("전투가 시작되었습니다.", Game.Banner);
		// Once Playing, the room is closed and State becomes "1", which is why a started room
		// drops out of the list.
		Assert.False(PhotonNetwork.room.open);
		Assert.Equal("1", PhotonNetwork.room.customProperties["State"]);
		game.Do("GameManager.gameTimeManager");
		// Right after the start the match clock reads under ten seconds.
		Assert.Matches("^00 : 0[0-9]$", Manager.rew_label[2].text);
	}

	[Fact]
	public void ARankedRoomStartsByItselfOnceEnoughPlayersAreIn()
	{
		using Game game = new Game();
		Lobby(game, MasteryLv1);
		// No openStart: the ranked button works from the board directly.
		game.Do("ch_mg.select 0", "board.rGame", "wait 1");
		Assert.Equal("rGame", PhotonNetwork.room.customProperties["Mode"]);
		Assert.True(Manager.rGameObj.activeSelf);
		Assert.StartsWith("게임 시작 준비중 입니다.", Manager.rGameLabel.text);
		// With no start button pressed, the ranked room reaches Playing within 16 seconds.
		game.Do("wait 16");
		Assert.Equal(roomState.Playing, Manager.roomState);
	}

	[Fact]
	public void TheMasterMakesAPasswordRoomPublic()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game, "비밀", "1234");
		Assert.True(Manager.publicRoomBtn.activeSelf);
		game.Do("GameManager.publicRoom");
		// Making the room public empties Password and hides the button.
		Assert.Equal("", PhotonNetwork.room.customProperties["Password"]);
		Assert.False(Manager.publicRoomBtn.activeSelf);
	}

	[Fact]
	public void RoomChatShowsOwnAndOthersLinesAndSystemNotices()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		PlayerController bob = Join(game, "Bob");
		game.Do("GameManager.chat_input 안녕");
		Assert.Equal("Alice|안녕|", LastChat);
		// Bob's line arrives as a chatStore call from his owner, as another client would send it.
		PhotonStandIn.RpcFrom(bob.view.owner, Manager.photonView, "chatStore", "Bob", "반가워", "", 0);
		Assert.Equal("Bob|반가워|", LastChat);
		game.Do("GameManager.system_input 공지");
		Assert.Equal("||공지", LastChat);
		Assert.Equal("공지", Game.Banner);
	}

	[Fact]
	public void TurningAllChatOffHidesPlayersLinesAndIsRemembered()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		game.Do("GameManager.chat_input 안녕", "GameManager.aclock");
		Assert.Equal("대화 끄기", Manager.chat_lock_label[0].text);
		// The setting is saved to PlayerPrefs as 0 under game_all_chat.
		Assert.Equal(0, PlayerPrefs.GetInt("game_all_chat"));
		// With all chat off, player lines are shown blank; the system column is empty too.
		Assert.Equal("||", LastChat);
		game.Do("GameManager.aclock");
		Assert.Equal("대화 켜기", Manager.chat_lock_label[0].text);
		// Turning it back on shows the line again, so lines are kept while hidden.
		Assert.Equal("Alice|안녕|", LastChat);
	}

	[Fact]
	public void ScoreboardListsThePlayersAndJoinAndLeaveAreAnnounced()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		Join(game, "Bob");
		game.Do("wait 1");
		// The join notice appears after a one second wait.
		Assert.Equal("Bob님이 입장 하였습니다.", Game.Banner);
		game.Do("wait 2", "GameManager.btn_more", "GameManager.entryPanelOn");
		Assert.Equal("점수판(2)", Manager.eLabel.text);
		// Labels start with a space, and are sorted since the row order is not fixed.
		Assert.Equal(new[] { " Alice", " Bob" }, Manager.rew_list.Take(2).Select(r => r.label[6].text).OrderBy(t => t));
		Assert.True(Manager.plObj[0].activeSelf);
		Assert.True(Manager.entryPanel.gameObject.activeSelf);
		game.Do("GameManager.entryPanelOff");
		Assert.False(Manager.entryPanel.gameObject.activeSelf);

		game.Do("leave Bob", "wait 1");
		// Leaving brings both the notice and a lower count.
		Assert.Equal("Bob님이 퇴장 하였습니다.", Game.Banner);
		Assert.Equal("점수판(1)", Manager.eLabel.text);
	}

	// alice's room with Bob, started; Bob's team reaches the end score, 8 coins.
	static void Finished(Game game)
	{
		Lobby(game);
		CreateRoom(game);
		PlayerController bob = Join(game, "Bob");
		game.Do("GameManager.sBtn_excute", "wait 16");
		// SendCR with "8" from Bob's view gives his team the end score, so alice's side loses.
		PhotonStandIn.RpcFrom(bob.view.owner, bob.view, "SendCR", "8");
		game.Do("wait 1");
	}

	// In a started match alice kills the map's four gates, each from one unit beside it, and walks onto the coin of 2 that
	// each drops where it fell: 8, the end score.
	static void KillTheGates(Game game)
	{
		// gObj holds one parent per gate; the gate's MobController is on its first child.
		foreach (GameObject parent in Game.Get<mg_gate>().gObj) {
			MobController gate = parent.transform.GetChild(0).GetComponent<MobController>();
			// One unit beside the gate keeps it in reach of the basic attack.
			Manager.player.transform.position = gate.transform.position + new Vector3(1, 0, 0);
			// At most 12 attacks, half a second apart, so a gate that never falls stops the loop
			// after 6 seconds and the coin lookup below throws.
			for (int i = 0; i < 12 && !gate.deadsw; i++)
				game.Do("key A", "wait 0.5");
			// The coin is the active CapturePoint within one unit of where the gate stood.
			CapturePoint coin = Manager.crList.First(c => c.gameObject.activeSelf && Vector3.Distance(c.transform.position, gate.transform.position) < 1);
			Manager.player.transform.position = coin.transform.position + new Vector3(1, 0, 0);
			// Standing one unit to the side and holding LeftArrow for half a second walks onto the
			// coin; 4 gates at 2 each give 8.
			game.Do("key LeftArrow 0.5");
		}
		game.Do("wait 1");
	}

	// The shown history rows of a category, after leaving the room.
	static string History(Game game, int category)
	{
		game.Do("history.historyList " + category);
		// Only the first row's label[1] is read, so the newest record has to be listed first.
		return Game.Get<history>().list[0].label[1].text;
	}

	// The shown ranking rows of a tab: "name|rank|value".
	static string[] Ranking(Game game, int tab)
	{
		game.Do("ranking.tabManager " + tab);
		// Reads the rows in the format ClanTests.Rows uses.
		return ClanTests.Rows();
	}

	[Fact]
	public void TheGatesCoinsEndTheMatchAndTheGameIsRecorded()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		Join(game, "Bob");
		game.Do("GameManager.sBtn_excute", "wait 16");
		KillTheGates(game);
		ReportManager result = Game.Get<ReportManager>();
		Assert.Equal(roomState.End, Manager.roomState);
		Assert.True(result.obj[0].activeSelf);
		Assert.True(result.obj[1].activeSelf);   // alice's team won
		// Green 8 for alice's side, red 0 for the other.
		Assert.Equal("[00ff00]8 [ffffff]: [ff0000]0", result.label[0].text);
		// rList[0] and rList[3] are the first row of each team: alice's, then Bob's.
		Assert.Equal(new[] { "Alice", "Bob" }, new[] { result.rList[0].label[0].text, result.rList[3].label[0].text });
		// The account exp is shown in the lobby data before leaving.
		Assert.Equal("100", UiManager.GetInst().info[4]);   // the account exp the game paid, in the lobby at once
		game.Do("GameManager.btn_leave");
		// champion 0, the match's XP (level), combat power and points, first of 2 players
		Assert.Matches(@"^레온 \| \+100XP \| Lv\.[2-9]\([1-9]\d\d\), 전투력 [1-9]\d+, 포인트 [1-9]\d+ \| 1위 \(2인\) \| [01]분 게임$", History(game, 0));
		// Tab 2 is normal wins.
		Assert.Equal(new[] { "Alice|1위|1 회" }, Ranking(game, 2));   // normal wins
	}

	[Fact]
	public void ARankedWinRaisesTheLPAndShowsInTheHistoryAndTheRankings()
	{
		using Game game = new Game();
		// Mastery[1] is set directly because this test plays champion 1.
		Lobby(game, a => a.Mastery[1] = 500);
		game.Do("ch_mg.select 1", "board.rGame", "wait 16");
		KillTheGates(game);
		// info[5] holds the LP gained by the win, 20.
		Assert.Equal("20", UiManager.GetInst().info[5]);
		game.Do("GameManager.btn_leave");
		Assert.Matches(@"^아리아 \| \+100XP, \+20LP \| Lv\.[2-9]\([1-9]\d\d\), 전투력 [1-9]\d+, 포인트 [1-9]\d+ \| 1위 \(1인\) \| [01]분 게임$", History(game, 1));
		// Tab 3 lists ranked wins and tab 0 LP.
		Assert.Equal(new[] { "Alice|1위|1 회" }, Ranking(game, 3));   // ranked wins
		Assert.Equal(new[] { "Alice|1위|20 LP" }, Ranking(game, 0));
		// The mastery rises from 500 to 600 with the ranked win.
		Assert.Equal(600, game.Server.State.Find("alice").Mastery[1]);
	}

	[Fact]
	public void AfterLeavingAFinishedMatchTheNextOneStartsAndEnds()
	{
		using Game game = new Game();
		Finished(game);
		game.Do("GameManager.btn_leave");
		CreateRoom(game);
		Join(game, "Carol");
		game.Do("GameManager.sBtn_excute", "wait 16");
		// Starting a second match after a finished one: the old result window has to stay closed
		// and not take alice out.
		Assert.Equal(roomState.Playing, Manager.roomState);   // the last result window no longer takes alice out at 5 s
		Assert.False(Game.Get<ReportManager>().obj[0].activeSelf);
		KillTheGates(game);
		Assert.True(Game.Get<ReportManager>().obj[1].activeSelf);
		// One record per finished match, so two.
		Assert.Equal(2, game.Server.State.Find("alice").History.Count);
	}

	[Fact]
	public void ReportingAPlayerOnTheResultScreenGreysTheirButton()
	{
		using Game game = new Game();
		Finished(game);
		ReportManager result = Game.Get<ReportManager>();
		// obj[2] rather than obj[1] is shown when the other team won.
		Assert.True(result.obj[2].activeSelf);   // Bob's team won
		result.rList[0].reportOpen();
		// alice's own row stays red after reportOpen; Bob's row turns gray and becomes the report
		// target.
		Assert.Equal(Color.red, result.rList[0].btnLabel[0].color);
		result.rList[3].reportOpen();
		Assert.Equal(Color.gray, result.rList[3].btnLabel[0].color);
		Assert.Same(result.rList[3], result.targetR_list);
		game.Do("ReportManager.close");
		// Closing the report hides the result window.
		Assert.False(result.obj[0].activeSelf);
	}

	[Fact]
	public void LeavingARoomReturnsToTheLobby()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		game.Do("GameManager.btn_leave");
		Assert.Null(PhotonNetwork.room);
		Assert.True(PhotonNetwork.insideLobby);
		Assert.False(Game.Get<loading>().obj[0].activeSelf);
		// Compared with == null, which also holds for a destroyed Unity object.
		Assert.True(Manager.player == null);
		Assert.StartsWith("v1.0 1채널", Manager.playerCountLabel.text);
	}

	[Fact]
	public void ChangingChannelMovesToTheOtherChannelsRooms()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		game.Do("menu.channelChange", "wait 1");
		Assert.Null(PhotonNetwork.room);
		// The channel change lands on channel 998, where no room has been added, so the count is
		// 0.
		Assert.Equal(998, Game.Get<channel>().currentChannel);
		Assert.True(PhotonNetwork.insideLobby);
		Assert.Equal("0", Game.Get<roomlist>().roomCountLabel.text);
		Assert.False(Game.Get<loading>().obj[0].activeSelf);
	}

	// ---- the rules ----

	[Fact]
	public void ARoomNeedsAChampionAndATitle()
	{
		using Game game = new Game();
		Lobby(game);
		game.Do("board.openStart", "board.nGame", "roomlist.nameInput = 방", "roomlist.createRoom");
		// The champion check comes before the title check.
		Assert.Equal("출전하실 챔피언을 선택해 주세요.", Game.Banner);
		game.Do("ch_mg.select 0", "roomlist.nameInput = ", "roomlist.createRoom", "wait 1");
		// An empty title is refused even with a champion chosen, and no room is joined.
		Assert.Equal("방 제목을 입력해주세요.", Game.Banner);
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void APrivateRoomOpensOnlyWithItsPassword()
	{
		using Game game = new Game();
		Lobby(game);
		PhotonStandIn.AddRoom("비밀방#10004", 6, Props("nGame", "1234"), Expose, 1);
		game.Do("ch_mg.select 0", "board.openStart", "board.nGame", "roomlist_list.enterRoom");
		Assert.Equal("비공개", Game.Get<roomlist>().riLabel[2].text);
		// A wrong password is refused on the client, with no room joined.
		game.Do("roomlist.riInput[0] = 0000", "roomlist.enter", "wait 1");
		Assert.Equal("비밀번호가 틀립니다.", Game.Banner);
		Assert.Null(PhotonNetwork.room);
		game.Do("roomlist.riClose");
		Assert.False(Game.Get<roomlist>().riObj[0].activeSelf);
		// The info panel has to be reopened after riClose before the right password can be typed.
		game.Do("roomlist_list.enterRoom");
		game.Do("roomlist.riInput[0] = 1234", "roomlist.enter", "wait 1");
		Assert.Equal("비밀방#10004", PhotonNetwork.room.name);
	}

	[Fact]
	public void TheOlderListRefusesADisabledRow()
	{
		using Game game = new Game();
		Lobby(game);
		rl_l row = Game.Get<rl>().list[0];
		row.label[0].text = "Room#20002";
		// A row with the disabled sprite is refused whatever its title.
		row.sprite[0].spriteName = "Btn2,3_Disabled";
		game.Do("ch_mg.select 0");
		row.enter();
		Assert.Equal("입장 불가.", Game.Banner);
	}

	[Fact]
	public void RankedGameNeedsChampionMasteryLevelOne()
	{
		using Game game = new Game();
		// One exp short of level 1.
		Lobby(game, a => a.Mastery[0] = 499);
		game.Do("ch_mg.select 0", "board.rGame", "wait 1");
		Assert.Equal("출전 챔피언의 숙련도가 Lv.1 부터 랭크게임 입장이 가능합니다.", Game.Banner);
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void RankedGameSkipsRoomsOutsideTheLPRangeAndCreatesItsOwn()
	{
		using Game game = new Game();
		Lobby(game, MasteryLv1);
		PhotonStandIn.AddRoom("Room#30003", 6, Props("rGame", lpUp: 100, lpDown: 200), Expose, 1);
		game.Do("ch_mg.select 0", "board.rGame", "wait 1");
		// The only ranked room is outside alice's LP, so she makes a new rGame room.
		Assert.NotEqual("Room#30003", PhotonNetwork.room.name);
		Assert.Equal("rGame", PhotonNetwork.room.customProperties["Mode"]);
	}

	[Fact]
	public void LeavingARankedRoomMakesThePlayerWaitNinetySecondsToQueueAgain()
	{
		using Game game = new Game();
		Lobby(game, MasteryLv1);
		// After about two seconds of waits since leaving, the 90 second lock shows 88 or 89
		// seconds.
		game.Do("ch_mg.select 0", "board.rGame", "wait 1", "menu.leave", "wait 1", "board.rGame");
		Assert.Matches("^8[89]초 후 랭크게임 입장이 가능합니다.$", Game.Banner);
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void OnlyTwoFourOrSixPlayersCanStartANormalGame()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		Join(game, "Bob");
		Join(game, "Carol");
		// Three players are not 2, 4 or 6, so the start is refused and sTimer stays 0.
		game.Do("GameManager.sBtn_excute", "wait 5");
		Assert.Equal("2명 / 4명 / 6명일 경우만 시작이 가능합니다.", Game.Banner);
		Assert.Equal(0, Manager.sTimer);
	}

	[Fact]
	public void APlayerWhoseLPHasNotArrivedHoldsTheStart()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		PhotonPlayer dave = PhotonStandIn.AddPlayer("Dave");
		// Dave's character comes from his client and sends only his skin, no LP, so the start
		// waits on him.
		PlayerController pc = PhotonStandIn.InstantiateFor(dave, "ch_1", Vector3.zero, Quaternion.identity).GetComponent<PlayerController>();
		PhotonStandIn.RpcFrom(dave, pc.view, "SendSkin", "0");
		game.Do("GameManager.sBtn_excute", "wait 5");
		Assert.Equal("Dave님이 준비중 입니다.", Game.Banner);
	}

	[Fact]
	public void ACancelledSpawnWaitsForTheCreateButton()
	{
		using Game game = new Game();
		Lobby(game);
		game.Do("ch_mg.select 0", "roomlist.nameInput = 방");
		// Program.Do and a 0.1 second run send the cancel while the spawn is still in progress,
		// before CreateRoom's usual wait.
		Program.Do("roomlist.createRoom");
		Engine.Run(0.1f);
		game.Do("GameManager.cancelCreate", "wait 1");
		Assert.NotNull(PhotonNetwork.room);
		Assert.True(Manager.player == null);
		// Pressed twice, createPlayer still yields one player and one controller.
		game.Do("key.createPlayer", "key.createPlayer");
		Assert.NotNull(Manager.player);
		Assert.Single(PhotonNetwork.playerList);
		Assert.Single(Manager.pObjList);
	}

	[Fact]
	public void APlayerWithTheSameNameInTheRoomClosesTheGame()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		Assert.False(Engine.QuitRequested);
		// A second player named Alice makes the client quit within a second.
		Join(game, "Alice");
		game.Do("wait 1");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PausingInAWaitingRoomDisconnectsAndResumingReturnsToTheChannel()
	{
		using Game game = new Game();
		Lobby(game);
		CreateRoom(game);
		// Pause and resume are sent as broadcasts, as Unity would deliver them.
		Engine.Broadcast("OnApplicationPause", true);
		game.Do("wait 1");
		Assert.False(PhotonNetwork.connected);
		Engine.Broadcast("OnApplicationPause", false);
		game.Do("wait 1");
		Assert.True(PhotonNetwork.insideLobby);
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void ABannedPlayersChatIsNotSent()
	{
		using Game game = new Game();
		Lobby(game, a => a.ChatBanUntil = game.Server.Now().AddMinutes(10));
		CreateRoom(game);
		game.Do("GameManager.chat_input 안녕");
		// The ban ends in 600 seconds; 599 is allowed since the clock may pass a second before the
		// chat.
		Assert.Matches("^\\|\\|채팅 금지 상태 입니다. \\(남은 시간 (599|600)초\\)$", LastChat);
		// The banned line is not added to chatList, only the notice.
		Assert.DoesNotContain(Manager.chatList, line => line.Contains("안녕"));
	}
}
