/*
 * Runs one character's skills for a Photon-networked player. Every client applies the skin once
 * PlayerInfo[4] arrives, switches the skill effect objects in sObj and plays effect sounds based
 * on the animator state and the sTimer deadlines. Only the owning client reads KeyInput.keyValue
 * and starts an attack, jump, dash, skill one or ultimate once the matching controller cooldown
 * time has passed. Attack and skill one send target view IDs by RPC to all clients, and each
 * client resolves them with findTarget to launch a pooled bullet. The ultimate sends its absolute
 * end time into sTimer[3], which Update then uses on every client to show sObj[3].
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class PlayerSkills5 : Photon.MonoBehaviour {
	//General
	public PlayerController controller;
	/// <summary>
	/// Effect object per skill slot; Update and animFuncManager index slots 0 to 3, so at least
	/// four entries are expected.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// PhotonNetwork.time deadlines per slot: while the current time is below sTimer[i], that
	/// slot's effect is kept on even after its animation ends.
	/// </summary>
	public double[] sTimer;
	
	private bool[] sObjsw;
	private bool[] btnsw;
	
	/// <summary>
	/// Wrapping the MemoryPool in a serializable class lets each pool show as an Inspector entry;
	/// pool[0] serves attack bullets and pool[1] serves skill one bullets.
	/// </summary>
	[System.Serializable]
	public class Pool{
		public MemoryPool bulletPool = new MemoryPool();
	}
	public Pool[] pool;
	
	/// <summary>
	/// Prefabs and spawn points, matched to pool by index: 0 for attack, 1 for skill one.
	/// </summary>
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	
	//skin
	[System.Serializable]
	public class skillPosition{
		/// <summary>
		/// Per skin, the attach points for the sObj entries of the same index; a null entry leaves
		/// that effect object where it is.
		/// </summary>
		public GameObject[] position = new GameObject[4];
	}
	/// <summary>
	/// Indexed by skin number, like anim, rootObj and meshObj below.
	/// </summary>
	public skillPosition[] positionList;
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// Becomes true once setSkin has run; it stops the skin being applied again and enables
	/// animFuncManager.
	/// </summary>
	public bool skinSW = false;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	
	//cool__________________________________________
	public bool coolLock_a;
	//essw__________________________________________
	public int essw;
	
	//target
	public Transform target;
	
	//pasive
	public int s2Count;
	
	
	void Start(){
		// Must be on the same GameObject, since every other method here goes through controller.
		controller = transform.GetComponent<PlayerController>();
		
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		// A fresh array of zeros means every deadline starts in the past, so no slot effect is
		// forced on at start.
		sTimer = new double[sObj.GetLength(0)];
	}
	
	/// <summary>
	/// Enables only skinList[value] and disables every other skin, then rewires the controller to
	/// that skin's animator, mesh and root. If value matches no index, all skins end up disabled,
	/// yet skinSW is still set.
	/// </summary>
	void setSkin(int value){
		for(int i = 0 ; i < skinList.GetLength(0) ; i++){
			if(i == value){
				skinList[i].gameObject.active = true;
				
				
				// Moves each effect object under the chosen skin's attach point so that effects
				// follow that model.
				for(int j = 0; j < positionList[i].position.GetLength(0) ; j++){
					if(sObj[j] != null && positionList[i].position[j] != null){
						sObj[j].transform.parent = positionList[i].position[j].transform;
					}
				}
				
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
	
	void Update () {
		// PlayerInfo[0] is converted to the character index used into GameManager.effectChar for
		// sounds.
		if(controller.anim != null && skinSW){
			animFuncManager(Convert.ToInt32(controller.PlayerInfo[0]));
		}
		// PlayerInfo[4] holds the skin index as a string; it is applied once, on the first frame
		// it is non-empty.
		if(!skinSW && controller.PlayerInfo[4].Length > 0){
			setSkin(Convert.ToInt32(controller.PlayerInfo[4]));
		}
		// This block runs on every client, before the ownership check. The animator float "ult"
		// mirrors whether sObj[3] is on: it is set to 1 when the effect turns on and to 0 when it
		// turns off, so each change happens only once per ultimate window.
		if(PhotonNetwork.time < sTimer[3]){
			if(!sObj[3].active){
				if(controller.anim.GetFloat("ult") <= 0.7f){
					sObj[3].active = true;
					controller.anim.SetFloat("ult",1);
					
					//Recharge fire
					if(controller.view.isMine){
						// Only the owner sets the ultimate cooldown, and only when the stored
						// cooldown time has already passed, so an unexpired cooldown is never
						// extended.
						if(PhotonNetwork.time >= controller.skill[3].sTImer){
							double ck1 = 1;
							
							//cool
							if((DataConverter.GetInst().d_double(controller.status[7].value[0])) > 0 )
							{
								// status[7] acts as a percent reduction with a floor of 0.6. For
								// example, 25 gives 0.75, while 50 gives 0.5, which is raised to
								// 0.6.
								ck1 = 1 - (DataConverter.GetInst().d_double(controller.status[7].value[0]) / 100);
								if(ck1 < 0.6f){
									ck1 = 0.6f;
								}
							}
							int d = 3;
							// The sc[3] table entry is a comma-separated list with one value per
							// skill level. With several values, sManager[3] minus one selects the
							// value: "30,25,20" at level 2 gives 25. A single value applies to
							// every level.
							string[] list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[d]),",");
							
							double ct = 0;
							if(list.GetLength(0) > 1){
								ct = Convert.ToDouble( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[d]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[d])-1] );
							}else{
								ct = Convert.ToDouble( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[d]),",")[0] );
							}
							
							// For example, ct 20 and ck1 0.6 put the next ultimate 12 seconds
							// after the effect began.
							controller.skill[3].sTImer = PhotonNetwork.time + ct * ck1;
						}
					}
				}
			}
		}else{
			if(sObj[3].active){
				if(controller.anim.GetFloat("ult") > 0.7f){
					sObj[3].active = false;
					controller.anim.SetFloat("ult",0);
				}
			}
		}
		
		
		// Everything below runs only for the locally owned, living player.
		if(!controller.view.isMine) return;
		if(controller.deadsw) return;
		
		// keyValue carries at most one command per frame; the else-if chain starts at most one
		// action, checked against that action's cooldown.
		if(KeyInput.GetInst().keyValue.Equals("A")){
			if(PhotonNetwork.time >= controller.attack.sTImer){
				Attack();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("J")){
			// Jump has no cooldown here; Jump itself limits it to the idle and run states.
			Jump();
		}
		else if(KeyInput.GetInst().keyValue.Equals("0")){
			if(PhotonNetwork.time >= controller.skill[0].sTImer){
				Dash();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("1")){
			if(PhotonNetwork.time >= controller.skill[1].sTImer){
				SkillOne();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("3")){
			if(PhotonNetwork.time >= controller.skill[3].sTImer){
				UltimateSkill();
			}
		}
		// Cleared whether or not the action ran, so a key pressed during its cooldown is dropped,
		// not buffered.
		KeyInput.GetInst().keyValue = string.Empty;
		
		//-----------------------------------------------------
		bool bsw = false;
		// Recomputed every frame and written to controller.bLock[0] and [1]. Both return to false
		// as soon as the animator leaves attack, skill_0 and skill_1. skill_1 sets both regardless
		// of PendingSwitch, while attack and skill_0 set only bLock[0], and only when no switch is
		// pending.
		bool bsw2 = false;
		// While attacking or casting skill one, the character turns to face target on the
		// horizontal plane, keeping its own height.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(!controller.PendingSwitch){
				bsw = true;
			}
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")){
			if(!controller.PendingSwitch){
				bsw = true;
			}
		}else if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")){
			bsw = true;
			bsw2 = true;
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		}
		
		controller.bLock[0] = bsw;
		controller.bLock[1] = bsw2;
		//-----------------------------------------------------
	}
	
	
	/// <summary>
	/// essw is the sound gate. Idle or run sets it to 999, which blocks playback. The attack state
	/// turns 999 into 0, and skill 0 and skill 1 set it to 1 or 2. Playing a clip sets it to 1000.
	/// So the attack clip plays once per attack entered from idle or run. After a skill sound, essw
	/// stays at 1000, and an attack that follows without passing idle or run plays no clip.
	/// </summary>
	void animFuncManager(int index){
		AudioClip clip = null;
		
		//attack
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(essw == 999){
				essw = 0;
			}
			// This clip is chosen on every attack frame, but after the first play essw is 1000, so
			// the final check stops it from replaying.
			clip = GameManager.GetInst().effectChar[index].a[0];
		}
		
		//s_0
		bool bsw_0 = false;
		// A skill sound is chosen only while effectSound holds a different clip. After playing,
		// the clip matches, so the sound does not repeat until idle or run clears it.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0]){
			bsw_0 = true;
			
			//audio
			if(controller.effectSound.clip != GameManager.GetInst().effectChar[index].s0[0]){
				essw = 1;
				clip = GameManager.GetInst().effectChar[index].s0[0];
			}
		}
		// The active flag is written only when it differs, which avoids setting it again every
		// frame.
		if(sObj[0].active != bsw_0){
			sObj[0].active = bsw_0;
		}
		
		//s_1
		bool bsw_1 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1]){
			bsw_1 = true;
			
			//audio
			if(controller.effectSound.clip != GameManager.GetInst().effectChar[index].s1[0]){
				essw = 2;
				clip = GameManager.GetInst().effectChar[index].s1[0];
			}
		}
		if(sObj[1].active != bsw_1){
			sObj[1].active = bsw_1;
		}
		
		//s_2
		bool bsw_2 = false;
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2]){
			bsw_2 = true;
		}
		if(sObj[2].active != bsw_2){
			sObj[2].active = bsw_2;
		}
		
		// Returning to idle or run clears the current clip so that the next skill can play its
		// sound again.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
		controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
			essw = 999;
			controller.effectSound.clip = null;
			coolLock_a = false;
		}
		
		// When both skill slots qualify, skill 1's clip wins because it is assigned last.
		if(clip != null && essw < 999){
			essw = 1000;
			controller.effectSound.clip = clip;
			controller.effectSound.time = 0;
			controller.effectSound.Play();
		}
	}
	
	//////////////////////////////////////////////////////////////////////////////////function_s
	//A
	public void Attack(){
		// Attacking from a dash stops the dash's velocity immediately.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")){
			controller.rigid.velocity = Vector3.zero;
		}
		
		// The search radius of 3.0 is passed to controller.targetSearch; the result is stored for
		// the facing logic in Update.
		target = controller.targetSearch(3.0f);
		if(target != null){
			
			if(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[2]) > 0){
				// The counter goes up only on attacks that found a target and only when skill slot
				// 2 has a level above 0. Its value travels with the RPC, and the third attack
				// (count 3) shows the extra particle before the counter resets to 0.
				s2Count++;
			}
			
			// Targets are sent as a type (1 for player, 2 for mob) plus a view ID, because a
			// Transform cannot be passed by RPC. PhotonTargets.All includes this client, so the
			// bullet is spawned locally through the same path.
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				photonView.RPC("SendAttack",PhotonTargets.All,1,target.GetComponent<PlayerController>().view.viewID,s2Count);
			}
			else if(target.transform.tag == "Object"){
				photonView.RPC("SendAttack",PhotonTargets.All,2,target.GetComponent<MobController>().view.viewID,s2Count);
			}
					
			//pasive 2
			if(s2Count >= 3){
				s2Count = 0;
			}
		}
		
		// State 2 marks attacking; s_A_excute clears it after 0.2 s.
		controller.anim.Play("attack");
		controller.state = 2;
		Invoke("s_A_excute",0.2f);
		// The cooldown length is stored encoded and decoded with d_double before being added to
		// the current network time.
		controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(controller.attack.sTime);
	}
	
	void s_A_excute(){
		// The state is cleared only if it is still 2, so a state set by a later action is left
		// alone.
		if(controller.state == 2){
			controller.state = 0;
		}
	}
	
	/// <summary>
	/// Runs on every client. If the target view is not found locally, no bullet is spawned on that
	/// client.
	/// </summary>
	[PunRPC] void SendAttack(int targetType, int target, int count,PhotonMessageInfo info){
		Transform targetObj = findTarget(targetType,target);
		if(targetObj != null){
			if(pool[0].bulletPool == null){
				pool[0].bulletPool = new MemoryPool();
			}
			
			// The bullet is taken from pool[0] and placed at the muzzle, turned only around Y to
			// match the shooter's facing.
			GameObject bulletObj = pool[0].bulletPool.NewItem(bullet[0]);
			bulletObj.transform.position = bulletPosition[0].position;
			bulletObj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
			bulletObj.GetComponent<ParticleSkillBullet>().target = targetObj;
			if(targetObj.CompareTag("player")){
				bulletObj.GetComponent<ParticleSkillBullet>().hitPosition = targetObj.GetComponent<PlayerController>().rootObj;
			}else if(targetObj.CompareTag("Object")){
				bulletObj.GetComponent<ParticleSkillBullet>().hitPosition = targetObj.GetComponent<MobController>().rootObj.transform;
			}
			bulletObj.GetComponent<ParticleSkillBullet>().ownerSkill = this;
			// count is the s2Count sent by the attacker: 1 and 2 hide the particle object, and 3
			// shows it.
			if(count <= 2){
				bulletObj.GetComponent<ParticleSkillBullet>().particleObj.active = false;
			}else{
				bulletObj.GetComponent<ParticleSkillBullet>().particleObj.active = true;
			}
		}
	}
	
	//~~~~~~~~~~~~~~~
	//J
	public void Jump(){
		// A jump is allowed only from idle or run with no pending switch. It sets the vertical
		// speed to 7 and keeps the horizontal speed.
		if(controller.PendingSwitch == false){
			if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
			controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
				controller.rigid.velocity = new Vector3(controller.rigid.velocity.x, 7, controller.rigid.velocity.z);
			}
		}
	}
	
	//~~~~~~~~~~~~~~~
	//0
	public void Dash(){
		controller.anim.Play("skill_0");
		controller.state = 10;
		
		// The local x and y of KeyInput.rotObj[1] become world x and z offsets from the player,
		// giving the dash direction on the ground plane.
		Vector3 target = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
		transform.LookAt(target);
		
		controller.rigid.velocity = transform.forward * 7;
		
		//bf
		int d = 0;
		// The buff duration comes from table entry sv0[0], and the buff value from sv1[0], both
		// chosen by skill level as in the cooldown lookup.
		string[] list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[d]),",");
		
		double bt = 0;
		if(list.GetLength(0) > 1){
			bt = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[d]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[d])-1] );
		}else{
			bt = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[d]),",")[0] );
		}
		
		// bfList, bfTimeList and bfValueList are appended together, so one index describes one
		// buff: its type, its expiry in network time and its encoded value.
		controller.bfList.Add(bf_type.type_c3_s0);
		controller.bfTimeList.Add(PhotonNetwork.time + bt);
		
		list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[d]),",");
		
		if(list.GetLength(0) > 1){
			bt = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[d]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[d])-1] );
		}else{
			bt = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[d]),",")[0] );
		}
		
		controller.bfValueList.Add(DataConverter.GetInst().e(bt));
		// State 10 marks dashing and is cleared after 0.19 s unless another state has replaced it.
		Invoke("s_0_excute", 0.19f);
		
		controller.skillCool(0);
	}
	
	void s_0_excute(){
		if(controller.state == 10){
			controller.state = 0;
		}
	}
	
	//~~~~~~~~~~~~~~~
	//1
	public void SkillOne(){
		// Like Attack, it cancels a dash in progress and looks for a target within 3.0.
		if(controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")){
			controller.rigid.velocity = Vector3.zero;
		}
		
		target = controller.targetSearch(3.0f);
		controller.anim.Play("skill_1");
		controller.state = 11;
		Invoke("s_1_excute", 0.19f);
		
		// Without a target, the animation still plays and the cooldown still starts, but no
		// projectile is sent.
		if(target != null){
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				photonView.RPC("SendSkill_1",PhotonTargets.All,1,target.GetComponent<PlayerController>().view.viewID);
			}else if(target.transform.tag == "Object"){
				photonView.RPC("SendSkill_1",PhotonTargets.All,2,target.GetComponent<MobController>().view.viewID);
			}
		}
		
		controller.skillCool(1);
	}
	
	void s_1_excute(){
		if(controller.state == 11){
			controller.state = 0;
		}
	}
	
	/// <summary>
	/// Runs on every client; it is the same as SendAttack but uses pool[1] and SkillBullet3 and has
	/// no counter.
	/// </summary>
	[PunRPC] void SendSkill_1(int targetType, int target,PhotonMessageInfo info){
		Transform targetObj = findTarget(targetType,target);
		if(targetObj != null){
			if(pool[1].bulletPool == null){
				pool[1].bulletPool = new MemoryPool();
			}
			
			GameObject bulletObj = pool[1].bulletPool.NewItem(bullet[1]);
			bulletObj.transform.position = bulletPosition[1].position;
			bulletObj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
			bulletObj.GetComponent<SkillBullet3>().target = targetObj;
			if(bulletObj.GetComponent<SkillBullet3>().target.CompareTag("player")){
				bulletObj.GetComponent<SkillBullet3>().hitPosition = targetObj.GetComponent<PlayerController>().rootObj;
			}else if(bulletObj.GetComponent<SkillBullet3>().target.CompareTag("Object")){
				bulletObj.GetComponent<SkillBullet3>().hitPosition = targetObj.GetComponent<MobController>().rootObj.transform;
			}
			
			bulletObj.GetComponent<SkillBullet3>().ownerSkill = this;
		}
	}
	
	/// <summary>
	/// Scans every object with the matching tag; if several share the view ID, the last one found
	/// wins. Player targets must also have an active owner. Any targetType other than 1 or 2
	/// returns null.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform returnObj = null;
		if(targetType == 1){
			
			GameObject[] p = GameObject.FindGameObjectsWithTag("player");
			for(int i = 0 ; i < p.GetLength(0) ; i++){
				PlayerController playerController = p[i].GetComponent<PlayerController>();
				if(playerController.view.isOwnerActive && playerController.view.viewID == target){
					returnObj = p[i].transform;
				}
			}
		}else if(targetType == 2){
			
			GameObject[] p = GameObject.FindGameObjectsWithTag("Object");
			for(int i = 0 ; i < p.GetLength(0) ; i++){
				MobController mobController = p[i].GetComponent<MobController>();
				if(mobController.view.viewID == target){
					returnObj = p[i].transform;
				}
			}
		}
		
		return returnObj;
	}
	
	//~~~~~~~~~~~~~~~
	//3
	public void UltimateSkill(){
		//Recharge fire
		int d = 3;
		// The ultimate duration comes from sv0[3] at the current skill level.
		string[] list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[d]),",");
		
		double ct = 0;
		if(list.GetLength(0) > 1){
			ct = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[d]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[d])-1] );
		}else{
			ct = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[d]),",")[0] );
		}
		
		// The absolute end time is sent rather than a duration, so every client compares the same
		// deadline against the shared PhotonNetwork.time.
		photonView.RPC("SendSkill_3",PhotonTargets.All,(PhotonNetwork.time + ct));
		
		controller.skillCool(3);
	}
	
	[PunRPC] void SendSkill_3(double value,PhotonMessageInfo info){
		// This deadline drives the sObj[3] toggle and the cooldown start in Update on every
		// client.
		sTimer[3] = value;
		
		//bf
		if(controller.view.isMine){
			controller.bfList.Add(bf_type.type_ai);
			controller.bfTimeList.Add(value);
			
			int d = 3;
			string[] list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[d]),",");
			
			double bt = 0;
			if(list.GetLength(0) > 1){
				bt = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[d]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[d])-1] );
			}else{
				bt = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[d]),",")[0] );
			}
			
			controller.bfValueList.Add(DataConverter.GetInst().e(bt));
		}
	}
}
