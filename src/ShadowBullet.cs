/*
 * Pooled projectile fired by a shadow unit. It flies straight ahead, plays its launch sound 0.1 s
 * after being enabled, and returns itself to the controller's first pool after 0.5 s or when
 * cancelled. Hits are only processed on the client that owns the casting controller. There, damage
 * is built from two table values for skill slot 0 and the caster's status, then sent to the hit
 * player or object. Part of it comes back to the caster as healing, and it is added to every
 * damage tracker aimed at that target. Controller must be assigned as soon as the bolt leaves the
 * pool, because removal and every hit read it.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ShadowBullet : MonoBehaviour {
	/// <summary>
	/// Caster's skill controller. Its own Controller field is the caster, whose view, team, status
	/// and PlayerInfo are read below.
	/// </summary>
	public SkillController3 Controller;
	public float speed = 10f;
	
	public ShadowBullet() {
		
	}
	
	void OnTriggerEnter (Collider coll) {
		// A remover whose source is not on the caster's team cancels this bolt, with a sound
		// and a particle at its position.
		if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Controller.Controller.team){
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1.0f);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();
		}
		// The Object branch is an else, so it is reached for any collider that is not a non-local
		// player.
		if (coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine){
			if (Controller != null) {
				// Only the caster's own client sends damage, and only while the room is playing,
				// so a hit is sent from one client rather than from every client that sees the
				// collision.
				if (Controller.Controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
					// Targets with team none are always hit; otherwise only players whose team
					// differs from the local player's.
					if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {
						int selectNum = 0;
						string[] splitStingArray;
						// The table row is the local player's character (PlayerInfo[0]), and this
						// code runs only on the caster's client, so that is the caster. Each sv
						// entry is a comma list with one value per skill level.
						splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",");
						float inputA = 0f;
						// With several entries, the level from sManager[0] picks one, counting
						// from 1: "10,20,30" at level 2 gives 20. A single entry applies at every
						// level.
						if (splitStingArray.GetLength(0) > 1) {
							inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
						} else {
							inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[0]);
						}
						splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",");
						float inputB = 0f;
						if (splitStingArray.GetLength(0) > 1) {
							inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
						} else {
							inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[0]);
						}
						// Damage is the flat value plus inputB percent of the caster's status[1]:
						// inputA 50, status 200 and inputB 30 give 50 + 200*30*0.01 = 110.
						string damageFinal = DataConverter.GetInst().e(inputA+DataConverter.GetInst().d_float(Controller.Controller.status[1].value[0])*inputB*0.01f);
						string dmgTemp = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, damageFinal, 1, Controller.Controller.apply3());
						// An empty result from SendHitFunc skips the heal.
						if (dmgTemp.Length > 0) {
							// The caster heals status[6] percent of the damage reported back: 110
							// damage at 10 gives 11.
							float healTemp = DataConverter.GetInst().d_float(dmgTemp)*DataConverter.GetInst().d_float(Controller.Controller.status[6].value[0])/100f;
							if (healTemp > 0) {
								Controller.Controller.SendHealFunc(Controller.Controller.view.viewID, DataConverter.GetInst().e(healTemp));
							}
						}
						coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.Controller.PlayerInfo[0]), "S", "0", 1);
						// Every shadow damage tracker in exObj aimed at this target adds the
						// damage this bolt dealt.
						for (int i = 0; i<Controller.exObj.Count; i++) {
							if (Controller.exObj[i].transform.GetComponent<ShadowDamageTracker>().target == coll.transform) {
								Controller.exObj[i].transform.GetComponent<ShadowDamageTracker>().dmgTemp += DataConverter.GetInst().d_float(dmgTemp);
							}
						}
					}
				}
			}
		} else if (coll.CompareTag("Object")) {
			if (Controller != null) {
				// Objects are damaged by the caster's client with the same formula, heal and
				// tracking, but with no room-state or team check.
				if (Controller.Controller.view.isMine) {
					int selectNum = 0;
					string[] splitStingArray;
					splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",");
					float inputA = 0f;
					if (splitStingArray.GetLength(0) > 1) {
						inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
					} else {
						inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[0]);
					}
					splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",");
					float inputB = 0f;
					if (splitStingArray.GetLength(0) > 1) {
						inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
					} else {
						inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[0]);
					}
					string damageFinal = DataConverter.GetInst().e(inputA+DataConverter.GetInst().d_float(Controller.Controller.status[1].value[0])*inputB*0.01f);
					string dmgTemp = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, damageFinal, Controller.Controller.apply3());
					if (dmgTemp.Length > 0) {
						float healTemp = DataConverter.GetInst().d_float(dmgTemp)*DataConverter.GetInst().d_float(Controller.Controller.status[6].value[0])/100f;
						if (healTemp > 0) {
							Controller.Controller.SendHealFunc(Controller.Controller.view.viewID, DataConverter.GetInst().e(healTemp));
						}
					}
					coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.Controller.PlayerInfo[0]), "S", "0", 1);
					for (int i = 0; i<Controller.exObj.Count; i++) {
						if (Controller.exObj[i].transform.GetComponent<ShadowDamageTracker>().target == coll.transform) {
							Controller.exObj[i].transform.GetComponent<ShadowDamageTracker>().dmgTemp += DataConverter.GetInst().d_float(dmgTemp);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// This runs on every enable, so the 0.5 s lifetime and the delayed launch sound restart
	/// whenever the bolt is reactivated.
	/// </summary>
	void OnEnable () {
		Invoke("removeObj", 0.5f);
		Invoke("sound", 0.1f);
	}
	
	void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s0[0], transform.position, 0.7f);
	}
	
	void Update () {
		// The bolt moves along its own forward axis. CastSkill0 gives it a yaw-only rotation at y
		// 0, so it travels flat along the ground.
		transform.Translate(Vector3.forward*speed*Time.deltaTime);
	}
	
	void removeObj () {
		// Cancelling the timer stops a bolt already removed by a remover hit from being removed a
		// second time when the 0.5 s call fires.
		CancelInvoke("removeObj");
		Controller.pool[0].bulletPool.RemoveItem(gameObject);
	}
}
