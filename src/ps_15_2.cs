/*
 * A short effect plays one sound 0.05 seconds after each enable and a second at 0.2 seconds. With
 * the second sound, the owning client alone works out a heal and sends it to the PlayerController
 * three parents up. The heal uses table entry 2, picked by skill level, and that controller's
 * cur_d2 value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class ps_15_2 : MonoBehaviour {
	private PlayerController p_ctr;
	
	private void OnEnable() {
		// The lookup runs once, and the result is reused on later enables.
		if(p_ctr == null) {
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		Invoke("sound", 0.05f);
		Invoke("sound2", 0.2f);
	}
	
	private void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[15].s2[0], transform.position, 1);
	}
	
	private void sound2() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[15].s2[1], transform.position, 1);
		// Only the owner's client sends the heal, so it is applied once and not once per client.
		if(p_ctr.view.isMine) {
			int fd = 2;
			string[] str = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[fd]), ",");
			float a = 0;
			if(str.GetLength(0) > 1) {
				a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[fd]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[fd])-1]);
			}else {
				a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[fd]), ",")[0]);
			}
			str = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[fd]), ",");
			float b = 0;
			if(str.GetLength(0) > 1) {
				b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[fd]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[fd])-1]);
			}else {
				b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[fd]), ",")[0]);
			}
			// The heal is the base plus cur_d2 scaled by b percent; a=30, cur_d2 200 and b=5 give
			// 30+200*5*0.01=40.
			string h = DataConverter.GetInst().e(a + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * b * 0.01f);
			p_ctr.SendHealFunc(p_ctr.view.viewID, h);
		}
	}
}
