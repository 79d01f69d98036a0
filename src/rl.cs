/*
 * Builds the room list and starts room creation. Start hides obj[0] and creates maxList rows by
 * instantiating rlObj under grid. tabManager shows one tab panel and hides the tab bar for an
 * empty value. createRoom checks that a champion is chosen in UiManager.cTemp before asking Photon
 * to create a room.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class rl : MonoBehaviour {
	public GameObject[] obj;
	public int maxList = 30;
	public GameObject rlObj;
	public UIGrid grid;
	public rl_l[] list;
	public GameObject tabManagerObj;
	public GameObject[] tabObj;
	public UISprite[] tabSprite;
	// static
	private static rl inst = null;
	public static rl GetInst(){return inst;}
	// awake
	void Awake(){inst = this;}
	// start
	void Start() {
		obj[0].active = false;

		createList();
	}
	public void tabManager(string value) {
		for(int i=0;i<tabObj.GetLength(0);i++) {
			if(value.Equals(i.ToString())) {
				tabObj[i].active = true;
				tabSprite[i].color = new Color(0f,1f,0.792f);
			}
			else {
				tabObj[i].active = false;
				tabSprite[i].color = new Color(0.72f,0.72f,0.72f);
			}
		}

		// An empty value matches no index, so every tab is already deactivated when tabManagerObj
		// is hidden.
		if(value.Length == 0) {
			tabManagerObj.active = false;
		}
		else {
			tabManagerObj.active = true;
		}
	}
	
	public void createList() {
		// Replaces list with maxList new rows, each parented to the grid at unit scale with its
		// sprite[0] fully transparent.
		list = new rl_l[maxList];
		for(int i=0;i<maxList;i++) {
			GameObject obj = (GameObject)Instantiate(rlObj,Vector3.zero,Quaternion.identity);
			obj.transform.parent = grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = new Vector3(1f,1f,1f);
			list[i] = obj.GetComponent<rl_l>();
			list[i].sprite[0].alpha = 0f;
		}
		grid.Reposition();
	}
	
	public void createRoom() {
		if(UiManager.GetInst().cTemp.Length == 0) {
			msg_mg.GetInst().room_base("출전하실 챔피언을 선택해 주세요.",Color.yellow);
			return;
		}
		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
		List<string> lobby = new List<string>();
		string[] lobbyIdName = new string[lobby.Count];
		for(int i=0;i<lobby.Count;i++) {lobbyIdName[i] = lobby[i];}
		// Random.Range with int arguments excludes the upper bound, so names run from Room#10000
		// to Room#99998; the room is visible, open and holds up to 10 players.
		PhotonNetwork.CreateRoom("Room#"+Random.Range(10000,99999),true,true,10,props,lobbyIdName);
		loading.GetInst().on("방 입장중 입니다.");
	}
	
	void OnReceivedRoomListUpdate() {
		
	}
}
