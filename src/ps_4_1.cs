/*
 * Heals the parent PlayerController once each time this object is enabled: every client plays clip
 * s1[0], and only the owner computes and sends the heal.
 */
using UnityEngine;
using System;

public class ps_4_1 : MonoBehaviour {
	/// <summary>
	/// Cached on first enable from three parents up.
	/// </summary>
	private PlayerController p_ctr;
	
	void OnEnable () {
		if(p_ctr==null) {
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}

		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[4].s1[0], transform.position, 1.0f);
	 	
		if(p_ctr.view.isMine) {
			// Reads column 1 of the local player's ciList row, split on commas. With several
			// entries the one at d_int(sManager[1]) - 1 is used; otherwise the single entry is
			// used.
			int ii = 1;
			string[] pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",");
			float tap = 0;
			if(pArray.GetLength(0)>1){
				tap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
			}
			else {
				tap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",")[0]);
			}
			pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",");
			float pap = 0;
			if(pArray.GetLength(0)>1){
				pap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
			}
			else {
				pap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",")[0]);
			}
			// heal = tap + status[1] * pap / 100, so tap 40, status[1] 150 and pap 20 give 40 + 30
			// = 70. The result is re-encoded with e and sent to this character's own view.
			string heal = DataConverter.GetInst().e( tap + DataConverter.GetInst().d_float(p_ctr.status[1].value[0])*pap*.01f);

			p_ctr.SendHealFunc(p_ctr.view.viewID, heal);
		}

	}
}
