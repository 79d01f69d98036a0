/*
 * Runs a store with two panels: openStore switches panels, tab_type and tab_tier set the two
 * halves of a tab key that viewTab matches against TableManager.riList to fill the rune grid, and
 * setSkinList fills the skin grid from siList. Purchases and nickname changes post a request
 * carrying the decoded UiManager.info pair and set a TableManager.csw flag to block repeats.
 * Purchases also show the loading overlay, which func_rune_buy_result hides. Reply handlers turn
 * the first reply value into a colored message and call UiManager.syncInfo on success.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;

public class ms : MonoBehaviour
{
	public GameObject[] obj;

	public ms_list[] list;
	
	public UILabel[] label0;
	public UILabel[] label1;
	
	public UILabel[] label_store;
	public GameObject[] obj_store;
	
	public ms_list[] skinList;
	
	/// <summary>
	/// Index 0 holds the type tab and index 1 the tier tab; viewTab joins them as type_tier.
	/// </summary>
	public int[] tabIndex = new int[2];
	
	public GameObject[] etcObj;
	public UIInput[] ncInput;
	
	/// <summary>
	/// Reused for every composed label; each use sets Length to 0 first so no earlier text leaks
	/// into the next label.
	/// </summary>
	public StringBuilder sb = new StringBuilder();
	
	static ms inst = null;
	public static ms GetInst()
	{
		return inst;
	}
	
	void Awake()
	{
		inst = this;
		// Hides obj[0] and opens store panel 0 at start, which also sets both store label colors
		// before anything is pressed.
		obj[0].active = false;
		
		openStore("0");
	}
	

	/// <summary>
	/// value is parsed as an integer on each pass. The matching panel is shown and its label
	/// colored cyan-green, and every other panel is hidden and its label grayed. Choosing panel 1
	/// also rebuilds the skin grid, so that grid reflects siList each time it opens. A value that
	/// is not an integer makes Convert.ToInt32 throw.
	/// </summary>
	public void openStore(string value)
	{
		for(int i = 0; i < obj_store.GetLength(0); i++){
			if(i == Convert.ToInt32(value)){
				obj_store[i].active = true;
				label_store[i].color = new Color(0f, 1f, 0.792f);
				
				if(i == 1){
					setSkinList();
				}
			}else{
				obj_store[i].active = false;
				label_store[i].color = new Color(0.72f, 0.72f, 0.72f);
			}
		}
	}
	
	void viewTab()
	{
		// Clears every entry's selection marker first so no highlight survives a tab change.
		for(int i = 0; i < GetInst().list.GetLength(0); i++){
			GetInst().list[i].obj[0].active = false;
		}
		
		// With type 1 and tier 2 the key is 1_2. An entry matches when the first three characters
		// of its decoded id equal the key, so only single-digit tab indices can ever match.
		string tempTabIndex = tabIndex[0] + "_" + tabIndex[1];
		int gridIndex = 0;
		for(int i = 0; i < TableManager.GetInst().riList.Count; i++){
			if(DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[0]).Substring(0, 3).Equals(tempTabIndex)){
				list[gridIndex].label[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[1]);
				
				sb.Length = 0;
				// The second label joins the option text picked from iiopString by the decoded
				// bi[4] with the decoded bi[3]; the third label shows the decoded bi[2] followed
				// by IP.
				sb.Append(DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[DataConverter.GetInst().d_int(TableManager.GetInst().riList[i].bi[4])]));
				sb.Append(DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[3]));
				list[gridIndex].label[1].text = sb.ToString();
				
				sb.Length = 0;
				sb.Append(DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[2]));
				sb.Append(" IP");
				list[gridIndex].label[2].text = sb.ToString();
				
				// The sprite name holds the decoded id, which ms_list later sends as the purchase
				// value.
				list[gridIndex].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[0]);
				list[gridIndex].gameObject.active = true;
				
				gridIndex++;
				
			}
		}
		// Hides grid entries past the last match so a tab with fewer matches leaves no old entries
		// visible.
		for(int i = gridIndex; i < list.GetLength(0); i++){
			list[i].gameObject.active = false;
		}
	}
	
	
	public void tab_tier(string value)
	{
		// Stores the tier and recolors the tier labels, then rebuilds the grid using the stored
		// type as well.
		tabIndex[1] = Convert.ToInt32(value);
		
		for(int i = 0; i < label0.GetLength(0); i++){
			if(i == tabIndex[1]){
				label0[i].color = new Color(0f, 1f, 0.792f);
			}else{
				label0[i].color = new Color(0.72f, 0.72f, 0.72f);
			}
		}
		
		viewTab();
	}
	
	public void tab_type(string value)
	{
		tabIndex[0] = Convert.ToInt32(value);
		
		for(int i = 0; i < label1.GetLength(0); i++){
			if(i == tabIndex[0]){
				label1[i].color = new Color(0f, 1f, 0.792f);
			}else{
				label1[i].color = new Color(0.72f, 0.72f, 0.72f);
			}
		}
		
		viewTab();
	}
	
	public void rune_buy(string value)
	{
		// value is the rune's sprite name from ms_list and goes under i3 with request 15. The
		// loading overlay stays on until func_rune_buy_result turns it off.
		if(TableManager.GetInst().csw[15])return;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		dic.Add("i3", value);
		
		TableManager.GetInst().helper.post(15, TableManager.GetInst().uList[15], dic);
		TableManager.GetInst().csw[15] = true;
		
		loading.GetInst().on(string.Empty);
	}
	
	public void func_rune_buy_result(JsonData json)
	{
		// Reads only the first value of the first row; both rune and skin outcomes are handled
		// here, and the overlay is turned off whatever the result.
		JsonData tempData = json[0];
		
		if(tempData[0].ToString().Equals("rune_buy_ok")){
			UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
			msg_mg.GetInst().room_base("룬 구매 완료!",Color.yellow);
		}else if(tempData[0].ToString().Equals("skin_buy_ok")){
			UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
			msg_mg.GetInst().room_base("스킨 구매 완료!",Color.yellow);
		}else if(tempData[0].ToString().Equals("rune_buy_fail") || tempData[0].ToString().Equals("skin_buy_fail")){
			msg_mg.GetInst().room_base("IP가 부족합니다.", Color.red);
		}else{
			msg_mg.GetInst().room_base("Error ms", Color.red);
		}
		
		loading.GetInst().off();
	}
	
	public void openNC()
	{
		// openNC and closeNC both clear the two nickname inputs, so reopening the dialog never
		// shows earlier text.
		ncInput[0].value = string.Empty;
		ncInput[1].value = string.Empty;
		
		etcObj[0].active = true;
	}
	
	public void closeNC()
	{
		ncInput[0].value = string.Empty;
		ncInput[1].value = string.Empty;
		
		etcObj[0].active = false;
	}
	
	public void btnNC()
	{
		// These checks run before the csw guard. An empty first input, an empty second input or a
		// mismatch each show a red message and return without posting.
		if(ncInput[0].value.Length == 0){msg_mg.GetInst().room_base("원하시는 닉네임을 입력해 주세요.", Color.red);return;}
		if(ncInput[1].value.Length == 0){msg_mg.GetInst().room_base("닉네임을 재입력 해주세요.", Color.red);return;}
		if(!ncInput[0].value.Equals(ncInput[1].value)){msg_mg.GetInst().room_base("원하시는 닉네임과 재입력한 닉네임이 다릅니다.", Color.red);return;}
		
		if(TableManager.GetInst().csw[23])return;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		// Only the first input is sent; the check above guarantees it equals the second.
		dic.Add("i3", ncInput[0].value);
		
		TableManager.GetInst().helper.post(23, TableManager.GetInst().uList[23], dic);
		TableManager.GetInst().csw[23] = true;
	}
	
	public void func_NC_result(JsonData json)
	{
		JsonData temp = json[0];
		// Three known codes map to red messages and any other non-empty value is an error. Only an
		// empty value counts as success, which syncs info, closes the dialog and shows a
		// confirmation.
		if(temp[0].ToString().Equals("st")){
			msg_mg.GetInst().room_base("IP가 부족합니다.",Color.red);
		}else if(temp[0].ToString().Equals("dp")){
			msg_mg.GetInst().room_base("이미 존재하는 닉네임 입니다.",Color.red);
		}else if(temp[0].ToString().Equals("bn")){
			msg_mg.GetInst().room_base("닉네임은 한글, 영어, 숫자만 가능합니다.",Color.red);
		}else if(temp[0].ToString().Length > 0){
			msg_mg.GetInst().room_base("Error 23",Color.red);
		}else{
			UiManager.GetInst().syncInfo(1, 1, 0, 0, 0);
			closeNC();
			msg_mg.GetInst().room_base("닉네임이 변경되었습니다.",Color.yellow);
		}
	}
	
	/// <summary>
	/// Clears the selection markers, then writes each siList entry into the skin grid in order: the
	/// name in label 0, the decoded price plus IP in label 2, and the decoded id as the sprite
	/// name, which btn_buy_skin sends. Skin entries past siList's count are left as they were.
	/// </summary>
	public void setSkinList()
	{
		for(int i = 0; i < GetInst().skinList.GetLength(0); i++){
			GetInst().skinList[i].obj[0].active = false;
		}
		
		int gridIndex = 0;
		for(int i = 0; i < TableManager.GetInst().siList.Count; i++){
			bool myInven = false;
			if(!myInven){
				skinList[gridIndex].label[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[1]);
				
				sb.Length = 0;
				sb.Append(DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[2]));
				sb.Append(" IP");
				skinList[gridIndex].label[2].text = sb.ToString();;
				
				skinList[gridIndex].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[0]);
				skinList[gridIndex].gameObject.active = true;
				
				gridIndex++;
			}
		}
	}
	
	public void skin_buy(string value)
	{
		// Mirrors rune_buy with request 37; the skin_buy_ok and skin_buy_fail replies are handled
		// in func_rune_buy_result.
		if(TableManager.GetInst().csw[37])return;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		dic.Add("i3", value);
		
		TableManager.GetInst().helper.post(37, TableManager.GetInst().uList[37], dic);
		TableManager.GetInst().csw[37] = true;
		
		loading.GetInst().on(string.Empty);
	}

}
