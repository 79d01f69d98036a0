/*
 * Runs one character's combat kit over Photon. On the owning client, Update turns a single key
 * command into an attack, a jump or one of four skills, each gated by a PhotonNetwork.time
 * cooldown. The actions send RPCs to all clients, and each client spawns its own pooled bullets
 * and particles. A per-target passive marker kept in pList switches the basic attack to its
 * passive variant. sTimer holds per-skill end times that are written by RPCs and read by Update
 * and animFuncManager, which toggles the sObj effects. Skin setup must finish, marked by skinSW,
 * before any of the animation-driven effects run.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PlayerSkills3 : Photon.MonoBehaviour {
	public PlayerController controller;
	/// <summary>
	/// Effect objects by skill slot. animFuncManager reads indices 0 to 3, so at least four must be
	/// assigned before Start.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Per-skill end times on the PhotonNetwork.time clock. Start reallocates this array to sObj's
	/// length, so any values set in the inspector are discarded.
	/// </summary>
	public double[] sTimer;
	
	bool[] sObjsw;
	bool[] btnsw;
	
	/// <summary>
	/// Wraps one MemoryPool per bullet kind. Slot 0 serves the basic attack, slot 1 skill 0 and
	/// slot 2 the passive attack, and the RPCs recreate the pool if it is null.
	/// </summary>
	[System.Serializable]
	public class Pool{
		public MemoryPool bulletPool = new MemoryPool();
	}
	
	public Pool[] pool;
	
	/// <summary>
	/// Bullet prefabs run parallel to the pool slots. bulletPosition[0] is the spawn point for both
	/// attack kinds and bulletPosition[1] for skill 0.
	/// </summary>
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	
	[System.Serializable]
	public class skillPosition{
		public GameObject[] position = new GameObject[4];
	}
	public skillPosition[] positionList;
	/// <summary>
	/// Passive marker components created by SendPassive_create. This class only adds to the list
	/// and never removes from it, so every lookup skips entries that are null or inactive.
	/// </summary>
	public List<pp_24_passive> pList = new List<pp_24_passive>();
	public List<StackEffect> stackList = new List<StackEffect>();
	public GameObject[] swordList;
	/// <summary>
	/// skinList, anim, meshObj and rootObj are parallel arrays indexed by the skin number read from
	/// PlayerInfo[4].
	/// </summary>
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// Stays false until setSkin has run. It gates animFuncManager and stops the skin from being
	/// applied a second time.
	/// </summary>
	public bool skinSW;
	
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	
	/// <summary>
	/// controller must sit on the same transform. sObj must be assigned before this runs, because
	/// the timer array is sized from it.
	/// </summary>
	void Start () {
		controller = this.transform.GetComponent<PlayerController>();
		
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	
	/// <summary>
	/// This class only ever resets this flag to false, which happens when the animator reaches idle
	/// or run.
	/// </summary>
	public bool coolLock_a;
	
	/// <summary>
	/// Activates only the skin at value and wires its Animator, mesh and root into the controller,
	/// then points p_sync at the controller. If value is out of range, every skin is deactivated
	/// but skinSW is still set, so the skin is never retried.
	/// </summary>
	void setSkin(int value){
		for(int i=0; i<skinList.GetLength(0); i++){
			if(i == value){
				skinList[i].gameObject.active = true;
				controller.anim = anim[i];
				transform.GetComponent<p_sync>().anim = controller;
				controller.skin = meshObj[i];
				controller.rootObj = rootObj[i].transform;
			}else{
				skinList[i].gameObject.active = false;
			}
		}
		
		skinSW = true;
	}
	/// <summary>
	/// Sound latch for the attack clip. It is 999 in idle or run, 0 once the attack state is
	/// entered, and 1000 after the clip starts. Trace: idle sets 999, attack turns it to 0, 0 &lt;
	/// 999 plays the clip and sets 1000, and later frames keep 1000, so the clip plays once per
	/// return to idle or run.
	/// </summary>
	public int essw;
	
	/// <summary>
	/// The skin and effect steps run on every client. Input handling runs only on the owner and
	/// only while the character is alive.
	/// </summary>
	void Update () {
		
		if(controller.anim!=null&&skinSW){
			// PlayerInfo[0] is converted to an index into GameManager's effectChar table.
			animFuncManager(Convert.ToInt32(controller.PlayerInfo[0]));
		}
		
		// Waits until PlayerInfo[4] holds a value before choosing the skin.
		if(!skinSW&&controller.PlayerInfo[4].Length>0){
			setSkin(Convert.ToInt32(controller.PlayerInfo[4]));
		}
		
		if(!this.controller.view.isMine) {
			return;
		}
		if(this.controller.deadsw){
			return;
		}
		
		// keyValue holds one command string, so at most one action runs per frame. It is cleared
		// below whatever happened, so a key blocked by its cooldown is dropped rather than queued.
		if(KeyInput.GetInst().keyValue.Equals("A")&&PhotonNetwork.time >= controller.attack.sTImer){
			PerformAttack();
		}else if(KeyInput.GetInst().keyValue.Equals("J")){
			Jump();
		}else if(KeyInput.GetInst().keyValue.Equals("0")&&PhotonNetwork.time >= controller.skill[0].sTImer){
			CastSkill0();
		}else if(KeyInput.GetInst().keyValue.Equals("1")&&PhotonNetwork.time >= controller.skill[1].sTImer){
			CastSkill1();
		}else if(KeyInput.GetInst().keyValue.Equals("2")&&PhotonNetwork.time >= controller.skill[2].sTImer){
			CastSkill2();
		}else if(KeyInput.GetInst().keyValue.Equals("3")&&PhotonNetwork.time >= controller.skill[3].sTImer){
			CastSkill3();
		}
		KeyInput.GetInst().keyValue = string.Empty;
		
		// Both locks are recomputed every frame, so they release as soon as the animator leaves
		// these states. bLock_0 is set in the attack, skill_0, skill_2, skill_2_1 and skill_3
		// states unless PendingSwitch is on. bLock_1 is always false here, and the empty skill_1
		// branch leaves both locks false.
		bool bLock_0 = false;
		bool bLock_1 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){	
			if(!controller.PendingSwitch){
				bLock_0 = true;
			}
			bLock_1 = false;
			// While attacking, the character keeps turning toward the stored target each frame,
			// and its own height is kept so it only yaws.
			if(target!=null){
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")){
			if(!controller.PendingSwitch){
				bLock_0 = true;
			}
			bLock_1 = false;
			if(target!=null){
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")){
			
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")){
			if(!controller.PendingSwitch){
				bLock_0 = true;
			}
			bLock_1 = false;
			if(target!=null){
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2_1")){
			if(!controller.PendingSwitch){
				bLock_0 = true;
			}
			bLock_1 = false;
			if(target!=null){
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")){
			if(!controller.PendingSwitch){
				bLock_0 = true;
			}
			bLock_1 = false;
		}
		
		controller.bLock[0] = bLock_0;
		controller.bLock[1] = bLock_1;
		
		// While skill 3 is running (its timer is in the future), entering any animator state other
		// than skill_3, idle or run ends it. The timer is cleared locally first, so this condition
		// fails on the next frame and the end RPC is sent only once.
		if(PhotonNetwork.time < sTimer[3] ){
			if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.skill_3")){
				if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.idle")){
					if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.run")){
						sTimer[3] = 0;
						photonView.RPC("SendSkill_3_end", PhotonTargets.All, new object[]{transform.position.x,transform.position.z});
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs on every client. index picks this character's entry in effectChar for its sound clips.
	/// </summary>
	void animFuncManager(int index){
		AudioClip cT_0 = null;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(essw==999){
				essw = 0;
			}
			// The 0 and 0.1 values match exactly what PerformAttack writes: 0 selects the normal
			// attack clip a[0], and 0.1 selects the passive clip a[2].
			if(controller.anim.GetFloat("skill_0_count") == 0){
				cT_0 = GameManager.GetInst().effectChar[index].a[0];
			}else if(controller.anim.GetFloat("skill_0_count") == 0.1f){
				cT_0 = GameManager.GetInst().effectChar[index].a[2];
			}
		}
		
		// Each sObj[i] is shown while its skill's animator state plays or while sTimer[i] is still
		// in the future. The active flag is written only when it changes.
		bool sT_0 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")||PhotonNetwork.time<sTimer[0]){
			sT_0 = true;
		}
		if(sObj[0].active != sT_0){
			sObj[0].active = sT_0;
		}
		
		bool sT_1 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")||PhotonNetwork.time<sTimer[1]){
			sT_1 = true;
		}
		if(sObj[1].active != sT_1){
			sObj[1].active = sT_1;
		}
		bool sT_2 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")||PhotonNetwork.time<sTimer[2]){
			sT_2 = true;
		}
		if(sObj[2].active != sT_2){
			sObj[2].active = sT_2;
		}
		
		bool sT_3 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")||PhotonNetwork.time<sTimer[3]){
			sT_3 = true;
		}
		if(sObj[3].active != sT_3){
			sObj[3].active = sT_3;
		}
		
		// Returning to idle or run re-arms the sound latch, drops the current clip and clears
		// coolLock_a.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")
			||controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
			essw = 999;
			controller.effectSound.clip = null;
			coolLock_a = false;
		}
		
		// Plays the chosen clip from its start only while the latch is below 999, which is 0 right
		// after entering the attack state.
		if(cT_0!=null&&essw<999){
			essw = 1000;
			controller.effectSound.clip = cT_0;
			controller.effectSound.time = 0;	
			controller.effectSound.Play();				
		}
		
	}
	
	/// <summary>
	/// If an active marker already sits on targetTemp, nothing is sent. Otherwise every client is
	/// told to create one, with a random id from 100000 to 999998 (the upper bound of the int Range
	/// is exclusive) encoded by DataConverter. Type 1 means another player, type 2 means an Object,
	/// and any other tag is ignored.
	/// </summary>
	public void checkPassive(Transform targetTemp){
		bool sw = false;
		string uid = string.Empty;
		if(targetTemp!=null){
			for(int j=0; j<pList.Count; j++){
				if(pList[j] != null&&pList[j].gameObject.GetActive()){
					if(pList[j].target == targetTemp){
						sw = true;
						uid = pList[j].uid;
					}
				}
			}
			
			if(!sw){
				if(targetTemp.transform.tag == "player"){
					if(!targetTemp.transform.GetComponent<PlayerController>().view.isMine){
						photonView.RPC("SendPassive_create", PhotonTargets.All, new object[]{DataConverter.GetInst().e((object)UnityEngine.Random.Range(100000,999999)),1,targetTemp.GetComponent<PlayerController>().view.viewID});
						
					}
				}else if(targetTemp.transform.tag == "Object"){
					photonView.RPC("SendPassive_create", PhotonTargets.All, new object[]{DataConverter.GetInst().e((object)UnityEngine.Random.Range(100000,999999)),2,targetTemp.GetComponent<MobController>().view.viewID});
				}
			}
		}
	}
	
	[PunRPC]
	public void SendPassive_create(string uid, int targetType, int target, PhotonMessageInfo info){
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null){
			int index = 43;
			GameObject temp = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
			temp.transform.position = targetTemp.transform.position;
			temp.transform.parent = targetTemp.transform;
			pp_24_passive tempT = temp.GetComponent<pp_24_passive>();
			tempT.uid = uid;
			tempT.target = targetTemp;
			StartCoroutine(mpFalse2(temp, 5f, index));
			pList.Add(tempT);
		}
	}
	
	/// <summary>
	/// The last target picked by targetSearch. Update reads it to keep facing the target during
	/// attack and skill animations.
	/// </summary>
	public Transform target;
	
	/// <summary>
	/// A target carrying an active marker gets the passive bullet and skill_0_count 0.1; otherwise
	/// it gets the normal bullet and 0. If there is no target, or the target is the local player's
	/// own character, no bullet is sent, but the animation still plays and the cooldown still
	/// starts.
	/// </summary>
	public void PerformAttack() {
		
		target = controller.targetSearch(3);
		bool passiveSW = false;
		if(target!=null){
			for(int j=0; j<pList.Count; j++){
				if(pList[j] != null&&pList[j].gameObject.GetActive()){
					if(pList[j].target == target){
						passiveSW = true;
					}
				}
			}
		}
		if(passiveSW){
			controller.anim.SetFloat("skill_0_count",0.1f);
			if(target!=null){
				transform.LookAt(new Vector3(target.position.x,transform.position.y,target.position.z));
				if(target.transform.tag =="player"&&!target.transform.GetComponent<PlayerController>().view.isMine){
					photonView.RPC("SendAttack_passive", PhotonTargets.All, new object[]{1,target.GetComponent<PlayerController>().view.viewID});
				}else if(target.transform.tag =="Object"){
					photonView.RPC("SendAttack_passive", PhotonTargets.All, new object[]{2,target.GetComponent<MobController>().view.viewID});
				}
			}
		}else{
			controller.anim.SetFloat("skill_0_count",0);
			if(target!=null){
				transform.LookAt(new Vector3(target.position.x,transform.position.y,target.position.z));
				if(target.transform.tag =="player"&&!target.transform.GetComponent<PlayerController>().view.isMine){
					photonView.RPC("SendAttack", PhotonTargets.All, new object[]{1,target.GetComponent<PlayerController>().view.viewID});
				}else if(target.transform.tag =="Object"){
					photonView.RPC("SendAttack", PhotonTargets.All, new object[]{2,target.GetComponent<MobController>().view.viewID});
				}
			}
		}
		
		// state 2 lasts 0.25 seconds, after which s_A_excute resets it.
		controller.anim.Play("attack");
		controller.state = 2;
		Invoke("s_A_excute",0.25f);
	
		// The attack interval defaults to the decoded attack.sTime. If bfCheck returns an
		// AttackSpeedBuff value, the interval becomes 1 / (status[4] + buff). For example, 1.0 +
		// 0.25 gives 0.8 seconds before the next attack is allowed.
		string temp = controller.bfCheck(bf_type.AttackSpeedBuff);
		double attackSpeed = DataConverter.GetInst().d_double(controller.attack.sTime);
		if(temp.Length>0){
			attackSpeed = 1/(DataConverter.GetInst().d_float(controller.status[4].value[0])+DataConverter.GetInst().d_float(temp));
		}
		
		controller.attack.sTImer =  PhotonNetwork.time + attackSpeed;
	}
	
	
	/// <summary>
	/// Resets state only if it is still 2, so a state set by a later action is not overwritten.
	/// </summary>
	void s_A_excute(){
		if(controller.state == 2){
			controller.state = 0;
		}
	}
	
	
	[PunRPC]
	void SendAttack(int targetType, int target, PhotonMessageInfo info){
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null){
			if(pool[0].bulletPool == null){
				pool[0].bulletPool = new MemoryPool();
			}
			GameObject temp = pool[0].bulletPool.NewItem(bullet[0]);
			temp.transform.position = bulletPosition[0].position;
			temp.transform.rotation = Quaternion.Euler(new Vector3(0,transform.eulerAngles.y,0));
			
			temp.GetComponent<BulletController>().target = targetTemp;
			if(targetTemp.CompareTag("player")){
				temp.GetComponent<BulletController>().hitPosition = targetTemp.GetComponent<PlayerController>().rootObj;
			}else if(targetTemp.CompareTag("Object")){
				temp.GetComponent<BulletController>().hitPosition = targetTemp.GetComponent<MobController>().rootObj.transform;
			}
			
			temp.GetComponent<BulletController>().Skill = this;
		}
	}
	
	[PunRPC]
	void SendAttack_passive(int targetType, int target, PhotonMessageInfo info){
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null){
			if(pool[2].bulletPool == null){
				pool[2].bulletPool = new MemoryPool();
			}
			GameObject temp = pool[2].bulletPool.NewItem(bullet[2]);
			temp.transform.position = bulletPosition[0].position;
			temp.transform.rotation = Quaternion.Euler(new Vector3(0,transform.eulerAngles.y,0));
			
			temp.GetComponent<PassiveBulletController>().target = targetTemp;
			if(targetTemp.CompareTag("player")){
				temp.GetComponent<PassiveBulletController>().hitPosition = targetTemp.GetComponent<PlayerController>().rootObj;
			}else if(targetTemp.CompareTag("Object")){
				temp.GetComponent<PassiveBulletController>().hitPosition = targetTemp.GetComponent<MobController>().rootObj.transform;
			}
			
			temp.GetComponent<PassiveBulletController>().Skill = this;
		}
	}	
	
	[PunRPC]
	void SendAttack_passive_remove(int targetType, int target, PhotonMessageInfo info){
		Transform targetTemp = findTarget(targetType, target);
		if(targetTemp != null){
			for(int j=0; j<pList.Count; j++){
				if(pList[j] != null&&pList[j].gameObject.GetActive()){
					if(pList[j].target == targetTemp){
						pList[j].gameObject.SetActive(false);
					}
				}
			}
		}
	}	
	
	
	/// <summary>
	/// Jumps only from idle or run and when no switch is pending. It sets the vertical speed to 7
	/// and keeps the horizontal velocity unchanged.
	/// </summary>
	public void Jump() {
		if(controller.PendingSwitch==false){
			if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")||controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){ 
				controller.rigid.velocity = new Vector3(controller.rigid.velocity.x, 7f, controller.rigid.velocity.z);
				
			}
		}
	}	
	
	/// <summary>
	/// With no target, the facing direction comes from KeyInput.rotObj[1]: its local x and y
	/// offsets are added to the caster's world x and z. The cooldown starts immediately, while the
	/// projectile fires 0.3 seconds later.
	/// </summary>
	public void CastSkill0() {
		target = controller.targetSearch(3);
		if(target!=null){
			transform.LookAt(new Vector3(target.position.x,transform.position.y,target.position.z));	
		}else{
			Vector3 targetVec = new Vector3(transform.position.x+KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z+KeyInput.GetInst().rotObj[1].localPosition.y);
			transform.LookAt(targetVec);	
		}
		controller.anim.Play("skill_0");
		controller.state = 10;
		Invoke("s_0_excute",0.3f);
		controller.skillCool(0);
	} 
	
	/// <summary>
	/// The RPC is sent even if state has changed in the meantime; only the state reset is guarded.
	/// </summary>
	void s_0_excute(){
		if(controller.state == 10){
			controller.state = 0;
		}
		photonView.RPC("SendSkill_0", PhotonTargets.All, new object[]{transform.eulerAngles.y});
	}
	
	[PunRPC]
	void SendSkill_0(float y, PhotonMessageInfo info){
		if(pool[1].bulletPool == null){
			pool[1].bulletPool = new MemoryPool();
		}
		GameObject temp = pool[1].bulletPool.NewItem(bullet[1]);
		temp.transform.position =bulletPosition[1].position;
		temp.transform.rotation = Quaternion.Euler(new Vector3(0,y,0));
		temp.GetComponent<BulletSkill0>().p_24 = this;
	}
	
	[PunRPC]
	void SendSkill_0_hit(float x, float y, float z, PhotonMessageInfo info){
		int index = 42;
		GameObject temp = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
		temp.transform.position = new Vector3(x,y,z);
		
		StartCoroutine(mpFalse2(temp, 0.8f, index));
	}
	
	/// <summary>
	/// Searches a radius of 4 around the caster and marks only the first valid collider in array
	/// order. A player counts only during Playing, and only if it is not the local player's own and
	/// is either teamless or on another team. Any Object counts. sTimer[1] is then set one second
	/// ahead on all clients, which shows sObj[1].
	/// </summary>
	public void CastSkill1() {
		bool hitSW = false;
		Collider[] hitColliders = Physics.OverlapSphere (transform.position, 4f);
		for(int i=0; i<hitColliders.Length; i++){
			if(!hitSW){
				if(hitColliders[i].CompareTag("player")&&
					!hitColliders[i].transform.GetComponent<PhotonView>().isMine&&
					GameManager.GetInst().roomState == roomState.Playing){
					if(hitColliders[i].transform.GetComponent<PlayerController>().team == TeamSide.none
						||GameManager.GetInst().LocalPlayerController.team != hitColliders[i].transform.GetComponent<PlayerController>().team){
						checkPassive(hitColliders[i].transform);
						hitSW = true;
					}
				}
				
				if(hitColliders[i].CompareTag("Object")){
					checkPassive(hitColliders[i].transform);
					hitSW = true;
				}
			}
		}
		
		photonView.RPC("SendSkill_1", PhotonTargets.All, new object[]{PhotonNetwork.time+1});
	
		controller.skillCool(1);
	}
	
	[PunRPC]
	void SendSkill_1(double time, PhotonMessageInfo info){
		sTimer[1] = time;
	}
	
	[PunRPC]
	void SendSkill_1_passive(PhotonMessageInfo info){
		if(controller.view.isMine){
			controller.bfList.Add(bf_type.AttackSpeedBuff);
			int idx = 1;
			// Table cells are comma lists, one entry per level. With more than one entry the level
			// in sManager[idx] picks entry level-1, for example "5,10,15" at level 2 gives 10.
			// With a single entry that entry is used.
			string[] split = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idx]),",");
			
			double valueTemp = 0;
			if(split.GetLength(0) > 1){
				valueTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idx]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[idx])-1]);
			}else{
				valueTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idx]),",")[0]);
			}
			string value = DataConverter.GetInst().e(valueTemp);
			
			split = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[idx]),",");
			double timeTemp = 0;
			if(split.GetLength(0) > 1){
				timeTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[idx]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[idx])-1]);
			}else{
				timeTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[idx]),",")[0]);
			}
			
			controller.bfTimeList.Add(PhotonNetwork.time+timeTemp);
			controller.bfValueList.Add(value);
			
			
			controller.bfList.Add(bf_type.TimedBuff);
			
			split = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[idx]),",");
			
			valueTemp = 0;
			if(split.GetLength(0) > 1){
				valueTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[idx]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[idx])-1]);
			}else{
				valueTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[idx]),",")[0]);
			}
			value = DataConverter.GetInst().e(valueTemp);
			
			controller.bfTimeList.Add(PhotonNetwork.time+timeTemp);
			controller.bfValueList.Add(value);
			
			
		}
	}		
	
	/// <summary>
	/// Does nothing without a target, and no cooldown starts in that case. sObj[2]'s ParticleSkill2
	/// receives the target.
	/// </summary>
	public void CastSkill2() {
		target = controller.targetSearch(3);
		if(target!=null){
			transform.LookAt(new Vector3(target.position.x,transform.position.y,target.position.z));	
			sObj[2].GetComponent<ParticleSkill2>().target = target;
			controller.anim.Play("skill_2");
			controller.state = 12;
			
			controller.skillCool(2);
		}
	}
	
	[PunRPC]
	void SendSkill_2(double time, PhotonMessageInfo info){
		sTimer[2] = time;
	}
	
	/// <summary>
	/// Clears state only when it is 12 or 22.
	/// </summary>
	public void s_2_excute() {
		if(controller.state == 12||controller.state == 22){
			controller.state = 0;
		}
	}
	
	
	/// <summary>
	/// Skill 3 is a toggle. If the skill_3 float is 0, pressing starts the skill, and its end time
	/// is set 9999 seconds ahead so it lasts until SendSkill_3_end clears it. A second press while
	/// the float is 0.1 ends it at the current position.
	/// </summary>
	public void CastSkill3() {
		if(controller.anim.GetFloat("skill_3") == 0){
			controller.anim.Play("skill_3");
			controller.state = 13;
			Invoke("s_3_excute",0.35f);
			Invoke("s_3_excute2",1.6f);
			
			controller.skillCool(3);
			
			photonView.RPC("SendSkill_3", PhotonTargets.All, new object[]{PhotonNetwork.time + 9999f});
		}else{
			sTimer[3] = 0;
			photonView.RPC("SendSkill_3_end", PhotonTargets.All, new object[]{transform.position.x,transform.position.z});
		}
	}
	
	void s_3_excute(){
		if(controller.state == 13){
			controller.state = 0;
		}
	}
	/// <summary>
	/// Fires 1.6 seconds after the skill starts. If the skill is still on and state is idle (0), it
	/// sets state 1 for 0.3 seconds.
	/// </summary>
	void s_3_excute2(){
		if(controller.anim.GetFloat("skill_3") == 0.1f){
			if(controller.state == 0){
				controller.state = 1;
				Invoke("s_3_excute3",0.3f);
			}
		}
	}
	/// <summary>
	/// Resets state to 0 only while the skill is still on.
	/// </summary>
	void s_3_excute3(){
		if(controller.anim.GetFloat("skill_3") == 0.1f){
			controller.state = 0;
		}
	}
	
	[PunRPC]
	void SendSkill_3(double time, PhotonMessageInfo info){
		sTimer[3] = time;
		controller.anim.SetFloat("skill_3",0.1f);

		if(controller.view.isMine){
			controller.bfList.Add(bf_type.TimedBuff);
			controller.bfTimeList.Add(PhotonNetwork.time+9999f);
			
			
			int idx = 3;
			string[] split = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[idx]),",");
			
			float valueTemp = 0;
			if(split.GetLength(0) > 1){
				valueTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[idx]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[idx])-1]);
			}else{
				valueTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[idx]),",")[0]);
			}
			
			controller.bfValueList.Add(DataConverter.GetInst().e(valueTemp));
		}
	}	
	
	[PunRPC]
	void SendSkill_3_end(float x, float z, PhotonMessageInfo info){
		sTimer[3] = 0;
		controller.anim.SetFloat("skill_3",0);

		if(controller.view.isMine){
			controller.bfRemove(bf_type.TimedBuff);
		}
		
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[24].s3[1], transform.position, 1f);
		
		int index = 44;
		GameObject temp = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
		temp.transform.position = new Vector3(x,10f,z);
		
		StartCoroutine(mpFalse2(temp, 0.8f, index));
		
		
		// Only the owner deals damage. Unlike CastSkill1, this hits every valid player and every
		// Object within 3.5 of (x, 0, z), using the same team and room checks.
		if(controller.view.isMine){
			Collider[] hitColliders = Physics.OverlapSphere (new Vector3(x,0,z), 3.5f);
			for(int i=0; i<hitColliders.Length; i++){
				if(hitColliders[i].CompareTag("player")&&
					!hitColliders[i].transform.GetComponent<PhotonView>().isMine&&
					GameManager.GetInst().roomState == roomState.Playing){
					if(hitColliders[i].transform.GetComponent<PlayerController>().team == TeamSide.none
						||GameManager.GetInst().LocalPlayerController.team != hitColliders[i].transform.GetComponent<PlayerController>().team){
						
						
						int idxTemp = 3;
						string[] splitTemp = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idxTemp]),",");
						
						float valueTempTemp = 0;
						if(splitTemp.GetLength(0) > 1){
							valueTempTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idxTemp]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[idxTemp])-1]);
						}else{
							valueTempTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idxTemp]),",")[0]);
						}
						
						// Damage is the decoded cur_d2 times sv1[3] as a percent. For example, 200
						// × 150 × 0.01 gives 300.
						string valueTemp3 = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.cur_d2()) * valueTempTemp * 0.01f);
						string valueTemp2 = hitColliders[i].transform.GetComponent<PlayerController>().SendHitFunc(hitColliders[i].transform.GetComponent<PlayerController>().view.viewID, valueTemp3, 1, controller.apply3());
						
						// An empty result means nothing to heal from. Otherwise the heal is the
						// returned amount × status[6] / 100, so 300 with 10 heals 30, and only
						// when the heal is positive.
						if(valueTemp2.Length > 0){
							float valueTemp4 = DataConverter.GetInst().d_float(valueTemp2)*DataConverter.GetInst().d_float(controller.status[6].value[0])/100f;
							if(valueTemp4 > 0){
								controller.SendHealFunc(controller.view.viewID, DataConverter.GetInst().e(valueTemp4));
							}
						}
						
					}
				}
				
				if(hitColliders[i].CompareTag("Object")){
					
						
					int idxTemp = 3;
					string[] splitTemp = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idxTemp]),",");
					
					float valueTempTemp = 0;
					if(splitTemp.GetLength(0) > 1){
						valueTempTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idxTemp]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[idxTemp])-1]);
					}else{
						valueTempTemp = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[idxTemp]),",")[0]);
					}
					
					
					string valueTemp3 = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.cur_d2()) * valueTempTemp * 0.01f);
					
					
					string valueTemp2 = hitColliders[i].transform.GetComponent<MobController>().SendHitFunc(hitColliders[i].transform.GetComponent<MobController>().view.viewID, valueTemp3, controller.apply3());
					
					if(valueTemp2.Length > 0){
						float valueTemp4 = DataConverter.GetInst().d_float(valueTemp2)*DataConverter.GetInst().d_float(controller.status[6].value[0])/100f;
						if(valueTemp4 > 0){
							controller.SendHealFunc(controller.view.viewID, DataConverter.GetInst().e(valueTemp4));
						}
					}
				}
			}
		
		}
	}
	
	/// <summary>
	/// Returns a pooled particle after the delay. The coroutine runs on this component, so it stops
	/// if this object is disabled or destroyed before the delay ends.
	/// </summary>
	IEnumerator mpFalse2(GameObject obj, float time, int index){
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
	
	/// <summary>
	/// Scans every object with the given tag on each call, and the last matching view id wins. A
	/// player must also have an active owner. Returns null for an unknown type or when nothing
	/// matches.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform targetTemp = null;
		if(targetType == 1){
			GameObject[] FindGameObject = GameObject.FindGameObjectsWithTag("player");
			
			for(int i=0; i<FindGameObject.GetLength(0); i++){
				PlayerController FindTarget = FindGameObject[i].GetComponent<PlayerController>();
				if( FindTarget.view.isOwnerActive &&
					FindTarget.view.viewID == target){
					targetTemp = FindGameObject[i].transform;
				}
			}
		}else if(targetType == 2){
			GameObject[] FindGameObject = GameObject.FindGameObjectsWithTag("Object");
			
			for(int i=0; i<FindGameObject.GetLength(0); i++){
				MobController FindTarget = FindGameObject[i].GetComponent<MobController>();
				if(FindTarget.view.viewID == target){
					targetTemp = FindGameObject[i].transform;
				}
			}
		}
		
		return targetTemp;
	}
}
