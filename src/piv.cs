/*
 * Shows the player's inventory as a grid of pivList entries built from a server reply. up_inven
 * requests the list. func_up_inven stores each row's first six values in UiManager.pivList, fills
 * or creates grid entries for rows whose fifth value is empty, hides the rest, and then calls into
 * pr, ch_mg, rCraft and bm. Selecting an entry fills the detail panel and siTemp. btn_use then
 * sends siTemp[0], and func_use_result shows the outcome, reloads the inventory for most codes and
 * shows crObj[0] for code 1002. Each request sets a TableManager.csw flag to block repeats.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text.RegularExpressions;

public class piv : MonoBehaviour
{
	[System.Serializable]
	public class pivInfo
	{
		/// <summary>
		/// Ten slots, of which func_up_inven fills only indices 0 to 5.
		/// </summary>
		public string[] info = new string[10];
	}
	
	public GameObject listObj;
	
	public UIGrid grid;
	public UIPanel gridScroll;
	
	public UIAtlas[] atlas;
	
	public UILabel[] siLabel;
	public UISprite[] siSprite;
	public GameObject siObj;
	
	
	public GameObject[] crObj;
	public UILabel[] crLabel;
	public UISprite[] crSprite;
	
	/// <summary>
	/// Grows as entries are instantiated and never shrinks; unused entries are hidden and reused on
	/// the next reload.
	/// </summary>
	public List<pivList> list = new List<pivList>();
	
	/// <summary>
	/// pivList.select replaces this with the selected entry's own temp array, not a copy, so
	/// btn_use reads that entry's current values.
	/// </summary>
	public string[] siTemp = new string[10];
	
	static piv inst = null;
	
	public static piv GetInst()
	{
		return inst;
	}
	
	void Awake()
	{
		inst = this;
	}
	
	void Start()
	{
		init();
	}
	
	/// <summary>
	/// Resets every entry's background color and hides the detail panel.
	/// </summary>
	public void init()
	{
		for(int i = 0; i < list.Count; i++){
			list[i].sprite[0].color = new Color(0f, 0.53f, 0.42f);
		}
		siObj.active = false;
	}
	
	public void up_inven()
	{
		if(TableManager.GetInst().csw[12])return;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		
		TableManager.GetInst().helper.post(12, TableManager.GetInst().uList[12], dic);
		TableManager.GetInst().csw[12] = true;
	}
	
	
	public void func_up_inven(JsonData json)
	{
		// Clearing first makes UiManager.pivList mirror only this reply; each row must hold at
		// least six values.
		UiManager.GetInst().pivList.Clear();
		int jsonCnt = json.Count;
		for(int i = 0; i < jsonCnt; i++){
			JsonData tempData1 = json[i];
			pivInfo pivTemp = new pivInfo();
			
			pivTemp.info[0] = tempData1[0].ToString();
			pivTemp.info[1] = tempData1[1].ToString();
			pivTemp.info[2] = tempData1[2].ToString();
			pivTemp.info[3] = tempData1[3].ToString();
			pivTemp.info[4] = tempData1[4].ToString();
			pivTemp.info[5] = tempData1[5].ToString();
			UiManager.GetInst().pivList.Add(pivTemp);
		}
		
		int gridIndex = 0;
		for(int i = 0; i < UiManager.GetInst().pivList.Count; i++){
			// Rows with a non-empty fifth value stay in pivList but get no grid entry. For
			// example, with three rows where only the second has a fifth value, and one existing
			// entry, row one fills list[0] and row three creates list[1].
			if(UiManager.GetInst().pivList[i].info[4].Length == 0){
				if(gridIndex >= list.Count){
					// A new entry is parented under the grid with zero local position and unit
					// scale; the grid.Reposition call below lays it out.
					GameObject tempListObj = (GameObject) Object.Instantiate(listObj, Vector3.zero, Quaternion.identity);
					
					tempListObj.transform.parent = grid.transform;
					tempListObj.transform.localPosition = Vector3.zero;
					tempListObj.transform.localScale = new Vector3(1f, 1f, 1f);
				
					list.Add(tempListObj.GetComponent<pivList>());
				}
				
				// temp keeps the raw values: [0] is what btn_use later sends, [1] and [2] are the
				// fifth and sixth values, and [3] is the kind that pivList.select decodes to
				// choose a table.
				list[gridIndex].temp[0] = UiManager.GetInst().pivList[i].info[0];
				// The decoded second value picks both the atlas and the icon size: 0 gives 70, 1
				// or 2 give 82, and anything else gives 70.
				list[gridIndex].sprite[1].atlas = atlas[DataConverter.GetInst().d_int(UiManager.GetInst().pivList[i].info[1])];
				list[gridIndex].sprite[1].spriteName = DataConverter.GetInst().d_string(UiManager.GetInst().pivList[i].info[2]);
				list[gridIndex].label[0].text = DataConverter.GetInst().d_string(UiManager.GetInst().pivList[i].info[3]);
				list[gridIndex].temp[1] = UiManager.GetInst().pivList[i].info[4];
				list[gridIndex].temp[2] = UiManager.GetInst().pivList[i].info[5];
				list[gridIndex].temp[3] = UiManager.GetInst().pivList[i].info[1];
				
				if(DataConverter.GetInst().d_int(UiManager.GetInst().pivList[i].info[1]) == 0){
					list[gridIndex].sprite[1].width = 70;
					list[gridIndex].sprite[1].height = 70;
				}else if(DataConverter.GetInst().d_int(UiManager.GetInst().pivList[i].info[1]) == 1){
					list[gridIndex].sprite[1].width = 82;
					list[gridIndex].sprite[1].height = 82;
				}else if(DataConverter.GetInst().d_int(UiManager.GetInst().pivList[i].info[1]) == 2){
					list[gridIndex].sprite[1].width = 82;
					list[gridIndex].sprite[1].height = 82;
				}else{
					list[gridIndex].sprite[1].width = 70;
					list[gridIndex].sprite[1].height = 70;
				}
				
				list[gridIndex].gameObject.active = true;
				list[gridIndex].sprite[0].alpha = 1f;
				list[gridIndex].sprite[0].color = new Color(0f, 0.53f, 0.42f);
				
				gridIndex++;
			}
		}
		// Leftover entries have every temp slot emptied before they are hidden, so a selection
		// read from them carries no stale id.
		for(int i = gridIndex; i < list.Count; i++){
			for(int k = 0; k < list[i].temp.GetLength(0); k++){
				list[i].temp[k] = string.Empty;
			}
			list[i].gameObject.active = false;
		}
		grid.Reposition();
		// Resets the scroll panel position and clip offset so the list is shown from its start
		// after each reload.
		gridScroll.transform.localPosition = new Vector3(-250f, 240f, 0f);
		gridScroll.clipOffset = new Vector2(0f, 0f);
		
		// Other views are called only after the grid is final; rCraft rebuilds its list only while
		// its first object is active.
		pr.GetInst().setPR();
		pr.GetInst().viewop();
		pr.GetInst().ulock = false;
		
		ch_mg.GetInst().setSkin();
		
		if(rCraft.GetInst().obj[0].active)rCraft.GetInst().createList();
		
		bm.GetInst().viewInven();
	}
	
	public void btn_use()
	{
		// Sends the decoded siTemp[0], set by the last pivList.select, with request 13, and shows
		// the loading overlay until func_use_result hides it.
		if(TableManager.GetInst().csw[13])return;
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		dic.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		dic.Add("i3", DataConverter.GetInst().d_string(siTemp[0]));
		
		TableManager.GetInst().helper.post(13, TableManager.GetInst().uList[13], dic);
		TableManager.GetInst().csw[13] = true;
		
		loading.GetInst().on(string.Empty);
	}
	
	public void func_use_result(JsonData json)
	{
		JsonData temp = json[0];
		
		// Most codes reload the inventory and close the detail panel. Code 1001 only shows a
		// message and leaves the panel open, and unknown codes show an error.
		if(temp[0].ToString().Equals("1000")){
			up_inven();
			siObj.active = false;
			msg_mg.GetInst().room_base("장착 완료!",Color.yellow);
		}else if(temp[0].ToString().Equals("1001")){
			msg_mg.GetInst().room_base("더 이상 장착하실 수 업습니다.",Color.red);
		}else if(temp[0].ToString().Equals("1002")){
			siObj.active = false;
			
			up_inven();
			UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
			
			// The second value has the form kind/amount. ip/500 shows 500 IP, rp/20 shows 20
			// followed by a colored RP, and r/id shows the name of the riList row whose decoded id
			// equals id, with id as the sprite. Label and sprite are cleared first, so an unknown
			// kind or an unmatched id leaves them empty.
			string[] loginStr = Regex.Split(temp[1].ToString(),"/");
			crLabel[0].text = string.Empty;
			crSprite[0].spriteName = string.Empty;
			
			if(loginStr[0].Equals("ip")){
				crLabel[0].text = loginStr[1] + " IP";
				crSprite[0].spriteName = string.Empty;
			}else if(loginStr[0].Equals("rp")){
				crLabel[0].text = loginStr[1] + " [ffff00]RP";
				crSprite[0].spriteName = string.Empty;
			}else if(loginStr[0].Equals("r")){
				for(int i = 0; i < TableManager.GetInst().riList.Count; i++){
					if(DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[0]).Equals(loginStr[1])){
						crLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[1]);
						crSprite[0].spriteName = loginStr[1];
					}
				}
			}
			
			crOpen();
		}else if(temp[0].ToString().Equals("1003")){
			up_inven();
			siObj.active = false;
			msg_mg.GetInst().room_base("현재 상자를 여실 수 없습니다.",Color.red);
		}else if(temp[0].ToString().Equals("1004")){
			up_inven();
			siObj.active = false;
			msg_mg.GetInst().room_base("스킨 사용 완료",Color.yellow);
		}else if(temp[0].ToString().Equals("1005")){
			up_inven();
			siObj.active = false;
			msg_mg.GetInst().room_base("이미 사용중인 스킨 입니다.",Color.red);
		}else if(temp[0].ToString().Equals("1006")){
			up_inven();
			siObj.active = false;
			msg_mg.GetInst().room_base("보유 중인 스킨이 아닙니다.",Color.red);
		}else{
			msg_mg.GetInst().room_base("Error 13",Color.red);
		}

		
		// Runs after every branch, so the overlay turned on by btn_use is always hidden.
		loading.GetInst().off();
	}
	
	public void crOpen()
	{
		// Plays sound 11 before showing crObj[0]; crClose only hides it again.
		GameManager.GetInst().gameSound(11);
		crObj[0].active = true;
	}
	
	public void crClose()
	{
		crObj[0].active = false;
	}

}
