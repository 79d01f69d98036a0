/*
 * Runs one character's skills and skin in a Photon multiplayer match. Every client applies the
 * skin chosen in PlayerInfo[4], then mirrors animator state into the skill effect objects and
 * attack sounds; only the owning client reads the key singleton, starts actions and deals damage.
 * Each action plays an animation, sets a state code on PlayerController and uses Invoke to
 * schedule a delayed method that resolves the hit against the target from targetSearch and resets
 * the state. Skills 1 and 3 send an end time over RPC, which every client stores in sTimer to keep
 * the matching effect visible and to register a buff. Damage, healing, crowd control and sounds go
 * through PlayerController or MobController send methods, with skill numbers read from
 * TableManager's per-level lists.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;

public class p_5 : Photon.MonoBehaviour
{
	/// <summary>
	/// Fetched from the same GameObject in Start. Nearly every method reads animator, state, timers
	/// and stats through it, so Start must run before the rest of this class is used.
	/// </summary>
	public PlayerController p_ctr;         //가져오기(m3+1+5)
    /// <summary>
    /// Skill effect objects by skill number. animFuncManager reads indices 0 to 3, and setSkin
    /// moves index i under the chosen skin's position[i], so this array needs at least four
    /// entries.
    /// </summary>
    public GameObject[] sObj;   //스킬 (관측 목적)
    /// <summary>
    /// Per-skill end times in PhotonNetwork.time, sized to sObj in Start. An effect stays active
    /// while network time is below its entry, so an entry of 0 means only the animation state can
    /// show that effect.
    /// </summary>
    public double[] sTimer;     //스킬 (추가)(m1)
    bool[] sObjsw;              //스킬 (켬/끔 구분)(m3sm1)
    bool[] btnsw;				//버튼 (켬/끔 구분)(m3)

	public Pool[] pool;												//풀
	public GameObject[] bullet;										//총알
	public Transform[] bulletPosition;								//총알 발사 위치
	
	/// <summary>
	/// One entry per skin, indexed like skinList, anim, meshObj and rootObj. setSkin uses the same
	/// skin number for all five arrays.
	/// </summary>
	public skillPosition[] positionList;							//스킬 위치리스트
	public GameObject[] swordList;									//도우미 검
	public GameObject[] skinList;									//스킨 위치 2차원
	public Animator[] anim;											//스킨 별 애니메이션
	/// <summary>
	/// False until setSkin runs. Update checks it both to apply the skin a single time and to hold
	/// back animFuncManager until a skin has been chosen.
	/// </summary>
	public bool skinSW;												//스킨 전환
	public GameObject[] rootObj;		//얼굴 표정 관리
	public GameObject[] meshObj;		//스킨 표정 관리(의상)
	
	/// <summary>
	/// Cleared whenever the animator is in idle or run.
	/// </summary>
	public bool coolLock_a;											//애니메이션 싱크 고장낵


	/// <summary>
	/// Sound gate for the basic attack: 999 after idle or run, 0 once the attack state is reached
	/// from there, and 1000 after the clip has started. The clip therefore starts a single time per
	/// attack entry.
	/// </summary>
	public int essw;												//Effect Sound Switch


	/// <summary>
	/// Last result of targetSearch, overwritten by each action. The delayed hit methods use
	/// whatever it holds when they fire, and Update turns toward it during the attack and most
	/// skill states.
	/// </summary>
	public Transform target;				//타겟팅바꾸기
	

	/// <summary>
	/// Empowered basic attacks left under skill 3's buff. s_3 sets it to 3 and each empowered hit
	/// lowers it; the hit that finds it at 0 removes the buff. That gives four empowered hits while
	/// the buff lasts.
	/// </summary>
	public int s_3_count;   //스킬3 (연타횟수)
    [Serializable]
	public class Pool{											//풀 리스트
		public MemoryPool bulletPool = new MemoryPool();		//총알
	}
	[Serializable]
	public class skillPosition{
		public GameObject[] position = new GameObject[4];		//0(수집품)1(수류탄)2(세비지의 질주)3(깨달음의 중력)
	}





    /// <summary>
    /// Allocates the per-skill arrays once sObj has been filled from the Inspector. Every sTimer
    /// entry starts at zero.
    /// </summary>
    void Start()
	{
		p_ctr = transform.GetComponent<PlayerController> ();
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
	}
	/// <summary>
	/// Shows only skinList[value] and hides the others. For the chosen skin it moves each skill
	/// effect under the matching attach point and points PlayerController and p_sync at that skin's
	/// animator, mesh and root. A value outside the list hides every skin and leaves these
	/// references unchanged, but skinSW is still set.
	/// </summary>
	void setSkin(int value){
		for (int count0=0;count0<skinList.GetLength(0);count0++) {
			if(count0 == value){
				skinList[count0].gameObject.SetActive(true);
				for(int count1=0;count1<positionList[count0].position.GetLength(0);count1++){
					if(sObj[count1] != null && positionList[count0].position[count1] != null){
						// Parenting to the skin's attach point makes the effect follow the active
						// model. A null effect or null attach point keeps its current parent.
						sObj[count1].transform.parent = positionList[count0].position[count1].transform;
					}
				}
				p_ctr.anim = anim[count0];
				transform.GetComponent<p_sync> ().anim = p_ctr;
				p_ctr.skin = meshObj[count0];
				p_ctr.rootObj = rootObj[count0].transform;
			}else{
				skinList[count0].gameObject.SetActive(false);
			}
		}
		skinSW = true;
	}
    void Update()
	{
		// Runs on every client, before the ownership check, so remote copies also show skill
		// effects and play attack sounds.
		if (p_ctr.anim != null && skinSW) {
			animFuncManager (System.Convert.ToInt32(p_ctr.PlayerInfo[0]));
		}

		// The skin is applied once, when PlayerInfo[4] first holds a value; skinSW then stays true, so
		// later changes to PlayerInfo[4] are ignored and the animation/sound handling in line 82 only
		// starts after this.
		if (!skinSW && p_ctr.PlayerInfo[4].Length > 0) {
			// Convert.ToInt32 throws here if PlayerInfo[4] is not numeric text.
			setSkin(System.Convert.ToInt32(p_ctr.PlayerInfo[4]));
		}

		// Everything below this point is owner-only: input, actions and movement locks.
		if (!p_ctr.view.isMine)return;
		if (p_ctr.deadsw)return;
		// At most one action per frame, checked in this order. The basic attack and skills 0 to 3
		// each wait for their cooldown timer against network time; the jump has no timer.
		if (key.GetInst ().keyValue.Equals ("A") && PhotonNetwork.time >= p_ctr.attack.sTImer) {					//평타
			s_A ();
		} else if (key.GetInst ().keyValue.Equals ("J")) {															//점핑
			s_J ();
		} else if (key.GetInst ().keyValue.Equals ("0") && PhotonNetwork.time >= p_ctr.skill [0].sTImer) {			//스킬0 - 돌격등
			s_0 ();
		} else if (key.GetInst ().keyValue.Equals ("1") && PhotonNetwork.time >= p_ctr.skill [1].sTImer) {			//스킬1 - 수류탄
			s_1 ();
		} else if (key.GetInst ().keyValue.Equals ("2") && PhotonNetwork.time >= p_ctr.skill [2].sTImer) {			//스킬2 - 비기/질풍난무
			s_2 ();
		} else if (key.GetInst ().keyValue.Equals ("3") && PhotonNetwork.time >= p_ctr.skill [3].sTImer) {			//스킬3 - 시간가속기
			s_3 ();
		}
		// Cleared every frame whether or not an action ran, so a key pressed during a cooldown is
		// dropped rather than kept for later.
		key.GetInst ().keyValue = String.Empty;		//키값 초기화



		// Both locks are rebuilt from the animator state every frame, so they lift as soon as the
		// character leaves these states. bLock1 is set only during skill_1.
		bool bLock0 = false;
		bool bLock1 = false;
		if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack")) {		//평타
			// Movement is locked only on the ground; while PendingSwitch is set the player keeps air control
			// during the attack.
			if (!p_ctr.PendingSwitch) {
				bLock0 = true;
			}
			// Aims at the target's x and z but at the player's own height, so the character turns
			// only around the vertical axis.
			if(target != null){transform.LookAt (new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));}
		} else if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0")) {//스킬0 돌격 돌진(거리별)
			if (!p_ctr.PendingSwitch) {
				bLock0 = true;
			}
			if(target != null){transform.LookAt (new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));}
		} else if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0_1")) {//스킬0_1 돌격
			if (!p_ctr.PendingSwitch) {
				bLock0 = true;
			}
			if(target != null){transform.LookAt (new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));}
		} else if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1")) {//스킬1 수류탄
			if (!p_ctr.PendingSwitch) {
				bLock0 = true;
			}
			// Skill 1 also locks other skills and, unlike the other skill states, does not turn
			// toward the target.
			bLock1 = true;
		} else if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2")) {//스킬2 비기/질풍난무
			if (!p_ctr.PendingSwitch) {
				bLock0 = true;
			}
			if(target != null){transform.LookAt (new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));}
		} else if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {//스킬3 시간가속기
			if (!p_ctr.PendingSwitch) {
				bLock0 = true;
			}
		}
		p_ctr.bLock [0] = bLock0;	//움직임제한
		p_ctr.bLock [1] = bLock1;	//스킬제한

	}
	/// <summary>
	/// Runs on every client. index is the character number from PlayerInfo[0] and selects this character's
	/// sound set.
	/// </summary>
	void animFuncManager(int index){
		/* ------------------------------------------- >이펙트 사운드 설정
		 */
		AudioClip effectSound = null;
		/* ------------------------------------------- >평타
		 */
		if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack")) {
			// Coming from idle or run, the gate is reset to 0 so the clip below can play. From any
			// other state essw keeps its value.
			if(essw == 999){essw = 0;}
			effectSound = GameManager.GetInst().effectChar[index].a[0];
		}
        /* ------------------------------------------- >스킬0
         */
        bool sNow0 = false;
        // Each effect is on while its skill animation plays or while its sTimer end time is still
        // ahead of network time. The same rule repeats for skills 0 to 3.
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
        {
            sNow0 = true;
        }
		// Writes active only when it differs, so the object is not toggled every frame.
		if (sObj [0].active != sNow0) {sObj [0].active = sNow0;}
        /* ------------------------------------------- >스킬1
         */
        bool sNow1 = false;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
        {
            sNow1 = true;
        }
		if (sObj [1].active != sNow1) {sObj [1].active = sNow1;}
        /* ------------------------------------------- >스킬2
         */
        bool sNow2 = false;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
        {
            sNow2 = true;
        }
		if (sObj [2].active != sNow2) {sObj [2].active = sNow2;}
        /* ------------------------------------------- >스킬3
         */
        bool sNow3 = false;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
        {
            sNow3 = true;
        }
		if (sObj [3].active != sNow3) {sObj [3].active = sNow3;}

		// Idle or run stops the sound and rearms the gate. This state cannot match at the same
		// time as the attack state above.
		if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle") || p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")) {
			essw = 999;
            p_ctr.effectSound.clip = null;
            coolLock_a = false;
		}
		// Starts the attack clip and sets 1000, so later frames in the same attack skip it. An
		// attack entered straight from another attack or a skill, with no idle or run between,
		// finds essw at 1000 and plays no clip.
		if (effectSound != null && essw < 999) {
			essw = 1000;
			p_ctr.effectSound.clip = effectSound;
			p_ctr.effectSound.time = 0f;
			p_ctr.effectSound.Play();
		}
	}
	/// <summary>
	/// Picks a target within 1.4 units, plays the attack with state 2, defers the hit by 0.2 s and
	/// sets the next allowed attack time. For example, an sTime that converts to 0.8 allows the
	/// next attack 0.8 s of network time later.
	/// </summary>
	public void s_A()		//평타
	{
        target = p_ctr.targetSearch(1.4f);
		p_ctr.anim.Play ("attack");
		p_ctr.state = 2;
		Invoke ("s_A_excute", 0.2f);
		p_ctr.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst ().d_double (p_ctr.attack.sTime);
	}
	/// <summary>
	/// Resolves the basic attack 0.2 s after s_A, against the target chosen then. Only another
	/// client's player or a tagged Object takes damage; any other target gets nothing, but the
	/// state reset below still runs.
	/// </summary>
	void s_A_excute(){
            if (target != null)
            {
                if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
                {
                    //타인 판별						--개인
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                    string hit = p_ctr.status[1].value[0];
					// With skill 3's buff present, bfCheck's result is read as a percentage of the
					// target's max_value0 and added to base damage. For example, base 50, max 1000
					// and 5 give 50 + 1000 × 5 × 0.01 = 100.
					if(p_ctr.bfCheck(bf_type.type_c5_s3).Length>0){
						hit = DataConverter.GetInst().e(DataConverter.GetInst().d_float(p_ctr.status[1].value[0])+(DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0())*DataConverter.GetInst().d_float(p_ctr.bfCheck(bf_type.type_c5_s3))*0.01f));
						target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"S","3",1);
						// The bonus still applies on the hit that finds the count at 0; that hit
						// then removes the buff.
						if(s_3_count <= 0){
							p_ctr.bfRemove(bf_type.type_c5_s3);
						}else{
							s_3_count -= 1;
						}
					}else{
						target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"A","",1);
                    
					}
					// A non-empty result from SendHitFunc becomes self-healing of effect ×
					// status[6] / 100, for example 100 × 10 / 100 = 10. Zero or negative heals are
					// not sent.
					string effect = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, hit, 1,p_ctr.apply3());
					if(effect.Length>0){
						float heal = DataConverter.GetInst().d_float(effect)*DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100f;
						if(heal > 0){
							p_ctr.SendHealFunc(p_ctr.view.viewID,DataConverter.GetInst().e(heal));
						}
					}
                }
                else if (target.transform.tag == "Object")
                {
                    //환경판별(포탑)
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                    string hit = p_ctr.status[1].value[0];
					if(p_ctr.bfCheck(bf_type.type_c5_s3).Length>0){
						// Same formula as for players, using MobController's max_value0.
						// MobController.SendHitFunc is called without the extra 1 passed for
						// players.
						hit = DataConverter.GetInst().e(DataConverter.GetInst().d_float(p_ctr.status[1].value[0])+(DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0())*DataConverter.GetInst().d_float(p_ctr.bfCheck(bf_type.type_c5_s3))*0.01f));
						target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"S","3",1);
						if(s_3_count <= 0){
							p_ctr.bfRemove(bf_type.type_c5_s3);
						}else{
							s_3_count -= 1;
						}
					}else{
						target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(p_ctr.PlayerInfo[0]),"A","",1);
					}
					string effect = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, hit,p_ctr.apply3());
					if(effect.Length>0){
						float heal = DataConverter.GetInst().d_float(effect)*DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100f;
						if(heal > 0){
							p_ctr.SendHealFunc(p_ctr.view.viewID,DataConverter.GetInst().e(heal));
						}
					}
                }
            }
		// Resets only state 2, so a skill started during the 0.2 s delay keeps its own state.
		// bLock[2] is cleared unless PendingSwitch is set.
		if(p_ctr.state == 2)p_ctr.state = 0;
		if(!p_ctr.PendingSwitch)p_ctr.bLock[2] = false;
	}   
    /// <summary>
    /// Acts only when PendingSwitch is off and the animator is in idle or run. It replaces vertical
    /// speed with 7 and keeps horizontal speed.
    /// </summary>
    public void s_J()       //점핑
    {
		if (!p_ctr.PendingSwitch) {
			//점프
			if (p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle") || p_ctr.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")) {
				p_ctr.rigid.velocity = new Vector3 (p_ctr.rigid.velocity.x, 7f, p_ctr.rigid.velocity.z);
			}
		}
	}
	/// <summary>
	/// Dashes toward a target within 3 units, with speed scaled by distance. At distance 2 the
	/// speed is 2 × 2.3 = 4.6; with no target the dash goes straight ahead at 6.5.
	/// </summary>
	public void s_0()		//스킬0 이동|공격|돌격(돌진) 거리별
	{
		p_ctr.anim.Play ("skill_0");
		p_ctr.state = 10;
        target = p_ctr.targetSearch(3f);
        if (target != null)
        {
            // The skill 0 effect receives the target through its ps_5_0 component.
            sObj[0].GetComponent<ps_5_0>().target = target.gameObject;
			transform.LookAt (new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));

            p_ctr.rigid.velocity = transform.forward * (Vector3.Distance(transform.position, target.transform.position) * 2.3f);
        }else{
			p_ctr.rigid.velocity = transform.forward*6.5f;
		
		}

		// State 10 is cleared after 0.35 s, then state 20 after another 0.2 s, each only if it is
		// still current.
		Invoke ("s_0_excute", 0.35f);
		p_ctr.skillCool (0);
	}
	void s_0_excute(){
		if(p_ctr.state == 10)p_ctr.state = 0;

		Invoke ("s_0_1_excute", 0.2f);
	}
	void s_0_1_excute(){
		if(p_ctr.state == 20)p_ctr.state = 0;
	}
	/// <summary>
	/// Starts the grenade: state 11 for 0.19 s, plus an RPC giving every client, sender included,
	/// the same end time 0.75 s of network time ahead. s_1_attack waits the same 0.75 s before it
	/// searches again and deals damage.
	/// </summary>
	public void s_1()		//스킬1 수류탄
	{
        target = p_ctr.targetSearch(3f);

		p_ctr.anim.Play ("skill_1");
		p_ctr.state = 11;
		Invoke ("s_1_excute", 0.19f);
        // The end time is computed once by the sender, so every client stores the same value
        // instead of adding 0.75 to its own receive time.
        photonView.RPC("SendSkill_1", PhotonTargets.All, new object[] { PhotonNetwork.time + 0.75d });
        p_ctr.skillCool (1);
	}
	void s_1_excute(){
		if (p_ctr.state == 11)
			p_ctr.state = 0;
	}
	/// <summary>
	/// Runs on every client. It keeps sObj[1] visible until value and registers a type_c5_s1 buff
	/// with value 0 on this character in each client, whereas SendSkill_3 adds its buff only on the
	/// owner.
	/// </summary>
	[PunRPC]
    void SendSkill_1(double value, PhotonMessageInfo info)
    {
        sTimer[1] = value;						//스킬내부타이머
        p_ctr.bfList.Add(bf_type.type_c5_s1);					//버프타입
        p_ctr.bfTimeList.Add(value);			//버프시간
        p_ctr.bfValueList.Add("0");				//버프수치
    }
	/// <summary>
	/// Starts skill 2 with state 12. The hit lands 0.3 s later in s_2_excute, against the target
	/// found now within 3 units.
	/// </summary>
	public void s_2()		//스킬2 비기/질풍난무
	{
        target = p_ctr.targetSearch(3f);
		p_ctr.anim.Play ("skill_2");
        p_ctr.state = 12;
		Invoke ("s_2_excute", 0.3f);
		p_ctr.skillCool (2);
	}
	void s_2_excute(){
		if (target != null) {
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController> ().view.isMine) {
				//타인 판별						--개인
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
                int sIndex = 2;
                // Skill values are comma-separated per-level lists; with several entries the level
                // from sManager picks one (level 1 is index 0), with a single entry it applies at
                // every level. Values come from the local player's PlayerInfo[0], so only the owner
                // reaches this.
                String[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",");
                float sTempValue0 = 0;
                if (sTemp.GetLength(0) > 1)
                {
                    sTempValue0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
                }
                else
                {
                    sTempValue0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[0]);
                }
                sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",");
                float sTempValue1 = 0;
                if (sTemp.GetLength(0) > 1)
                {
                    sTempValue1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
                }
                else
                {
                    sTempValue1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[0]);
                }
                // Damage is sv0 plus sv1 percent of status[1]. For example, sv0 100, status 50 and
                // sv1 150 give 100 + 50 × 150 × 0.01 = 175.
                string hit = DataConverter.GetInst().e(sTempValue0 + (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * sTempValue1 * 0.01f));

				// Passes true as the last argument, where the basic attack passes apply3().
				string effect = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, hit,1,true);
				if(effect.Length>0){
					float heal = DataConverter.GetInst().d_float(effect)*DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100f;
					if(heal > 0){
						p_ctr.SendHealFunc(p_ctr.view.viewID,DataConverter.GetInst().e(heal));
					}
				}
				
				target.GetComponent<PlayerController> ().SendHitSoundFunc (target.GetComponent<PlayerController> ().view.viewID, System.Convert.ToInt32 (p_ctr.PlayerInfo [0]), "S", "2", 1);
                sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sIndex]), ",");
                float sTempValue2 = 0;
                if (sTemp.GetLength(0) > 1)
                {
                    sTempValue2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
                }
                else
                {
                    sTempValue2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sIndex]), ",")[0]);
                }
                sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]), ",");
                float sTempValue3 = 0;
                if (sTemp.GetLength(0) > 1)
                {
                    sTempValue3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
                }
                else
                {
                    sTempValue3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]), ",")[0]);
                }

                // Players also receive crowd control type_11, with sv2 and sv3 joined by a slash;
                // for example 1.5 and 30 become 1.5/30. Objects get no crowd control.
                target.transform.GetComponent<PlayerController> ().SendccFunc (target.transform.GetComponent<PlayerController> ().view.viewID, ccType.type_11,sTempValue2+"/"+sTempValue3);
			}else if (target.transform.tag == "Object") {
				//환경판별(포탑)
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				int sIndex = 2;
                String[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",");
                float sTempValue0 = 0;
                if (sTemp.GetLength(0) > 1)
                {
                    sTempValue0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
                }
                else
                {
                    sTempValue0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[0]);
                }
                sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",");
                float sTempValue1 = 0;
                if (sTemp.GetLength(0) > 1)
                {
                    sTempValue1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
                }
                else
                {
                    sTempValue1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[0]);
                }
                string hit = DataConverter.GetInst().e(sTempValue0 + (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * sTempValue1 * 0.01f));
                string effect = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, hit,true);
				if(effect.Length>0){
					float heal = DataConverter.GetInst().d_float(effect)*DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100f;
					if(heal > 0){
						p_ctr.SendHealFunc(p_ctr.view.viewID,DataConverter.GetInst().e(heal));
					}
				}
				target.GetComponent<MobController> ().SendHitSoundFunc (target.GetComponent<MobController> ().view.viewID, System.Convert.ToInt32 (p_ctr.PlayerInfo [0]), "S", "2", 1);
			}
		}
		// As in s_A_excute, the state is reset only if skill 2's code 12 is still current.
		if(p_ctr.state == 12)p_ctr.state = 0;
		if(!p_ctr.PendingSwitch)p_ctr.bLock[2] = false;
	}
	/// <summary>
	/// Sets an end time 8 s ahead and sends it to every client, resets s_3_count to 3 (four
	/// empowered basic attacks, per the field), and plays skill_3 with state 13 for 0.2 s.
	/// </summary>
	public void s_3()		//스킬3 시간가속기(공격속도 강화)
	{
        // Stored before the RPC so this client's effect turns on at once; the RPC writes the same
        // value again.
        sTimer[3] = PhotonNetwork.time + 8d;     //스킬내부타이머 온
        s_3_count = 3;
        photonView.RPC("SendSkill_3", PhotonTargets.All, new object[] { sTimer[3] });
		p_ctr.anim.Play ("skill_3");
		p_ctr.state = 13;
		Invoke ("s_3_excute", 0.2f);
		p_ctr.skillCool (3);
	}
	void s_3_excute(){
		if (p_ctr.state == 13) p_ctr.state = 0;
	}
	[PunRPC]
	void SendSkill_3(double value,PhotonMessageInfo info){
        sTimer[3] = value;						//스킬내부타이머
        if (p_ctr.view.isMine)
        {
            p_ctr.bfList.Add(bf_type.type_c5_s3);					//버프타입
            p_ctr.bfTimeList.Add(value);			//버프시간
            int sIndex = 3;
            // For example, an sv0 list of 4,6,8 at sManager level 3 uses index 2 and gives 8. A
            // single entry such as 6 is used at every level.
            String[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",");
            double sTempValue0 = 0;
            if (sTemp.GetLength(0) > 1)
            {
                sTempValue0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
            }
            else
            {
                sTempValue0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[0]);
            }
            sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",");
            double sTempValue1 = 0;
            if (sTemp.GetLength(0) > 1)
            {
                sTempValue1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
            }
            else
            {
                sTempValue1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[0]);
            }
            string tem = DataConverter.GetInst().e(sTempValue0+((DataConverter.GetInst().d_float(p_ctr.status[1].value[0])) * sTempValue1 * 0.009999999776482582f));
            p_ctr.bfValueList.Add(tem);			//버프수치
        }
	}


	/* --------------------------------------------------------> 스킬 유틸리티 
	 * */
	//스킬1 실행
	public IEnumerator s_1_attack(){
        yield return new WaitForSeconds(0.75f);
        // The sound plays at the player's position on every client; index 5 is a fixed character
        // slot, not PlayerInfo[0].
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[5].a[0], transform.position);
        if (p_ctr.view.isMine)
        {
            target = p_ctr.targetSearch(3f);
			if(target != null){
				// Checks ownership through the target's PhotonView, where the other hit code uses
				// PlayerController.view.
				if(target.CompareTag("player") && !target.transform.GetComponent<PhotonView>().isMine){
					int sIndex = 1;
					String[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",");
					float sInfo0 = 0;
					if (sTemp.GetLength(0) > 1)
					{
						sInfo0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
					}else{
						sInfo0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[0]);
					}
					sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",");
					float sInfo1 = 0;
					if (sTemp.GetLength(0) > 1)
					{
						sInfo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
					}else{
						sInfo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[0]);
					}
					// Same damage shape as skill 2, sv0 + status[1] × sv1 × 0.01, but read from
					// skill 1's table entries (sIndex 1).
					string dTemp0 = DataConverter.GetInst().e(sInfo0 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * sInfo1 * 0.01f);
					target.transform.GetComponent<PlayerController>().SendHitFunc(target.transform.GetComponent<PlayerController>().view.viewID, dTemp0,1,p_ctr.apply3());
					target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,5,"S","1",1);
					sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sIndex]), ",");
					float sInfo2 = 0;
					if (sTemp.GetLength(0) > 1)
					{
						sInfo2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
					}else{
						sInfo2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sIndex]), ",")[0]);
					}
					sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]), ",");
					float sInfo3 = 0;
					if (sTemp.GetLength(0) > 1)
					{
						sInfo3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
					}else{
						sInfo3 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]), ",")[0]);
					}
					// Players also get crowd control type_11 with sv2 and sv3 joined by a slash.
					// Objects receive only damage and sound.
					target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, sInfo2 + "/" + sInfo3);
				}else if(target.CompareTag("Object")){
					int sIndex = 1;
					String[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",");
					float sInfo0 = 0;
					if (sTemp.GetLength(0) > 1)
					{
						sInfo0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
					}else{
						sInfo0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]), ",")[0]);
					}
					sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",");
					float sInfo1 = 0;
					if (sTemp.GetLength(0) > 1)
					{
						sInfo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex]) - 1]);
					}else{
						sInfo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sIndex]), ",")[0]);
					}
					string dTemp0 = DataConverter.GetInst().e(sInfo0 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * sInfo1 * 0.01f);
					target.transform.GetComponent<MobController>().SendHitFunc(target.transform.GetComponent<MobController>().view.viewID, dTemp0,p_ctr.apply3());
					target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,5,"S","1",1);
				}
			}
        }
		// Runs whether or not anything was hit, so the animation and state change on every client
		// that runs this coroutine.
		p_ctr.anim.Play ("skill_0_1");
		p_ctr.state = 0;
	}


}
