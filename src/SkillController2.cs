/*
 * Drives one networked character's basic attack, jump and four skills, and keeps the skill effect
 * objects, sword trail colour and effect sound in step with the Animator state. Update runs on
 * every copy of the character for visuals. Only the owning client reads KeyInput, checks each
 * cooldown end time against PhotonNetwork.time and dispatches to Attack, Jump or Skill0–Skill3.
 * Damage lands in delayed Invoke callbacks that read the shared target field. Effect end times
 * reach every client through PunRPC methods that write sTimer, which animFuncManager then reads.
 * Skill numbers are read from TableManager as comma-separated per-level lists and indexed by the
 * skill level in sManager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Expects a PlayerController and a p_sync on the same GameObject. sObj must hold at least four
/// entries, because Update and animFuncManager index slots 0 to 3 directly.
/// </summary>
public class SkillController2 : Photon.MonoBehaviour
{

	/// <summary>
	/// Start overwrites this from the same GameObject, so any value set in the Inspector is
	/// replaced.
	/// </summary>
	public PlayerController Controller;

	/// <summary>
	/// Skill effect objects, indexed by skill number. animFuncManager toggles them, and the damage
	/// methods treat sObj[2] being active as the flag for boosted basic-attack damage.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Effect end times in PhotonNetwork.time, written by the SendSkill RPCs. Start replaces this
	/// with a zeroed array the same length as sObj.
	/// </summary>
	public double[] sTimer;
	// 사용중인 사운드 레지스터
	private bool[] sObjsw;
	private bool[] btnsw;

	// 탄피
	[System.Serializable]
	public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool ();
	}

	public Pool[] pool;

	// 탄
	public GameObject[] bullet;
	
	public Transform[] bulletPosition;

	// 무기
	public Xft.XWeaponTrail sword;

	[System.Serializable]
	public class skillPosition
	{
		/// <summary>
		/// One parent slot per skill effect. setSkin moves sObj[b] under position[b] for the chosen
		/// skin and skips the slot when either side is null.
		/// </summary>
		public GameObject[] position = new GameObject[4];
	}
	/// <summary>
	/// Indexed by skin number, in parallel with skinList, anim, swordList, meshObj and rootObj.
	/// </summary>
	public skillPosition[] positionList;

	// 장착무기
	public GameObject[] swordList;

	// 스킨리스트
	public GameObject[] skinList;

	// 애니메이션
	public Animator[] anim;

	// 스킨선택
	public bool skinSW;

	// 루트오브젝트
	public GameObject[] rootObj;

	// 스킨 메쉬 오브젝트
	public GameObject[] meshObj;

	// 빔오브젝트
	public GameObject beamObj;

	// 스킬A 딜레이
	public bool coolLock_a;

	// 이펙트사운드
	public int essw;

	// 타겟
	public Transform target;

	/// <summary>
	/// Alternates 0, 0.1, 0, 0.1 across normal attacks. Starting from 0, adding 0.1 gives 0.1;
	/// adding again gives 0.2, which resets to 0. The value 0.2 itself is reserved for the passive
	/// attack.
	/// </summary>
	public float attackCount;

	// 패시브 확률공격
	public int pCount;

	// 스킬0

	// 타게팅 리스트
	public List<Transform> s0List = new List<Transform> ();

	// 타게팅 횟수
	public int s0Count;

	/// <summary>
	/// Runs once before the first Update. The arrays are sized from sObj, so sObj must already be
	/// assigned.
	/// </summary>
	void Start ()
	{
		// s0List tracks targets already hit in the current Skill0 chain so targetSearch_s0 skips
		// them. s0Count counts the chain steps.
		Controller = transform.GetComponent<PlayerController> ();

		// 사용중인 사운드 레지스터 정의
		sObjsw = new bool[sObj.GetLength (0)];
		btnsw = new bool[3];

		// 사용중인 스킬타이머 초기화
		sTimer = new double[sObj.GetLength (0)];
	}

	// 캐릭터 모델 교체
	void setSkin (int value)
	{
		// 스킨 on 오브젝트 검색
		for (int a = 0; a < skinList.GetLength (0); a++) {
			// 스킨 on
			if (a == value) {
				// 선택된 스킨 = on
				skinList [a].gameObject.SetActive (true);

				// Only the chosen skin's slots are applied. If value is outside the skin range,
				// every skin is hidden and none is applied, but skinSW still becomes true.
				for (int b = 0; b < positionList[a].position.GetLength (0); b++) {
					if (sObj [b] != null) {
						if (positionList [a].position [b] != null) {
							// 스킬 이펙트 위치변경
							sObj [b].transform.parent = positionList [a].position [b].transform;
						}
					}
				}

				// 애니메이션 교체
				Controller.anim = anim [a];
				// 동기화 교체
				transform.GetComponent<p_sync> ().anim = Controller;

				// 무기 교체
				if (swordList [a] != null) {
					// The sword trail follows the skin's weapon object. When swordList[a] is null,
					// the trail keeps its previous parent.
					sword.transform.parent = swordList [a].transform;
				}

				// 스킨 교체
				Controller.skin = meshObj [a];
				// PlayerController's skin and rootObj are used elsewhere. For example, s_0_off
				// reactivates skin, and s_0_excute spawns particles at a target's rootObj.
				Controller.rootObj = rootObj [a].transform;
			// 스킨 off
			} else {
				// 나머지 스킨은 비활성화
				skinList [a].gameObject.SetActive (false);
			}
		}
		// 반복 방지
		skinSW = true;
	}

	/// <summary>
	/// The visual part at the top runs for remote copies too. The input part below the ownership
	/// check runs only for the owner.
	/// </summary>
	void Update ()
	{
		// Controller.anim is assigned in setSkin, so effects wait for skinSW. PlayerInfo[0] is the
		// index into GameManager.effectChar.
		if (Controller.anim != null && skinSW) {
			// 애니메이션,이펙트 사운드,이펙트 gameObject 활성화 제어 함수
			animFuncManager (Convert.ToInt32 (Controller.PlayerInfo [0]));
		}

		// 스킨 선택
		if (!skinSW && Controller.PlayerInfo[4].Length > 0) {
			// PlayerInfo[4] holds the skin number as text. skinSW makes this run once, on the
			// first frame the text is non-empty.
			setSkin (Convert.ToInt32(Controller.PlayerInfo[4]));
		}

		bool attackSW = false;
		// 애니메이션 상태 체크
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack")) {
			attackSW = true;
		}

		// The trail shows only in the attack state: yellow normally, and blue while sObj[2] is
		// active. A zero-alpha colour hides it otherwise.
		if (attackSW) {
			if (!sObj [2].activeSelf) { 
				sword.MyColor = new Color (1, 1, 0, 0.2f);
			} else {
				sword.MyColor = new Color (0, 0.5f, 1, 0.2f);
			}
		} else {
			sword.MyColor = new Color (0, 0, 0, 0);
		}

		// From here on, the code handles input and movement locks for the locally owned character
		// only.
		if (!Controller.view.isMine) {
			return;
		}

		if (Controller.deadsw) {
			return;
		}

		// KeyInput holds one pending key string. Each branch fires only when its cooldown end time
		// has passed.
		if (KeyInput.GetInst ().keyValue.Equals ("A")) {
			if (PhotonNetwork.time >= Controller.attack.sTImer) {
				Attack ();
			}
		} else if (KeyInput.GetInst ().keyValue.Equals ("J")) {
			Jump ();
		} else if (KeyInput.GetInst ().keyValue.Equals ("0")) {
			if (PhotonNetwork.time >= Controller.skill [0].sTImer) {
				Skill0 ();
			}
		} else if (KeyInput.GetInst ().keyValue.Equals ("1")) {
			if (PhotonNetwork.time >= Controller.skill [1].sTImer) {
				Skill1 ();
			}
		} else if (KeyInput.GetInst ().keyValue.Equals ("2")) {
			if (PhotonNetwork.time >= Controller.skill [2].sTImer) {
				Skill2 ();
			}
		} else if (KeyInput.GetInst ().keyValue.Equals ("3")) {
			if (PhotonNetwork.time >= Controller.skill [3].sTImer) {
				Skill3 ();
			}
		}

		// The key is cleared whether or not an action ran, so a press during a cooldown is dropped
		// rather than queued.
		KeyInput.GetInst ().keyValue = string.Empty;

		// Both locks are recomputed every frame and written to bLock[0] and bLock[1]. A lock
		// therefore lasts only while the matching animation state is current.
		bool jLock = false;
		bool rLock = false;

		// 애니메이션 상태 체크
		// 공격, 스킬의 애니메이션이동이 발생하지 않게 몬스터 쪽으로 방향전환
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack")) {
			if (!Controller.PendingSwitch) {
				jLock = true;
			}

			if (target != null) {
				// Only yaw changes: the look point uses the character's own height, so the model
				// does not tilt toward a higher or lower target.
				transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));
			}

		} else if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0")) {
			if (!Controller.PendingSwitch) {
				jLock = true;
			}

			if (target != null) {
				transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));
			}

		} else if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1")) {
			if (!Controller.PendingSwitch) {
				jLock = true;
			}
			// skill_1 sets rLock regardless of PendingSwitch, unlike jLock.
			rLock = true;
		}

		Controller.bLock [0] = jLock;
		Controller.bLock [1] = rLock;
	}

	// 애니메이션
	// 이펙트 사운드
	// 이펙트 gameObject
	// 활성화 제어 함수
	void animFuncManager (int index)
	{
		// essw works as a latch so the attack clip plays once per attack. Idle or run sets it to
		// 999, and entering the attack state turns 999 into 0. Playing the clip sets it to 1000,
		// which blocks replays until idle or run again.
		AudioClip effectClip = null;
		
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.attack")) {
			if (essw == 999) {
				essw = 0;
			}
			// A skill_0_count of 0.2 marks the passive attack set up in Attack. That attack uses
			// the etc[1] clip instead of the normal a[0] clip.
			if (Controller.anim.GetFloat ("skill_0_count") != 0.2f) {
				effectClip = GameManager.GetInst ().effectChar [index].a [0];
			} else {
				effectClip = GameManager.GetInst ().effectChar [index].etc [1];
			}
		}

		// 스킬0
		bool s0Set = false;
		// 애니메이션 활성화 상태거나 쿨타임일 때
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_0") || PhotonNetwork.time < sTimer [0]) {
			// Each effect stays active while its animation plays or until its RPC-set end time.
			// SetActive is called only when the wanted state differs from the current one.
			s0Set = true;
		}

		// 이펙트가 활성화 되어있지 않다가,
		if (sObj [0].activeSelf != s0Set) {
			// 스킬이 시작되면 활성화
			sObj [0].SetActive (s0Set);
		}

		// 스킬1
		bool s1Set = false;
		// 애니메이션 활성화 상태거나 쿨타임일 때
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_1") || PhotonNetwork.time < sTimer [1]) {
			s1Set = true;
		}

		// 이펙트가 활성화 되어있지 않다가,
		if (sObj [1].activeSelf != s1Set) {
			// 스킬이 시작되면 활성화
			sObj [1].SetActive (s1Set);
		}

		// 스킬2
		bool s2Set = false;
		// 애니메이션 활성화 상태거나 쿨타임일 때
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_2") || PhotonNetwork.time < sTimer [2]) {
			s2Set = true;
		}

		// 이펙트가 활성화 되어있지 않다가,
		if (sObj [2].activeSelf != s2Set) {
			// 스킬이 시작되면 활성화
			sObj [2].SetActive (s2Set);
		}

		// 스킬3
		bool s3Set = false;
		// 애니메이션 활성화 상태거나 쿨타임일 때
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.skill_3") || PhotonNetwork.time < sTimer [3]) {
			s3Set = true;
		}

		// 이펙트가 활성화 되어있지 않다가,
		if (sObj [3].activeSelf != s3Set) {
			// 스킬이 시작되면 활성화
			sObj [3].SetActive (s3Set);
		}

		// Returning to idle or run also clears the effect sound clip and releases coolLock_a.
		if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle")
			|| Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")) {
			essw = 999;
			Controller.effectSound.clip = null;
			coolLock_a = false;
		}


		// Reached with essw below 999 only in the first attack frame after the latch was reset.
		if (effectClip != null && essw < 999) {
			essw = 1000;
			Controller.effectSound.clip = effectClip;
			Controller.effectSound.time = 0;
			Controller.effectSound.Play ();
		}
	}

	// 가까이에 있는 타겟을 탐색하여, 공격
	public void Attack ()
	{
		// 레이저 조사에서 캐릭터가 아닌 오브젝트가 먼저 검출되지 않도록 타겟을 먼저 조준함
		target = Controller.targetSearch (1.4f);

		// 애니메이션
		if (pCount < 3) {
			// Normal attack: the current attackCount (0 or 0.1) picks the animation variant.
			// pCount grows only when a target was found, so three targeted attacks arm the passive
			// for the next press.
			Controller.anim.SetFloat ("skill_0_count", attackCount);
			attackCount += 0.1f;
			if (attackCount >= 0.2f) {
				attackCount = 0;
			}

			if (target != null) {
				pCount += 1;
			}

			// The hit lands 0.2 s later in s_A_excute, which reads the target field as it is at
			// that moment.
			Invoke ("s_A_excute", 0.2f);
		} else {
			// Passive attack: Animator value 0.2 selects its animation and clip. The normal hit
			// follows at 0.2 s, and a half-damage extra hit at 0.35 s.
			pCount = 0;

			// 애니메이션 출력
			Controller.anim.SetFloat ("skill_0_count", 0.2f);

			Invoke ("s_A_excute", 0.2f);

			// 패시브 추가 타격
			Invoke ("s_Passive_excute", 0.35f);
		}

		Controller.anim.Play ("attack");

		// 키 컨트롤 잠금.
		// 공격, 스킬의 애니메이션과 실제 동작연산의 딜레이가 발생하게 되면,
		// 애니메이션이 끝난 후 다음키를 입력받기 까지 딜레이가 발생하기 때문에
		// 이를 방지하기 위해 동작연산을 우선 처리한 후 대미지 연산이 발생하지 않도록 자신의 상태를 변경함
		Controller.state = 2;

		// 기본 공격 딜레이 연산
		string result = Controller.bfCheck (bf_type.AttackSpeedBuff);

		// The default delay is the table attack time. With an AttackSpeedBuff active, it becomes 1
		// / (status[4] + buff value); for example, 1.0 + 0.25 gives a 0.8 s delay.
		double value = DataConverter.GetInst ().d_double(Controller.attack.sTime);

		if (result.Length > 0) {
			value = 1 / (DataConverter.GetInst ().d_float(Controller.status [4].value [0]) + DataConverter.GetInst ().d_float(result));
		}

		// Update compares PhotonNetwork.time with this end time before allowing the next attack.
		Controller.attack.sTImer = PhotonNetwork.time + value;
	}

	/// <summary>
	/// Runs 0.2 s after Attack. It damages a remote player or an Object-tagged target, then
	/// restores state and bLock[2], whether or not a hit happened.
	/// </summary>
	void s_A_excute ()
	{
		if (target != null) {
			if (target.transform.tag == "player") {
				// A player target owned by this client is skipped, so the attacker never damages
				// its own character.
				if (!target.transform.GetComponent<PlayerController>().view.isMine) {
					// 공격 마지막 프레임에 타겟을 바라보게 함
					// A키 실행 중 상대가 이동할 수 도 있으므로, 타겟 변수는 A키 실행 당시의 것을 그대로 사용함
					transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));

					float hitValue = DataConverter.GetInst ().d_float(Controller.status [1].value [0]);

					// 패시브로 공격 속도가 빨라지는 상태일 때,
					if (sObj [2].activeSelf) {
						// sv0[2] and sv1[2] are comma-separated per-level lists. When there is
						// more than one entry, entry sManager[2] − 1 is used, so level 1 reads the
						// first entry.
						string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [2];
						string[] tempS_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

						float temp_s2 = 0;
						if (tempS_s2.GetLength (0) > 1) {
							temp_s2 = Convert.ToSingle (tempS_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
						} else {
							temp_s2 = Convert.ToSingle (tempS_s2 [0]);
						}

						skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [2];
						string[] tempV_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

						float temp_value = 0;
						if (tempV_s2.GetLength (0) > 1) {
							temp_value = Convert.ToSingle (tempV_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
						} else {
							temp_value = Convert.ToSingle (tempV_s2 [0]);
						}

						// Boosted damage is base + flat bonus + base × percent / 100. For example,
						// base 100, flat 20 and percent 30 give 100 + 20 + 30 = 150.
						hitValue = hitValue + temp_s2 + DataConverter.GetInst ().d_float(Controller.status [1].value [0]) * temp_value * 0.01f;
					}

					string d = DataConverter.GetInst().e((object)hitValue);
					
					// The hit sound is sent before the hit itself. "A" tags it as a basic attack.
					target.GetComponent<PlayerController> ().SendHitSoundFunc (target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "A", string.Empty, 1);

					// A non-empty return is read as a number, and status[6] percent of it returns
					// as healing. For example, 200 with status[6] at 10 gives 20. A result of zero
					// or less sends nothing.
					string heal = target.GetComponent<PlayerController> ().SendHitFunc (target.GetComponent<PlayerController>().view.viewID, d, 1, Controller.apply3());

					if (heal.Length > 0) {
						float value = DataConverter.GetInst ().d_float(heal) * DataConverter.GetInst ().d_float(Controller.status [6].value [0]) / 100f;
						if (value > 0) {
							Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e((object)value));
						}
					}
				}
			} else if (target.transform.tag == "Object") {
				// 오브젝트에 대해 동작
				transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));

				// The Object branch mirrors the player branch through MobController. Its
				// SendHitFunc takes one argument fewer.
				float value = DataConverter.GetInst ().d_float(Controller.status [1].value [0]);

				// 패시브로 공격 속도가 빨라지는 상태일 때,
				if (sObj [2].activeSelf) {
					string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [2];
					string[] tempS_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

					float temp_s2 = 0;
					if (tempS_s2.GetLength (0) > 1) {
						temp_s2 = Convert.ToSingle (tempS_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
					} else {
						temp_s2 = Convert.ToSingle (tempS_s2 [0]);
					}

					skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [2];
					string[] tempV_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

					float temp_value = 0;
					if (tempV_s2.GetLength (0) > 1) {
						temp_value = Convert.ToSingle (tempV_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
					} else {
						temp_value = Convert.ToSingle (tempV_s2 [0]);
					}

					value = value + temp_s2 + DataConverter.GetInst ().d_float(Controller.status [1].value [0]) * temp_value * 0.01f;
				}

				string d = DataConverter.GetInst ().e((object)value);

				target.GetComponent<MobController> ().SendHitSoundFunc (target.GetComponent<MobController>().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "A", string.Empty, 1);

				string heal = target.GetComponent<MobController> ().SendHitFunc (target.GetComponent<MobController>().view.viewID, d, Controller.apply3());

				if (heal.Length > 0) {
					float hValue = DataConverter.GetInst ().d_float(heal) * DataConverter.GetInst ().d_float(Controller.status [6].value [0]) / 100f;
					if (hValue > 0) {
						Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e((object)hValue));
					}
				}
			}
			
			// 스킬0 쿨타임을 1초 감소시킴
			if (PhotonNetwork.time < Controller.skill [0].sTImer) {
				// Whenever a target was present, the Skill0 cooldown end moves one second earlier,
				// but only while that cooldown is still running.
				Controller.skill [0].sTImer -= 1;
			}
		}
			

		// 상태 복귀
		if (Controller.state == 2) {
			// Only state 2, set by Attack, is cleared, so a skill state entered in the meantime is
			// kept.
			Controller.state = 0;
		}

		if (!Controller.PendingSwitch) {
			Controller.bLock [2] = false;
		}
	}

	// 패시브 추가 타격 (절반 대미지)
	void s_Passive_excute ()
	{
		// Same flow as s_A_excute but sends half the computed damage. It also shortens the Skill0
		// cooldown and resets state and bLock[2].
		if (target != null) {
			if (target.transform.tag == "player") {
				if (!target.transform.GetComponent<PlayerController>().view.isMine) {
					// 공격 마지막 프레임에 타겟을 바라보게 함
					// A키 실행 중 상대가 이동할 수 도 있으므로, 타겟 변수는 A키 실행 당시의 것을 그대로 사용함
					transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));

					float hitValue = DataConverter.GetInst ().d_float(Controller.status [1].value [0]);

					// 패시브로 공격 속도가 빨라지는 상태일 때,
					if (sObj [2].activeSelf) {
						string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [2];
						string[] tempS_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

						float temp_s2 = 0;
						if (tempS_s2.GetLength (0) > 1) {
							temp_s2 = Convert.ToSingle (tempS_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
						} else {
							temp_s2 = Convert.ToSingle (tempS_s2 [0]);
						}

						skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [2];
						string[] tempV_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

						float temp_value = 0;
						if (tempV_s2.GetLength (0) > 1) {
							temp_value = Convert.ToSingle (tempV_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
						} else {
							temp_value = Convert.ToSingle (tempV_s2 [0]);
						}

						hitValue = hitValue + temp_s2 + DataConverter.GetInst ().d_float(Controller.status [1].value [0]) * temp_value * 0.01f;
					}

					// Halved after any boost: a boosted 150 becomes 75.
					string d = DataConverter.GetInst().e((object)(hitValue * 0.5f));
					
					target.GetComponent<PlayerController> ().SendHitSoundFunc (target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "A", string.Empty, 1);

					string heal = target.GetComponent<PlayerController> ().SendHitFunc (target.GetComponent<PlayerController>().view.viewID, d, 1, Controller.apply3());

					if (heal.Length > 0) {
						float value = DataConverter.GetInst ().d_float(heal) * DataConverter.GetInst ().d_float(Controller.status [6].value [0]) / 100f;
						if (value > 0) {
							Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e((object)value));
						}
					}
				}
			} else if (target.transform.tag == "Object") {
				// 오브젝트에 대해 동작
				transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));

				float value = DataConverter.GetInst ().d_float(Controller.status [1].value [0]);

				// 패시브로 공격 속도가 빨라지는 상태일 때,
				if (sObj [2].activeSelf) {
					string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [2];
					string[] tempS_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

					float temp_s2 = 0;
					if (tempS_s2.GetLength (0) > 1) {
						temp_s2 = Convert.ToSingle (tempS_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
					} else {
						temp_s2 = Convert.ToSingle (tempS_s2 [0]);
					}

					skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [2];
					string[] tempV_s2 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

					float temp_value = 0;
					if (tempV_s2.GetLength (0) > 1) {
						temp_value = Convert.ToSingle (tempV_s2 [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [2]) - 1]);
					} else {
						temp_value = Convert.ToSingle (tempV_s2 [0]);
					}

					value = value + temp_s2 + DataConverter.GetInst ().d_float(Controller.status [1].value [0]) * temp_value * 0.01f;
				}

				string d = DataConverter.GetInst ().e((object)(value * 0.5f));

				target.GetComponent<MobController> ().SendHitSoundFunc (target.GetComponent<MobController>().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "A", string.Empty, 1);

				string heal = target.GetComponent<MobController> ().SendHitFunc (target.GetComponent<MobController>().view.viewID, d, Controller.apply3());

				if (heal.Length > 0) {
					float hValue = DataConverter.GetInst ().d_float(heal) * DataConverter.GetInst ().d_float(Controller.status [6].value [0]) / 100f;
					if (hValue > 0) {
						Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e((object)hValue));
					}
				}
			}
			
			// 스킬0 쿨타임을 1초 감소시킴
			if (PhotonNetwork.time < Controller.skill [0].sTImer) {
				// This second reduction means a passive attack can take up to two seconds off the
				// Skill0 cooldown.
				Controller.skill [0].sTImer -= 1;
			}
		}
			

		// 상태 복귀
		if (Controller.state == 2) {
			Controller.state = 0;
		}

		if (!Controller.PendingSwitch) {
			Controller.bLock [2] = false;
		}
	}

	// 점프
	public void Jump ()
	{
		// 애니메이션
		if (!Controller.PendingSwitch) {
			// A jump happens only from idle or run with no PendingSwitch. It sets vertical speed
			// to 7 and keeps horizontal speed.
			if (Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.idle")
			    || Controller.anim.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.run")) {
				Controller.rigid.velocity = new Vector3 (Controller.rigid.velocity.x, 7, Controller.rigid.velocity.z);
			}
		}
	}

	// 다중 타격
	// 자신이 친 타겟은 제외됨
	public void Skill0 ()
	{
		// 발사가 끝나지 않은 상황일 때,
		if (s0Count <= 3 && Controller.bar_hp.value > 0) {
			// Called from Update first, then again by s_0_excute after each hit, forming a chain.
			// Each step looks within 3 units of the current position for the nearest target not
			// yet hit.
			target = targetSearch_s0 (3);

			// With no target left, the chain ends, resetting the count, state and exclusion list.
			if (target == null) {
				s0Count = 0;
				Controller.state = 0;

				s0List.Clear ();
			} else {
				// The beam effect on sObj[0] is pointed at the new target.
				sObj [0].GetComponent<BeamSoundFollower> ().target = target;

				s0Count += 1;

				// 애니메이션
				Controller.anim.Play ("skill_0");

				// 스킬 시작을 알림
				Controller.state = 10;

				Invoke ("s_0_excute", 0.2f);

				// Adding the target before the next search keeps it out of the rest of the chain.
				// Each step also sends a 0.5 s effect end time to all clients and calls
				// skillCool(0).
				s0List.Add (target);

				// 스킬0 딜레이 연산
				photonView.RPC ("SendSkill_0", PhotonTargets.All, PhotonNetwork.time + 0.5d);

				// 쿨타임
				Controller.skillCool (0);
			}
		} else {
			// Reached after four steps (s0Count passes 3) or when HP is zero. State 99 is left
			// untouched.
			s0Count = 0;

			// 상태값 갱신
			if (Controller.state != 99) {
				Controller.state = 0;
			}

			s0List.Clear ();
		}
	}

	// 끝났을 때 숨겼던 오브젝트를 다시 표시함
	public void s_0_off(){
		// Re-shows the character skin, HP bar and shadow object.
		Controller.skin.gameObject.SetActive (true);
		Controller.bar_hp.gameObject.SetActive (true);
		Controller.shadowObj.gameObject.SetActive (true);
	}

	/// <summary>
	/// Runs 0.2 s after each Skill0 step. With a target, it deals damage and calls Skill0 for the
	/// next step. Without one, it ends the chain by clearing state 10 and bLock[2].
	/// </summary>
	void s_0_excute ()
	{
		if (target != null) {
			// 상대가 있는 경우,
			if (target.transform.tag == "player") {
				if (!target.transform.GetComponent<PlayerController>().view.isMine) {
					transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));

					// Damage is sv0[0] flat + status[1] × sv1[0] / 100, at level sManager[0]. For
					// example, flat 50, attack 100 and percent 120 give 50 + 120 = 170.
					string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [0];
					string[] tempS_s0 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

					float temp_s0 = 0;
					if (tempS_s0.GetLength (0) > 1) {
						temp_s0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [0]) - 1]);
					} else {
						temp_s0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [0]);
					}

					skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [0];
					string[] tempV_s0 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

					float temp_value = 0;
					if (tempV_s0.GetLength (0) > 1) {
						temp_value = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [0]) - 1]);
					} else {
						temp_value = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [0]);
					}

					string d = DataConverter.GetInst().e((object)(temp_s0 + (DataConverter.GetInst ().d_float(Controller.status [1].value [0]) * temp_value * 0.01f)));
					
					string heal = target.GetComponent<PlayerController> ().SendHitFunc (target.GetComponent<PlayerController>().view.viewID, d, 1, Controller.apply3());

					if (heal.Length > 0) {
						float value = DataConverter.GetInst ().d_float(heal) * DataConverter.GetInst ().d_float(Controller.status [6].value [0]) / 100f;
						if (value > 0) {
							Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e((object)value));
						}
					}

					// Unlike the basic attack, the sound is sent after the hit and tagged "S" with
					// skill "0".
					target.GetComponent<PlayerController> ().SendHitSoundFunc (target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "S", "0", 1);

					// Particle 4 spawns at the hit player's rootObj position.
					GameManager.GetInst ().FuncAddParticle (4, target.GetComponent<PlayerController> ().rootObj.transform.position, true);
				}
			} else if (target.transform.tag == "Object") {
				// 오브젝트가 있는 경우,
				transform.LookAt (new Vector3 (target.position.x, transform.position.y, target.position.z));

				string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [0];
				string[] tempS_s0 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");
				
				float temp_s0 = 0;
				if (tempS_s0.GetLength (0) > 1) {
					temp_s0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [0]) - 1]);
				} else {
					temp_s0 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [0]);
				}
				
				skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [0];
				string[] tempV_s0 = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");
				
				float temp_value = 0;
				if (tempV_s0.GetLength (0) > 1) {
					temp_value = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [0]) - 1]);
				} else {
					temp_value = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [0]);
				}

				string d = DataConverter.GetInst().e((object)(temp_s0 + (DataConverter.GetInst ().d_float(Controller.status [1].value [0]) * temp_value * 0.01f)));
				
				string heal = target.GetComponent<MobController> ().SendHitFunc (target.GetComponent<MobController>().view.viewID, d, Controller.apply3());

				if (heal.Length > 0) {
					float value = DataConverter.GetInst ().d_float(heal) * DataConverter.GetInst ().d_float(Controller.status [6].value [0]) / 100f;
					if (value > 0) {
						Controller.SendHealFunc (Controller.view.viewID, DataConverter.GetInst ().e((object)value));
					}
				}

				target.GetComponent<MobController> ().SendHitSoundFunc (target.GetComponent<MobController>().view.viewID, Convert.ToInt32 (Controller.PlayerInfo [0]), "S", "0", 1);
				
				GameManager.GetInst ().FuncAddParticle (4, target.GetComponent<MobController>().rootObj.transform.position, true);
			}

			// Continues the chain. State stays 10 until a step finds no target.
			Skill0 ();
		} else {
			// 끝났을 때,
			// 상태 전환
			if (Controller.state == 10) {
				Controller.state = 0;
			}

			if (!Controller.PendingSwitch) {
				Controller.bLock [2] = false;
			}
		}
	}

	/// <summary>
	/// Runs on every client, and each client records the end time. Unlike SendSkill_2 and
	/// SendSkill_3, the buff entry is added without an ownership check. The three buff lists are
	/// appended together, so they keep matching indexes.
	/// </summary>
	[PunRPC]
	void SendSkill_0 (double value, PhotonMessageInfo info)
	{
		sTimer [0] = value;

		// 각 버프리스트 add
		Controller.bfList.Add (bf_type.type_c5_s1);
		Controller.bfTimeList.Add (value);
		Controller.bfValueList.Add ("0");
	}

	// 레이 사용, 없다면 랜덤 타겟 검출
	public Transform targetSearch_s0 (float value)
	{
		// Returns the nearest collider in the sphere that passes four tests, or null. It must not
		// be in s0List, must have no wall as the first ground-plane ray hit, and must be an enemy
		// player while the room is Playing, or an Object.
		Transform temp = null;
		
		float Nearest = Mathf.Infinity;
		
		Collider[] colliders = Physics.OverlapSphere (transform.position, value);
		
		// Loop through all the colliders, i.e. cells
		foreach (Collider col in colliders) {
			// 제외 목록 검사
			bool sw = false;
			// Transforms already hit in this chain are marked and skipped.
			for (int a = 0; a < s0List.Count; a++) {
				if (col.transform == s0List [a]) {
					sw = true;
				}
			}

			// Distance is checked before the tag tests. Nearest shrinks only when a candidate
			// passes every test.
			if (!sw && Vector3.Distance (transform.position, col.transform.position) < Nearest) {
				// target == player
				if (col.transform.tag == "player" && !col.transform.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
					// 자신의 캐릭터와 다른 캐릭터의 팀이 다를 경우
					// 자신의 캐릭터와 타겟의 캐릭터 간 벽 조준 검출
					if (((int)col.transform.GetComponent<PlayerController> ().team == 0) || (Controller.team != col.transform.GetComponent<PlayerController> ().team)) {
						
						// 타겟과의 거리를 확인하여 가장 가까울 경우 리턴값으로 함
						// 벽 검사
						
						// raytrace 적용방식
						// https://docs.unity3d.com/kr/current/ScriptReference/Transform-name.html
						// https://docs.unity3d.com/kr/current/ScriptReference/Physics.Raycast.html
						// 벽 검출
						RaycastHit hit;
						// Players pass the team test when their team value is 0 or differs from
						// this player's team.
						bool loca = false;
						
						// y축 캐이블 방지
						Vector3 a = transform.position;
						// Both points are flattened to y = 0, so height differences do not affect
						// the ray. Only a first hit tagged wall blocks the target.
						a.y = 0;
						
						// y축 캐이블 방지
						Vector3 b = col.transform.position;
						b.y = 0;
						
						if (Physics.Raycast (a, b - a, out hit, Vector3.Distance (a, b)) && hit.transform.CompareTag ("wall")) {
							loca = true;
						}
						
						if (!loca) {
							Nearest = Vector3.Distance (transform.position, col.transform.position);
							
							temp = col.transform;
						}					
					}
				} else if (col.transform.tag == "Object") {
					// 검출된 값이 플레이어가 아닌 오브젝트인 경우,
					if (temp == null || temp != null && temp.tag != "player") {
						// 타겟과의 거리를 확인하여 가장 가까울 경우 리턴값으로 함
						// 벽 검사
						
						// raytrace 적용방식
						// https://docs.unity3d.com/kr/current/ScriptReference/Transform-name.html
						// https://docs.unity3d.com/kr/current/ScriptReference/Physics.Raycast.html
						// 벽 검출
						RaycastHit hit;
						// Reached only while no player has been chosen yet. Once a player is held,
						// a nearer Object cannot replace it, but a nearer player can still replace
						// an Object.
						bool loca = false;
						
						// y축 캐이블 방지
						Vector3 a = transform.position;
						a.y = 0;
						
						// y축 캐이블 방지
						Vector3 b = col.transform.position;
						b.y = 0;
						
						if (Physics.Raycast (a, b - a, out hit, Vector3.Distance (a, b)) && hit.transform.CompareTag ("wall")) {
							loca = true;
						}
						
						if (!loca) {
							Nearest = Vector3.Distance (transform.position, col.transform.position);
							
							temp = col.transform;
						}
					}
				}
			}
		}
		
		return temp;
	}



	// 순간이동
	public void Skill1 ()
	{
		// 애니메이션
		Controller.anim.Play ("skill_1");

		// 상태값 갱신
		Controller.state = 11;

		// State 11 is cleared by s_1_excute after 4 s unless s_1_off cancels the call.
		Invoke ("s_1_excute", 4);

		// 버프 설정
		// 버프 효과
		// 무적
		Controller.bfList.Add (bf_type.type_dr);
		// 종료 시간 설정
		Controller.bfTimeList.Add (PhotonNetwork.time + 4.0d);
		// 버프 밸류 설정
		// 이속버프 (%)
		// 이속버프 추가
		string temp_value = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [1];
		
		// The type_dr buff value comes from sv2[1] at level sManager[1]. It is parsed as a single,
		// kept as a double, then encoded.
		string[] temp_V_s0 = Regex.Split (DataConverter.GetInst ().d_string(temp_value), ",");
		
		double temp_duble = 0;
		if (temp_V_s0.GetLength (0) > 1) {
			temp_duble = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(temp_value), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [1]) - 1]);
		} else {
			temp_duble = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(temp_value), ",") [0]);
		}
		
		Controller.bfValueList.Add (DataConverter.GetInst ().e((object)temp_duble));

		// The buff and its 4 s end time are added only locally. No RPC is sent for this skill.
		Controller.skillCool (1);
	}

	/// <summary>
	/// After cancelling, state 11 stays until other code changes it.
	/// </summary>
	public void s_1_off ()
	{
		CancelInvoke ("s_1_excute");
	}

	void s_1_excute ()
	{
		// Only state 11 is cleared, so a later action's state is kept.
		if (Controller.state == 11) {
			Controller.state = 0;
		}
	}
	


	// 시그마
	public void Skill2 ()
	{
		// 스킬2 딜레이 연산
		photonView.RPC ("SendSkill_2", PhotonTargets.All, PhotonNetwork.time + 5.0d);

		// 쿨타임
		Controller.skillCool (2);
	}

	/// <summary>
	/// All clients record the 5 s end time, which keeps sObj[2] active and so enables boosted
	/// basic-attack damage. Only the owner adds the buff entry.
	/// </summary>
	[PunRPC]
	void SendSkill_2 (double value, PhotonMessageInfo info)
	{
		sTimer [2] = value;

		if (Controller.view.isMine) {
			// 각 버프리스트 add
			Controller.bfList.Add (bf_type.type_c11_s2);
			Controller.bfTimeList.Add (value);
			Controller.bfValueList.Add ("0");
		}
	}

	// 버스트모드
	public void Skill3 ()
	{
		// 스킬3 딜레이 연산
		photonView.RPC ("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + 7.0d);
		
		// 쿨타임
		Controller.skillCool (3);
	}

	/// <summary>
	/// Every client records the 7 s end time. Only the owner adds two buffs with that end time:
	/// TimedBuff valued from sv1[3] and AttackSpeedBuff valued from sv2[3], both at level
	/// sManager[3].
	/// </summary>
	[PunRPC]
	void SendSkill_3 (double value, PhotonMessageInfo info)
	{
		sTimer [3] = value;

		if (Controller.view.isMine) {
			// 각 버프리스트 add
			Controller.bfList.Add (bf_type.TimedBuff);
			Controller.bfTimeList.Add (value);

			string skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv1 [3];
			string[] tempSkill = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

			double temp_s3 = 0;
			if (tempSkill.GetLength (0) > 1) {
				temp_s3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [3]) - 1]);
			} else {
				temp_s3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [0]);
			}

			string d = DataConverter.GetInst().e((object)temp_s3);

			Controller.bfValueList.Add (d);

			// Attack reads this buff through bfCheck when it computes the basic attack delay.
			Controller.bfList.Add (bf_type.AttackSpeedBuff);
			Controller.bfTimeList.Add (value);

			skill = TableManager.GetInst ().ciList [Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv2 [3];
			tempSkill = Regex.Split (DataConverter.GetInst ().d_string(skill), ",");

			temp_s3 = 0;
			if (tempSkill.GetLength (0) > 1) {
				temp_s3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [3]) - 1]);
			} else {
				temp_s3 = Convert.ToSingle (Regex.Split (DataConverter.GetInst ().d_string(skill), ",") [0]);
			}

			d = DataConverter.GetInst().e((object)temp_s3);

			Controller.bfValueList.Add (d);
		}
	}
}
