/*
 * Drives the login screen through Game.Do commands and checks what the client shows and sends. It
 * covers table loading at start, sign-up followed by log-in into the lobby, and refusals for
 * missing tables, empty fields or a wrong password. It also checks the saved id and password
 * coming back from prefs on the next start, and the link buttons. SignUp and LogIn are the shared
 * helpers, and each test creates and disposes its own Game in a using block.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginTests
{
	/// <summary>
	/// Opens the sign-up form, fills the id, the password twice (fields 1 and 2) and the nickname,
	/// then presses register. The commands run in order, so the form is open before its fields are
	/// set.
	/// </summary>
	internal static void SignUp(Game game, string id, string password, string nickname)
	{
		game.Do("LoginScreen.btn_open", "LoginScreen.rgInput[0] = " + id, "LoginScreen.rgInput[1] = " + password,
			"LoginScreen.rgInput[2] = " + password, "LoginScreen.rgInput[3] = " + nickname, "LoginScreen.btn_rg");
	}

	/// <summary>
	/// Fills the id and password fields of the log-in form and presses its button. The form on
	/// obj[0] must already be showing, as it is after start or after SignUp.
	/// </summary>
	internal static void LogIn(Game game, string id, string password)
	{
		game.Do("LoginScreen.lgInput[0] = " + id, "LoginScreen.lgInput[1] = " + password, "LoginScreen.btn_lg");
	}

	[Fact]
	public void StartReachesTheLoginScreenWithTheTablesLoaded()
	{
		using Game game = new Game();
		// Once the default start has run, tableCheck reports the tables as loaded, and ciList
		// holds 26 entries from them.
		Assert.True(TableManager.GetInst().tableCheck());
		Assert.Equal(26, TableManager.GetInst().ciList.Count);
		// The login panel is up and the lobby stays hidden until a log-in succeeds.
		Assert.True(Game.Get<LoginScreen>().obj[0].activeSelf);
		Assert.False(Game.Get<UiManager>().lobbyObj.activeSelf);
		Assert.Equal("업데이트가 필요합니다. [sub](v1.0)", Game.Get<LoginScreen>().updateLabel.text);
	}

	[Fact]
	public void SignUpThenLogInLandsInTheLobbyWithThePlayersState()
	{
		using Game game = new Game();
		SignUp(game, "alice", "pw1234", "Alice");
		// Sign-up alone does not enter the lobby: the banner asks for a log-in and the login panel
		// stays up.
		Assert.Equal("회원가입이 완료되었습니다. 로그인해 주세요.", Game.Banner);
		Assert.True(Game.Get<LoginScreen>().obj[0].activeSelf);

		LogIn(game, "alice", "pw1234");
		UiManager ui = Game.Get<UiManager>();
		Assert.True(ui.lobbyObj.activeSelf);
		Assert.False(Game.Get<LoginScreen>().obj[0].activeSelf);
		// info holds the profile from the server's answer: index 0 the id, 3 the nickname, and 6
		// the uid as text, matched against the server state's own record.
		Assert.Equal("alice", ui.info[0]);
		Assert.Equal("Alice", ui.info[3]);
		Assert.Equal(game.Server.State.Find("alice").Uid.ToString(), ui.info[6]);
		// A successful log-in also names the network player after the nickname and connects, and
		// the channel label is filled.
		Assert.Equal("Alice", PhotonNetwork.playerName);
		Assert.True(PhotonNetwork.connected);
		Assert.StartsWith("v1.0 1채널", Game.Get<GameManager>().playerCountLabel.text);
	}

	[Fact]
	public void LoginBeforeTheTablesArriveShowsTheWaitingMessageAndSendsNothing()
	{
		using Game game = new Game(run: false);
		Engine.RunUntil(() => LoginScreen.GetInst() != null, 5f);
		Program.Do("LoginScreen.lgInput[0] = alice");
		Program.Do("LoginScreen.lgInput[1] = pw1234");
		Program.Do("LoginScreen.btn_lg");
		Assert.False(TableManager.GetInst().csw[2]);
		Assert.StartsWith("게임 정보를 받는 중입니다.", Game.Banner);
	}

	[Fact]
	public void AnEmptyFieldSendsNothing()
	{
		using Game game = new Game();
		// Only the id is filled, so the log-in is refused before sending. The sign-up below leaves
		// fields 2 and 3 empty, so csw[3] stays false and the server has no record of bob.
		game.Do("LoginScreen.lgInput[0] = alice", "LoginScreen.btn_lg");
		Assert.False(TableManager.GetInst().csw[2]);
		game.Do("LoginScreen.btn_open", "LoginScreen.rgInput[0] = bob", "LoginScreen.rgInput[1] = pw", "LoginScreen.btn_rg");
		Assert.False(TableManager.GetInst().csw[3]);
		Assert.Null(game.Server.State.Find("bob"));
	}

	[Fact]
	public void AWrongPasswordShowsTheServersAnswer()
	{
		using Game game = new Game();
		SignUp(game, "alice", "pw1234", "Alice");
		// The banner carries the server's reply, and the lobby stays hidden.
		LogIn(game, "alice", "nope");
		Assert.Equal("비밀번호가 일치하지 않습니다.", Game.Banner);
		Assert.False(Game.Get<UiManager>().lobbyObj.activeSelf);
	}

	[Fact]
	public void TheSavedIdComesBackOnTheNextStart()
	{
		// prefs is copied out of the first Game before it is disposed and handed to the second,
		// which plays the next start of the client.
		string prefs;
		using (Game game = new Game()) {
			SignUp(game, "alice", "pw1234", "Alice");
			LogIn(game, "alice", "pw1234");
			prefs = game.Prefs;
		}
		using Game next = new Game(prefs);
		Assert.Equal("alice", Game.Get<LoginScreen>().lgInput[0].value);
		Assert.Equal("pw1234", Game.Get<LoginScreen>().lgInput[1].value);
	}

	[Fact]
	public void TheLinksOpenTheirPagesAndAccountSearchIsNotReady()
	{
		using Game game = new Game();
		List<string> lines = new List<string>();
		// Engine.Output collects the engine's printed lines, so each link button adds one OpenURL
		// line, in press order.
		Engine.Output = lines.Add;
		game.Do("LoginScreen.btn_cafe", "LoginScreen.btn_google", "LoginScreen.btn_apk", "LoginScreen.btn_search");
		Assert.Equal(new[] { "OpenURL http://community.example/game", "OpenURL market://details?id=com.example.game",
			"OpenURL https://downloads.example/game.apk" }, lines);
		// The search button opens nothing and only posts the not-ready banner.
		Assert.Equal("준비중 입니다.", Game.Banner);
	}
}
