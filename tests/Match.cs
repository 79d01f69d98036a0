// A started match for the match and skill tests: alice with the champion under test in her own room, and bob, a second client that
// joins through the start's line, with his champion one unit in front of her; alice starts and the countdown runs as in the game.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Match
{
	public static PlayerController Start(Game game, int champion, int enemyChampion, out PlayerController enemy, out PhotonPlayer bob)
	{
		PlayerController me = EnterRoom(game, champion, enemyChampion, out enemy, out bob);
		Begin(game);
		return me;
	}

	// Up to the room before the start: alice's character spawned, bob's joined through the start's line (his client sends what
	// his own copy sets up: HP 600 of 600, skin 0, LP 0).
	public static PlayerController EnterRoom(Game game, int champion, int enemyChampion, out PlayerController enemy, out PhotonPlayer bob)
	{
		game.Do("LoginScreen.btn_open", "LoginScreen.rgInput[0] = alice", "LoginScreen.rgInput[1] = pw", "LoginScreen.rgInput[2] = pw",
			"LoginScreen.rgInput[3] = 앨리스", "LoginScreen.btn_rg", "LoginScreen.lgInput[0] = alice", "LoginScreen.lgInput[1] = pw",
			"LoginScreen.btn_lg", "wait 1", "ch_mg.select " + champion, "roomlist.nameInput = 방", "roomlist.createRoom", "wait 1",
			"join bob " + enemyChampion);
		PhotonPlayer joined = PhotonNetwork.playerList.Single(p => p.name == "bob");
		bob = joined;
		enemy = GameManager.GetInst().pObjList.Single(p => p.view.owner == joined);
		return GameManager.GetInst().LocalPlayerController;
	}

	// alice presses start, and the 5 s player check and the countdown run as in the game.
	public static void Begin(Game game)
	{
		game.Do("GameManager.sBtn_excute", "wait 6");
		Engine.RunUntil(() => GameManager.GetInst().roomState == roomState.Playing, 30);
	}

	// bob's client streams his character's state, that spot and yaw 0 (p_sync); his copy glides there.
	public static void MoveTo(PlayerController enemy, Vector3 spot)
	{
		PhotonStandIn.QueueSerialized(enemy.view, 0, spot, 0f);
		Engine.RunUntil(() => Vector3.Distance(enemy.transform.position, spot) < 0.05f, 2);
	}

	public static float Hp(PlayerController p)
	{
		return DataConverter.GetInst().d_float(p.status[0].value[0]);
	}
}

// Records the crowd control that alice's client sends to bob's character (what bob's own client acts on).
public class RpcLog : MonoBehaviour
{
	public readonly List<string> Calls = new List<string>();
	public readonly List<int> Types = new List<int>();

	[PunRPC]
	void Sendcc(int viewid, int type, string value)
	{
		Types.Add(type);
		Calls.Add(type + " " + DataConverter.GetInst().d_string(value));
	}
}
