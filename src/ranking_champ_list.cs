/*
 * One champion entry in the ranking panel. Unless request 54 is pending, view_champ_rank sends it
 * with value's GameObject name as i1, dims every entry to 0.3 and sets this entry, not value, to
 * full alpha. It then hides all ranking rows and resets the scroll view to the same position
 * receiveRanking uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class ranking_champ_list : MonoBehaviour {
	public UISprite[] sprite;

	public void view_champ_rank(ranking_champ_list value) {
		if(TableManager.GetInst().csw[54]) {return;}
		Dictionary<string,string> d = new Dictionary<string,string>();
		d.Add("i1",value.gameObject.name);
		TableManager.GetInst().helper.post(54,TableManager.GetInst().uList[54],d);
		TableManager.GetInst().csw[54] = true;
		for(int i=0;i<ranking.GetInst().clist.GetLength(0);i++) {
			ranking.GetInst().clist[i].sprite[0].alpha = 0.3f;
		}
		sprite[0].alpha = 1f;
		for(int i=0;i<ranking.GetInst().list.GetLength(0);i++) {
			ranking.GetInst().list[i].gameObject.active = false;
			ranking.GetInst().list[i].obj[0].active = false;
			ranking.GetInst().list[i].obj[1].active = false;
		}
		ranking.GetInst().scrollPanel.clipOffset = new Vector2(0f,0f);
		ranking.GetInst().scrollPanel.transform.localPosition = new Vector2(25.71f,149f);
	}
}
