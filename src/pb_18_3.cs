/*
 * Drives a pooled skill projectile that flies out to a point on the ground plane, pauses briefly,
 * then homes back to its caster before handing itself back to the pool. OnEnable resets the shared
 * phase field back and arms a ten-second fallback removal. Update advances back through outbound
 * (0), coasting with the collider off (1) and returning (2), and backsw moves it from 1 to 2 on a
 * timer. Whenever the collider is on, OnTriggerEnter lets enemy blockers destroy it and has the
 * owning client send damage to players and objects it touches. Every removal path goes through
 * removeObj.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

public class pb_18_3 : MonoBehaviour {
	/// <summary>
	/// Must be assigned before the object is enabled, since Update, the hit branches and removeObj
	/// all dereference it, and the pool is reached through it.
	/// </summary>
	public p_18 p_18;

	/// <summary>
	/// Outbound destination; only x and z are read, so its height never matters.
	/// </summary>
	public Vector3 maxPosition;

	/// <summary>
	/// Phase: 0 outbound, 1 coasting, 2 returning; any other value leaves Update doing nothing.
	/// </summary>
	public int back = 0;
	public float speed = 10f;
	public float speed1;

	List<GameObject> hitList = new List<GameObject>();


	/// <summary>
	/// Movement speed on both legs, reset to 15 on every enable.
	/// </summary>
	public float speed0 = 15f;

	void OnTriggerEnter(Collider coll)
	{
		// Blockers tagged "remover" destroy the projectile only when their owner's team differs
		// from the caster's team; the caster's team's blockers are ignored.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet> ().Source.Controller.team != p_18.playerController.team){
			AudioSource.PlayClipAtPoint( GameManager.GetInst().effectChar[10].s1[1] , transform.position , 1f );
			GameManager.GetInst().FuncAddParticle (2, transform.position, true);

			removeObj ();
		}
		else if (coll.CompareTag("player")) {
			// Only the owning client computes and sends damage, so other clients never report the
			// same hit; player hits also need the room to be Playing.
			if(p_18 != null && p_18.playerController.view.isMine && GameManager.GetInst().roomState == roomState.Playing){
				// A target on team 0 can always be hit; any other target must be on a team other
				// than the local player's.
				if(coll.transform.GetComponent<PlayerController> ().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController> ().team)
				{
					// Index 3 selects the same entry in sv0, sv1 and sManager.
					int setv = 3;
					float base0 = 0f;
					float rate1 = 0f;
					// The table string is split on commas; with several values the sManager level
					// picks one, counting from 1, so level 2 reads the second value, while a
					// single value is used at any level.
					if(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[setv]),",").GetLength(0) > 1){
						base0 = Convert.ToSingle(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[setv]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[setv]) - 1]);
					}
					else{
						base0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[setv]),",")[0]);
					}

					if(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[setv]),",").GetLength(0) > 1){
						rate1 = Convert.ToSingle(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[setv]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[setv]) - 1]);
					}
					else{
						rate1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[setv]),",")[0]);
					}
					// Example: base0 50, rate1 120 and status[1] 200 give 200 × 120 × 0.01 = 240,
					// so dd = 290.
					float dd0 = DataConverter.GetInst().d_float (p_18.playerController.status [1].value [0]) * (float)rate1 * 0.01f;
					float dd = (float)base0 + dd0;

					string hit = coll.GetComponent<PlayerController> ().SendHitFunc (coll.GetComponent<PlayerController> ().view.viewID, DataConverter.GetInst().e(dd), 1, p_18.playerController.apply3());

					// An empty reply means no heal; otherwise the returned amount scales it.
					if(hit.Length > 0) {
						// Example: hit 290 with status[6] 10 gives 290 × 10 / 100 = 29 healed.
						float rr = DataConverter.GetInst().d_float(hit) * DataConverter.GetInst().d_float(p_18.playerController.status[6].value[0]) / 100f;
						if(rr > 0f) {
							p_18.playerController.SendHealFunc (p_18.playerController.view.viewID, DataConverter.GetInst().e(rr));
						}
					}
					coll.GetComponent<PlayerController> ().SendHitSoundFunc (coll.GetComponent<PlayerController> ().view.viewID, Convert.ToInt32(p_18.playerController.PlayerInfo[0]), "S", "3", 2);
					// Only player hits call s_3_excute_1.
					p_18.s_3_excute_1 ();
				}
			}
		}
		else if (coll.CompareTag("Object")) {
			// Repeats the player damage formula but skips the team and room-state checks, targets
			// MobController and does not call s_3_excute_1.
			if(p_18 != null && p_18.playerController.view.isMine) {
				int setv = 3;
				float base0 = 0f;
				float rate1 = 0f;
				if(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[setv]),",").GetLength(0) > 1){
					base0 = Convert.ToSingle(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[setv]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[setv]) - 1]);
				}
				else{
					base0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[setv]),",")[0]);
				}

				if(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[setv]),",").GetLength(0) > 1){
					rate1 = Convert.ToSingle(Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[setv]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[setv]) - 1]);
				}
				else{
					rate1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[setv]),",")[0]);
				}

				float dd0 = DataConverter.GetInst().d_float (p_18.playerController.status [1].value [0]) * (float)rate1 * 0.01f;
				float dd = (float)base0 + dd0;
				string hit = coll.GetComponent<MobController> ().SendHitFunc (coll.GetComponent<MobController> ().view.viewID, DataConverter.GetInst().e(dd), p_18.playerController.apply3());

				if(hit.Length > 0) {
					float rr = DataConverter.GetInst().d_float(hit) * DataConverter.GetInst().d_float(p_18.playerController.status[6].value[0]) / 100f;
					if(rr > 0f) {
						p_18.playerController.SendHealFunc (p_18.playerController.view.viewID, DataConverter.GetInst().e(rr));
					}
				}

				coll.GetComponent<MobController> ().SendHitSoundFunc (coll.GetComponent<MobController> ().view.viewID, Convert.ToInt32(p_18.playerController.PlayerInfo[0]), "S", "3", 2);
			}
		}
	}

	void OnEnable(){
		// Fallback removal if the projectile never completes its return trip.
		Invoke ("removeObj", 10f);
		// Pooled objects are reused, so per-flight state is reset here.
		hitList.Clear ();
		back = 0;
		speed0 = 15f;
		speed1 = 0;
	}

	void OnDisable(){
		// Cancels the pending timeout so a stale timer cannot remove this instance after it is
		// taken from the pool again.
		CancelInvoke ("removeObj");
	}

	void Update(){
		if(back <= 1){
			// In phase 1 the distance test is skipped, so the projectile keeps moving along its
			// last heading during the pause.
			if(back == 1 || Vector3.Distance (new Vector3(transform.position.x, 0, transform.position.z), new Vector3 (maxPosition.x, 0, maxPosition.z)) > 0.2f){
				if(back == 0){
					transform.LookAt (new Vector3 (maxPosition.x, 0, maxPosition.z));
				}
				transform.Translate (Vector3.forward * speed0 * Time.deltaTime);
			}
			else{
				if(back == 0){
					// Arrival within 0.2 units ends the outbound leg once; the flag is cleared on
					// the caster here, not when the projectile is removed.
					p_18.skillThreeActive = false;
					back = 1;
					Invoke("backsw", 0.15f);
					// With the collider off, nothing is hit during the 0.15-second pause.
					GetComponent<CapsuleCollider>().enabled = false;
				}
			}
		}
		else if(back == 2){
			// Re-aims at the caster's current position every frame and finishes once within 0.4
			// units on the ground plane.
			if(Vector3.Distance (new Vector3(transform.position.x, 0, transform.position.z), new Vector3 (p_18.playerController.transform.position.x, 0, p_18.playerController.transform.position.z)) > 0.4f){
				transform.LookAt (new Vector3 (p_18.playerController.transform.position.x, 0, p_18.playerController.transform.position.z));
				transform.Translate (Vector3.forward * speed0 * Time.deltaTime);
			}
			else{
				removeObj ();
			}
		}
	}

	void backsw(){
		back = 2;
		// Turning the collider back on lets targets along the return path be hit a second time.
		GetComponent<CapsuleCollider>().enabled = true;
	}

	void removeObj()
	{
		AudioSource.PlayClipAtPoint( GameManager.GetInst().effectChar[18].s0[2] , transform.position , 1f );
		// The object goes back to the caster's pool rather than being destroyed, so OnDisable and
		// OnEnable mark each reuse.
		p_18.pool[3].bulletPool.RemoveItem (gameObject);
	}
}
