/*
 * A pooled damage projectile for SkillController6 that flies level toward hitPosition. When it
 * touches its target, the owning client computes damage from table values and the caster's stats,
 * sends the hit, and heals the caster by a share of the damage dealt. Non-local players and
 * objects tagged "Object" use the same formula; for players the hit call takes an extra argument
 * 1. A launch sound plays after a short random delay. removeObj returns the instance to
 * caster.pool[1] 0.1 s after a hit, three seconds after activation, or right away when hitPosition
 * is gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

using LitJson;

public class DamageProjectile2 : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public SkillController6 caster;
	/// <summary>
	/// True from the hit until removeObj, so only the first touch on the target deals damage.
	/// </summary>
	public bool hitDone;
	public float speed = 10;
	void OnTriggerEnter(Collider coll) {
		// An enemy-team "remover" collider destroys the projectile. The team is compared with the
		// caster's team.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != caster.Controller.team) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1],transform.position,1);
			GameManager.GetInst().FuncAddParticle(2,transform.position,true);
			removeObj();
		}
		// Only the assigned target counts, and because the remover branch does not return, a
		// remover that is also the target still reaches this check.
		if(coll.transform != target) return;
		if(hitDone) return;
		// The local player's own object is skipped, so only other players take damage from this
		// client.
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine) {
			if(caster != null && caster.Controller.view.isMine) {
				int _code = 0;
				// Reads the sv0 table text for skill slot 0 of the local player's character. It is
				// split on commas, and the entry at the slot's level minus one is taken when there
				// are several, e.g. "80,100,120" at level 3 gives 120. A single entry is used as
				// is.
				string[] movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",");
				float _value0 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",")[0]);
				}
				// The sv1 text for the same slot gives the scaling percentage, chosen by level the
				// same way.
				movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",");
				float _value1 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",")[0]);
				}
				// Damage is the base value plus caster status[1] scaled by _value1 percent. Base
				// 100, status[1] 50 and _value1 40 give 100 + 50*40*0.01 = 120, which is passed
				// through DataConverter.e before it is sent.
				string _value = DataConverter.GetInst().e(_value0+(DataConverter.GetInst().d_float(caster.Controller.status[1].value[0])*_value1*0.01f));
				string _dmgString = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID,_value,1,caster.Controller.apply3());
				// An empty result from SendHitFunc means no heal. Otherwise the heal is the
				// returned amount times status[6] percent, e.g. 120 with status[6] 10 gives 12. A
				// heal of zero or less sends nothing.
				if(_dmgString.Length > 0) {
					float _val = DataConverter.GetInst().d_float(_dmgString)*DataConverter.GetInst().d_float(caster.Controller.status[6].value[0])/100f;
					if(_val > 0) {
						caster.Controller.SendHealFunc(caster.Controller.view.viewID,DataConverter.GetInst().e(_val));
					}
				}
				// Hit sound type "A" with an empty sub-code, keyed by the caster's character id.
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(caster.Controller.PlayerInfo[0]),"A",string.Empty,1);
			}
		}
		else if(coll.CompareTag("Object")) {
			if(caster != null && caster.Controller.view.isMine) {
				int _code = 0;
				// The object branch repeats the player branch's table lookups and damage formula
				// exactly.
				string[] movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",");
				float _value0 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",")[0]);
				}
				movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",");
				float _value1 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",")[0]);
				}
				string _value = DataConverter.GetInst().e(_value0+(DataConverter.GetInst().d_float(caster.Controller.status[1].value[0])*_value1*0.01f));
				// MobController.SendHitFunc takes no extra argument; its result feeds the same
				// heal rule.
				string _dmgString = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID,_value,caster.Controller.apply3());
				if(_dmgString.Length > 0) {
					float _val = DataConverter.GetInst().d_float(_dmgString)*DataConverter.GetInst().d_float(caster.Controller.status[6].value[0])/100f;
					if(_val > 0) {
						caster.Controller.SendHealFunc(caster.Controller.view.viewID,DataConverter.GetInst().e(_val));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(caster.Controller.PlayerInfo[0]),"A",string.Empty,1);
			}
		}
		// Set for player, object and any other tag alike once the target itself is touched.
		Invoke("removeObj",0.1f);
		hitDone = true;
	}

	
	void OnEnable() {
		
		// Fallback removal if the projectile never reaches its target.
		Invoke("removeObj",3f);
		// Plays the launch sound 0.04 to 0.1 s after activation; CancelInvoke in removeObj does
		// not stop this timer.
		Invoke("sound",UnityEngine.Random.Range(0.04f,0.1f));
	}
	void sound() {

		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[21].s0[1],transform.position,1);
	}
	void Update() {

		if(hitPosition != null) {
			transform.LookAt(new Vector3(hitPosition.position.x,transform.position.y,hitPosition.position.z));
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
		else {
			// With hitPosition gone the projectile has nowhere to fly, so it is recycled at once.
			if(caster != null) removeObj();
		}
	}
	void removeObj() {

		hitDone = false;
		
		// Slot 1 of the caster's pools holds this projectile type; the instance must be returned
		// to the same pool it came from.
		caster.pool[1].bulletPool.RemoveItem(gameObject);
		CancelInvoke("removeObj");
	}
}
