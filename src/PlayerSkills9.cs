/*
 * Handles one character's combat input and skill effects over Photon. On the owning client, Update
 * reads the shared KeyInput key once per frame, checks the matching cooldown against
 * PhotonNetwork.time and starts the attack, a jump or one of four skills. Attack and skills 0 and
 * 2 play an animation, then a delayed *_excute method resolves the hit or bullet through Invoke.
 * Skills 0, 2 and 3 broadcast RPCs so every client spawns the bullet or stores an effect deadline
 * in sTimer. animFuncManager runs on every client and uses those deadlines and the animator state
 * to show sObj effects and play the attack sound, but only after setSkin has set skinSW.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class PlayerSkills9 : Photon.MonoBehaviour {

	public PlayerController controller;

	/// <summary>
	/// Skill effect objects, where index i belongs to skill i; animFuncManager toggles entries 0 to
	/// 3, so at least four are needed.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Per-effect deadline in PhotonNetwork.time; while the current time is before it,
	/// animFuncManager keeps that sObj entry active.
	/// </summary>
	public double[] sTimer;
	private bool[] sObjsw;
	private bool[] btnsw;

	[Serializable]
	public class Pool {
		public MemoryPool bulletPool = new MemoryPool();
	}
	/// <summary>
	/// Bullet pools; SendSkill_0 uses pool[0] together with bullet[0] and bulletPosition[0].
	/// </summary>
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;

	[Serializable]
	public class skillPosition {
		public GameObject[] position = new GameObject[4];
	}
	/// <summary>
	/// One entry per skin, holding the anchors that setSkin parents effect j under.
	/// </summary>
	public skillPosition[] positionList;

	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	public bool skinSW;

	public GameObject[] rootObj;
	public GameObject[] meshObj;

	public bool coolLock_a;
	/// <summary>
	/// Sound latch: 999 after idle or run, reset to 0 when the attack state is seen, and 1000 once
	/// the attack clip starts, so the clip plays once per attack.
	/// </summary>
	public int essw;
	/// <summary>
	/// Last target found by targetSearch; Update turns to face it during attack, skill_0 and
	/// skill_2, and the delayed hit methods damage it.
	/// </summary>
	public Transform target;
	public int s_3_count;


	/// <summary>
	/// Both arrays are sized from sObj here, so every sTimer deadline starts at 0 and has already
	/// expired.
	/// </summary>
	private void Start () {
		controller = transform.GetComponent<PlayerController>();

		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}

	/// <summary>
	/// Turns on only the chosen skin, moves each skill effect under that skin's anchor, and points
	/// the controller at that skin's animator, mesh and root, and p_sync at the controller. value
	/// must be a valid index into anim, meshObj, rootObj and positionList.
	/// </summary>
	private void setSkin (int value) {
		for (int i = 0; i < skinList.GetLength(0); i++) {
			if (i == value) {
				skinList[i].gameObject.active = true;
				for (int j = 0; j < positionList[i].position.GetLength(0); j++) {
					// A null effect or anchor is skipped, so that effect keeps its previous
					// parent.
					if (sObj[j] != null && positionList[i].position[j] != null) {
						sObj[j].transform.parent = positionList[i].position[j].transform;
					}
				}
				controller.anim = anim[i];
				transform.GetComponent<p_sync>().anim = controller;
				controller.skin = meshObj[i];
				controller.rootObj = rootObj[i].transform;
			} else {
				skinList[i].gameObject.active = false;
			}
		}
		skinSW = true;
	}

	private void Update () {
		// Runs on remote copies too, so effects and sounds show on every client; PlayerInfo[0] is
		// the index used for effectChar.
		if (controller.anim != null && skinSW) {
			animFuncManager(Convert.ToInt32(controller.PlayerInfo[0]));
		}
		// PlayerInfo[4] holds the skin index; the skin is applied once, when that string first
		// becomes non-empty, because skinSW then stays true.
		if (!skinSW && controller.PlayerInfo[4].Length > 0) {
			setSkin(Convert.ToInt32(controller.PlayerInfo[4]));
		}
		if (!controller.view.isMine) {
			return;
		}
		if (controller.deadsw) {
			return;
		}
		// The else-if chain allows at most one action per frame. A key whose cooldown has not
		// expired is dropped, because keyValue is cleared after the chain anyway.
		if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= controller.attack.sTImer) {
			Attack();
		} else if (KeyInput.GetInst().keyValue.Equals("J")) {
			Jump();
		} else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= controller.skill[0].sTImer) {
			CastBullet();
		} else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= controller.skill[1].sTImer) {
			CastBuff();
		} else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= controller.skill[2].sTImer) {
			CastDebuff();
		} else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= controller.skill[3].sTImer) {
			CastUltimate();
		}
		KeyInput.GetInst().keyValue = string.Empty;



		// sw0 becomes bLock[0] and is true while attack, skill_0 or skill_2 plays without a
		// PendingSwitch; sw1 is never set, so bLock[1] is cleared every frame.
		bool sw0 = false;
		bool sw1 = false;
		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if (!controller.PendingSwitch) {
				sw0 = true;
			}
			if (target != null) {
				// Only the yaw follows the target: the target's height is replaced by our own y,
				// so the body never tilts.
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
			if (!controller.PendingSwitch) { 
				sw0 = true;
			}
			if (target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")) {

		} else if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) {
			if (!controller.PendingSwitch) {
				sw0 = true;
			}
			if (target != null) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")) {

		}
		controller.bLock[0] = sw0;
		controller.bLock[1] = sw1;
	}

	private void animFuncManager (int index)
	{
		// Set only while the attack state plays; the essw latch below decides whether it actually
		// starts.
		AudioClip sData = null;

		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if (essw == 999) {
				essw = 0;
			}
			sData = GameManager.GetInst().effectChar[index].a[0];
		}

		bool sw = false;
		// An effect stays on while its animation plays or its deadline is still ahead. For
		// example, CastDebuff sets a deadline of now+5, so sObj[2] stays on about five seconds
		// after the cast.
		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0]) {
			sw = true;
		}
		// The active flag is written only when it changes.
		if (sObj[0].active != sw) {
			sObj[0].active = sw;
		}

		sw = false;
		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1]) {
			sw = true;
		}
		if (sObj[1].active != sw) {
			sObj[1].active = sw;
		}

		sw = false;
		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2]) {
			sw = true;
		}
		if (sObj[2].active != sw) {
			sObj[2].active = sw;
		}

		sw = false;
		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3]) {
			sw = true;
		}
		if (sObj[3].active != sw) {
			sObj[3].active = sw;
		}

		// Idle or run re-arms the attack sound and stops the current clip.
		if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
			essw = 999;
			controller.effectSound.clip = null;
			coolLock_a = false;
		}

		// Example: the attack starts with essw at 999, which is reset to 0; then 0 < 999, so the
		// clip plays and essw becomes 1000, which blocks replays until idle or run.
		if (sData != null && essw < 999) {
			essw = 1000;
			controller.effectSound.clip = sData;
			controller.effectSound.time = 0;
			controller.effectSound.Play();
		}
	}
	
	public void Attack () {
		// State 2 marks the attack. The hit lands 0.2 s later through Invoke, and the cooldown
		// deadline is now plus attack.sTime decoded by d_double.
		target = controller.targetSearch(1.4f);

		controller.anim.Play("attack");
		controller.state = 2;
		
		Invoke("s_A_excute", 0.2f);
		controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(controller.attack.sTime);
	}
	
	/// <summary>
	/// Only reached on the owner. Damage is the decoded status[1].value[0] plus any active
	/// type_c9_s2 buff value; an empty bfCheck result adds 0. Example: 20 + 6 gives 26, re-encoded
	/// with e.
	/// </summary>
	private void s_A_excute () {
		if (target != null) {
			// Player targets must not be a locally owned view; mobs carry the "Object" tag and a
			// MobController instead.
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string dmg = controller.bfCheck(bf_type.type_c9_s2);
				float _v2 = 0;
				if (dmg.Length > 0) {
					_v2 = DataConverter.GetInst().d_float(dmg);
				}
				string _x = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.status[1].value[0]) + _v2);
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(controller.PlayerInfo[0]), "A", string.Empty, 1);
				string ApplyDmg = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, _x, 1, controller.apply3());
				if (ApplyDmg.Length > 0) {
					// Heal is the damage applied times status[6] percent. For example, 40 dealt at
					// 25 heals 10; nothing is sent unless the result is positive.
					float _v = DataConverter.GetInst().d_float(ApplyDmg) * DataConverter.GetInst().d_float(controller.status[6].value[0]) / 100;
					if (_v > 0) {
						controller.SendHealFunc(controller.view.viewID, DataConverter.GetInst().e(_v));
					}
				}
			} else if (target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				
				string dmg = controller.bfCheck(bf_type.type_c9_s2);
				float _v2 = 0;
				if (dmg.Length > 0) {
					_v2 = DataConverter.GetInst().d_float(dmg);
				}
				string _x = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.status[1].value[0]) + _v2);
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(controller.PlayerInfo[0]), "A", string.Empty, 1);
				string ApplyDmg = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, _x, controller.apply3());
				if (ApplyDmg.Length > 0) {
					float _v = DataConverter.GetInst().d_float(ApplyDmg) * DataConverter.GetInst().d_float(controller.status[6].value[0]) / 100;
					if (_v > 0) {
						controller.SendHealFunc(controller.view.viewID, DataConverter.GetInst().e(_v));
					}
				}
			}
		}
		// The state is reset only if it is still the attack's 2, so a newer action's state is not
		// overwritten.
		if (controller.state == 2) {
			controller.state = 0;
		}
		if (!controller.PendingSwitch) {
			controller.bLock[2] = false;
		}
	}
	
	public void Jump () {
		// A jump is allowed only from idle or run; it sets the vertical velocity to 7 and keeps
		// the horizontal speed.
		if (!controller.PendingSwitch) {
			if (controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
				controller.rigid.velocity = new Vector3(controller.rigid.velocity.x, 7, controller.rigid.velocity.z);
			}
		}
	}
	public void CastBullet () {
		// With no target from a search of 3, the character faces the offset given by rotObj[1]'s
		// local x and y, mapped onto world x and z.
		target = controller.targetSearch(3);
		if (target != null) {
			transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
		} else {
			Vector3 attackPos = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			transform.LookAt(attackPos);
			
		}
		controller.anim.Play("skill_0");
		controller.state = 10;
		
		// The bullet is spawned 0.19 s into skill_0; state 10 marks the cast until then.
		Invoke("s_0_excute", 0.19f);
		controller.skillCool(0);
	}
	private void s_0_excute () {
		if (controller.state == 10) {
			controller.state = 0;
		}
		// The current yaw is sent to every client, including this one, so each spawns its own
		// bullet with the same heading.
		photonView.RPC("SendSkill_0", PhotonTargets.All, new object[]{ transform.eulerAngles.y});
	}
	[PunRPC]
	private void SendSkill_0 (float y, PhotonMessageInfo info) {
		// The pool is recreated if it is null, so the first spawn cannot fail on a missing pool.
		if (pool[0].bulletPool == null) {
			pool[0].bulletPool = new MemoryPool();
		}
		GameObject obj = pool[0].bulletPool.NewItem(bullet[0]);
		obj.transform.position = bulletPosition[0].position;
		obj.transform.rotation = Quaternion.Euler(0, y, 0);
		// Owner links the bullet back to this component.
		obj.GetComponent<Bullet2>().Owner = this;
	}
	/// <summary>
	/// Finds a transform by Photon viewID: type 1 searches "player" objects whose owner is active,
	/// type 2 searches "Object" mobs. The last match wins, and any other type returns null.
	/// </summary>
	private Transform findTarget (int targetType, int target) {
		Transform tr = null;
		if (targetType == 1) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag("player");
			for (int i = 0; i < objs.GetLength(0); i++) {
				PlayerController temp = objs[i].GetComponent<PlayerController>();
				if (temp.view.isOwnerActive) {
					if (temp.view.viewID == target) {
						tr = objs[i].transform;
					}
				}
			}
		} else if (targetType == 2) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Object");
			for (int i = 0; i < objs.GetLength(0); i++) {
				MobController temp = objs[i].GetComponent<MobController>();
				if (temp.view.viewID == target) {
					tr = objs[i].transform;
				}
			}
		}
		return tr;
	}
	public void CastBuff () {
		// Only sets the local deadline, with no RPC or animation, so sObj[1] shows for 4 s on this
		// client.
		sTimer[1] = PhotonNetwork.time + 4;
		controller.skillCool(1);
	}
	private void s_1_excute () {
		// Clears the state only if it is still 11, leaving any newer state as it is.
		if (controller.state == 11) {
			controller.state = 0;
		}
	}
	
	public void CastDebuff () {
		// The 5-second deadline goes out to every client before the hit is scheduled, so all
		// clients show the effect at once.
		photonView.RPC("SendSkill_2", PhotonTargets.All, new object[]{ PhotonNetwork.time + 5 });
		target = controller.targetSearch(1.7f);
		
		controller.anim.Play("skill_2");
		controller.state = 12;
		
		Invoke("s_2_excute", 0.3f);
		controller.skillCool(2);
	}

	[PunRPC]
	private void SendSkill_2 (double value, PhotonMessageInfo info) {
		// Every client stores the effect deadline, but only the owner's copy adds the buff with
		// its expiry and value.
		sTimer[2] = value;
		if (controller.view.isMine) {
			controller.bfList.Add(bf_type.type_c9_s2);
			controller.bfTimeList.Add(value);
			int _i = 2;
			// sv1[2] is a comma-separated list by skill level. With more than one entry, the entry
			// at sManager[2]-1 is used; for example, "5,8,12" at level 2 gives 8. A single value
			// applies at every level.
			string[] x = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",");
			double pow = 0;
			if (x.GetLength(0) > 1) {
				pow = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
			} else {
				pow = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")[0]);
			}
			// This value is what bfCheck(type_c9_s2) returns, and s_A_excute adds it to attack
			// damage.
			controller.bfValueList.Add(DataConverter.GetInst().e(pow));
		}
	}
	
	private void s_2_excute () {
		if (target != null) {
			
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int _i = 2;
				
				
				string[] _t2 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",");
				float _v = 0;
				if (_t2.GetLength(0) > 1) {
					_v = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
				} else {
					_v = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")[0]);
				}
				
				// Damage is a percentage of max_value0 taken from sv0[2] by level. For example,
				// 500 at 30 gives 150.
				string _x = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.max_value0()) * _v * 1 * 0.01f);
				string ApplyDmg = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, _x, 1, controller.apply3());
				if (ApplyDmg.Length > 0) {
					float _v1 = DataConverter.GetInst().d_float(ApplyDmg) * DataConverter.GetInst().d_float(controller.status[6].value[0]) / 100;
					if (_v1 > 0) {
						controller.SendHealFunc(controller.view.viewID, DataConverter.GetInst().e(_v1));
					}
				}
				// The hit sound is sent after the damage, using the "S"/"0" pair rather than the
				// attack's "A".
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(controller.PlayerInfo[0]), "S", "0", 1);
				
			} else if (target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int _i = 2;
				
				
				string[] _t2 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",");
				float _v = 0;
				if (_t2.GetLength(0) > 1) {
					_v = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
				} else {
					_v = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")[0]);
				}
				
				string _x = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.max_value0()) * _v * 1 * 0.01f);
				string ApplyDmg = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, _x, controller.apply3());
				if (ApplyDmg.Length > 0) {
					float _v1 = DataConverter.GetInst().d_float(ApplyDmg) * DataConverter.GetInst().d_float(controller.status[6].value[0]) / 100;
					if (_v1 > 0) {
						controller.SendHealFunc(controller.view.viewID, DataConverter.GetInst().e(_v1));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(controller.PlayerInfo[0]), "S", "0", 1);
			}
		}
		if (controller.state == 12) {
			controller.state = 0;
		}
		if (!controller.PendingSwitch) {
			controller.bLock[2] = false;
		}
	}
	
	public void CastUltimate () {
		// The 12-second deadline reaches every client, and the cooldown starts immediately, with
		// no animation.
		photonView.RPC("SendSkill_3", PhotonTargets.All, new object[]{ PhotonNetwork.time + 12 });
		controller.skillCool(3);
	}
	private void s_3_excute () {
		// Clears the state only if it is still 13.
		if (controller.state == 13) {
			controller.state = 0;
		}
	}
	[PunRPC]
	private void SendSkill_3 (double value, PhotonMessageInfo info) {
		sTimer[3] = value;
		if (controller.view.isMine) {
			// The owner adds two buffs with the same expiry: type_c9_s3 is worth max_value0 times
			// the sv0[3] percentage, and TimedBuff gets the raw sv1[3] value; both are picked by
			// skill level.
			controller.bfList.Add(bf_type.type_c9_s3);
			controller.bfTimeList.Add(value);
			int _i = 3;
			string[] x = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",");
			double pow = 0;
			if (x.GetLength(0) > 1) {
				pow = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
			} else {
				pow = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")[0]);
			}
			string _v1 = DataConverter.GetInst().e(DataConverter.GetInst().d_float(controller.max_value0()) * pow * 0.01f);
			controller.bfValueList.Add(_v1);
			
			controller.bfList.Add(bf_type.TimedBuff);
			controller.bfTimeList.Add(value);
			x = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",");
			pow = 0;
			if (x.GetLength(0) > 1) {
				pow = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
			} else {
				pow = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")[0]);
			}
			_v1 = DataConverter.GetInst().e(pow);
			controller.bfValueList.Add(_v1);
		}
	}
}
