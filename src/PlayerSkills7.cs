/*
 * Drives one playable character's actions over Photon. On the owning client, the key in KeyInput
 * picks a basic attack, a jump or one of four skills, each held back until a PhotonNetwork.time
 * cooldown on the PlayerController has passed. On every client, the component also applies the
 * chosen skin, skill effect objects and effect sounds from the animator state. Hits on other
 * objects are sent as RPCs carrying a target type (1 for player, 2 for Object) and a Photon view
 * ID, which findTarget resolves on each receiving client before a pooled bullet is spawned. Skill
 * 0 instead applies damage and heals directly after a delay, using numbers split from
 * comma-separated table strings. Delayed Invoke callbacks reset Controller.state only if it still
 * holds the value their action set, so a newer action is not overwritten.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerSkills7 : Photon.MonoBehaviour {

	/// <summary>
	/// Resolved from this GameObject in Start; setSkin then points its anim, skin and rootObj at
	/// the chosen skin's parts.
	/// </summary>
	public PlayerController Controller;
	/// <summary>
	/// Effect objects indexed by skill 0 to 3; animFuncManager shows each one while its skill
	/// animation plays or its sTimer has not passed, and setSkin reparents them to the active
	/// skin's anchors.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Per-skill PhotonNetwork.time until which the matching sObj stays visible after its animation
	/// ends; SendSkill_1 writes index 1 with a deadline two seconds ahead.
	/// </summary>
	public double[] sTimer;

	bool[] sObjsw;
	bool[] btnsw;

	[System.Serializable]
	public class Pool {
		public MemoryPool bulletPool = new MemoryPool ();
	}
	/// <summary>
	/// Index 0 pools the basic-attack bullet and index 1 the Skill2 bullet; the RPC handlers
	/// recreate an entry's MemoryPool if it is null.
	/// </summary>
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;

	[System.Serializable]
	public class skillPosition {
		public GameObject[] position = new GameObject[4];
	}
	/// <summary>
	/// Entry i holds, for skin i, the transforms that each sObj[k] is parented to; a null slot
	/// leaves that effect where it is.
	/// </summary>
	public skillPosition[] positionList;
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// Stays false until setSkin runs; while false, Update retries setSkin every frame and skips
	/// animFuncManager.
	/// </summary>
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	public bool coolLock_a;
	/// <summary>
	/// Sound gate used by animFuncManager: 999 after idle or run, 0 or 2 when a clip is queued,
	/// 1000 once it has started, so each clip plays once per animation.
	/// </summary>
	public int essw;
	/// <summary>
	/// Last result of targetSearch; Update turns toward it while the attack, skill_0 or skill_3
	/// state plays.
	/// </summary>
	public Transform target;
	public int s_3_count;

	void Start () {
		Controller = transform.GetComponent<PlayerController> ();
		// The arrays are sized from sObj's length, so sTimer has one slot per effect object and
		// starts at 0, which counts as already expired.
		sObjsw = new bool[sObj.GetLength (0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength (0)];
	}

	/// <summary>
	/// Activates skin value and deactivates every other, then rebinds the effect anchors, animator,
	/// mesh and root on the controller to that skin. If value matches no index, all skins end up
	/// inactive but skinSW is still set, so Update does not retry.
	/// </summary>
	void setSkin (int value) {
		for (int i = 0; i < skinList.GetLength (0); i++) {
			if (i != value) {
				skinList [i].gameObject.SetActive (false);
			} else {
				skinList [i].gameObject.SetActive (true);
				for (int k = 0; k < positionList [i].position.GetLength(0); k++) {
					if (sObj [k] != null) {
						if (positionList [i].position [k] != null) {
							sObj [k].transform.parent = positionList [i].position [k].transform;
						} 
					}
				}
				Controller.anim = anim [i];
				transform.GetComponent<p_sync> ().anim = Controller;
				Controller.skin = meshObj [i];
				Controller.rootObj = rootObj [i].transform;
			}
		}
		skinSW = true;
	}

	void Update () {
		// The visual work runs on every client, before the ownership check, so remote copies also
		// show skins, effects and sounds; PlayerInfo[0] is parsed as the character number that
		// picks the effectChar entry.
		if (Controller.anim != null && skinSW == true) {
			animFuncManager (Convert.ToInt32 (Controller.PlayerInfo [0]));
		}
		// PlayerInfo[4] holds the skin number; setSkin runs on the first frame it is non-empty.
		if (skinSW == false && Controller.PlayerInfo [4].Length > 0) {
			setSkin (Convert.ToInt32 (Controller.PlayerInfo [4]));
		}
		// Input handling and the locks below apply only to the locally owned, living player.
		if (!Controller.view.isMine) {
			return;
		}
		if (Controller.deadsw) {
			return;
		}

		// At most one action fires per frame, checked in this order; an action whose cooldown time
		// has not yet passed does nothing, and Jump has no cooldown check.
		if (KeyInput.GetInst ().keyValue.Equals ("A") && PhotonNetwork.time >= Controller.attack.sTImer) {
			BasicAttack ();
		} else if(KeyInput.GetInst ().keyValue.Equals ("J")) {
			Jump();
		} else if(KeyInput.GetInst ().keyValue.Equals ("0") && PhotonNetwork.time >= Controller.skill [0].sTImer) {
			Skill0 ();
		} else if(KeyInput.GetInst ().keyValue.Equals ("1") && PhotonNetwork.time >= Controller.skill [1].sTImer) {
			Skill1 ();
		} else if(KeyInput.GetInst ().keyValue.Equals ("2") && PhotonNetwork.time >= Controller.skill [2].sTImer) {
			Skill2 ();
		} else if(KeyInput.GetInst ().keyValue.Equals ("3") && PhotonNetwork.time >= Controller.skill [3].sTImer) {
			Skill3 ();
		}
		// The key is cleared whether or not an action fired, so a press made during a cooldown is
		// dropped rather than queued.
		KeyInput.GetInst ().keyValue = string.Empty;

		// Both flags are recomputed each frame from the animator state and written to
		// Controller.bLock[0] and [1] at the end, so each lock lifts as soon as its state ends.
		bool jswSW = false;

		bool rotateSW = false;

		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if (Controller.PendingSwitch == false) {
				jswSW = true;
			}
			if (target != null) {
				// Keeping this object's own y makes LookAt turn only around the vertical axis.
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0")) {
			if (Controller.PendingSwitch == false) {
				jswSW = true;
			}
			if (target != null) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		} else if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1")) {
			// skill_1 sets only the second lock and does not face the target.
			rotateSW = true;
		} else if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2")) {
			if (Controller.PendingSwitch == false) {
				jswSW = true;
			}
			rotateSW = true;
		} else if(Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3")) {
			if (Controller.PendingSwitch == false) {
				jswSW = true;
			}
			if (target != null) {
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
			}
		}

		Controller.bLock [0] = jswSW;
		Controller.bLock [1] = rotateSW;
	}

	/// <summary>
	/// index is the character number from PlayerInfo[0], used to pick clips from GameManager's
	/// effectChar. Each sObj is toggled only when its desired state differs from its current one,
	/// so SetActive is not called every frame.
	/// </summary>
	void animFuncManager (int index) {
		AudioClip animSound = null;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash ("Base Layer.attack")) {
			// Trace: idle sets essw to 999; on entering attack it is reset to 0, the clip plays
			// and essw becomes 1000; on later attack frames essw stays 1000, so the clip does not
			// restart until idle or run sets 999 again.
			if (essw == 999) {
				essw = 0;
			}
			animSound = GameManager.GetInst ().effectChar [index].a [0];
		}

		bool tempSW = false;
		if (this.Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0") || PhotonNetwork.time < sTimer [0]) {
			tempSW = true;
		}
		if (sObj [0].activeSelf != tempSW) {
			sObj [0].SetActive (tempSW);
		}

		tempSW = false;
		if (this.Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1") || PhotonNetwork.time < sTimer [1]) {
			tempSW = true;

			// Comparing with the clip already loaded keeps skill_1's sound from restarting each
			// frame; essw 2 is below 999, so it plays even straight after idle.
			if (Controller.effectSound.clip != GameManager.GetInst ().effectChar [index].s1 [1]) {
				essw = 2;
				animSound = GameManager.GetInst ().effectChar [index].s1 [1];
			}
		}
		if (sObj [1].activeSelf != tempSW) {
			sObj [1].SetActive (tempSW);
		}

		tempSW = false;
		if (this.Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2") || PhotonNetwork.time < sTimer [2]) {
			tempSW = true;
		}
		if (sObj [2].activeSelf != tempSW) {
			sObj [2].SetActive (tempSW);
		}

		tempSW = false;
		if (this.Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3") || PhotonNetwork.time < sTimer [3]) {
			tempSW = true;
		}
		if (sObj [3].activeSelf != tempSW) {
			sObj [3].SetActive (tempSW);
		}

		// Idle or run clears the loaded clip and coolLock_a; because this runs before the play
		// step, no sound starts in those states.
		if (this.Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle") || this.Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")) {
			essw = 999;
			Controller.effectSound.clip = null;

			coolLock_a = false;
		}
		// Plays from the start and raises essw to 1000 so the next frame does not replay it.
		if (animSound != null && essw < 999) {
			essw = 1000;
			Controller.effectSound.clip = animSound;
			Controller.effectSound.time = 0.0f;
			Controller.effectSound.Play ();
		}
	}

	/// <summary>
	/// Ignored while skill_1 or skill_1_1 plays. The animation, state and cooldown apply even when
	/// no target is found; only the RPC needs one.
	/// </summary>
	public void BasicAttack () {
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1_1")) {

			return;
		}

		target = Controller.targetSearch (3.0f);

		if (target != null) {
			// The local player's own object is never targeted. Type 1 marks a player and type 2 an
			// Object, sent with the target's view ID so every client can find the same object.
			if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController> ().view.isMine == false) {
				photonView.RPC ("SendAttack", PhotonTargets.All, 1, target.GetComponent<PlayerController> ().view.viewID);
			} else if (target.transform.tag == "Object") {
				photonView.RPC ("SendAttack", PhotonTargets.All, 2, target.GetComponent<MobController> ().view.viewID);
			}

		}

		Controller.anim.Play ("attack");

		Controller.state = 2;
		// s_A_excute restores state 0 after 0.2 s, but only if nothing has changed it from 2 in
		// the meantime.
		Invoke ("s_A_excute", 0.2f);

		// Cooldown end is now plus attack.sTime passed through d_double; e.g. at time 100.0 with
		// 0.8 it reads 100.8, and Update rejects A until then.
		Controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst ().d_double(Controller.attack.sTime);
	}

	void s_A_excute () {
		if (Controller.state == 2) {
			Controller.state = 0;
		}
	}

	/// <summary>
	/// Runs on every client, the sender included. A target not found locally spawns no bullet. The
	/// bullet starts at bulletPosition[0] with only this player's yaw, and BulletHitOne receives
	/// the target, the point to aim at and this component as shooter.
	/// </summary>
	[PunRPC]
	void SendAttack (int targetType, int target, PhotonMessageInfo info) {
		Transform targetMonster = findTarget (targetType, target);
		if (targetMonster != null) {
			if (pool [0].bulletPool == null) {
				pool [0].bulletPool = new MemoryPool ();
			}
			GameObject bulletItem = pool [0].bulletPool.NewItem (bullet [0]);
			bulletItem.transform.position = bulletPosition [0].position;
			bulletItem.transform.rotation = Quaternion.Euler (0.0f, transform.eulerAngles.y, 0.0f);
			bulletItem.GetComponent<BulletHitOne> ().target = targetMonster;
			if (targetMonster.CompareTag ("player")) {
				bulletItem.GetComponent<BulletHitOne> ().hitPosition = targetMonster.GetComponent<PlayerController> ().rootObj;
			} else if (targetMonster.CompareTag ("Object")) {
				bulletItem.GetComponent<BulletHitOne> ().hitPosition = targetMonster.GetComponent<MobController> ().rootObj.transform;
			}
			bulletItem.GetComponent<BulletHitOne> ().Shooter = this;
		}
	}

	/// <summary>
	/// Acts only from idle or run when no switch is pending; vertical speed is set to 7 while
	/// horizontal speed is kept.
	/// </summary>
	public void Jump () {
		if (Controller.PendingSwitch == false) {
			if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")) {
				Controller.rigid.velocity = new Vector3 (Controller.rigid.velocity.x, 7.0f, Controller.rigid.velocity.z);
			}
		}
	}

	/// <summary>
	/// Same skill_1 guard as BasicAttack. The target found here only serves Update's facing;
	/// s_0_excute searches again 0.3 s later, when the hit lands.
	/// </summary>
	public void Skill0 () {
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1_1")) {

			return;
		}

		target = Controller.targetSearch (3.0f);
		Controller.anim.Play ("skill_0");

		Controller.state = 10;
		Invoke ("s_0_excute", 0.3f);

		Controller.skillCool (0);
	}

	/// <summary>
	/// Applies skill 0 damage from this client, without a bullet. Damage is value_1 + status[1] *
	/// value_2 * 0.01, with value_1 and value_2 read from the sv0 and sv1 table strings of the
	/// local player's character row.
	/// </summary>
	void s_0_excute () {
		target = Controller.targetSearch (3.0f);
		if (target != null) {
			if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController> ().view.isMine == false) {

				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				int i = 0;
				// A table string holding several comma-separated values is indexed by sManager[0]
				// minus 1, a 1-based level; e.g. "10,20,30" at level 2 gives 20. A single value is
				// used as it stands.
				string[] sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",");
				float value_1 = 0.0f;
				if (sValue.GetLength (0) > 1) {
					value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
				} else {
					value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [0]);
				}
				sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",");
				float value_2 = 0.0f;
				if (sValue.GetLength (0) > 1) {
					value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
				} else {
					value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [0]);
				}
				// Worked example: value_1 50, status[1] 200 and value_2 30 give 50 + 200 * 30 *
				// 0.01 = 110.
				string tempValue = DataConverter.GetInst ().e (value_1 + DataConverter.GetInst ().d_float (Controller.status [1].value [0]) * value_2 * 0.01f);
				string damageValue = target.transform.GetComponent<PlayerController> ().SendHitFunc (target.transform.GetComponent<PlayerController> ().view.viewID, tempValue, 1, Controller.apply3 ());
				// A non-empty result means the hit went through; the caster then heals damage *
				// status[6] / 100, e.g. 110 * 10 / 100 = 11, skipped when that is zero or less.
				if (damageValue.Length > 0) {
					float tempValueF = DataConverter.GetInst ().d_float (damageValue) * DataConverter.GetInst ().d_float (Controller.status [6].value [0]) / 100.0f;

					if (tempValueF > 0.0f) {
						Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e (tempValueF));
					}
				}
				// A second heal, built from the sv2 and sv3 strings with the same formula, also
				// needs a non-empty damage result.
				if (damageValue.Length > 0) {
					sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",");
					value_1 = 0.0f;
					if (sValue.GetLength (0) > 1) {
						value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",") [0]);
					}
					sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv3 [i]), ",");
					value_2 = 0.0f;
					if (sValue.GetLength (0) > 1) {
						value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv3 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv3 [i]), ",") [0]);
					}
					tempValue = DataConverter.GetInst ().e (value_1 + DataConverter.GetInst ().d_float (Controller.status [1].value [0]) * value_2 * 0.01f);
					Controller.SendHealFunc (Controller.view.viewID, tempValue);
				}
				// The hit sound is sent even when no damage value was returned.
				target.transform.GetComponent<PlayerController> ().SendHitSoundFunc (target.transform.GetComponent<PlayerController> ().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "S", "0", 1);
			} else if (target.transform.tag == "Object") {

				// Object targets follow the same steps through MobController, whose SendHitFunc
				// takes no hit-type argument.
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				int i = 0;
				string[] sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",");
				float value_1 = 0.0f;
				if (sValue.GetLength (0) > 1) {
					value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
				} else {
					value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [0]);
				}
				sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",");
				float value_2 = 0.0f;
				if (sValue.GetLength (0) > 1) {
					value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
				} else {
					value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [i]), ",") [0]);
				}
				string tempValue = DataConverter.GetInst ().e (value_1 + DataConverter.GetInst ().d_float (Controller.status [1].value [0]) * value_2 * 0.01f);

				string damageValue = target.transform.GetComponent<MobController>().SendHitFunc(target.transform.GetComponent<MobController>().view.viewID, tempValue, Controller.apply3());

				if (damageValue.Length > 0) {
					float tempValueF = DataConverter.GetInst().d_float(damageValue) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100.0f;

					if (tempValueF > 0.0f) {
						Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(tempValueF));
					}
				}
				if (damageValue.Length > 0) {
					sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",");
					value_1 = 0.0f;
					if (sValue.GetLength (0) > 1) {
						value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value_1 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [i]), ",") [0]);
					}
					sValue = System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv3 [i]), ",");
					value_2 = 0.0f;
					if (sValue.GetLength (0) > 1) {
						value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv3 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
					} else {
						value_2 = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv3 [i]), ",") [0]);
					}
					tempValue = DataConverter.GetInst ().e (value_1 + DataConverter.GetInst ().d_float (Controller.status [1].value [0]) * value_2 * 0.01f);
					
					Controller.SendHealFunc(Controller.view.viewID, tempValue);
				}
				target.transform.GetComponent<MobController> ().SendHitSoundFunc (target.transform.GetComponent<MobController> ().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "S", "0", 1);
			}

		}

		// State and bLock[2] are released whether or not a target was hit; state only if Skill0's
		// value 10 is still set.
		if (Controller.state == 10) {
			Controller.state = 0;
		}

		if (Controller.PendingSwitch == false) {
			Controller.bLock [2] = false;
		}
	}

	/// <summary>
	/// Unlike the other skills, no skill_1 guard applies here. The RPC carries an absolute end time
	/// two seconds ahead so every client uses the same deadline for sTimer[1] and the buff.
	/// </summary>
	public void Skill1 () {
		Controller.anim.Play ("skill_1");

		Controller.state = 11;
		photonView.RPC ("SendSkill_1", PhotonTargets.All, PhotonNetwork.time + 2.0f);

		Controller.skillCool (1);
	}

	[PunRPC]
	void SendSkill_1 (double value, PhotonMessageInfo info) {
		sTimer [1] = value;

		//BUFF添
		Controller.bfList.Add(bf_type.type_c5_s1);
		// bfList, bfTimeList and bfValueList are appended together, so index k in each describes
		// the same buff, which expires at the same network time as the effect.
		Controller.bfTimeList.Add (value);
		Controller.bfValueList.Add ("0");
	}

	/// <summary>
	/// Waits two seconds, then plays skill_1_1 and clears state unconditionally, unlike the Invoke
	/// callbacks.
	/// </summary>
	public IEnumerator s_1_exit () {
		yield return new WaitForSeconds (2.0f);
		Controller.anim.Play ("skill_1_1");

		Controller.state = 0;
	}

	/// <summary>
	/// Sends one SendSkill_2 RPC per collider within 3 units; a remote player qualifies only while
	/// the room is Playing and if its team is none or differs from the local player's.
	/// </summary>
	public void Skill2 () {
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1_1")) {

			return;
		}
		Controller.anim.Play ("skill_2");

		Controller.state = 12;

		Collider[] cd = Physics.OverlapSphere (transform.position, 3.0f);

		foreach (Collider target in cd) {
			if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController> ().view.isMine == false && GameManager.GetInst().roomState == roomState.Playing) {
				//						敵						
				if (target.transform.GetComponent<PlayerController> ().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != target.transform.GetComponent<PlayerController> ().team) {
					photonView.RPC ("SendSkill_2", PhotonTargets.All, 1, target.GetComponent<PlayerController> ().view.viewID);
				}
			} else if (target.transform.tag == "Object") {
				photonView.RPC ("SendSkill_2", PhotonTargets.All, 2, target.GetComponent<MobController> ().view.viewID);
			}
		}

		// State 12 is released after 0.19 s if nothing has changed it.
		Invoke ("s_2_excute", 0.19f);

		Controller.skillCool (2);
	}

	void s_2_excute () {
		if (Controller.state == 12) {
			Controller.state = 0;
		}
	}


	/// <summary>
	/// Counterpart of SendAttack that uses pool 1, bullet 1, bulletPosition 1 and BulletHitTwo.
	/// </summary>
	[PunRPC]
	void SendSkill_2 (int targetType, int target, PhotonMessageInfo info) {
		Transform targetMonster = findTarget (targetType, target);
		if (targetMonster != null) {
			if (pool [1].bulletPool == null) {
				pool [1].bulletPool = new MemoryPool ();
			}
			GameObject bulletItem = pool [1].bulletPool.NewItem (bullet [1]);
			bulletItem.transform.position = bulletPosition [1].position;
			bulletItem.transform.rotation = Quaternion.Euler (0.0f, transform.eulerAngles.y, 0.0f);
			bulletItem.GetComponent<BulletHitTwo> ().target = targetMonster;
			if (targetMonster.CompareTag ("player")) {
				bulletItem.GetComponent<BulletHitTwo> ().hitPosition = targetMonster.GetComponent<PlayerController> ().rootObj;
			} else if (targetMonster.CompareTag ("Object")) {
				bulletItem.GetComponent<BulletHitTwo> ().hitPosition = targetMonster.GetComponent<MobController> ().rootObj.transform;
			}
			bulletItem.GetComponent<BulletHitTwo> ().Shooter = this;
		}
	}

	/// <summary>
	/// Hands the area effect on sObj[3] its target and this component; animFuncManager makes
	/// sObj[3] visible once the skill_3 state plays.
	/// </summary>
	public void Skill3 () {
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1") || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1_1")) {

			return;
		}

		Controller.anim.Play ("skill_3");
		Controller.state = 13;

		sObj[3].GetComponent<AreaSkillEffect>().target = Controller.targetSearch(3.0f);

		sObj[3].GetComponent<AreaSkillEffect>().skillPool = this;

		Invoke ("s_3_excute", 0.19f);

		Controller.skillCool (3);
	}

	void s_3_excute () {
		if (Controller.state == 13) {
			Controller.state = 0;
		}
	}

	/// <summary>
	/// Scans the tagged objects linearly for a matching Photon view ID, and type 1 also needs
	/// isOwnerActive. If several match, the last one wins; any other type, or no match, returns
	/// null.
	/// </summary>
	private Transform findTarget (int targetType, int target) {
		Transform targetMonster = null;
		if (targetType == 1) {
			GameObject[] targets = GameObject.FindGameObjectsWithTag ("player");
			for (int i = 0; i < targets.GetLength (0); i++) {
				PlayerController targetTemp = targets [i].GetComponent<PlayerController> ();
				if (targetTemp.view.isOwnerActive && targetTemp.view.viewID == target) {
					targetMonster = targets [i].transform;
				}
			}
		} else if (targetType == 2) {
			GameObject[] targets = GameObject.FindGameObjectsWithTag ("Object");
			for (int i = 0; i < targets.GetLength (0); i++) {
				MobController targetTemp = targets [i].GetComponent<MobController> ();
				if (targetTemp.view.viewID == target) {
					targetMonster = targets [i].transform;
				}
			}
		}
		return targetMonster;
	}

}
