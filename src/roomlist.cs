/*
 * Shows the multiplayer lobby's room list and handles creating, joining and matchmaking into
 * Photon rooms. OnReceivedRoomListUpdate rebuilds the row widgets from PhotonNetwork.GetRoomList,
 * reading the lobby-visible custom properties that createRoom and btn_fight attach when they
 * create rooms. btn_fight joins a random open rank room whose LP range covers the player's value,
 * or creates one if none fits. enter joins the room named in riName and checks riPass first when
 * the password marker is shown. Other scripts reach the single instance through GetInst, which is
 * set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;


public class roomlist : MonoBehaviour {
		
	/// <summary>
	/// Pool of row widgets reused on every list refresh; rooms beyond its length are not shown.
	/// </summary>
	public roomlist_list[] list;
	public UIInput nameInput;
	public UIInput passInput;
	public UIGrid grid;
	
	/// <summary>
	/// Index 0 counts listed rooms with Mode "nGame", index 1 counts those with "rGame", both only
	/// among rooms whose State is "0".
	/// </summary>
	public int[] roomCount;
	
	
	public GameObject[] riObj;
	public UILabel[] riLabel;
	public UIInput[] riInput;
	
	/// <summary>
	/// Target room name and expected password for enter; both are public, so other code fills them
	/// before enter is called.
	/// </summary>
	public string riName = string.Empty;
	public string riPass = string.Empty;
	
	private static roomlist inst = null;
	/// <summary>
	/// Returns null until Awake has run on the instance.
	/// </summary>
	public static roomlist GetInst() {
	    return inst;
	}
	
	void Awake() {
	    inst = this;
	}
	
	void Start() {
	    for(int i = 0; i < list.GetLength(0); i++) {
	        list[i].gameObject.active = false;		
	    }
	}
	
	/// <summary>
	/// Seconds left before rank matchmaking is allowed; it only counts down here and is set from
	/// outside.
	/// </summary>
	public float dTimer = 0.0f;
	public UILabel roomCountLabel;
	void Update() {
	    if(dTimer > 0.0f) {
	        dTimer -= Time.deltaTime;		
	    }
	    // The global room count is refreshed only while not inside a room, so the label keeps its
	    // last value during a game.
	    if(PhotonNetwork.room == null) {
	        roomCountLabel.text = PhotonNetwork.countOfRooms.ToString();		
	    }
	}
	
	public void createRoom() {
	    
	    // Requires a selected champion and a room title before creating anything.
	    if(UiManager.GetInst().cTemp.Length == 0) {
	        msg_mg.GetInst().room_base("출전하실 챔피언을 선택해 주세요.", Color.yellow);
	        return;
	    }
	    
	    if(nameInput.value.Length == 0) {
	        msg_mg.GetInst().room_base("방 제목을 입력해주세요.", Color.yellow);
	        return;
	    }
	    board.GetInst().sObj[0].active = false;
	    Hashtable customInfo = new Hashtable();
	    
	    customInfo.Add("Mode", "nGame");
	    customInfo.Add("Password", passInput.value);
	    // The -99999 to 99999 range lets any LP value match the range test in btn_fight.
	    customInfo.Add("LP_UP", -99999);
	    customInfo.Add("LP_DOWN", 99999);
	    customInfo.Add("Mode2", "1");
	    string seqG = string.Empty;
	    // seqG becomes the sorted seqTemp entries each followed by "/", e.g. 3,1,2 sorted gives
	    // "1/2/3/".
	    mg_gate.GetInst().sortSeq();
	    for(int i = 0; i < mg_gate.GetInst().seqTemp.GetLength(0); i++) {
	        seqG = seqG + mg_gate.GetInst().seqTemp[i] + "/";		
	    } 
	    customInfo.Add("seqG", seqG);
	    
	    customInfo.Add("State", "0");
	    // Sized from the seven keys added above and filled by index, so adding or removing a key
	    // here means editing this list too, or an entry stays null or the index overflows.
	    string[] expose = new string[customInfo.Count];
	    expose[0] = "Mode";
	    expose[1] = "Password";
	    expose[2] = "LP_UP";
	    expose[3] = "LP_DOWN";
	    expose[4] = "Mode2";
	    expose[5] = "seqG";
	    expose[6] = "State";
	    // The "#" plus a number from 10000 to 99998 keeps rooms with the same typed title apart;
	    // the expose list makes these properties readable in the lobby room list.
	    PhotonNetwork.CreateRoom(nameInput.value + "#" + Random.Range(10000, 99999), true, true, 6, customInfo, expose);
	    loading.GetInst().on("방 입장중 입니다.");
	}
	
	
	/// <summary>
	/// Photon lobby callback; only rooms with State "0" are considered, and "nGame" rooms are split
	/// into open, full and closed buckets.
	/// </summary>
	void OnReceivedRoomListUpdate() {
	    List<string> roomName = new List<string>();
	    List<string> roomPlayerCount = new List<string>();
	    List<string> roomMaxPlayers = new List<string>();
	    List<string> roomPass = new List<string>();
	    
	    List<string> PE_roomName = new List<string>();
	    List<string> PE_roomPlayerCount = new List<string>();
	    List<string> PE_roomMaxPlayers = new List<string>();
	    List<string> PE_roomPass = new List<string>();
	    
	    List<string> GE_roomName = new List<string>();
	    List<string> GE_roomPlayerCount = new List<string>();
	    List<string> GE_roomMaxPlayers = new List<string>();
	    List<string> GE_roomPass = new List<string>();
	    
	    List<string> R_roomName = new List<string>();
	    List<string> R_roomPlayerCount = new List<string>();
	    List<string> R_roomMaxPlayers = new List<string>();
	    List<string> R_roomPass = new List<string>();
	    
	    RoomInfo[] room = PhotonNetwork.GetRoomList();
	    // Every row is hidden first so rows left over from a shorter list do not stay visible.
	    for(int i = 0; i < list.GetLength(0); i++) {
	        list[i].gameObject.active = false;		
	    }
	    roomCount[0] = 0;
	    roomCount[1] = 0;
	    
	    for(int i = 0; i < room.GetLength(0); i++) {
	        
			if(System.Convert.ToString(room[i].customProperties["State"]).Equals("0")) {
			      
			    if(room[i].customProperties["Mode"].ToString().Equals("nGame")) {
			        // A closed room goes to the R bucket even when full; only open rooms are
			        // tested for being full.
			        if(!room[i].open) {
			            R_roomName.Add(room[i].name);
			            R_roomPlayerCount.Add(room[i].playerCount.ToString());
			            R_roomMaxPlayers.Add(room[i].maxPlayers.ToString());
			            R_roomPass.Add(room[i].customProperties["Password"].ToString());
			        }  else if(room[i].playerCount >= room[i].maxPlayers) {
			            GE_roomName.Add(room[i].name);
			            GE_roomPlayerCount.Add(room[i].playerCount.ToString());
			            GE_roomMaxPlayers.Add(room[i].maxPlayers.ToString());
			            GE_roomPass.Add(room[i].customProperties["Password"].ToString());
					} else {
			            roomName.Add(room[i].name);
				        roomPlayerCount.Add(room[i].playerCount.ToString());
				        roomMaxPlayers.Add(room[i].maxPlayers.ToString());
				        roomPass.Add(room[i].customProperties["Password"].ToString());
			        }
			        roomCount[0]++;
			    } else if(room[i].customProperties["Mode"].ToString().Equals("rGame")) {
			        roomCount[1]++;
			    }
					
			}
		}
		int idx = 0;
		// Rows fill in order open, full, closed, each turning on one of obj[0..2] as its marker.
		// With 5 rows, 3 open, 2 full and 1 closed room, rows 0-2 get open rooms, 3-4 full rooms
		// and the closed room is dropped.
		for(int i = 0; i < roomName.Count && i < list.GetLength(0); i++) {
	        list[idx].gameObject.active = true;
		    list[idx].temp[0] = roomName[i];
			// Slot 1 is always blank for these rows.
			list[idx].temp[1] = string.Empty;
			list[idx].temp[2] = roomPlayerCount[i];
			list[idx].temp[3] = roomMaxPlayers[i];
			list[idx].temp[4] = roomPass[i];
			list[idx].obj[0].active = true;
			list[idx].obj[1].active = false;
			list[idx].obj[2].active = false;
			list[idx].setInfo();
		    idx++;
		}
		for(int i = 0; i < GE_roomName.Count && idx < list.GetLength(0); i++) {
	        list[idx].gameObject.active = true;
		    list[idx].temp[0] = GE_roomName[i];
			list[idx].temp[1] = string.Empty;
			list[idx].temp[2] = GE_roomPlayerCount[i];
			list[idx].temp[3] = GE_roomMaxPlayers[i];
			list[idx].temp[4] = GE_roomPass[i];
			list[idx].obj[0].active = false;
			list[idx].obj[1].active = false;
			list[idx].obj[2].active = true;
			list[idx].setInfo();
		    idx++;
		}
		
		for(int i = 0; i < R_roomName.Count && idx < list.GetLength(0); i++) {
	        list[idx].gameObject.active = true;
		    list[idx].temp[0] = R_roomName[i];
			list[idx].temp[1] = string.Empty;
			list[idx].temp[2] = R_roomPlayerCount[i];
			list[idx].temp[3] = R_roomMaxPlayers[i];
			list[idx].temp[4] = R_roomPass[i];
			list[idx].obj[0].active = false;
			list[idx].obj[1].active = true;
			list[idx].obj[2].active = false;
			list[idx].setInfo();
		    idx++;
		}
	}
	
	public void btn_fight() {
	    
	    // The part of the selected champion sprite name before the first "_" is taken as the
	    // champion index into cinfo.
	    string[] temp = System.Text.RegularExpressions.Regex.Split(board.GetInst().selectChampSprite[1].spriteName, "_");
	    
	    // Rank play is refused while the champion's proficiency is below the experience value in
	    // cmiList[1].
	    if(DataConverter.GetInst().d_int(UiManager.GetInst().cinfo[System.Convert.ToInt32(temp[0])].info[0]) < DataConverter.GetInst().d_int(TableManager.GetInst().cmiList[1].exp)) {
	        msg_mg.GetInst().room_base("출전 챔피언의 숙련도가 Lv.1 부터 랭크게임 입장이 가능합니다.", Color.yellow);
	        return;
	    }
	    if(dTimer > 0.0f) {
	        // The remaining cooldown is shown rounded to whole seconds.
	        msg_mg.GetInst().room_base(dTimer.ToString("#0") + "초 후 랭크게임 입장이 가능합니다.", Color.yellow);
	        return;
	    }
	    if(UiManager.GetInst().cTemp.Length == 0) {
	        msg_mg.GetInst().room_base("출전하실 챔피언을 선택해 주세요.", Color.yellow);
	        return;
	    }
	    
	    
	    
	    RoomInfo[] room = PhotonNetwork.GetRoomList();
	    
	    List<string> randRoom = new List<string>();
	    
	    
	    
	    for(int i = 0; i < room.GetLength(0); i++)
		{
			if(System.Convert.ToString(room[i].customProperties["State"]).Equals("0")) {
			    // With an empty info[5] no room can match, so a new rank room is always created.
			    if(UiManager.GetInst().info[5].Length > 0) {
				    if(room[i].customProperties["Mode"].ToString().Equals("rGame")) {
				        // A room matches when LP_UP is at most and LP_DOWN is at least the
				        // player's value, and it still has a free slot.
				        if(System.Convert.ToSingle(room[i].customProperties["LP_UP"].ToString()) <= DataConverter.GetInst().d_float(UiManager.GetInst().info[5])) {
				            if(System.Convert.ToSingle(room[i].customProperties["LP_DOWN"].ToString()) >= DataConverter.GetInst().d_float(UiManager.GetInst().info[5])) {
								if(room[i].playerCount < room[i].maxPlayers) {
							        randRoom.Add(room[i].name);
							    }
				            }
				        }
				    }
			    }
			}
		}
		if(randRoom.Count > 0) {
		    // One matching room is picked at random so concurrent players spread across rooms.
		    PhotonNetwork.JoinRoom(randRoom[Random.Range(0,randRoom.Count)]);
		} else {
		    Hashtable customInfo = new Hashtable();
		    customInfo.Add("Mode", "rGame");
		    customInfo.Add("Password", string.Empty);
		    customInfo.Add("LP_UP", -99999);
		    customInfo.Add("LP_DOWN", 99999);
		    customInfo.Add("Mode2", "1");
		    string seqG = string.Empty;
		    mg_gate.GetInst().sortSeq();
		    for(int i = 0; i < mg_gate.GetInst().seqTemp.GetLength(0); i++) {
			    seqG = seqG + mg_gate.GetInst().seqTemp[i] + "/";		
		    } 
		    customInfo.Add("seqG", seqG);
		    
		    customInfo.Add("State", "0");
		    string[] expose = new string[customInfo.Count];
		    expose[0] = "Mode";
		    expose[1] = "Password";
		    expose[2] = "LP_UP";
		    expose[3] = "LP_DOWN";
		    expose[4] = "Mode2";
		    expose[5] = "seqG";
		    expose[6] = "State";
		    // Rank rooms get a generic name and an empty password but otherwise the same
		    // properties as createRoom.
		    PhotonNetwork.CreateRoom("Room#" + Random.Range(10000, 99999), true, true, 6, customInfo, expose);
		}
		// The loading overlay is shown for both the join and the create path.
		loading.GetInst().on(string.Empty);
	}
	public void riOpen() {
	    // The password field is cleared on every open so a previous entry is not reused.
	    riInput[0].value = string.Empty;
	    riObj[0].active = true;
	}
	
	public void riClose() {
	    riObj[0].active = false;
	}
	
	public void enter() {
	    // riObj[1] being active marks a password-protected room; the typed text must match riPass
	    // exactly, and on a mismatch no join is attempted.
	    if(riObj[1].active) {
	        if(riPass.Equals(riInput[0].value)) {
	            PhotonNetwork.JoinRoom(riName);
			    loading.GetInst().on(string.Empty);
	        } else {
	            msg_mg.GetInst().room_base("비밀번호가 틀립니다.", Color.red);
	        }
	    } else {
	        PhotonNetwork.JoinRoom(riName);
			loading.GetInst().on(string.Empty);
	    }
	}
}
