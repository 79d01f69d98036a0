/*
 * Runs a pooled, timed area effect. On enable it shows its child visuals and schedules a fixed
 * sequence: a sound at 2.3 seconds, and at 3.9 seconds a type_8 effect on hostile players within
 * 2.5 units, applied on the owner's client. From 4.3 to 5.9 seconds the owner's client searches
 * for the local player within 2.5 units and sends SendSkill_1_hit once. The object returns to the
 * owner's second pool after 10 seconds.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;

public class pb_23_1 : MonoBehaviour {
	public p_23 p_23;
	public GameObject[] pObj;

	/// <summary>
	/// True only during the window opened by sound3 and closed by end; Update polls it each frame.
	/// </summary>
	public bool search = false;

	/// <summary>
	/// Sent with the SendSkill_1_hit RPC, together with this object's XZ position.
	/// </summary>
	public string uid = String.Empty;

	private void OnEnable(){
		for (int i = 0; i < pObj.GetLength (0); i++) {
			pObj [i].SetActive (true);
		}

		Invoke ("removeObj", 10f);

		Invoke ("sound", 2.3f);
		Invoke ("sound2", 3.9f);
		Invoke ("sound3", 4.3f);
		Invoke ("end", 5.9f);

		search = false;
	}

	private void OnDisable(){
		for (int i = 0; i < pObj.GetLength (0); i++) {
			pObj [i].SetActive (false);
		}
	}

	private void sound(){
		AudioSource.PlayClipAtPoint (GameManager.GetInst().effectChar[23].s1[1], transform.position, 1f);
	}

	private void sound2(){
		AudioSource.PlayClipAtPoint (GameManager.GetInst().effectChar[23].s1[2], transform.position, 1f);
		AudioSource.PlayClipAtPoint (GameManager.GetInst().effectChar[23].s1[3], transform.position, 1f);

		if (p_23.Controller != null && p_23.Controller.view.isMine) {
			Collider[] overlaps = Physics.OverlapSphere (transform.position, 2.5f);
			foreach (Collider coll in overlaps) {
				if(coll.CompareTag("player")){
					// Players whose PhotonView is local are skipped, and effects apply only while
					// the room is Playing.
					if (!coll.transform.GetComponent<PhotonView> ().isMine && GameManager.GetInst ().roomState == roomState.Playing) {

						if (coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {

							// Slot 1 reads the second entries; sv1 gives the per-level amount,
							// chosen the same way as in pb_23_0.
							int i = 1;
							string[] sv_sp2 = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",");
							float value2 = 0f;
							if (sv_sp2.GetLength (0) > 1) {
								value2 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
							} else {
								value2 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [0]);
							}
							coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_8, DataConverter.GetInst().e(- value2));
						}
					}
				}
			}
		}
	}

	private void sound3(){
		if (p_23.Controller.view.isMine) {
			search = true;
		}
	}

	private void end(){
		search = false;
	}

	private void removeObj(){
		p_23.pool[1].bulletPool.RemoveItem (gameObject);
	}

	void Update () {
		if(search){
			Collider[] overlaps = Physics.OverlapSphere (transform.position, 2.5f);
			foreach (Collider coll in overlaps) {
				// Only the object GameManager holds as player triggers the RPC, and clearing
				// search makes it fire at most once per window.
				if (coll.gameObject == GameManager.GetInst ().player) {
					search = false;
					p_23.photonView.RPC ("SendSkill_1_hit", PhotonTargets.All, uid, this.transform.position.x, this.transform.position.z);
				}
			}
		}
	}
}
