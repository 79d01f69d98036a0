/*
 * Looks up a player by name. btn_search posts the name through request slot 84 and switches to the
 * waiting state. func_search handles the reply by showing a not-found panel, or by filling labels
 * with level, tier, LP, wins, rank and mastery tiers. The five obj entries act as panel states
 * that each path switches as a set, and GetInst returns the static instance set in Awake.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class search_player : MonoBehaviour {

	public GameObject[] obj;

	public UIInput input;

	public UILabel[] label;
	public UISprite[] sprite;

	public string searchTarget = string.Empty;

	public ch_list[] list;

	private static search_player inst = null;

	public static search_player GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}
	
	void Start () {
		for (int i=0; i < list.GetLength(0); ++i) {
			list[i].sprite[1].GetComponent<UIEventTrigger>().enabled = false;
		}
	}

	public void btn_search (string value) {
		// Ignored while slot 84 is still flagged from an earlier request.
		if (TableManager.GetInst().csw[84])
			return;

		Dictionary<string,string> stringPostVars = new Dictionary<string,string>();
		stringPostVars.Add("i1",value);
		TableManager.GetInst().helper.post(84,TableManager.GetInst().uList[84],stringPostVars);
		TableManager.GetInst().csw[84] = true;

		obj[0].SetActive(true);
		obj[1].SetActive(false);
		obj[2].SetActive(true);
		obj[3].SetActive(false);
		obj[4].SetActive(false);
	}

	public void func_search (JsonData json) {
		if (json.Count > 0) {
			JsonData dt = json[0];
			// name and noexist both show the not-found panel; any other non-empty code leaves the
			// panels unchanged.
			if (dt[0].ToString().Equals("name") || dt[0].ToString().Equals("noexist")) {
				obj[0].SetActive(true);
				obj[1].SetActive(false);
				obj[2].SetActive(false);
				obj[3].SetActive(true);
				obj[4].SetActive(false);
			} else if (dt[0].ToString().Equals(string.Empty)) {
				searchTarget = dt[1].ToString();

				string content = string.Empty;
				// dt[9] counts seconds: under 130 shows online, otherwise the largest fitting unit
				// of days, hours or minutes is rounded, so 7200 gives 2 hours. Since 130 exceeds
				// 60, every offline value reaches at least the minutes case.
				float n = DataConverter.GetInst ().d_float (dt [9].ToString ());
				if (DataConverter.GetInst ().d_float (dt [9].ToString ()) < 130f) {
					content = " [sub](접속중)[-]";
				} else if (n > 60 * 60 * 24) {
					content = " [sub](" + (n / 60 / 60 / 24).ToString ("#0") + "일전)[-]";
				} else if (n > 60 * 60) {
					content = " [sub](" + (n / 60 / 60).ToString ("#0") + "시간전)[-]";
				} else if (n > 60) {
					content = " [sub](" + (n / 60).ToString ("#0") + "분전)[-]";
				}
				label[0].text = "Lv." + TableManager.GetInst().cul_user_lv(dt[3].ToString()) + " " + DataConverter.GetInst().d_string(dt[2].ToString()) + content;
				// dt[4] is the LP value; its tier code doubles as the index into tColor for every
				// colored label.
				label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(dt[4].ToString()))];

				label[1].text = TableManager.GetInst().tierName(dt[4].ToString());
				label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(dt[4].ToString()))];

				sprite[0].spriteName = TableManager.GetInst().tierCode(dt[4].ToString());

				label[2].text = DataConverter.GetInst().d_string(dt[4].ToString()) + " LP";
				label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(dt[4].ToString()))];

				label[3].text = "일반 " + DataConverter.GetInst().d_string(dt[5].ToString()) + " 승 / 랭크 " + DataConverter.GetInst().d_string(dt[6].ToString()) + " 승";
				label[3].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(dt[4].ToString()))];

				// The percentile is rank dt[7] over total dt[8]: rank 5 of 200 gives 2.5, and
				// positive values keep one decimal.
				float per = (DataConverter.GetInst().d_float(dt[7].ToString()) / DataConverter.GetInst().d_float(dt[8].ToString())) * 100.0f;
				if (per < 0) {
					per = Mathf.Round(per / 0.0001f) * 0.0001f;
				} else {
					per = System.Convert.ToSingle(per.ToString("#0.0"));
				}

				string pVal = DataConverter.GetInst().d_string(dt[7].ToString()) + "위 [ " + per.ToString() + " % ]";
				// Zero or negative LP replaces the rank text.
				if (DataConverter.GetInst().d_int(dt[4].ToString()) <= 0) {
					pVal = "순위권 외 [ 100 % ]";
				}

				label[4].text = pVal;
				label[4].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(dt[4].ToString()))];

				for (int i=0; i < list.GetLength(0); ++i) {
					// Each mastery slot i reads dt[i+10], so a row needs ten fields plus one per
					// list entry.
					list[i].sprite[2].spriteName = TableManager.GetInst().mastery_tier(dt[i+10].ToString()) + "_1";
				}

				obj[0].SetActive(true);
				obj[1].SetActive(false);
				obj[2].SetActive(false);
				obj[3].SetActive(false);
				obj[4].SetActive(true);
			}
		}
	}

	public void btn_open () {
		obj[0].SetActive(true);
		obj[1].SetActive(true);
		for (int i=2; i < obj.GetLength(0); ++i) {
			obj[i].SetActive(false);
		}
		input.value = string.Empty;
	}

	public void btn_close () {
		for (int i=0; i < obj.GetLength(0); ++i) {
			obj[i].SetActive(false);
		}
	}
}
