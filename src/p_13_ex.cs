/*
 * Effect components for one character's skills: each plays a sound shortly after it is enabled,
 * and on the client that owns the caster it computes damage from skill table values and sends
 * hits, heals and crowd control through the target's controller. ps_13_2 damages whatever is
 * within 1.8 units. It adds each hit's returned damage to the dmgTemp of every pp_13_3 in the
 * caster's p_13.exObj list that marks the same target. That pp_13_3 detonates 2.85 seconds after
 * it is enabled, scales a bonus from the accumulated dmgTemp, then clears its state and removes
 * itself from exObj. ps_13_3 moves the caster toward its target and raises the SendSkill_3_hit RPC
 * once close enough.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A delayed mark on one target. Other code sets target and grows dmgTemp before sound2 fires, and
/// OnDisable clears both so a reused instance starts from zero.
/// </summary>
public class pp_13_3 : MonoBehaviour {
	public p_13 p_13;
	public Transform target;
	/// <summary>
	/// Sum of decoded hit results added by ps_13_2 while this mark is in exObj; it is read once in
	/// sound2 and then reset.
	/// </summary>
	public float dmgTemp;
	
	void OnEnable(){
		// Two timers set the mark's timing: the opening sound plays at 0.08 s and the detonation
		// happens at 2.85 s.
		Invoke("sound", 0.08f);
		Invoke("sound2", 2.85f);
	}
	void OnDisable(){
		dmgTemp = 0;
		target = null;
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s3[2], transform.position, 0.6f); 
	}
	void sound2(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s3[3], transform.position, 0.7f); 
		// Only the client that owns the caster applies damage; every client still plays the sound
		// and runs the cleanup at the end.
		if(p_13.Controller.view.isMine && target != null){
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				int sk = 3;
				string[] split_temp;

				float skill_0=0;
				// Skill tables are looked up with the local player's PlayerInfo[0] and sManager, not the
				// caster held in p_13; the view.isMine check above keeps these the same player.
				split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sk]), ",");
				// When the table string is a comma list, the entry picked is the decoded
				// sManager[3] minus one, so "10,20,30" with a value of 2 gives 20; a single entry
				// is used as it is.
				if(split_temp.GetLength(0)>1){  skill_0 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
				else{ skill_0 = System.Convert.ToSingle(split_temp[0]); }

				float skill_1=0;
				split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sk]), ",");
				if(split_temp.GetLength(0)>1){ skill_1 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
				else{ skill_1 = System.Convert.ToSingle(split_temp[0]); }

				float skill_2=0;
				split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sk]), ",");
				if(split_temp.GetLength(0)>1){ skill_2 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
				else{ skill_2 = System.Convert.ToSingle(split_temp[0]); }
				// Damage is the flat value plus percentages of cur_d and of the stored damage: 100
				// + 50 * 120 * 0.01 + 200 * 30 * 0.01 = 100 + 60 + 60 = 220, encoded before
				// sending.
				string temp = DataConverter.GetInst().e(skill_0 + DataConverter.GetInst().d_float(p_13.Controller.cur_d()) * skill_1 * 0.01f + dmgTemp * skill_2 * 0.01f);

				// SendHitFunc returns an encoded result string; an empty string skips the heal
				// step.
				string temp2 = target.transform.GetComponent<PlayerController>().SendHitFunc(target.transform.GetComponent<PlayerController>().view.viewID, temp, 1, p_13.Controller.apply3());
				if(temp2.Length > 0){
					// The heal is the hit result times the caster's status[6] value as a
					// percentage, so a result of 220 with 10 heals 22; only positive amounts are
					// sent.
					float l = DataConverter.GetInst().d_float(temp2) * DataConverter.GetInst().d_float(p_13.Controller.status[6].value[0]) / 100;
					if(l > 0){
						p_13.Controller.SendHealFunc(p_13.Controller.view.viewID, DataConverter.GetInst().e(l));
					}
				}
			}else if(target.transform.tag == "Object"){
				// Same formula as the player branch, but the hit goes through MobController, whose
				// SendHitFunc call has no extra numeric argument.
				int sk = 3;
				string[] split_temp;

				float skill_0=0;
				split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sk]), ",");
				if(split_temp.GetLength(0)>1){  skill_0 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
				else{ skill_0 = System.Convert.ToSingle(split_temp[0]); }

				float skill_1=0;
				split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sk]), ",");
				if(split_temp.GetLength(0)>1){ skill_1 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
				else{ skill_1 = System.Convert.ToSingle(split_temp[0]); }

				float skill_2=0;
				split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sk]), ",");
				if(split_temp.GetLength(0)>1){ skill_2 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
				else{ skill_2 = System.Convert.ToSingle(split_temp[0]); }
				string temp = DataConverter.GetInst().e(skill_0 + DataConverter.GetInst().d_float(p_13.Controller.cur_d()) * skill_1 * 0.01f + dmgTemp * skill_2 * 0.01f);

				string temp2 = target.transform.GetComponent<MobController>().SendHitFunc(target.transform.GetComponent<MobController>().view.viewID, temp, p_13.Controller.apply3());
				if(temp2.Length > 0){
					float l = DataConverter.GetInst().d_float(temp2) * DataConverter.GetInst().d_float(p_13.Controller.status[6].value[0]) / 100;
					if(l > 0){
						p_13.Controller.SendHealFunc(p_13.Controller.view.viewID, DataConverter.GetInst().e(l));
					}
				}
			}
		}
		// The reset and the list removal run on every client, so ps_13_2 no longer finds this mark
		// in exObj.
		dmgTemp = 0;
		target = null;
		p_13.exObj.Remove(transform);
	}
}
public class ps_13_0 : MonoBehaviour {
	void Start () {} void Update () {}
}
/// <summary>
/// Plays one sound 0.08 s after each enable and does nothing else.
/// </summary>
public class ps_13_1 : MonoBehaviour {
	void OnEnable(){
		Invoke("sound", 0.08f);
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[0], transform.position, 0.5f); 
	}
}
public class ps_13_2 : MonoBehaviour {
	private PlayerController p_ctr;
	void OnEnable(){
		// The owning PlayerController sits three transforms up, so this effect only works at that
		// depth under the caster.
		p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		Invoke("sound", 0.08f);
		// Hides the first object of every shadow in both lists at enable, before sound makes those
		// shadows cast.
		for(int i=0; i<p_ctr.GetComponent<p_13>().SkillOneShadows.Count; i++){
			p_ctr.GetComponent<p_13>().SkillOneShadows[i].sObj[0].active = false;
		}
		for(int i=0; i<p_ctr.GetComponent<p_13>().SkillThreeShadows.Count; i++){
			p_ctr.GetComponent<p_13>().SkillThreeShadows[i].sObj[0].active = false;
		}
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s2[0], transform.position, 0.7f);
		// Every client makes every shadow cast; the damage step below is computed only by the
		// owner.
		for(int i=0; i<p_ctr.GetComponent<p_13>().SkillOneShadows.Count; i++){
			p_ctr.GetComponent<p_13>().SkillOneShadows[i].CastSkill2();
		}
		for(int i=0; i<p_ctr.GetComponent<p_13>().SkillThreeShadows.Count; i++){
			p_ctr.GetComponent<p_13>().SkillThreeShadows[i].CastSkill2();
		}
		if(p_ctr.view.isMine){
			// The burst hits every collider within 1.8 units of this effect, including several
			// colliders on one object if it has them.
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 1.8f);
			foreach(Collider h in hitColliders){
				if(h.CompareTag("player")){
					if(!h.transform.GetComponent<PhotonView>().isMine){
						if(GameManager.GetInst().roomState == roomState.Playing){
							// A player on TeamSide.none is always hit; any other player is hit
							// only if their team differs from the local player's team.
							if(h.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != h.transform.GetComponent<PlayerController>().team){
								int sk = 2;
								string[] split_temp;

								float skill_0=0;
								split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sk]), ",");
								if(split_temp.GetLength(0)>1){  skill_0 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
								else{ skill_0 = System.Convert.ToSingle(split_temp[0]); }

								float skill_1=0;
								split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sk]), ",");
								if(split_temp.GetLength(0)>1){ skill_1 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
								else{ skill_1 = System.Convert.ToSingle(split_temp[0]); }

								// Skill 2 has no stored-damage term: 100 + 50 * 120 * 0.01 = 160.
								string temp = DataConverter.GetInst().e(skill_0 + DataConverter.GetInst().d_float(p_ctr.cur_d()) * skill_1 * 0.01f);

								string temp2 = h.transform.GetComponent<PlayerController>().SendHitFunc(h.transform.GetComponent<PlayerController>().view.viewID, temp, 1, p_ctr.apply3());
								if(temp2.Length > 0){
									float l = DataConverter.GetInst().d_float(temp2) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100;
									if(l > 0){
										p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(l));
									}
								}
								// This feeds pp_13_3: every mark in exObj aimed at this player
								// gains the decoded hit result, which raises that mark's later
								// detonation through its skill_2 percentage.
								for(int i=0; i<p_ctr.GetComponent<p_13>().exObj.Count; i++){
									if(p_ctr.GetComponent<p_13>().exObj[i].transform.GetComponent<pp_13_3>().target == h.transform){
										p_ctr.GetComponent<p_13>().exObj[i].transform.GetComponent<pp_13_3>().dmgTemp += DataConverter.GetInst().d_float(temp2);
									}
								}

								// skill_0 is reused for the sv2 value. Together with the sv3 value
								// it forms the "a/b" string of the type_11 effect, for example
								// "2/30".
								skill_0=0;
								split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sk]), ",");
								if(split_temp.GetLength(0)>1){  skill_0 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
								else{ skill_0 = System.Convert.ToSingle(split_temp[0]); }

								float skill_2=0;
								split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sk]), ",");
								if(split_temp.GetLength(0)>1){ skill_2 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
								else{ skill_2 = System.Convert.ToSingle(split_temp[0]); }

								h.transform.GetComponent<PlayerController>().SendccFunc(h.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, skill_0 +"/"+ skill_2);
							}
						}
					}
				}
				// Objects skip the room state and team checks and get no crowd control, but they
				// still add to matching exObj marks.
				if(h.CompareTag("Object")){
					int sk = 2;
					string[] split_temp;

					float skill_0=0;
					split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sk]), ",");
					if(split_temp.GetLength(0)>1){  skill_0 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
					else{ skill_0 = System.Convert.ToSingle(split_temp[0]); }

					float skill_1=0;
					split_temp  = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sk]), ",");
					if(split_temp.GetLength(0)>1){ skill_1 = System.Convert.ToSingle(split_temp[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sk]) - 1]); }
					else{ skill_1 = System.Convert.ToSingle(split_temp[0]); }

					string temp = DataConverter.GetInst().e(skill_0 + DataConverter.GetInst().d_float(p_ctr.cur_d()) * skill_1 * 0.01f);

					string temp2 = h.transform.GetComponent<MobController>().SendHitFunc(h.transform.GetComponent<MobController>().view.viewID, temp, p_ctr.apply3());
					if(temp2.Length > 0){
						float l = DataConverter.GetInst().d_float(temp2) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100;
						if(l > 0){
							p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(l));
						}
					}
					for(int i=0; i<p_ctr.GetComponent<p_13>().exObj.Count; i++){
						if(p_ctr.GetComponent<p_13>().exObj[i].transform.GetComponent<pp_13_3>().target == h.transform){
							p_ctr.GetComponent<p_13>().exObj[i].transform.GetComponent<pp_13_3>().dmgTemp += DataConverter.GetInst().d_float(temp2);
						}
					}
				}
			}
		}
	}
}
/// <summary>
/// A dash toward a chosen target. The owner's Update moves the caster until it is close, then
/// announces the hit to all clients.
/// </summary>
public class ps_13_3 : MonoBehaviour {
	private PlayerController p_ctr;
	public Transform target;
	void OnEnable(){
		p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		Invoke("sound", 0.08f);
	}
	void sound(){
		// With no target, the effect plays no sound and only sets sTimer[3] of p_13 to zero.
		if(target != null){
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s3[0], transform.position, 0.8f);
		}else{
			p_ctr.GetComponent<p_13>().sTimer[3] = 0;
		}
	}
	void Update(){
		// Movement and the hit RPC come only from the owner; other clients see the result through
		// networking.
		if(!p_ctr.view.isMine)
			return;
		if(target != null){
			// The target's y is replaced by this object's own y, so the 0.5 threshold is a
			// horizontal distance.
			if(Vector3.Distance(transform.position, new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)) > 0.5f){
				// Movement waits while the base layer is in the skill_3 state. Otherwise the
				// caster turns to the target and moves forward at 7 units per second.
				if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.skill_3")){
					p_ctr.transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
					p_ctr.transform.Translate(Vector3.forward * 7 * Time.deltaTime);
				}
			}else{
				p_ctr.GetComponent<p_13>().sTimer[3] = 0;
				if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
					// The first RPC argument gives the kind of target: 1 for a player that is not
					// local and 2 for an object, each sent with the target's viewID. A target that
					// is the local player sends nothing.
					p_ctr.GetComponent<p_13>().photonView.RPC("SendSkill_3_hit", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
				}else if(target.transform.tag == "Object"){
					p_ctr.GetComponent<p_13>().photonView.RPC("SendSkill_3_hit", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
				}
			}
		}
	}
}
