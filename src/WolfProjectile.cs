/*
 * A pooled wolf projectile for SkillController6. While it flies, the caster's idle wolf object is
 * hidden. When it hits, the owning client deals damage from three table values and heals the
 * caster from the damage dealt. It also raises matching entries in caster.stackList, up to three
 * stacks, and broadcasts each change by RPC. removeObj shows the idle wolf again and returns the
 * instance to caster.pool[3]. wolfSet selects which of the projectile's wolf models is visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

using LitJson;

public class WolfProjectile : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public SkillController6 caster;
	public bool hitDone;
	/// <summary>
	/// Alternative visuals; wolfSet shows exactly one of them by index.
	/// </summary>
	public GameObject[] wObj;
	public float speed = 10;
    void OnTriggerEnter(Collider coll) {
		// An enemy-team remover colliding with it plays an effect and recycles the projectile; the
		// team is compared with the caster's team.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != caster.Controller.team) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1],transform.position,1);
			GameManager.GetInst().FuncAddParticle(2,transform.position,true);
			removeObj();
		}
		// Only the assigned target counts, and a single hit is allowed until removeObj clears
		// hitDone.
		if(coll.transform != target) return;
		if(hitDone) return;
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine) {
			if(caster != null && caster.Controller.view.isMine) {
                // Skill slot 2 selects both the table column and the level from sManager.
                int _code = 2;
				// The sv0 base value, split on commas and picked by level minus one when several
				// are given, e.g. "50,70,90" at level 2 gives 70.
				string[] movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",");
				float _value0 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_code]),",")[0]);
				}
				// The sv1 percentage applied to the caster's status[1], picked by level the same
				// way.
				movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",");
				float _value1 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_code]),",")[0]);
				}
				// The sv2 percentage applied to the target's max_value0, picked by level the same
				// way.
				movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[_code]),",");
				float _value2 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[_code]),",")[0]);
				}
				// Base plus two scaled parts. With base 50, status[1] 40, _value1 50, target
				// max_value0 1000 and _value2 2, it is 50 + 40*50*0.01 + 1000*2*0.01 = 50 + 20 +
				// 20 = 90, passed through DataConverter.e.
				string _value = DataConverter.GetInst().e(_value0+(DataConverter.GetInst().d_float(caster.Controller.status[1].value[0])*_value1*0.01f)+(DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0())*_value2*0.01f));
				string _dmgString = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID,_value,1,caster.Controller.apply3());
				// Lifesteal: the amount SendHitFunc returns times caster status[6] percent. An
				// empty result or a non-positive heal sends nothing.
				if(_dmgString.Length > 0) {
					float _val = DataConverter.GetInst().d_float(_dmgString)*DataConverter.GetInst().d_float(caster.Controller.status[6].value[0])/100f;
					if(_val > 0) {
						caster.Controller.SendHealFunc(caster.Controller.view.viewID,DataConverter.GetInst().e(_val));
					}
				}
				// The last argument is 3 here, where the other skill projectiles pass 1.
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(caster.Controller.PlayerInfo[0]),"S","2",3);
				// Particle 33 is spawned locally at the target's position.
				GameManager.GetInst().FuncAddParticle(33,target.transform.position,true);
				// Every stack entry tied to this target is raised, not just the first one found.
				for(int i=0;i<caster.stackList.Count;i++) {
					// Entries already at 3 are left as they are, so a stack never goes above 3.
					if(caster.stackList[i].stack < 3 && caster.stackList[i].target == target) {
						caster.stackList[i].stack++;
						caster.stackList[i].UpdateStackVisuals();
						// Each client is told the entry's code and new stack count; the local
						// visuals were already updated on the line above.
						caster.photonView.RPC("SendSkill_2_stack",PhotonTargets.All,caster.stackList[i].code,caster.stackList[i].stack);
					}
				}
				
			}
		}
		else if(coll.CompareTag("Object")) {
			if(caster != null && caster.Controller.view.isMine) {
                // The object branch uses the same three-value formula, with max_value0 read from
                // MobController.
                int _code = 2;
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
				movSplit = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[_code]),",");
				float _value2 = 0;
				if(movSplit.GetLength(0) > 1) {
					_value2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[_code]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_code])-1]);
				}
				else {
					_value2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[_code]),",")[0]);
				}
				string _value = DataConverter.GetInst().e(_value0+(DataConverter.GetInst().d_float(caster.Controller.status[1].value[0])*_value1*0.01f)+(DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0())*_value2*0.01f));
				// MobController.SendHitFunc takes no extra argument.
				string _dmgString = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID,_value,caster.Controller.apply3());
				if(_dmgString.Length > 0) {
					float _val = DataConverter.GetInst().d_float(_dmgString)*DataConverter.GetInst().d_float(caster.Controller.status[6].value[0])/100f;
					if(_val > 0) {
						caster.Controller.SendHealFunc(caster.Controller.view.viewID,DataConverter.GetInst().e(_val));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(caster.Controller.PlayerInfo[0]),"S","2",3);
				GameManager.GetInst().FuncAddParticle(33,target.transform.position,true);
				// Mob stacks follow the same rule: raise by one, stop at 3, update the visuals and
				// broadcast.
				for(int i=0;i<caster.stackList.Count;i++) {
					if(caster.stackList[i].stack < 3 && caster.stackList[i].target == target) {
						caster.stackList[i].stack++;
						caster.stackList[i].UpdateStackVisuals();
						caster.photonView.RPC("SendSkill_2_stack",PhotonTargets.All,caster.stackList[i].code,caster.stackList[i].stack);
					}
				}
			}
		}

		// Removal after 0.1 s; hitDone blocks further hits on the target until then.
		Invoke("removeObj",0.1f);
		hitDone = true;
	}
	void OnEnable() {
		// Fallback removal three seconds after activation, plus a launch sound after a random 0.04
		// to 0.1 s.
		Invoke("removeObj",3f);
		Invoke("sound",UnityEngine.Random.Range(0.04f,0.1f));
	}
	void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[21].s2[2],transform.position,1);
	}
	void Update() {

		if(hitPosition != null) {
			// The caster's wolf at wolfIndex is hidden every frame while the projectile flies;
			// removeObj makes it visible again.
			caster.wolfObj[caster.wolfIndex].gameObject.active = false;
			transform.LookAt(new Vector3(hitPosition.position.x,transform.position.y,hitPosition.position.z));
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
		else {
			if(caster != null) removeObj();
		}
	}
	void removeObj() {

		// Shows the idle wolf again before the projectile returns to the pool, so it reappears
		// however removal was triggered.
		caster.wolfObj[caster.wolfIndex].gameObject.active = true;

		hitDone = false;

		// Slot 3 of the caster's pools holds this projectile type.
		caster.pool[3].bulletPool.RemoveItem(gameObject);
		// Clears any pending removal timer so a recycled instance is not removed early by an old
		// one.
		CancelInvoke("removeObj");
	}
	/// <summary>
	/// Makes only wObj[index] active; an index outside the array leaves all of them inactive.
	/// </summary>
	public void wolfSet(int index) {
		for(int i=0;i<wObj.GetLength(0);i++) {
			if(i == index) wObj[i].active = true;
			else wObj[i].active = false;
		}
	}
}
