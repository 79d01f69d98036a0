/*
 * Drives a networked player character's basic attack, jump, four skills, skin choice, effect
 * visuals and effect sounds. Update runs on every client's copy: it applies the skin once
 * PlayerInfo[4] is filled, then shows or hides skill effects, picks sounds and tints the sword
 * trail from the current animator state. Only on the owning, living client does it read the
 * pending key from the key singleton and fire one action whose cooldown has passed, then write
 * movement locks into the shared PlayerController. Attacks and skills 0, 1 and 3 play an animation
 * and set a state, then use Invoke to run a delayed step that hits a target and returns the state
 * to idle. Skill 2 instead broadcasts an RPC so every client records a buff and its end time.
 */
using UnityEngine;

public class p_0 : Photon.MonoBehaviour
{
	private PlayerController p_ctr;
	/// <summary>
	/// Skill effect objects. Index 0 to 3 matches skill 0 to 3 in animFuncManager, and the same
	/// index picks the anchor slot in positionList.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Network time until which each sObj effect stays visible even after its animation ends. Start
	/// replaces this array with zeros sized to sObj.
	/// </summary>
	public double[] sTimer;
	bool[] sObjsw;
	bool[] btnsw;
	/// <summary>
	/// Marked serializable so the Inspector can fill each pool entry.
	/// </summary>
	[System.Serializable] public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool();
	}
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	public Xft.XWeaponTrail sword;
	/// <summary>
	/// One set of four anchor objects per skin. setSkin reparents sObj[j] under position[j] of the
	/// chosen skin.
	/// </summary>
	[System.Serializable]
    public class skillPosition {
        public GameObject[] position = new GameObject[4];
    }
	public skillPosition[] positionList;
	public GameObject[] swordList; 
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// Becomes true once setSkin has run. It stops setSkin from running again and turns on
	/// animFuncManager.
	/// </summary>
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	void Start()
	{
		p_ctr = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	/// <summary>
	/// Cleared by animFuncManager whenever the animator is in idle or run.
	/// </summary>
	public bool coolLock_a;
	/// <summary>
	/// Sound gate used by animFuncManager. 999 means idle or run was seen and the attack sound may
	/// play again. 1000 means a clip has just been started. 1, 2 and 4 mark a pending skill clip.
	/// </summary>
	public int essw;
	void Update()
	{
		// Effects and sounds are driven from the animator on every client, so remote copies of
		// this player show them too.
		if(p_ctr.anim != null && skinSW == true) {
			animFuncManager(0);
		}
		// PlayerInfo[4] holds the skin index as text. The skin is applied on the first frame that
		// value is non-empty.
		if(skinSW == false && p_ctr.PlayerInfo[4].Length>0) {
			setSkin(System.Convert.ToInt32(p_ctr.PlayerInfo[4]));
		}
		bool sw0 = false;
		// The sword trail is tinted translucent yellow only during the attack and skill_1 states,
		// and made fully transparent otherwise.
		if(p_ctr.anim != null && (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")
		||p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))) {
			sw0 = true;
		} else {
			sw0 = false;
		}
		if(sw0) {
			sword.MyColor = new Color(1,1,0,0.2f);
		} else {
			sword.MyColor = new Color(0,0,0,0);
		}
		// Everything below is input and gameplay, done only by the owner of this player and only
		// while alive.
		if(p_ctr.view.isMine == false) { return; }
		if(p_ctr.deadsw == true) { return; }
		// The else-if chain lets at most one action fire per frame. Each action also needs
		// PhotonNetwork.time to have reached its cooldown end time in sTImer.
		if(key.GetInst().keyValue.Equals("A")
		&& PhotonNetwork.time >= p_ctr.attack.sTImer) {
			s_A();
		} else if(key.GetInst().keyValue.Equals("J")) {
			s_J();
		} else if(key.GetInst().keyValue.Equals("0")
		&& PhotonNetwork.time >= p_ctr.skill[0].sTImer) {
			s_0();
		} else if(key.GetInst().keyValue.Equals("1")
		&& PhotonNetwork.time >= p_ctr.skill[1].sTImer) {
			s_1();
		} else if(key.GetInst().keyValue.Equals("2")
		&& PhotonNetwork.time >= p_ctr.skill[2].sTImer) {
			s_2();
		} else if(key.GetInst().keyValue.Equals("3")
		&& PhotonNetwork.time >= p_ctr.skill[3].sTImer) {
			s_3();
		}
		// The key is cleared every frame whether or not it fired, so a press made during cooldown
		// is dropped rather than queued.
		key.GetInst().keyValue = string.Empty;
		// sw1 ends up in bLock[0]. It is set during attack, skill_1 and skill_3 unless
		// PendingSwitch is set. sw2 ends up in bLock[1] and is set during skill_0.
		bool sw1 = false; bool sw2 = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			if(p_ctr.PendingSwitch == false) { sw1 = true; }
			// Faces the stored target on the horizontal plane only, keeping this object's own y so
			// the body does not tilt.
			if(target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
		} else
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
			sw2 = true;
		} else
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")) {
			if(p_ctr.PendingSwitch == false) { sw1 = true; }
			if(target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
		} else
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")) {
			if(p_ctr.PendingSwitch == false) { sw1 = true; }
			if(target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
		}
		p_ctr.bLock[0] = sw1; p_ctr.bLock[1] = sw2;
	}
	/// <summary>
	/// Turns on the skin at index value and turns off all the others. It then points the
	/// controller, the sync component, the sword and the effect anchors at that skin's objects. If
	/// value matches no index, every skin is hidden but skinSW is still set.
	/// </summary>
	void setSkin(int value) {
		for(int i=0; i<skinList.GetLength(0); i++) {
			if(i == value) {
				skinList[i].gameObject.SetActive(true);
				for(int j=0; j<positionList[i].position.GetLength(0); j++) {
					// Null anchors or effects are skipped, so a skin may leave some effects where
					// they are.
					if(sObj[j] != null && positionList[i].position[j] != null) {
						sObj[j].transform.SetParent(positionList[i].position[j].transform);
					}
				}
				p_ctr.anim = anim[i];
				// Assigns the controller itself to p_sync's anim field.
				transform.GetComponent<p_sync>().anim = p_ctr;
				if(swordList[i] != null) { sword.transform.SetParent(swordList[i].transform); }
				p_ctr.skin = meshObj[i];
				p_ctr.rootObj = rootObj[i].transform;
			} else {
				skinList[i].gameObject.SetActive(false);
			}
		}
		skinSW = true;
	}
	/// <summary>
	/// index picks the effectChar entry used for sounds. Later checks overwrite the clip chosen by
	/// earlier ones, so skill_3 wins over skill_1, skill_1 over skill_0, and skill_0 over attack.
	/// </summary>
	void animFuncManager(int index)
	{
		AudioClip a = null;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
			// The attack sound is re-armed only after idle or run has set essw to 999. Once it has
			// played, essw is 1000 and further attack frames do not replay it.
			if(essw == 999) { essw = 0; }
			a = GameManager.GetInst().effectChar[index].a[0];
		}
		bool sw0 = false;
		// Each effect stays on while its animation state is active or until its sTimer end time.
		// For example, with sTimer[0] 3 seconds ahead, sObj[0] stays visible for those 3 seconds
		// after skill_0 ends.
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")
		|| PhotonNetwork.time < sTimer[0]) {
			sw0 = true;
			// The clip is chosen only if it is not already loaded, which keeps a running skill
			// sound from restarting every frame.
			if(p_ctr.effectSound.clip != GameManager.GetInst().effectChar[index].s0[0]) {
				essw = 1; a = GameManager.GetInst().effectChar[index].s0[0];
			}
		}
		// SetActive is called only when the visibility actually changes.
		if(sObj[0].activeInHierarchy != sw0) { sObj[0].SetActive(sw0); }
		bool sw1 = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")
		|| PhotonNetwork.time < sTimer[1]) {
			sw1 = true;
			if(p_ctr.effectSound.clip != GameManager.GetInst().effectChar[index].s1[0]) {
				essw = 2; a = GameManager.GetInst().effectChar[index].s1[0];
			}
		}
		if(sObj[1].activeInHierarchy != sw1) { sObj[1].SetActive(sw1); }
		bool sw2 = false;
		// Skill 2's effect is driven by visibility alone, with no sound.
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")
		|| PhotonNetwork.time < sTimer[2]) {
			sw2 = true;
		}
		if(sObj[2].activeInHierarchy != sw2) { sObj[2].SetActive(sw2); }
		bool sw3 = false;
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")
		|| PhotonNetwork.time < sTimer[3]) {
			sw3 = true;
			if(p_ctr.effectSound.clip != GameManager.GetInst().effectChar[index].s3[0]) {
				essw = 4; a = GameManager.GetInst().effectChar[index].s3[0];
			}
		}
		if(sObj[3].activeInHierarchy != sw3) { sObj[3].SetActive(sw3); }
		// Idle or run resets the sound gate and unloads the clip. Because this runs after the
		// skill checks, essw becomes 999, which fails the play check below on this frame.
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")
		|| p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
			essw = 999;
			p_ctr.effectSound.clip = null;
			coolLock_a = false;
		}
		// Plays at most one clip per frame from its start, then sets essw to 1000 so only a new
		// state change can trigger another.
		if(a != null && essw < 999) {
			essw = 1000;
			p_ctr.effectSound.clip = a;
			p_ctr.effectSound.time = 0.0f;
			p_ctr.effectSound.Play();
		}
	}
	
	
	
	/// <summary>
	/// The target is chosen at the moment of the press, within range 1.4, and the hit lands 0.2 s
	/// later in s_A_excute. The cooldown end is now plus the decoded attack sTime.
	/// </summary>
	public void s_A()
    {
		target = p_ctr.targetSearch(1.4f);
		p_ctr.anim.Play("attack");
		p_ctr.state = st_type.state_attack;
		Invoke("s_A_excute", 0.2f);
		p_ctr.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(p_ctr.attack.sTime);
	}
	/// <summary>
	/// Only other players' characters, checked by isMine being false, or objects tagged "Object"
	/// with a MobController can be hit. The raw status[1] value is sent as damage.
	/// </summary>
	void s_A_excute()
    {
		if(target != null) {
			if(target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string value = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, p_ctr.status[1].value[0], 1, p_ctr.apply3());
				// An empty return means no heal. Otherwise the heal is the returned value times
				// status[6] percent. For example, 200 returned with status[6] at 10 gives 200 × 10
				// / 100 = 20.
				if(value.Length > 0) {
					float num1 = DataConverter.GetInst().d_float(value) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100.0f;
					if(num1 > 0) { p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(num1)); }
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 0, "A", string.Empty, 1);
			}
			else if(target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				string value = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, p_ctr.status[1].value[0], p_ctr.apply3());
				if(value.Length > 0) {
					float num1 = DataConverter.GetInst().d_float(value) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100.0f;
					if(num1 > 0) { p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(num1)); }
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 0, "A", string.Empty, 1);
			}
		}
		// State returns to idle only if no other action replaced the attack state during the 0.2 s
		// delay.
		if(p_ctr.state == st_type.state_attack) { p_ctr.state = st_type.state_idle; }
		if(p_ctr.PendingSwitch == false) { p_ctr.bLock[2] = false; }
	}
	/// <summary>
	/// Jumps only from idle or run when PendingSwitch is not set. It sets the vertical speed to 7
	/// and keeps the horizontal speed.
	/// </summary>
	public void s_J() {
		if(p_ctr.PendingSwitch == false) {
			if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")
			|| p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
				p_ctr.rigid.velocity = new Vector3(p_ctr.rigid.velocity.x, 7.0f, p_ctr.rigid.velocity.z); 
			}
		}
	}
	/// <summary>
	/// Deals no damage. Its effect and sound come from animFuncManager while the skill_0 state is
	/// active, and the state returns to idle after 0.19 s.
	/// </summary>
	public void s_0()
    {
		p_ctr.anim.Play("skill_0");
		p_ctr.state = st_type.state_skill;
		Invoke("s_0_excute", 0.19f);
		p_ctr.skillCool(0);
	}
	void s_0_excute() {
		if(p_ctr.state == st_type.state_skill) { p_ctr.state = st_type.state_idle; }
	}
	/// <summary>
	/// Unlike the attack, the target for skill 1 is searched when the hit lands 0.4 s later, within
	/// range 1.7.
	/// </summary>
	public void s_1()
    {
		p_ctr.anim.Play("skill_1");
		p_ctr.state = st_type.state_skill_1;
		Invoke("s_1_excute", 0.4f);
		p_ctr.skillCool(1);
	}
	void s_1_excute()
    {
		target = p_ctr.targetSearch(1.7f);
		if(target != null) {
			if(target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int in0 = 1;
				// The table row is found from the local player's PlayerInfo[0]. sv0 and sv1 hold
				// comma-separated values per level. With more than one entry, the entry at the
				// skill level in sManager minus one is used. For example, "10,20,30" at level 2
				// gives 20. A single entry is used whatever the level.
				string[] st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",");
				float num0 = 0.0f; if(st0.GetLength(0)>1) { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[0]); }
				st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",");
				float num1 = 0.0f; if(st0.GetLength(0)>1) { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[0]); }
				// Damage is a base value plus status[1] scaled by a percentage. For example, num0
				// = 50, status[1] = 200 and num1 = 30 give 50 + 200 × 30 × 0.01 = 110.
				string value0 = DataConverter.GetInst().e(num0 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * num1 * 0.01f);
				string value = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, value0, 1, p_ctr.apply3());
				if(value.Length > 0) {
					float num = DataConverter.GetInst().d_float(value) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100.0f;
					if(num > 0) { p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(num)); }
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 0, "S", "1", 1);
				// Only player targets receive the crowd-control effect of type_2.
				target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_2, string.Empty);

			}
			else if(target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int in0 = 1;
				string[] st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",");
				float num0 = 0.0f; if(st0.GetLength(0)>1) { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[0]); }
				st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",");
				float num1 = 0.0f; if(st0.GetLength(0)>1) { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[0]); }
				string value0 = DataConverter.GetInst().e(num0 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * num1 * 0.01f);
				string value = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, value0, p_ctr.apply3());
				if(value.Length > 0) {
					float num = DataConverter.GetInst().d_float(value) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100.0f;
					if(num > 0) { p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(num)); }
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 0, "S", "1", 1);
			}
		}
		if(p_ctr.state == st_type.state_skill_1) { p_ctr.state = st_type.state_idle; }
		if(p_ctr.PendingSwitch == false) { p_ctr.bLock[2] = false; }
	}
	
	/// <summary>
	/// Reads skill 2's per-level value from sv0 the same way as skill 1 and uses it as a duration
	/// added to the current network time. For example, a value of 5 makes the buff end 5 seconds
	/// from now.
	/// </summary>
	public void s_2()
	{
		int in0 = 2;
		string[] st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",");
		double num0 = 0.0f; if(st0.GetLength(0)>1) { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[0]); }
	
		// Sent to all clients, including this one, so every copy of the player stores the same end
		// time.
		photonView.RPC("SendSkill_2", PhotonTargets.All, PhotonNetwork.time + num0);
		p_ctr.skillCool(2);
	}
	/// <summary>
	/// Runs on every client. The end time keeps sObj[2] visible through sTimer[2] and adds a
	/// type_dr buff with that expiry. The buff value is read from table row 0's sv1[2].
	/// </summary>
	[PunRPC]
	void SendSkill_2(double value, PhotonMessageInfo info) {
		sTimer[2] = value;
		p_ctr.bfList.Add(bf_type.type_dr);
		p_ctr.bfTimeList.Add(value);
		p_ctr.bfValueList.Add(TableManager.GetInst().ciList[0].sv1[2]);
	}
	/// <summary>
	/// Skill 3 searches within range 2.5 when the hit lands 0.4 s after the press.
	/// </summary>
	public void s_3()
	{
		p_ctr.anim.Play("skill_3");
		p_ctr.state = st_type.state_skill_3;
		Invoke("s_3_excute", 0.4f);
		p_ctr.skillCool(3);
	}
	void s_3_excute()
    {
		target = p_ctr.targetSearch(2.5f);
		if(target != null) {
			if(target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
			{
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int in0 = 3;
				string[] st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",");
				float num0 = 0.0f; if(st0.GetLength(0)>1) { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[0]); }
				st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",");
				float num1 = 0.0f; if(st0.GetLength(0)>1) { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[0]); }
				// Damage grows with how far the target is below its maximum. For example, num0 =
				// 50, max 1000, current 400 and num1 = 20 give 50 + 600 × 20 × 0.01 = 170.
				string value0 = DataConverter.GetInst().e(num0 + (DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().status[0].value[0])) * num1 * 0.01f);
				string value = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, value0, 1, p_ctr.apply3());
				if(value.Length > 0) {
					float num = DataConverter.GetInst().d_float(value) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100.0f;
					if(num > 0) { p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(num)); }
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 0, "S", "1", 1);
				// Asks every client to show the hit particle on the target.
				target.GetComponent<PlayerController>().photonView.RPC("SendHitParticle", PhotonTargets.All, target.GetComponent<PlayerController>().view.viewID, 0, 3.0f);
			}
			else if(target.transform.tag == "Object") {
				transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
				int in0 = 3;
				string[] st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",");
				float num0 = 0.0f; if(st0.GetLength(0)>1) { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[in0]),",")[0]); }
				st0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",");
				float num1 = 0.0f; if(st0.GetLength(0)>1) { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[in0])-1]); } else { num1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[in0]),",")[0]); }
				string value0 = DataConverter.GetInst().e(num0 + (DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<MobController>().status[0].value[0])) * num1 * 0.01f);
				// Against "Object" targets only, the damage is capped at 2000 before it is sent.
				if(DataConverter.GetInst().d_float(value0) > 2000.0f) { value0 = DataConverter.GetInst().e("2000"); }
				string value = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, value0, p_ctr.apply3());
				if(value.Length > 0) {
					float num = DataConverter.GetInst().d_float(value) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0])/100.0f;
					if(num > 0) { p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(num)); }
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 0, "S", "1", 1);
				target.GetComponent<MobController>().photonView.RPC("SendHitParticle", PhotonTargets.All, target.GetComponent<MobController>().view.viewID, 0, 3.0f);
			}
		}
		// As with the other skills, the state is reset only if it is still this skill's state, and
		// bLock[2] is released only when PendingSwitch is not set.
		if(p_ctr.state == st_type.state_skill_3) { p_ctr.state = st_type.state_idle; }
		if(p_ctr.PendingSwitch == false) { p_ctr.bLock[2] = false; }
	}
    /// <summary>
    /// Last result of targetSearch. Update reads it to face the target during attack, skill_1 and
    /// skill_3, and the delayed execute methods read it when they hit.
    /// </summary>
    public Transform target;
}
