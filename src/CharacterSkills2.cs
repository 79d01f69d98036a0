/*
 * Runs one networked player character's basic attack, jump and four skills, with Photon RPCs
 * replaying each action on every client. Update runs on all clients: it applies the skin once
 * PlayerInfo[4] is filled, then lets animFuncManager toggle effect objects and sounds. Only the
 * owning view goes on to read KeyInput.keyValue, dispatch to PerformBasicAttack, Jump or
 * UseSkill0-3, and set bLock. Each action plays an animation, sets p_ctr.state and Invokes a
 * delayed step that sends an RPC or applies damage; that step resets state only if no later action
 * has replaced it. testsw switches between two object and animator sets: passiveCheck fills pCount
 * to 100 to enter the "mount_on" set, and low HP leaves it through SendPassive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class CharacterSkills2 : Photon.MonoBehaviour {
	/// <summary>
	/// Filled in Start from the same GameObject; every method reads animators, rigidbody, state and
	/// stats through it.
	/// </summary>
	public PlayerController p_ctr;

	/// <summary>
	/// Per-skill effect objects, indexed 0 to 3 like the skills. animFuncManager switches them on
	/// and off, and sObj[3] also carries the Skill3Projectile2 that UseSkill3 aims.
	/// </summary>
	public GameObject[] sObj;
	
	/// <summary>
	/// Network times until which each sObj entry stays active even outside its animation state.
	/// Start reallocates it to the length of sObj, so inspector values are discarded.
	/// </summary>
	public double[] sTimer;
	bool[] sObjsw;
	
	bool[] btnsw;

	/// <summary>
	/// Weapon trail whose color Update sets each frame; fully transparent hides it.
	/// </summary>
	public Xft.XWeaponTrail sword;
	
	/// <summary>
	/// One entry per skin, giving the parents that setSkin attaches the sObj entries to.
	/// </summary>
	public skillPosition[] positionList;
	
	/// <summary>
	/// Per-skin parent for the sword trail; a null entry leaves the trail where it is.
	/// </summary>
	public GameObject[] swordList;
	
	public Pool[] pool; // 0 : s_0 / 1 : s_0
	
	public GameObject[] bullet; // 0 : s_0 / 1 : s_0

	public Transform[] bulletPosition; // 0 : s_0 / 1 : s_0
	
	/// <summary>
	/// Indexed by the skin number from PlayerInfo[4]; only the chosen entry stays active.
	/// </summary>
	public GameObject[] skinList;

	public Animator[] anim;
	
	public bool skinSW = false;
	
	/// <summary>
	/// rootObj and meshObj are per skin as well; setSkin hands the chosen pair to p_ctr.
	/// </summary>
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	
	/// <summary>
	/// Per-skin object sets. obj[0] and obj[1] are active outside testsw and obj[2] inside it.
	/// anim[0] drives the first form, and anim[2] with anim[3] drive the second. rootObj[0] and
	/// rootObj[2] match those forms.
	/// </summary>
	public ObjectList[] list;
	
	/// <summary>
	/// True while the obj[2]/anim[2] form is active. setSkin starts it true, SendPassive sets it on
	/// every client, and Update clears it when HP drops.
	/// </summary>
	public bool testsw = false;
	/// <summary>
	/// Raised to local y 400 in the testsw form and lowered to 240 outside it.
	/// </summary>
	public Transform barPosition;
	/// <summary>
	/// Per-skin end points that SendSkill_0_1 gives to the tracking bullet's line.
	/// </summary>
	public Transform[]s0Position;

	/// <summary>
	/// Set by s_3_excute 0.5 s after skill 3 starts. While it is set, Update pushes the character
	/// forward in the skill_3 state.
	/// </summary>
	public bool s3animsw = false; // 스킬3 사용가능 상태
	/// <summary>
	/// Only cleared here, whenever the animator is in idle or run.
	/// </summary>
	public bool coolLock_a = false;
	///////////////////pc용 변수//////////////////

	public int essw = 0;

	/// <summary>
	/// Set by targetSearch in the attack and skill methods. The delayed hit steps and Update's
	/// facing read it later, so it can be stale or null by then.
	/// </summary>
	public Transform target;
	
	/// <summary>
	/// Written to the "skill_0_count" animator float. 0 is a plain attack, 0.1 and 0.2 alternate
	/// during skill 1, and 0.3 is the finishing blow.
	/// </summary>
	public float attackCount = 0f;
	
	/// <summary>
	/// Holds the num of the tracking bullet between s_0_excute_2_1 and s_0_excute_2_2. A second
	/// call before the Invoke fires replaces it.
	/// </summary>
	int numTemp = 0;

	/// <summary>
	/// Stored as DataConverter.e output and read back with d_int. passiveCheck adds to it, and at
	/// 100 or more it triggers SendPassive(true).
	/// </summary>
	public string pCount = string.Empty; // 패시브 카운트

	/// <summary>
	/// s2Timer and s2Timer2 bound the window for the second use of skill 2: the time must be at
	/// least s2Timer2 and below s2Timer.
	/// </summary>
	public double s2Timer = 0;
	public double s2Timer2 = 0;
	
	/// <summary>
	/// Earliest network time at which UseSkill3 accepts a press again; set 1.2 s after the first
	/// stage.
	/// </summary>
	public double s3EnableTime = 0;
	/// <summary>
	/// True between the first stage of skill 3 and its follow-up attack.
	/// </summary>
	public bool s3Enable = false;
	/// <summary>
	/// Once set, stops the forward push Update applies in the skill_3_1 state.
	/// </summary>
	public bool Skill3Ended = false;

	public List<Skill0TrackingBullet> s0List = new List<Skill0TrackingBullet>(); // 스킬0 리스트
	
	/// <summary>
	/// Empowered attacks left after skill 1, in DataConverter.e form. UseSkill1 sets it to 4, and
	/// each landed attack lowers it while sObj[1] is active.
	/// </summary>
	public string s1Count = string.Empty;
	/// <summary>
	/// Stage of skill 2, compared as e("0"), e("1") or e("2"). UseSkill2 and Update move it between
	/// stages.
	/// </summary>
	public string s2more = string.Empty;
	/// <summary>
	/// The arrays are sized from sObj, so sObj must be assigned before play. pCount keeps any value
	/// it already has; s2more always restarts at stage 0.
	/// </summary>
	void Start(){
		p_ctr = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
		if(pCount.Length == 0)
		{
			pCount = DataConverter.GetInst().e("0");
		}
		s2more = DataConverter.GetInst().e("0");
		// 소드 분리
		list[0].obj[1].transform.parent = null;
	}
	/// <summary>
	/// Applies skin value once. The chosen skin's objects, effect parents and sword parent are set
	/// up and every other skin is hidden. It also sets testsw, so a character always starts in the
	/// obj[2]/anim[2] form.
	/// </summary>
	private void setSkin(int value){
		for(int i = 0; i < skinList.GetLength(0); i++){
			if(i == value){
				skinList[i].gameObject.active = true;
				
				// Walks this skin's position slots and skips a slot when either the effect or its
				// parent is null.
				for(int k = 0; k < positionList[i].position.GetLength(0); k++){
					if(sObj[k] != null && positionList[i].position[k] != null){
						sObj[k].transform.parent = positionList[i].position[k].transform;
					}
				}
				
				// Gives p_sync the PlayerController, which it keeps in its anim field.
				transform.GetComponent<p_sync>().anim = p_ctr;
				
				if(swordList[i] != null){
					sword.transform.parent = swordList[i].transform;
				}
				
				p_ctr.skin = meshObj[i];
				p_ctr.rootObj = rootObj[i].transform;
				
				testsw = true;
				
				// list에 0번스킨이 테스트 스킨
				list[i].obj[0].active = false;
				list[i].obj[1].active = false;
				list[i].obj[2].active = true;
				
				// anim2 is a second animator that PerformBasicAttack and SendPassive feed the same
				// parameters and states.
				p_ctr.anim = list[i].anim[2];
				p_ctr.anim2 = list[i].anim[3];
				
				barPosition.localPosition = new Vector3(0,400,0);
				// Only the owning client refreshes the shared KeyInput display.
				if(p_ctr.view.isMine)
				{
					KeyInput.GetInst().spCheck();
				}
			}else{
				// Every other skin is hidden together with all three of its object sets.
				skinList[i].gameObject.active = false;
				
				list[i].obj[0].active = false;
				list[i].obj[1].active = false;
				list[i].obj[2].active = false;
			}			
		}
		// Stops Update from calling setSkin again.
		skinSW = true;
	}
	/// <summary>
	/// Runs on every client. Effect and sound handling come first, then skin setup and the trail.
	/// Input, bLock, buttons and the HP check are owner-only.
	/// </summary>
	void Update () {
		if(p_ctr.anim != null && skinSW){
			// PlayerInfo[0] is the character index used to pick sound sets from
			// GameManager.effectChar.
			animFuncManager(System.Convert.ToInt32(p_ctr.PlayerInfo[0]));
		}
		
		// Waits until PlayerInfo[4] has arrived, then applies the skin once.
		if(!skinSW && p_ctr.PlayerInfo[4].Length > 0){
			setSkin(System.Convert.ToInt32(p_ctr.PlayerInfo[4]));
		}else{
			bool swTemp = false;
			// The trail is colored only outside testsw and only for empowered attacks. For
			// example, skill_0_count 0.3 gives orange at alpha 0.2, and 0 keeps the trail
			// transparent.
			if(!testsw && p_ctr.anim.gameObject.active){
				if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack") 
					&& p_ctr.anim.GetFloat("skill_0_count") >= 0.1f){
					swTemp = true;
				}
			}
			if(swTemp){
				sword.MyColor = new Color(1f,0.5f,0f,0.2f);	
			}else{
				sword.MyColor = new Color(0f,0f,0f,0f);
			}
		}
		// Everything below applies to the local player's own character only.
		if(!p_ctr.view.isMine){
			return;
		}
		if(p_ctr.deadsw){
			return;
		}
		
		// Basic attack, skill 0 and skill 1 check their cooldowns here. Skills 2 and 3 check
		// inside their methods because their second stages skip the cooldown.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= p_ctr.attack.sTImer){
			PerformBasicAttack();
		}
		else if(KeyInput.GetInst().keyValue.Equals("J")){
			Jump();
		}
		else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= p_ctr.skill[0].sTImer){
			UseSkill0();
		}
		else if(KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= p_ctr.skill[1].sTImer){
			UseSkill1();
		}
		else if(KeyInput.GetInst().keyValue.Equals("2")){
			UseSkill2();
		}
		else if(KeyInput.GetInst().keyValue.Equals("3")){
			UseSkill3();
		}
		// The key is cleared whether or not an action ran, so a press during cooldown is dropped
		// rather than queued.
		KeyInput.GetInst().keyValue = string.Empty;
		
		// 스턴, 경직, 넉백 판정
		bool btemp_0 = false;
		// btemp_0 goes to bLock[0] and is true in attack, skill, skill 3 and mount states unless
		// PendingSwitch. btemp_1 goes to bLock[1] and ends false in every branch.
		bool btemp_1 = false;
		
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			// Attack, skill_0 and skill_2 keep turning toward the stored target every frame of the
			// animation.
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			btemp_1 = false;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")){
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			btemp_1 = false;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")){
			
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")){
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			btemp_1 = false;
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")){
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			btemp_1 = false;
			// Velocity is overwritten each frame, so the dash keeps a constant 4.5 along the
			// facing.
			if(s3animsw){
				p_ctr.rigid.velocity = transform.forward * 4.5f;
			}
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_1")){
			// skill_3_1 keeps pushing until Skill3Ended is set by either end of skill 3.
			if(!Skill3Ended){
				p_ctr.rigid.velocity = transform.forward * 4.5f;
			}
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_attack")){
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			btemp_1 = false;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_end")){
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			btemp_1 = false;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.mount_on")
			|| p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.mount_off") ){
			
			if(!p_ctr.PendingSwitch){
				btemp_0 = true;
			}
			btemp_1 = false;
		}
		// Written every frame, so a lock set elsewhere lasts only until the next frame here.
		p_ctr.bLock[0] = btemp_0;
		p_ctr.bLock[1] = btemp_1;
		
		// 쿨타임 체크
		if(s3Enable && sObj[3].active && PhotonNetwork.time > s3EnableTime){
			// The skill 3 follow-up button shows only while s3Enable is set, its effect is active
			// and the 1.2 s lock has passed.
			KeyInput.GetInst().secondSkillObj[3].active = true;
			KeyInput.GetInst().secondSkillSprite[3].spriteName = "22_3_1";
		}else{
			KeyInput.GetInst().secondSkillObj[3].active = false;
		}
		
		// The skill 2 follow-up button shows during stage "2" before s2Timer. When the window
		// ends, the stage returns to "0", so an unused second use is lost.
		if(s2more.Equals(DataConverter.GetInst().e("2")) && PhotonNetwork.time < s2Timer){
			KeyInput.GetInst().secondSkillObj[2].active = true;
			KeyInput.GetInst().secondSkillSprite[2].spriteName = "22_2_1";
		}else if(KeyInput.GetInst().secondSkillObj[2].active){
			KeyInput.GetInst().secondSkillObj[2].active = false;
			s2more = DataConverter.GetInst().e("0");
		}
		
		// Leaving the testsw form at 30% HP or less. testsw is cleared locally first so only one
		// RPC is sent before it arrives.
		if(testsw && p_ctr.bar_hp.value <= 0.3f){
			testsw = false;
			transform.rotation = Quaternion.Euler(0f,UnityEngine.Random.Range(0f,360f),0f);
			photonView.RPC("SendPassive", PhotonTargets.All, false);
		}
	}
	
	/// <summary>
	/// Runs each frame on every client. It picks an attack sound from skill_0_count, keeps each
	/// sObj entry in step with its state or timer, and plays the clip at most once per attack.
	/// </summary>
	void animFuncManager(int index){
		AudioClip clipTemp = null;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")){
			// 이펙트 사운드 재생
			if(essw == 999){
				essw = 0;
			}
			// Exact float comparisons work because the compared values are the same literals
			// PerformBasicAttack writes. 0 uses the a set, and 0.1, 0.2 and 0.3 use s1 slots 0, 1
			// and 2.
			if(p_ctr.anim.GetFloat("skill_0_count") == 0f){
				clipTemp = GameManager.GetInst().effectChar[index].a[0];
			}else if(p_ctr.anim.GetFloat("skill_0_count") == 0.1f){
				clipTemp = GameManager.GetInst().effectChar[index].s1[0];
			}else if(p_ctr.anim.GetFloat("skill_0_count") == 0.2f){
				clipTemp = GameManager.GetInst().effectChar[index].s1[1];
			}else if(p_ctr.anim.GetFloat("skill_0_count") == 0.3f){
				clipTemp = GameManager.GetInst().effectChar[index].s1[2];
			}
		}
		
		// 각 사운드 object세팅
		bool booltemp = false;
		// Each sObj entry is active while its skill state plays or before its sTimer time. It is
		// written only on a change.
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")
			|| PhotonNetwork.time < sTimer[0]){
			booltemp = true;
		}
		if(sObj[0].active != booltemp){
			sObj[0].active = booltemp;
		}
		
		booltemp = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")
			|| PhotonNetwork.time < sTimer[1]){
			booltemp = true;
		}
		if(sObj[1].active != booltemp){
			sObj[1].active = booltemp;
		}
		
		booltemp = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")
			|| PhotonNetwork.time < sTimer[2]){
			booltemp = true;
		}
		if(sObj[2].active != booltemp){
			sObj[2].active = booltemp;
		}
		
		booltemp = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") 
			|| PhotonNetwork.time < sTimer[3]){
			booltemp = true;
		}
		if(sObj[3].active != booltemp){
			sObj[3].active = booltemp;
		}
		
		// Idle and run stop the effect sound and re-arm essw for the next attack.
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
			p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
			essw = 999;
			p_ctr.effectSound.clip = null;
			coolLock_a = false;
		}
		if(clipTemp != null && essw < 999){
			essw = 1000;
			p_ctr.effectSound.clip = clipTemp;
			p_ctr.effectSound.time = 0f;
			p_ctr.effectSound.Play();
		}
	}
	/// <summary>
	/// Adds value to pCount only outside testsw. For example, plain hits on players add 10 each, so
	/// ten hits reach 100 and send SendPassive(true) with a random facing.
	/// </summary>
	public void passiveCheck(string value){
		if(!testsw){
			pCount = DataConverter.GetInst().e(DataConverter.GetInst().d_int(pCount) + DataConverter.GetInst().d_int(value));
			KeyInput.GetInst ().stackLabel.text = "용기 : " + DataConverter.GetInst().d_string(pCount);
			
			if(DataConverter.GetInst().d_int(pCount) >= 100){
				transform.rotation = Quaternion.Euler(0f,UnityEngine.Random.Range(0f,360f),0f);
				photonView.RPC("SendPassive", PhotonTargets.All, true);
			}
		}
	}
	/// <summary>
	/// Switches every client between the two forms. false restores obj[0] and obj[1] with anim[0]
	/// and plays "mount_off". true enables obj[2] with anim[2] and anim[3] and plays "mount_on".
	/// The owner also resets pCount and the label, locks input briefly and heals on entry.
	/// </summary>
	[PunRPC]
	void SendPassive(bool swTemp, PhotonMessageInfo info){
		testsw = swTemp;
		if(testsw && p_ctr.view.isMine){
			KeyInput.GetInst ().stackLabel.text = string.Empty;
			KeyInput.GetInst ().spCheck();
			pCount = DataConverter.GetInst().e("0");
		}else if(!testsw && p_ctr.view.isMine){
			pCount = DataConverter.GetInst().e("0");
			KeyInput.GetInst ().stackLabel.text = "용기 : " + "0";
			KeyInput.GetInst ().spCheck();
		}
		if(!swTemp){			
			// All object and animator choices use the skin index from PlayerInfo[4], the same
			// index setSkin used.
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[0].active = true;
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[1].active = true;
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[2].active = false;
			p_ctr.anim = list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].anim[0];
			barPosition.localPosition = new Vector3(0,240,0);
			// obj[1] is moved to the character's position and yaw so it reappears where the form
			// change happened.
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[1].transform.position = this.transform.position;
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[1].transform.rotation = Quaternion.Euler(0f,this.transform.eulerAngles.y,0f);
			p_ctr.anim.Play("mount_off");
			p_ctr.rootObj = list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].rootObj[0].transform;
			p_ctr.state = 0;
			
			// Only the owner's rigidbody gets the push; other clients receive position through
			// sync.
			if(p_ctr.view.isMine){
				p_ctr.rigid.velocity = transform.forward * 6f;
			}
			if(p_ctr.view.isMine){
				KeyInput.GetInst ().shortlockTime = PhotonNetwork.time + 0.04f;
				Invoke("resetPress",0.8f);
			}
			// Uses sound set 22 directly rather than PlayerInfo[0], with a second clip Invoked 0.6
			// s later.
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].etc[2], this.transform.position, 1.0f);
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].etc[3], this.transform.position, 0.5f);
			
			Invoke("soundPassive0", 0.6f);
		}else{
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[0].active = false;
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[1].active = false;
			list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].obj[2].active = true;
			p_ctr.anim = list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].anim[2];
			p_ctr.anim2 = list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].anim[3];
			barPosition.localPosition = new Vector3(0,400,0);
			
			p_ctr.anim.Play("mount_on");
			p_ctr.anim2.Play("mount_on");
			p_ctr.rootObj = list[System.Convert.ToInt32(p_ctr.PlayerInfo[4])].rootObj[2].transform;
			p_ctr.state = 0;

			// Input is locked briefly and released by resetPress after 0.8 s.
			if(p_ctr.view.isMine){
				KeyInput.GetInst ().shortlockTime = PhotonNetwork.time + 0.04f;
				Invoke("resetPress",0.8f);
				// Heals half of max_value0. For example, a maximum of 1000 heals 500.
				p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(DataConverter.GetInst().d_float(p_ctr.max_value0()) * 0.5f));
			}
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].etc[5], this.transform.position, 1.0f);		
			Invoke("soundPassive1", 0.6f);
		}
	}
	void soundPassive0(){AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].etc[4], this.transform.position, 1.0f);}
	void soundPassive1(){AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].etc[6], this.transform.position, 1.0f);}
	/// <summary>
	/// Ends the short input lock and marks the joystick as pressed again.
	/// </summary>
	void resetPress()
	{
		KeyInput.GetInst().shortlockTime = 0;
		UIJoystick.GetInst ().mPressed = true;
	}
	/// <summary>
	/// True in any of the four skill 3 states. The attack and skills 0 to 2 return early on it so
	/// they cannot cut the dash short.
	/// </summary>
	bool s3Check(){
		bool bTemp = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")){
			bTemp = true;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_1")){
			bTemp = true;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_attack")){
			bTemp = true;
		}else if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_end")){
			bTemp = true;
		}
		return bTemp;
	}
	///////////////////////////패시브용 독립//////////////////////////
	// A 타격
	public void PerformBasicAttack(){
		// Searches 2.5 units outside testsw and 1.4 inside it. It sets skill_0_count, plays attack
		// and schedules the hit 0.25 s later. The cooldown is set from attack speed.
		if(s3Check()){return;}// 특수 조건에서 패시브 스킬 사용 방지
		
		if(!testsw){
			target = p_ctr.targetSearch(2.5f);
		}else{
			target = p_ctr.targetSearch(1.4f);
		}

		if(target != null){
			transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		}
		if(s1Count.Length == 0){
			s1Count = DataConverter.GetInst().e("0");
		}
		// After skill 1 sets s1Count to 4, landed hits give 4→0.1, 3→0.2, 2→0.1 and then 1→0.3. 0
		// gives a plain attack.
		if(DataConverter.GetInst().d_int(s1Count) > 1 && DataConverter.GetInst().d_int(s1Count) <= 4){
			if(attackCount == 0.1f){
				attackCount = 0.2f;
			}else{
				attackCount = 0.1f;
			}
		}else if(DataConverter.GetInst().d_int(s1Count) == 1){
			attackCount = 0.3f;
		}else{
			attackCount = 0f;
		}
		
		// A charge is used only while the skill 1 effect is active and a target exists. The 0.3
		// finishing blow also ends the buff on all clients.
		if(sObj[1].active && target != null){
			s1Count = DataConverter.GetInst().e(DataConverter.GetInst().d_int(s1Count) - 1);
			if(attackCount == 0.3f){
				photonView.RPC("SendSkill_1_remove", PhotonTargets.All, 0d);
			}
		}
		
		
		p_ctr.anim.SetFloat("skill_0_count", attackCount);
		if(p_ctr.anim2.gameObject.active){
			p_ctr.anim2.SetFloat("skill_0_count", attackCount);
		}
		p_ctr.anim.Play("attack");
		p_ctr.state = 2;
		
		// Plain and alternating attacks use s_A_excute; the 0.3 finishing blow uses the
		// table-driven s_A_excute_s1.
		if(attackCount != 0.3f){
			Invoke("s_A_excute",0.25f);
		}else{ // 종검은 딜레이 길게
			Invoke("s_A_excute_s1",0.25f);
		}
		// With the attack speed buff the cooldown is 1 / (status[4] + buff). For example, 1.0 +
		// 0.5 gives about 0.667 s. Otherwise attack.sTime is used.
		string bfValueTemp = p_ctr.bfCheck(bf_type.AttackSpeedBuff);
		double sTimeTemp = DataConverter.GetInst().d_double(p_ctr.attack.sTime);
		if(bfValueTemp.Length > 0){
			sTimeTemp = 1f / (DataConverter.GetInst().d_float(p_ctr.status[4].value[0]) + DataConverter.GetInst().d_float(bfValueTemp));
		}
		p_ctr.attack.sTImer = PhotonNetwork.time + sTimeTemp;
	}
	/// <summary>
	/// Runs on the owner 0.25 s after the attack. Other players and "Object" mobs take cur_d2
	/// damage. Any other target, including the player's own character, gets nothing.
	/// </summary>
	void s_A_excute(){
		if(target != null){
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				// 타격 데미지 정산
            	string damageTemp = p_ctr.cur_d2();

				// The hit sound is sent only for plain attacks; 0.1 and 0.2 attacks are silent
				// here.
				if(p_ctr.anim.GetFloat("skill_0_count") == 0f)
				{
					target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,
					System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"A",string.Empty, 1);	
				}
				
				string healTemp = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, damageTemp, 1, p_ctr.apply3());
			
				// Lifesteal is the amount returned by SendHitFunc times status[6] percent. For
				// example, 200 × 10 / 100 heals 20.
				if(healTemp.Length > 0){
					float tf = DataConverter.GetInst().d_float(healTemp) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
					if(tf > 0f){
						p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(tf));
					}
				}
				// Player hits add 10 to pCount and object hits add 2.
				passiveCheck(DataConverter.GetInst().e("10"));
			}else if(target.transform.tag == "Object"){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				// 타격 데미지 정산

				string damageTemp = p_ctr.cur_d2();

				if(p_ctr.anim.GetFloat("skill_0_count") == 0f)
				{
					target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,
					System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"A",string.Empty,1);	
				}
				
				string healTemp = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, damageTemp,p_ctr.apply3());
			
				if(healTemp.Length > 0){
					float tf = DataConverter.GetInst().d_float(healTemp) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
					if(tf > 0f){
						p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(tf));
					}
				}
				passiveCheck(DataConverter.GetInst().e("2"));
			}
		}
		// Resets state only if no newer action changed it, then releases bLock[2] unless a form
		// switch is pending.
		if(p_ctr.state == 2){
			p_ctr.state = 0;
		}
		if(!p_ctr.PendingSwitch){
			p_ctr.bLock[2] = false;
		}
	}
	/// <summary>
	/// Finishing blow of skill 1 on the owner. It reads effect 1 coefficients from the local
	/// character's table rows sv1, sv2 and sv3. It deals flat plus percent-of-target-maximum damage
	/// and spawns particle 36 on the target.
	/// </summary>
	void s_A_excute_s1(){
		if(target != null){
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				// 특수효과 계수 정산
				int i = 1;	// 해당하는 특수효과 번호
				// 스킬계수 정산
				string[] tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
				float special_1 = 0f;
				// A comma list holds one value per skill level, picked by sManager[1] - 1. A
				// single value applies to every level.
				if(tt.GetLength(0) > 1){
					special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
				}else{
					special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
				}

				// %체력 정산
				tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",");
				float special_2 = 0f;
				if(tt.GetLength(0) > 1){
					special_2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
				}else{
					special_2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[0]);
				}

				// %체력 정산
				tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",");
				float special_3 = 0f;
				if(tt.GetLength(0) > 1){
					special_3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
				}else{
					special_3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[0]);
				}

				// Damage = cur_d2 + special_1 + targetMax × (special_2 + status[1] × special_3 ×
				// 0.01) × 0.01. For example, 100 + 50 + 2000 × (5 + 200 × 10 × 0.01) × 0.01 = 650.
				string damageTemp = DataConverter.GetInst().e(DataConverter.GetInst().d_float(p_ctr.cur_d2()) + special_1
					+ (DataConverter.GetInst().d_float(target.transform.GetComponent<PlayerController>().max_value0())
					* ((special_2 + (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * special_3 * 0.01f)) * 0.01f)));

				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,
				System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"S","1", 3);	
				
				string healTemp = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, damageTemp, 1, p_ctr.apply3());
			
				if(healTemp.Length > 0){
					float tf = DataConverter.GetInst().d_float(healTemp) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
					if(tf > 0f){
						p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(tf));
					}
				}
				// The finishing blow adds 15 to pCount on players; the object branch adds nothing.
				passiveCheck(DataConverter.GetInst().e("15"));
			
				GameManager.GetInst().FuncAddParticle(36, target.GetComponent<PlayerController>().rootObj.transform.position, true);
			}else if(target.transform.tag == "Object"){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				// 특수효과 계수 정산
				int i = 1;	// 해당하는 특수효과 번호
				// 스킬계수 정산
				string[] tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
				float special_1 = 0f;
				if(tt.GetLength(0) > 1){
					special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
				}else{
					special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
				}

				// %체력 정산
				tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",");
				float special_2 = 0f;
				if(tt.GetLength(0) > 1){
					special_2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
				}else{
					special_2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[0]);
				}

				// %체력 정산
				tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",");
				float special_3 = 0f;
				if(tt.GetLength(0) > 1){
					special_3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
				}else{
					special_3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[0]);
				}
				string damageTemp = DataConverter.GetInst().e(DataConverter.GetInst().d_float(p_ctr.cur_d2()) + special_1
					+ (DataConverter.GetInst().d_float(target.transform.GetComponent<MobController>().max_value0())
					* ((special_2 + (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * special_3 * 0.01f)) * 0.01f)));

				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,
				System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"S","1",3);	
				
				string healTemp = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, damageTemp,p_ctr.apply3());
			
				if(healTemp.Length > 0){
					float tf = DataConverter.GetInst().d_float(healTemp) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
					if(tf > 0f){
						p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(tf));
					}
				}
				GameManager.GetInst().FuncAddParticle(36, target.GetComponent<MobController>().rootObj.transform.position, true);
			}
		}
		if(p_ctr.state == 2){
			p_ctr.state = 0;
		}
		if(!p_ctr.PendingSwitch){
			p_ctr.bLock[2] = false;
		}
		
	}
	// J 점프
	public void Jump(){
		// Jumps only from idle or run and outside a pending switch. It keeps horizontal velocity
		// and sets vertical speed to 7.
		if(!p_ctr.PendingSwitch){
			
			if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
				p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")){
				p_ctr.rigid.velocity = new Vector3(p_ctr.rigid.velocity.x, 7f, p_ctr.rigid.velocity.z);
			}
		}
	}
	
	///////////////////////////스킬용 상호작용//////////////////////////
	//0, 가시든 탁류
	public void UseSkill0(){
		// Faces a target within 3 units, or else the joystick direction, where rotObj[1] local x
		// and y map to world x and z. Outside testsw it fires a bullet and steps back. Inside
		// testsw it fires a tracking bullet instead.
		if(s3Check()){return;}// 특수 조건에서 패시브 스킬 사용 방지
		target = p_ctr.targetSearch(3f);
		
		if(!testsw){
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}else{
				Vector3 to = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
				transform.LookAt(to);
			}
			
			p_ctr.anim.Play("skill_0");
			p_ctr.state = 10;
			// The bullet is sent at 0.25 s and the backward push of 6.5 follows at 0.3 s.
			Invoke("s_0_excute",0.25f);
			Invoke("s_0_excute_1",0.3f);
			p_ctr.skillCool(0);
		}else{
			if(target != null){
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}else{
				Vector3 to = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
				transform.LookAt(to);
			}
			
			p_ctr.anim.Play("skill_0");
			p_ctr.state = 10;
			Invoke("s_0_excute_2",0.25f);
			p_ctr.skillCool(0);
		}
	}
	void s_0_excute(){
		// Spawns 1.5 units ahead; the receiver fixes the height at 0.5.
		photonView.RPC("SendSkill_0", PhotonTargets.All, transform.position.x + (transform.forward.x * 1.5f), transform.position.z + (transform.forward.z * 1.5f), transform.eulerAngles.y);
	}
	void s_0_excute_1(){
		if(p_ctr.state == 10){
			p_ctr.state = 0;
		}
		
		p_ctr.rigid.velocity = -transform.forward * 6.5f;
	}
	[PunRPC]
	void SendSkill_0(float px, float pz, float ry, PhotonMessageInfo info){
		// The pool is created on first use on each client.
		if(pool[0].bulletPool == null){
			pool[0].bulletPool = new MemoryPool();	
		}
		GameObject createBullet = pool[0].bulletPool.NewItem(bullet[0]);		
		createBullet.transform.position = new Vector3(px, 0.5f, pz);
		createBullet.transform.rotation = Quaternion.Euler(0f, ry, 0f);
		createBullet.GetComponent<Skill0Bullet2>().p_22 = this;
	}
	void s_0_excute_2(){
		if(p_ctr.state == 10){
			p_ctr.state = 0;
		}
		// The random num names this bullet on every client, because all of them receive the same
		// value through the RPC.
		photonView.RPC("SendSkill_0_1", PhotonTargets.All, transform.eulerAngles.y, UnityEngine.Random.Range(100000, 999999));
	}
	/// <summary>
	/// Spawns the tracking bullet at the character on every client. It has no target yet, and its
	/// line ends at the skin's s0Position. The bullet is listed in s0List so later RPCs can find it
	/// by num.
	/// </summary>
	[PunRPC]
	void SendSkill_0_1(float y, int num, PhotonMessageInfo info){
		if(pool[1].bulletPool == null){
			pool[1].bulletPool = new MemoryPool();	
		}
		GameObject createBullet = pool[1].bulletPool.NewItem(bullet[1]);		
		createBullet.transform.position = new Vector3(this.transform.position.x, 0.6f, this.transform.position.z);
		createBullet.transform.rotation = Quaternion.Euler(0f, y, 0f);
		createBullet.GetComponent<Skill0TrackingBullet>().p_22 = this;
		createBullet.GetComponent<Skill0TrackingBullet>().target = null;
		createBullet.GetComponent<Skill0TrackingBullet>().linePosition[1] = s0Position[System.Convert.ToInt32(p_ctr.PlayerInfo[4])];
		createBullet.GetComponent<Skill0TrackingBullet>().num = num;
		s0List.Add(createBullet.GetComponent<Skill0TrackingBullet>());
	}
	/// <summary>
	/// Resolves the hit target from its view ID and attaches it to every bullet with that num. It
	/// plays the hit sounds and hangs particle 35 on the target for 1 s. The owner also schedules
	/// the pull-back 1.8 s later.
	/// </summary>
	[PunRPC]
	void SendSkill_0_1_hit(int targetType, int target, int num, PhotonMessageInfo info){
		Transform tt = findTarget(targetType, target);
		for(int i = 0; i < s0List.Count; i++){
			if(s0List[i].num == num){
				s0List[i].target = tt;

				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s0[3], tt.position, 1.0f);
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s0[4], transform.position, 1.0f);
			
				if(p_ctr.view.isMine){
					s_0_excute_2_1(num);
				}
				int index = 35;
				GameObject createObj = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
				if(s0List[i].target.CompareTag("player")){
					createObj.transform.parent = s0List[i].target.GetComponent<PlayerController>().rootObj.transform;
				}else if(s0List[i].target.CompareTag("Object")){
					createObj.transform.parent = s0List[i].target.GetComponent<MobController>().rootObj.transform;
				}
				createObj.transform.localPosition = Vector3.zero;
				StartCoroutine(mpFalse2(createObj,1,index));
			}
		}
	}
	/// <summary>
	/// Delays the follow-up by 1.8 s; numTemp carries the bullet num across the Invoke.
	/// </summary>
	void s_0_excute_2_1(int num){
		Invoke("s_0_excute_2_2",1.8f);
		numTemp = num;
	}
	/// <summary>
	/// Plays skill_1 and removes the bullet on all clients, with damage applied by the owner.
	/// </summary>
	void s_0_excute_2_2(){
		p_ctr.anim.Play("skill_1");
		p_ctr.state = 11;
		Invoke("s_0_excute_2_3", 0.25f);
		photonView.RPC("SendSkill_0_1_remove", PhotonTargets.All, numTemp, true);
	}
	void s_0_excute_2_3(){
		if(p_ctr.state == 11){
			p_ctr.state = 0;
		}
	}
	/// <summary>
	/// Ends every active bullet with this num. If it has a target, the owner deals damage and crowd
	/// control, and every client shows particle 35. The bullet is then removed.
	/// </summary>
	[PunRPC]
	void SendSkill_0_1_remove(int num, bool poolSW, PhotonMessageInfo info){
		for(int i = 0; i < s0List.Count; i++){
			if(s0List[i].num == num && s0List[i].gameObject.active){
				if(s0List[i].target != null){
					if(p_ctr.view.isMine){
						if(s0List[i].target.transform.tag == "player" && !s0List[i].target.GetComponent<PlayerController>().view.isMine){

							int index = 0;	// 해당하는 스킬 번호
							// 스킬계수 정산
							string[] tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
							// Skill 0 coefficients come from rows sv0 and sv1, picked by level
							// sManager[0] - 1 the same way as the attack coefficients.
							float special_0 = 0f;
							if(tt.GetLength(0) > 1){
								special_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), 
									",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
							}else{
								special_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), 
									",")[0]);
							}

							tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
							float special_1 = 0f;
							if(tt.GetLength(0) > 1){
								special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), 
									",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
							}else{
								special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), 
									",")[0]);
							}
							// Damage = special_0 + status[1] × special_1 × 0.01. For example, 80 +
							// 200 × 50 × 0.01 = 180.
							string damageTemp = DataConverter.GetInst().e(special_0
								+ (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * special_1 * 0.01f));

							string healTemp = s0List[i].target.GetComponent<PlayerController>().SendHitFunc(s0List[i].target.GetComponent<PlayerController>().view.viewID, damageTemp, 1, p_ctr.apply3());
						
							if(healTemp.Length > 0){
								float tf = DataConverter.GetInst().d_float(healTemp) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
								if(tf > 0f){
									p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(tf));
								}
							}

							s0List[i].target.GetComponent<PlayerController>().SendHitSoundFunc(s0List[i].target.GetComponent<PlayerController>().view.viewID,
							System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"S","0", 5);	
							
							// Players receive two effects, type_7 and type_11 with its argument
							// string; mobs below receive only type_7.
							s0List[i].target.GetComponent<PlayerController>().SendccFunc(s0List[i].target.transform.GetComponent<PlayerController>().view.viewID,ccType.type_7, string.Empty);
							s0List[i].target.GetComponent<PlayerController>().SendccFunc(s0List[i].target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, "1.5/50");

						}else if(s0List[i].target.transform.tag == "Object"){
							int index = 0;	// 해당하는 스킬 번호
							// 스킬계수 정산
							string[] tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
							float special_0 = 0f;
							if(tt.GetLength(0) > 1){
								special_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), 
									",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
							}else{
								special_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), 
									",")[0]);
							}

							tt = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
							float special_1 = 0f;
							if(tt.GetLength(0) > 1){
								special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), 
									",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
							}else{
								special_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), 
									",")[0]);
							}
							string damageTemp = DataConverter.GetInst().e(special_0
								+ (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * special_1 * 0.01f));

							string healTemp = s0List[i].target.GetComponent<MobController>().SendHitFunc(s0List[i].target.GetComponent<MobController>().view.viewID, damageTemp, p_ctr.apply3());
						
							if(healTemp.Length > 0){
								float tf = DataConverter.GetInst().d_float(healTemp) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
								if(tf > 0f){
									p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(tf));
								}
							}

							s0List[i].target.GetComponent<MobController>().SendHitSoundFunc(s0List[i].target.GetComponent<MobController>().view.viewID,
							System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"S","0", 5);	
							
							s0List[i].target.GetComponent<MobController>().SendccFunc(s0List[i].target.transform.GetComponent<MobController>().view.viewID,ccType.type_7,string.Empty);
						}
					}
					int effectIndex = 35;
					GameObject createObj = GameManager.GetInst().addPool[effectIndex].particleObj.NewItem(GameManager.GetInst().addParticle[effectIndex]);
					if(s0List[i].target.CompareTag("player")){
						createObj.transform.parent = s0List[i].target.GetComponent<PlayerController>().rootObj.transform;
					}else if(s0List[i].target.CompareTag("Object")){
						createObj.transform.parent = s0List[i].target.GetComponent<MobController>().rootObj.transform;
					}
					createObj.transform.localPosition = Vector3.zero;
					StartCoroutine(mpFalse2(createObj,1,effectIndex));
				}
				// Runs whether or not the bullet had a target, so an untargeted bullet is still
				// removed.
				s0List[i].removeObj();
			}
		}
	}
	//1, 종극의 마수
	public void UseSkill1(){
		// Gives 4 empowered attacks and an attack speed buff of 0.5 for 4 s on every client, then
		// starts the cooldown.
		if(s3Check()){return;}// 특수 조건에서 패시브 스킬 사용 방지
		s1Count = DataConverter.GetInst().e("4");
		photonView.RPC("SendSkill_1", PhotonTargets.All, PhotonNetwork.time + 4, DataConverter.GetInst().e("0.5"));
		p_ctr.skillCool(1);
	}
	/// <summary>
	/// Sets the skill 1 effect timer and appends the buff to p_ctr's three parallel lists, so they
	/// stay aligned by index.
	/// </summary>
	[PunRPC]
	void SendSkill_1(double time, string value, PhotonMessageInfo info){
		sTimer[1] = time;
		
		p_ctr.bfList.Add(bf_type.AttackSpeedBuff);
		p_ctr.bfTimeList.Add(time);
		p_ctr.bfValueList.Add(value);
	}
	/// <summary>
	/// The sender passes 0, which ends the effect timer so sObj[1] turns off outside the skill_1
	/// state.
	/// </summary>
	[PunRPC]
	void SendSkill_1_remove(double time, PhotonMessageInfo info){
		sTimer[1] = time;
		p_ctr.bfRemove(bf_type.AttackSpeedBuff);
	}

	//2, 죽음이 스치고 간 자리
	public void UseSkill2(){
		// Works only in testsw. Stage "0" or "1" needs the cooldown, dashes at speed 9 and starts
		// the cooldown. Stage "2" dashes again without a cooldown inside the s2Timer2..s2Timer
		// window and returns to stage "0".
		if(s3Check()){return;}// 특수 조건에서 패시브 스킬 사용 방지
		target = p_ctr.targetSearch(3f);
		
		if(!testsw){
			msg_mg.GetInst().detail_info("탑승중 사용 가능", Color.red);
		}else{
			if(s2more.Equals(DataConverter.GetInst().e("0")) || s2more.Equals(DataConverter.GetInst().e("1"))){
				if(PhotonNetwork.time >= p_ctr.skill[2].sTImer){
					s2more = DataConverter.GetInst().e("1");
					
					if(target != null){
						transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
					}else{
						Vector3 to = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
						transform.LookAt(to);
					}
					p_ctr.rigid.velocity = transform.forward * 9f;
					p_ctr.anim.Play("skill_2");
					p_ctr.state = 12;
					
					Invoke("s_2_excute",0.25f);
					p_ctr.skillCool(2);
				}
			}else{
				if(s2more.Equals(DataConverter.GetInst().e("2")) 
					&& PhotonNetwork.time < s2Timer && PhotonNetwork.time >= s2Timer2){
					s2more = DataConverter.GetInst().e("0");

					if(target != null){
						transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
					}else{
						Vector3 to = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
						transform.LookAt(to);
					}
					p_ctr.rigid.velocity = transform.forward * 9f;
					p_ctr.anim.Play("skill_2");
					p_ctr.state = 12;
					
					Invoke("s_2_excute",0.25f);
				}
			}
		}
	}
	/// <summary>
	/// Clears state 12 only if no newer action has set another state.
	/// </summary>
	void s_2_excute(){
		if(p_ctr.state == 12){
			p_ctr.state = 0;
		}
	}
	/// <summary>
	/// Moves the character to (x, 0, z) and leaves particle 28 at both given points for 1.5 s.
	/// </summary>
	[PunRPC]
	void SendSkill_2(float x, float z, float x2, float z2, PhotonMessageInfo info){
		transform.position = new Vector3(x,0,z);
		
		int index = 28;
		GameObject createObj = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
		createObj.transform.position = new Vector3(x,0,z);
		StartCoroutine(mpFalse2(createObj,1.5f,index));
		
		createObj = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
		createObj.transform.position = new Vector3(x2,0,z2);
		StartCoroutine(mpFalse2(createObj,1.5f,index));
	}
	
	/// <summary>
	/// Returns a pooled particle to the same addPool index it was taken from, after the delay.
	/// </summary>
	IEnumerator mpFalse2(GameObject obj, float time, int index){
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
	
	//3, 운명의 그림자
	public void UseSkill3(){
        // Two presses in testsw. The first dashes and keeps sObj[3] active for 8 s. A later press,
        // after s3EnableTime, sends the projectile at a target within 4 units. With no target the
        // second press does nothing, and the skill stays armed.
        if(PhotonNetwork.time < s3EnableTime){
            return;
        }

		if(!testsw){
			msg_mg.GetInst().detail_info("탑승중 사용 가능", Color.red);
		}else{
			// Both flags are reset on every accepted press, including a second press that finds no
			// target.
			s3animsw = false;	// rigidbody 속도 초기화
			Skill3Ended = false;		
			
			if(!s3Enable){
				if(PhotonNetwork.time >= p_ctr.skill[3].sTImer){
					s3Enable = true;
					
					p_ctr.anim.Play("skill_3");
					p_ctr.state = 13;
					
					Invoke("s_3_excute",0.5f);
					photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + 8);
					// Blocks the second press for 1.2 s after the first.
					s3EnableTime = PhotonNetwork.time + 1.2f; // 해당 시간 이전에는 사용 불가
					p_ctr.skillCool(3);
				} 
			}else{
				Transform t = p_ctr.targetSearch(4f);
				if(t != null){
					sObj[3].GetComponent<Skill3Projectile2>().target = t;
	
					s3Enable = false;
					Skill3Ended = true;
					
					photonView.RPC("SendSkill_3_attack", PhotonTargets.All);
				}
			}
		}
	}
	/// <summary>
	/// Keeps sObj[3] active until the given time on every client.
	/// </summary>
	[PunRPC]
	void SendSkill_3(double time,PhotonMessageInfo info){
		sTimer[3] = time;
	}
	void s_3_excute(){
		s3animsw = true;
	}
	
	/// <summary>
	/// Public entry that ends the skill 3 dash early on all clients.
	/// </summary>
	public void s_3_excute_end(){
		Skill3Ended = true;
		photonView.RPC("SendSkill_3_end", PhotonTargets.All);
	}
	
	/// <summary>
	/// Plays skill_3_end and clears state 23 after 0.3 s; only the owner gets the forward push of
	/// 7.
	/// </summary>
	[PunRPC]
	void SendSkill_3_end(PhotonMessageInfo info){
		p_ctr.anim.Play("skill_3_end");
		p_ctr.state = 23;
		Invoke("s_3_excute_end2",0.3f);
		
		if(p_ctr.view.isMine){
			p_ctr.rigid.velocity = transform.forward * 7f;
		}
	}
	void s_3_excute_end2(){
		if(p_ctr.state == 23){
			p_ctr.state = 0;
		}
	}
	/// <summary>
	/// Plays skill_3_attack on every client and clears state 33 after 0.3 s if it is unchanged.
	/// </summary>
	[PunRPC]
	void SendSkill_3_attack(PhotonMessageInfo info){
		p_ctr.anim.Play("skill_3_attack");
		p_ctr.state = 33;
		Invoke("s_3_excute_attack",0.3f);
	}
	void s_3_excute_attack(){
		if(p_ctr.state == 33){
			p_ctr.state = 0;
		}
	}
	
	/// <summary>
	/// Type 1 scans tagged players whose owner is active, type 2 scans "Object" mobs, and any other
	/// type returns null. The last match wins, and a missing ID also returns null.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform tt = null;
		if(targetType == 1){ // player
			GameObject[] pList = GameObject.FindGameObjectsWithTag("player");
			for(int i = 0; i < pList.GetLength(0); i++){
				PlayerController temp = pList[i].GetComponent<PlayerController>();
				if(temp.view.isOwnerActive && temp.view.viewID == target){
					tt = pList[i].transform;
				}
			}
		}else if(targetType == 2){ // object
			GameObject[] pList = GameObject.FindGameObjectsWithTag("Object");
			for(int i = 0; i < pList.GetLength(0); i++){
				MobController temp = pList[i].GetComponent<MobController>();
				if(temp.view.viewID == target){
					tt = pList[i].transform;
				}
			}
		}
		return tt;
	}
	/// <summary>
	/// Each Pool owns one MemoryPool; the Send RPCs also recreate it if it is null.
	/// </summary>
	[System.Serializable]
    public class Pool
    {
		public MemoryPool bulletPool = new MemoryPool();
	}
	
	
	/// <summary>
	/// Four slots, one per sObj entry, matching the four skills.
	/// </summary>
	[System.Serializable]
    public class skillPosition
    {
		public GameObject[] position = new GameObject[4];
	}
	
	/// <summary>
	/// obj, rootObj and anim are indexed by form as described on the list field.
	/// </summary>
	[System.Serializable]
    public class ObjectList
    {
		public GameObject[] obj;
		public GameObject[] rootObj;
		public Animator[] anim;
	}
}
