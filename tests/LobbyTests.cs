/*
 * Exercises the lobby panels against the game's server. Each test logs Alice in through the login
 * screen, after optionally changing her account on the server first, then presses buttons with
 * Game.Do and checks both the scene's components and the server's State. The server's clock is a
 * lambda over the test's `now` field, so assigning the field moves server time. Client timers
 * advance separately, through Engine.Run and "wait" lines. Where a test must see opened URLs,
 * Engine.Output is redirected into a list, and Game.Dispose sets it back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

// The lobby's own jobs (account, search, history, daily rewards, exploration, notices, free board, links,
// settings, menu): the player logs in and presses the buttons; the web server stand-in answers.
public class LobbyTests
{
	/// <summary>
	/// InLobby(Lv10 - 1) logs Alice in one exp short of level 10, which is what the board refusals
	/// need.
	/// </summary>
	const int Lv10 = 4500;   // account exp at level 10, the level the free board needs

	// The server's clock: fixed, moved on by the tests that wait.
	DateTime now = new DateTime(2024, 5, 1, 12, 0, 0);

	// An account on the server, as sign-up makes it (password "pw").
	static GameServer.Account SignUp(Game game, string id, string nick)
	{
		game.Server.Handle(3, new Dictionary<string, string> { { "i1", id }, { "i2", "pw" }, { "i3", "pw" }, { "i4", nick } });
		return game.Server.State.Find(id);
	}

	// Another client's request for that account (i3, i4, ... in order); returns the reply.
	static string Other(Game game, string id, int request, params string[] fields)
	{
		Dictionary<string, string> f = new Dictionary<string, string> { { "i1", id }, { "i2", "pw" } };
		// Extra fields fill i3 upward in order, so Other(game, "alice", 15, rune.Id) sends the
		// rune id as i3.
		for (int i = 0; i < fields.Length; i++)
			f["i" + (i + 3)] = fields[i];
		return game.Server.Handle(request, f);
	}

	// A game with "alice" (Alice, this exp; setUp may change more first) logged in through the login screen.
	Game InLobby(int exp = 0, Action<GameServer.Account> setUp = null)
	{
		Game game = new Game();
		// The lambda reads the field on every call, so a test that assigns a later `now` moves the
		// server's clock without replacing the delegate.
		game.Server.Now = () => now;
		GameServer.Account alice = SignUp(game, "alice", "Alice");
		alice.Exp = exp;
		// setUp runs before login, so the client starts from the changed account, for example with
		// attendance already claimed or a chat ban in place.
		if (setUp != null)
			setUp(alice);
		game.Do("LoginScreen.lgInput[0] = alice", "LoginScreen.lgInput[1] = pw", "LoginScreen.btn_lg");
		return game;
	}

	static GameServer.Account Alice(Game game) { return game.Server.State.Find("alice"); }

	static List<string> Output()
	{
		List<string> lines = new List<string>();
		// Replaces Engine.Output from this point on, so lines printed before the call are not
		// captured.
		Engine.Output = lines.Add;
		return lines;
	}

	// ---- account ----

	[Fact]
	public void TheAccountTabShowsTheIdAndRegistersAnEmail()
	{
		using Game game = InLobby();
		account acc = Game.Get<account>();
		// Tab 4 of the profile shows the account view. Before any email exists, obj[2] offers
		// registration and the email label stays hidden.
		game.Do("profile.tabManager 4");
		Assert.True(acc.obj[0].activeSelf);
		Assert.Equal("Alice", acc.label[0].text);
		Assert.Equal("alice", acc.label[1].text);
		Assert.True(acc.obj[2].activeSelf);
		Assert.False(acc.label[2].gameObject.activeSelf);

		// The first press sends the confirmation. Only after the server's ConfirmEmail does the
		// second press complete it, swapping obj[2] for obj[3].
		game.Do("account.input[0] = alice@example.com", "account.account_email_auth");
		Assert.Equal("입력하신 이메일로 인증 주소를 보냈습니다. [스팸함도 확인해 주세요]", Game.Banner);
		game.Server.ConfirmEmail(Alice(game));
		game.Do("account.account_email_auth");
		Assert.Equal("이메일 등록 완료!", Game.Banner);
		Assert.Equal("alice@example.com", acc.label[2].text);
		Assert.True(acc.obj[3].activeSelf);
		Assert.False(acc.obj[2].activeSelf);
	}

	[Fact]
	public void EmailAndPasswordRequestsShowTheServersReasons()
	{
		using Game game = InLobby();
		// Each press meets one refusal: a password change before any email, an empty email, then a
		// second send within 60 seconds. The fixed clock never passes those 60 seconds, so the
		// repeated password request is refused the same way.
		game.Do("account.account_password_auth");
		Assert.Equal("이메일을 먼저 등록해야 합니다.", Game.Banner);
		game.Do("account.account_email_auth");
		Assert.Equal("이메일을 입력해 주세요.", Game.Banner);
		game.Do("account.input[0] = alice@example.com", "account.account_email_auth", "account.account_email_auth");
		Assert.Equal("60초 후 인증 주소 발송이 가능합니다.", Game.Banner);

		game.Server.ConfirmEmail(Alice(game));
		game.Do("account.account_password_auth");
		Assert.Equal("변경하실 비밀번호를 입력해 주세요.", Game.Banner);
		game.Do("account.input[1] = newpw", "account.account_password_auth");
		Assert.Equal("등록된 이메일로 비밀번호 변경 요청을 발송하였습니다.", Game.Banner);
		game.Do("account.account_password_auth");
		Assert.Equal("60초 후 비밀번호 변경 요청이 가능합니다.", Game.Banner);
	}

	// ---- player search ----

	[Fact]
	public void SearchingAPlayerShowsTheirLevelTierRecordAndMastery()
	{
		using Game game = InLobby();
		// Exp 4500 gives "Lv.10", and LastSeen two hours before the fixed clock gives "(2시간전)".
		// 150 LP sets the tier label and the icon "2", and the two win counts fill the record
		// line.
		GameServer.Account bob = SignUp(game, "bob", "Bob");
		bob.Exp = Lv10;
		bob.LP = 150;
		bob.NormalWins = 3;
		bob.RankedWins = 2;
		bob.Mastery[0] = 500;
		bob.LastSeen = now.AddHours(-2);
		search_player search = Game.Get<search_player>();
		game.Do("search_player.btn_open", "search_player.btn_search Bob");
		Assert.True(search.obj[4].activeSelf);
		Assert.Equal("Lv.10 Bob [sub](2시간전)[-]", search.label[0].text);
		Assert.Equal("실버", search.label[1].text);
		Assert.Equal("2", search.sprite[0].spriteName);
		Assert.Equal("150 LP", search.label[2].text);
		Assert.Equal("일반 3 승 / 랭크 2 승", search.label[3].text);
		Assert.Equal("1위 [ 50 % ]", search.label[4].text);
		Assert.Equal("1_1", search.list[0].sprite[2].spriteName);
		Assert.Equal("0_1", search.list[1].sprite[2].spriteName);
		game.Do("search_player.btn_close");
		Assert.False(search.obj[0].activeSelf);
	}

	[Fact]
	public void SearchingAnUnknownOrEmptyNameShowsTheNotFoundView()
	{
		using Game game = InLobby();
		search_player search = Game.Get<search_player>();
		game.Do("search_player.btn_open", "search_player.btn_search Nobody");
		Assert.True(search.obj[3].activeSelf);
		Assert.False(search.obj[4].activeSelf);
		game.Do("search_player.btn_open");
		// Program.Press passes an empty argument, which the search treats like an unknown name.
		Program.Press("search_player.btn_search", "");
		Engine.Run(0.5f);
		Assert.True(search.obj[3].activeSelf);
	}

	// ---- history ----

	[Fact]
	public void HistoryShowsWhatTheServerRecordedInEachCategory()
	{
		using Game game = InLobby();
		// Takes the first rune from the server's tables, so the expected history line uses that
		// rune's own name and price.
		GameServer.Rune rune = game.Server.Tables.Runes[0];
		// A rune bought, the attendance claimed and a board post (the games, categories 0 and 1: RoomTests).
		Other(game, "alice", 15, rune.Id);
		Other(game, "alice", 25);
		Other(game, "alice", 5, "안녕하세요");
		history h = Game.Get<history>();
		string[] seen = new string[5];
		// Categories 2 to 4 each hold one entry, so row 0 is shown and row 1 is hidden; every
		// timestamp comes from the fixed clock.
		for (int i = 2; i < 5; i++) {
			game.Do("history.historyList " + i);
			Assert.True(h.list[0].gameObject.activeSelf);
			Assert.False(h.list[1].gameObject.activeSelf);
			Assert.Equal("2024-05-01 12:00", h.list[0].label[0].text);
			seen[i] = h.list[0].label[1].text;
		}
		Assert.Equal("[룬 구매] " + rune.Name + " -" + rune.Price + "IP", seen[2]);
		Assert.Equal("출석 체크 보상 +100IP", seen[3]);
		Assert.Equal("[게시글] 안녕하세요", seen[4]);
	}

	// ---- attendance and review ----

	[Fact]
	public void AttendanceGrantsItsRewardAndOpensThePopup()
	{
		using Game game = InLobby();
		List<string> lines = Output();
		attend at = Game.Get<attend>();
		Assert.Equal(1f, at.sprite[0].alpha);
		// "wait 2" leaves time for the reply and the popup. A fresh account's 3000 IP plus the 100
		// attendance reward gives "3100", which matches the "+100IP" history line.
		game.Do("attend.Btn_attend", "wait 2");
		Assert.Contains("OpenURL http://community.example/attendance", lines);
		Assert.True(at.obj[0].activeSelf);
		Assert.Equal(0.3f, at.sprite[0].alpha);
		Assert.Equal(GameServer.Server.StartIP + GameServer.Server.AttendIP, Alice(game).IP);
		Assert.Equal("3100", Game.Get<UiManager>().info[2]);
		game.Do("attend.close");
		Assert.False(at.obj[0].activeSelf);
	}

	[Fact]
	public void AttendanceClaimedElsewhereTodayShowsAlreadyChecked()
	{
		using Game game = InLobby();
		// Set after login, so the button is still lit and the refusal has to come from the server.
		// The button is dimmed afterwards, and IP is unchanged.
		Alice(game).AttendDay = now.Date;
		game.Do("attend.Btn_attend");
		Assert.Equal("이미 출석체크 하였습니다.", Game.Banner);
		Assert.Equal(0.3f, Game.Get<attend>().sprite[0].alpha);
		Assert.Equal(GameServer.Server.StartIP, Alice(game).IP);
	}

	[Fact]
	public void AnAttendanceClaimedTodayIsDimmedAndSendsNothing()
	{
		using Game game = InLobby(setUp: a => a.AttendDay = now.Date);
		// Set before login, so the button arrives dimmed. The unchanged IP after the press shows
		// that the dimmed button refuses on the client without asking the server.
		Assert.Equal(0.3f, Game.Get<attend>().sprite[0].alpha);
		Alice(game).AttendDay = now.Date.AddDays(-1);   // the server would grant a claim now
		game.Do("attend.Btn_attend");
		Assert.Equal("이미 출석체크 하였습니다.", Game.Banner);
		Assert.Equal(GameServer.Server.StartIP, Alice(game).IP);
	}

	[Fact]
	public void TheReviewRewardIsGrantedOncePerAccount()
	{
		using Game game = InLobby();
		List<string> lines = Output();
		review rv = Game.Get<review>();
		Assert.Equal(1f, rv.sprite[0].alpha);
		// The review button opens the store page and grants ReviewIP once. A second press, after
		// the popup is closed, is refused, and ReviewClaimed stays set.
		game.Do("review.Btn_attend", "wait 2");
		Assert.Contains("OpenURL market://details?id=com.example.game", lines);
		Assert.True(rv.obj[0].activeSelf);
		Assert.Equal(GameServer.Server.StartIP + GameServer.Server.ReviewIP, Alice(game).IP);

		game.Do("review.close", "review.Btn_attend");
		Assert.Equal("이미 리뷰 작성 하였습니다.", Game.Banner);
		Assert.True(Alice(game).ReviewClaimed);
	}

	// ---- exploration reward ----

	[Fact]
	public void AWatchedAdClaimsTheExplorationReward()
	{
		using Game game = InLobby();
		rTime rt = Game.Get<rTime>();
		Assert.True(rt.obj[0].activeSelf);
		// When the ad finishes, one item of kind "1" is granted. Its id chooses the popup's sprite
		// and the name looked up in chestiList, and the claim button obj[0] hides while the next
		// countdown runs.
		game.Do("rTime.onad");
		GameServer.Item found = Alice(game).Items.Single();
		Assert.Equal("1", found.Kind);
		Assert.True(rt.obj[1].activeSelf);
		Assert.Equal(found.ItemId, rt.rrSprite[0].spriteName);
		Assert.Equal(TableManager.GetInst().chestiList.First(c => c.bi[0] == found.ItemId).bi[1], rt.rrLabel[0].text);
		Assert.False(rt.obj[0].activeSelf);
		Assert.Equal("예상 31분", rt.timeLabel.text);
	}

	[Fact]
	public void ASkippedAdFindsNothing()
	{
		using Game game = InLobby();
		// StandInResult set to Skipped makes the ad end unwatched, so the server grants nothing.
		Advertisement.StandInResult = ShowResult.Skipped;
		game.Do("rTime.onad");
		Assert.Equal("아무것도 발견하지 못했습니다.[sub]1", Game.Banner);
		Assert.Empty(Alice(game).Items);
	}

	[Fact]
	public void WhileExploringTheClaimWaitsForTheCountdown()
	{
		using Game game = InLobby(setUp: a => { a.NextRewardAt = now.AddSeconds(60); Advertisement.StandInReady = false; });
		// NextRewardAt is 60 seconds ahead and no ad is ready at login, so the label shows the
		// resting text and pressing gets the exploring refusal.
		rTime rt = Game.Get<rTime>();
		Assert.Equal("휴식중", rt.timeLabel.text);
		game.Do("rTime.onad");
		Assert.Equal("탐험중 입니다.", Game.Banner);
		Assert.False(rt.obj[0].activeSelf);

		// The ad is made ready and the server clock moves the same 60 seconds the client waits, so
		// both agree the countdown has ended and obj[0] returns.
		Advertisement.StandInReady = true;
		now = now.AddSeconds(60);
		game.Do("wait 63");
		Assert.True(rt.obj[0].activeSelf);
	}

	[Fact]
	public void ARewardTakenElsewhereShowsNothingFoundYet()
	{
		using Game game = InLobby();
		// The server's reward time is pushed 600 seconds ahead after login. The client still
		// offers the claim, but the server refuses it, and the button hides.
		Alice(game).NextRewardAt = now.AddSeconds(600);
		game.Do("rTime.onad");
		Assert.Equal("아직 아무것도 발견하지 못했습니다.[sub]0", Game.Banner);
		Assert.False(Game.Get<rTime>().obj[0].activeSelf);
		Assert.Empty(Alice(game).Items);
	}

	// ---- notices ----

	[Fact]
	public void NoticesFillTheBoardAndThePopupStepsThroughThem()
	{
		using Game game = InLobby();
		List<string> lines = Output();
		board b = Game.Get<board>();
		noticeManager notices = Game.Get<noticeManager>();
		// The board rows take their titles from the server's notices rows, with a colour prefix.
		Assert.Equal("[00ffd5]서버 점검 안내", b.noticeList[0].label[0].text);
		Assert.Equal("[00ffd5]신규 챔피언 출시", b.noticeList[1].label[0].text);

		// The popup steps through one notice per OK. The first OK opens no URL; the last one opens
		// the second notice's link and closes the popup.
		game.Do("noticeManager.noticeView");
		Assert.True(notices.noticeObj.activeSelf);
		Assert.Equal("서버 점검 안내", notices.label[0].text);
		Assert.Equal("확인", notices.label[2].text);
		game.Do("noticeManager.btn_ok");
		Assert.Equal("신규 챔피언 출시", notices.label[0].text);
		Assert.Empty(lines);
		game.Do("noticeManager.btn_ok");
		Assert.Equal(new[] { "OpenURL http://community.example/notice/2" }, lines);
		Assert.False(notices.noticeObj.activeSelf);

		// Clicking a board row opens its link again, which makes two output lines.
		b.noticeList[1].url();
		Assert.Equal(2, lines.Count);
		game.Do("wait 1");   // two seconds after the first notices arrived
		Assert.Contains("fullfn", GameObject.Find("UserInfo").GetComponent<UserInfoStandIn>().Received);
	}

	// ---- free board ----

	[Fact]
	public void APostWrittenAppearsOnTheFreeBoard()
	{
		using Game game = InLobby(Lv10);
		SignUp(game, "bob", "Bob");
		// Bob's post is stored through the server before the board opens, and three seconds run
		// before the board is opened.
		Other(game, "bob", 5, "첫 글");
		board b = Game.Get<board>();
		game.Do("wait 3", "board.bObjOpen");
		Assert.True(b.bObj[0].activeSelf);
		Assert.Equal("첫 글", b.list[0].label[0].text);
		Assert.Equal("Bob", b.list[0].label[1].text);
		Assert.False(b.list[1].gameObject.activeSelf);

		// bOpen shows a preview of the text. btn_write then posts it, clears the field and lists
		// the new post on top, stamped with the fixed clock's time, above Bob's earlier one.
		game.Do("board.writeInput = 안녕하세요 여러분", "board.bOpen");
		Assert.True(b.obj[1].activeSelf);
		Assert.Equal("안녕하세요 여러분", b.bLabel[0].text);
		game.Do("board.btn_write");
		Assert.False(b.obj[1].activeSelf);
		Assert.Equal("", b.writeInput.value);
		Assert.Equal("안녕하세요 여러분", b.list[0].label[0].text);
		Assert.Equal("Alice", b.list[0].label[1].text);
		Assert.Equal("2024-05-01 12:00", b.list[0].label[2].text);
		Assert.Equal("첫 글", b.list[1].label[0].text);
	}

	[Fact]
	public void BelowLevel10TheBoardStaysClosedAndNothingIsPosted()
	{
		using Game game = InLobby(Lv10 - 1);
		board b = Game.Get<board>();
		// At 4499 exp Alice is level 9. Opening the board and posting each show their own refusal,
		// and the server stores no post.
		game.Do("board.bObjOpen");
		Assert.Equal("Lv.10 이상부터 자유 게시판 이용이 가능합니다.", Game.Banner);
		Assert.False(b.bObj[0].activeSelf);
		game.Do("board.writeInput = hi", "board.btn_write");
		Assert.Equal("Lv.10 이상부터 게시판 이용이 가능합니다.", Game.Banner);
		Assert.Empty(game.Server.State.Posts);
	}

	[Fact]
	public void AChatBanKeepsTheBoardClosedAndShowsTheSecondsLeft()
	{
		using Game game = InLobby(Lv10, a => a.ChatBanUntil = now.AddSeconds(600));
		// The ban ends 600 seconds after the fixed clock, so the banner shows exactly 600 seconds
		// left.
		game.Do("board.bObjOpen");
		Assert.Equal("채팅 금지 상태 입니다. (남은 시간 600초)", Game.Banner);
		Assert.False(Game.Get<board>().bObj[0].activeSelf);
	}

	[Fact]
	public void APostRefusedForAChatBanShowsTheSecondsLeft()
	{
		using Game game = InLobby(Lv10);
		game.Do("board.bObjOpen");
		// The ban is set after the board has opened, so opening succeeds and only the post meets
		// it, still counted from the fixed clock.
		Alice(game).ChatBanUntil = now.AddSeconds(300);
		game.Do("board.writeInput = hi", "board.btn_write");
		Assert.Equal("채팅 금지 상태 입니다. (남은 시간 300초)", Game.Banner);
		Assert.Empty(game.Server.State.Posts);
	}

	[Fact]
	public void AnEmptyPostShowsNothingToPost()
	{
		using Game game = InLobby(Lv10);
		// An empty field refuses both the preview and the post.
		game.Do("board.bObjOpen", "board.bOpen");
		Assert.Equal("등록할 내용이 없습니다.", Game.Banner);
		Assert.False(Game.Get<board>().obj[1].activeSelf);
		game.Do("board.btn_write");
		Assert.Equal("등록할 내용이 없습니다.", Game.Banner);
		Assert.Empty(game.Server.State.Posts);
	}

	// ---- link list ----

	[Fact]
	public void TheLinkListShowsTheServersLinksAndOpensThem()
	{
		using Game game = InLobby();
		List<string> lines = Output();
		swad links = Game.Get<swad>();
		// The server's links rows fill the list. With two links the third row stays hidden, and
		// clicking row 1 opens its URL.
		game.Do("swad.ar");
		Assert.True(links.obj[0].activeSelf);
		Assert.Equal("공식 커뮤니티", links.list[0].label[0].text);
		Assert.Equal("소식과 공략", links.list[0].label[1].text);
		Assert.Equal("출석 이벤트", links.list[1].label[0].text);
		Assert.False(links.list[2].gameObject.activeSelf);
		links.list[1].OnClick();
		Assert.Equal(new[] { "OpenURL http://community.example/attendance" }, lines);
		game.Do("swad.close");
		Assert.False(links.obj[0].activeSelf);
	}

	// ---- settings, profile tabs, menu, entry, fps ----

	[Fact]
	public void SoundAndGraphicsSettingsAreShownAndKeptForTheNextStart()
	{
		// The first game's prefs folder is handed to the second Game, so the second start reads
		// back the saved sound, graphics and volume settings.
		string prefs;
		using (Game game = InLobby()) {
			board b = Game.Get<board>();
			Assert.Equal("사운드 ON", b.bgmLabel.text);
			game.Do("board.btn_Volume");
			Assert.Equal("사운드 OFF", b.bgmLabel.text);
			// Turning sound off sets the listener volume to 0. After setVolume 0.5 it reads 0.2 to
			// four decimal places, while 0.5 is what is stored under bgm_volume.
			Assert.Equal(0f, AudioListener.volume);
			game.Do("board.btn_Graphic", "board.setVolume 0.5");
			Assert.Equal("그래픽 Lv.1", b.graphicLabel.text);
			Assert.True(b.mapObj[1].activeSelf);
			Assert.False(b.mapObj[0].activeSelf);
			Assert.Equal(0.2f, AudioListener.volume, 4);
			prefs = game.Prefs;
		}
		using Game next = new Game(prefs);
		board nb = Game.Get<board>();
		Assert.Equal("사운드 OFF", nb.bgmLabel.text);
		Assert.Equal("그래픽 Lv.1", nb.graphicLabel.text);
		Assert.True(nb.mapObj[1].activeSelf);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("bgm_volume"));
	}

	[Fact]
	public void ProfileTabsShowOneTabAtATimeAndLoadTheBag()
	{
		using Game game = InLobby();
		// Gives Alice two of item "c0" of kind "1" on the server; opening tab 3 loads the bag, so
		// its first row shows them.
		game.Server.State.Give(Alice(game), "1", "c0", 2);
		profile p = Game.Get<profile>();
		game.Do("profile.tabManager 3");
		Assert.True(p.tabObj[3].activeSelf);
		Assert.False(p.tabObj[1].activeSelf);
		Assert.Equal("c0", Game.Get<piv>().list[0].sprite[1].spriteName);
		Assert.Equal("2", Game.Get<piv>().list[0].label[0].text);
		game.Do("profile.tabManager 2");
		Assert.True(p.tabObj[2].activeSelf);
		Assert.False(p.tabObj[3].activeSelf);
	}

	[Fact]
	public void TheMenuClosesLeavesAndExits()
	{
		using Game game = InLobby();
		GameObject menuObj = Game.Get<DataConverter>().menuObj;
		menuObj.SetActive(true);
		game.Do("menu.close");
		Assert.False(menuObj.activeSelf);
		// After two leave presses, both the leave and viewCount prefs read 1.
		game.Do("menu.leave", "menu.leave");
		Assert.Equal(1, PlayerPrefs.GetInt("leave"));
		Assert.Equal(1, PlayerPrefs.GetInt("viewCount"));
		game.Do("menu.ExitGame");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ChangingChannelMovesToTheAuxiliaryChannelAndBack()
	{
		using Game game = InLobby();
		// The first change moves to channel 998, which the label shows as 999. The second change
		// goes back to the label's channel 1. "wait 1" lets the connection settle and the loading
		// view close.
		game.Do("menu.channelChange", "wait 1");
		Assert.Equal(998, Game.Get<channel>().currentChannel);
		Assert.True(PhotonNetwork.connected);
		Assert.False(Game.Get<loading>().obj[0].activeSelf);
		Assert.StartsWith("v1.0 999채널 ", Game.Get<GameManager>().playerCountLabel.text);
		game.Do("menu.channelChange", "wait 1");
		Assert.StartsWith("v1.0 1채널 ", Game.Get<GameManager>().playerCountLabel.text);
	}

	[Fact]
	public void ResetGoesBackToTheLoginScreen()
	{
		using Game game = InLobby();
		// Reset disconnects, hides the lobby and shows the login screen with the id still filled
		// in.
		game.Do("menu.reset", "wait 3");
		Assert.False(PhotonNetwork.connected);
		Assert.True(Game.Get<LoginScreen>().obj[0].activeSelf);
		Assert.False(Game.Get<UiManager>().lobbyObj.activeSelf);
		Assert.Equal("alice", Game.Get<LoginScreen>().lgInput[0].value);
	}

	[Fact]
	public void TheEventEntryButtonOpensAndClosesItsPanel()
	{
		using Game game = InLobby();
		// The same button toggles the panel open and shut.
		game.Do("entry.btn_entry");
		Assert.True(Game.Get<entry>().obj[0].activeSelf);
		game.Do("entry.btn_entry");
		Assert.False(Game.Get<entry>().obj[0].activeSelf);
	}

	[Fact]
	public void InARoomTheFpsLabelShowsTheFrameRateAndPing()
	{
		using Game game = InLobby();
		// Outside a room the fps label is empty. After a room is created on the selected channel,
		// it shows the frame rate and ping.
		Assert.Equal("", Game.Get<fps>().fpsLabel.text);
		game.Do("ch_mg.select 0", "roomlist.nameInput = room", "roomlist.createRoom", "wait 2");
		Assert.Equal("fps 50   0 ms", Game.Get<fps>().fpsLabel.text);
	}

	// ---- friend panels, offer and RP top-up ----

	[Fact]
	public void TheStartPanelAndTheBoardCloseTheFriendPanels()
	{
		using Game game = InLobby(Lv10);
		// Lv10 lets the board open. Both friend panels are forced open; openStart closes both of
		// them, and opening the board closes obj[0] again.
		Friend friend = Game.Get<Friend>();
		board b = Game.Get<board>();
		friend.obj[0].SetActive(true);
		friend.obj[1].SetActive(true);
		game.Do("board.openStart");
		Assert.True(b.sObj[0].activeSelf);
		Assert.False(friend.obj[0].activeSelf);
		Assert.False(friend.obj[1].activeSelf);

		friend.obj[0].SetActive(true);
		game.Do("board.closeStart", "board.bObjOpen");
		Assert.True(b.bObj[0].activeSelf);
		Assert.False(friend.obj[0].activeSelf);
	}

	[Fact]
	public void TheOfferAndRpTopUpButtonsOpenTheirPopups()
	{
		using Game game = InLobby();
		// The offer sends "viewpop" to the UserInfo object's component. bm.rpOpen opens the ad
		// popup and leaves the RP panel closed.
		game.Do("board.offer");
		Assert.Contains("viewpop", GameObject.Find("UserInfo").GetComponent<UserInfoStandIn>().Received);
		game.Do("bm.rpOpen");
		Assert.True(Game.Get<adpop>().obj.activeSelf);
		Assert.False(Game.Get<bm>().rpObj.activeSelf);
	}
}
