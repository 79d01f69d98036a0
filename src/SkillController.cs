/*
 * Runs one player character's basic attack, jump and four skills in a Photon match, and the
 * effects, sounds and skin setup that go with them. Update shows the skill effect objects and
 * sword trail from the animator state on every client, then, on the owning client only, reads the
 * KeyInput buffer and starts at most one action per frame if its network-time cooldown has passed.
 * Each cast sets Controller.state to an action code, plays an animation and uses Invoke to
 * schedule a delayed hit method. That hit method computes damage from table values, sends hit,
 * sound, heal or crowd-control calls through PlayerController or MobController, and returns the
 * state to 0. The projectile skills spawn their bullets through RPCs sent to all clients, and the
 * skill_0 stack count is kept in step the same way.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Works on the same GameObject as a PlayerController, which Start looks up. Controller.anim must
/// be set, which setSkin does, before Update's animator queries can run.
/// </summary>
public class SkillController : Photon.MonoBehaviour {
	public PlayerController Controller;
	
	/// <summary>
	/// Skill effect objects 0 to 3, one for each skill. animFuncManager switches each one on while
	/// its skill animation plays or while its sTimer deadline lies ahead, and setSkin re-parents
	/// them under the active skin's anchors.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// PhotonNetwork.time deadlines that keep sObj[i] visible after its animation ends. Start
	/// allocates the array filled with zeros, so until a later time is written here only the
	/// animator state turns the objects on.
	/// </summary>
	public double[] sTimer;
	bool[] sObjsw;
	bool[] btnsw;

	/// <summary>
	/// Wraps a MemoryPool so the Inspector can serialize one pool for each bullet prefab. pool[i]
	/// spawns bullet[i]: index 0 serves SendSkill_0 and index 1 serves SendSkill_1.
	/// </summary>
	[System.Serializable] public class Pool {
		public MemoryPool bulletPool = new MemoryPool();
	}
	public Pool[] pool;
	public GameObject[] bullet;
	
	public Transform[] bulletPosition;
	
	/// <summary>
	/// Weapon trail. Update tints it during attack and skill_3 and makes it fully transparent
	/// otherwise. setSkin moves it under the chosen skin's sword anchor.
	/// </summary>
	public Xft.XWeaponTrail sword;
	
	/// <summary>
	/// One entry for each skin. position[j] is the anchor that sObj[j] is parented to when that
	/// skin is active, and null entries are skipped.
	/// </summary>
	[System.Serializable] public class skillPosition{
		public GameObject[] position = new GameObject[4];
	}
	public skillPosition[] positionList; //스킬 위치 리스트.
	
	/// <summary>
	/// skinList, swordList, anim, rootObj, meshObj and positionList are parallel arrays indexed by
	/// the skin number that setSkin receives.
	/// </summary>
	public GameObject[] swordList;
	
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// Stays false until setSkin has run. It gates animFuncManager and stops setSkin from being
	/// applied a second time.
	/// </summary>
	public bool skinSW;

	public GameObject[] rootObj;
	public GameObject[] meshObj;

	public bool coolLock_a;
	/// <summary>
	/// Latch for the attack sound. 999 means armed (set in idle or run), entering attack turns 999
	/// into 0 so the clip plays, and playing sets it to 1000 so the clip does not restart on later
	/// attack frames. Example: idle, then attack, then attack again without passing through idle
	/// plays the sound once.
	/// </summary>
	public int essw;

	/// <summary>
	/// Shared between a cast and its delayed hit method. The cast picks the target, and s_A_excute,
	/// s_0_excute, s_2_excute and the s_3 hits read it 0.19 to 0.95 seconds later. During attack,
	/// skill_0 and skill_3, Update also turns the character toward it.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Blend value fed to the attack animation. It grows by 0.1 for each basic attack and resets to
	/// 0 once it reaches 0.4, so successive attacks cycle through a short run of values starting at
	/// 0.
	/// </summary>
	public float attackCount;

	/// <summary>
	/// Gets the PlayerController, then sizes sObjsw and sTimer to match sObj. animFuncManager reads
	/// sTimer[0..3], so sObj needs at least four entries.
	/// </summary>
	void Start () {
		Controller = transform.GetComponent<PlayerController>();

		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	/// <summary>
	/// Turns on only skinList[value] and turns off every other skin. For the chosen skin it
	/// re-parents the effects and the sword and hands its animator, mesh and root to Controller. A
	/// value outside the array leaves every skin inactive and still sets skinSW, so the skin is not
	/// retried.
	/// </summary>
	void setSkin(int value){
		for (int i = 0; i < skinList.GetLength(0); i++) {
			if(i == value){
				skinList[i].gameObject.active = true;
				// j runs over the skin's anchor array and indexes sObj too, so sObj must be at
				// least as long as each position array.
				for (int j = 0; j < positionList[i].position.GetLength(0); j++) {
					if(sObj[j] != null && positionList[i].position[j] != null){
						sObj[j].transform.parent = positionList[i].position[j].transform;
					}
				}
				Controller.anim = anim[i];
				// Passes the Controller to the p_sync component's anim field after Controller.anim
				// has just been replaced, so both refer to the new skin's animator.
				transform.GetComponent<p_sync>().anim = Controller;
				if(swordList[i] != null){
					sword.transform.parent = swordList[i].transform;
				}
				Controller.skin = meshObj[i];
				Controller.rootObj = rootObj[i].transform;
			}else{
				skinList[i].gameObject.active = false;
			}
		}
		skinSW = true;
	}
	void Update () {
		// Runs before the ownership check, so remote copies of this player also show skill effects
		// and play the attack sound. PlayerInfo[0] is the character index used for sound and table
		// lookups.
		if (Controller.anim != null && skinSW) {
			animFuncManager (Convert.ToInt32 (Controller.PlayerInfo [0]));
		}
		
		// The skin number arrives as text in PlayerInfo[4]. Nothing is applied until that text is
		// non-empty, and Convert.ToInt32 throws if the text is not numeric.
		if (!skinSW && Controller.PlayerInfo[4].Length > 0) {
			setSkin(Convert.ToInt32(Controller.PlayerInfo[4]));
		}

		// Trail visibility follows the animator on every client: a translucent cyan-green (alpha
		// 0.2) during attack or skill_3, and fully transparent otherwise.
		bool swordSW = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")){
			swordSW = true;
		}

		if (swordSW) {
			sword.MyColor = new Color (0, 1, 0.75f, 0.2f);
		} else {
			sword.MyColor = new Color (0, 0, 0, 0);
		}

		// Everything below handles input and movement locks, which only the client that owns this
		// photon view applies.
		if (!Controller.view.isMine) {
			return;
		}

		if(Controller.deadsw){
			return;
		}

		// The else-if chain starts at most one action per frame. Each branch except Jump also
		// needs network time to have reached that action's sTImer, which BasicAttack or
		// Controller.skillCool moves forward.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Controller.attack.sTImer){
			BasicAttack();
		}else if(KeyInput.GetInst().keyValue.Equals("J")){
			Jump();
		}else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= Controller.skill[0].sTImer){
			CastSkill0();

		}else if(KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= Controller.skill[1].sTImer){
			CastSkill1();

		}else if(KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= Controller.skill[2].sTImer){
			CastSkill2();

		}else if(KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= Controller.skill[3].sTImer){
			CastSkill3();
		}

		// The buffer is cleared every frame whether or not an action ran, so a key pressed during
		// cooldown is dropped rather than queued.
		KeyInput.GetInst().keyValue = "";

		//lock..
		bool jLock = false;
		bool fLock = false;
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack")) {
			if(!Controller.PendingSwitch){
				jLock = true;
			}

			if (target != null) {
				// The target point uses the character's own y, so LookAt turns the character only
				// around the vertical axis. The same pattern is used for every LookAt toward a
				// target in this class.
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0")){
			if(!Controller.PendingSwitch){
				jLock = true;
			}

			if (target != null) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			}

		} else if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1")){
			if(!Controller.PendingSwitch){
				jLock = true;
			}
			fLock = true;
		} else if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2")){
			if(!Controller.PendingSwitch){
				jLock = true;
			}
			fLock = true;
				
		} else if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")){
			if(!Controller.PendingSwitch){
				jLock = true;
			}

			if (target != null) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			}
				
		}
		Controller.bLock [0] = jLock;
		Controller.bLock [1] = fLock;
	}
	
	/// <summary>
	/// index is the character index. Only the basic attack has a sound here, taken from
	/// GameManager.effectChar[index].a[0]. The four sObj blocks below each follow the same rule:
	/// active while in skill_i or before sTimer[i].
	/// </summary>
	void animFuncManager(int index){
		
		AudioClip clip = null;
		
		
		

		// Entering attack from an armed state (999) resets essw to 0 so the play step at the end
		// of this method fires. The clip is picked on every attack frame, but it only plays while
		// essw is below 999.
		if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(essw == 999){
				essw = 0;
			}
			clip = GameManager.GetInst().effectChar[index].a[0];
		}
		
		bool atkSw = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0]){
			atkSw = true;
		}
		
		// Writing active only when the value differs avoids re-activating the object every frame.
		if(sObj[0].active != atkSw){
			sObj[0].active = atkSw;
		}
		
		bool skill_1_sw = false;
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1]) {
			skill_1_sw = true;
		}
		
		if (sObj [1].active != skill_1_sw) {
			sObj [1].active = skill_1_sw;
		}
		
		bool skill_2_sw = false;
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2") || PhotonNetwork.time < sTimer [2]) {
			skill_2_sw = true;
		}
		
		if (sObj [2].active != skill_2_sw) {
			sObj [2].active = skill_2_sw;
		}
		
		bool skill_3_sw = false;
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3") || PhotonNetwork.time < sTimer [3]) {
			skill_3_sw = true;
		}
		
		if (sObj [3].active != skill_3_sw) {
			sObj [3].active = skill_3_sw;
		}

		// Reaching idle or run rearms the sound latch, clears the effect clip and releases
		// coolLock_a.
		if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash("Base Layer.run")){
			essw = 999;
			Controller.effectSound.clip = null;

			coolLock_a = false;
		}
		
		if(clip != null && essw < 999){
			essw = 1000;
			Controller.effectSound.clip = clip;
			Controller.effectSound.time = 0;
			Controller.effectSound.Play ();
		}
	}

	public void BasicAttack(){
		// State 13 is set by CastSkill3 while its teleport combo runs. Basic attacks and every
		// other cast are refused during it and while the skill_3 animation plays.
		if (Controller.state == 13 || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {
			return;
		}

		// Picks a target within 1.4 units. s_A_excute uses the result 0.2 seconds later, and it
		// may be null.
		target = Controller.targetSearch (1.4f);
		
		
		// The current count is sent to the animator before it is increased, so the first attack
		// uses 0.
		Controller.anim.SetFloat ("skill_0_count", attackCount);
		attackCount = attackCount + 0.1f;
		if(attackCount >= 0.4f){
			attackCount = 0;
		}
		Controller.anim.Play("attack");
		
		Controller.state = 2;
		
		Invoke("s_A_excute", 0.2f);
		// The cooldown is set whether or not a target was found. sTime is decoded through
		// DataConverter before being added to network time.
		Controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Controller.attack.sTime);
	}
	/// <summary>
	/// Deals the basic attack to the stored target: either another player's character (not this
	/// client's own) or an object tagged "Object" handled by MobController. Attack power status[1]
	/// is passed still encoded. Afterwards it ends state 2 and releases bLock[2].
	/// </summary>
	void s_A_excute(){
		if(target != null){
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				string hitStr = Controller.status[1].value[0];
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "A", "", 1);
				// SendHitFunc returns an encoded amount, or an empty string when there is none,
				// used for life steal. Heal = amount × status[6] / 100. Example: a returned 200
				// with status[6] of 10 heals 20, and zero or negative results send nothing.
				string stealHp = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, hitStr, 1, Controller.apply3());
				if(stealHp.Length > 0){
					float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
					if(hpValue > 0){
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
					}
				}
			}else if (target.transform.tag == "Object") {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				string hitStr = Controller.status[1].value[0];
				
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "A", "", 1);
				string stealHp = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, hitStr, Controller.apply3());
				
				if(stealHp.Length > 0){
					float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
					if(hpValue > 0){
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
					}
				}
			}
		}
		// The state is reset only if it is still 2, so a skill started during the 0.2 second delay
		// keeps its own state code.
		if(Controller.state == 2){
			Controller.state = 0;
		}
		
		if(!Controller.PendingSwitch){
			Controller.bLock [2] = false;
		}
	}

	/// <summary>
	/// Sets an upward speed of 7 and keeps horizontal speed. This happens only from idle or run and
	/// when PendingSwitch is clear, and Jump has no cooldown.
	/// </summary>
	public void Jump(){
		if(!Controller.PendingSwitch){
			if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")){
				Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x, 7.0f, Controller.rigid.velocity.z);
			}
		}
	}
	
	
	/// <summary>
	/// Picks one of three skill_0 variants and marks it with the animator float skill_0_count,
	/// which s_0_excute checks later. 0.98 is the cast out of skill_2: it clears the target and
	/// stops movement. 0.97 is a melee hit on a target within 1.7. 0.99 applies once s0Count
	/// reaches 2: it resets the stack and fires a projectile.
	/// </summary>
	public void CastSkill0(){
		if (Controller.state == 13 || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {
			return;
		}
		
		if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2")){
			target = null;
			Controller.rigid.velocity = Vector3.zero;
			Controller.anim.SetFloat ("skill_0_count", 0.98f);
			Controller.anim.Play("skill_0");
			Controller.state = 10;
			Invoke("s_0_excute", 0.19f);
		}else if(s0Count < 2){
			target = Controller.targetSearch (1.7f);
			Controller.anim.SetFloat ("skill_0_count", 0.97f);
			Controller.anim.Play("skill_0");
			Controller.state = 10;
			Invoke("s_0_excute", 0.19f);
		}else{
			// The wider 3.0 search is used here only to face the target, because s_0_excute deals
			// no melee damage unless the float equals 0.97.
			target = Controller.targetSearch (3.0f);
			
			if (target != null) {
				transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));
			}
			Controller.anim.SetFloat ("skill_0_count", 0.99f);
			Controller.anim.Play ("skill_0");
			Controller.state = 10;
			Invoke ("s_0_excute", 0.19f);
			// Both RPCs go to all clients, including this one. The stack is reset everywhere, and
			// each client spawns the projectile using only the yaw sent here.
			photonView.RPC ("SendSkill_0_count", PhotonTargets.All, 0);
			photonView.RPC("SendSkill_0", PhotonTargets.All, transform.eulerAngles.y);
		}
		
		
		
		// Cooldown is applied for every variant once the early return is passed.
		Controller.skillCool (0);
	}
	/// <summary>
	/// Melee damage for skill_0, which only happens when the stored float is exactly the 0.97 set
	/// by the melee variant. If another cast changes the float within the 0.19 seconds, no damage
	/// is dealt and the stack does not grow.
	/// </summary>
	void s_0_excute(){
		
		if(target != null && Controller.anim.GetFloat ("skill_0_count") == 0.97f){
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				
				int index = 0;
				// The damage inputs sv0 and sv1 come from the local player's character row, at
				// skill index 0. Each is a decoded comma list. With more than one entry, the skill
				// level sManager[index] (counted from 1) picks the entry; otherwise the single
				// entry is used.
				string[] hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				float value0 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				}
				
				hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				float value1 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				}
				
				// Damage = value0 + attack × value1 / 100. Example: sv0 "10,20,30", sv1
				// "100,120,140" and level 2 with attack 50 give 20 + 50 × 120 × 0.01 = 80, which
				// is sent encoded.
				string hitStr = DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * value1 * 0.01f);
				string stealHp = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, hitStr, 1, Controller.apply3());
				
				if(stealHp.Length > 0){
					float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
					if(hpValue > 0){
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
					}
				}
				
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "0", 1);
			} else if (target.transform.tag == "Object") {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				
				int index = 0;
				string[] hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				float value0 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				}
				
				hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				float value1 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				}
				
				string hitStr = DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * value1 * 0.01f);
				string stealHp = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, hitStr, Controller.apply3());
				
				if(stealHp.Length > 0){
					float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
					if(hpValue > 0){
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
					}
				}
				
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "0", 1);
			}
			// The stack grows whenever a target was found for the 0.97 variant, even if its tag
			// matched neither branch.
			photonView.RPC ("SendSkill_0_count", PhotonTargets.All, s0Count + 1);
		}
		
		// Ends state 10 only if no other action has replaced it, then releases bLock[2] unless
		// PendingSwitch is set.
		if(Controller.state == 10){
			Controller.state = 0;
		}
		if(!Controller.PendingSwitch){
			Controller.bLock [2] = false;
		}
	}
	/// <summary>
	/// Skill_0 stack count, written only through the SendSkill_0_count RPC so every client holds
	/// the same value.
	/// </summary>
	public int s0Count;
	public GameObject skill0StackEffect;
	public int s_3_count;
	[PunRPC]
	void SendSkill_0_count(int value, PhotonMessageInfo info){
		s0Count = value;
		if(s0Count >= 2){
			skill0StackEffect.active = true;
		}else{
			skill0StackEffect.active = false;
		}
	}
	[PunRPC]
	void SendSkill_0(float y, PhotonMessageInfo info){
		if(pool[0].bulletPool == null){
			pool[0].bulletPool = new MemoryPool();
		}
		GameObject item = pool [0].bulletPool.NewItem (bullet [0]);
		item.transform.position = new Vector3 (transform.position.x, 0, transform.position.z);
		item.transform.rotation = Quaternion.Euler(0, y, 0);
		item.GetComponent<DirectBullet>().Source = this;
	}
	
	/// <summary>
	/// Finds a transform by photon view ID. Type 1 searches "player" objects whose owner is active,
	/// and type 2 searches "Object" mobs. It returns the last match, or null if nothing matches or
	/// the type is any other number.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform targetValue = null;
		if (targetType == 1) {
			GameObject[] objlist = GameObject.FindGameObjectsWithTag("player");
			for (int i = 0; i < objlist.GetLength(0); i++) {
				PlayerController objctr = objlist[i].GetComponent<PlayerController>();
				if(objctr.view.isOwnerActive && objctr.view.viewID == target){
					targetValue = objlist[i].transform;
				};
			}
		} else if (targetType == 2) {
			GameObject[] objlist = GameObject.FindGameObjectsWithTag("Object");
			for (int i = 0; i < objlist.GetLength(0); i++) {
				MobController objctr = objlist[i].GetComponent<MobController>();
				if(objctr.view.viewID == target){
					targetValue = objlist[i].transform;
				};
			}
		}
		return targetValue;
	}
	
	public void CastSkill1(){
		if (Controller.state == 13 || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {
			return;
		}

		// Aims by the local offset of KeyInput.rotObj[1]: its x maps to world x and its y maps to
		// world z, added to the character's position.
		Vector3 targetPos = new Vector3 (transform.position.x + KeyInput.GetInst ().rotObj [1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst ().rotObj [1].localPosition.y);
		transform.LookAt (targetPos);
		
		Controller.rigid.velocity = Vector3.zero;
		Controller.anim.Play("skill_1");
		Controller.state = 11;
		
		// s_1_excute only ends state 11. The damage belongs to the projectile spawned by the RPC
		// below.
		Invoke("s_1_excute", 0.19f);
		
		// Computed after the LookAt, so the point 2 units ahead follows the newly aimed direction.
		Vector3 pos = transform.position + transform.forward * 2.0f;
		
		photonView.RPC ("SendSkill_1", PhotonTargets.All, transform.eulerAngles.y, pos.x, pos.z);
		
		Controller.skillCool (1);
	}
	void s_1_excute(){
		if(Controller.state == 11){
			Controller.state = 0;
		}
	}
	[PunRPC]
	void SendSkill_1(float rot, float x, float z, PhotonMessageInfo info){
		if(pool[1].bulletPool == null){
			pool[1].bulletPool = new MemoryPool();
		}
		GameObject item = pool [1].bulletPool.NewItem (bullet [1]);
		item.transform.position = new Vector3 (transform.position.x, 0, transform.position.z);
		item.transform.rotation = Quaternion.Euler(0, rot, 0);
		item.GetComponent<TargetedBullet>().Source = this;
		item.GetComponent<TargetedBullet>().pos = new Vector3(x, 0, z);
	}
	
	
	
	/// <summary>
	/// Finds a target within 2.3 units, then dashes forward at 7.5 along the current facing. The
	/// hit lands 0.3 seconds later.
	/// </summary>
	public void CastSkill2(){
		if (Controller.state == 13 || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {
			return;
		}
		
		target = Controller.targetSearch (2.3f);
		
		Controller.anim.Play ("skill_2");
		Controller.state = 12;
		
		Invoke ("s_2_excute", 0.3f);
		
		Controller.rigid.velocity = transform.forward * 7.5f;
		
		Controller.skillCool (2);
	}
	
	/// <summary>
	/// Same hit, life steal and sound path as s_0_excute, but it reads skill index 2 from the
	/// tables. It deals damage whenever a matching target exists and has no animator-float
	/// condition. It ends state 12 and releases bLock[2].
	/// </summary>
	void s_2_excute(){
		
		if(target != null){
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				
				int index = 2;
				string[] hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				float value0 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				}
				
				hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				float value1 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				}
				
				string hitStr = DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * value1 * 0.01f);
				string stealHp = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, hitStr, 1, Controller.apply3());
				
				if(stealHp.Length > 0){
					float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
					if(hpValue > 0){
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
					}
				}
				
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "0", 1);
			} else if (target.transform.tag == "Object") {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				
				int index = 2;
				string[] hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				float value0 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				}
				
				hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				float value1 = 0;
				if (hitStrArray.GetLength (0) > 1) {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
				} else {
					value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				}
				
				string hitStr = DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * value1 * 0.01f);
				string stealHp = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, hitStr, Controller.apply3());
				
				if(stealHp.Length > 0){
					float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
					if(hpValue > 0){
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
					}
				}
				
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "0", 1);
			}
		}
		
		if(Controller.state == 12){
			Controller.state = 0;
		}
		
		if(!Controller.PendingSwitch){
			Controller.bLock [2] = false;
		}
	}
	
	/// <summary>
	/// Only works with a target above the ground. When airTargetSearch finds one, the caster is
	/// teleported one unit behind the target at y 0 and state 13 is held. Area hits run at 0 and
	/// 0.4 seconds, and the final hit at 0.95. With no target, nothing happens and no cooldown is
	/// set.
	/// </summary>
	public void CastSkill3(){
		if (Controller.state == 13 || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {
			return;
		}
		
		target = airTargetSearch (5.0f);
		if (target != null) {
			Controller.rigid.velocity = Vector3.zero;
			
			Vector3 targetPos = target.transform.position + -target.transform.forward;
			transform.position = new Vector3(targetPos.x, 0, targetPos.z);
			Controller.anim.Play ("skill_3");
			Controller.state = 13;
			
			Invoke ("s_3_hit", 0.0f);
			Invoke("s_3_hit", 0.4f);
			Invoke("s_3_hit2", 0.95f);
			Controller.skillCool (3);
		}
	}
	
	/// <summary>
	/// Crowd-control pulse within radius 3 of the target. Only colliders above y 0.2 count: enemy
	/// players while the room is Playing (players with no team or another team) and "Object" mobs.
	/// Each receives cc type_1 with encoded "4" and no damage. The hit sounds are sent once per
	/// call, to the first one affected.
	/// </summary>
	void s_3_hit(){
		if(target == null){
			return;
		}
		
		bool soundSW = true;
		
		Collider[] colls;
		colls = Physics.OverlapSphere(target.transform.position, 3.0f);
		foreach (var coll in colls) {
			if(coll.transform.position.y > 0.2f){
				if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
					if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team){
						if(soundSW){
							coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "3", 1);
							coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "A", "", 1);
							soundSW = false;
						}
						coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, DataConverter.GetInst().e("4"));
						// continue stops a player collider from being checked again by the Object
						// branch.
						continue;
					}
				}
				
				if(coll.CompareTag ("Object")){
					if(soundSW){
						coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "3", 1);
						coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "A", "", 1);
						soundSW = false;
					}
					coll.transform.GetComponent<MobController>().SendccFunc(coll.transform.GetComponent<MobController>().view.viewID, ccType.type_1, DataConverter.GetInst().e("4"));
				}
			}
		}
	}
	/// <summary>
	/// Final skill_3 hit, using the same filter as s_3_hit. It deals index-3 table damage with life
	/// steal and sends cc type_1 with encoded "-10". Then it spawns particle 3 under the target and
	/// ends state 13. Only this method releases state 13, including on the path where the target
	/// has become null.
	/// </summary>
	void s_3_hit2(){
		if(target == null){
			if(Controller.state == 13){
				Controller.state = 0;
			}
			return;
		}
		
		bool soundSW = true;
		
		Collider[] colls;
		colls = Physics.OverlapSphere(target.transform.position, 3.0f);
		foreach (var coll in colls) {
			if(coll.transform.position.y > 0.2f){
				if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
					if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team){
						int index = 3;
						string[] hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
						float value0 = 0;
						if (hitStrArray.GetLength (0) > 1) {
							value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
						} else {
							value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
						}
						
						hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
						float value1 = 0;
						if (hitStrArray.GetLength (0) > 1) {
							value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
						} else {
							value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
						}
						
						string hitStr = DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * value1 * 0.01f);
						string stealHp = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, hitStr, 1, Controller.apply3());
						
						if(stealHp.Length > 0){
							float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
							if(hpValue > 0){
								Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
							}
						}
						
						if(soundSW){
							coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "3", 2);
							soundSW = false;
						}
						coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, DataConverter.GetInst().e("-10"));
						continue;
						
					}
				}
				
				if(coll.CompareTag ("Object")){
					int index = 3;
					string[] hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
					float value0 = 0;
					if (hitStrArray.GetLength (0) > 1) {
						value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
					} else {
						value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
					}
					
					hitStrArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
					float value1 = 0;
					if (hitStrArray.GetLength (0) > 1) {
						value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
					} else {
						value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
					}
					
					string hitStr = DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * value1 * 0.01f);
					string stealHp = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, hitStr, Controller.apply3());
					
					if(stealHp.Length > 0){
						float hpValue = DataConverter.GetInst().d_float(stealHp) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
						if(hpValue > 0){
							Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(hpValue));
						}
					}
					
					if(soundSW){
						coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "S", "3", 2);
						soundSW = false;
					}
					coll.transform.GetComponent<MobController>().SendccFunc(coll.transform.GetComponent<MobController>().view.viewID, ccType.type_1, DataConverter.GetInst().e("-10"));
				}
			}
		}
		
		GameManager.GetInst().FuncAddParticle(3, new Vector3(target.position.x, 0, target.position.z), true);
		
		if(Controller.state == 13){
			Controller.state = 0;
		}
	}
	
	/// <summary>
	/// Returns the nearest collider within value units that is above y 0.2 and not cut off by a
	/// wall. The wall check casts a ray at y 0 and tests only the first thing hit. Enemy players
	/// win over objects: an object is taken only while no player has been chosen, and a player
	/// replaces an object only if it is closer. It returns null when nothing qualifies.
	/// </summary>
	public Transform airTargetSearch(float value){
		Transform targetValue = null;
		float range = float.PositiveInfinity;
		Collider[] colls;
		colls = Physics.OverlapSphere(transform.position, value);
		foreach (var coll in colls) {
			if(coll.transform.position.y > 0.2f){
				// range starts at infinity and shrinks to each accepted candidate's distance, so a
				// later candidate must be strictly closer to replace the current one.
				if(Vector3.Distance(transform.position, coll.transform.position) < range){
					if (coll.transform.tag == "player" && !coll.transform.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
						if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || Controller.team != coll.transform.GetComponent<PlayerController>().team){
							RaycastHit hit;
							bool blockSw = false;
							Vector3 startLine = transform.position;
							startLine.y = 0;
							Vector3 endLine = coll.transform.position;
							endLine.y = 0;
							if (Physics.Raycast(startLine, endLine - startLine, out hit, Vector3.Distance(startLine, endLine))) {
								if (hit.transform.CompareTag("wall")) {
									blockSw = true;
								}
							}
							if(!blockSw){
								range = Vector3.Distance(transform.position, coll.transform.position);
								targetValue = coll.transform;
							}
							continue;
						}
					}
					if(coll.transform.tag == "Object"){
						if(targetValue == null || (targetValue != null && targetValue.tag != "player")){
							RaycastHit hit;
							bool blockSw = false;
							Vector3 startLine = transform.position;
							startLine.y = 0;
							Vector3 endLine = coll.transform.position;
							endLine.y = 0;
							if (Physics.Raycast(startLine, endLine - startLine, out hit, Vector3.Distance(startLine, endLine))) {
								if (hit.transform.CompareTag("wall")) {
									blockSw = true;
								}
							}
							if(!blockSw){
								range = Vector3.Distance(transform.position, coll.transform.position);
								targetValue = coll.transform;
							}
						}
					}
				}
			}
		}
		return targetValue;
	}
}
