/*
 * A pooled projectile flies toward maxPosition and slows as it goes. Within 0.2 units of that
 * point, measured on the XZ plane, it pauses with its collider off for 0.15 seconds, then heads
 * back toward its owner's controller and speeds up on the way. It returns to the pool on reaching
 * the owner, after 5 seconds, or when an enemy-team "remover" collider touches it. While its
 * collider is on, the owner's client turns each player or mob it touches into a hit. The damage
 * comes from table values picked by skill level, and a share of what the hit returns is sent back
 * to the owner as healing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class pb_16_0 : MonoBehaviour {
	public p_16 p_16;
	public float speed = 10;
	private List<GameObject> hitList = new List<GameObject>();
	
	/// <summary>
	/// Only x and z are read; the height is ignored in both distance checks and aim.
	/// </summary>
	public Vector3 maxPosition;
	/// <summary>
	/// Phase: 0 means outbound, 1 means paused after arriving (collider off), 2 means returning to
	/// the owner.
	/// </summary>
	public int back;
	/// <summary>
	/// Outbound speed, reset to 15 on every enable.
	/// </summary>
	public float speed0 = 15;
	/// <summary>
	/// Return speed, reset to 0 on every enable.
	/// </summary>
	public float speed1 = 0;
	/// <summary>
	/// Shown on enable and hidden once the return trip moves.
	/// </summary>
	public GameObject pObj;
	
	private void OnTriggerEnter(Collider coll) {
		if(coll.CompareTag("remover")) {
			// Only a remover whose source bullet belongs to another team cancels this projectile.
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != p_16.Controller.team) {
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
				GameManager.GetInst().FuncAddParticle(2, transform.position, true);
				removeObj();
			}
		}
		if(coll.CompareTag("player")) {
			// Only the owner's client applies damage, so each hit is sent once and not once per
			// client; the owner's own character, met at launch and on the way back, is not hit.
			if(p_16 != null && p_16.Controller.view.isMine && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
				// A target whose team value is 0 can always be hit; any other target must be on a
				// different team from the local player.
				if((int)coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {
					int e = 0;
					// The table entry is a comma list with one value per skill level. For
					// "10,20,30" at level 2, index 2-1 picks 20; a single value is used at any
					// level.
					string[] str = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[e]), ",");
					float a = 0;
					if(str.GetLength(0) > 1) {
						a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[e]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[e])-1]);
					}else {
						a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[e]), ",")[0]);
					}
					str = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[e]), ",");
					float b = 0;
					if(str.GetLength(0) > 1) {
						b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[e]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[e])-1]);
					}else {
						b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[e]), ",")[0]);
					}
					// Damage is the base plus status entry 1 scaled by b percent; a=20, status 50
					// and b=40 give 20+50*40*0.01=40.
					string c = DataConverter.GetInst().e(a + DataConverter.GetInst().d_float(p_16.Controller.status[1].value[0]) * b * 0.01f);
					// The returned string is empty when there is nothing to pass back; otherwise
					// its value times status entry 6 over 100 heals the owner, so 200 with 10
					// gives 20.
					string ss = (string) coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, c, 1, p_16.Controller.apply3());
					if(ss.Length > 0) {
						float d = DataConverter.GetInst().d_float(ss) * DataConverter.GetInst().d_float(p_16.Controller.status[6].value[0])/100;
						if(d > 0) {
							p_16.Controller.SendHealFunc(p_16.Controller.view.viewID, DataConverter.GetInst().e(d));
						}
					}
					coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(p_16.Controller.PlayerInfo[0]), "S", "0", 1);
					GameManager.GetInst().FuncAddParticle(18, coll.GetComponent<PlayerController>().rootObj.transform.position, true);
				}
			}
		}else if(coll.CompareTag("Object")) {
			if(p_16 != null && p_16.Controller.view.isMine) {
				int fd = 0;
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
				string c = DataConverter.GetInst().e(a + DataConverter.GetInst().d_float(p_16.Controller.status[1].value[0]) * b * 0.01f);
				string ss = (string) coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, c, p_16.Controller.apply3());
				if(ss.Length > 0) {
					float d = DataConverter.GetInst().d_float(ss) * DataConverter.GetInst().d_float(p_16.Controller.status[6].value[0])/100;
					if(d > 0) {
						p_16.Controller.SendHealFunc(p_16.Controller.view.viewID, DataConverter.GetInst().e(d));
					}
				}
				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(p_16.Controller.PlayerInfo[0]), "S", "0", 1);
				GameManager.GetInst().FuncAddParticle(18, coll.GetComponent<MobController>().rootObj.transform.position, true);
			}
		}
	}
	
	private void OnEnable() {
		// The object is pooled, so every enable resets the flight state and arms a fresh 5-second
		// removal.
		Invoke("removeObj", 5f);
		hitList.Clear();
		back = 0;
		speed0 = 15;
		speed1 = 0;
		pObj.active = true;
	}
	
	private void OnDisable() {
		// Cancelling here stops an old timer from pulling a reused instance out early.
		CancelInvoke("removeObj");
	}
	
	private void Update() {
		if(back <= 1) {
			// In phase 1 the first branch keeps running, so the projectile drifts on during the
			// pause.
			if(back == 1 || Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(maxPosition.x, 0, maxPosition.z)) > 0.2f) {
				if(back == 0) {
					transform.LookAt(new Vector3(maxPosition.x, 0, maxPosition.z));
				}
				transform.Translate(Vector3.forward * speed0 * Time.deltaTime);
				// Slowing by 25 per second from 15 reaches zero after 0.6 seconds; below zero the
				// speed snaps to 1, so it creeps forward instead of reversing.
				speed0 -= 25 * Time.deltaTime;
				if(speed0 < 0) {
					speed0 = 1;
				}
			}else {
				if(back == 0) {
					back = 1;
					Invoke("backsw", 0.15f);
					// The collider is turned off so nothing is hit during the pause; backsw turns
					// it back on.
					GetComponent<CapsuleCollider>().enabled = false;
				}
			}
		}else {
			if(back == 2) {
				// It returns until within 0.4 units of the owner on the XZ plane, aiming again
				// every frame as the owner moves.
				if(Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(p_16.Controller.transform.position.x, 0, p_16.Controller.transform.position.z)) > 0.4f) {
					pObj.active = false;
					transform.LookAt(new Vector3(p_16.Controller.transform.position.x, 0, p_16.Controller.transform.position.z));
					transform.Translate(Vector3.forward * speed1 * Time.deltaTime);
					// Speeding up by 25 per second reaches the cap of 10 after 0.4 seconds.
					speed1 += 25 * Time.deltaTime;
					if(speed1 > 10) {
						speed1 = 10;
					}
				}else {
					removeObj();
				}
			}
		}
	}
	
	private void backsw() {
		// Turning the collider back on lets the return trip hit targets again.
		back = 2;
		GetComponent<CapsuleCollider>().enabled = true;
	}
	
	private void removeObj() {
		// Removal goes through pool slot 1 of the owner instead of destroying the object.
		p_16.pool[1].bulletPool.RemoveItem(gameObject);
	}
}
