/*
 * Runs the ranking panel. tabManager highlights the chosen tab label, stores tabIndex and calls
 * receiveRanking, which hides every row, sends the GET request tied to that tab and marks its csw
 * flag as pending. Tab 8 sends nothing and instead shows the champion list cObj, whose entries
 * send their own request. The func_ranking handlers fill rows in order from a JSON array response,
 * one element per row, and hide rows past the array's end. They differ in which field gives the
 * tier and how the value label is built, and func_ranking10 uses each row's second set of widgets.
 */
using UnityEngine;
using LitJson;

public class ranking : MonoBehaviour {
	public UILabel[] label;
	public ranking_list[] list;
	public GameObject[] obj;
	public double refreshTimer = 0;
	public UILabel[] tabLabel;
	/// <summary>
	/// tabIndex starts at 0 and tabManager returns early for the current tab, so the
	/// tabManager("0") call in Start sends nothing unless this value was changed in the Inspector.
	/// </summary>
	public int tabIndex = 0;
	public UIPanel scrollPanel;
	public ranking_champ_list[] clist;
	public GameObject cObj;
	// static
	private static ranking inst = null;
	public static ranking GetInst(){return inst;}
	// awake
	void Awake(){inst = this;
		obj[0].active = false;
	}
	void Start() {
		tabManager("0");
		// Champion entries start at half alpha with cObj hidden; opening tab 8 dims them further
		// to 0.3.
		for(int i=0;i<GetInst().clist.GetLength(0);i++) {
			GetInst().clist[i].sprite[0].alpha = 0.5f;
		}
		cObj.active = false;
	}
	
	public void receiveRanking() {
		// Returns while request 9 or 19 is pending; these are the only flags checked before
		// sending.
		if(TableManager.GetInst().csw[9] || TableManager.GetInst().csw[19]) {return;}
		// Each row and both of its variant objects are hidden first, so rows from the previous tab
		// don't stay on screen; the response handler shows the rows it fills.
		for(int i=0;i<list.GetLength(0);i++) {
			list[i].gameObject.active = false;
			list[i].obj[0].active = false;
			list[i].obj[1].active = false;
		}

		cObj.active = false;

		// Tab to request id: 0 to 9, 1 to 19, tabs 2-5 to 41-44, 6 to 52, 7 to 53, 9 to 77. Any
		// other index, including 8, sends no request.
		if(tabIndex == 0) {
			TableManager.GetInst().helper.get(9,TableManager.GetInst().uList[9]);
			TableManager.GetInst().csw[9] = true;
		}
		else if(tabIndex == 1) {
			TableManager.GetInst().helper.get(19,TableManager.GetInst().uList[19]);
			TableManager.GetInst().csw[19] = true;
		}
		else if(tabIndex == 2) {
			TableManager.GetInst().helper.get(41,TableManager.GetInst().uList[41]);
			TableManager.GetInst().csw[41] = true;
		}
		else if(tabIndex == 3) {
			TableManager.GetInst().helper.get(42,TableManager.GetInst().uList[42]);
			TableManager.GetInst().csw[42] = true;
		}
		else if(tabIndex == 4) {
			TableManager.GetInst().helper.get(43,TableManager.GetInst().uList[43]);
			TableManager.GetInst().csw[43] = true;
		}
		else if(tabIndex == 5) {
			TableManager.GetInst().helper.get(44,TableManager.GetInst().uList[44]);
			TableManager.GetInst().csw[44] = true;
		}
		else if(tabIndex == 6) {
			TableManager.GetInst().helper.get(52,TableManager.GetInst().uList[52]);
			TableManager.GetInst().csw[52] = true;
		}
		else if(tabIndex == 7) {
			TableManager.GetInst().helper.get(53,TableManager.GetInst().uList[53]);
			TableManager.GetInst().csw[53] = true;
		}
		else if(tabIndex == 8) {
			// Tab 8 shows the champion list with every entry dimmed to 0.3; picking one in
			// ranking_champ_list sends request 54 and raises that entry to full alpha.
			cObj.active = true;
			for(int i=0;i<GetInst().clist.GetLength(0);i++) {
				GetInst().clist[i].sprite[0].alpha = 0.3f;
			}
		}
		else if(tabIndex == 9) {
			TableManager.GetInst().helper.get(77,TableManager.GetInst().uList[77]);
			TableManager.GetInst().csw[77] = true;
		}

		// Resets the scroll view to its top: zero clip offset and the fixed local position that
		// ranking_champ_list also uses.
		scrollPanel.clipOffset = new Vector2(0f,0f);
		scrollPanel.transform.localPosition = new Vector2(25.71f,149f);
	}
	
	public void tabManager(string value) {
		// value is compared as text with the current index, so selecting the active tab does
		// nothing.
		if(tabIndex.ToString().Equals(value)){return;}
		if(TableManager.GetInst().csw[9] || TableManager.GetInst().csw[19]) {return;}
		for(int i=0;i<tabLabel.GetLength(0);i++) {
			// The selected tab turns white and the rest grey (0.4); a value matching no index
			// leaves all of them grey.
			if(i.ToString().Equals(value)) {
				tabLabel[i].color = new Color(1f,1f,1f);
			}
			else {
				tabLabel[i].color = new Color(0.4f,0.4f,0.4f);
			}
		}
		// Convert.ToInt32 throws a FormatException for non-numeric text, after the label colors
		// have already changed.
		tabIndex = System.Convert.ToInt32(value);
		receiveRanking();
	}
	
	/// <summary>
	/// Per element: j[0] goes into temp[0], j[1] is decoded for the name, and j[3] serves both as
	/// the tier code source (sprite and color) and, decoded, as the value followed by " LP".
	/// Example: a 3-element array with 30 rows shows rows 0 to 2 as 1위 to 3위 and hides rows 3 to
	/// 29.
	/// </summary>
	public void func_ranking(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				// tierCode's result is parsed as an index into tColor, so it must be a numeric
				// string within tColor's length.
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[3].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[3].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[3].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " LP";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[3].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Same as func_ranking except the tier comes from j[2] and the value suffix is " XP".
	/// </summary>
	public void func_ranking2(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " XP";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Tier from j[2]; the value is decoded j[3] followed by " 회".
	/// </summary>
	public void func_ranking3(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " 회";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Same fields and suffix as func_ranking3.
	/// </summary>
	public void func_ranking4(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " 회";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Tier from j[2]; value suffix " IP".
	/// </summary>
	public void func_ranking5(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " IP";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Tier from j[2]; value suffix " 개 보유".
	/// </summary>
	public void func_ranking6(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " 개 보유";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Tier from j[2]; value suffix " RP".
	/// </summary>
	public void func_ranking7(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " RP";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Tier from j[2]; the value label is "Lv." plus cul_user_lv of j[3], which is passed without
	/// decoding.
	/// </summary>
	public void func_ranking8(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = "Lv." + TableManager.GetInst().cul_user_lv(j[3].ToString());
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Same fields and suffix as func_ranking2.
	/// </summary>
	public void func_ranking9(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				GetInst().list[i].label[0].text = DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label[0].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(j[2].ToString());
				GetInst().list[i].label[1].text = (i+1) + "위";
				GetInst().list[i].label[1].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].label[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " XP";
				GetInst().list[i].label[2].color = GameManager.GetInst().tColor[System.Convert.ToInt32(TableManager.GetInst().tierCode(j[2].ToString()))];
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[0].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Fills label2 and shows obj[1] instead of label and obj[0]; the name is "Lv." plus clan_lv of
	/// j[2] and the decoded j[1], and the value is decoded j[3] with " CP".
	/// </summary>
	public void func_ranking10(JsonData json) {
		for(int i=0;i<GetInst().list.GetLength(0);i++) {
			if(i < json.Count) {
				JsonData j = json[i];
				GetInst().list[i].temp[0] = j[0].ToString();
				// All three labels share a color chosen by position: indices 0-2 yellow, 3-9 light
				// grey, 10-29 the (0.91, 0.7, 0.254) tone, 30 and above white. Example: i = 5
				// shows "6위" in light grey.
				Color c = Color.white;
				if(i>=0 && i<3){c = Color.yellow;}
				else if(i>=3 && i<10){c = new Color(0.8f,0.8f,0.8f);}
				else if(i>=10 && i<30){c = new Color(0.91f,0.7f,0.254f);}
				GetInst().list[i].label2[0].text = "Lv." + TableManager.GetInst().clan_lv(j[2].ToString()) + " " + DataConverter.GetInst().d_string(j[1].ToString());
				GetInst().list[i].label2[0].color = c;
				GetInst().list[i].label2[1].text = (i+1) + "위";
				GetInst().list[i].label2[1].color = c;
				GetInst().list[i].label2[2].text = DataConverter.GetInst().d_string(j[3].ToString()) + " CP";
				GetInst().list[i].label2[2].color = c;
				GetInst().list[i].gameObject.active = true;
				GetInst().list[i].obj[1].active = true;
			}
			else {
				GetInst().list[i].gameObject.active = false;
			}
		}
	}

}
