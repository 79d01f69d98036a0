using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The logged-in player's state (all values encoded), the login, sign-up and login-check
/// replies, and the refresh of the player's state after a change on the server.
/// </summary>
public class UiManager : MonoBehaviour {

	// 0 login id, 1 password, 2 IP, 3 nickname, 4 account exp, 5 LP, 6 uid, 7 RP.
	public string[] info = new string[] { "", "", "", "", "", "", "", "" };

	[System.Serializable]
	public class ivInfo {
		// In-match shop slot: [0] item id or "", [1] quantity or "".
		public string[] info = new string[] { "", "" };
	}

	[System.Serializable]
	public class cInfo {
		// Per champion: [0] mastery exp.
		public string[] info;
	}

	public ivInfo[] ivList = new ivInfo[6];
	public List<piv.pivInfo> pivList = new List<piv.pivInfo>();
	// Indexed by champion index.
	public List<cInfo> cinfo = new List<cInfo>();

	// Chat and board ban: seconds left, or "" for none.
	public string bcTime = string.Empty;
	// Selected champion "champ_..." and skin "champ_skin", "" for none.
	public string cTemp = string.Empty;
	public string csTemp = string.Empty;
	// Rune bonus total per stat index (pr.viewop).
	public string[] rop = new string[] { "", "", "", "", "", "", "", "", "", "" };

	// The client's game version (encoded), shown on the login screen's update notice and the
	// lobby's player count; the Photon channel name carries it.
	public string gv = "1.0";

	public bool test;
	public int testObject;

	// The lobby, shown once the player has logged in.
	public GameObject lobbyObj;

	private bool loginSW = false;

	private static UiManager inst = null;

	public static UiManager GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
		for (int i=0; i < ivList.Length; ++i) {
			ivList[i] = new ivInfo();
		}
	}

	/// <summary>
	/// Reply 2 (login), also the reply of syncInfo's refresh. Fields 1..8 are info[0..7], field 9
	/// the chat-ban seconds left ("" or "0" for none):
	///   [["ok", id, password, IP, nickname, accountExp, LP, uid, RP, banSeconds]]
	///   e.g. [["ok","alice","pw1","3000","Alice","0","0","1","100","0"]]
	/// Any other status carries the message to show at field 1, e.g. [["pw","<message>"]].
	/// The nickname becomes PhotonNetwork.playerName. The first login also saves the id and
	/// password in PlayerPrefs "id" and "password" (LoginScreen.Start reads them back), hides the
	/// login and sign-up panels, shows the lobby, connects Photon and starts the lobby's requests.
	/// </summary>
	public void func_login_result (JsonData json) {
		JsonData row = json[0];
		if (!row[0].ToString().Equals("ok")) {
			msg_mg.GetInst().room_base(row[1].ToString(), Color.red);
			return;
		}

		for (int i=0; i < info.Length; ++i) {
			info[i] = DataConverter.GetInst().e(row[i + 1].ToString());
		}
		bcTime = DataConverter.GetInst().e(row[9].ToString());
		PhotonNetwork.playerName = DataConverter.GetInst().d_string(info[3]);

		if (loginSW) {
			return;
		}
		loginSW = true;

		PlayerPrefs.SetString("id", info[0]);
		PlayerPrefs.SetString("password", info[1]);

		LoginScreen.GetInst().obj[0].SetActive(false);
		LoginScreen.GetInst().obj[1].SetActive(false);
		lobbyObj.SetActive(true);

		channel.GetInst().connect();

		noticeManager.GetInst().noticeReceive();
		attend.GetInst().attend_check();
		review.GetInst().attend_check();
		rTime.GetInst().reward_time_check();
		piv.GetInst().up_inven();
	}

	/// <summary>
	/// Reply 3 (sign-up): [[status, message]], e.g. [["ok","<message>"]] or [["id","<message>"]];
	/// the server words the message. It is shown; on "ok" the login panel comes back.
	/// </summary>
	public void func_join_result (JsonData json) {
		JsonData row = json[0];
		if (row[0].ToString().Equals("ok")) {
			msg_mg.GetInst().room_base(row[1].ToString(), Color.yellow);
			LoginScreen.GetInst().obj[0].SetActive(true);
			LoginScreen.GetInst().obj[1].SetActive(false);
		} else {
			msg_mg.GetInst().room_base(row[1].ToString(), Color.red);
		}
	}

	/// <summary>
	/// Reply 7 (login check, sent with the login's credentials): the champion mastery of the
	/// account, one exp value per champion index, into cinfo[i].info[0]:
	///   [["ok"], [masteryExpOfChampion0, masteryExpOfChampion1, ...]]
	///   e.g. [["ok"],["0","650","0"]]
	/// Any other status (a failed login) changes nothing; the login reply shows the message.
	/// </summary>
	public void func_login_check (JsonData json) {
		if (!json[0][0].ToString().Equals("ok")) {
			return;
		}
		cinfo.Clear();
		for (int i=0; i < json[1].Count; ++i) {
			cInfo c = new cInfo();
			c.info = new string[] { DataConverter.GetInst().e(json[1][i].ToString()) };
			cinfo.Add(c);
		}
	}

	/// <summary>
	/// Refreshes the player's state after a change on the server (IP/RP spent or gained, a new
	/// nickname): sends the login request (2) and its check (7) again with the kept id and
	/// password; func_login_result and func_login_check apply the replies without logging in
	/// again. The replies carry the whole state, so the flags (1 at the first place after a
	/// nickname change, at the second after a balance change) select nothing. The requests are
	/// sent even while an earlier refresh is pending, so the last change is always fetched.
	/// </summary>
	public void syncInfo (int value1, int value2, int value3, int value4, int value5) {
		Dictionary<string,string> post = new Dictionary<string,string>();
		post.Add("i1", DataConverter.GetInst().d_string(info[0]));
		post.Add("i2", DataConverter.GetInst().d_string(info[1]));
		TableManager.GetInst().helper.post(2, TableManager.GetInst().uList[2], post);
		TableManager.GetInst().csw[2] = true;
		TableManager.GetInst().helper.post(7, TableManager.GetInst().uList[7], post);
		TableManager.GetInst().csw[7] = true;
	}
}
