/*
 * Drives one networked character's basic attack, four skills, jump and a stacking on-hit marker
 * under Photon. On the owning client, Update reads a one-shot key from KeyInput and checks the
 * cooldown times held on PlayerController. It then plays an animation and schedules a delayed
 * Invoke, which computes damage from TableManager values and broadcasts an RPC. Every client runs
 * those RPCs to spawn pooled bullets or particles and to set per-skill end times in sTimer. Once a
 * skin is bound, animFuncManager also runs on every client: it toggles each sObj entry from the
 * animator state or those sTimer windows and plays the attack sound. Hits that return a non-empty
 * string lead to a SendHealFunc call for status[6] percent of that value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Inherits Photon.MonoBehaviour so photonView is available for the RPC calls; it expects a
/// PlayerController on the same GameObject, fetched in Start.
/// </summary>
public class SkillController7 : Photon.MonoBehaviour
{
	/// <summary>
	/// Cached in Start; every method reads the animator, state, cooldowns and network view through
	/// it, so it must exist before the first Update.
	/// </summary>
	public PlayerController Controller;
	
	/// <summary>
	/// Per-skill effect objects indexed by skill number; animFuncManager and BasicAttack index up
	/// to 3, so at least four entries are needed.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// End times on the PhotonNetwork.time clock for skills 0 to 3; while the network time is below
	/// an entry, its sObj stays active. Start replaces any Inspector values with a zeroed array of
	/// sObj's length.
	/// </summary>
	public double[] sTimer;
	bool[] sObjsw;
	bool[] btnsw;
	public Xft.XWeaponTrail sword;
	public GameObject[] swordList;
	/// <summary>
	/// Serializable so each Pool shows in the Inspector; pool[0], pool[1] and pool[2] hold the
	/// bullets for skills 0, 1 and 3, and the RPCs recreate a MemoryPool if one is null.
	/// </summary>
	[System.Serializable]
	public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool();
	}

	public Pool[] pool;
	/// <summary>
	/// bullet[i] is the prefab handed to pool[i].NewItem, so the two arrays are paired by index.
	/// </summary>
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	/// <summary>
	/// skinList, anim, rootObj and meshObj are paired by skin index; setSkin binds the entries at
	/// one index to Controller.
	/// </summary>
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// False until setSkin runs; while it is false Update keeps trying to set the skin, and
	/// animFuncManager only runs once it is true.
	/// </summary>
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;

	/// <summary>
	/// Runs before the first Update; btnsw always gets three slots, while sObjsw and sTimer follow
	/// the length of sObj.
	/// </summary>
	void Start()
	{
		Controller = GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}

	/// <summary>
	/// Activates only the skin at value and deactivates the rest, pointing p_sync and Controller at
	/// that skin's mesh, root and animator. If value is outside skinList, every skin is hidden and
	/// Controller keeps its previous references, yet skinSW is still set, so Update will not retry.
	/// </summary>
	void setSkin(int value)
	{
		for(int i=0; i<skinList.GetLength(0); i++)
		{
			if(i == value)
			{
				skinList[i].gameObject.SetActive(true);
				GetComponent<p_sync>().anim = Controller;
				Controller.skin = meshObj[i];
				Controller.rootObj = rootObj[i].transform;
				Controller.anim = anim[i];
			}
			else
			{
				skinList[i].gameObject.SetActive(false);
			}
		}

		skinSW = true;
	}

	#region state_a
	/// <summary>
	/// Only cleared, in animFuncManager when the animator reaches idle or run.
	/// </summary>
	public bool coolLock_a;
	#endregion	

	/// <summary>
	/// Latch for the attack sound in animFuncManager: 999 after idle or run, 0 on entering attack
	/// from 999, and 1000 once the clip has started.
	/// </summary>
	public int essw;

	//-------------------------------------------------------

	void Update()
	{
		// Runs on every client, not just the owner, so the skill effect objects and attack sound
		// follow each remote character's animator too.
		if(Controller.anim != null && skinSW)
		{
			animFuncManager(Convert.ToInt32( Controller.PlayerInfo[0]));
		}

		// PlayerInfo[4] holds the skin index as text; the skin is bound as soon as it is
		// non-empty, and until then animFuncManager does not run.
		if(skinSW == false && Controller.PlayerInfo[4].Length > 0)
		{
			setSkin(Convert.ToInt32(Controller.PlayerInfo[4]));
		}

		// Everything below is input handling and locking for the local owner only; a dead
		// character ignores input.
		if(Controller.view.isMine == false) return;
		if(Controller.deadsw) return;

		// keyValue holds a single key string, so at most one branch of each chain matches; the
		// attack fires only once PhotonNetwork.time reaches the attack cooldown stamp.
		if(KeyInput.GetInst().keyValue.Equals("A"))
		{
			if(PhotonNetwork.time >= Controller.attack.sTImer)
			{
				BasicAttack();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("J"))
		{Jump();}
		// Skill keys 0 to 3 each compare the network time with their own entry in Controller.skill
		// before calling the skill method.
		if(KeyInput.GetInst().keyValue.Equals("0"))
		{
			if(PhotonNetwork.time >= Controller.skill[0].sTImer)
			{
				SkillZero();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("1"))
		{	
			if(PhotonNetwork.time >= Controller.skill[1].sTImer)
			{
				SkillOne();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("2"))
		{	
			if(PhotonNetwork.time >= Controller.skill[2].sTImer)
			{
				SkillTwo();
			}
		}
		else if(KeyInput.GetInst().keyValue.Equals("3"))
		{	
			if(PhotonNetwork.time >= Controller.skill[3].sTImer)
			{
				SkillThree();
			}
		}
		// Clearing the key after handling means the same press is not acted on again in the next
		// frame.
		KeyInput.GetInst().keyValue = string.Empty;

		#region attack_a
		// tempA ends true while the animator is in attack or skill_0 to skill_3, or while the
		// skill 3 window in sTimer[3] is still open, unless PendingSwitch is set; tempB is false
		// on every path.
		bool tempA = false;

		bool tempB = false;
		
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.attack"))
		{
			if(Controller.PendingSwitch == false)
			{
				tempA = true;
			}
			// During attack, skill_0 and skill_1 the character keeps turning to the stored target,
			// using its own y so it only rotates around the vertical axis.
			if(target != null)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			tempB = false;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_0"))
		{
			if(Controller.PendingSwitch == false)
			{

				tempA = true;
			}
			if(target != null)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			tempB = false;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_1"))
		{
			if(Controller.PendingSwitch == false)
			{
				tempA = true;
			}
			if(target != null)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
			tempB = false;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_2"))
		{
			if(Controller.PendingSwitch == false)
			{
				tempA = true;
			}

			tempB = false;
		}
		else if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_3")
			|| PhotonNetwork.time < sTimer[3]
			)
		{
			if(Controller.PendingSwitch == false)
			{
				tempA = true;
			}
			
			tempB = false;
		}
		
		// Written every owner frame, so bLock[0] returns to false as soon as no listed state
		// applies.
		Controller.bLock[0] = tempA;
		
		Controller.bLock[1] = tempB;
		#endregion
	}
	/// <summary>
	/// Every marker created by SendPassive_create; entries are never removed, so each lookup skips
	/// null and inactive ones.
	/// </summary>
	public System.Collections.Generic.List<pp_23_passive> pList = new System.Collections.Generic.List<pp_23_passive>();
	/// <summary>
	/// Skill 1 bullets spawned by SendSkill_1, searched by uid in SendSkill_1_hit.
	/// </summary>
	public System.Collections.Generic.List<SkillOneBullet> s1List = new System.Collections.Generic.List<SkillOneBullet>();
	/// <summary>
	/// index is the character row from PlayerInfo[0], used only to pick the attack clip from
	/// effectChar.
	/// </summary>
	void animFuncManager(int index)
	{
		AudioClip tempSd = null;

		// Trace of essw: it starts at 0, so the first attack plays the clip and sets 1000. While
		// still in attack essw stays 1000 and nothing replays. Idle or run sets 999, and the next
		// attack entry turns 999 into 0 and plays again. An attack that chains straight into
		// another attack without idle or run therefore stays silent.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.attack"))
		{
			if(essw == 999)
			{
				essw = 0;
			}
			tempSd = GameManager.GetInst().effectChar[index].a[0];
		}

		bool A2 = false;
		// Each sObj[i] is on while the animator is in skill_i or the network time is before
		// sTimer[i]; SetActive is only called when the active state differs.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_0")
			|| PhotonNetwork.time < sTimer[0])
		{
			A2 = true;
		}
		if(sObj[0].GetActive() != A2)
		{
			sObj[0].SetActive(A2);
		}

		bool B2 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_1")
			|| PhotonNetwork.time < sTimer[1])
		{
			B2 = true;
		}
		if(sObj[1].GetActive() != B2)
		{
			sObj[1].SetActive(B2);
		}

		bool C2 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_2")
			|| PhotonNetwork.time < sTimer[2])
		{
			C2 = true;
		}
		if(sObj[2].GetActive() != C2)
		{
			sObj[2].SetActive(C2);
		}

		bool D2 = false;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_3")
			|| PhotonNetwork.time < sTimer[3])
		{
			D2 = true;
		}
		if(sObj[3].GetActive() != D2)
		{
			sObj[3].SetActive(D2);
		}

		// Idle or run resets the sound latch, drops the effect clip and clears coolLock_a.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.idle")
			|| Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.run"))
		{
			essw = 999;
			Controller.effectSound.clip = null;
			coolLock_a = false;
		}

		// Plays only when this frame is in attack and the latch was reset, then sets 1000 so later
		// frames skip it.
		if(tempSd != null && essw < 999)
		{
			essw = 1000;
			Controller.effectSound.clip = tempSd;
			Controller.effectSound.time = 0;
			Controller.effectSound.Play();
		}
	}

	/// <summary>
	/// Finds the active marker in pList on targetTemp, the last match winning, and acts on its
	/// stack: 1 broadcasts SendPassive_stack, 2 broadcasts SendPassive_finish, and any other value
	/// sends nothing. Without a match it broadcasts SendPassive_create for a player that is not the
	/// local view (type 1) or for any Object (type 2). Returns the found stack, or 0 when nothing
	/// matched or targetTemp is null.
	/// </summary>
	public int checkPassive(Transform targetTemp)
	{
		bool tempSw = false;

		int tempInt = 0;

		string tempStr = string.Empty;

		if(targetTemp != null)
		{
			for(int i=0; i<pList.Count; i++)
			{
				if(pList[i] != null)
				{
				if(pList[i].gameObject.activeSelf)
				{
				if(pList[i].target == targetTemp)
				{
					tempSw = true;
					tempInt = pList[i].stack;
					tempStr = pList[i].uid;
				}
				}
				}
			}

			// A finished marker has stack 3 but still matches while active, so hits on the same
			// target during that time return 3 and create no new marker.
			if(tempSw)
			{
				if(tempInt == 1)
				{
					photonView.RPC("SendPassive_stack", PhotonTargets.All, tempStr);
				}
				else if(tempInt == 2)
				{
					photonView.RPC("SendPassive_finish", PhotonTargets.All, tempStr);
				}
			}
			else
			{
				if(targetTemp.tag.Equals("player"))
				{
					if(targetTemp.GetComponent<PlayerController>().view.isMine == false)
					{
					// Random.Range with ints excludes the upper bound, so the uid source is a
					// six-digit number from 100000 to 999998; it goes through DataConverter.e
					// before being sent.
					photonView.RPC("SendPassive_create", PhotonTargets.All,
					DataConverter.GetInst().e(UnityEngine.Random.Range(100000, 999999)),
					1,
					targetTemp.GetComponent<PlayerController>().view.viewID
					);
					}
				}
				else if(targetTemp.tag.Equals("Object"))
				{
					photonView.RPC("SendPassive_create", PhotonTargets.All,
					DataConverter.GetInst().e(UnityEngine.Random.Range(100000, 999999)),
					2,
					targetTemp.GetComponent<MobController>().view.viewID
					);
				}
			}
		}

		return tempInt;
	}

	/// <summary>
	/// Runs on every client. It resolves the target by view id and attaches a pooled particle from
	/// addPool[38] to it. It stores uid and target on that particle's pp_23_passive and schedules
	/// its return to the pool after 10 seconds. If the target cannot be found, nothing is created
	/// and pList is unchanged.
	/// </summary>
	[PunRPC]
	public void SendPassive_create(string uid, int targetType, int target, PhotonMessageInfo info)
	{
		Transform tempTg = findTarget(targetType, target);
		if(	tempTg != null)
		{								
						int tempInt = 38;
						GameObject gTemp = GameManager.GetInst().addPool[tempInt].particleObj.NewItem(GameManager.GetInst().addParticle[tempInt]);
						gTemp.transform.position = tempTg.transform.position;
						// Parenting makes the marker follow the target as it moves.
						gTemp.transform.parent = tempTg.transform;
						pp_23_passive tempPp = gTemp.GetComponent<pp_23_passive>();
						tempPp.uid = uid;
						tempPp.target = tempTg;

						StartCoroutine(mpFalse2(gTemp, 10f, tempInt));

						pList.Add(tempPp);
		}
	}

	/// <summary>
	/// Sets every active marker with this uid to stack 2 and shows both its pObj parts, so the next
	/// checkPassive on that target broadcasts the finish.
	/// </summary>
	[PunRPC]
	public void SendPassive_stack(string uid, PhotonMessageInfo info)
	{
		for(int i=0; i<pList.Count; i++)
		{
			if(pList[i] != null)
			{
			if(pList[i].gameObject.activeSelf)
			{
			if(pList[i].uid.Equals(uid))
			{
				pList[i].stack = 2;
				pList[i].pObj[0].SetActive(true);
				pList[i].pObj[1].SetActive(true);
			}
			}
			}
		}
	}

	/// <summary>
	/// Runs on every client: finds the last active marker with uid, plays particle 39 at it for 1
	/// second, sets stack 3 and hides its parts. Only the caster's client then sends the hit, the
	/// heal from the returned value and, for players, crowd control.
	/// </summary>
	[PunRPC]
	public void SendPassive_finish(string uid, PhotonMessageInfo info)
	{
		bool tempSw = false;
		int tempInt = 0;

		for(int i=0; i<pList.Count; i++)
		{
			if(pList[i] != null)
			{
			if(pList[i].gameObject.activeSelf)
			{
			if(pList[i].uid.Equals(uid))
			{
				tempSw = true;
				tempInt = i;
			}
			}
			}
		}

		if(tempSw)
		{
			int tempInt2 = 39;
			GameObject gTemp = GameManager.GetInst().addPool[tempInt2].particleObj.NewItem(GameManager.GetInst().addParticle[tempInt2]);
			gTemp.transform.position = pList[tempInt].transform.position;
			StartCoroutine(mpFalse2(gTemp, 1f, tempInt2));

			pList[tempInt].stack = 3;
			pList[tempInt].pObj[0].SetActive(false);
			pList[tempInt].pObj[1].SetActive(false);

			if(Controller.view.isMine)
			{
				// Players qualify only when they are not the local view, the room is Playing, and
				// their team is none or differs from the local player's team; Objects have no team
				// check.
				if(pList[tempInt].target.CompareTag("player") && !pList[tempInt].target.transform.GetComponent<PhotonView>().isMine
					&& GameManager.GetInst().roomState == roomState.Playing)
				{
					#region team
					if(
							(pList[tempInt].target.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team 
							!= pList[tempInt].target.transform.GetComponent<PlayerController>().team )
							)
					{
			// Heal example: if SendHitFunc returns a string that d_float reads as 200 and
			// status[6] reads as 10, heal = 200 * 10 / 100 = 20. An empty string, or a heal of 0
			// or less, sends nothing.
			string tempStr2 = Controller.cur_d2();
			string tempStr = pList[tempInt].target.GetComponent<PlayerController>().SendHitFunc(
				pList[tempInt].target.GetComponent<PlayerController>().view.viewID, tempStr2,
				1,
				Controller.apply3());
			if(tempStr.Length > 0)
			{
				float heal = (DataConverter.GetInst().d_float(tempStr) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
				if(heal > 0f)
				Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
			}
						
						// ccType.type_8 with -30 goes only to players; the Object branch sends the
						// hit and heal alone.
						pList[tempInt].target.GetComponent<PlayerController>().SendccFunc(
			pList[tempInt].target.GetComponent<PlayerController>().view.viewID, ccType.type_8,
			DataConverter.GetInst().e(-30f)
			);

					}
					#endregion
				}
				else if(pList[tempInt].target.CompareTag("Object"))
				{

			string tempStr2 = Controller.cur_d2();

			string tempStr = pList[tempInt].target.GetComponent<MobController>().SendHitFunc(
				pList[tempInt].target.GetComponent<MobController>().view.viewID,
				tempStr2, Controller.apply3());
			if(tempStr.Length > 0)
			{
				float heal = (DataConverter.GetInst().d_float(tempStr) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
				if(heal > 0f)
				Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
			}
				}
			}
		}
	}

	#region state_b
	/// <summary>
	/// Set by targetSearch in BasicAttack, SkillZero and SkillOne and read again by the delayed
	/// Invoke callbacks, so a search made before a callback fires changes who that callback hits.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Cycles the skill_0_count value that BasicAttack sends to the animator and that s_A_excute
	/// reads back.
	/// </summary>
	public float attackCount;
	/// <summary>
	/// Has two paths. While sObj[2] is active (the skill 2 window), it searches 3.5 units, moves to
	/// the target through SendSkill_2_attack and resolves in s_A_excute_s2. Otherwise it searches
	/// 1.4 units and resolves in s_A_excute. Both paths play the attack animation, set state 2 and
	/// push the attack cooldown out.
	/// </summary>
	public void BasicAttack()
	{
		
		if(sObj[2].GetActive())
		{
		// With no target in range this path does nothing, so no animation plays and no cooldown is
		// spent.
		target = Controller.targetSearch(3.5f);
			if(target != null)
			{
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
				GameManager.GetInst().FuncAddParticle(39, transform.position, true);
			// Sends the point one unit short of the target along the caster's facing; each client
			// moves there 0.2 seconds later.
			photonView.RPC("SendSkill_2_attack", PhotonTargets.All, target.transform.position.x - transform.forward.x, target.transform.position.z - transform.forward.z);

			// 0.3 matches none of the 0, 0.1 or 0.2 values s_A_excute checks; this path plays its
			// own hit sound in s_A_excute_s2.
			Controller.anim.SetFloat("skill_0_count", 0.3f);
			Controller.anim.Play("attack");		
			Controller.state = 2;
			Invoke("s_A_excute_s2", .25f);

			string tempStr = Controller.bfCheck(bf_type.AttackSpeedBuff);
			// Cooldown example: with no attack speed buff the interval is attack.sTime; with a
			// buff, status[4] read as 1.0 and the buff read as 0.25 give 1 / 1.25 = 0.8 seconds.
			double pl = DataConverter.GetInst().d_double(Controller.attack.sTime);
			if(tempStr.Length > 0)
			{
				pl = 1 / (DataConverter.GetInst().d_float(Controller.status[4].value[0])
					+ DataConverter.GetInst().d_float(tempStr));
			}
			Controller.attack.sTImer = PhotonNetwork.time + pl;
				
				checkPassive(target.transform);
			}
		}
		else
		{
			
			target = Controller.targetSearch(1.4f);
			// Stays 0 unless the target carried a stack-2 marker, in which case checkPassive has
			// just broadcast the finish and returned 2.
			int passiveTempInt = 0;
			if(target != null)
			{
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
				passiveTempInt = checkPassive(target.transform);
			}

			// Trace: attackCount starts at 0, so swings send 0, then 0.1 (after which 0.2 wraps to
			// 0), alternating. Only a finishing hit forces 0.2, after which 0.3 wraps to 0.
			// s_A_excute maps 0, 0.1 and 0.2 to hit sounds 1, 2 and 3.
			if(passiveTempInt == 2)
			{
				attackCount = 0.2f;
			}
			Controller.anim.SetFloat("skill_0_count", attackCount);
			attackCount += 0.1f;
			if(attackCount >= 0.2f)
			{
				attackCount = 0f;
			}
			Controller.anim.Play("attack");		
			Controller.state = 2;
			Invoke("s_A_excute", .25f);
			string tempStr = Controller.bfCheck(bf_type.AttackSpeedBuff);
			double bfx = DataConverter.GetInst().d_double(Controller.attack.sTime);
			if(tempStr.Length > 0)
			{
				bfx = 1 / (DataConverter.GetInst().d_float(Controller.status[4].value[0])
					+ DataConverter.GetInst().d_float(tempStr));
			}

			Controller.attack.sTImer = PhotonNetwork.time + bfx;
		}
	}

	/// <summary>
	/// Setting sTimer[2] to now closes the skill 2 window on every client, so one empowered attack
	/// uses it up; y is dropped to 0 for the new position.
	/// </summary>
	[PunRPC]
	void SendSkill_2_attack(float posx, float posz, PhotonMessageInfo info)
	{
		sTimer[2] = PhotonNetwork.time;
		movePointSet = new Vector3(posx, 0f, posz);
		Invoke("movePoint", 0.2f);
	}
	private Vector3 movePointSet = Vector3.zero;
	/// <summary>
	/// Called through Invoke 0.2 seconds after SendSkill_2_attack on each client; the stored y is
	/// always 0.
	/// </summary>
	void movePoint()
	{
		transform.position = movePointSet;
	}

	/// <summary>
	/// Runs 0.25 seconds after a normal swing on the owner's client. Damage is cur_d2 plus a bonus
	/// tied to skill index 1. The bonus takes an entry of the comma list in sv0[1], chosen by
	/// sManager[1] minus 1 or the single entry, and applies it as a percent of the gap between
	/// max_value0() and status[0]. The same steps repeat for players and Objects.
	/// </summary>
	void s_A_excute()
	{
			if(target != null)
			{
				if(target.tag == "player" && !target.GetComponent<PlayerController>().view.isMine)
				{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int tempInt = 1;
						string[] tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",");

						float tempF2 = 0f;
						// With sManager[1] below 1 the bonus stays 0. Example: max_value0() 1000,
						// status[0] 600 and the list "2,3,4" with sManager[1] at 2 give (1000 -
						// 600) * 3 * 0.01 = 12.
						if(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) >= 1)
						{
						if(tempArr.GetLength(0) > 1)
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[0]);
						}
						
						tempF2 = (DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().status[0].value[0])) * tempF2 * 0.01f;
						}
						string tempDmg = DataConverter.GetInst().e(DataConverter.GetInst().d_float(Controller.cur_d2())
							 + tempF2);
						// Exact comparisons against the value BasicAttack set pick hit sound 1, 2
						// or 3; any other value plays no hit sound.
						if(Controller.anim.GetFloat("skill_0_count") == 0)
						{
							target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,
							Convert.ToInt32(Controller.PlayerInfo[0]), 
							"A", string.Empty, 1);
						}
						else if(Controller.anim.GetFloat("skill_0_count") == 0.1f)
						{
							target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,
							Convert.ToInt32(Controller.PlayerInfo[0]), 
							"A", string.Empty, 2);
						}
						else if(Controller.anim.GetFloat("skill_0_count") == 0.2f)
						{
							target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,
							Convert.ToInt32(Controller.PlayerInfo[0]), 
							"A", string.Empty, 3);
						}
						string tempStr = target.GetComponent<PlayerController>().SendHitFunc(
						target.GetComponent<PlayerController>().view.viewID,
						tempDmg,
						1, Controller.apply3());
								if(tempStr.Length > 0)
								{
									float heal = (DataConverter.GetInst().d_float(tempStr) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
									if(heal > 0f)
									Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
								}
				}
				else if(target.tag == "Object")
				{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int tempInt = 1;
						string[] tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",");

						float tempF2 = 0f;
						if(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) >= 1)
						{
						if(tempArr.GetLength(0) > 1)
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[0]);
						}
						
						tempF2 = (DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<MobController>().status[0].value[0])) * tempF2 * 0.01f;
						}
						string tempDmg = DataConverter.GetInst().e(DataConverter.GetInst().d_float(Controller.cur_d2())
							+ tempF2);
						if(Controller.anim.GetFloat("skill_0_count") == 0)
						{
							target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,
							Convert.ToInt32(Controller.PlayerInfo[0]), 
							"A", string.Empty, 1);
						}
						else if(Controller.anim.GetFloat("skill_0_count") == 0.1f)
						{
							target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,
							Convert.ToInt32(Controller.PlayerInfo[0]), 
							"A", string.Empty, 2);
						}
						else if(Controller.anim.GetFloat("skill_0_count") == 0.2f)
						{
							target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,
							Convert.ToInt32(Controller.PlayerInfo[0]), 
							"A", string.Empty, 3);
						}

						string tempStr = target.GetComponent<MobController>().SendHitFunc(
						target.GetComponent<MobController>().view.viewID,
						tempDmg, Controller.apply3());
						
						if(tempStr.Length > 0)
						{
							float heal = DataConverter.GetInst().d_float(tempStr) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
							if(heal > 0f)
							Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
						}
				}
			}
		// Resets state only if nothing else changed it since BasicAttack set 2.
		if(Controller.state == 2)
		{
			Controller.state = 0;
		}
		
		// Releases bLock[2] unless PendingSwitch is set.
		if(!Controller.PendingSwitch)
		{
			Controller.bLock[2] = false;
		}
	}

	/// <summary>
	/// Resolves the empowered attack: the same sManager[1] bonus as s_A_excute, plus skill 2 values
	/// from sv0[2] and sv1[2] picked by sManager[2], then particle 39 at the target.
	/// </summary>
	void s_A_excute_s2()
	{
			if(target != null)
			{
				if(target.tag == "player" && !target.GetComponent<PlayerController>().view.isMine)
				{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int tempInt = 1;
						string[] tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",");

						float tempF2 = 0f;
						if(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) >= 1)
						{
						if(tempArr.GetLength(0) > 1)
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[0]);
						}
						
						tempF2 = (DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().status[0].value[0])) * tempF2 * 0.01f;
						}

				tempInt = 2;
						tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",");

						float tempF3 = 0f;
						if(tempArr.GetLength(0) > 1)
						{
							tempF3 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF3 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[0]);
						}
						// v1
						tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempInt]), @",");

						float tempF4 = 0f;
						if(tempArr.GetLength(0) > 1)
						{
							tempF4 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF4 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempInt]), @",")[0]);
						}
						
				// Example: sv0[2] read as 50, status[1] as 200 and sv1[2] as 40 give 50 + 200 * 40
				// * 0.01 = 130, plus the bonus tempF2.
				float tempDmg = tempF3 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * tempF4 * 0.01f
						+ tempF2;

			target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,
			Convert.ToInt32(Controller.PlayerInfo[0]), 
			"S", "2", 1);
						string tempStr2 = target.GetComponent<PlayerController>().SendHitFunc(
						target.GetComponent<PlayerController>().view.viewID, 
						DataConverter.GetInst().e(tempDmg),
						1, Controller.apply3());
							if(tempStr2.Length > 0)
							{
								float heal = (DataConverter.GetInst().d_float(tempStr2) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
								if(heal > 0f)
								Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
							}

				// Particle 39 plays at the target and returns to addPool[39] after 1 second.
				int tempInt2 = 39;
				GameObject gTemp = GameManager.GetInst().addPool[tempInt2].particleObj.NewItem(GameManager.GetInst().addParticle[tempInt2]);
				gTemp.transform.position = target.position;
				StartCoroutine(mpFalse2(gTemp, 1f, tempInt2));
				}
				else if(target.tag == "Object")
				{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int tempInt = 1;
						string[] tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",");

						float tempF2 = 0f;
						if(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) >= 1)
						{
						if(tempArr.GetLength(0) > 1)
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF2 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[0]);
						}
						
						tempF2 = (DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<MobController>().status[0].value[0])) * tempF2 * 0.01f;
						}

				tempInt = 2;
						tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",");

						float tempF3 = 0f;
						if(tempArr.GetLength(0) > 1)
						{
							tempF3 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF3 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tempInt]), @",")[0]);
						}
						// v1
						tempArr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempInt]), @",");

						float tempF4 = 0f;
						if(tempArr.GetLength(0) > 1)
						{
							tempF4 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempInt]), @",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tempInt]) - 1]);
						}
						else
						{
							tempF4 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tempInt]), @",")[0]);
						}
						
				float tempDmg = tempF3 + DataConverter.GetInst().d_float(Controller.status[1].value[0]) * tempF4 * 0.01f + tempF2;

						target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,
						Convert.ToInt32(Controller.PlayerInfo[0]), 
						"S", "2", 1);
						string tempStr2 = target.GetComponent<MobController>().SendHitFunc(
						target.GetComponent<MobController>().view.viewID, 
						DataConverter.GetInst().e(tempDmg),
						Controller.apply3());
							if(tempStr2.Length > 0)
							{
								float heal = (DataConverter.GetInst().d_float(tempStr2) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
								if(heal > 0f)
								Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
							}
				
				int tempInt2 = 39;
				GameObject gTemp = GameManager.GetInst().addPool[tempInt2].particleObj.NewItem(GameManager.GetInst().addParticle[tempInt2]);
				gTemp.transform.position = target.position;
				StartCoroutine(mpFalse2(gTemp, 1f, tempInt2));
				}
			}
		if(Controller.state == 2)
		{
			Controller.state = 0;
		}
		
		if(!Controller.PendingSwitch)
		{
			Controller.bLock[2] = false;
		}
	}
	#endregion

	/// <summary>
	/// Works only from idle or run and without PendingSwitch; replaces the vertical velocity with 7
	/// and keeps the horizontal speed.
	/// </summary>
	public void Jump()
	{
		if(Controller.PendingSwitch == false)
		{
			if(Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.idle")
				|| Controller.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.run"))
			{
				Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x, 7f, Controller.rigid.velocity.z);
			}
		}
	}

	/// <summary>
	/// Turns rotObj[1]'s local x and y into a world point offset on x and z at the character's
	/// height; for example local (0.5, -1) from (2, 0, 3) gives (2.5, 0, 2).
	/// </summary>
	Vector3 stickPoint()
	{
		return new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,
			transform.position.y,
			transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
	}

	/// <summary>
	/// Reads one value from a comma list: with more than one entry it takes the entry at
	/// sManager[index] minus 1, otherwise the single entry for any sManager value. Example:
	/// "10,20,30" with sManager[index] at 2 returns 20; "15" returns 15.
	/// </summary>
	float skillValue(string value, int index)
	{
		string[] tempArr = Regex.Split(DataConverter.GetInst().d_string(value), @",");
		if(tempArr.GetLength(0) > 1)
		{
			return Convert.ToSingle(tempArr[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
		}
		return Convert.ToSingle(tempArr[0]);
	}

	/// <summary>
	/// Faces a target within 3 units, or the stick point if none, then after 0.25 seconds
	/// s_0_excute broadcasts the projectile.
	/// </summary>
	public void SkillZero()
	{
		target = Controller.targetSearch(3f);
		if(target != null)
		{
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
		}
		else
		{
			transform.LookAt(stickPoint());
		}
		Controller.anim.Play("skill_0");
		Controller.state = 10;
		Invoke("s_0_excute", .25f);
		Controller.skillCool(0);
	}

	void s_0_excute()
	{
		if(Controller.state == 10)
		{
			Controller.state = 0;
		}
		// Example: at (2, 0, 3) facing +x, the end point sent is 6.5 on x and 3 on z.
		photonView.RPC("SendSkill_0", PhotonTargets.All,
			transform.eulerAngles.y,
			transform.position.x + transform.forward.x * 4.5f,
			transform.position.z + transform.forward.z * 4.5f);
	}

	/// <summary>
	/// Each client spawns at this character's position as it is on that client, aimed by the sent
	/// yaw, with maxPosition on the ground at the sent point.
	/// </summary>
	[PunRPC]
	void SendSkill_0(float y, float posx, float posz, PhotonMessageInfo info)
	{
		if(pool[0].bulletPool == null)
		{
			pool[0].bulletPool = new MemoryPool();
		}
		GameObject gTemp = pool[0].bulletPool.NewItem(bullet[0]);
		gTemp.transform.position = transform.position;
		gTemp.transform.rotation = Quaternion.Euler(0f, y, 0f);
		SkillZeroBullet tempBullet = gTemp.GetComponent<SkillZeroBullet>();
		tempBullet.p_23 = this;
		tempBullet.maxPosition = new Vector3(posx, 0f, posz);
	}

	/// <summary>
	/// Faces a target within 3.5 units or the stick point; s_1_excute fires after 0.3 seconds and
	/// aims at the stored target, or 4 units ahead if there is none.
	/// </summary>
	public void SkillOne()
	{
		target = Controller.targetSearch(3.5f);
		if(target != null)
		{
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
		}
		else
		{
			transform.LookAt(stickPoint());
		}
		Controller.anim.Play("skill_1");
		Controller.state = 11;
		Invoke("s_1_excute", .3f);
		Controller.skillCool(1);
	}

	void s_1_excute()
	{
		if(Controller.state == 11)
		{
			Controller.state = 0;
		}
		// One uid per cast ties the bullet in s1List to the later SendSkill_1_hit.
		string uid = DataConverter.GetInst().e(UnityEngine.Random.Range(100000, 999999));
		if(target != null)
		{
			photonView.RPC("SendSkill_1", PhotonTargets.All, uid,
				target.transform.position.x, target.transform.position.z);
		}
		else
		{
			photonView.RPC("SendSkill_1", PhotonTargets.All, uid,
				transform.position.x + transform.forward.x * 4f,
				transform.position.z + transform.forward.z * 4f);
		}
	}

	/// <summary>
	/// Places the bullet on the ground at the sent point; pObj[0] shows only on the caster's
	/// client, and only when LocalPlayerController.team equals Controller.team.
	/// </summary>
	[PunRPC]
	void SendSkill_1(string uid, float posx, float posz, PhotonMessageInfo info)
	{
		if(pool[1].bulletPool == null)
		{
			pool[1].bulletPool = new MemoryPool();
		}
		GameObject gTemp = pool[1].bulletPool.NewItem(bullet[1]);
		gTemp.transform.position = new Vector3(posx, 0f, posz);
		SkillOneBullet tempBullet = gTemp.GetComponent<SkillOneBullet>();
		tempBullet.p_23 = this;
		tempBullet.uid = uid;
		s1List.Add(tempBullet);
		if(Controller.view.isMine == false || GameManager.GetInst().LocalPlayerController.team != Controller.team)
		{
			tempBullet.pObj[0].SetActive(false);
		}
		else
		{
			tempBullet.pObj[0].SetActive(true);
		}
	}

	/// <summary>
	/// Plays particle 37 and a sound from effectChar[23] at the hit point on every client. Only the
	/// caster's client heals itself and applies crowd control around the point. Every client then
	/// hides the three parts of each bullet with the uid.
	/// </summary>
	[PunRPC]
	public void SendSkill_1_hit(string uid, float x, float z, PhotonMessageInfo info)
	{
		int tempInt = 37;
		GameObject gTemp = GameManager.GetInst().addPool[tempInt].particleObj.NewItem(GameManager.GetInst().addParticle[tempInt]);
		gTemp.transform.position = new Vector3(x, 0f, z);
		StartCoroutine(mpFalse2(gTemp, 1f, tempInt));
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s1[4], gTemp.transform.position, 1f);

		if(Controller.view.isMine)
		{
			var charInfo = TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])];
			// Heal example: sv2[1] value 40 plus cur_d2 read as 300 times an sv3[1] value of 20
			// percent gives 40 + 300 * 20 * 0.01 = 100.
			string tempHeal = DataConverter.GetInst().e(skillValue(charInfo.sv2[1], 1)
				+ DataConverter.GetInst().d_float(Controller.cur_d2()) * skillValue(charInfo.sv3[1], 1) * 0.01f);
			Controller.SendHealFunc(Controller.view.viewID, tempHeal);
			s1_hit(gTemp.transform.position);
		}

		for(int i=0; i<s1List.Count; i++)
		{
			if(s1List[i].uid.Equals(uid))
			{
				s1List[i].pObj[0].SetActive(false);
				s1List[i].pObj[1].SetActive(false);
				s1List[i].pObj[2].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sends ccType.type_4 with the sv4[1] value to every qualifying player and every Object within
	/// 2.5 units of pos; players follow the same team and local-view rule as the other hits.
	/// </summary>
	void s1_hit(Vector3 pos)
	{
		if(Controller != null && Controller.view.isMine)
		{
			Collider[] hits = Physics.OverlapSphere(pos, 2.5f);
			foreach(Collider hit in hits)
			{
				if(hit.CompareTag("player") && !hit.transform.GetComponent<PhotonView>().isMine
					&& GameManager.GetInst().roomState == roomState.Playing)
				{
					PlayerController tempCtr = hit.transform.GetComponent<PlayerController>();
					if(tempCtr.team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != tempCtr.team)
					{
						var charInfo = TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])];
						float tempF = skillValue(charInfo.sv4[1], 1);
						tempCtr.SendccFunc(tempCtr.view.viewID, ccType.type_4, DataConverter.GetInst().e(tempF));
					}
				}
				if(hit.CompareTag("Object"))
				{
					var charInfo = TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])];
					float tempF = skillValue(charInfo.sv4[1], 1);
					MobController tempMob = hit.transform.GetComponent<MobController>();
					tempMob.SendccFunc(tempMob.view.viewID, ccType.type_4, DataConverter.GetInst().e(tempF));
				}
			}
		}
	}

	/// <summary>
	/// Moves toward the stick point at 7.5 units per second and broadcasts a 3-second skill 2
	/// window. It also sets the attack cooldown to now, so the next basic attack can fire at once
	/// and take the empowered path.
	/// </summary>
	public void SkillTwo()
	{
		transform.LookAt(stickPoint());
		Controller.rigid.velocity = Controller.transform.forward * 7.5f;
		Controller.anim.Play("skill_2");
		Controller.state = 12;
		Invoke("s_2_excute", .25f);
		photonView.RPC("SendSkill_2", PhotonTargets.All, PhotonNetwork.time + 3d);
		Controller.attack.sTImer = PhotonNetwork.time;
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
	/// The end time is computed on the caster and sent, so every client closes the window at the
	/// same network time.
	/// </summary>
	[PunRPC]
	void SendSkill_2(double time, PhotonMessageInfo info)
	{
		sTimer[2] = time;
	}

	/// <summary>
	/// Returns a pooled particle after time seconds; index must be the addPool entry the object was
	/// taken from.
	/// </summary>
	IEnumerator mpFalse2(GameObject obj, float time, int index)
	{
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}

	/// <summary>
	/// Faces the stick point, sets state 13 and broadcasts the skill after 0.25 seconds.
	/// </summary>
	public void SkillThree()
	{
		transform.LookAt(stickPoint());
		Controller.anim.Play("skill_3");
		Controller.state = 13;
		Invoke("s_3_excute", .25f);
		Controller.skillCool(3);
	}

	void s_3_excute()
	{
		if(Controller.state == 13)
		{
			Controller.state = 0;
		}
		// Example: a cast at network time 100 reaches here at about 100.25 and sends 101.15 as the
		// end of the skill 3 window.
		photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + 0.9f, transform.position.x, transform.position.z);
	}

	/// <summary>
	/// Every client spawns the bullet at the sent ground point, sets sTimer[3] and schedules
	/// s_3_back 0.3 seconds after receiving the RPC.
	/// </summary>
	[PunRPC]
	void SendSkill_3(double time, float posx, float posz, PhotonMessageInfo info)
	{
		if(pool[2].bulletPool == null)
		{
			pool[2].bulletPool = new MemoryPool();
		}
		GameObject gTemp = pool[2].bulletPool.NewItem(bullet[2]);
		gTemp.transform.position = new Vector3(posx, 0f, posz);
		gTemp.GetComponent<SkillThreeBullet2>().p_23 = this;
		// Also keeps sObj[3] active and bLock[0] set through animFuncManager and Update until that
		// time passes.
		sTimer[3] = time;
		Invoke("s_3_back", .3f);
	}

	/// <summary>
	/// Plays a sound on every client. On the caster's client it heals by sv0[3] plus cur_d2 times
	/// sv1[3] percent. It then hits qualifying targets within 2.5 units for sv2[3] plus cur_d2
	/// times sv3[3] percent, with the usual heal from the returned value. Finally it pushes the
	/// character backward at 9 units per second.
	/// </summary>
	void s_3_back()
	{
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s3[2], transform.position, 0.7f);
		if(Controller != null && Controller.view.isMine)
		{
			var charInfo = TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])];
			string selfHeal = DataConverter.GetInst().e(skillValue(charInfo.sv0[3], 3)
				+ DataConverter.GetInst().d_float(Controller.cur_d2()) * skillValue(charInfo.sv1[3], 3) * 0.01f);
			Controller.SendHealFunc(Controller.view.viewID, selfHeal);

			Collider[] hits = Physics.OverlapSphere(transform.position, 2.5f);
			foreach(Collider hit in hits)
			{
				if(hit.CompareTag("player") && !hit.transform.GetComponent<PhotonView>().isMine
					&& GameManager.GetInst().roomState == roomState.Playing)
				{
					PlayerController tempCtr = hit.transform.GetComponent<PlayerController>();
					if(tempCtr.team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != tempCtr.team)
					{
						string tempDmg = DataConverter.GetInst().e(skillValue(charInfo.sv2[3], 3)
							+ DataConverter.GetInst().d_float(Controller.cur_d2()) * skillValue(charInfo.sv3[3], 3) * 0.01f);
						string tempStr = tempCtr.SendHitFunc(tempCtr.view.viewID, tempDmg, 1, Controller.apply3());
						if(tempStr.Length > 0)
						{
							float heal = (DataConverter.GetInst().d_float(tempStr) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
							if(heal > 0f)
							Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
						}
						// Each target hit may create, stack or finish its marker, so one cast can
						// advance markers on several targets.
						checkPassive(hit.transform);
					}
				}
				if(hit.CompareTag("Object"))
				{
					string tempDmg = DataConverter.GetInst().e(skillValue(charInfo.sv2[3], 3)
						+ DataConverter.GetInst().d_float(Controller.cur_d2()) * skillValue(charInfo.sv3[3], 3) * 0.01f);
					MobController tempMob = hit.transform.GetComponent<MobController>();
					string tempStr = tempMob.SendHitFunc(tempMob.view.viewID, tempDmg, Controller.apply3());
					if(tempStr.Length > 0)
					{
						float heal = (DataConverter.GetInst().d_float(tempStr) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
						if(heal > 0f)
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(heal));
					}
					checkPassive(hit.transform);
				}
			}
		}
		if(Controller.view.isMine)
		{
			Controller.rigid.velocity = -Controller.transform.forward * 9f;
		}
	}

	/// <summary>
	/// Linear scan by view id: type 1 searches player-tagged objects whose view owner is active,
	/// and type 2 searches Object-tagged ones. The last match is returned, or null when nothing
	/// matches or the type is neither.
	/// </summary>
	Transform findTarget(int targetType, int target)
	{
		Transform tempTg = null;
		if(targetType == 1)
		{
			GameObject[] players = GameObject.FindGameObjectsWithTag("player");
			for(int i=0; i<players.GetLength(0); i++)
			{
				PlayerController tempCtr = players[i].GetComponent<PlayerController>();
				if(tempCtr.view.isOwnerActive && tempCtr.view.viewID == target)
				{
					tempTg = players[i].transform;
				}
			}
		}
		else if(targetType == 2)
		{
			GameObject[] objects = GameObject.FindGameObjectsWithTag("Object");
			for(int i=0; i<objects.GetLength(0); i++)
			{
				MobController tempMob = objects[i].GetComponent<MobController>();
				if(tempMob.view.viewID == target)
				{
					tempTg = objects[i].transform;
				}
			}
		}
		return tempTg;
	}
}
