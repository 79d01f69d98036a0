/*
 * Runs one networked character's basic attack, jump and four skills. Update first applies the skin
 * named by PlayerInfo[4] once, then every frame shows or hides the skill effect objects and plays
 * sounds to match the animator state. Only the owning client then reads the shared KeyInput key,
 * plays the animation, sets a temporary Controller.state and schedules delayed Invoke callbacks.
 * Those callbacks send Photon RPCs to all clients; each client spawns the projectile from its own
 * MemoryPool and resolves the target by view ID through findTarget. Effect components on sObj call
 * back in through s_1_bullet and s_3_create, and sTimer values set by RPC keep an effect visible
 * after its animation ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterSkills : Photon.MonoBehaviour
{
	public PlayerController Controller;

	//스킬오브젝트
	public GameObject[] sObj;
	/// <summary>
	/// Per-skill network time until which the matching sObj stays active even outside its animation
	/// state; Start resizes it to sObj's length. Index 1 is set by SendSkill_1 and zeroed by
	/// Skill1Effect.
	/// </summary>
	public double[] sTimer;
	/// <summary>
	/// Read at index 3 to choose the "skill_3" animator float; Start reallocates it to sObj's
	/// length.
	/// </summary>
	bool[] sObjsw = new bool[4];

	//스킬버튼
	bool[] btnsw = new bool[3];

	//오브젝트 풀
	public Pool[] pool;
	/// <summary>
	/// Holds one MemoryPool per projectile kind; pool[i] always spawns bullet[i] (0 attack, 1 skill
	/// 0, 2 skill 1 homing shot, 3 skill 2, 4 skill 3). Each RPC creates the pool if it is null
	/// before use.
	/// </summary>
	[System.Serializable] public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool();
	}

	//총알팩토리
	public GameObject[] bullet;

	//총알item
	public Transform[] bulletPosition;

	//스킨목록
	public skillPosition[] positionList;
	/// <summary>
	/// Anchor objects for one skin; setSkin moves sObj[j] under position[j] of the chosen skin.
	/// </summary>
	[System.Serializable] public class skillPosition
	{
		public GameObject[] position = new GameObject[4];
	}

	//무기목록
	public GameObject[] swordList;

	//스킨목록
	public GameObject[] skinList;

	//애니메이션목록
	public Animator[] anim;

	//스킨적용
	public bool skinSW;

	//스킬적용
	public GameObject[] rootObj;

	//스킨적용
	public GameObject[] meshObj;

	/// <summary>
	/// Weapon objects indexed by the skin number in PlayerInfo[4]; Update hides the current one
	/// during skill_0 and skill_2.
	/// </summary>
	public GameObject[] gusl;

	//공격쿨 적용
	public bool coolLock_a;

	//이펙트적용
	public int essw;

	//타겟
	public Transform target;

	//스킬4
	public int s3Count;
	/// <summary>
	/// Network time before which UseSkill3 ignores input; each dash sets it one second ahead.
	/// </summary>
	public double s3Delay;

	/// <summary>
	/// Sizes sObjsw and sTimer to sObj so the per-index checks in animFuncManager line up with the
	/// effect objects.
	/// </summary>
	void Start ()
	{
		Controller = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}

	//캐릭터 스킨 세팅
	void setSkin(int value)
	{
		// Only the skin at value is activated and all others hidden; for example value 1 with
		// three skins hides skins 0 and 2. The inner loop indexes sObj[j] for every anchor slot,
		// so sObj must be at least as long as each position array.
		int max = skinList.GetLength(0);
		for(int i=0;i<max;i++)
		{
			if(i == value)
			{
				skinList[i].gameObject.SetActive(true);
				int skillmax = positionList[i].position.GetLength(0);
				for(int j=0;j<skillmax;j++)
				{
					if(sObj[j] != null)
					{
						if(positionList[i].position[j] != null)
						{
							// Reparenting makes the skill effect follow the active skin's anchor.
							sObj[j].transform.parent = positionList[i].position[j].transform;
						}
					}
				}
				// Controller and p_sync are pointed at the chosen skin's animator, mesh and root
				// so later state checks and hit positions use that skin.
				Controller.anim = anim[i];
				transform.GetComponent<p_sync>().anim = Controller;
				Controller.skin = meshObj[i];
				Controller.rootObj = rootObj[i].transform;
			}
			else
			{
				skinList[i].gameObject.SetActive(false);
			}
		}
		// Once set, Update stops calling setSkin and starts calling animFuncManager.
		skinSW = true;
	}

	void Update ()
	{
		// Runs on every client, not only the owner, so remote copies show effects and sounds
		// driven by their own animator.
		if(Controller.anim != null && skinSW) //변경된 스킬 적용
		{
			animFuncManager(Convert.ToInt32(Controller.PlayerInfo[0]));
		}
		// Waits until the skin number has arrived in PlayerInfo[4] before the one-time skin setup.
		if(skinSW == false && Controller.PlayerInfo[4].Length > 0)
		{
			setSkin(Convert.ToInt32(Controller.PlayerInfo[4]));
		}

		if(!Controller.view.isMine) return;
		// Dead players ignore input. Below, attack, jump and skills 0 to 2 form one else chain, so
		// at most one of them runs per frame, each gated by its cooldown time compared with
		// PhotonNetwork.time.
		if(Controller.deadsw) return;

		//공격
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Controller.attack.sTImer)
		{
			PerformAttack();
		}
		else if(KeyInput.GetInst().keyValue.Equals("J"))
		{
			Jump();
		}
		
		//스킬1
		else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= Controller.skill[0].sTImer)
		{
			UseSkill0();
		}
		else if(KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= Controller.skill[1].sTImer)
		{
			UseSkill1();
		}
		else if(KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= Controller.skill[2].sTImer)
		{
			UseSkill2();
		}
		// Kept outside the chain because UseSkill3 applies its own s3Delay and cooldown checks for
		// both the first dash and the extra ones.
		if(KeyInput.GetInst().keyValue.Equals("3"))
		{
			UseSkill3();
		}
		// Consumes the key so it is not handled again on the next frame.
		KeyInput.GetInst().keyValue = string.Empty;
	


		//공격락
		bool l_1 = false;
		bool l_2 = false;
		bool sword = true;
		// Locks are rebuilt every frame from the base-layer state and written to
		// Controller.bLock[0] and [1]; the skill_1 branch sets nothing, so that skill leaves input
		// unlocked and the weapon visible.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) //공격동작
		{
			if(!Controller.PendingSwitch)l_1 = true; //공격락
			l_2 = false; //대쉬락

			if(target != null)
			{
				// Keeps facing the target during the attack, using the character's own height so
				// it only turns around the vertical axis.
				this.transform.LookAt(new Vector3(target.transform.position.x,this.transform.position.y,target.transform.position.z));
			}
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
		{
			if(!Controller.PendingSwitch)l_1 = true; //기본기락
			l_2 = false; //대쉬락

			if(target != null)
			{
				this.transform.LookAt(new Vector3(target.transform.position.x,this.transform.position.y,target.transform.position.z));
			}
			sword = false;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
		{
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
		{
			if(!Controller.PendingSwitch)l_1 = true; //기본기락
			l_2 = false; //대쉬락

			if(target != null)
			{
				this.transform.LookAt(new Vector3(target.transform.position.x,this.transform.position.y,target.transform.position.z));
			}
			sword = false;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
		{
			if(!Controller.PendingSwitch)l_1 = true; //기본기락
			l_2 = false; //대쉬락
		}


		//스킬락 적용
		Controller.bLock[0] = l_1;
		Controller.bLock[1] = l_2;

		//무기등장 (스킬에 따른)
		gusl[Convert.ToInt32(Controller.PlayerInfo[4])].SetActive(sword);


		//보조스킬 소유권 표시
		bool s3sw = false;
		// Slot 3 of the secondary skill UI is shown only while extra skill 3 dashes remain; after
		// the first dash s3Count is 2 and it shows, after two extra dashes it is 0 and it hides.
		if(s3Count > 0)s3sw = true;
		KeyInput.GetInst().secondSkillObj[3].SetActive(s3sw);
		KeyInput.GetInst().secondSkillSprite[3].spriteName = "16_3";
	}

	//애니메이션
	void animFuncManager(int index)
	{
		// index comes from PlayerInfo[0] and selects the effectChar sound set; ac stays null
		// unless the attack state is playing.
		AudioClip ac = null;
		//공격모션
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
		{
			//이펙트 사운드
			if(essw == 999)
			{
				essw = 0;
			}
			ac =  GameManager.GetInst().effectChar[index].a[0];
		}


		//스킬1
		bool sw_0 = false;
		// Each sObj[k] is active while the animator is in skill_k or network time is before
		// sTimer[k], so skill 1 can stay visible for its 5 second window after the animation ends.
		// Toggling the object is what fires the effect components' OnEnable sound and setup.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
		{
			sw_0 = true;
		}
		if(sObj[0].activeSelf != sw_0)
		{	
			sObj[0].SetActive(sw_0);
		}

		bool sw_1 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") ||  PhotonNetwork.time < sTimer[1])
		{
			sw_1 = true;
		}
		if(sObj[1].activeSelf != sw_1)
		{	
			sObj[1].SetActive(sw_1);
		}

		bool sw_2 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") ||  PhotonNetwork.time < sTimer[2])
		{
			sw_2 = true;
		}
		if(sObj[2].activeSelf != sw_2)
		{	
			sObj[2].SetActive(sw_2);
		}

		bool sw_3 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") ||  PhotonNetwork.time < sTimer[3])
		{
			sw_3 = true;
		}
		// With sObjsw[3] set the "skill_3" float is 0.1, otherwise 0.
		if(sObjsw[3])
		{
			Controller.anim.SetFloat("skill_3",0.1F);
		}
		else
		{
			Controller.anim.SetFloat("skill_3",0F);
		}
		if(sObj[3].activeSelf != sw_3)
		{	
			sObj[3].SetActive(sw_3);
		}





		// Returning to idle or run re-arms the attack sound by setting essw to 999 and clears the
		// clip.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")||Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
		{
			essw = 999;
			Controller.effectSound.clip = null;
			coolLock_a = false;
		}
		// essw is a one-shot latch: in the attack state a value of 999 becomes 0, the clip plays
		// and essw becomes 1000, and later attack frames neither reset nor replay it. A second
		// attack that starts without passing through idle or run therefore plays no sound.
		if(ac != null && essw < 999)
		{
			essw = 1000;
			Controller.effectSound.clip = ac;
			Controller.effectSound.time = 0F;
			Controller.effectSound.Play();
		}
	}





	//기본공격
	public void PerformAttack()
	{
		// target is the result of targetSearch with 3F and may be null; the animation and cooldown
		// below still run without a target.
		target = Controller.targetSearch(3F);

		//타켓을 바라보고 공격
		if(target != null)
		{
			this.transform.LookAt(new Vector3(target.position.x,this.transform.position.y,target.position.z));
		}

		if(target != null)
		{
			// Only a non-local player (type 1) or an "Object" (type 2) is sent, by view ID, so
			// each client can find its own copy of the target.
			if(target.transform.tag == "player" && target.GetComponent<PlayerController>().view.isMine != true)
			{
				photonView.RPC("SendAttack",PhotonTargets.All,new object[]{1,target.GetComponent<PlayerController>().view.viewID});
			}
			else if(target.transform.tag == "Object")
			{
				photonView.RPC("SendAttack",PhotonTargets.All,new object[]{2,target.GetComponent<MobController>().view.viewID});
			}
		}


		Controller.anim.Play("attack");
		// State 2 marks the attack; s_A_excute resets it to 0 after 0.3 s only if it is still 2,
		// so a newer action's state is not overwritten.
		Controller.state = 2;
		Invoke("s_A_excute",0.3F);

		// Example: at network time 100.0 with d_double returning 0.8 for sTime, the next attack is
		// allowed at 100.8.
		Controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Controller.attack.sTime);
	}
	void s_A_excute()
	{
		if(Controller.state == 2)
		{
			Controller.state = 0;//any state
		}
	}
	/// <summary>
	/// Runs on every client including the sender; if the target cannot be found there, no bullet is
	/// spawned on that client.
	/// </summary>
	[PunRPC] void SendAttack(int targetType,int target,PhotonMessageInfo info)
	{
		Transform obj = findTarget(targetType,target);
		if(obj != null)
		{
			if(pool[0].bulletPool == null) pool[0].bulletPool = new MemoryPool();
			GameObject bulletObj = pool[0].bulletPool.NewItem(bullet[0]);
			bulletObj.transform.position = bulletPosition[0].position;
			// Only the character's yaw is copied, so the bullet starts level.
			bulletObj.transform.rotation = Quaternion.Euler(0,this.transform.eulerAngles.y,0);
			bulletObj.GetComponent<StatusProjectile>().target = obj; //벌렛 타겟 변경

			//힛지점
			if(obj.CompareTag("player"))
			{
				bulletObj.GetComponent<StatusProjectile>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
			}
			else if(obj.CompareTag("Object"))
			{
				bulletObj.GetComponent<StatusProjectile>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
			}
			bulletObj.GetComponent<StatusProjectile>().skill = this;
		}
	}

	//점프
	public void Jump()
	{
		// Only from idle or run and when no switch is pending; vertical speed is set to 7 while
		// horizontal speed is kept.
		if(!Controller.PendingSwitch)
		{
			if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
			{
				Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x,7f,Controller.rigid.velocity.z);
			}
		}
	}
	//스킬1
	public void UseSkill0()
	{
		// With no target the character faces the joystick: rotObj[1]'s local x and y become world
		// x and z offsets, so a local position of (1, 0) turns it toward +x.
		target = Controller.targetSearch(3F);

		//타겟을 바라보고 공격
		if(target != null)
		{
			this.transform.LookAt(new Vector3(target.position.x,this.transform.position.y,target.position.z));
		}
		else //조이스틱 방향
		{
			Vector3 jTar = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt(jTar);
		}
		
		Controller.anim.Play("skill_0");
		Controller.state = 10;
		Invoke("s_0_excute",0.25F);
		Controller.skillCool(0);
	}
	/// <summary>
	/// Fires 0.25 s after the animation starts whatever the state is; the end point is 4.5 units
	/// ahead on x and z, so at (0, 0, 0) facing +z it is (0, 0, 4.5).
	/// </summary>
	void s_0_excute()
	{
		if(Controller.state == 10)
		{
			Controller.state = 0;//any state
		}
		photonView.RPC("SendSkill_0",PhotonTargets.All,new object[]{this.transform.eulerAngles.y,this.transform.position.x + this.transform.forward.x * 4.5F,this.transform.position.z + this.transform.forward.z * 4.5F});
	}
	[PunRPC] void SendSkill_0(float y,float posx,float posz,PhotonMessageInfo info)
	{
		// The bullet starts at the character's position on each client and receives the end point
		// with y forced to 0.
		if(pool[1].bulletPool == null) pool[1].bulletPool = new MemoryPool();
		GameObject bulletObj = pool[1].bulletPool.NewItem(bullet[1]);
		bulletObj.transform.position = this.transform.position;
		bulletObj.transform.rotation = Quaternion.Euler(0,y,0);
		bulletObj.GetComponent<Skill0Bullet>().p_16 = this;
		bulletObj.GetComponent<Skill0Bullet>().maxPosition = new Vector3(posx,0F,posz);
	}
	//스킬2
	public void UseSkill1()
	{
		// No target search; the RPC gives every client the same deadline, now plus 5 s, which
		// keeps sObj[1] and its orbs active through animFuncManager.
		Controller.anim.Play("skill_1");
		Controller.state = 11;
		Invoke("s_1_excute",0.2F);

		photonView.RPC("SendSkill_1",PhotonTargets.All,new object[]{PhotonNetwork.time + 5F});


		Controller.skillCool(1);
	}
	void s_1_excute()
	{
		if(Controller.state == 11)
		{
			Controller.state = 0;//any state
		}
	}
	[PunRPC] void SendSkill_1(double time,PhotonMessageInfo info)
	{
		sTimer[1] = time;

	}
	//탐색후이동
	public void s_1_bullet(Transform t,int pIndex)
	{
		target = t;
		if(target != null)
		{
			if(target.transform.tag == "player" && target.GetComponent<PlayerController>().view.isMine != true)
			{
				photonView.RPC("SendSkill_1_hit",PhotonTargets.All,new object[]{1,target.GetComponent<PlayerController>().view.viewID,pIndex});
			}
			else if(target.transform.tag == "Object")
			{
				photonView.RPC("SendSkill_1_hit",PhotonTargets.All,new object[]{2,target.GetComponent<MobController>().view.viewID,pIndex});
			}
		}
	}
	/// <summary>
	/// pIndex is checked against this client's orb array before use. The orb is hidden here on
	/// every client, since only the owner's Skill1Effect runs hit detection.
	/// </summary>
	[PunRPC] void SendSkill_1_hit(int targetType,int target,int pIndex,PhotonMessageInfo info)
	{
		Transform[] pObjList = sObj[1].GetComponent<Skill1Effect>().pObj;
		if(pObjList == null || pIndex < 0 || pIndex >= pObjList.Length) return;
		Transform obj = findTarget(targetType,target);
		if(obj != null)
		{
			if(pool[2].bulletPool == null) pool[2].bulletPool = new MemoryPool();
			GameObject bulletObj = pool[2].bulletPool.NewItem(bullet[2]);
			bulletObj.transform.position = sObj[1].GetComponent<Skill1Effect>().pObj[pIndex].transform.position;
			sObj[1].GetComponent<Skill1Effect>().pObj[pIndex].gameObject.SetActive(false);
			bulletObj.GetComponent<HomingBullet4>().target = obj; //벌렛 타겟 변경
			//힛지점
			if(obj.CompareTag("player"))
			{
				bulletObj.GetComponent<HomingBullet4>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
			}
			else if(obj.CompareTag("Object"))
			{
				bulletObj.GetComponent<HomingBullet4>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
			}
			bulletObj.GetComponent<HomingBullet4>().shooter = this;
		}
	}
	//스킬3
	public void UseSkill2()
	{
		// Same facing rules as UseSkill0.
		target = Controller.targetSearch(3F);

		//타겟을 바라보고 공격
		if(target != null)
		{
			this.transform.LookAt(new Vector3(target.position.x,this.transform.position.y,target.position.z));
		}
		else //조이스틱 방향
		{
			Vector3 jTar = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt(jTar);
		}

		
		Controller.anim.Play("skill_2");
		Controller.state = 12;
		Invoke("s_2_excute",0.25F);
		Controller.skillCool(2);
	}
	void s_2_excute()
	{
		if(Controller.state == 12)
		{
			Controller.state = 0;//any state
		}
		// Only the yaw is sent; each client spawns the projectile at its own bulletPosition[0].
		photonView.RPC("SendSkill_2",PhotonTargets.All,new object[]{this.transform.eulerAngles.y});
	}
	[PunRPC] void SendSkill_2(float y,PhotonMessageInfo info)
	{
		if(pool[3].bulletPool == null) pool[3].bulletPool = new MemoryPool();
		GameObject bulletObj = pool[3].bulletPool.NewItem(bullet[3]);
		bulletObj.transform.position = bulletPosition[0].position;
		bulletObj.transform.rotation = Quaternion.Euler(0,y,0);
		bulletObj.GetComponent<DamageProjectile>().skill = this;
	}

	//스킬4 파티클 생성
	public void s_3_create()
	{
		// Spawns pooled particle 21 from GameManager 0.9 units above the character and returns it
		// to the same pool after 2 s through mpFalse2.
		GameObject obj = GameManager.GetInst().addPool[21].particleObj.NewItem(GameManager.GetInst().addParticle[21]);
		obj.transform.position = new Vector3(this.transform.position.x,this.transform.position.y + 0.9F,this.transform.position.z);
		StartCoroutine(mpFalse2(obj,2F,21));
	}
	public IEnumerator mpFalse2(GameObject obj,float time,int index)
	{
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
	//스킬4
	public void UseSkill3()
	{
		// The first press when the cooldown is ready dashes, sets two extra dashes and schedules a
		// 10 s reset; later presses during the cooldown use up those extras. Example: press at
		// t=10 dashes and sets s3Delay to 11; a press at 10.5 is ignored; 11.2 leaves s3Count at
		// 1; 12.5 leaves 0, so s_3_excute at 12.75 sends the off RPC.
		if(PhotonNetwork.time < s3Delay) return;
		//SKILL ON
		if(PhotonNetwork.time >= Controller.skill[3].sTImer)
		{
			Vector3 jTar = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt(jTar);

			Controller.anim.Play("skill_3");
			Controller.state = 13;
			Invoke("s_3_excute",0.25F);
			Invoke("s_3_hit",0.4F);
			Invoke("s_3_reset",10F);
			Controller.rigid.velocity = Controller.transform.forward * 7.5F;
			s3Count = 2;
			Controller.skillCool(3);
			s3Delay = PhotonNetwork.time + 1F;
		}
		//SKILL ADD
		else if(s3Count > 0)
		{
			s3Count -= 1;
			Vector3 jTar = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt(jTar);
			Controller.anim.Play("skill_3");
			Controller.state = 13;
			Invoke("s_3_excute",0.25F);
			Invoke("s_3_hit",0.35F);
			Controller.rigid.velocity = Controller.transform.forward * 7.5F;
			s3Delay = PhotonNetwork.time + 1F;
		}
	}
	/// <summary>
	/// Once no extra dashes remain, the effect is turned off on all clients.
	/// </summary>
	void s_3_excute()
	{
		if(Controller.state == 13)
		{
			Controller.state = 0;//any state
		}
		if(s3Count <= 0)
		{
			photonView.RPC("SendSkill_3_off",PhotonTargets.All);	
		}
	}
	/// <summary>
	/// Ends the extra-dash window 10 s after the first dash if it was not used up.
	/// </summary>
	void s_3_reset()
	{
		s3Count = 0;
		photonView.RPC("SendSkill_3_off",PhotonTargets.All);	
	}
	[PunRPC] void SendSkill_3_off(PhotonMessageInfo info)
	{
		sObj[3].GetComponent<Skill3Effect2>().pObj.SetActive(false);
		// Cancelling keeps a reset still pending from an earlier sequence from zeroing s3Count in
		// a newer one.
		CancelInvoke("s_3_reset");	
	}


	void s_3_hit()
	{
		// Targets everything within 3 units: enemy players only while the room is Playing (team 0
		// counts as hostile to all), and any "Object". One RPC is sent per matching collider.
		Collider[] cols = Physics.OverlapSphere(this.transform.position, 3F);
		foreach(Collider col in cols)
		{
			if(col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
			{
				if(col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
				{
					photonView.RPC("SendSkill_3_hit",PhotonTargets.All,new object[]{1,col.GetComponent<PlayerController>().view.viewID});
				}
			}
			else if(col.CompareTag("Object"))
			{
				photonView.RPC("SendSkill_3_hit",PhotonTargets.All,new object[]{2,col.GetComponent<MobController>().view.viewID});
			}
		}
	}
	[PunRPC] void SendSkill_3_hit(int targetType,int target,PhotonMessageInfo info)
	{
		Transform obj = findTarget(targetType,target);
		if(obj != null)
		{
			if(pool[4].bulletPool == null) pool[4].bulletPool = new MemoryPool();
			GameObject bulletObj = pool[4].bulletPool.NewItem(bullet[4]);
			// Starts at the caster's root object so the homing shot leaves from the body.
			bulletObj.transform.position = Controller.rootObj.transform.position;
			bulletObj.GetComponent<HomingProjectile>().target = obj; //벌렛 타겟 변경
			//힛지점
			if(obj.CompareTag("player"))
			{
				bulletObj.GetComponent<HomingProjectile>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
			}
			else if(obj.CompareTag("Object"))
			{
				bulletObj.GetComponent<HomingProjectile>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
			}
			bulletObj.GetComponent<HomingProjectile>().skill = this;
		}
	}

	/// <summary>
	/// Linear search by tag; players must also have an active owner. The last match wins, and an
	/// unknown type or a missing ID returns null.
	/// </summary>
	Transform findTarget(int targetType,int target)
	{
		Transform obj = null;
		if(targetType == 1)
		{
			GameObject[] objlist = GameObject.FindGameObjectsWithTag("player");
			for(int i=0;i<objlist.GetLength(0);i++)
			{
				PlayerController pc = objlist[i].GetComponent<PlayerController>();
				if(pc.view.isOwnerActive && pc.view.viewID == target)
				{
					obj = objlist[i].transform;
				}
			}
		}
		else if(targetType == 2)
		{
			GameObject[] objlist = GameObject.FindGameObjectsWithTag("Object");
			for(int i=0;i<objlist.GetLength(0);i++)
			{
				MobController pc = objlist[i].GetComponent<MobController>();
				if(pc.view.viewID == target)
				{
					obj = objlist[i].transform;
				}
			}
		}
		return obj;
	}
}
