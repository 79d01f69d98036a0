/*
 * Drives a pooled projectile that flies out to maxPosition, lingers, then flies back to its owner
 * and is returned to the owner's first pool. Update moves it through phases held in back: outbound
 * with decaying speed, a 1.4-second pause in which it keeps drifting, then a homing return that
 * speeds up. OnTriggerEnter damages each player or mob once per leg, but only on the owner's
 * client. hitList is shared state: backsw clears it so targets can be hit again on the way back.
 * The object is also removed after 5 seconds, or at once when it touches an opposing team's
 * remover.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class pb_23_0 : MonoBehaviour {
	/// <summary>
	/// Owner skill component; it supplies Controller for stats and networking, pool[0] for removal,
	/// and checkPassive after each hit.
	/// </summary>
	public p_23 p_23;
	/// <summary>
	/// Compared only on the XZ plane; the outbound leg ends within 0.2 units of it.
	/// </summary>
	public Vector3 maxPosition;
	public float speed = 10f;
	/// <summary>
	/// Objects already hit in the current leg; it is cleared on enable and again when the return
	/// leg starts.
	/// </summary>
	private List<GameObject> hitList = new List<GameObject>();

	/// <summary>
	/// Phase: 0 flies outbound, 1 drifts while waiting for backsw, 2 homes back to the owner.
	/// </summary>
	public int back = 0;

	/// <summary>
	/// Outbound speed, reduced by 25 per second; from 15 it reaches zero after 0.6 seconds, and is
	/// then held at 1.
	/// </summary>
	public float speed0 = 15f;
	/// <summary>
	/// Return speed, raised by 40 per second and capped at 20, so it reaches the cap after 0.5
	/// seconds.
	/// </summary>
	public float speed1 = 0f;

	public GameObject pObj;
	public Animator anim;
	public CapsuleCollider collTemp;

	/// <summary>
	/// The remover check runs on every client, before the ownership gate, so every copy of the
	/// projectile disappears.
	/// </summary>
	private void OnTriggerEnter(Collider coll){
		if(coll.CompareTag("remover")){
			// Removal happens only when the remover's source controller is on a different team
			// from the owner.
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != p_23.Controller.team){
				AudioSource.PlayClipAtPoint (GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
				GameManager.GetInst ().FuncAddParticle (2, transform.position, true);
				removeObj ();
			}
		}

		// From here on only the owning client applies hits; on other clients the projectile is
		// just a visual.
		if (!p_23.Controller.view.isMine)
			return;

		if(coll.CompareTag("player")){
			bool isIn = false;
			// A target that was already hit in this leg is skipped.
			for (int j = 0; j < hitList.Count; j++) {
				if (hitList [j] == coll.gameObject)
					isIn = true;
			}

			if (isIn)
				return;

			// Players take hits only while the room is Playing; the mob branch below has no such
			// check.
			if (p_23 != null && p_23.Controller.view.isMine && GameManager.GetInst ().roomState == roomState.Playing) {
				// Team 0 counts as hostile to everyone; otherwise the target must differ from the
				// local player's team.
				if (coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {

					// Slot 0 selects each skill value's first entry.
					int i = 0;
					// Each decoded value is a comma list with one number per skill level; with
					// several entries, sManager[i] picks entry level-1, so "10,20,30" at level 2
					// gives 20, and a single entry is used at every level.
					string[] sv_sp2 = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",");
					float value2 = 0f;
					if (sv_sp2.GetLength (0) > 1) {
						value2 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value2 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [0]);
					}
					sv_sp2 = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",");
					float value3 = 0f;
					if (sv_sp2.GetLength (0) > 1) {
						value3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [0]);
					}
					sv_sp2 = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",");
					float value4 = 0f;
					if (sv_sp2.GetLength (0) > 1) {
						value4 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value4 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",") [0]);
					}

					// Damage is a base plus a percentage of status[1]; for example, value2 20,
					// status 100 and value3 50 give 20 + 50 = 70, which is encoded with e before
					// sending.
					string damage = DataConverter.GetInst ().e (value2 + DataConverter.GetInst ().d_float (p_23.Controller.status [1].value [0]) * value3 * 0.01f);
					// A non-empty result carries the amount used for lifesteal.
					string vampAttack = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, damage, 1, p_23.Controller.apply3());

					if (vampAttack.Length > 0) {
						// The heal is that amount times status[6] percent; 70 at 10 gives 7, and
						// nothing is sent unless the result is positive.
						float heal = DataConverter.GetInst ().d_float (vampAttack) * DataConverter.GetInst ().d_float (p_23.Controller.status [6].value [0]) / 100f;
						if (heal > 0)
							p_23.Controller.SendHealFunc (p_23.Controller.view.viewID, DataConverter.GetInst ().e (heal));
					}

					coll.GetComponent<PlayerController> ().SendHitSoundFunc (coll.GetComponent<PlayerController> ().view.viewID, Convert.ToInt32 (p_23.Controller.PlayerInfo [0]), "S", "0", 3);
					GameManager.GetInst ().FuncAddParticle (39, coll.transform.position, true);
					// Recording the target makes later trigger entries in this leg return early.
					hitList.Add (coll.gameObject);

					p_23.checkPassive (coll.transform);

					// Only players receive the type_8 effect, sent with value4 negated.
					coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_8, DataConverter.GetInst().e(- value4));
				}
			}
		}else if(coll.CompareTag("Object")){

			// Mob hits mirror the player path, without the room-state check, the team check, or
			// the type_8 effect.
			bool isIn = false;
			for (int j = 0; j < hitList.Count; j++) {
				if (hitList [j] == coll.gameObject)
					isIn = true;
			}

			if (isIn)
				return;

			if (p_23 != null && p_23.Controller.view.isMine) {

				int i = 0;
				string[] sv_sp2 = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",");
				float value2 = 0f;
				if (sv_sp2.GetLength (0) > 1) {
					value2 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
				} else {
					value2 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [0]);
				}
				sv_sp2 = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",");
				float value3 = 0f;
				if (sv_sp2.GetLength (0) > 1) {
					value3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
				} else {
					value3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [0]);
				}

				string damage = DataConverter.GetInst ().e (value2 + DataConverter.GetInst ().d_float (p_23.Controller.status [1].value [0]) * value3 * 0.01f);
				// MobController.SendHitFunc takes no hit-kind argument, unlike the player call.
				string vampAttack = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, damage, p_23.Controller.apply3());

				if (vampAttack.Length > 0) {
					float heal = DataConverter.GetInst ().d_float (vampAttack) * DataConverter.GetInst ().d_float (p_23.Controller.status [6].value [0]) / 100f;
					if (heal > 0)
						p_23.Controller.SendHealFunc (p_23.Controller.view.viewID, DataConverter.GetInst ().e (heal));
				}

				coll.GetComponent<MobController> ().SendHitSoundFunc (coll.GetComponent<MobController> ().view.viewID, Convert.ToInt32 (p_23.Controller.PlayerInfo [0]), "S", "0", 3);
				GameManager.GetInst ().FuncAddParticle (39, coll.transform.position, true);
				hitList.Add (coll.gameObject);

				p_23.checkPassive (coll.transform);
			}
		}
	}

	/// <summary>
	/// A pooled instance is reused, so every enable resets the phase, speeds, hit list, visual and
	/// animation, and schedules removal after 5 seconds.
	/// </summary>
	private void OnEnable(){
		Invoke ("removeObj", 5f);

		hitList.Clear ();

		back = 0;
		speed0 = 15f;
		speed1 = 0;

		pObj.SetActive(true);
		anim.Play ("idle");
	}

	private void OnDisable(){
		// Stops the pending 5-second removal from firing after the object is back in the pool.
		CancelInvoke ("removeObj");
	}

	void Update () {
		if (back <= 1) {
			// Phase 1 always takes this branch, so after arriving the projectile keeps moving
			// forward until backsw runs.
			if (back == 1 || Vector3.Distance (new Vector3 (transform.position.x, 0, transform.position.z), new Vector3 (maxPosition.x, 0, maxPosition.z)) > 0.2f) {

				// It aims at the target only while outbound; in phase 1 it holds its heading.
				if (back == 0)
					transform.LookAt (new Vector3 (maxPosition.x, 0, maxPosition.z));
				transform.Translate (Vector3.forward * speed0 * Time.deltaTime);	

				speed0 -= 25f * Time.deltaTime;
				// Once the speed drops below zero it drifts at 1 with the collider radius doubled,
				// from .43 to .87.
				if (speed0 < 0) {
					speed0 = 1f;
					collTemp.radius = .87f;
				} else {
					collTemp.radius = .43f;
				}
					
			} else {
				// Arrival starts phase 1 and schedules the return 1.4 seconds later.
				if (back == 0) {
					back = 1;
					Invoke ("backsw", 1.4f);
				}
			}
		} else if (back == 2) {
			// The owner's position is read each frame on the XZ plane, so the return follows a
			// moving owner.
			if (Vector3.Distance (new Vector3(transform.position.x,0,transform.position.z), new Vector3(p_23.Controller.transform.position.x,0,p_23.Controller.transform.position.z)) > 0.4f) {
				pObj.SetActive(false);
				transform.LookAt (new Vector3(p_23.Controller.transform.position.x,0,p_23.Controller.transform.position.z));
				transform.Translate (Vector3.forward * speed1 * Time.deltaTime);	

				speed1 += 40f * Time.deltaTime;
				if (speed1 > 20f)
					speed1 = 20f;
			} else {
				// Within 0.4 units of the owner, the projectile goes back to the pool.
				removeObj ();
			}
			collTemp.radius = .43f;
		}
	}

	private void backsw(){
		// The collider is disabled for 0.05 seconds, so targets it still overlaps raise
		// OnTriggerEnter again once it is re-enabled; clearing hitList lets them be hit on the
		// return leg.
		back = 2;
		collTemp.enabled = false;
		Invoke ("collTrue", 0.05f);

		AudioSource.PlayClipAtPoint (GameManager.GetInst().effectChar[23].s0[1], p_23.transform.position, 1f);

		hitList.Clear ();
	}

	private void collTrue(){
		collTemp.enabled = true;
	}

	private void removeObj(){
		// Returns this object to the owner's first pool.
		p_23.pool[0].bulletPool.RemoveItem (gameObject);
	}
}
