/*
 * Runs one strike of a skill: 0.05 seconds after the object is enabled it plays two clips. Then,
 * only on the client that owns the player, it damages every hostile player and every Object-tagged
 * collider within 2.3 units. CharacterSkillController.wildCount picks the mode. Below 0.5, each
 * activation that hits raises the count by 0.1. At 0.5 or more, hits get an extra a3 percent, the
 * owner is healed by an a4 share and the count is reset to zero. The hit flag is cleared on every
 * enable, so the count increase and the closing SendSkill_1 RPC happen at most once per
 * activation.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;
using LitJson;

public class Skill17WildAttack : MonoBehaviour {
	private PlayerController player;
	/// <summary>
	/// Set by the first target damaged in the current activation; cleared in OnEnable so a
	/// re-enabled object starts fresh.
	/// </summary>
	private bool hit;
	void OnEnable () {
		// Found once and cached: the PlayerController sits three transform levels above this
		// object, so the hierarchy has to keep that depth for the lookup to work.
		if(player == null) player = transform.parent.parent.parent.GetComponent<PlayerController>();
		hit = false;

		// Because of this delay, sound, and with it all damage, runs 0.05 seconds after enabling,
		// at this object's position at that moment.
		Invoke("sound",0.05f);
	}
	/// <summary>
	/// Both s1 clips play before any ownership check, so every client hears them, including copies
	/// not owned locally.
	/// </summary>
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[17].s1[0], transform.position,1f);
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[17].s1[1], transform.position,1f);

		// Copies not owned locally stop here; damage, healing and the RPC come only from the
		// owner's client.
		if(player != null){
			if(player.view.isMine){
				// Strong mode, entered once wildCount has reached 0.5; the count is set back to 0
				// at the end of this branch.
				if(player.GetComponent<CharacterSkillController>().wildCount >= 0.5f){
					// Every collider touching the 2.3-unit sphere around the effect is a
					// candidate, then filtered by tag.
					Collider[] cols = Physics.OverlapSphere(transform.position,2.3f);

					foreach(Collider target in cols){
						if(target.CompareTag("player")){
							// Skips any player whose PhotonView is owned locally, which includes
							// the caster.
							if(target.transform.GetComponent<PhotonView>().isMine) continue;
							// Player targets take damage only while the room is in the Playing
							// state; Object targets below have no such check.
							if(GameManager.GetInst().roomState != roomState.Playing) continue;
							// A target on TeamSide.none always counts as hostile. Otherwise only
							// targets on a different team than the local player are hit.
							if(target.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != target.transform.GetComponent<PlayerController>().team){
								// Entry 1 of sv0, sv1 and sv3 and of sManager is used, so every
								// value below belongs to the same slot.
								int a0i = 1;
								// Each sv entry is a comma-separated list taken from ciList at the
								// row given by PlayerInfo[0]. With several entries, the level in
								// sManager[1] picks one, counting from 1: for "10,20,30" at level
								// 2 the index is 1 and a0 is 20. With a single entry, that value
								// is used at any level.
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
								nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a0i]), ",");			
								float a3= 0;			
								if(nums.GetLength(0) > 1){
									a3= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a0i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a0i])-1]);
								}else{
									a3= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a0i]), ",")[0]);
								}
								// Damage is (a0 + cur_d2 × a1%) × (1 + a3%). Example: a0 100,
								// cur_d2 200, a1 50 and a3 20 give (100 + 100) × 1.2 = 240.
								string send = DataConverter.GetInst().e((a0+(DataConverter.GetInst().d_float(player.cur_d2())*a1*0.01f))*(1+a3*0.01f));
								// The returned string is used only when it is non-empty; it is
								// then read as the amount the heal is based on.
								string reHp = target.transform.GetComponent<PlayerController>().SendHitFunc(target.transform.GetComponent<PlayerController>().view.viewID,send,1,player.apply3());
								if(reHp.Length > 0){	
									// The heal is the returned amount times status[6] as a
									// percentage: 240 with status[6] at 10 gives 24. Zero or
									// negative results send no heal.
									float healNum = DataConverter.GetInst().d_float(reHp) * DataConverter.GetInst().d_float(player.status[6].value[0]) / 100.0f;
									if(healNum > 0){
										player.SendHealFunc(player.view.viewID,DataConverter.GetInst().e(healNum));
									}
								}
								// In this mode the flag only records a hit for the RPC at the end;
								// wildCount is not raised because it is reset to 0 below.
								if(!hit) {
									hit = true;
								}
							}
						}
						// Object-tagged colliders are damaged with no team, ownership or
						// room-state check, through MobController, using the same formula as the
						// player case.
						if(target.CompareTag("Object")){
							int a0i = 1;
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
							nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a0i]), ",");			
							float a3= 0;			
							if(nums.GetLength(0) > 1){
								a3= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a0i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a0i])-1]);
							}else{
								a3= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a0i]), ",")[0]);
							}
							string send = DataConverter.GetInst().e((a0+(DataConverter.GetInst().d_float(player.cur_d2())*a1*0.01f))*(1+a3*0.01f));
							// MobController.SendHitFunc takes no extra integer argument, unlike
							// the PlayerController call.
							string reHp = target.transform.GetComponent<MobController>().SendHitFunc(target.transform.GetComponent<MobController>().view.viewID,send,player.apply3());
							
							if(reHp.Length > 0){	
								float healNum = DataConverter.GetInst().d_float(reHp) * DataConverter.GetInst().d_float(player.status[6].value[0]) / 100.0f;
								if(healNum > 0){
									player.SendHealFunc(player.view.viewID,DataConverter.GetInst().e(healNum));
								}
							}
							if(!hit) {
								hit = true;
							}
						}
					}




					// a4 comes from sv4 entry 1 with the same level rule. The heal below is sent
					// once per strong activation, whether or not anything was in range.
					var nums1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[1]), ",");
					float a4= 0;
					if(nums1.GetLength(0) > 1){
						a4= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[1]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[1])-1]);
					}else{
						a4= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[1]), ",")[0]);						
					}
					// The heal is the gap between max_value0 and status[0].value[0], times a4
					// percent: 1000 and 600 with a4 25 give 100.
					string sView = DataConverter.GetInst().e((DataConverter.GetInst().d_float(player.max_value0())-DataConverter.GetInst().d_float(player.status[0].value[0]))*a4*0.01f);
					
					player.SendHealFunc(player.view.viewID,sView);


					// After this reset, the next activation runs the weak branch and starts
					// building the count again.
					player.GetComponent<CharacterSkillController>().wildCount = 0;
				}else if(player.GetComponent<CharacterSkillController>().wildCount < 0.5f){
					Collider[] cols = Physics.OverlapSphere(transform.position,2.3f);
					foreach(Collider target in cols){
						if(target.CompareTag("player")){
							if(target.transform.GetComponent<PhotonView>().isMine) continue;
							if(GameManager.GetInst().roomState != roomState.Playing) continue;
							if(target.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != target.transform.GetComponent<PlayerController>().team){
								int a0i = 1;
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

								// Example: a0 100, cur_d2 200 and a1 50 give 100 + 100 = 200, with
								// no multiplier.
								string send = DataConverter.GetInst().e(a0+(DataConverter.GetInst().d_float(player.cur_d2())*a1*0.01f));
								string reHp = target.transform.GetComponent<PlayerController>().SendHitFunc(target.transform.GetComponent<PlayerController>().view.viewID,send,1,player.apply3());
								if(reHp.Length> 0){	
									float healNum = DataConverter.GetInst().d_float(reHp) * DataConverter.GetInst().d_float(player.status[6].value[0]) / 100.0f;
									if(healNum > 0){
										player.SendHealFunc(player.view.viewID,DataConverter.GetInst().e(healNum));
									}
								}
								if(!hit) {
									hit = true;
									// Only the first target hit in an activation raises wildCount,
									// so hitting three enemies at once still adds 0.1, not 0.3.
									player.GetComponent<CharacterSkillController>().wildCount += 0.1f;
								}
							}
						}
						if(target.CompareTag("Object")){
							int a0i = 1;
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
							string send = DataConverter.GetInst().e(a0+(DataConverter.GetInst().d_float(player.cur_d2())*a1*0.01f));
							string reHp = target.transform.GetComponent<MobController>().SendHitFunc(target.transform.GetComponent<MobController>().view.viewID,send,player.apply3());
							
							if(reHp.Length > 0){	
								float healNum = DataConverter.GetInst().d_float(reHp) * DataConverter.GetInst().d_float(player.status[6].value[0]) / 100.0f;
								if(healNum > 0){
									player.SendHealFunc(player.view.viewID,DataConverter.GetInst().e(healNum));
								}
							}

							if(!hit) {
								hit = true;
								// This shares the hit flag with the player branch, so a player and
								// an Object hit together still add 0.1 only once.
								player.GetComponent<CharacterSkillController>().wildCount += 0.1f;
							}
						}
					}

				}
				
				// Sent at most once per activation, and only when some target was damaged in
				// either mode.
				if(hit){
					// Unlike the values above, a2 is read from ciList row 17 directly rather than
					// the row given by PlayerInfo[0], still with the sManager[1] level rule.
					var nums = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv2[1]), ",");
					float a2= 0;
					if(nums.GetLength(0) > 1){
						a2= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv2[1]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[1])-1]);
					}else{
						a2= Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv2[1]), ",")[0]);
					}
					string A2 = DataConverter.GetInst().e(a2);				
					// SendSkill_1 goes to every client with a time four seconds past the current
					// network time and the converted a2 value.
					player.GetComponent<CharacterSkillController>().photonView.RPC("SendSkill_1",PhotonTargets.All,PhotonNetwork.time+4.0f,A2);
				}
			}
		}
	}
}
