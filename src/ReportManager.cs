using UnityEngine;

/// <summary>
/// The match result window (obj[0]; obj[1] shown on a win, obj[2] on a loss, label[0] the coin
/// score) with one row per player: rows "0".."2" the own team, "3".."5" the other (r_list).
/// rsOpen2 opens it once a match (openLock, cleared when a match starts), ends the match and
/// sends the player's record (GameManager.pStore, request 20). A row's report button marks
/// that player as reported; a report is kept on the client only.
/// </summary>
public class ReportManager : MonoBehaviour {
	public GameObject[] obj;
	public UILabel[] label;
	public r_list[] rList;
	public r_list targetR_list;

	public bool openLock;
	public int rpCount;
	public double xbdTime;

	static ReportManager inst = null;
	public static ReportManager GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	// value: the team that reached the end score; gC, rC: the green and red coin totals (encoded).
	public void rsOpen2(TeamSide value, string gC, string rC){
		if(openLock){
			return;
		}
		openLock = true;

		GameManager.GetInst().roomState = roomState.End;

		TeamSide myTeam = GameManager.GetInst().LocalPlayerController.team;
		obj[1].active = myTeam == value;
		obj[2].active = myTeam != value;

		// 점수판과 같이 자기 팀 점수를 앞에 쓴다.
		string myScore = DataConverter.GetInst().d_string(gC);
		string otherScore = DataConverter.GetInst().d_string(rC);
		if(myTeam != TeamSide.green){
			myScore = DataConverter.GetInst().d_string(rC);
			otherScore = DataConverter.GetInst().d_string(gC);
		}
		label[0].text = "[00ff00]"+myScore+" [ffffff]: [ff0000]"+otherScore;

		for(int a=0;a<rList.GetLength(0);a++){
			rList[a].gameObject.active = false;
		}
		int myIndex = 0;
		int otherIndex = 3;
		for(int a=0;a<GameManager.GetInst().pObjList.Count;a++){
			PlayerController _p = GameManager.GetInst().pObjList[a];
			if(_p == null || _p.view.owner == null){
				continue;
			}
			int index = otherIndex;
			if(_p.team == myTeam){
				index = myIndex;
				myIndex++;
			}else{
				otherIndex++;
			}
			if(index < rList.GetLength(0)){
				rList[index].label[0].text = _p.view.owner.name;
				rList[index].gameObject.active = true;
			}
		}

		obj[0].active = true;

		GameManager.GetInst().pStore(myTeam == value);
	}

	public void close(){
		obj[0].active = false;
	}

	// Reports the row's player once (r_list.reportOpen lets only red buttons through).
	public void reportOpen(r_list value){
		if(value.label[0].text.Equals(PhotonNetwork.playerName)){
			return;
		}
		targetR_list = value;
		value.btnLabel[0].color = Color.gray;
	}
}
