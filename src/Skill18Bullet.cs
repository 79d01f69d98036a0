/*
 * A pooled projectile that flies toward hitPosition and, on reaching its target collider, lets the
 * caster's client deal damage and lifesteal to a player or Object. A remover-tagged TargetedBullet
 * from another team removes it early with a sound and a particle. Removal goes through removeObj,
 * which hands the object back to skill.pool[1] and cancels pending removals; OnEnable sets a
 * three-second cap.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class Skill18Bullet : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public SkillController4 skill;
	/// <summary>
	/// Blocks a second hit while the 0.1-second removal is pending; removeObj clears it so a reused
	/// bullet can hit again.
	/// </summary>
	public bool hasHit;
	public float speed = 10f;
	void OnTriggerEnter(Collider coll){
		if(coll.CompareTag("remover")){
			// A remover from the same team is ignored. After a removal the method keeps running,
			// so the target checks below still apply to this collider.
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != skill.playerController.team){
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position,1f);
				GameManager.GetInst().FuncAddParticle(2,transform.position,true);
				removeObj();
			}
		}

		// Colliders other than the assigned target, including other players, pass through with no
		// effect.
		if(coll.transform != target) return;
		if(hasHit){
			return;
		}
		// Damage goes only to a target player not owned locally, and only from the client that
		// owns the caster.
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine){
			if(skill != null){
				if(skill.playerController.view.isMine){
					// Entry 0 of sv0, sv1 and sManager is used. A list of several comma-separated
					// values picks the one at level sManager[0] minus one; a single value is used
					// at any level.
					int a0i = 0;
					var nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a0i]), ",");
					float a0= 0;
					if(nums.GetLength(0) > 1){
						a0= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a0i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a0i])-1]);
					}else{
						a0= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a0i]), ",")[0]);
					}
					nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a0i]), ",");
					float a1= 0;
					if(nums.GetLength(0) > 1){
						a1= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a0i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a0i])-1]);
					}else{
						a1= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a0i]), ",")[0]);
					}

					// Damage is a0 + status[1] × a1%: a0 50, status[1] 300 and a1 40 give 50 + 120
					// = 170.
					string send = DataConverter.GetInst().e(a0+(DataConverter.GetInst().d_float(skill.playerController.status[1].value[0])*a1*0.01f));
					string reHp = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID,send,1,skill.playerController.apply3());
					if(reHp.Length > 0){	
						float healNum = DataConverter.GetInst().d_float(reHp) * DataConverter.GetInst().d_float(skill.playerController.status[6].value[0]) / 100.0f;
						if(healNum > 0){
							skill.playerController.SendHealFunc(skill.playerController.view.viewID,DataConverter.GetInst().e(healNum));
						}
					}

					target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,Convert.ToInt32(skill.playerController.PlayerInfo[0]),"S","0",2);
					skill.Attack_s0_hit(coll.transform.position);
				}
			}			
		}else if(coll.CompareTag("Object")){
			if(skill != null){
				if(skill.playerController.view.isMine){
					int a0i = 0;
					var nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a0i]), ",");
					float a0= 0;
					if(nums.GetLength(0) > 1){
						a0= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a0i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a0i])-1]);
					}else{
						a0= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a0i]), ",")[0]);
					}
					nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a0i]), ",");
					float a1= 0;
					if(nums.GetLength(0) > 1){
						a1= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a0i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a0i])-1]);
					}else{
						a1= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a0i]), ",")[0]);
					}

					string send = DataConverter.GetInst().e(a0+(DataConverter.GetInst().d_float(skill.playerController.status[1].value[0])*a1*0.01f));
					string reHp = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID,send,skill.playerController.apply3());
					
					if(reHp.Length > 0){	
						float healNum = DataConverter.GetInst().d_float(reHp) * DataConverter.GetInst().d_float(skill.playerController.status[6].value[0]) / 100.0f;
						if(healNum > 0){
							skill.playerController.SendHealFunc(skill.playerController.view.viewID,DataConverter.GetInst().e(healNum));
						}
					}
					target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,Convert.ToInt32(skill.playerController.PlayerInfo[0]),"S","0",2);
					skill.Attack_s0_hit(coll.transform.position);
				}
			}	
		}
		// Reached after any contact with the target that gets past the hasHit check, whether or
		// not damage was dealt.
		Invoke("removeObj",0.1f);
		hasHit = true;
	}
	void OnEnable(){
		// Lifetime cap: a bullet that never meets its target goes back to the pool after three
		// seconds.
		Invoke("removeObj",3.0f);
		Invoke("sound",0.05f);

	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].s0[1], transform.position,1f);
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].s0[4], transform.position,0.4f);
	}
	void Update(){
		
		// Steers on the horizontal plane only: the look point keeps the bullet's own height, so it
		// flies level toward hitPosition at speed units per second.
		if(hitPosition != null){
			transform.LookAt(new Vector3(hitPosition.position.x,transform.position.y,hitPosition.position.z));
			transform.Translate(Vector3.forward * speed * Time.deltaTime);            
		}else{
			// When hitPosition is gone, the bullet is removed at once, but only if skill is set,
			// since removeObj needs skill to reach the pool.
			if(skill != null){
				removeObj();
			}
		}

	}
	void removeObj(){
		// Clearing hasHit here readies the object for its next use from the pool.
		hasHit = false;		
		skill.pool[1].bulletPool.RemoveItem(gameObject);
		// Cancels every pending removeObj call, so the three-second or 0.1-second timer cannot
		// remove the object again after it has been reused.
		CancelInvoke("removeObj");
		
	}	
}
