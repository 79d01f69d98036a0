/*
 * One room row: enter requires a chosen champion and a row not showing the disabled sprite, then
 * joins the room named in label[0].
 */
using UnityEngine;

public class rl_l : MonoBehaviour {
	public UILabel[] label;
	public UISprite[] sprite;

	public void enter() {
		if(UiManager.GetInst().cTemp.Length == 0) {
			msg_mg.GetInst().room_base("출전하실 챔피언을 선택해 주세요.",Color.yellow);
			return;
		}
		if(sprite[0].spriteName.Equals("Btn2,3_Disabled")) {
			msg_mg.GetInst().room_base("입장 불가.",Color.yellow);
			return;
		}
		PhotonNetwork.JoinRoom(label[0].text);
		loading.GetInst().on("방 입장중 입니다.");
	}
}
