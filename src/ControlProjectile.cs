/*
 * Drives a pooled projectile for SkillController6 toward hitPosition and, when it reaches its
 * target, applies a crowd-control effect. Update steers it level on the horizontal plane each
 * frame. OnTriggerEnter handles enemy-team remover colliders and the single hit on the target.
 * removeObj returns the instance to caster.pool[2]. Only the client whose
 * caster.Controller.view.isMine is true sends the hit sound, particle RPC and cc call; other
 * clients only move and recycle the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

using LitJson;

public class ControlProjectile : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public SkillController6 caster;
	/// <summary>
	/// Set once the target is hit, so later trigger events before removal are ignored; removeObj
	/// clears it so a reused pooled instance can hit again.
	/// </summary>
	public bool hitDone;
	public float speed = 10;
	void OnTriggerEnter(Collider coll) {
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != caster.Controller.team) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1],transform.position,1);
			GameManager.GetInst().FuncAddParticle(2,transform.position,true);
			removeObj();
		}
		// Any collider other than the assigned target is ignored, even another enemy in the path.
		if(coll.transform != target) return;
		if(hitDone) return;
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine) {
			if(caster != null && caster.Controller.view.isMine) {
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(caster.Controller.PlayerInfo[0]),"S","2",1);
				caster.photonView.RPC("SendSkill_2_particle",PhotonTargets.All,1,target.GetComponent<PlayerController>().view.viewID,UnityEngine.Random.Range(0,999999),PhotonNetwork.time+8);

				int _code = 2;
				// Reads the comma-separated sv3 text (via DataConverter.d_string) for skill slot 2
				// from the table row of the local player's character. With several entries, the
				// one at the slot's level minus one is used, e.g. "0.5,1,1.5" at level 2 gives 1;
				// otherwise the single entry is used.
				string[] movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[_code]),",");
				float _value0 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[_code]),",")[0]);
				}
				// The sv4 text for the same slot is read the same way into the second value.
				movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[_code]),",");
				float _value1 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[_code]),",")[0]);
				}

				// Both values go to the target as one type_11 cc payload joined by a slash, e.g.
				// 1.5 and 2 give "1.5/2".
				target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID,ccType.type_11,_value0+"/"+_value1);
			}
		}
		else if(coll.CompareTag("Object")) {
			if(caster != null && caster.Controller.view.isMine) {
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(caster.Controller.PlayerInfo[0]),"S","2",1);
				// The first RPC argument is 2 for mobs and 1 for players; the last is the network
				// time plus eight seconds.
				caster.photonView.RPC("SendSkill_2_particle",PhotonTargets.All,2,target.GetComponent<MobController>().view.viewID,UnityEngine.Random.Range(0,999999),PhotonNetwork.time+8);
			}
		}

		// Removal waits 0.1 s, and hitDone blocks repeated hits on the target during that wait.
		Invoke("removeObj",0.1f);
		hitDone = true;
	}
	void OnEnable() {
		// Fallback lifetime: an instance that never hits goes back to the pool three seconds after
		// activation.
		Invoke("removeObj",3f);
	}
	void Update() {
		if(hitPosition != null) {
			// Aims at the target point at the projectile's own height, so it flies level.
			transform.LookAt(new Vector3(hitPosition.position.x,transform.position.y,hitPosition.position.z));
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
		else {
			if(caster != null) removeObj();
		}
	}
	void removeObj() {
		hitDone = false;
		caster.pool[2].bulletPool.RemoveItem(gameObject);
		// Cancels whichever removal timer is still pending, so a stale timer cannot recycle the
		// instance after it has been reused.
		CancelInvoke("removeObj");
	}
}
