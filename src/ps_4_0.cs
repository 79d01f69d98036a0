/*
 * Moves the parent PlayerController toward an assigned target and, on arrival, resolves one hit
 * against it on the owning client. OnEnable caches the controller and switches it to the
 * passPlayer layer while the p_4 component's sTimer[0] lies ahead of PhotonNetwork.time. It also
 * schedules sound a tenth of a second later. Update steers and pushes the rigidbody each frame
 * until the horizontal gap is 0.3 or less, then applies damage and heal-back, clears target and
 * broadcasts SendSkill_0_end. OnDisable calls ends0 on the owner and restores the Player layer on
 * every client.
 */
using UnityEngine;
using System;

public class ps_4_0 : MonoBehaviour {
	/// <summary>
	/// Cached on first enable from three parents up; OnDisable and Update rely on OnEnable having
	/// filled it.
	/// </summary>
	private PlayerController p_ctr;

	/// <summary>
	/// Public; while it is non-null, Update keeps moving toward it. It is cleared after the hit and
	/// in the owner's OnDisable.
	/// </summary>
	public Transform target;

	public GameObject pObj;

	void OnEnable () {
		if(p_ctr==null) {
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}

		// sound runs 0.1 s later and reads sTimer[0] again at that moment, so the clip and pObj
		// follow the value at that point, not the one checked below.
		Invoke("sound", 0.1f);
		
		// sTimer[0] is compared against PhotonNetwork.time; a later value puts the character on
		// the passPlayer layer until OnDisable sets it back to Player.
		if(p_ctr.GetComponent<p_4>().sTimer[0] > PhotonNetwork.time) {
			p_ctr.gameObject.layer = LayerMask.NameToLayer("passPlayer");
		}
	}

	void OnDisable() {
		// Only the owner ends the skill through p_4 and drops target; the layer reset below runs
		// on every client.
		if(p_ctr.view.isMine) {
			p_ctr.GetComponent<p_4>().ends0();

            target = null;
		}

		p_ctr.gameObject.layer = LayerMask.NameToLayer("Player");
	}

	void sound() {
		// Picks clip s0[2] and shows pObj while sTimer[0] is still in the future; otherwise it
		// plays clip s0[0] and hides pObj.
		if(p_ctr.GetComponent<p_4>().sTimer[0] > PhotonNetwork.time) {	
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[4].s0[2], transform.position, 1.0f);
		 	pObj.SetActive(true);
		}
		else {	
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[4].s0[0], transform.position, 1.0f);
		 	pObj.SetActive(false);
		}
	}

	

	void Update () {
		// Remote copies skip all movement and hit resolution.
		if(!p_ctr.view.isMine) {
			return;
		}

		// Distance uses the target's position flattened to this object's height, so only the
		// horizontal gap counts; a target 5 units above but 0.2 away horizontally counts as
		// reached.
		if(
			(
				target!=null && 
				Vector3.Distance(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z), new Vector3(transform.position.x, transform.position.y, transform.position.z)) > 0.3f
			)
		) {
			// Facing the flattened point keeps forward horizontal; speed is then set to 10 along
			// it while the current vertical velocity is kept.
			p_ctr.transform.LookAt( new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z) );

			p_ctr.rigid.velocity = new Vector3(p_ctr.transform.forward.x*10, p_ctr.rigid.velocity.y, p_ctr.transform.forward.z*10);
		}
		else if(target!=null) {
			// Once the target is reached, a player target with hp above zero takes one hit. A
			// target with any other tag, or with zero hp, takes nothing, but the skill still ends
			// below.
			if(target.CompareTag("player") && target.GetComponent<PlayerController>().bar_hp.value>0f) {
				int ii = 0;
				// Each table value comes from the local player's ciList row PlayerInfo[0], column
				// ii, split on commas. With several entries the one at d_int(sManager[ii]) - 1 is
				// used, so "10,20,30" with d_int(sManager[0]) equal to 2 gives 20. A single entry
				// is used whatever sManager holds.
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
				pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",");
				float tt = 0;
				if(pArray.GetLength(0)>1){
					tt = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
				}
				else {
					tt = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",")[0]);
				}
				// demage = tap + status[1] * pap / 100 + (target max_value0 - target status[0]) *
				// tt / 100, re-encoded with e. For example, tap 50, status[1] 200, pap 30, max
				// 1000, current 400 and tt 10 give 50 + 60 + 60 = 170.
				string demage = DataConverter.GetInst().e( tap + DataConverter.GetInst().d_float(p_ctr.status[1].value[0])*pap*.01f + (DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0())-DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().status[0].value[0]))*tt*.01f );

				string takeHeal = target.GetComponent<PlayerController>().SendHitFunc( target.GetComponent<PlayerController>().view.viewID,  demage, 1, p_ctr.apply3() );

				// An empty reply means no heal-back. Otherwise this character's status[6] is a
				// percentage of the returned amount, so 170 at 20 gives 34, and the heal is sent
				// only when positive.
				if(takeHeal.Length>0) {
					float healDemage = DataConverter.GetInst().d_float(takeHeal) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100;

					if(healDemage>0) {
						p_ctr.SendHealFunc( p_ctr.view.viewID, 	DataConverter.GetInst().e(healDemage) );
					}
				} 

				target.GetComponent<PlayerController>().SendHitSoundFunc( target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "0" , 3 );
				 
			}
			else if(target.CompareTag("Object") && target.GetComponent<MobController>().bar_hp.value>0f) {
			 
				// Same calculation for a target tagged Object, read through its MobController;
				// SendHitFunc here takes no extra argument between demage and apply3.
				int ii = 0;
				 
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
				pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",");
				float tt = 0;
				if(pArray.GetLength(0)>1){
					tt = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
				}
				else {
					tt = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",")[0]);
				}
				string demage = DataConverter.GetInst().e( tap + DataConverter.GetInst().d_float(p_ctr.status[1].value[0])*pap*.01f + (DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0())-DataConverter.GetInst().d_float(target.GetComponent<MobController>().status[0].value[0]))*tt*.01f );

				string takeHeal = target.GetComponent<MobController>().SendHitFunc( target.GetComponent<MobController>().view.viewID, demage, p_ctr.apply3() );

				if(takeHeal.Length>0) {
					float healDemage = DataConverter.GetInst().d_float(takeHeal) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100;

					if(healDemage>0) {
						p_ctr.SendHealFunc( p_ctr.view.viewID, 	DataConverter.GetInst().e(healDemage) );
					}
				}

				target.GetComponent<MobController>().SendHitSoundFunc( target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "0", 3 );
			}

			// Runs whether or not a hit landed, so the skill ends once the target is reached;
			// clearing target stops Update from hitting again next frame.
			target = null;

			p_ctr.state = 0;

			p_ctr.rigid.velocity = Vector3.zero;

			// Zeroing sTimer[0] means it is no longer ahead of PhotonNetwork.time, and the RPC
			// with 0 reaches every client, this one included.
			p_ctr.GetComponent<p_4>().sTimer[0] = 0;
			p_ctr.GetComponent<p_4>().photonView.RPC ("SendSkill_0_end", PhotonTargets.All, Convert.ToDouble(0));
		}
	}
}
