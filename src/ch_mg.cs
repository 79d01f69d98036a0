using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Champion and skin choice. A champion button calls select with its champion number: the
/// choice is kept in UiManager.cTemp as "<charNo>_0" and the champion's saved skin (PlayerPrefs
/// "sk"+id+charNo, saved by ch_sk_list.select, default "<charNo>_0") in UiManager.csTemp.
/// list holds the skin rows of the chosen champion: the base skin first, then its skins from
/// the skin table; an owned skin is white (the base skin, or a skin item used from the bag).
/// </summary>
public class ch_mg : MonoBehaviour {
	public ch_sk_list[] list;

	static ch_mg inst = null;
	public static ch_mg GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	public void select(string value){
		UiManager.GetInst().cTemp = DataConverter.GetInst().e(value+"_0");
		setSkin();
		setSkinView(value);
	}

	// Fills the skin rows of the chosen champion; called again after the bag loads.
	public void setSkin(){
		List<string> skins = new List<string>();
		if(UiManager.GetInst().cTemp.Length > 0){
			string champ = Regex.Split(DataConverter.GetInst().d_string(UiManager.GetInst().cTemp),"_")[0];
			skins.Add(champ+"_0");
			for(int a=0;a<TableManager.GetInst().siList.Count;a++){
				string[] temp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().siList[a].bi[0]),"_");
				if(temp[0].Equals(champ) && temp.GetLength(0) > 1 && !temp[1].Equals("0")){
					skins.Add(temp[0]+"_"+temp[1]);
				}
			}
		}
		for(int a=0;a<list.GetLength(0);a++){
			if(a < skins.Count){
				list[a].sprite[0].spriteName = skins[a];
				if(skinCheck(skins[a])){
					list[a].sprite[0].color = new Color(1,1,1,1);
				}else{
					list[a].sprite[0].color = Color.gray;
				}
				list[a].gameObject.active = true;
			}else{
				list[a].gameObject.active = false;
			}
		}
	}

	// 기본 스킨이거나 가방에서 사용한 스킨 아이템(종류 2, info[4]가 비어 있지 않음)이면 보유.
	bool skinCheck(string value){
		if(Regex.Split(value,"_")[1].Equals("0")){
			return true;
		}
		for(int a=0;a<UiManager.GetInst().pivList.Count;a++){
			if(UiManager.GetInst().pivList[a].info[1].Equals(DataConverter.GetInst().e("2"))
				&& UiManager.GetInst().pivList[a].info[2].Equals(DataConverter.GetInst().e(value))
				&& UiManager.GetInst().pivList[a].info[4].Length > 0){
				return true;
			}
		}
		return false;
	}

	// value: a champion number. Applies that champion's saved skin if it is the chosen champion.
	public void setSkinView(string value){
		if(UiManager.GetInst().cTemp.Length == 0){
			return;
		}
		if(!Regex.Split(DataConverter.GetInst().d_string(UiManager.GetInst().cTemp),"_")[0].Equals(value)){
			return;
		}
		UiManager.GetInst().csTemp = PlayerPrefs.GetString("sk"+UiManager.GetInst().info[0]+value,DataConverter.GetInst().e(value+"_0"));
		board.GetInst().selectChampInfo();
	}
}
