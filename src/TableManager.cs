using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The web server's addresses, the pending flags of its requests, the reply dispatcher and the
/// game tables (request 8) with the functions that read them.
/// Every request goes to uList[id] = server + id, e.g. "http://127.0.0.1:8123/12"; the host
/// points server at its web server before the scene is built.
/// </summary>
public class TableManager : MonoBehaviour {

	public static string server = "http://127.0.0.1:8123/";

	public string[] uList;
	public bool[] csw;
	public WebHelper helper;

	[System.Serializable]
	public class ciInfo {
		// bi: [0] champion index, [1] name. sc: cooldowns of skill slots 0-3. sv0..sv4: skill
		// values of slots 0-3. Each sc/sv entry is a comma list with one value per skill level.
		public string[] bi;
		public string[] sc;
		public string[] sv0;
		public string[] sv1;
		public string[] sv2;
		public string[] sv3;
		public string[] sv4;
	}

	[System.Serializable]
	public class iiInfo {
		// bi: [0] item id, [1] name, [2] price in points. op: bonus per stat index or "".
		// uop: unique-effect text lines or "".
		public string[] bi;
		public string[] op;
		public string[] uop;
	}

	[System.Serializable]
	public class biInfo {
		// Runes: [0] id, [1] name, [2] price IP, [3] bonus, [4] stat index.
		// Skins: [0] "champ_skin", [1] name, [2] price IP. Chests: [0] id, [1] name, [2] text.
		public string[] bi;
	}

	[System.Serializable]
	public class liInfo {
		// Row L-1 is in-match level L: nx the XP at which it starts, bs the base stat per index.
		public string nx;
		public string[] bs;
	}

	[System.Serializable]
	public class cmiInfo {
		// Row L: champion mastery exp at which mastery level L starts.
		public string exp;
	}

	[System.Serializable]
	public class studyInfo {
		// Row L-1 is clan level L: value the clan points at which it starts, max its member limit.
		public string value;
		public string max;
	}

	[System.Serializable]
	public class tierInfo {
		// Row k is tier k (its code, a sprite name and a GameManager.tColor index): lp the LP at
		// which it starts, name its display name.
		public string lp;
		public string name;
	}

	public List<ciInfo> ciList = new List<ciInfo>();
	public List<iiInfo> iiList = new List<iiInfo>();
	public List<biInfo> riList = new List<biInfo>();
	public List<biInfo> siList = new List<biInfo>();
	public List<biInfo> chestiList = new List<biInfo>();
	public List<liInfo> liList = new List<liInfo>();
	public List<cmiInfo> cmiList = new List<cmiInfo>();
	// Row L-1: the account exp at which account level L starts.
	public List<string> expList = new List<string>();
	public List<studyInfo> clan_study_list = new List<studyInfo>();
	public List<tierInfo> tierList = new List<tierInfo>();
	public string[] iiopString = new string[0];
	public string[] iiopValue = new string[0];
	public string[] adState = new string[0];

	private bool tableSW = false;

	private static TableManager inst = null;

	public static TableManager GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;

		uList = new string[89];
		for (int i=0; i < uList.Length; ++i) {
			uList[i] = server + i;
		}
		csw = new bool[uList.Length];
		helper = new WebHelper(this);
	}

	/// <summary>
	/// Called by the helper when request id has finished. The pending flag is cleared first, then
	/// the reply (a JSON array of rows; an object for 8) goes to the handler of its id. A failed
	/// request or a reply that is neither closes the loading overlay and shows "Error id".
	/// </summary>
	public void result (int id, WWW www) {
		csw[id] = false;

		JsonData json = null;
		if (string.IsNullOrEmpty(www.error)) {
			try {
				json = JsonMapper.ToObject(www.text);
			} catch (JsonException) {
				json = null;
			}
		}
		if (json == null || !(json.IsArray || json.IsObject)) {
			loading.GetInst().off();
			msg_mg.GetInst().room_base("Error " + id, Color.red);
			return;
		}

		switch (id) {
		case 2: UiManager.GetInst().func_login_result(json); break;
		case 3: UiManager.GetInst().func_join_result(json); break;
		case 4: board.GetInst().func_board_list(json); break;
		case 5: board.GetInst().func_board_write(json); break;
		case 7: UiManager.GetInst().func_login_check(json); break;
		case 8: func_table_result(json); break;
		case 9: ranking.GetInst().func_ranking(json); break;
		case 12: piv.GetInst().func_up_inven(json); break;
		case 13: piv.GetInst().func_use_result(json); break;
		case 14: pr.GetInst().func_rune_unset_result(json); break;
		case 15: ms.GetInst().func_rune_buy_result(json); break;
		case 17: noticeManager.GetInst().func_notice_result(json); break;
		case 19: ranking.GetInst().func_ranking2(json); break;
		case 20: UiManager.GetInst().syncInfo(0, 1, 0, 0, 0); break;
		case 23: ms.GetInst().func_NC_result(json); break;
		case 24: attend.GetInst().func_ac_result(json); break;
		case 25: attend.GetInst().func_a_result(json); break;
		case 26: review.GetInst().func_ac_result(json); break;
		case 27: review.GetInst().func_a_result(json); break;
		case 28: history.GetInst().func_history_result(json); break;
		case 29: rCraft.GetInst().func_ccOpen_result(json); break;
		case 30: rCraft.GetInst().func_craft_result(json); break;
		case 34: swad.GetInst().func_a_inven(json); break;
		case 37: ms.GetInst().func_rune_buy_result(json); break;
		case 38: rTime.GetInst().func_rtc_result(json); break;
		case 39: rTime.GetInst().func_rt_result(json); break;
		case 41: ranking.GetInst().func_ranking3(json); break;
		case 42: ranking.GetInst().func_ranking4(json); break;
		case 43: ranking.GetInst().func_ranking5(json); break;
		case 44: ranking.GetInst().func_ranking6(json); break;
		case 46: bm.GetInst().func_bm_list(json); break;
		case 47: bm.GetInst().func_bm_reg(json); break;
		case 48: bm.GetInst().func_bm_buy(json); break;
		case 49: bm.GetInst().func_bm_log_list(json); break;
		case 50: bm.GetInst().func_bm_reg_result(json); break;
		case 52: ranking.GetInst().func_ranking7(json); break;
		case 53: ranking.GetInst().func_ranking8(json); break;
		case 54: ranking.GetInst().func_ranking9(json); break;
		case 64: clan.GetInst().func_clan_info(json); break;
		case 65: clan.GetInst().func_clan_create(json); break;
		case 66: clan.GetInst().func_clan_invite(json); break;
		case 67: clan.GetInst().func_clan_invite_ok(json); break;
		case 68: clan.GetInst().func_clan_invite_reject(json); break;
		case 70: clan.GetInst().func_clan_study_donate_0(json); break;
		case 71: clan.GetInst().func_clan_ban(json); break;
		case 72: clan.GetInst().func_clan_out(json); break;
		case 73: clan.GetInst().func_clan_notice(json); break;
		case 74: clan.GetInst().func_clan_chat_send(json); break;
		case 75: clan.GetInst().func_clan_chat_list(json); break;
		case 76: clan.GetInst().func_clan_delegate(json); break;
		case 77: ranking.GetInst().func_ranking10(json); break;
		case 84: search_player.GetInst().func_search(json); break;
		case 86: account.GetInst().func_account_info(json); break;
		case 87: account.GetInst().func_account_email_auth(json); break;
		case 88: account.GetInst().func_account_password_auth(json); break;
		}
	}

	/// <summary>
	/// Reply 8, the game tables: one JSON object with a member per table, named like the table's
	/// field here. A table's rows are objects whose members are named like the row class's fields;
	/// iiopString, iiopValue and adState are plain string arrays. All values are strings, as the
	/// client stores them (encoded with e on arrival):
	///   {"ciList":          [{"bi":[index, name], "sc":[4 cooldown lists], "sv0":[4 lists], "sv1":[..], "sv2":[..], "sv3":[..], "sv4":[..]}],
	///    "iiList":          [{"bi":[id, name, price], "op":[bonus per stat index or ""], "uop":[effect lines or ""]}],
	///    "riList":          [{"bi":[id, name, priceIP, bonus, statIndex]}],
	///    "siList":          [{"bi":["champ_skin", name, priceIP]}],
	///    "chestiList":      [{"bi":[id, name, description]}],
	///    "liList":          [{"nx":xp, "bs":[base stat per stat index]}],
	///    "cmiList":         [{"exp":masteryExp}],
	///    "expList":         [{"exp":accountExp}],
	///    "clan_study_list": [{"value":clanPoints, "max":maxMembers}],
	///    "tierList":        [{"lp":startLP, "name":tierName}],
	///    "iiopString":      [label per stat index],
	///    "iiopValue":       [combat-power weight per stat index or ""],
	///    "adState":         ["1" ads on, or "0"]}
	/// Rows come in table order: ciList by champion index, liList by level, cmiList, expList,
	/// clan_study_list and tierList by level or tier from 0 (the first row's start value is the
	/// lowest). Example:
	///   {"ciList":[{"bi":["0","Knight"],"sc":["8,7,6","10,9,8","12,11,10","60,50,40"],"sv0":["10,20,30","","",""],"sv1":["","","",""],"sv2":["","","",""],"sv3":["","","",""],"sv4":["","","",""]}],
	///    "iiList":[{"bi":["9","Boots","300"],"op":["","","","","","30","",""],"uop":["",""]}],
	///    "riList":[{"bi":["1_1_0","Rune","100","2.5","1"]}], "siList":[{"bi":["0_1","Skin","500"]}], "chestiList":[{"bi":["c1","Chest","Text"]}],
	///    "liList":[{"nx":"0","bs":["600","50","10","0","1","350","0","0"]},{"nx":"100","bs":["650","55","11","0","1","350","0","0"]}],
	///    "cmiList":[{"exp":"0"},{"exp":"500"}], "expList":[{"exp":"0"},{"exp":"100"}],
	///    "clan_study_list":[{"value":"0","max":"10"},{"value":"1000","max":"15"}],
	///    "tierList":[{"lp":"-99999","name":"Unranked"},{"lp":"1","name":"Bronze"}],
	///    "iiopString":["HP ","ATK ","DEF ","HIT ","AS ","MS ","LS ","CDR "], "iiopValue":["0.1","1","1","1","10","","1","1"],
	///    "adState":["1"]}
	/// Every table is replaced; then tableCheck() turns true and the loading overlay closes.
	/// </summary>
	public void func_table_result (JsonData json) {
		ciList.Clear();
		JsonData rows = json["ciList"];
		for (int i=0; i < rows.Count; ++i) {
			ciInfo ci = new ciInfo();
			ci.bi = values(rows[i]["bi"]);
			ci.sc = values(rows[i]["sc"]);
			ci.sv0 = values(rows[i]["sv0"]);
			ci.sv1 = values(rows[i]["sv1"]);
			ci.sv2 = values(rows[i]["sv2"]);
			ci.sv3 = values(rows[i]["sv3"]);
			ci.sv4 = values(rows[i]["sv4"]);
			ciList.Add(ci);
		}

		iiList.Clear();
		rows = json["iiList"];
		for (int i=0; i < rows.Count; ++i) {
			iiInfo ii = new iiInfo();
			ii.bi = values(rows[i]["bi"]);
			ii.op = values(rows[i]["op"]);
			ii.uop = values(rows[i]["uop"]);
			iiList.Add(ii);
		}

		riList = biList(json["riList"]);
		siList = biList(json["siList"]);
		chestiList = biList(json["chestiList"]);

		liList.Clear();
		rows = json["liList"];
		for (int i=0; i < rows.Count; ++i) {
			liInfo li = new liInfo();
			li.nx = value(rows[i]["nx"]);
			li.bs = values(rows[i]["bs"]);
			liList.Add(li);
		}

		cmiList.Clear();
		rows = json["cmiList"];
		for (int i=0; i < rows.Count; ++i) {
			cmiInfo cmi = new cmiInfo();
			cmi.exp = value(rows[i]["exp"]);
			cmiList.Add(cmi);
		}

		expList.Clear();
		rows = json["expList"];
		for (int i=0; i < rows.Count; ++i) {
			expList.Add(value(rows[i]["exp"]));
		}

		clan_study_list.Clear();
		rows = json["clan_study_list"];
		for (int i=0; i < rows.Count; ++i) {
			studyInfo study = new studyInfo();
			study.value = value(rows[i]["value"]);
			study.max = value(rows[i]["max"]);
			clan_study_list.Add(study);
		}

		tierList.Clear();
		rows = json["tierList"];
		for (int i=0; i < rows.Count; ++i) {
			tierInfo tier = new tierInfo();
			tier.lp = value(rows[i]["lp"]);
			tier.name = value(rows[i]["name"]);
			tierList.Add(tier);
		}

		iiopString = values(json["iiopString"]);
		iiopValue = values(json["iiopValue"]);
		adState = values(json["adState"]);

		tableSW = true;
		loading.GetInst().off();
	}

	private string value (JsonData data) {
		return DataConverter.GetInst().e(data.ToString());
	}

	private string[] values (JsonData list) {
		string[] temp = new string[list.Count];
		for (int i=0; i < list.Count; ++i) {
			temp[i] = value(list[i]);
		}
		return temp;
	}

	private List<biInfo> biList (JsonData rows) {
		List<biInfo> list = new List<biInfo>();
		for (int i=0; i < rows.Count; ++i) {
			biInfo b = new biInfo();
			b.bi = values(rows[i]["bi"]);
			list.Add(b);
		}
		return list;
	}

	public bool tableCheck () {
		return tableSW;
	}

	/// <summary>
	/// Tier code of an encoded LP value: the index of the last tier whose start LP it reaches,
	/// as text ("0" below every tier). Used as a sprite name and as a GameManager.tColor index.
	/// </summary>
	public string tierCode (string value) {
		return tierIndex(value).ToString();
	}

	public string tierName (string value) {
		if (tierList.Count == 0) {
			return string.Empty;
		}
		return DataConverter.GetInst().d_string(tierList[tierIndex(value)].name);
	}

	private int tierIndex (string value) {
		float lp = DataConverter.GetInst().d_float(value);
		int index = 0;
		while (index + 1 < tierList.Count && lp >= DataConverter.GetInst().d_float(tierList[index + 1].lp)) {
			index++;
		}
		return index;
	}

	/// <summary>
	/// Mastery level of an encoded champion mastery exp: the last cmiList row it reaches, as text
	/// (the caller appends "_1" for the icon).
	/// </summary>
	public string mastery_tier (string value) {
		float exp = DataConverter.GetInst().d_float(value);
		int lv = 0;
		while (lv + 1 < cmiList.Count && exp >= DataConverter.GetInst().d_float(cmiList[lv + 1].exp)) {
			lv++;
		}
		return lv.ToString();
	}

	/// <summary>
	/// Account level of an encoded account exp: the number of expList rows it reaches (at least 1).
	/// </summary>
	public string cul_user_lv (string value) {
		float exp = DataConverter.GetInst().d_float(value);
		int lv = 1;
		while (lv < expList.Count && exp >= DataConverter.GetInst().d_float(expList[lv])) {
			lv++;
		}
		return lv.ToString();
	}

	/// <summary>
	/// Clan level of encoded clan points. It stops one row before the end of clan_study_list,
	/// because the clan panel reads the next level's row (clan_study_list[L]) for its progress bar.
	/// </summary>
	public string clan_lv (string value) {
		float points = DataConverter.GetInst().d_float(value);
		int lv = 1;
		while (lv < clan_study_list.Count - 1 && points >= DataConverter.GetInst().d_float(clan_study_list[lv].value)) {
			lv++;
		}
		return lv.ToString();
	}

	/// <summary>
	/// Member limit of a clan level given as plain text.
	/// </summary>
	public string clan_max (string value) {
		return DataConverter.GetInst().d_string(clan_study_list[System.Convert.ToInt32(value) - 1].max);
	}
}
