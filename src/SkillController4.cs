/*
 * Runs one character's attack, jump and four skills in a Photon match. On the owning client,
 * Update turns the single KeyInput keyValue into at most one Perform* call per frame. Those
 * methods change local state and broadcast PunRPCs, and the RPCs make every client spawn pooled
 * projectiles or effects. axeCount, capped at 2, is shared with ArcParticle: PerformAxeSkill and
 * pickups raise it, while attacks and the downTimer decay lower it, and every change goes out
 * through SendSkill_0. Start must allocate sTimer and sObjsw before Update runs.
 */
using UnityEngine;
using System;
using System.Collections;

using LitJson;

using System.Collections.Generic;
using System.Net.Sockets;

using UnityEngine.SceneManagement;

using System.Text.RegularExpressions;

public class SkillController4 : Photon.MonoBehaviour {

	public PlayerController playerController;

	public GameObject[] sObj;
	/// <summary>
	/// Holds network times until which animFuncManager keeps each sObj shown. Indexes 0 and 1 are
	/// also set from RPC values, so remote clients follow the owner's timing.
	/// </summary>
	public double[] sTimer;
	bool[] sObjsw;
	bool[] btnsw;

	/// <summary>
	/// Gives each projectile type in bullet[] its own MemoryPool at the same index. Each RPC
	/// handler recreates the pool if it is null.
	/// </summary>
	[System.Serializable]
	public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool();
	}
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;

	/// <summary>
	/// Holds one entry per skin: position[j] is the attach point on that skin for sObj[j], and
	/// setSkin uses it.
	/// </summary>
	[System.Serializable]
	public class skillPosition
	{
		public GameObject[] position = new GameObject[4];
	}
	public skillPosition[] positionList;

	/// <summary>
	/// skinList, positionList, anim, meshObj, rootObj and axes are parallel per-skin arrays,
	/// selected by the integer in PlayerInfo[4].
	/// </summary>
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	public bool skinSW;

	public GameObject[] rootObj;
	public GameObject[] meshObj;

	/// <summary>
	/// Sizes sObjsw and sTimer from sObj. animFuncManager reads indexes 0 to 3, so sObj needs at
	/// least four entries.
	/// </summary>
	void Start(){
		playerController = transform.GetComponent<PlayerController>();

		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];

	}

	/// <summary>
	/// Activates only the skin at value and hides the rest. It reparents each sObj to that skin's
	/// attach point and hands PlayerController that skin's Animator, mesh and root. value must be a
	/// valid index into every per-skin array. Setting skinSW stops Update from calling this again
	/// and enables animFuncManager.
	/// </summary>
	void setSkin(int value){
		for(int i=0; i<skinList.GetLength(0); i++){
			if(i == value){
				skinList[i].gameObject.SetActive(true);

				// sObj needs at least as many entries as this skin's attach points; a null on
				// either side is skipped.
				for(int j=0; j<positionList[i].position.GetLength(0); j++){
					if(sObj[j] != null && positionList[i].position[j] != null){
						sObj[j].transform.parent = positionList[i].position[j].transform;
					}
				}

				playerController.anim = anim[i];
				transform.GetComponent<p_sync>().anim = playerController;
				playerController.skin = meshObj[i];
				playerController.rootObj = rootObj[i].transform;
			}
			else{
				skinList[i].gameObject.SetActive(false);
			}
		}
		skinSW = true;
	}

	public GameObject[] skinMap;

	[System.Serializable]
	public class axeTemp{
		public GameObject[] obj = new GameObject[2];
	}
	/// <summary>
	/// For each skin, obj[1] shows while at least one axe stack is held and obj[0] shows only with
	/// two.
	/// </summary>
	public axeTemp[] axes;

	void Update(){
		// Runs on every client, so remote characters also show effects and sounds driven by their
		// synced animator. PlayerInfo[0] picks the effectChar sound set.
		if(playerController.anim != null && skinSW){
			animFuncManager(Convert.ToInt32(playerController.PlayerInfo[0]));
		}
		if(!skinSW && playerController.PlayerInfo[4].Length > 0){
			setSkin(Convert.ToInt32(playerController.PlayerInfo[4]));
		}

		// Shows zero, one or two axe models from axeCount. While stacks remain, the owner loses
		// one each time downTimer passes, and each loss pushes downTimer 5 seconds further. A full
		// stack of 2 is therefore gone about 10 seconds after the last gain or spend.
		if(playerController.PlayerInfo[4].Length > 0){
			if(axeCount == 0){
				axes[Convert.ToInt32(playerController.PlayerInfo[4])].obj[1].SetActive(false);
				axes[Convert.ToInt32(playerController.PlayerInfo[4])].obj[0].SetActive(false);
			}
			else if(axeCount == 1){
				axes[Convert.ToInt32(playerController.PlayerInfo[4])].obj[1].SetActive(true);
				axes[Convert.ToInt32(playerController.PlayerInfo[4])].obj[0].SetActive(false);
				if(playerController.view.isMine){
					if(PhotonNetwork.time > downTimer){
						countdown();
					}
				}
			}
			else if(axeCount >= 2){
				axes[Convert.ToInt32(playerController.PlayerInfo[4])].obj[1].SetActive(true);
				axes[Convert.ToInt32(playerController.PlayerInfo[4])].obj[0].SetActive(true);
				if(playerController.view.isMine){
					if(PhotonNetwork.time > downTimer){
						countdown();
					}
				}
			}
		}

		// Everything below is input and locking for the owning client only, and none of it runs
		// while the character is dead.
		if (!playerController.view.isMine) {
			return;
		}

		if (playerController.deadsw) {
			return;
		}

		// The first matching key wins. Attack and skills 0 to 2 also wait for their
		// PlayerController cooldown, while skill 3 checks its own cooldown inside
		// PerformSkillThree.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= playerController.attack.sTImer){
			PerformAttack();
		}
		else if(KeyInput.GetInst().keyValue.Equals("J")){
			PerformJump();
		}
		else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= playerController.skill[0].sTImer){
			PerformAxeSkill();
		}
		else if(KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= playerController.skill[1].sTImer){
			PerformBuffSkill();
		}
		else if(KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= playerController.skill[2].sTImer){
			PerformSkillTwo();
		}
		else if(KeyInput.GetInst().keyValue.Equals("3")){
			PerformSkillThree();
		}
		// keyValue is cleared every frame, so a press that is not taken this frame, for example
		// during a cooldown, is dropped rather than queued.
		KeyInput.GetInst().keyValue = string.Empty;

		bool sw = false;
		bool sw2 = false;
		bool sw3 = true;
		//  어택 , 점프 , 스킬 0, 1, 2, 3, Idle , Run
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(!playerController.PendingSwitch){
				sw = true;
			}
			sw2 = false;
			if(target != null){
				this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
			}
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")){
			if(!playerController.PendingSwitch){
				sw = true;
			}
			sw2 = false;
			if(target != null){
				this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
			}
			sw3 = false;
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")){
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")){
			if(!playerController.PendingSwitch){
				sw = true;
			}
			sw2 = false;
			if(target != null){
				this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
			}
			sw3 = false;
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")){
			if(!playerController.PendingSwitch){
				sw = true;
			}
			sw2 = false;
		}


		playerController.bLock[0] = sw;
		playerController.bLock[1] = sw2;

		// The second-press button for skill 3 stays visible while skillThreeActive is true, and
		// s_3_excute_1 clears it.
		KeyInput.GetInst().secondSkillObj[3].SetActive(skillThreeActive);
		KeyInput.GetInst().secondSkillSprite[3].spriteName = "18_3_1";
	}

	/// <summary>
	/// Shows each sObj[k] while the animator is in skill_k or while PhotonNetwork.time is before
	/// sTimer[k]. SetActive is called only when the wanted state differs, and an effect can outlast
	/// its animation: sTimer[0] set to now + 1 keeps sObj[0] on for one second.
	/// </summary>
	void animFuncManager(int index){
		//  어택 , 점프 , 스킬 0, 1, 2, 3, Idle , Run
		AudioClip sound = null;
		// essw latches the attack sound. Idle or run sets it to 999, entering attack from 999
		// resets it to 0, and playing the clip sets it to 1000. The sound therefore plays once per
		// attack and not again until the character passes through idle or run.
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(essw == 999){
				essw = 0;
			}
			sound = GameManager.GetInst().effectChar[index].a[0];
		}
		bool sw = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0]){
			sw = true;
		}
		if(sObj[0].activeSelf != sw){
			sObj[0].SetActive(sw);
		}
		bool sw2 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1]){
			sw2 = true;
		}
		if(sObj[1].activeSelf != sw2){
			sObj[1].SetActive(sw2);
		}
		bool sw3 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2]){
			sw3 = true;
		}
		if(sObj[2].activeSelf != sw3){
			sObj[2].SetActive(sw3);
		}
		bool sw4 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3]){
			sw4 = true;
		}
		if(sObjsw[3]){
			playerController.anim.SetFloat("skill_3", 0.1f);
		}
		else{
			playerController.anim.SetFloat("skill_3", 0);
		}
		if(sObj[3].activeSelf != sw4){
			sObj[3].SetActive(sw4);
		}

		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || 
			playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
			// Returning to idle or run also clears the effect clip and coolLock_a.
			essw = 999;
			playerController.effectSound.clip = null;
			coolLock_a = false;
		}
		if(sound != null && essw < 999){
			essw = 1000;
			playerController.effectSound.clip = sound;
			playerController.effectSound.time = 0f;
			playerController.effectSound.Play();
		}



	}
	/// <summary>
	/// Holds axe stacks from 0 to 2. The owner changes it and SendSkill_0 copies it to the other
	/// clients.
	/// </summary>
	public int axeCount;
	/// <summary>
	/// Holds the network time after which the owner loses one stack. Every gain or spend resets it
	/// to now + 5.
	/// </summary>
	public double downTimer;


	public bool coolLock_a;
	public int essw;
	/// <summary>
	/// Holds the last targetSearch result from attack, skill 2 or skill 3, and Update keeps turning
	/// toward it during locking animations.
	/// </summary>
	public Transform target;

	/// <summary>
	/// Faces the found target and, if it is a remote player or an Object-tagged mob, asks every
	/// client to fire at it. With an axe stack it spends one and sends SendAttack_s0, otherwise it
	/// sends SendAttack. The animation and state 2 run even with no target. s_A_excute clears the
	/// state after 0.4 s, and the next attack opens after attack.sTime.
	/// </summary>
	public void PerformAttack(){
		target = playerController.targetSearch(3f);
		if(target != null){
			this.transform.LookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z));
		}
		if(target != null){
			// The target crosses the network as a type code (1 for player, 2 for mob) plus a view
			// ID, and findTarget resolves it again on each client.
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				if(axeCount > 0){
					countdown();
					photonView.RPC("SendAttack_s0", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
				}
				else{
					photonView.RPC("SendAttack", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
				}

			}
			else if(target.transform.tag == "Object"){
				if(axeCount > 0){
					countdown();
					photonView.RPC("SendAttack_s0", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
				}
				else{
					photonView.RPC("SendAttack", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
				}

			}
		}

		playerController.anim.Play("attack");
		playerController.state = 2;
		Invoke("s_A_excute", 0.4f);
		playerController.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(playerController.attack.sTime);
	}

	/// <summary>
	/// Resets state only if nothing else changed it during the 0.4 s delay.
	/// </summary>
	void s_A_excute(){
		if(playerController.state == 2){
			playerController.state = 0;
		}
	}

	/// <summary>
	/// Runs on every client. It resolves the target locally and fires a pooled HomingProjectile2
	/// from bulletPosition[0] along the current yaw, aimed at the target's root. If the target is
	/// not found on this client, nothing is spawned.
	/// </summary>
	[PunRPC]
	void SendAttack(int targetType, int target, PhotonMessageInfo info)
	{
		Transform temp = findTarget(targetType, target);
		if (temp != null)
		{
			if (pool[0].bulletPool == null)
			{
				pool[0].bulletPool = new MemoryPool();
			}

			GameObject tObj = pool[0].bulletPool.NewItem(bullet[0]);		
			tObj.transform.position = bulletPosition[0].position;
			tObj.transform.rotation = Quaternion.Euler(0.0f, transform.eulerAngles.y, 0.0f);		
			tObj.GetComponent<HomingProjectile2>().target = temp;
			if(temp.CompareTag("player")){
				tObj.GetComponent<HomingProjectile2>().hitPosition = temp.GetComponent<PlayerController>().rootObj;
			}
			else if(temp.CompareTag("Object")){
				tObj.GetComponent<HomingProjectile2>().hitPosition = temp.GetComponent<MobController>().rootObj.transform;
			}
			tObj.GetComponent<HomingProjectile2>().Owner = this;
		}
	}	

	/// <summary>
	/// Works like SendAttack but uses pool[1], bullet[1] and a Skill18Bullet, which is handed this
	/// controller through skill.
	/// </summary>
	[PunRPC]
	void SendAttack_s0(int targetType, int target, PhotonMessageInfo info)
	{
		Transform temp = findTarget(targetType, target);
		if (temp != null)
		{
			if (pool[1].bulletPool == null)
			{
				pool[1].bulletPool = new MemoryPool();
			}

			GameObject tObj = pool[1].bulletPool.NewItem(bullet[1]);		
			tObj.transform.position = bulletPosition[0].position;
			tObj.transform.rotation = Quaternion.Euler(0.0f, transform.eulerAngles.y, 0.0f);		
			tObj.GetComponent<Skill18Bullet>().target = temp;
			if(temp.CompareTag("player")){
				tObj.GetComponent<Skill18Bullet>().hitPosition = temp.GetComponent<PlayerController>().rootObj;
			}
			else if(temp.CompareTag("Object")){
				tObj.GetComponent<Skill18Bullet>().hitPosition = temp.GetComponent<MobController>().rootObj.transform;
			}
			tObj.GetComponent<Skill18Bullet>().skill = this;
			
		}
	}	

	/// <summary>
	/// Picks the random landing point once, within ±2 units of the character on x and z, and
	/// broadcasts it. All clients therefore launch the same arc from pos.
	/// </summary>
	public void Attack_s0_hit(Vector3 pos){
		float xx2 = this.transform.position.x + UnityEngine.Random.Range(-2f, 2f);
		float zz2 = this.transform.position.z + UnityEngine.Random.Range(-2f, 2f);
		
		photonView.RPC("SendAttack_s0_hit", PhotonTargets.All, pos.x, pos.z, xx2, zz2);
	}
	/// <summary>
	/// Sets up a pooled ArcParticle from (x, z) to (x2, z2), both ends at height 0.05. The
	/// velocities make it reach the end at timer 2 when value[2] is 1, and the vertical speed works
	/// out to exactly value[1] because both ends share a height. The prefab's value array must
	/// already be filled, since these lines read it.
	/// </summary>
	[PunRPC]
	void SendAttack_s0_hit(float x, float z, float x2, float z2, PhotonMessageInfo info)
	{
		GameObject tObj = GameManager.GetInst().addPool[23].particleObj.NewItem(GameManager.GetInst().addParticle[23]);
		tObj.transform.position = new Vector3(x, 0, z);
		tObj.transform.LookAt(new Vector3(x2, 0, z2));
		
		tObj.GetComponent<ArcParticle>().startPos = new Vector3(x, 0.05f, z);
		tObj.GetComponent<ArcParticle>().destPos = new Vector3(x2, 0.05f, z2);
		tObj.GetComponent<ArcParticle>().timer = 0f;
		tObj.GetComponent<ArcParticle>().velocityX = ((tObj.GetComponent<ArcParticle>().destPos.x - tObj.GetComponent<ArcParticle>().startPos.x)/2f);
		tObj.GetComponent<ArcParticle>().velocityZ = ((tObj.GetComponent<ArcParticle>().destPos.z - tObj.GetComponent<ArcParticle>().startPos.z)/2f);
		tObj.GetComponent<ArcParticle>().velocityY = ((tObj.GetComponent<ArcParticle>().destPos.y - tObj.GetComponent<ArcParticle>().startPos.y + 2f * tObj.GetComponent<ArcParticle>().value[1]) / 2f);
		
		tObj.GetComponent<ArcParticle>().owner = this;
		
		// The pool takes the particle back after 3 seconds even if it has not landed.
		StartCoroutine(mpFalse2(tObj, 3f, 23));
	}

	/// <summary>
	/// Returns obj to GameManager's addPool[index] after time seconds.
	/// </summary>
	public IEnumerator mpFalse2(GameObject obj, float time, int index){
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}


	/// <summary>
	/// Jumps only from idle or run with no PendingSwitch, setting vertical speed to 7 and keeping
	/// the horizontal speed.
	/// </summary>
	public void PerformJump(){
		if(!playerController.PendingSwitch){
			if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || 
			   playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
				playerController.rigid.velocity = new Vector3(playerController.rigid.velocity.x, 7f, playerController.rigid.velocity.z);
			}
		}
	}

	/// <summary>
	/// Adds a stack, capped at 2, restarts the 5-second decay and keeps sObj[0] shown for one
	/// second. It sends the count with sw=false, so no pickup effect plays. At axeCount 2 the count
	/// stays 2, but both timers still reset.
	/// </summary>
	public void PerformAxeSkill(){
		downTimer = PhotonNetwork.time + 5;
		axeCount = axeCount + 1;
		if(axeCount > 2){
			axeCount = 2;
		}
		
		sTimer[0] = PhotonNetwork.time + 1;
		photonView.RPC("SendSkill_0", PhotonTargets.All, PhotonNetwork.time + 1, axeCount, false, 0f, 0f);
		playerController.skillCool(0);
	}
	/// <summary>
	/// Serves gain, pickup and decay alike. sw=true plays the pickup effect and sound at (x, 1, z)
	/// on every client. Only non-owners copy time and stack, since the owner set its values before
	/// sending. Decay sends time 0, which ends any remaining sObj[0] display on those clients.
	/// </summary>
	[PunRPC]
	void SendSkill_0(double time, int stack, bool sw, float x, float z, PhotonMessageInfo info){
		if(sw){
			GameObject tObj = GameManager.GetInst().addPool[24].particleObj.NewItem(GameManager.GetInst().addParticle[24]);
			tObj.transform.position = new Vector3(x, 1f, z);
			StartCoroutine(mpFalse2(tObj, 1.0f, 24));
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].s0[3], transform.position);
		}
		if(!playerController.view.isMine){
			sTimer[0] = time;
			axeCount = stack;
		}
	}

	/// <summary>
	/// Removes one stack, never going below 0, restarts the 5-second decay and broadcasts the new
	/// count.
	/// </summary>
	void countdown(){
		downTimer = PhotonNetwork.time + 5;
		axeCount = axeCount - 1;
		if(axeCount < 0){
			axeCount = 0;
		}
		photonView.RPC("SendSkill_0", PhotonTargets.All, Convert.ToDouble(0f), axeCount, false, 0f, 0f); 
	}

	/// <summary>
	/// Reads four comma lists for skill 1 from the local player's character table row (sv0 to sv3).
	/// It broadcasts sv0 and sv2 as end times, and sv1 and sv3 encoded by DataConverter.e.
	/// </summary>
	public void PerformBuffSkill(){
		int tempIndex = 1;
		
		string[] vArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempIndex]), ",");
		double tv0 = 0f;
		// A list with more than one entry is indexed by level − 1, where the level comes from
		// sManager[1]; a single entry applies at any level. For example, "5,6,7" at level 2 gives
		// 6.
		if(vArray.GetLength(0) > 1){
			tv0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempIndex])-1]);
		}
		else{
			tv0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempIndex]), ",")[0]);
		}
		
		vArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempIndex]), ",");
		double tv1 = 0f;
		if(vArray.GetLength(0) > 1){
			tv1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempIndex])-1]);
		}
		else{
			tv1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempIndex]), ",")[0]);
		}
		
		vArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tempIndex]), ",");
		double tv2 = 0f;
		if(vArray.GetLength(0) > 1){
			tv2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tempIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempIndex])-1]);
		}
		else{
			tv2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tempIndex]), ",")[0]);
		}
		
		vArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tempIndex]), ",");
		double tv3 = 0f;
		if(vArray.GetLength(0) > 1){
			tv3 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tempIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempIndex])-1]);
		}
		else{
			tv3 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tempIndex]), ",")[0]);
		}

		// Times go out as absolute PhotonNetwork.time values, so every client's sTimer[1] ends at
		// the same moment.
		photonView.RPC("SendSkill_1", PhotonTargets.All, 
			PhotonNetwork.time + tv0, 
			PhotonNetwork.time + tv2, 
			DataConverter.GetInst().e(tv1), 
			DataConverter.GetInst().e(tv3));
		playerController.skillCool(1);
	}
	/// <summary>
	/// Every client sets sTimer[1] so that sObj[1] stays shown until the first end time. Only the
	/// owner queues the two buffs: a TimedBuff with value and value3, and an AttackSpeedBuff with
	/// value2 and value4. bfList, bfTimeList and bfValueList must stay aligned entry by entry.
	/// </summary>
	[PunRPC]
	void SendSkill_1(double value, double value2, string value3, string value4, PhotonMessageInfo info){
		sTimer[1] = value;
		if(playerController.view.isMine){
			playerController.bfList.Add(bf_type.TimedBuff);
			playerController.bfTimeList.Add(value);
			playerController.bfValueList.Add(value3);
			playerController.bfList.Add(bf_type.AttackSpeedBuff);
			playerController.bfTimeList.Add(value2);
			playerController.bfValueList.Add(value4);
		}
	}

	/// <summary>
	/// Faces the found target, or otherwise the direction that KeyInput.rotObj[1]'s local x and y
	/// give as world x and z. It then plays skill_2, and s_2_excute fires 0.25 s later.
	/// </summary>
	public void PerformSkillTwo(){

		target = playerController.targetSearch(3f);
		if(target != null){

			this.transform.LookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z));
		}
		else{
			Vector3 tVec = new Vector3(this.transform.position.x+ KeyInput.GetInst().rotObj[1].localPosition.x, 
				this.transform.position.y, 
				this.transform.position.z+ KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt(tVec);
		}

		playerController.anim.Play("skill_2");
		playerController.state = 12;
		Invoke("s_2_excute", 0.25f);

		playerController.skillCool(2);

	}

	/// <summary>
	/// Sends the yaw at firing time, so any turn toward target that Update makes during the delay
	/// carries into the shot.
	/// </summary>
	void s_2_excute(){
		if(playerController.state == 12){
			playerController.state = 0;
		}

		photonView.RPC("SendSkill_2", PhotonTargets.All, transform.eulerAngles.y);
	}

	/// <summary>
	/// Spawns a pooled Projectile on every client from bulletPosition[0], along the given yaw.
	/// </summary>
	[PunRPC]
	void SendSkill_2(float y, PhotonMessageInfo info)
	{
		if (pool[2].bulletPool == null)
		{
			pool[2].bulletPool = new MemoryPool();
		}
		
		GameObject tObj = pool[2].bulletPool.NewItem(bullet[2]);
		tObj.transform.position = bulletPosition[0].position;
		tObj.transform.rotation = Quaternion.Euler(0.0f, y, 0.0f);
		
		tObj.GetComponent<Projectile>().Owner = this;
	}

	/// <summary>
	/// Handles two presses. The first press needs the button hidden, no earlier SkillThreeBullet
	/// still active and the cooldown passed; it plays skill_3, fires after 0.4 s and opens the
	/// second press 0.5 s later. The second press, made while the button is shown, calls
	/// s_3_excute_1.
	/// </summary>
	public void PerformSkillThree(){
		if(KeyInput.GetInst().secondSkillObj[3].activeSelf){
			if(PhotonNetwork.time >= s3Delay){
				s_3_excute_1();
			}
		}
		else if(pb3Temp == null || !pb3Temp.gameObject.activeSelf){
			if(PhotonNetwork.time >= playerController.skill[3].sTImer){


				target = playerController.targetSearch(3f);
				if(target != null){
					
					this.transform.LookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z));
				}
				else{
					Vector3 tVec = new Vector3(this.transform.position.x+ KeyInput.GetInst().rotObj[1].localPosition.x, 
					                           this.transform.position.y, 
					                           this.transform.position.z+ KeyInput.GetInst().rotObj[1].localPosition.y);
					this.transform.LookAt(tVec);
				}




				playerController.anim.Play("skill_3");
				playerController.state = 13;
				Invoke("s_3_excute", 0.4f);
				skillThreeActive = true;
				s3Delay = PhotonNetwork.time + 0.5;
				playerController.skillCool(3);
			}
		}
	}

	/// <summary>
	/// Sends the yaw and a far limit 40 units ahead in the facing direction as the bullet's
	/// maxPosition.
	/// </summary>
	void s_3_excute(){
		if(playerController.state == 13){
			playerController.state = 0;
		}

		photonView.RPC("SendSkill_3", PhotonTargets.All, transform.eulerAngles.y, 
		                     transform.position.x + transform.forward.x * 40.0f, transform.position.z + transform.forward.z * 40.0f);
	}
	public bool skillThreeActive;
	public double s3Delay;
	public SkillThreeBullet pb3Temp;
	/// <summary>
	/// Spawns the SkillThreeBullet at the character's position and keeps it in pb3Temp, which both
	/// the second press and the next first press check.
	/// </summary>
	[PunRPC]
	void SendSkill_3(float y, float posx, float posz, PhotonMessageInfo info)
	{
		if (pool[3].bulletPool == null)
		{
			pool[3].bulletPool = new MemoryPool();
		}
		
		GameObject tObj = pool[3].bulletPool.NewItem(bullet[3]);
		tObj.transform.position = transform.position;
		tObj.transform.rotation = Quaternion.Euler(0.0f, y, 0.0f);
		tObj.GetComponent<SkillThreeBullet>().p_18 = this;
		tObj.GetComponent<SkillThreeBullet>().maxPosition = new Vector3(posx, 0f, posz);

		pb3Temp = tObj.GetComponent<SkillThreeBullet>();
	}

	/// <summary>
	/// Cuts the flight short at 4.5 units ahead of where the owner sees the bullet now. Sending
	/// that point gives every client the same stop.
	/// </summary>
	public void s_3_excute_1(){
		skillThreeActive = false;
		photonView.RPC("SendSkill_3_1", PhotonTargets.All, pb3Temp.transform.position.x + pb3Temp.transform.forward.x * 4.5f, pb3Temp.transform.position.z + pb3Temp.transform.forward.z * 4.5f);
	}
	[PunRPC]
	void SendSkill_3_1(float posx, float posz, PhotonMessageInfo info)
	{
		// A client with no spawned bullet ignores the update.
		if(pb3Temp != null){
			pb3Temp.maxPosition = new Vector3(posx, 0f, posz);
		}
	}

	/// <summary>
	/// Scans tagged objects for the view ID. A player must also have an active owner, while a mob
	/// only needs the ID. If several match, the last one wins; with no match the result is null.
	/// </summary>
	private Transform findTarget(int targetType, int target)
	{
		Transform temp = null;
		if (targetType == 1)
		{
			GameObject[] tempPlayer = GameObject.FindGameObjectsWithTag("player");
			
			for (int i = 0; i < tempPlayer.GetLength(0); ++i)
			{
				PlayerController t_ctr = tempPlayer[i].GetComponent<PlayerController>();
				if (t_ctr.view.isOwnerActive && (t_ctr.view.viewID == target))
				{
					temp = tempPlayer[i].transform;
				}
			}
		}
		else if (targetType == 2)
		{
			GameObject[] tempObject = GameObject.FindGameObjectsWithTag("Object");
			
			for (int i = 0; i < tempObject.GetLength(0); ++i)
			{
				MobController t_ctr = tempObject[i].GetComponent<MobController>();
				if (t_ctr.view.viewID == target)
				{
					temp = tempObject[i].transform;
				}
			}
		}
		return temp;
	}
}
