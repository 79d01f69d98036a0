/*
 * Moves a pooled projectile forward and, on trigger contact, deals skill damage to an enemy player
 * or a mob, then heals the shooter by a share of the damage the target reports. OnEnable clears
 * hit and arms a 0.55 s timeout; Update moves the bullet each frame; OnTriggerEnter handles at
 * most one hit per activation; removeObj hands the object back to Skill's pool. Only the client
 * whose Skill.Player view isMine reads the tables and sends damage, heal, sound and the follow-up
 * RPC, but every client marks the hit and removes the bullet. The up flag picks a variant in which
 * an extra table value scales the damage and another sets the RPC delay.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class SkillBullet : MonoBehaviour {
	/// <summary>
	/// Owning skill controller. It supplies the shooter (Player), the pool the bullet returns to
	/// and wildCount, so it must be set before the bullet is enabled or removed.
	/// </summary>
	public CharacterSkillController Skill;
	/// <summary>
	/// Set on the first handled player or Object contact so later contacts in the same flight are
	/// ignored; only OnEnable clears it, which happens when the pool reuses the object.
	/// </summary>
	private bool hit;
	/// <summary>
	/// Chooses the variant: false uses table columns sv0, sv1 and sv2, while true uses sv0, sv1,
	/// sv3 and sv4 and multiplies the damage.
	/// </summary>
	public bool up;
	/// <summary>
	/// Units per second along the bullet's local forward axis, since Update scales it by
	/// Time.deltaTime.
	/// </summary>
	public float speed=10;

	void OnTriggerEnter(Collider coll) {
		if(coll.CompareTag("remover")){
			// Objects tagged "remover" must carry a TargetedBullet with a Source. This bullet is
			// pulled back only when that blocker's owner is on a different team from the
			// shooter. The check runs whatever the value of hit.
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != Skill.Player.team){
				// There is no return after removeObj, so the player and Object checks below still
				// run in this same call.
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position,1);
				GameManager.GetInst().FuncAddParticle(2, transform.position, true);
				removeObj();
			}
		}
		// Every handled contact with a non-shooter player or an Object sets hit, so at most one
		// target is handled per activation.
		if(hit==false){
		if(up==false){
			// Excludes the shooter's own PlayerController. Any other player, teammates included,
			// still sets hit and removes the bullet below, even when no damage is sent.
			if(coll.CompareTag("player") && Skill.Player != coll.GetComponent<PlayerController>())
			{
				if(Skill!=null){
				// Damage is computed and sent only by the shooter's owning client, so one hit is
				// not applied again by other clients.
				if(Skill.Player.view.isMine){
				if(GameManager.GetInst().roomState==roomState.Playing ){
				// The target must have no team or be on a different team from the local player;
				// inside the isMine check the local player is the shooter.
				if(coll.transform.GetComponent<PlayerController>().team==TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team ){


				// All table reads in this handler use index 2 of each sv column and of sManager.
				int skillLevel = 2;

				// A table entry is a comma list with one value per level, or a single value for
				// every level. With several values the index is sManager[2] minus 1, so
				// "100,150,200" at level 2 gives 150, and the level must lie between 1 and the
				// list length. A single "100" gives 100 at any level.
				string[] tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",");
				float skill1 = 0;
				if(tmp.GetLength(0)>1){
					skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[0]);
				}
				// skill2 is read the same way and acts as a percentage of the value returned by
				// cur_d2.
				tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",");
				float skill2 = 0;
				if(tmp.GetLength(0)>1){
					skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[0]);
				}

				// Worked example: skill1 = 150, cur_d2 giving 80 and skill2 = 50 make 150 + 80 *
				// 50 * 0.01 = 190, which is then passed to e.
				string damage = DataConverter.GetInst().e(skill1 + DataConverter.GetInst().d_float(Skill.Player.cur_d2())*skill2*0.01f);

	
								// The returned string is empty when nothing is reported, and the
								// heal step is then skipped.
								string total_applied = coll.GetComponent<PlayerController>().SendHitFunc(
									coll.GetComponent<PlayerController>().view.viewID, damage, 1, Skill.Player.apply3());
								if(total_applied.Length>0){
									// The heal is a percentage of the reported amount: 190 applied
									// with a status value of 10 gives 190 * 10 / 100 = 19. Zero or
									// negative results send no heal.
									float outheal = DataConverter.GetInst().d_float(total_applied)*DataConverter.GetInst().d_float(Skill.Player.status[graph2._bs].value[graph5.value])/100f;
									if(outheal>0){
										Skill.Player.SendHealFunc(Skill.Player.view.viewID, DataConverter.GetInst().e(outheal));
									}
								}

								// The hero id of the shooter, not of the target, selects the hit
								// sound.
								coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Skill.Player.PlayerInfo[graph3.heroId]), "S", "2", 1);



								// skill3 here comes from sv2, is read by the same level rule and
								// serves only as the RPC time offset below.
								tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv2[skillLevel]), ",");
				float skill3 = 0;
				if(tmp.GetLength(0)>1){
					skill3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv2[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv2[skillLevel]), ",")[0]);
				}


					// Sent to every client with an absolute PhotonNetwork time, now plus skill3,
					// together with the target's view id, so that all clients agree on when the
					// effect lands.
					Skill.photonView.RPC("SendSkill_2_hit", PhotonTargets.All, 
						PhotonNetwork.time+skill3, coll.transform.GetComponent<PlayerController>().view.viewID);
	
				}
				}
				}
				}
				// Runs on every client whether or not damage was sent, so the bullet stops hitting
				// and disappears everywhere.
				hit = true;
				// The 0.1 s delay keeps the bullet alive briefly after the hit; removeObj cancels
				// the pending 0.55 s timeout.
				Invoke("removeObj",0.1f);
				// Only the non-up branch adds to wildCount, and it does so for each handled player
				// contact, whether or not damage was sent.
				Skill.wildCount += 0.1f;
			}
			else if(coll.CompareTag("Object"))
			{
				if(Skill!=null){
					if(Skill.Player.view.isMine){
						// Objects get the same damage and heal formula but no team or room-state
						// check and no follow-up RPC.
						int skillLevel = 2;

						string[] tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",");
						float skill1 = 0;
						if(tmp.GetLength(0)>1){
							skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
						}else{
							skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[0]);
						}
						tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",");
						float skill2 = 0;
						if(tmp.GetLength(0)>1){
							skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
						}else{
							skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[0]);
						}

						string damage = DataConverter.GetInst().e(skill1 + DataConverter.GetInst().d_float(Skill.Player.cur_d2())*skill2*0.01f);

						// The mob overload of SendHitFunc is called without the extra 1 argument
						// that the player overload takes.
						string total_applied = coll.GetComponent<MobController>().SendHitFunc(
							coll.GetComponent<MobController>().view.viewID, damage, Skill.Player.apply3());
						if(total_applied.Length>0){
							float outheal = DataConverter.GetInst().d_float(total_applied)*DataConverter.GetInst().d_float(Skill.Player.status[graph2._bs].value[graph5.value])/100f;
							if(outheal>0){
								Skill.Player.SendHealFunc(Skill.Player.view.viewID, DataConverter.GetInst().e(outheal));
							}
						}

						coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Skill.Player.PlayerInfo[graph3.heroId]), "S", "2", 1);
					}
				}
				// As with players, any contact with an Object sets hit and removes the bullet on
				// every client.
				hit = true;
				Invoke("removeObj",0.1f);
				Skill.wildCount += 0.1f;
			}
		}else if(up==true){
		// The up variant applies the same shooter, ownership, room-state and team filters as the
		// non-up branch.
		if(coll.CompareTag("player") && Skill.Player != coll.GetComponent<PlayerController>())
		{
			if(Skill!=null){
			if(Skill.Player.view.isMine){
			if(GameManager.GetInst().roomState==roomState.Playing ){
			if(coll.transform.GetComponent<PlayerController>().team==TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team ){
				int skillLevel = 2;

				string[] tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",");
				float skill1 = 0;
				if(tmp.GetLength(0)>1){
					skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[0]);
				}
				tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",");
				float skill2 = 0;
				if(tmp.GetLength(0)>1){
					skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[0]);
				}
				// In this variant skill3 comes from sv3 and becomes a percentage damage bonus.
				tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv3[skillLevel]), ",");
				float skill3 = 0;
				if(tmp.GetLength(0)>1){
					skill3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv3[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv3[skillLevel]), ",")[0]);
				}

				// The base formula scaled by (1 + skill3 / 100): a base of 190 with skill3 = 20
				// gives 190 * 1.2 = 228.
				string damage = DataConverter.GetInst().e((skill1 + DataConverter.GetInst().d_float(Skill.Player.cur_d2())*skill2*0.01f)*(1+skill3*0.01f));



				string total_applied = coll.GetComponent<PlayerController>().SendHitFunc( coll.GetComponent<PlayerController>().view.viewID,
					damage, 1, Skill.Player.apply3());
				if(total_applied.Length>0){
					float outheal = DataConverter.GetInst().d_float(total_applied)*DataConverter.GetInst().d_float(Skill.Player.status[graph2._bs].value[graph5.value])/100f;
					if(outheal>0){
						Skill.Player.SendHealFunc(Skill.Player.view.viewID, DataConverter.GetInst().e(outheal));
					}
				}

				coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Skill.Player.PlayerInfo[graph3.heroId]), "S", "2", 1);



				// skill4 from sv4 takes the role of the RPC time offset that sv2 fills in the
				// non-up branch.
				tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv4[skillLevel]), ",");
				float skill4 = 0;
				if(tmp.GetLength(0)>1){
					skill4 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv4[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
				}else{
					skill4 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv4[skillLevel]), ",")[0]);
				}


				Skill.photonView.RPC("SendSkill_2_hit", PhotonTargets.All, 
					PhotonNetwork.time+skill4, coll.transform.GetComponent<PlayerController>().view.viewID);
				
			}
			}
			}
			}
				// Unlike the non-up branch, wildCount is not changed here.
				hit = true;
				Invoke("removeObj",0.1f);
		}
		else if(coll.CompareTag("Object"))
		{
				if(Skill!=null){
					if(Skill.Player.view.isMine){
						int skillLevel = 2;

						string[] tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",");
						float skill1 = 0;
						if(tmp.GetLength(0)>1){
							skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
						}else{
							skill1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv0[skillLevel]), ",")[0]);
						}
						tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",");
						float skill2 = 0;
						if(tmp.GetLength(0)>1){
							skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
						}else{
							skill2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv1[skillLevel]), ",")[0]);
						}
						// Object hits in the up variant also carry the sv3 percentage bonus.
						tmp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv3[skillLevel]), ",");
						float skill3 = 0;
						if(tmp.GetLength(0)>1){
							skill3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv3[skillLevel]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillLevel])-1]);
						}else{
							skill3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[graph3.heroId])].sv3[skillLevel]), ",")[0]);
						}

						string damage = DataConverter.GetInst().e((skill1 + DataConverter.GetInst().d_float(Skill.Player.cur_d2())*skill2*0.01f)*(1+skill3*0.01f));

						string total_applied = coll.GetComponent<MobController>().SendHitFunc(
							coll.GetComponent<MobController>().view.viewID, damage,Skill.Player.apply3());
						if(total_applied.Length>0){
							float outheal = DataConverter.GetInst().d_float(total_applied)*DataConverter.GetInst().d_float(Skill.Player.status[graph2._bs].value[graph5.value])/100f;
							if(outheal>0){
								Skill.Player.SendHealFunc(Skill.Player.view.viewID, DataConverter.GetInst().e(outheal));
							}
						}

						coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Skill.Player.PlayerInfo[graph3.heroId]), "S", "2", 1);
					}
				}
				// Sets hit and schedules removal on every client, as in the other branches.
				hit = true;
				Invoke("removeObj",0.1f);
		}
		}
		}

	}
	/// <summary>
	/// Runs on each activation from the pool, so every flight gets a new timeout and a cleared hit
	/// flag.
	/// </summary>
	void OnEnable(){
		// A bullet that never triggers a hit goes back to the pool after 0.55 s; at the default
		// speed of 10 that is 5.5 units of travel.
		Invoke("removeObj",0.55f);
		hit = false;
	}
	void Update () {
		// Translate uses local space by default, so the bullet moves along its own facing.
		transform.Translate(Vector3.forward*speed*Time.deltaTime);
	}
	void removeObj(){
		// Clears every pending removeObj call, so the timeout and the hit delay return the object
		// only once per activation.
		CancelInvoke("removeObj");
		// The object goes back to the first pool entry of the owning skill rather than being
		// destroyed, and OnEnable resets it when reused.
		Skill.pool[0].bulletPool.RemoveItem(gameObject);
	}
}
