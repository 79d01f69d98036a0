/*
 * Drives one character's attack, jump and four skills over Photon, and picks its skin and animator
 * once the player info names one. Every instance updates skin and effect objects each frame, but
 * only the owning view reads keys, checks network-time cooldowns and sends RPCs, so that all
 * clients spawn the same pooled projectiles and effects. Using a skill sets `passive`, which makes
 * the next Attack hit twice. Skill 3 toggles the animator float "skill_3" between 0.0 and 0.1;
 * while it is 0.1 the owner fires a timed volley, and Attack, Skill0 and Skill1 cancel it first.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PlayerSkills4 : Photon.MonoBehaviour {
	
	public PlayerController controller;
	
	public GameObject[] sObj;
	public double[] sTimer;
	private bool[] sObjsw;
	private bool[] btnsw;
	/// <summary>
	/// One MemoryPool per projectile type, in the same order as `bullet`: 0 basic attack, 1 skill
	/// 0, 2 skill 1, 3 both skill 3 shots. The RPC handlers create a pool if its entry is null.
	/// </summary>
	public Pool[] pool;
	[System.Serializable]
	public class Pool {
		public MemoryPool bulletPool = new MemoryPool();
	}
	
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	[System.Serializable]
	public class skillPosition {
		public GameObject[] position = new GameObject[4];
	}
	public skillPosition[] positionList;
	
	public GameObject[] swordList;
	
	public GameObject[] skinList;
	public Animator[] anim;
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	//----------------------------------------------
	public bool coolLock_a;
	/// <summary>
	/// Set to 999 in idle or run and back to 0 when the attack state starts, so an effect sound can
	/// be gated on values below 999.
	/// </summary>
	public int essw;
	/// <summary>
	/// Result of the last target search. Update keeps facing it while the attack state plays.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Alternates between 0 and 0.1 and feeds "skill_0_count", so plain attacks switch between two
	/// animations.
	/// </summary>
	public float attackCount;
	/// <summary>
	/// Set by every skill and cleared by the next Attack, which then becomes a double hit.
	/// </summary>
	public bool passive;
	
	/// <summary>
	/// Only `sTimer` is used later; animFuncManager reads indices 0 to 3, so `sObj` needs at least
	/// four entries.
	/// </summary>
	void Start () {
		controller = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	
	/// <summary>
	/// Shows only the skin at `value` and points the controller, its p_sync and its mesh and root
	/// at that skin's objects. All of `anim`, `meshObj` and `rootObj` must be parallel to
	/// `skinList`.
	/// </summary>
	void setSkin(int value) {
		for(int i=0; i<skinList.GetLength(0); i++) {
			if(i == value) {
				skinList[i].gameObject.active = true;
				controller.anim = anim[i];
				transform.GetComponent<p_sync>().anim = controller;
				controller.skin = meshObj[i];
				controller.rootObj = rootObj[i].transform;
			} else {
				skinList[i].gameObject.active = false;
			}
		}
		skinSW = true;
	}
	
	void Update () {
		// animFuncManager waits until a skin has given the controller an animator.
		if(controller.anim != null && skinSW) {
			animFuncManager(System.Convert.ToInt32(controller.PlayerInfo[0]));
		}
		// Applies the skin once, on the first frame when PlayerInfo[4] is not empty; `skinSW`
		// stops it from running again.
		if(!skinSW && controller.PlayerInfo[4].Length>0) {
			setSkin(System.Convert.ToInt32(controller.PlayerInfo[4]));
		}
		
		// Remote copies stop here. Their actions arrive only through the RPCs below.
		if (!controller.view.isMine) { return; }
		
		if(controller.deadsw) {
			return;
		}
		// One action per frame, and only when PhotonNetwork.time has reached that action's
		// cooldown time.
		if(KeyInput.GetInst().keyValue.Equals("A")) {
			if(PhotonNetwork.time >= controller.attack.sTImer) {
				Attack();
			}
		} else if(KeyInput.GetInst().keyValue.Equals("J")) {
			Jump();
		} else if(KeyInput.GetInst().keyValue.Equals("0")) {
			if(PhotonNetwork.time >= controller.skill[0].sTImer) {
				Skill0();
			}
		} else if(KeyInput.GetInst().keyValue.Equals("1")) {
			if(PhotonNetwork.time >= controller.skill[1].sTImer) {
				Skill1();
			}
		} else if(KeyInput.GetInst().keyValue.Equals("2")) {
			if(PhotonNetwork.time >= controller.skill[2].sTImer) {
				Skill2();
			}
		} else if(KeyInput.GetInst().keyValue.Equals("3")) {
			if(PhotonNetwork.time >= controller.skill[3].sTImer) {
				Skill3();
			}
		}
		// Clears the key so that one press fires once, even if it was blocked by a cooldown.
		KeyInput.GetInst().keyValue = string.Empty;
		
		// `bl_a` is true only in the attack or skill 0 to 2 states when no PendingSwitch is set.
		// `bl_s` is true in those states whether or not a switch is pending.
		bool bl_a = false;
		bool bl_s = false;
		
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if(controller.PendingSwitch == false) {
				bl_a = true;
			}
			bl_s = true;
			if(target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
			if(controller.PendingSwitch == false) {
				bl_a = true;
			}
			bl_s = true;
		} else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")) {
			if(controller.PendingSwitch == false) {
				bl_a = true;
			}
			bl_s = true;
		} else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) {
			if(controller.PendingSwitch == false) {
				bl_a = true;
			}
			bl_s = true;
		}
		
		// While skill 3 is active the body stays turned to the angle saved in Skill3, even when
		// the volley fires during idle or run.
		if(controller.anim.GetFloat("skill_3") == 0.1f) {
			bl_s = true;
			transform.rotation = Quaternion.Euler(0, s3rotTemp, 0);
		}
		
		controller.bLock[0] = bl_a;
		controller.bLock[1] = bl_s;
	}
	
	void animFuncManager(int index) {
		AudioClip sound = null;
		
		// The attack state starting releases the 999 gate set during idle or run.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if(essw == 999) {
				essw = 0;
			}
		}
		
		bool bl_0 = false;
		// Each skill object is shown while its animator state plays or while network time is
		// before its `sTimer` entry.
		if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) || (PhotonNetwork.time < sTimer[0])) {
			bl_0 = true;
		}
		// Writes `active` only when the value changes.
		if(sObj[0].active != bl_0) {
			sObj[0].active = bl_0;
		}
		
		bool bl_1 = false;
		if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")) || (PhotonNetwork.time < sTimer[1])) {
			bl_1 = true;
		}
		if(sObj[1].active != bl_1) {
			sObj[1].active = bl_1;
		}
		
		bool bl_2 = false;
		if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) || (PhotonNetwork.time < sTimer[2])) {
			bl_2 = true;
		}
		if(sObj[2].active != bl_2) {
			sObj[2].active = bl_2;
		}
		
		bool bl_3 = false;
		if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")) || (PhotonNetwork.time < sTimer[3])) {
			bl_3 = true;
		}
		if(sObj[3].active != bl_3) {
			sObj[3].active = bl_3;
		}
		
		// Idle or run clears the effect clip and `coolLock_a` and sets `essw` to 999.
		if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")) ||
		  (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))) {
			essw = 999;
			controller.effectSound.clip = null;
			coolLock_a = false;
		}
		if(sound != null && essw < 999) {
			essw = 1000;
			controller.effectSound.clip = sound;
			controller.effectSound.time = 0;
			controller.effectSound.Play();
		}
	}
	
	//공격
	public void Attack() {
		// Any attack ends a running skill 3 volley on every client.
		if(controller.anim.GetFloat("skill_3") == 0.1f) {
			photonView.RPC("SendSkill_3_end", PhotonTargets.All);
		}
		
		// Searches with range 3.0. With no target the attack still plays and sends its particle
		// RPC, but it sends no hit.
		target = controller.targetSearch((float)(3.0));
		// Normal hit: if attackCount is 0 it sends 0 and steps to 0.1; next time it sends 0.1 and
		// steps to 0.2, which resets to 0.
		if(!passive) {
			controller.anim.SetFloat("skill_0_count", attackCount);
			attackCount += 0.1f;
			
			if(attackCount >= 0.2f) {
				attackCount = 0;
			}
				
			if(target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				// Type 1 is a player that this client does not own, and type 2 is a mob tagged
				// "Object". Every client resolves the view ID itself through findTarget.
				if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
					photonView.RPC("SendAttack", PhotonTargets.All, new object[] {1, target.GetComponent<PlayerController>().view.viewID, false});
				} else if(target.transform.tag == "Object") {
					photonView.RPC("SendAttack", PhotonTargets.All, new object[] {2, target.GetComponent<MobController>().view.viewID, false});
				}
			}
		} else {
			// Empowered hit after a skill: it zeroes the dash velocity left over from skill 2,
			// uses the 0.2 animation, sends one hit now and a second through s_A_passive.
			if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) {
				controller.rigid.velocity = Vector3.zero;
			}
			controller.anim.SetFloat("skill_0_count", 0.2f);
			if(target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
					photonView.RPC("SendAttack", PhotonTargets.All, new object[] {1, target.GetComponent<PlayerController>().view.viewID, true});
				} else if(target.transform.tag == "Object") {
					photonView.RPC("SendAttack", PhotonTargets.All, new object[] {2, target.GetComponent<MobController>().view.viewID, true});
				}
			}
			StartCoroutine(s_A_passive(target));
			passive = false;
		}
		
		// Every client places the swing effect 1.0 unit ahead of the muzzle along its horizontal
		// forward.
		photonView.RPC("SendAttack_particle", PhotonTargets.All,
			bulletPosition[0].position.x+bulletPosition[0].forward.x*1.0f,
			bulletPosition[0].position.y,
			bulletPosition[0].position.z+bulletPosition[0].forward.z*1.0f,
			transform.eulerAngles.y);
		
		controller.anim.Play("attack");
		controller.state = 2;
		
		// Returns the state from 2 to 0 after 0.25 s, unless another action changed it first.
		Invoke("s_A_excute", (float)(0.25));
		
		// Without an attack-speed buff the cooldown is attack.sTime. With one it is 1 /
		// (status[4].value[0] + buff). For example, 1.0 and 0.25 give 0.8 s.
		string ba = controller.bfCheck(bf_type.AttackSpeedBuff);
		double att = DataConverter.GetInst().d_double(controller.attack.sTime);
		if(ba.Length>0) {
			att = 1/(DataConverter.GetInst().d_float(controller.status[4].value[0])+DataConverter.GetInst().d_float(ba));
		}
		
		controller.attack.sTImer = PhotonNetwork.time + att;
	}
	
	/// <summary>
	/// The state check keeps a later action's state from being cleared by this delayed call.
	/// </summary>
	void s_A_excute() {
		if(controller.state == 2) {
			controller.state = 0;
		}
	}
	
	/// <summary>
	/// Second hit of the empowered attack, 0.25 s later, sent to the target captured at the time of
	/// the attack. Its effect is 0.95 units ahead instead of 1.0.
	/// </summary>
	IEnumerator s_A_passive(Transform temp) {
		yield return new WaitForSeconds(0.25f);
		if(temp != null) {
			transform.LookAt(new Vector3(temp.transform.position.x, transform.position.y, temp.transform.position.z));
			if(temp.transform.tag == "player" && !temp.transform.GetComponent<PlayerController>().view.isMine) {
				photonView.RPC("SendAttack", PhotonTargets.All, new object[] {1, temp.GetComponent<PlayerController>().view.viewID, true});
			} else if(temp.transform.tag == "Object") {
				photonView.RPC("SendAttack", PhotonTargets.All, new object[] {2, temp.GetComponent<MobController>().view.viewID, true});
			}
		}
		
		photonView.RPC("SendAttack_particle", PhotonTargets.All,
			bulletPosition[0].position.x+bulletPosition[0].forward.x*0.95f,
			bulletPosition[0].position.y,
			bulletPosition[0].position.z+bulletPosition[0].forward.z*0.95f,
			transform.eulerAngles.y);
	}
	
	/// <summary>
	/// Runs on all clients. If this client cannot find the view ID, nothing spawns. Otherwise a
	/// pooled HomingBullet6 starts at the muzzle and gets the target, its root as hit point, this
	/// component and the passive flag.
	/// </summary>
	[PunRPC]
	void SendAttack(int targetType, int target, bool passiveState, PhotonMessageInfo info) {
		Transform trans = findTarget(targetType, target);
		if(trans != null) {
			if(pool[0].bulletPool == null){
				pool[0].bulletPool = new MemoryPool();
			}
			GameObject bullet = pool[0].bulletPool.NewItem(this.bullet[0]);
			bullet.transform.position = bulletPosition[0].position;
			bullet.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
			bullet.GetComponent<HomingBullet6>().target = trans;
			
			if(trans.CompareTag("player")) {
				bullet.GetComponent<HomingBullet6>().hitPosition = trans.GetComponent<PlayerController>().rootObj;
			} else if(trans.CompareTag("Object")) {
				bullet.GetComponent<HomingBullet6>().hitPosition = trans.GetComponent<MobController>().rootObj.transform;
			}
			
			bullet.GetComponent<HomingBullet6>().Skill = this;
			bullet.GetComponent<HomingBullet6>().passive = passiveState;
		}
	}
	
	/// <summary>
	/// Swing effect from addPool[45]; mpFalse2 returns it to the pool after 1 s. The sound plays at
	/// volume 0.8.
	/// </summary>
	[PunRPC]
	void SendAttack_particle(float x, float y, float z, float roty, PhotonMessageInfo info) {
		GameObject effect = GameManager.GetInst().addPool[45].particleObj.NewItem(GameManager.GetInst().addParticle[45]);
		effect.transform.position = new Vector3(x, y, z);
		effect.transform.rotation = Quaternion.Euler(0, roty, 0);
		StartCoroutine(mpFalse2(effect, 1.0f, 45));
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[25].a[0], new Vector3(x, y, z), 0.8f);
	}
	
	//점프
	public void Jump() {
		// Jumps only from idle or run with no pending switch. It sets vertical speed to 7 and
		// keeps horizontal speed.
		if(controller.PendingSwitch == false) {
			if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")) ||
			  (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))) {
				controller.rigid.velocity = new Vector3(controller.rigid.velocity.x, 7, controller.rigid.velocity.z);
			}
		}
	}
	
	//스킬0
	public void Skill0() {
		if(controller.anim.GetFloat("skill_3") == 0.1f) {
			photonView.RPC("SendSkill_3_end", PhotonTargets.All);
		}
		
		// Faces a target within 3.0 if there is one.
		target = controller.targetSearch((float)(3.0));
		if(target != null) {
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		} else {
			// With no target it faces the input direction, where rotObj[1]'s local x and y map to
			// world x and z around the player.
			Vector3 tempVector = new Vector3(transform.position.x+KeyInput.GetInst().rotObj[1].localPosition.x,
			                                 transform.position.y,
			                                 transform.position.z+KeyInput.GetInst().rotObj[1].localPosition.y);
			transform.LookAt(tempVector);
		}
		
		controller.anim.Play("skill_0");
		controller.state = 10;
		
		// The state returns from 10 to 0 after 0.3 s. skillCool(0) starts the cooldown that Update
		// checks through skill[0].sTImer.
		Invoke("s_0_excute", (float)(0.3));
		controller.skillCool(0);
		
		// Sends the current yaw, so all clients fire the skill 0 projectile along the same
		// heading.
		photonView.RPC("SendSkill_0", PhotonTargets.All, transform.eulerAngles.y);
		passive = true;
	}
	
	void s_0_excute() {
		if(controller.state == 10) {
			controller.state = 0;
		}
	}
	
	[PunRPC]
	void SendSkill_0(float roty, PhotonMessageInfo info) {
		if(pool[1].bulletPool == null){
			pool[1].bulletPool = new MemoryPool();
		}
		GameObject bullet = pool[1].bulletPool.NewItem(this.bullet[1]);
		bullet.transform.position = bulletPosition[0].position;
		bullet.transform.rotation = Quaternion.Euler(0, roty, 0);
		bullet.GetComponent<PlayerBullet0>().p_25 = this;
	}
	
	//스킬1
	public void Skill1() {
		if(controller.anim.GetFloat("skill_3") == 0.1f) {
			photonView.RPC("SendSkill_3_end", PhotonTargets.All);
		}
		
		target = controller.targetSearch((float)(3.0));
		if(target != null) {
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		} else {
			Vector3 tempVector = new Vector3(transform.position.x+KeyInput.GetInst().rotObj[1].localPosition.x,
			                                 transform.position.y,
			                                 transform.position.z+KeyInput.GetInst().rotObj[1].localPosition.y);
			transform.LookAt(tempVector);
		}
		
		controller.anim.Play("skill_1");
		controller.state = 11;
		
		// Unlike skill 0, the projectile RPC is sent from s_1_excute, 0.3 s later, with the yaw at
		// that moment.
		Invoke("s_1_excute", (float)(0.3));
		controller.skillCool(1);
		
		passive = true;
	}
	
	void s_1_excute() {
		if(controller.state == 11) {
			controller.state = 0;
		}
		
		// Sent even if the state has already changed, so skill 1 always fires once it has started.
		photonView.RPC("SendSkill_1", PhotonTargets.All, transform.eulerAngles.y);
	}
	
	[PunRPC]
	void SendSkill_1(float roty, PhotonMessageInfo info) {
		if(pool[2].bulletPool == null){
			pool[2].bulletPool = new MemoryPool();
		}
		GameObject bullet = pool[2].bulletPool.NewItem(this.bullet[2]);
		bullet.transform.position = bulletPosition[0].position;
		bullet.transform.rotation = Quaternion.Euler(0, roty, 0);
		bullet.GetComponent<PlayerBullet1>().p_25 = this;
	}
	
	[PunRPC]
	void SendSkill_1_hit(float x, float y, float z, float roty, PhotonMessageInfo info) {
		// Hit effect from addPool[46]; it gets this component and returns to the pool after 1 s.
		GameObject effect = GameManager.GetInst().addPool[46].particleObj.NewItem(GameManager.GetInst().addParticle[46]);
		effect.transform.position = new Vector3(x, y, z);
		effect.transform.rotation = Quaternion.Euler(0, roty, 0);
		effect.GetComponent<PlayerParticle1>().p_25 = this;
		StartCoroutine(mpFalse2(effect, 1.0f, 46));
	}

	//스킬2
	public void Skill2() {
		// Dashes toward the input direction at 7.5 units per second and ignores targets.
		target = null;
		Vector3 tempVector = new Vector3(transform.position.x+KeyInput.GetInst().rotObj[1].localPosition.x,
		                                 transform.position.y,
		                                 transform.position.z+KeyInput.GetInst().rotObj[1].localPosition.y);
		transform.LookAt(tempVector);
		
		controller.rigid.velocity = transform.forward*7.5f;
		
		controller.anim.Play("skill_2");
		
		controller.state = 12;
		
		Invoke("s_2_excute", (float)(0.25));
		// Sets the attack cooldown to now, so an attack can follow the dash at once.
		controller.attack.sTImer = PhotonNetwork.time;
		controller.skillCool(2);
		
		passive = true;
	}
	
	void s_2_excute() {
		if(controller.state == 12) {
			controller.state = 0;
		}
	}
	
	//스킬3
	private float s3rotTemp;
	/// <summary>
	/// Saves the facing yaw, which Update holds during the volley. skillCool(3) runs both when
	/// starting and when cancelling.
	/// </summary>
	public void Skill3() {
		target = controller.targetSearch((float)(3.0));
		if(target != null) {
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		} else {
			Vector3 tempVector = new Vector3(transform.position.x+KeyInput.GetInst().rotObj[1].localPosition.x,
			                                 transform.position.y,
			                                 transform.position.z+KeyInput.GetInst().rotObj[1].localPosition.y);
			transform.LookAt(tempVector);
		}
		s3rotTemp = transform.eulerAngles.y;
		controller.skillCool(3);
		passive = true;
		
		// 0.0 starts the volley and 0.1 cancels it, so pressing the key again ends it early.
		if(controller.anim.GetFloat("skill_3") == 0.0f) {
			photonView.RPC("SendSkill_3", PhotonTargets.All);
		} else {
			if(controller.anim.GetFloat("skill_3") == 0.1f) {
				photonView.RPC("SendSkill_3_end", PhotonTargets.All);
			}
		}
	}
	
	/// <summary>
	/// All clients set the float, but only the owner schedules 30 shots 0.15 s apart. Even indices
	/// fire the right-side shot and odd ones the left, from 0 s to 4.35 s, and the end RPC is sent
	/// at 4.35 s.
	/// </summary>
	[PunRPC]
	void SendSkill_3(PhotonMessageInfo info) {
		controller.anim.SetFloat("skill_3", 0.1f);
		if(controller.view.isMine) {
			for(int i=0;i<30;i++) {
				if(i%2 == 0) {
					StartCoroutine(SendSkill_3_attack0_excute(i*0.15f));
				} else {
					StartCoroutine(SendSkill_3_attack1_excute(i*0.15f));
				}
				if(i == 29) {
					StartCoroutine(SendSkill_3_end_excute(i*0.15f));
				}
			}
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[25].s3[2], transform.position, 0.4f);
	}
	
	/// <summary>
	/// Ends the volley on every client after the delay.
	/// </summary>
	IEnumerator SendSkill_3_end_excute(float time) {
		yield return new WaitForSeconds(time);
		photonView.RPC("SendSkill_3_end", PhotonTargets.All);
	}
	
	[PunRPC]
	void SendSkill_3_end(PhotonMessageInfo info) {
		controller.anim.SetFloat("skill_3", 0.0f);
	}
	
	/// <summary>
	/// A shot is skipped if the volley has ended or the animator is not in idle or run. Skipped
	/// shots are lost, not delayed.
	/// </summary>
	IEnumerator SendSkill_3_attack0_excute(float time) {
		yield return new WaitForSeconds(time);
		if(controller.anim.GetFloat("skill_3") == 0.1f) {
			if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")) ||
			  (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))) {
				photonView.RPC("SendSkill_3_attack0", PhotonTargets.All, transform.eulerAngles.y);
			}
		}
	}
	
	IEnumerator SendSkill_3_attack1_excute(float time) {
		yield return new WaitForSeconds(time);
		if(controller.anim.GetFloat("skill_3") == 0.1f) {
		if((controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")) ||
		  (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))) {
			photonView.RPC("SendSkill_3_attack1", PhotonTargets.All, transform.eulerAngles.y);
			}
		}
	}
	
	[PunRPC]
	void SendSkill_3_attack0(float roty, PhotonMessageInfo info) {
		if(pool[3].bulletPool == null){
			pool[3].bulletPool = new MemoryPool();
		}
		GameObject bullet = pool[3].bulletPool.NewItem(this.bullet[3]);
		// The right-side shot starts 0.15 to the right of the muzzle and 0.17 up; attack1 uses the
		// left side.
		bullet.transform.position = bulletPosition[0].position+bulletPosition[0].right*0.15f+bulletPosition[0].up*0.17f;
		bullet.transform.rotation = Quaternion.Euler(0, roty, 0);
		bullet.GetComponent<PlayerBullet3>().p_25 = this;
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[25].s3[0], bulletPosition[0].position, 0.8f);
	}
	
	[PunRPC]
	void SendSkill_3_attack1(float roty, PhotonMessageInfo info) {
		if(pool[3].bulletPool == null){
			pool[3].bulletPool = new MemoryPool();
		}
		GameObject bullet = pool[3].bulletPool.NewItem(this.bullet[3]);
		bullet.transform.position = bulletPosition[0].position-bulletPosition[0].right*0.15f+bulletPosition[0].up*0.17f;
		bullet.transform.rotation = Quaternion.Euler(0, roty, 0);
		bullet.GetComponent<PlayerBullet3>().p_25 = this;
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[25].s3[0], bulletPosition[0].position, 0.8f);
	}
	
	/// <summary>
	/// Impact effect from addPool[47], returned to the pool after 0.5 s.
	/// </summary>
	[PunRPC]
	void SendSkill_3_hit(float x, float y, float z, PhotonMessageInfo info) {
		GameObject effect = GameManager.GetInst().addPool[47].particleObj.NewItem(GameManager.GetInst().addParticle[47]);
		effect.transform.position = new Vector3(x, y, z);
		StartCoroutine(mpFalse2(effect, 0.5f, 47));
	}
	
	//============================================================================
	//공통 함수
	IEnumerator mpFalse2(GameObject obj, float time, int index) {
		// `index` must name the same addPool entry the object came from.
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
	
	/// <summary>
	/// Type 1 searches players and type 2 mobs tagged "Object". Any other type, or no matching view
	/// ID, returns null.
	/// </summary>
	private Transform findTarget(int targetType, int target) {
		Transform hitPoint = null;
		
		if(targetType == 1) {
			//캐릭터
			GameObject[] player = GameObject.FindGameObjectsWithTag("player");
			for(int i=0; i < player.GetLength(0); i++) {
				PlayerController otherCTR = player[i].GetComponent<PlayerController>();
				// Only players whose owner is still active count. The loop does not stop early, so
				// if two players share an ID the last one found wins.
				if(otherCTR.view.isOwnerActive && otherCTR.view.viewID == target) {
					hitPoint = player[i].transform;
				}
			}
		} else if(targetType == 2) {
			//오브젝트
			GameObject[] mObj = GameObject.FindGameObjectsWithTag("Object");
			for(int i=0; i < mObj.GetLength(0); i++) {
				MobController temp = mObj[i].GetComponent<MobController>();
				if(temp.view.viewID == target) {
					hitPoint = mObj[i].transform;
				}
			}
		}
		
		return hitPoint;
	}
}
