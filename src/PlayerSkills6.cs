/*
 * Runs one character's attack and four skills over Photon. Every copy of the character applies its
 * skin once from PlayerInfo[4]. After that, each frame, it turns skill effect objects and the
 * attack sound on or off from the current Animator state. Only the owning client reads KeyInput,
 * starts animations, delays hit resolution with Invoke and broadcasts RPCs. The PlayerController
 * is shared state: a state code is set when an action starts and reset to 0 only if it still holds
 * that code, and cooldowns compare skill timers with PhotonNetwork.time.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class PlayerSkills6 : Photon.MonoBehaviour
{
	public PlayerController Controller;
	public GameObject[] sObj;
	/// <summary>
	/// Network-time deadlines, one per sObj entry. While PhotonNetwork.time is below sTimer[i],
	/// animFuncManager keeps sObj[i] active after the animation has left that skill's state.
	/// </summary>
	public double[] sTimer;
	bool[] sObjsw;
	bool[] btnsw;
	/// <summary>
	/// SendSkill_0 draws projectiles from pool[0] and recreates its MemoryPool if that is null.
	/// </summary>
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	[System.Serializable]
	public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool();
	}
	[System.Serializable]
	public class skillPosition
	{
		/// <summary>
		/// Attach points for one skin, indexed like sObj: setSkin parents sObj[j] under
		/// position[j].
		/// </summary>
		public GameObject[] position = new GameObject[4];
	}
	public skillPosition[] positionList;
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;

	/// <summary>
	/// Stays false until setSkin runs. Update retries the skin every frame while it is false, and
	/// runs animFuncManager only once it is true.
	/// </summary>
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	public bool coolLock_a;
	/// <summary>
	/// Latch for the attack sound. Idle or run sets 999; the attack state turns 999 into 0, which
	/// lets the clip play; playing sets 1000. Trace: idle gives 999, the first attack frame gives 0
	/// and plays, and later attack frames keep 1000 and stay silent until the next idle or run. Its
	/// default of 0 lets the very first attack play.
	/// </summary>
	public int essw;
	/// <summary>
	/// Set by targetSearch when an attack or skill starts, and read by the delayed execute methods.
	/// While in the attack, skill_0 or skill_3 state, Update keeps the character turned toward it.
	/// </summary>
	public Transform target;
	/// <summary>
	/// While this is non-null, pressing 0 triggers the skill_0 follow-up instead of a new cast.
	/// s_0_null clears it 3 seconds after a cast.
	/// </summary>
	public Transform s0Target;

	/// <summary>
	/// sTimer is sized from sObj, and animFuncManager reads indices 0 to 3.
	/// </summary>
	void Start()
	{
		Controller = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	/// <summary>
	/// Shows only skinList[value] and hides the others. It reparents the skill objects under that
	/// skin and points Controller and p_sync at that skin's animator, mesh and root. If value
	/// matches no index, every skin is hidden, yet skinSW still becomes true.
	/// </summary>
	void setSkin(int value)
	{
		for(int i=0;i<skinList.GetLength(0);i++)
		{
			if(i==value)
			{
				skinList[i].gameObject.SetActive(true);
				for(int j=0;j<positionList[i].position.GetLength(0);j++)
				{
					if(sObj[j] != null && positionList[i].position[j] != null)
					{
						sObj[j].transform.parent = positionList[i].position[j].transform;
					}
				}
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
		skinSW = true;
	}
	// Update is called once per frame
	void Update()
	{
		//animation
		if(Controller.anim != null)
		{
			if(skinSW)
			{
				// The integer parsed from PlayerInfo[0] picks the effectChar entry that supplies
				// the attack sound.
				animFuncManager (Convert.ToInt32(Controller.PlayerInfo[0]));
			}
		}
		if(!skinSW)
		{
			// An empty PlayerInfo[4] leaves the skin unset, so the check repeats next frame.
			if(Controller.PlayerInfo[4].Length>0)
			{
				setSkin(Convert.ToInt32(Controller.PlayerInfo[4]));
			}
		}

		// Remote copies stop here: they only update visuals. Input handling and bLock values come
		// from the owner alone.
		if(!Controller.view.isMine)
		{
			return;
		}
		if(Controller.deadsw)
		{
			return;
		}
		// At most one key is handled per frame, in this order. keyValue is cleared below even if a
		// cooldown rejected the press, so a key pressed during cooldown is dropped. Key 0 has no
		// cooldown check here because UseSkill0 must allow the follow-up while skill 0 is cooling
		// down.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Controller.attack.sTImer)
		{
			PerformAttack();
		}
		else if(KeyInput.GetInst().keyValue.Equals("J"))
		{
			Jump();
		}
		else if(KeyInput.GetInst().keyValue.Equals("0"))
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
		else if(KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= Controller.skill[3].sTImer)
		{
			UseSkill3();
		}
		KeyInput.GetInst().keyValue = string.Empty;
		// Recomputed every frame, so both locks drop as soon as the state leaves these animations.
		// bSwT goes to bLock[0] in any attack or skill state unless PendingSwitch is set. bSwT2
		// goes to bLock[1] only for skill_0_1, skill_1 and skill_2.
		bool bSwT = false;
		bool bSwT2 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
		{
			if(!Controller.PendingSwitch)
			{
				bSwT = true;
			}
			if(target != null)
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
		{
			if(!Controller.PendingSwitch)
			{
				bSwT = true;
			}
			if(target != null)
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0_1"))
		{
			if(!Controller.PendingSwitch)
			{
				bSwT = true;
			}
			bSwT2 = true;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
		{
			if(!Controller.PendingSwitch)
			{
				bSwT = true;
			}
			bSwT2 = true;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
		{
			if(!Controller.PendingSwitch)
			{
				bSwT = true;
			}
			bSwT2 = true;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
		{
			if(!Controller.PendingSwitch)
			{
				bSwT = true;
			}
			if(target != null)
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
			}
		}
		Controller.bLock[0] = bSwT;
		Controller.bLock[1] = bSwT2;

		bool cSw = false;
		// The second skill button shows only while a follow-up target is held.
		if(s0Target != null)
		{
			cSw = true;
		}
		KeyInput.GetInst().secondSkillObj[0].SetActive(cSw);
		KeyInput.GetInst().secondSkillSprite[0].spriteName = "4_0_1";
	}
	/// <summary>
	/// Runs on every client, so effects and sound follow the synced animation state. index comes
	/// from PlayerInfo[0].
	/// </summary>
	void animFuncManager(int index)
	{
		AudioClip c = null;
		//attack
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
		{
			
			if(essw == 999)
			{
				essw = 0;
			}
			c = GameManager.GetInst().effectChar[index].a[0];
		}
		bool swt0 = false;
		// The comparison with activeSelf avoids calling SetActive every frame when nothing has
		// changed.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
		{
			swt0 = true;
		}
		if(sObj[0].activeSelf!=swt0)
		{
			sObj[0].SetActive(swt0);
		}
		bool swt1 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
		{
			swt1 = true;
		}
		if(sObj[1].activeSelf!=swt1)
		{
			sObj[1].SetActive(swt1);
		}
		bool swt2 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
		{
			swt2 = true;
		}
		if(sObj[2].activeSelf!=swt2)
		{
			sObj[2].SetActive(swt2);
		}
		bool swt3 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
		{
			swt3 = true;
		}
		if(sObj[3].activeSelf!=swt3)
		{
			sObj[3].SetActive(swt3);
		}
		//out
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
		{
			essw = 999;
			Controller.effectSound.clip = null;
			coolLock_a = false;
		}
		// Plays only when c was set this frame and the latch was reset to 0 by the attack state.
		if(c!=null && essw < 999)
		{
			essw = 1000;
			Controller.effectSound.clip = c;
			Controller.effectSound.time = 0.0f;
			Controller.effectSound.Play();	
		}
	}
	/// <summary>
	/// Looks for a target within 1.4, and s_A_excute resolves the hit 0.2 seconds later. The
	/// cooldown ends at the current network time plus the attack's sTime converted by d_double.
	/// </summary>
	public void PerformAttack()
	{
		target = Controller.targetSearch (1.4f);
		Controller.anim.Play ("attack");
		Controller.state = 2;
		Invoke("s_A_excute",0.2f);
		Controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst ().d_double (Controller.attack.sTime);
	}
	/// <summary>
	/// Hits only a player the local client does not own, or anything tagged Object. A non-empty hit
	/// result heals by result × status[6] / 100; for example a result of 200 with status[6] of 10
	/// heals 20. Only positive heals are sent.
	/// </summary>
	void s_A_excute()
	{
		if(target != null)
		{
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
				string t = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID,Controller.status[1].value[0],1, Controller.apply3());
				if(t.Length > 0)
				{
					float T2 = DataConverter.GetInst().d_float(t) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100.0f;
					if(T2 > 0)
					{
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(T2));
					}
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 4, "A", string.Empty, 1);
			}
			else if(target.transform.tag == "Object")
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
				string t2 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, Controller.status[1].value[0], Controller.apply3());
				if(t2.Length > 0)
				{
					float T22 = DataConverter.GetInst().d_float(t2) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100.0f;
					if(T22 > 0)
					{
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(T22));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 4, "A", string.Empty, 1);
			}
		}
		// The state is reset only if it is still 2, so a newer action's state is not overwritten.
		if(Controller.state == 2)
		{
			Controller.state = 0;
		}
		if(!Controller.PendingSwitch)
		{
			Controller.bLock[2] = false;
		}
	}
	/// <summary>
	/// Works only from idle or run when PendingSwitch is not set. It sets the upward speed to 7 and
	/// keeps the horizontal velocity.
	/// </summary>
	public void Jump()
	{
		if(!Controller.PendingSwitch)
		{
			if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
			{
				Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x,7.0f,Controller.rigid.velocity.z);
			}
		}
	}
	/// <summary>
	/// With a held s0Target, the target goes to the SkillProjectile on sObj[0] and is cleared.
	/// Every client then gets SendSkill_0_hit with a deadline 3 seconds ahead. Otherwise this is a
	/// normal cast, gated by skill 0's cooldown.
	/// </summary>
	public void UseSkill0()
	{
		if(s0Target != null)
		{
			sObj[0].GetComponent<SkillProjectile>().target = s0Target;
			s0Target = null;
			photonView.RPC ("SendSkill_0_hit",PhotonTargets.All,PhotonNetwork.time + 3.0d);
		}
		else
		{
			if(PhotonNetwork.time < Controller.skill[0].sTImer)
			{
				return;
			}
			target = Controller.targetSearch(3.0f);
			if(target != null)
			{
				transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
			}
			else
			{
				// The local x and y of rotObj[1] become world x and z offsets; a localPosition of
				// (1,0) turns the character toward +x.
				Vector3 wPos = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
				transform.LookAt(wPos);
			}
			Controller.anim.Play ("skill_0");
			Controller.state = 10;
			// s_0_excute fires the projectile after 0.2 seconds. s_0_null drops any follow-up
			// target that was not used within 3 seconds.
			Invoke("s_0_excute",0.2f);
			Invoke("s_0_null",3.0f);
			Controller.skillCool(0);
		}
	}
	void s_0_excute()
	{
		if(Controller.state == 10)
		{
			Controller.state = 0;
		}
		// The yaw is sent in the RPC, so every client spawns the projectile with the same heading.
		photonView.RPC ("SendSkill_0",PhotonTargets.All,transform.eulerAngles.y);
	}
	void s_0_null()
	{
		s0Target = null;
	}

	/// <summary>
	/// Runs on every client, including the sender. Setting owner links the projectile back to this
	/// component.
	/// </summary>
	[PunRPC]
	void SendSkill_0(float y,PhotonMessageInfo info)
	{
		if(pool[0].bulletPool == null)
		{
			pool[0].bulletPool = new MemoryPool();
		}
		GameObject bObj = pool[0].bulletPool.NewItem(bullet[0]);
		bObj.transform.position = bulletPosition[0].position;
		bObj.transform.rotation = Quaternion.Euler(0f,y,0f);
		bObj.GetComponent<Projectile2>().owner = this;
	}
	[PunRPC]
	void SendSkill_0_hit(double t,PhotonMessageInfo info)
	{
		// State 20 stays set until ends0 is called from outside.
		Controller.anim.Play ("skill_0_1");
		Controller.state = 20;
		sTimer[0] = t;
	}
	public void ends0()
	{
		if(Controller.state == 20)
		{
			Controller.state = 0;
		}
	}
	/// <summary>
	/// Replaces the skill_0 deadline, which can end the sObj[0] effect early.
	/// </summary>
	[PunRPC]
	void SendSkill_0_end(double t,PhotonMessageInfo info)
	{
		sTimer[0] = t;
	}


	/// <summary>
	/// A dash: the character turns toward the input direction and moves forward at 7. The state
	/// returns to 0 after 0.19 seconds, and no damage is applied here.
	/// </summary>
	public void UseSkill1()
	{
		Vector3 wPos = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
		transform.LookAt(wPos);
		Controller.anim.Play ("skill_1");
		Controller.state = 11;
		Controller.rigid.velocity = transform.forward * 7.0f;
		Invoke("s_1_excute",0.19f);
		Controller.skillCool(1);
	}
	void s_1_excute()
	{
		if(Controller.state == 11)
		{
			Controller.state = 0;
		}
	}

	/// <summary>
	/// Only the animation, state and cooldown; the sObj[2] effect follows from the animation state.
	/// </summary>
	public void UseSkill2()
	{
		Controller.anim.Play ("skill_2");
		Controller.state = 12;
		Invoke("s_2_excute",0.19f);
		Controller.skillCool(2);
	}
	void s_2_excute()
	{
		if(Controller.state == 12)
		{
			Controller.state = 0;
		}
	}

	/// <summary>
	/// Looks for a target within 3.0, and s_3_excute resolves the hit 0.3 seconds later.
	/// </summary>
	public void UseSkill3()
	{
		target = Controller.targetSearch(3.0f);
		Controller.anim.Play ("skill_3");
		Controller.state = 13;
		Invoke("s_3_excute",0.3f);
		Controller.skillCool(3);
	}
	void s_3_excute()
	{
		if(target != null)
		{
			if(target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
				int sNum = 3;
				// The table values come from the local player's ciList entry, not from
				// Controller's. A string with several comma-separated values is indexed by
				// d_int(sManager[3]) minus 1; a single value is used as is. For example,
				// "10,20,30" with sManager[3] of 2 gives 20.
				string[] T = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv0[sNum]), ",");
				float Va_0 = 0;
				if (T.GetLength (0) > 1) {
					Va_0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv0[sNum]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [sNum]) - 1]);
				} else {
					Va_0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv0[sNum]), ",") [0]);
				}
				T = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv1[sNum]), ",");
				float Va_1 = 0;
				if (T.GetLength (0) > 1) {
					Va_1 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv1[sNum]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [sNum]) - 1]);
				} else {
					Va_1 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv1[sNum]), ",") [0]);
				}

				// Damage is Va_0 plus status[1] × Va_1 / 100; for example 50 + 200 × 30 / 100 =
				// 110.
				string dam = DataConverter.GetInst().e(Va_0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * Va_1 * 0.01f);
				string t = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID,dam,1, Controller.apply3());
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 4, "S", "3", 1);
				target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID,ccType.type_0,"8.5");

			}
			else if(target.transform.tag == "Object")
			{
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
				int sNum = 3;
				string[] T = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv0[sNum]), ",");
				float Va_0 = 0;
				if (T.GetLength (0) > 1) {
					Va_0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv0[sNum]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [sNum]) - 1]);
				} else {
					Va_0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv0[sNum]), ",") [0]);
				}
				T = Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv1[sNum]), ",");
				float Va_1 = 0;
				if (T.GetLength (0) > 1) {
					Va_1 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv1[sNum]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [sNum]) - 1]);
				} else {
					Va_1 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList[Convert.ToInt32(GameManager.GetInst ().LocalPlayerController.PlayerInfo[0])].sv1[sNum]), ",") [0]);
				}

				// The same formula as the player branch, sent to the MobController instead.
				string dam = DataConverter.GetInst().e(Va_0 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * Va_1 * 0.01f);
				string t = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID,dam, Controller.apply3());
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 4, "S", "3", 1);
				target.transform.GetComponent<MobController>().SendccFunc(target.transform.GetComponent<MobController>().view.viewID,ccType.type_0,"8.5");
			}
		}
		// Resets only its own state code 13, as the other execute methods do.
		if(Controller.state == 13)
		{
			Controller.state = 0;
		}
		if(!Controller.PendingSwitch)
		{
			Controller.bLock[2] = false;
		}
	}
}
