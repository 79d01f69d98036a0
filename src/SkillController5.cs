/*
 * Runs one networked character's basic attack, jump and four skills. Each frame, Update applies
 * the skin once and syncs skill effects and the attack sound from animator state on every client.
 * After that, only the owning client reads KeyInput, checks cooldowns against PhotonNetwork.time
 * and starts an action. Each action plays an animation, sets controller.state to a code and uses
 * Invoke to run a delayed hit that deals damage and heals by drain. Visuals go out as RPCs to all
 * clients, which find the target by view ID through findTarget and spawn pooled projectiles or
 * particles. Skill 0 chains to further targets, and it marks targets in particleList so that later
 * hits on them deal bonus damage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Needs a PlayerController on the same GameObject and a photonView, because every RPC in this
/// class is sent through it.
/// </summary>
public class SkillController5 : Photon.MonoBehaviour {
	/// <summary>
	/// Start fills this from the same GameObject. Animator, state, cooldowns, locks, status values
	/// and the hit and heal calls all go through it.
	/// </summary>
	public PlayerController controller;
	/// <summary>
	/// Effect objects for skills 0 to 3. animFuncManager indexes 0 to 3 directly, so at least four
	/// entries are required.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Start replaces this with a zeroed array the size of sObj. While PhotonNetwork.time is below
	/// an entry, the matching sObj stays active even outside its skill state.
	/// </summary>
	public double[] sTimer;
	private bool[] sObjsw;
	private bool[] btnsw;
	
	/// <summary>
	/// Slot 0 holds skill 0 projectiles and slot 1 holds skill 3 projectiles. A slot whose pool is
	/// null gets a new one when first used.
	/// </summary>
	public Pool[] pool;
	
	/// <summary>
	/// Projectile prefabs, paired by index with pool: bullet[0] with pool[0] and bullet[1] with
	/// pool[1].
	/// </summary>
	public GameObject[] bullet;
	/// <summary>
	/// Only entry 0 is read. It is the spawn point for skill 0's first projectile and gives the
	/// height for skill 3's projectile.
	/// </summary>
	public Transform[] bulletPosition;

	/// <summary>
	/// skinList, anim, rootObj and meshObj are parallel arrays indexed by the skin number, and each
	/// must have an entry for every skin.
	/// </summary>
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// Stays false until setSkin runs. It keeps animFuncManager from running before a skin has been
	/// chosen, and it makes the skin setup happen only once.
	/// </summary>
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;

	public bool coolLock_a = false;
	/// <summary>
	/// Gates the attack sound. Idle or run sets it to 999; entering the attack state changes 999 to
	/// 0; playing the sound sets it to 1000. Because it starts at 1000, no attack sound plays until
	/// the character has been idle or running once.
	/// </summary>
	public int essw = 1000;
	/// <summary>
	/// Shared between the Use methods and the hit methods they schedule. It is read again when the
	/// delayed call runs, so at that point it holds whatever the latest search returned.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Alternates between 0 and 0.1. The first attack sends 0 and stores 0.1; the next sends 0.1,
	/// stores 0.2, which reaches the 0.2 limit and resets to 0.
	/// </summary>
	public float attackCount = 0;
	/// <summary>
	/// UseSkill0 sets this to 1 and each chain step raises it while it is below 4, so a chain
	/// reaches at most three targets after the first.
	/// </summary>
	public int hitCount;
	/// <summary>
	/// Targets already struck in the current skill 0 chain. The chain search skips them so that no
	/// target is hit twice.
	/// </summary>
	public List<Transform> hitList = new List<Transform>();
	/// <summary>
	/// Marker particles placed by SendSkill_0_particle on every client. A hit on a target that
	/// appears here triggers particleExcute.
	/// </summary>
	public List<GameObject> particleList = new List<GameObject>();

	/// <summary>
	/// Allocates the per-skill arrays from the length of sObj, which overwrites any sTimer values
	/// set in the inspector.
	/// </summary>
	void Start() {
		this.controller = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	/// <summary>
	/// Activates only the skin at value and points the controller's animator, mesh and root at that
	/// skin's parts. If value is outside the range, every skin is hidden and the controller is left
	/// unchanged, but skinSW still becomes true.
	/// </summary>
	private void setSkin(int value) {
		for ( int i = 0; i < skinList.GetLength(0); i++) {
			if(i == value) {
				skinList[i].gameObject.SetActive(true);
				this.controller.anim = anim[i];
				transform.GetComponent<p_sync>().anim = this.controller;
				this.controller.skin = meshObj[i];
				this.controller.rootObj = rootObj[i].transform;
			} else {
				skinList[i].gameObject.SetActive(false);
			}
		}
		skinSW = true;
	}
	/// <summary>
	/// Order matters: the skin and the effects update for every copy of the character, then input
	/// and locks are handled for the owner only.
	/// </summary>
	void Update () {
		// Runs for remote copies too, so each client shows the skill objects and attack sound from
		// its own view of the animator.
		if(this.controller.anim != null && skinSW) {
			animFuncManager(System.Convert.ToInt32(this.controller.PlayerInfo[0]));
		}
		// Waits until PlayerInfo[4] is non-empty and then applies the skin once. Convert.ToInt32
		// throws if the text is not a number.
		if(!skinSW && this.controller.PlayerInfo[4].Length > 0) {
			setSkin(System.Convert.ToInt32(this.controller.PlayerInfo[4]));
		}
		// Input, cooldowns and button locks below this line belong only to the owning client.
		if(!this.controller.view.isMine){return;}
		if(this.controller.deadsw){return;}
		// The else-if chain starts at most one action per frame. Each cooldown timer is an
		// absolute PhotonNetwork.time value, so the action is ready once the network clock reaches
		// it.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= this.controller.attack.sTImer) {
			PerformAttack();
		} else if(KeyInput.GetInst().keyValue.Equals("J")) {
			Jump();
		} else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= this.controller.skill[0].sTImer) {
			UseSkill0();
		} else if(KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= this.controller.skill[1].sTImer) {
			UseSkill1();
		} else if(KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= this.controller.skill[2].sTImer) {
			UseSkill2();
		} else if(KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= this.controller.skill[3].sTImer) {
			UseSkill3();
		}
		// The key is cleared every frame even if a cooldown rejected it, so a press made during a
		// cooldown is dropped rather than queued.
		KeyInput.GetInst().keyValue = string.Empty;
		// Locks are rebuilt from animator state every frame. bLock[0] is true during attack,
		// skill_0, skill_2 and skill_3 unless a switch is pending, and no branch ever sets
		// bLock[1] to true. This requires controller.anim to be set.
		bool buttonLock_0 = false;
		bool buttonLock_1 = false;
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if(!this.controller.PendingSwitch) {
				buttonLock_0 = true;
			}
			if(target != null) {
				// Turns toward the target on the ground plane only. Keeping its own y stops the
				// character from tilting toward targets that are higher or lower.
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			buttonLock_1 = false;
		} else if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
			if(!this.controller.PendingSwitch) {
				buttonLock_0 = true;
			}
			if(target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			buttonLock_1 = false;
		} else if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")) {

		} else if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) {
			// skill_1 has an empty branch just above, so both locks stay false while that
			// animation plays.
			if(!this.controller.PendingSwitch) {
				buttonLock_0 = true;
			}
			buttonLock_1 = false;
			if(target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")) {
			if(!this.controller.PendingSwitch) {
				buttonLock_0 = true;
			}
			buttonLock_1 = false;
		}
		this.controller.bLock[0] = buttonLock_0;
		this.controller.bLock[1] = buttonLock_1;
	}
	/// <summary>
	/// index is the character id from PlayerInfo[0], and it picks the attack clip. Each sObj entry
	/// is shown while its skill state plays or its sTimer is still ahead. SetActive is called only
	/// when the state actually changes.
	/// </summary>
	private void animFuncManager(int index) {
		AudioClip clip = null;
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			// Arms the sound only when the gate is at 999, that is, after idle or run. Repeated
			// attacks that never pass through idle or run leave the gate at 1000 and play no
			// sound.
			if(essw == 999) {
				essw = 0;
			}
			clip = GameManager.GetInst().effectChar[index].a[0];
		}
		bool temp5 = false;
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")
		   || PhotonNetwork.time < this.sTimer[0]) {
			temp5 = true;
		}
		if(sObj[0].activeSelf != temp5) {
			sObj[0].SetActive(temp5);
		}
		bool temp6 = false;
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")
		   || PhotonNetwork.time < this.sTimer[1]) {
			temp6 = true;
		}
		if(sObj[1].activeSelf != temp6) {
			sObj[1].SetActive(temp6);
		}
		bool temp7 = false;
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")
		   || PhotonNetwork.time < this.sTimer[2]) {
			temp7 = true;
		}
		if(sObj[2].activeSelf != temp7) {
			sObj[2].SetActive(temp7);
		}
		bool temp8 = false;
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")
		   || PhotonNetwork.time < this.sTimer[3]) {
			temp8 = true;
		}
		if(sObj[3].activeSelf != temp8) {
			sObj[3].SetActive(temp8);
		}
		// Idle or run re-arms the sound gate, clears the clip and releases coolLock_a.
		if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
			this.essw = 999;
			this.controller.effectSound.clip = null;
			coolLock_a = false;
		}
		// Trace: idle sets 999; the first attack frame sets 0, assigns the clip and plays it; essw
		// then becomes 1000. Later attack frames fail both checks, so the sound plays only once
		// per attack.
		if(clip != null && this.essw < 999) {
			this.essw = 1000;
			this.controller.effectSound.clip = clip;
			this.controller.effectSound.time = 0;
			this.controller.effectSound.Play();
		}
	}
	/// <summary>
	/// Looks for a target with radius 1.4, plays the attack animation, sets state 2, schedules the
	/// hit 0.25 s later and starts the cooldown. The animation still plays when no target is found.
	/// </summary>
	public void PerformAttack() {
		target = this.controller.targetSearch(1.4f);
		if(target != null) {
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
		}
		this.controller.anim.SetFloat("skill_0_count", attackCount);
		attackCount += 0.1f;
		if(attackCount >= 0.2f) {
			attackCount = 0;
		}
		this.controller.anim.Play("attack");
		this.controller.state = 2;
		Invoke ("s_A_excute", 0.25f);
		// With an attack speed buff, the cooldown is 1 / (base attack speed + buff). For example,
		// 1.0 + 0.25 gives 0.8 s. Without the buff, the stored attack time is used as is. The sum
		// must be positive for the cooldown to be finite.
		string temp = this.controller.bfCheck(bf_type.AttackSpeedBuff);
		double attackTime = DataConverter.GetInst().d_double(this.controller.attack.sTime);
		if(temp.Length > 0) {
			attackTime = 1 / (DataConverter.GetInst().d_float(this.controller.status[4].value[0]) + DataConverter.GetInst().d_float(temp));
		}
		this.controller.attack.sTImer = PhotonNetwork.time + attackTime;
	}
	/// <summary>
	/// Hits only a player owned by someone else or an object tagged "Object". Damage comes from
	/// cur_d2, and a non-empty result from the hit heals the caster by drain. After the hit it also
	/// fires any marker bonus through particleCheck.
	/// </summary>
	private void s_A_excute() {
		if(target != null) {
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string damage = this.controller.cur_d2();
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.controller.PlayerInfo[0]), "A", string.Empty, 1);
				// The player overload of SendHitFunc takes an extra argument, 1, that the mob
				// overload does not.
				string tw = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, damage, 1, this.controller.apply3());
				if(tw.Length > 0) {
					// Drain heal is the dealt amount times status[6] divided by 100. For example,
					// 200 dealt at 15 heals 30. An empty result or a non-positive value heals
					// nothing.
					float drainHealth_temp = DataConverter.GetInst().d_float(tw) * DataConverter.GetInst().d_float(this.controller.status[6].value[0]) / 100;
					if(drainHealth_temp > 0) {
						this.controller.SendHealFunc(this.controller.view.viewID, DataConverter.GetInst().e(drainHealth_temp));
					}
				}
				particleCheck(target.transform);
			} else if(target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string damage = this.controller.cur_d2();
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.controller.PlayerInfo[0]), "A", string.Empty, 1);
				string tw = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, damage, this.controller.apply3());
				if(tw.Length > 0) {
					float drainHealth_temp = DataConverter.GetInst().d_float(tw) * DataConverter.GetInst().d_float(this.controller.status[6].value[0]) / 100;
					if(drainHealth_temp > 0) {
						this.controller.SendHealFunc(this.controller.view.viewID, DataConverter.GetInst().e(drainHealth_temp));
					}
				}
				particleCheck(target.transform);
			}
		}
		// Resets state only if it is still 2, so an action started after the attack keeps its own
		// state code.
		if(this.controller.state == 2) {
			this.controller.state = 0;
		}
		if(!this.controller.PendingSwitch) {
			this.controller.bLock[2] = false;
		}
	}
	/// <summary>
	/// Only works from idle or run with no pending switch. It sets the vertical speed to 7 and
	/// keeps the horizontal speed, and it has no cooldown.
	/// </summary>
	public void Jump() {
		if(!this.controller.PendingSwitch) {
			if(this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || this.controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
				this.controller.rigid.velocity = new Vector3(this.controller.rigid.velocity.x, 7f, this.controller.rigid.velocity.z);
			}
		}
	}
	/// <summary>
	/// Uses search radius 3. With no target, nothing happens: no animation and no cooldown. With a
	/// target, the chain count and hit list are reset.
	/// </summary>
	public void UseSkill0() {
		target = this.controller.targetSearch(3);
		if(target != null) {
			hitCount = 1;
			hitList.Clear();
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			this.controller.anim.Play("skill_0");
			this.controller.state = 10;
			Invoke("s_0_excute", 0.2f);
			this.controller.skillCool(0);
		}
	}
	/// <summary>
	/// Sends the target as a type code (1 for player, 2 for mob) plus its view ID, so every client
	/// can spawn the projectile. The first target then goes into hitList so the chain skips it.
	/// </summary>
	private void s_0_excute() {
		if(this.controller.state == 10) {
			this.controller.state = 0;
		}
		if(target != null) {
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				photonView.RPC("SendSkill_0", PhotonTargets.All, new object[] { 1, target.GetComponent<PlayerController>().view.viewID});
			} else if(target.transform.tag == "Object") {
				photonView.RPC("SendSkill_0", PhotonTargets.All, new object[] { 2, target.GetComponent<MobController>().view.viewID});
			}
			hitList.Add(target);
		}
	}
	/// <summary>
	/// Runs on every client, including the sender. The projectile starts at bulletPosition[0],
	/// faces the caster's yaw, homes on the target and aims at its root transform.
	/// </summary>
	[PunRPC]
	private void SendSkill_0(int targetType, int target, PhotonMessageInfo info) {
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null) {
			if(pool[0].bulletPool == null) {
				pool[0].bulletPool = new MemoryPool();
			}
			GameObject bulletClone =  pool[0].bulletPool.NewItem(bullet[0]);
			bulletClone.transform.position = this.bulletPosition[0].position;
			bulletClone.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
			bulletClone.GetComponent<HomingProjectileA>().target = targetTemp;
			if(targetTemp.CompareTag("player")) {
				bulletClone.GetComponent<HomingProjectileA>().hitPosition = targetTemp.GetComponent<PlayerController>().rootObj;
			} else if(targetTemp.CompareTag("Object")) {
				bulletClone.GetComponent<HomingProjectileA>().hitPosition = targetTemp.GetComponent<MobController>().rootObj.transform;
			}
			bulletClone.GetComponent<HomingProjectileA>().Skill = this;
		}
	}
	/// <summary>
	/// Public overload taking a position. It delays the chain search by running s_0_add as a
	/// coroutine.
	/// </summary>
	public void s_0_excute(Transform initpos) {
		StartCoroutine(s_0_add(initpos));
	}
	/// <summary>
	/// After 0.05 s, if hitCount is below 4, looks for the next chain target among colliders within
	/// 3 units of initpos. It chooses the closest one to the caster that is not yet in hitList.
	/// </summary>
	public IEnumerator s_0_add(Transform initpos) {
		yield return new WaitForSeconds (0.05f);
		if(hitCount < 4) {
			hitCount++;
			Transform targetTemp = null;
			float min = Mathf.Infinity;
			Collider[] colliders = Physics.OverlapSphere (initpos.transform.position, 3);
			foreach (Collider col in colliders) {
				bool swTemp = false;
				for(int i = 0; i < hitList.Count; i++) {
					if(hitList[i] == col.transform) {
						swTemp = true;
					}
				}
				// Distance is measured from the caster, not from initpos, so a farther collider
				// inside the sphere can win if it is nearer the caster.
				if(!swTemp && Vector3.Distance(transform.position, col.transform.position) < min) {
					// Players count only while the room is Playing, when they are not owned
					// locally, and when they have no team or a team other than the local player's.
					if(col.transform.tag == "player" && !col.transform.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
						if(col.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team) {
							bool wObject = false;
							Vector3 pos0 = transform.position;
							pos0.y = 0;
							Vector3 pos1 = col.transform.position;
							pos1.y = 0;
							RaycastHit hitObj;
							// The wall test casts at height 0 and checks only the first thing hit,
							// so a wall behind another collider does not block the target.
							if(Physics.Raycast(pos0, pos1-pos0, out hitObj, Vector3.Distance(pos0, pos1))) {
								if(hitObj.transform.CompareTag("wall")) {
									wObject = true;
								}
							}
							if(!wObject) {
								min = Vector3.Distance(transform.position, col.transform.position);
								targetTemp = col.transform;
							}
						}
					} else if(col.transform.tag == "Object") {
						// An object is considered only while no player has been chosen. A player
						// chosen earlier can never be replaced by a mob, but a mob chosen earlier
						// is replaced by any closer player.
						if(targetTemp == null || (targetTemp != null && targetTemp.tag != "player")) {
							bool wObject = false;
							Vector3 pos0 = transform.position;
							pos0.y = 0;
							Vector3 pos1 = col.transform.position;
							pos1.y = 0;
							RaycastHit hitObj;
							if(Physics.Raycast(pos0, pos1-pos0, out hitObj, Vector3.Distance(pos0, pos1))) {
								if(hitObj.transform.CompareTag("wall")) {
									wObject = true;
								}
							}
							if(!wObject) {
								min = Vector3.Distance(transform.position, col.transform.position);
								targetTemp = col.transform;
							}
						}
					}
				}
			}
			if(targetTemp != null) {
				if(targetTemp.transform.tag == "player" && !targetTemp.transform.GetComponent<PlayerController>().view.isMine) {
					// Sends initpos's coordinates so that every client starts the next projectile
					// where the previous link hit.
					photonView.RPC("SendSkill_0_add", PhotonTargets.All, new object[] { initpos.transform.position.x, initpos.transform.position.y, initpos.transform.position.z, 1, targetTemp.GetComponent<PlayerController>().view.viewID});
				} else if(targetTemp.transform.tag == "Object") {
					photonView.RPC("SendSkill_0_add", PhotonTargets.All, new object[] { initpos.transform.position.x, initpos.transform.position.y, initpos.transform.position.z, 2, targetTemp.GetComponent<MobController>().view.viewID});
				}
				hitList.Add(targetTemp);
			}
		}
	}
	/// <summary>
	/// Same as SendSkill_0, except the projectile starts at the given point and its rotation is not
	/// set here.
	/// </summary>
	[PunRPC]
	private void SendSkill_0_add(float x, float y, float z, int targetType, int target, PhotonMessageInfo info) {
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null) {
			if(pool[0].bulletPool == null) {
				pool[0].bulletPool = new MemoryPool();
			}
			GameObject bulletClone =  pool[0].bulletPool.NewItem(bullet[0]);
			bulletClone.transform.position = new Vector3(x, y, z);
			bulletClone.GetComponent<HomingProjectileA>().target = targetTemp;
			if(targetTemp.CompareTag("player")) {
				bulletClone.GetComponent<HomingProjectileA>().hitPosition = targetTemp.GetComponent<PlayerController>().rootObj;
			} else if(targetTemp.CompareTag("Object")) {
				bulletClone.GetComponent<HomingProjectileA>().hitPosition = targetTemp.GetComponent<MobController>().rootObj.transform;
			}
			bulletClone.GetComponent<HomingProjectileA>().Skill = this;
		}
	}
	/// <summary>
	/// Asks every client to attach a marker to the target. It applies only to a player owned by
	/// someone else or an object tagged "Object".
	/// </summary>
	public void s_0_particle(Transform targetTemp) {
		if(targetTemp != null) {
			if(targetTemp.transform.tag == "player" && !targetTemp.transform.GetComponent<PlayerController>().view.isMine) {
				photonView.RPC("SendSkill_0_particle", PhotonTargets.All, new object[] { 1, targetTemp.GetComponent<PlayerController>().view.viewID});
			} else if(targetTemp.transform.tag == "Object") {
				photonView.RPC("SendSkill_0_particle", PhotonTargets.All, new object[] { 2, targetTemp.GetComponent<MobController>().view.viewID});
			}
		}
	}
	/// <summary>
	/// Parents a pooled particle to the target at a fixed local offset and records it in
	/// particleList on every client. Its ParticleRemover gets the target and this component, and
	/// its mpFalse2 coroutine runs on this component.
	/// </summary>
	[PunRPC]
	private void SendSkill_0_particle(int targetType, int target, PhotonMessageInfo info) {
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null) {
			GameObject obj =  GameManager.GetInst().addPool[29].particleObj.NewItem(GameManager.GetInst().addParticle[29]);
			obj.transform.parent = targetTemp;
			obj.transform.localPosition = new Vector3(0, 380, 0);
			obj.GetComponent<ParticleRemover>().target = targetTemp.gameObject;
			obj.GetComponent<ParticleRemover>().particleSkill = this;
			particleList.Add(obj);
			StartCoroutine(obj.GetComponent<ParticleRemover>().mpFalse2(obj, 4, 29));
		}
	}
	/// <summary>
	/// Removes each entry equal to objTemp.
	/// </summary>
	public void particleRemove(GameObject objTemp) {
		for(int i = 0; i < particleList.Count; i++) {
			if(particleList[i] == objTemp) {
				particleList.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// Calls particleExcute once for each marker attached to the target, so a target carrying two
	/// markers takes the bonus twice.
	/// </summary>
	public void particleCheck(Transform targetTemp) {
		for(int i = 0; i < particleList.Count; i++) {
			if(particleList[i].GetComponent<ParticleRemover>().target == targetTemp.gameObject) {
				particleExcute(targetTemp);
			}
		}
	}
	/// <summary>
	/// Reads the skill 0 row for the local player's character. The calls shown come from owner-only
	/// hit methods, so that player is the caster. Damage is the sv2 value plus status[1] times the
	/// sv3 value times 0.01.
	/// </summary>
	public void particleExcute(Transform targetTemp) {
		if(targetTemp != null) {
			if(targetTemp.transform.tag == "player" && !targetTemp.transform.GetComponent<PlayerController>().view.isMine) {
				int a = 0;
				string[] selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",");		
				float valueDamage_0 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					// Comma-separated values are chosen by skill level, sManager[0], counting from
					// 1. For example, "10,20,30" at level 2 gives 20. The level must be between 1
					// and the number of entries, and a single entry is used at any level.
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",")[0]);	
				}
				selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",");		
				float valueDamage_1 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",")[0]);	
				}
				// Example: sv2 gives 20, sv3 gives 60 and status[1] is 100, so damage is 20 + 100
				// × 60 × 0.01 = 80.
				string damageStr = DataConverter.GetInst().e(valueDamage_0 + (DataConverter.GetInst().d_float(this.controller.status[1].value[0]) * valueDamage_1 * 0.01f));
				targetTemp.GetComponent<PlayerController>().SendHitSoundFunc(targetTemp.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.controller.PlayerInfo[0]), "A", string.Empty, 1);
				string tw = targetTemp.GetComponent<PlayerController>().SendHitFunc(targetTemp.GetComponent<PlayerController>().view.viewID, damageStr, 1, this.controller.apply3());
				if(tw.Length > 0) {
					float drainHealth_temp = DataConverter.GetInst().d_float(tw) * DataConverter.GetInst().d_float(this.controller.status[6].value[0]) / 100;
					if(drainHealth_temp > 0) {
						this.controller.SendHealFunc(this.controller.view.viewID, DataConverter.GetInst().e(drainHealth_temp));
					}
				}
				// Tells every client to play the burst and end the markers on this target.
				photonView.RPC("SendParticleExcute", PhotonTargets.All, new object[] { 1, targetTemp.GetComponent<PlayerController>().view.viewID});
			} else if(targetTemp.transform.tag == "Object") {
				int a = 0;
				string[] selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",");		
				float valueDamage_0 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",")[0]);	
				}
				selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",");		
				float valueDamage_1 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",")[0]);	
				}
				string damageStr = DataConverter.GetInst().e(valueDamage_0 + (DataConverter.GetInst().d_float(this.controller.status[1].value[0]) * valueDamage_1 * 0.01f));
				targetTemp.GetComponent<MobController>().SendHitSoundFunc(targetTemp.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.controller.PlayerInfo[0]), "A", string.Empty, 1);
				string tw = targetTemp.GetComponent<MobController>().SendHitFunc(targetTemp.GetComponent<MobController>().view.viewID, damageStr, this.controller.apply3());
				if(tw.Length > 0) {
					float drainHealth_temp = DataConverter.GetInst().d_float(tw) * DataConverter.GetInst().d_float(this.controller.status[6].value[0]) / 100;
					if(drainHealth_temp > 0) {
						this.controller.SendHealFunc(this.controller.view.viewID, DataConverter.GetInst().e(drainHealth_temp));
					}
				}
				photonView.RPC("SendParticleExcute", PhotonTargets.All, new object[] { 2, targetTemp.GetComponent<MobController>().view.viewID});
			}
		}
	}
	[PunRPC]
	private void SendParticleExcute(int targetType, int target, PhotonMessageInfo info) {
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null) {
			GameObject obj =  GameManager.GetInst().addPool[30].particleObj.NewItem(GameManager.GetInst().addParticle[30]);
			obj.transform.position = new Vector3(targetTemp.position.x, 0.65f, targetTemp.position.z);
			StartCoroutine(mpFalse2(obj, 1.5f, 30));
			for(int i = 0; i < particleList.Count; i++) {
				if(particleList[i].GetComponent<ParticleRemover>().target == targetTemp.gameObject) {
					particleList[i].GetComponent<ParticleRemover>().mpFalse3(particleList[i], 0, 29);
				}
			}
		}
	}
	/// <summary>
	/// Needs no target. It plays the animation, sets state 11 and schedules both the state reset
	/// and the buff 0.2 s later.
	/// </summary>
	public void UseSkill1() {
		this.controller.anim.Play("skill_1");
		this.controller.state = 11;
		Invoke ("s_1_excute", 0.2f);
		Invoke ("s_1_speed", 0.2f);
		this.controller.skillCool(1);
	}
	private void s_1_excute() {
		if(this.controller.state == 11) {
			this.controller.state = 0;
		}
	}
	/// <summary>
	/// Duration comes from the sv2 row and value from the sv3 row of skill 1, both chosen by level
	/// as in particleExcute. For example, "3,4,5" at level 3 gives a buff ending 5 units after the
	/// current network time.
	/// </summary>
	public void s_1_speed() {
		int a = 1;
		string[] valueTime = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",");		
		double value_temp_0 = 0;
		if(valueTime.GetLength(0) > 1) {
			value_temp_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
		} else {
			value_temp_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[a]), ",")[0]);	
		}
		valueTime = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",");		
		double value_temp_1 = 0;
		if(valueTime.GetLength(0) > 1) {
			value_temp_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
		} else {
			value_temp_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[a]), ",")[0]);	
		}
		// Sends an absolute end time and the encoded value, so every client receives the same
		// expiry moment.
		photonView.RPC("SendSkill_1", PhotonTargets.All, new object[] { PhotonNetwork.time+value_temp_0, DataConverter.GetInst().e(value_temp_1) });
	}
	[PunRPC]
	private void SendSkill_1(double value, string value2, PhotonMessageInfo info) {
		if(this.controller.view.isMine) {
			this.controller.bfList.Add(bf_type.TimedBuff);
			this.controller.bfTimeList.Add(value);
			this.controller.bfValueList.Add(value2);
		}
	}

	/// <summary>
	/// Uses search radius 3 and does nothing without a target. It sends a point one unit behind the
	/// target, because forward has unit length, plus the caster's current x and z. For example, a
	/// target at (5,0,5) facing +z gives (5,0,4).
	/// </summary>
	public void UseSkill2() {
		target = this.controller.targetSearch(3);
		if(target != null) {
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			photonView.RPC("SendSkill_2", PhotonTargets.All, new object[] { target.transform.position.x+-target.transform.forward.x, target.transform.position.z+-target.transform.forward.z, transform.position.x, transform.position.z });
			this.controller.anim.Play("skill_2");
			this.controller.state = 12;
			Invoke ("s_2_hit_excute", 0.2f);
			this.controller.skillCool(2);
		}
	}
	[PunRPC]
	private void SendSkill_2(float x, float z, float x2, float z2, PhotonMessageInfo info) {
		// Every client teleports the caster to the point behind the target at y 0. It then plays
		// one pooled particle there and one at the old position, each removed after 1.5 s.
		transform.position = new Vector3(x, 0, z);
		int particle = 28;
		GameObject obj =  GameManager.GetInst().addPool[particle].particleObj.NewItem(GameManager.GetInst().addParticle[particle]);
		obj.transform.position = new Vector3(x, 0, z);
		StartCoroutine(mpFalse2(obj, 1.5f, particle));

		obj =  GameManager.GetInst().addPool[particle].particleObj.NewItem(GameManager.GetInst().addParticle[particle]);
		obj.transform.position = new Vector3(x2, 0, z2);
		StartCoroutine(mpFalse2(obj, 1.5f, particle));
	}
	/// <summary>
	/// Waits, then returns obj to the addPool entry at index.
	/// </summary>
	private IEnumerator mpFalse2(GameObject obj, float time, int index){ 
		yield return new WaitForSeconds(time); 
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
	/// <summary>
	/// Damage is the sv0 value plus cur_d2 times the sv1 value times 0.01, from skill 2's row and
	/// level. For example, 40 + 150 × 120 × 0.01 = 220. Drain heal and the marker check follow.
	/// </summary>
	private void s_2_hit_excute() {
		if(target != null) {
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int a = 2;
				string[] selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a]), ",");		
				float valueDamage_0 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a]), ",")[0]);	
				}
				selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a]), ",");		
				float valueDamage_1 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a]), ",")[0]);	
				}
				string damageStr = DataConverter.GetInst().e(valueDamage_0 + (DataConverter.GetInst().d_float(this.controller.cur_d2()) * valueDamage_1 * 0.01f));

				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.controller.PlayerInfo[0]), "A", string.Empty, 1);
				string tw = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, damageStr, 1, this.controller.apply3());
				if(tw.Length > 0) {
					float drainHealth_temp = DataConverter.GetInst().d_float(tw) * DataConverter.GetInst().d_float(this.controller.status[6].value[0]) / 100;
					if(drainHealth_temp > 0) {
						this.controller.SendHealFunc(this.controller.view.viewID, DataConverter.GetInst().e(drainHealth_temp));
					}
				}
				particleCheck(target.transform);
			} else if(target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int a = 2;
				string[] selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a]), ",");		
				float valueDamage_0 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[a]), ",")[0]);	
				}
				selectArr_damageType0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a]), ",");		
				float valueDamage_1 = 0;
				if(selectArr_damageType0.GetLength(0) > 1) {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[a])-1]);
				} else {
					valueDamage_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[a]), ",")[0]);	
				}
				string damageStr = DataConverter.GetInst().e(valueDamage_0 + (DataConverter.GetInst().d_float(this.controller.cur_d2()) * valueDamage_1 * 0.01f));

				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.controller.PlayerInfo[0]), "A", string.Empty, 1);
				string tw = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, damageStr, this.controller.apply3());
				if(tw.Length > 0) {
					float drainHealth_temp = DataConverter.GetInst().d_float(tw) * DataConverter.GetInst().d_float(this.controller.status[6].value[0]) / 100;
					if(drainHealth_temp > 0) {
						this.controller.SendHealFunc(this.controller.view.viewID, DataConverter.GetInst().e(drainHealth_temp));
					}
				}
				particleCheck(target.transform);
			}
		}
		// Resets state only if it is still 12.
		if(this.controller.state == 12) {
			this.controller.state = 0;
		}
	}
	/// <summary>
	/// Plays the animation, sets state 13 and starts the cooldown. Nothing here schedules a hit;
	/// the projectile is launched only through s_3_hit.
	/// </summary>
	public void UseSkill3() {
		this.controller.anim.Play("skill_3");
		this.controller.state = 13;
		this.controller.skillCool(3);
	}
	/// <summary>
	/// Unlike the other skills, the player branch does not skip players owned by the local client.
	/// </summary>
	public void s_3_hit(Transform targetTemp) {
		if(targetTemp != null) {
			if(targetTemp.transform.tag == "player") {
				photonView.RPC("SendSkill_3", PhotonTargets.All, new object[] { 1, targetTemp.GetComponent<PlayerController>().view.viewID });
			} else if(targetTemp.transform.tag == "Object") {
				photonView.RPC("SendSkill_3", PhotonTargets.All, new object[] { 2, targetTemp.GetComponent<MobController>().view.viewID });
			}
		}
	}
	[PunRPC]
	private void SendSkill_3(int targetType, int target, PhotonMessageInfo info) {
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null) {
			if(pool[1].bulletPool == null) {
				pool[1].bulletPool = new MemoryPool();
			}
			GameObject bulletClone =  pool[1].bulletPool.NewItem(bullet[1]);
			bulletClone.transform.position = new Vector3(transform.position.x, this.bulletPosition[0].position.y, transform.position.z);
			bulletClone.GetComponent<HomingProjectileB>().target = targetTemp;
			if(targetTemp.CompareTag("player")) {
				bulletClone.GetComponent<HomingProjectileB>().hitPosition = targetTemp.GetComponent<PlayerController>().rootObj;
			} else if(targetTemp.CompareTag("Object")) {
				bulletClone.GetComponent<HomingProjectileB>().hitPosition = targetTemp.GetComponent<MobController>().rootObj.transform;
			}
			bulletClone.GetComponent<HomingProjectileB>().Skill = this;
		}
	}
	/// <summary>
	/// Scans every object with the tag for the type: 1 for players whose owner is active, 2 for
	/// objects. The last view ID match wins. Returns null for no match or an unknown type. Each
	/// tagged object must carry the matching controller.
	/// </summary>
	private Transform findTarget(int targetType, int target) {
		Transform objTemp = null;
		if(targetType == 1){
			GameObject[] objArr = GameObject.FindGameObjectsWithTag("player");	
			for(int i = 0; i < objArr.GetLength(0); i++) {
				PlayerController objTemp2 = objArr[i].GetComponent<PlayerController>();
				if(objTemp2.view.isOwnerActive) {
					if(objTemp2.view.viewID == target) {
						objTemp = objArr[i].transform;
					}
				}
			}
		} else if(targetType == 2) {
			GameObject[] objArr = GameObject.FindGameObjectsWithTag("Object");		
			for(int i = 0; i < objArr.GetLength(0); i++) {
				MobController objTemp2 = objArr[i].GetComponent<MobController>();
				if(objTemp2.view.viewID == target) {
					objTemp = objArr[i].transform;
				}
			}
		}
		return objTemp;
	}

	/// <summary>
	/// Serializable so the pool array can appear and be set up in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class Pool {
		public MemoryPool bulletPool = new MemoryPool();
	}
}
