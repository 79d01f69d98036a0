/*
 * A networked summon for one skill cast. While PhotonNetwork.time is before s1Time, it sits in a
 * zone at s1Pos and fades the zone in. On the caster's client it then picks the nearest visible
 * enemy player or Object, broadcasts it through SendTarget, chases it and deals damage every 1.5
 * seconds, while other clients follow the received target. When s1Time passes, or the caster
 * strays beyond SkillRange from the zone, it fades the zone out and glides back to basePos. Losing
 * the room or basePos destroys it.
 */
using UnityEngine;

public class ps_21_wolf : Photon.MonoBehaviour {
	public SkillController6 skillController;
	/// <summary>
	/// Point the summon glides back to after the active phase; once it is null, the summon and its
	/// detached zone are destroyed.
	/// </summary>
	public Transform basePos;

	/// <summary>
	/// Zone centre for the active phase; the zone is pinned here, the idle summon snaps here, and
	/// target range is measured from it.
	/// </summary>
	public Vector3 s1Pos;
	public float SkillRange;
	/// <summary>
	/// PhotonNetwork.time at which the active phase ends; SendEnd sets it to 0, so the next
	/// FixedUpdate takes the return branch.
	/// </summary>
	public double s1Time;

	public SpriteRenderer zoneSprite;
	public TweenAlpha zoneObj;

	/// <summary>
	/// Enabled together with the fade-in and disabled with the fade-out.
	/// </summary>
	public SphereCollider coll;

	public Transform target;

	public Animator anim;

	public float speed=3f;
	public float s1Speed=6f;
	/// <summary>
	/// PhotonNetwork.time before which the summon neither attacks nor chases; only the caster's
	/// client pushes it 1.5 seconds ahead per attack, so on other clients it stays at its initial
	/// value.
	/// </summary>
	public double aTimer;

	// Use this for initialization
	void Start () {
		// Detaching the summon and the zone keeps both in world space, so later movement of the
		// former parent does not drag them along.
		transform.parent=null;
		zoneObj.transform.parent=null;
	}
	
	void FixedUpdate () {
		// Leaving the room removes the summon on each client.
		if(PhotonNetwork.room==null){
			Destroy(gameObject);
			return;
		}

		if(basePos!=null){
			// Return phase, entered when the timer expires or after SendEnd zeroes s1Time.
			if(PhotonNetwork.time>s1Time){
				// The fade-out starts only while the tween is idle and alpha is not already 0;
				// once started, zoneObj.enabled blocks a restart, and the target and collider are
				// dropped in the same step.
				if(zoneSprite.color.a!=0 && zoneObj.enabled==false){
					target = null;
					zoneSprite.color = new Color(zoneSprite.color.r, zoneSprite.color.g, zoneSprite.color.b, 0.99f);
					zoneObj.ResetToBeginning();
					zoneObj.ResetToBeginning();

					zoneObj.from=0.99f;
					zoneObj.to=0f;
					zoneObj.enabled=true;
					coll.enabled=false;
				}

				float dis = Vector3.Distance(transform.position, basePos.position);
				// Lerp with t = deltaTime × speed closes a fixed share of the gap each step: with
				// a 0.02 s step and speed 3 that is 6%, so it slows near basePos and stops being
				// moved within 0.1 units.
				if(dis>0.1f){
					transform.LookAt(basePos);
					transform.position = Vector3.Lerp(transform.position, basePos.position, Time.deltaTime*speed);
				}
			}else{
				// Active phase: the zone is pinned to s1Pos every step and fades in once with the
				// collider on, using the same guard as the fade-out.
				zoneObj.transform.position = s1Pos;
				if(zoneSprite.color.a!=1 && zoneObj.enabled==false){
					zoneSprite.color = new Color(zoneSprite.color.r, zoneSprite.color.g, zoneSprite.color.b, 0.01f);
					zoneObj.ResetToBeginning();
					zoneObj.ResetToBeginning();

					zoneObj.from=0.01f;
					zoneObj.to=1f;
					zoneObj.enabled=true;
					coll.enabled=true;
				}
				// Range is measured on the XZ plane only: caster at (12, 5, 0) and zone at (0, 0,
				// 0) gives 12, which ends the skill if SkillRange is 10.
				if(Vector3.Distance(new Vector3(skillController.transform.position.x,0,skillController.transform.position.z),new Vector3(zoneObj.transform.position.x,0,zoneObj.transform.position.z))>SkillRange){
					// Only the caster's client ends the skill; SendEnd then zeroes s1Time and
					// clears the target on every client, this one included.
					if(skillController.Controller.view.isMine){
						s1Time = 0;
						target=null;
						photonView.RPC("SendEnd", PhotonTargets.All);
					}
				}else{
					if(target != null){
						// 4.3 matches the targetSearch radius, so a target that leaves the search
						// area around s1Pos is dropped; any client measuring this sends
						// SendTargetNull.
						float dis1 = Vector3.Distance(s1Pos, target.transform.position);
						if(dis1>4.3f){
							target = null;
							photonView.RPC("SendTargetNull", PhotonTargets.All);
						}else{
							float dis = Vector3.Distance(transform.position, target.transform.position);
							// Beyond 1.25 units it chases, within it attacks; chasing waits for
							// aTimer and for the attack animation to end, and it looks at the
							// target flattened to y = 0.
							if(dis>1.25f){//move
								if(PhotonNetwork.time>aTimer){
									if(anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.attack")){
										transform.LookAt(new Vector3(target.transform.position.x,0,target.transform.position.z));
										transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.deltaTime*5f);
									}
								}
							}else{//attack
								// Damage is dealt only from the caster's client, at most once per
								// 1.5 seconds; aTimer is set before the hit checks, so the
								// cooldown runs even when the target turns out dead.
								if(skillController.Controller.view.isMine){
									if(PhotonNetwork.time>aTimer){
										aTimer = PhotonNetwork.time+1.5f;
										// A player owned by this client is never damaged; a player
										// whose HP bar is at 0 is dropped as target instead.
										if(target.tag == "player" && !target.GetComponent<PlayerController>().view.isMine){
											if(target.GetComponent<PlayerController>().bar_hp.value>0){
												//dmg=skill_pow + magic_atk*magic_power
												int num=1;

												/////////////////////////////// text //////////////////////////////////////
												string[] splitValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",");
												float text0=0f;
												// The table row is the local player's character,
												// which here is the caster. A single value applies
												// at every level, while a comma list is indexed by
												// skill level minus one, so "10,20,30" at level 2
												// gives 20.
												if(splitValue.GetLength(0)>1){
													text0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num])-1]);
												}else{
													text0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[0]);
												}

												// Same lookup on the sv1 column, giving text1, which
												// the formula below takes as a percentage of ap_dmg.
												splitValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",");
												float text1 =0f;
												if(splitValue.GetLength(0)>1){
													text1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num])-1]);
												}else{
													text1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[0]);
												}
												// Damage = text0 + ap_dmg × text1 × 0.01, encoded by
												// e before sending: text0 20, ap_dmg 50 and text1 40
												// give 20 + 20 = 40.
												string dmg = DataConverter.GetInst().e(((text0+(DataConverter.GetInst().d_float(skillController.Controller.status[(int)statNum.ap_dmg].value[0]))*text1*0.01f)));

												
												// The returned string is decoded as a number below;
												// an empty result skips the heal.
												string dmg1=target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, dmg, 1, skillController.Controller.apply3());
												if(dmg1.Length>0){
													// Heal = decoded hit result × recovery_ability /
													// 100: 40 with recovery_ability 25 heals 10, and a
													// result of 0 or less sends no heal.
													float recovery = (DataConverter.GetInst().d_float(dmg1) * DataConverter.GetInst().d_float(skillController.Controller.status[(int)statNum.recovery_ability].value[0])/100);
													if(recovery>0){
														skillController.Controller.SendHealFunc(skillController.Controller.view.viewID, DataConverter.GetInst().e(recovery));
													}
												}
											}else{
												// The dead target is cleared on every client, so the
												// caster's client searches again on the next step.
												target = null;
												photonView.RPC("SendTargetNull", PhotonTargets.All);
											}
											
										}else if(target.tag == "Object"){
											// Objects use MobController with the same formula and
											// heal rule; its SendHitFunc takes no extra argument
											// between the damage and apply3().
											if(target.GetComponent<MobController>().bar_hp.value>0){
												//dmg=skill_pow + magic_atk*magic_power
												int num=1;
												/////////////////////////////// text //////////////////////////////////////
												string[] splitValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",");
												float text0=0f;
												if(splitValue.GetLength(0)>1){
													text0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num])-1]);
												}else{
													text0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[0]);
												}

												splitValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",");
												float text1 =0f;
												if(splitValue.GetLength(0)>1){
													text1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num])-1]);
												}else{
													text1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[0]);
												}
												string dmg = DataConverter.GetInst().e(((text0+(DataConverter.GetInst().d_float(skillController.Controller.status[(int)statNum.ap_dmg].value[0]))*text1*0.01f)));

												
												string dmg1=target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, dmg, skillController.Controller.apply3());
												if(dmg1.Length>0){
													float recovery = (DataConverter.GetInst().d_float(dmg1) * DataConverter.GetInst().d_float(skillController.Controller.status[(int)statNum.recovery_ability].value[0])/100);
													if(recovery>0){
														skillController.Controller.SendHealFunc(skillController.Controller.view.viewID, DataConverter.GetInst().e(recovery));
													}
												}
											}else{
												target = null;
												photonView.RPC("SendTargetNull", PhotonTargets.All);
											}
										}
										// The attack animation is broadcast once per cooldown,
										// whichever damage branch ran above.
										photonView.RPC("SendAttack", PhotonTargets.All);
									}
								}
							}
						}
					}else{
						// With no target, the summon snaps back to s1Pos on every client when more
						// than 0.5 units away.
						if(Vector3.Distance(transform.position,s1Pos)>0.5f){
							transform.position = s1Pos;
						}
						if(skillController.Controller.view.isMine){
							// Only the caster's client searches; it keeps the result locally at
							// once and shares it as a view ID.
							target = targetSearch();
							if(target!=null){
								if(target.CompareTag("player") && !target.transform.GetComponent<PhotonView>().isMine
									&& GameManager.GetInst().roomState == roomState.Playing){
									if(target.transform.GetComponent<PlayerController>().team==0 || GameManager.GetInst().LocalPlayerController.team != target.transform.GetComponent<PlayerController>().team){
										// Type 1 marks a PlayerController view ID and type 2 a
										// MobController one, the same codes findTarget reads;
										// sending to All makes the caster reassign target from
										// findTarget too.
										photonView.RPC("SendTarget", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
									}
								}else if(target.CompareTag("Object")){
									photonView.RPC("SendTarget", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
								}
							}
						}
					}
				}
			}
		}else{
			// The zone was detached in Start, so it has to be destroyed on its own or it would
			// remain in the scene.
			Destroy(zoneObj.gameObject);
			Destroy(gameObject);
		}
	}

	[PunRPC]
	void SendEnd(PhotonMessageInfo info){
		s1Time = 0;
		target=null;
	}

	[PunRPC]
	void SendTargetNull(PhotonMessageInfo info){
		target=null;
	}

	[PunRPC]
	void SendAttack(PhotonMessageInfo info){
		anim.Play("attack");
	}

	/// <summary>
	/// Returns the nearest enemy player or Object within 4.3 units of the zone centre whose path
	/// from the summon has no wall first, or null; distances are taken from the summon, not the
	/// zone centre.
	/// </summary>
	public Transform targetSearch(){
		Transform target=null;
		float t_dis = Mathf.Infinity;
		Collider[] hitObj = Physics.OverlapSphere(zoneObj.transform.position, 4.3f);	
		foreach(var col in hitObj){
			// Only colliders nearer than the best so far are looked at, so the loop keeps the
			// closest unblocked candidate.
			if(Vector3.Distance(transform.position, col.transform.position)<t_dis){
				if(col.transform.tag == "player" && !col.transform.GetComponent<PlayerController>().view.isMine
					&& GameManager.GetInst().roomState == roomState.Playing){
					// A team of 0 is always a candidate; otherwise the team must differ from the
					// local player's.
					if(col.transform.GetComponent<PlayerController>().team==0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team){
						//find wall
						RaycastHit hit;
						bool wall = false;
						Vector3 start = transform.position;
						start.y=0f;
						Vector3 dest = col.transform.position;
						dest.y = 0f;

						// The ray runs at y = 0 from the summon toward the candidate and stops at
						// its distance; only a first hit tagged wall blocks it.
						if(Physics.Raycast(start, dest-start, out hit, Vector3.Distance(start, dest))){
							if(hit.transform.CompareTag("wall")){
								wall = true;
							}
						}
						
						if(wall==false){
							t_dis = Vector3.Distance(transform.position, col.transform.position);
							target = col.transform;
						}
					}
				}else if(col.transform.tag == "Object"){
					// An Object never replaces a player already chosen, but a nearer Object chosen
					// first still shuts out a farther player through the distance check: an Object
					// at 2 and a player at 3 give the Object.
					if(target==null || (target!=null && target.tag!="player")){
						//find wall
						RaycastHit hit;
						bool wall = false;
						Vector3 start = transform.position;
						start.y=0f;
						Vector3 dest = col.transform.position;
						dest.y = 0f;

						if(Physics.Raycast(start, dest-start, out hit, Vector3.Distance(start, dest))){
							if(hit.transform.CompareTag("wall")){
								wall = true;
							}
						}
						
						if(wall==false){
							t_dis = Vector3.Distance(transform.position, col.transform.position);
							target = col.transform;
						}
					}
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Maps a type code and view ID back to a Transform by scanning every tagged object; the last
	/// match wins, and an unknown code or ID gives null.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform returnTarget=null;
		if(targetType==1){ //player
			GameObject[] players = GameObject.FindGameObjectsWithTag("player");
			for(int i=0; i<players.GetLength(0); i++){
				PlayerController temp = players[i].GetComponent<PlayerController>();
				// Players whose owner is inactive are skipped.
				if(temp.view.isOwnerActive && temp.view.viewID== target){
					returnTarget = players[i].transform;
				}
			}
		}else if(targetType==2){ //bossObject
			GameObject[] os = GameObject.FindGameObjectsWithTag("Object");
			for(int i=0; i<os.GetLength(0); i++){
				MobController temp = os[i].GetComponent<MobController>();
				if(temp.view.viewID==target){
					returnTarget = os[i].transform;
				}
			}
		}
		return returnTarget;
	}

	/// <summary>
	/// Runs on every client, the caster included, so all of them hold the target chosen by the
	/// caster's targetSearch.
	/// </summary>
	[PunRPC]
	void SendTarget(int targetType, int targetTemp, PhotonMessageInfo info){
		target = findTarget(targetType, targetTemp);
	}
}
