/*
 * Drives one melee character's basic attack, jump and four skills over the network, plus the
 * per-frame animation-driven effects and sounds of its chosen skin. Update first applies the skin
 * once from PlayerInfo and syncs effect objects and sounds to the animator state on every client.
 * Then, only for the owning, living player, it turns one buffered key into an action and refreshes
 * the bLock flags from the current animation. Each attack or skill method plays an animation, sets
 * a numeric state, starts its cooldown and schedules a delayed execute method with Invoke. That
 * method hits the target chosen at press time, then returns state to 0 only if no other action has
 * replaced it.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class PlayerSkillController3 : Photon.MonoBehaviour {
	PlayerController playerController;
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	public GameObject[] sObj;
	bool[] sObjsw;
	bool[] btnsw;
	[System.Serializable]
	public class Pool{
		public MemoryPool bulletPool = new MemoryPool();
	}
	public skillPosition[] positionList;
	[System.Serializable]
	public class skillPosition{
		public GameObject[] position = new GameObject[4];
	}
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	public bool coolLock_a;
	public float s3Stack = 1f;
	
	/// <summary>
	/// Gate for the animation sound: animFuncManager sets 999 on idle or run, 0 or 2 when a new
	/// clip is queued, and 1000 once it has played, so a clip starts only while essw is below 999.
	/// </summary>
	public int essw;
	/// <summary>
	/// Picked by targetSearch when an action is pressed and read later by the delayed execute
	/// methods and by Update's facing code, so it can be replaced before an earlier hit resolves.
	/// </summary>
	public Transform target;
	// Use this for initialization
	void Start () {
		// Every other method dereferences playerController, and Unity runs Start before the first
		// Update.
		playerController = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
	}
	/// <summary>
	/// Shows only skinList[value] and hides the rest; skinList, positionList, anim, meshObj and
	/// rootObj are parallel arrays indexed by skin. Example: value 1 with three skins hides 0 and
	/// 2, shows 1 and points the controller at anim[1], meshObj[1] and rootObj[1]. sObj needs at
	/// least as many entries as each position array. skinSW is set even when value matches no
	/// index, so the skin is never retried.
	/// </summary>
	void setSkin(int value)
	{
		for(int i = 0; i < skinList.GetLength(0); ++i)
		{
			if(i == value)
			{
				skinList[i].gameObject.active = true;
				for(int j = 0; j < positionList[i].position.GetLength(0); ++j)
				{
					if(sObj[j] != null && positionList[i].position[j] != null)
						sObj[j].transform.parent = positionList[i].position[j].transform;
				}
				playerController.anim = anim[i];
				// p_sync's field named anim is given the PlayerController itself, not an Animator.
				transform.GetComponent<p_sync>().anim = playerController;
				playerController.skin = meshObj[i];
				playerController.rootObj = rootObj[i].transform;
			}
			else
			{
				skinList[i].gameObject.active = false;
			}
		}
		skinSW = true;
	}
	// Update is called once per frame
	void Update () {
		// Runs on every client before the ownership check, so remote copies also show effect
		// objects and play sounds; index 2 selects this character's entry in GameManager's
		// effectChar table.
		if(playerController.anim != null && skinSW == true)
			animFuncManager(2);
		
		// Applies the skin once: PlayerInfo[4] holds its index as a decimal string, and skinSW
		// then blocks this branch for good.
		if(!skinSW && playerController.PlayerInfo[4].Length > 0)
		{
			setSkin(System.Convert.ToInt32(playerController.PlayerInfo[4]));
		}
		
		// Everything below is input and locking for the local, living player only.
		if(playerController.view.isMine == false)
			return;
		if(playerController.deadsw)
			return;
		// The else-if chain lets at most one action start per frame, checked in this order. Attack
		// and skills compare shared network time against their own sTImer, while jump has no
		// cooldown.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time>= playerController.attack.sTImer)
		{
			PerformAttack();
		}
		else if(KeyInput.GetInst().keyValue.Equals("J"))
		{
			Jump();
		}
		else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time>= playerController.skill[0].sTImer)
		{
			CastSkillZero();
		}
		else if(KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time>= playerController.skill[1].sTImer)
		{
			CastSkillOne();
		}
		else if(KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time>= playerController.skill[2].sTImer)
		{
			CastSkillTwo();
		}
		else if(KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time>= playerController.skill[3].sTImer)
		{
			CastSkillThree();
		}
		// The key is cleared every frame whether or not it fired, so a press made during a
		// cooldown is dropped rather than queued. The owner path also needs anim assigned, which
		// setSkin does.
		KeyInput.GetInst().keyValue = string.Empty;
		
		// mSW feeds bLock[0] and is raised in attack, skill_1 and skill_3 unless PendingSwitch is
		// set; sSW feeds bLock[1] and is raised only in skill_0. skill_2 raises neither.
		bool mSW = false;
		bool sSW = false;
		// In the same three states the character turns toward target. The target's y is replaced
		// by its own so it only yaws and never tilts.
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.attack"))
		{
			if(!playerController.PendingSwitch)
				mSW = true;
			if(target != null)
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		        == Animator.StringToHash("Base Layer.skill_0"))
		{
			sSW = true;
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		        == Animator.StringToHash("Base Layer.skill_1"))
		{
			if(!playerController.PendingSwitch)
				mSW = true;
			if(target != null)
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		}
		else if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		        == Animator.StringToHash("Base Layer.skill_3"))
		{
			if(!playerController.PendingSwitch)
				mSW = true;
			if(target != null)
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
		}
		// Both flags are written every frame, so they drop back to false as soon as the animator
		// leaves those states.
		playerController.bLock[0] = mSW;
		playerController.bLock[1] = sSW;
	}
	
	
	/// <summary>
	/// Mirrors the animator's current base-layer state: sObj[0] to sObj[3] are active only during
	/// skill_0 to skill_3, and each is written only when its value must change. Sounds come from
	/// effectChar[index]: a[0] for attack, s1[0] for skill_1.
	/// </summary>
	void animFuncManager(int index)
	{
		AudioClip cl = null;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.attack"))
		{
			// Re-arms the attack sound after idle or run. Trace: idle sets 999, attack turns it to
			// 0, the clip plays and essw becomes 1000. Later attack frames still set cl, but 1000
			// blocks a replay until idle or run comes again.
			if(essw == 999)
			{
				essw = 0;
			}
			cl = GameManager.GetInst().effectChar[index].a[0];
		}
		
		bool v1 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.skill_0"))
		{
			v1 = true;
		}
		if(sObj[0].active != v1)
			sObj[0].active = v1;
		
		bool v2 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.skill_1"))
		{
			v2 = true;
			// skill_1 re-arms by comparing the loaded clip instead of essw. Coming straight from
			// attack with essw 1000, the clip is a[0], so essw becomes 2 and s1[0] plays once;
			// later frames find s1[0] loaded and skip.
			if(playerController.effectSound.clip != GameManager.GetInst().effectChar[index].s1[0])
			{
				essw = 2;
				cl = GameManager.GetInst().effectChar[index].s1[0];
			}
		}
		if(sObj[1].active != v2)
			sObj[1].active = v2;
		
		bool v3 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.skill_2"))
		{
			v3 = true;
		}
		if(sObj[2].active != v3)
			sObj[2].active = v3;
		
		bool v5 = false;
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.skill_3"))
		{
			v5 = true;
		}
		if(sObj[3].active != v5)
			sObj[3].active = v5;
		
		// Idle or run ends every sound cycle: it clears the clip so skill_1's comparison triggers
		// again next time, and clears coolLock_a.
		if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.idle")||
		   playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
		   == Animator.StringToHash("Base Layer.run"))
		{
			essw = 999;
			playerController.effectSound.clip = null;
			coolLock_a=false;
		}
		// A clip starts from its beginning only when one was chosen this frame and the gate is
		// open; essw 1000 then holds it until the next idle or run.
		if(cl != null && essw < 999)
		{
			essw = 1000;
			playerController.effectSound.clip = cl;
			playerController.effectSound.time = 0f;
			playerController.effectSound.Play();
		}
	}
	/// <summary>
	/// The target is fixed now, within 1.4 units, but damage is applied 0.2 s later in s_A_excute.
	/// The cooldown is stamped at press time as network time plus attack.sTime converted with
	/// d_double.
	/// </summary>
	public void PerformAttack()
	{
		target = playerController.targetSearch(1.4f);
		playerController.anim.Play("attack");
		playerController.state = 2;
		Invoke("s_A_excute",0.2f);
		playerController.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(playerController.attack.sTime);
	}
	/// <summary>
	/// Unity's overloaded null check also fails for a target destroyed during the delay, so such a
	/// hit is skipped.
	/// </summary>
	void s_A_excute()
	{
		if(target != null)
		{
			// The isMine check excludes the local player's own object. Players and objects use
			// different controllers, and the mob SendHitFunc takes no third argument.
			if(target.transform.tag == "player"&&
			   target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string v1 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, playerController.status[1].value[0], 1, playerController.apply3());
				if(v1.Length>0)
				{
					// A non-empty hit result turns into a heal of result times status[6] divided
					// by 100. Example: a result of 200 with status[6] at 10 heals 20, which is
					// passed through e before sending; zero or less sends nothing.
					float value = DataConverter.GetInst().d_float(v1) * DataConverter.GetInst().d_float(playerController.status[6].value[0]) / 100f;
					if(value > 0)
						playerController.SendHealFunc(playerController.view.viewID, DataConverter.GetInst().e(value));
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 2, "A");
			}
			else if(target.transform.tag == "Object")
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string v1 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, playerController.status[1].value[0], playerController.apply3());
				if(v1.Length>0)
				{
					float value = DataConverter.GetInst().d_float(v1) * DataConverter.GetInst().d_float(playerController.status[6].value[0]) / 100f;
					if(value > 0)
						playerController.SendHealFunc(playerController.view.viewID, DataConverter.GetInst().e(value));
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 2, "A");
			}
		}
		// State returns to 0 only if it is still 2, so a skill started during the delay keeps its
		// own state.
		if(playerController.state == 2)
			playerController.state = 0;
		if(!playerController.PendingSwitch)
			playerController.bLock[2] = false;
	}
	/// <summary>
	/// Jumps only from idle or run and when no switch is pending. It sets vertical speed to 7 and
	/// keeps the horizontal velocity.
	/// </summary>
	public void Jump()
	{
		if(!playerController.PendingSwitch)
		{
			if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
			   == Animator.StringToHash("Base Layer.idle")
			   ||
			   playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash
			   == Animator.StringToHash("Base Layer.run"))
			{
				playerController.rigid.velocity = new Vector3(playerController.rigid.velocity.x, 7f, playerController.rigid.velocity.z);
			}
		}
	}
	/// <summary>
	/// Touches no target; its effect is sObj[0] during skill_0 and bLock[1] from Update. The 0.19 s
	/// callback only clears state 10.
	/// </summary>
	public void CastSkillZero()
	{
		playerController.anim.Play("skill_0");
		playerController.state = 10;
		Invoke("s_0_excute",0.19f);
		playerController.skillCool (0);
	}
	void s_0_excute()
	{
		if(playerController.state == 10)
			playerController.state = 0;
	}
	/// <summary>
	/// Unlike the other skills, this acts at once on a player within 3 units; objects and misses
	/// get only the animation and cooldown.
	/// </summary>
	public void CastSkillOne()
	{
		target = playerController.targetSearch(3f);
		if(target != null)
		{
			if(target.transform.tag == "player"&&
			   target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				// Sends a type_3 effect with no payload, then a type_11 effect whose payload is
				// built below.
				target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_3, string.Empty);
				
				float[] v1=new float[2];
				
				
				// Each value comes from the local player's row in ciList, found by PlayerInfo[0],
				// column sv1 or sv2 at skill slot 1. The string from d_string is split on commas.
				// With several entries the skill level in sManager[1] picks one, 1-based; with one
				// entry it is used at any level. Example: "1.5,2,2.5" at level 2 gives 2.
				int index = 1;
				string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				if(arr.GetLength(0)>1)
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",");
				if(arr.GetLength(0)>1)
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[0]);
				
				
				// The payload is the two numbers joined by a slash, such as "2/0.5".
				target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, v1[0]+"/"+v1[1]);
			}
		}
		playerController.anim.Play("skill_1");
		playerController.state = 11;
		Invoke("s_1_excute", 0.19f);
		playerController.skillCool (1);
	}
	void s_1_excute()
	{
		if(playerController.state == 11)
			playerController.state = 0;
	}
	/// <summary>
	/// Target within 1.7 units at press time; damage, heal and a type_11 effect land 0.25 s later
	/// in s_2_excute.
	/// </summary>
	public void CastSkillTwo()
	{
		target = playerController.targetSearch(1.7f);
		playerController.anim.Play("skill_2");
		playerController.state = 12;
		Invoke("s_2_excute", 0.25f);
		playerController.skillCool (2);
	}
	void s_2_excute()
	{
		if(target != null)
		{
			if(target.transform.tag == "player"&&
			   target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				
				
				
				
				float[] v1=new float[3];
				
				int index = 2;
				// Base and scaling columns sv0 and sv1 of slot 2 are read with the same level rule
				// as skill one.
				string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				if(arr.GetLength(0)>1)
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				if(arr.GetLength(0)>1)
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				
				// Damage is base plus attack stat times scaling percent. Example: sv0 50,
				// status[1] 200, sv1 150 gives 50 + 200 * 150 * 0.01 = 350, passed through e
				// before sending.
				string mvalue = DataConverter.GetInst().e(v1[0] + DataConverter.GetInst().d_float(playerController.status[1].value[0])*v1[1]*0.01f);
				
				
				string v2 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, mvalue, 1, playerController.apply3());
				if(v2.Length>0)
				{
					float value = DataConverter.GetInst().d_float(v2) * DataConverter.GetInst().d_float(playerController.status[6].value[0]) / 100f;
					if(value > 0)
						playerController.SendHealFunc(playerController.view.viewID, DataConverter.GetInst().e(value));
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 2, "S", "2");
				
				
				
				// v1 is reused for the effect payload, taken from sv2 and sv3 of slot 2; only
				// players receive it.
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",");
				if(arr.GetLength(0)>1)
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[0]);
				
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[index]), ",");
				if(arr.GetLength(0)>1)
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[index]), ",")[0]);
				
				
				target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, v1[0]+"/"+v1[1]);
			}
			
			else if(target.transform.tag == "Object")
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				float[] v1=new float[3];
				
				int index = 2;
				
				string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				if(arr.GetLength(0)>1)
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				if(arr.GetLength(0)>1)
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				
				// Objects take the same damage and heal but no type_11 effect.
				string mvalue = DataConverter.GetInst().e(v1[0] + DataConverter.GetInst().d_float(playerController.status[1].value[0])*v1[1]*0.01f);
				string v2 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, mvalue, playerController.apply3());
				if(v2.Length>0)
				{
					float value = DataConverter.GetInst().d_float(v2) * DataConverter.GetInst().d_float(playerController.status[6].value[0]) / 100f;
					if(value > 0)
						playerController.SendHealFunc(playerController.view.viewID, DataConverter.GetInst().e(value));
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 2, "S", "2");
			}
			
		}
		// Resets only its own state 12 and, unless a switch is pending, clears bLock[2] as the
		// attack does.
		if(playerController.state == 12)
			playerController.state = 0;
		if(!playerController.PendingSwitch)
			playerController.bLock[2] = false;
	}
	/// <summary>
	/// Target within 2.5 units; the hit lands after the longest delay here, 0.4 s.
	/// </summary>
	public void CastSkillThree()
	{
		target = playerController.targetSearch(2.5f);
		playerController.anim.Play("skill_3");
		playerController.state = 13;
		Invoke("s_3_excute", 0.4f);
		playerController.skillCool (3);
	}
	void s_3_excute()
	{
		if(target != null)
		{
			if(target.transform.tag == "player"&&
			   target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				
				
				float[] v1=new float[2];
				
				int index = 3;
				string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				if(arr.GetLength(0)>1)
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				if(arr.GetLength(0)>1)
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				
				
				// Same base plus scaling formula from slot 3. SendHitFunc's result is ignored, so
				// this skill never heals its caster.
				string mvalue = DataConverter.GetInst().e(v1[0] + DataConverter.GetInst().d_float(playerController.status[1].value[0])*v1[1]*0.01f);
				
				
				target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, mvalue, 1, playerController.apply3());
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 2, "S", "3");
				// Skill three also asks every client, by RPC, to show a hit particle on the target
				// with arguments 1 and 3.
				target.GetComponent<PlayerController>().photonView.RPC("SendHitParticle", PhotonTargets.All, target.GetComponent<PlayerController>().view.viewID, 1, 3f);
				
				
				
			}
			
			else if(target.transform.tag == "Object")
			{
				// Objects get the same damage, sound and particle RPC, through MobController.
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				
				
				float[] v1=new float[2];
				
				int index = 3;
				string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				if(arr.GetLength(0)>1)
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[0] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				
				arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				if(arr.GetLength(0)>1)
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					v1[1] = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				
				string mvalue = DataConverter.GetInst().e(v1[0] + DataConverter.GetInst().d_float(playerController.status[1].value[0])*v1[1]*0.01f);
				target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, mvalue, playerController.apply3());
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 2, "S", "3");
				target.GetComponent<MobController>().photonView.RPC("SendHitParticle", PhotonTargets.All, target.GetComponent<MobController>().view.viewID, 1, 3f);
				
			}
			
		}
		// Clears state 13 only if nothing replaced it during the 0.4 s, then releases bLock[2]
		// unless a switch is pending.
		if(playerController.state == 13)
			playerController.state = 0;
		if(!playerController.PendingSwitch)
			playerController.bLock[2] = false;
	}
}
