/*
 * Handles one networked character's skin choice, skill effects and combat input. Each frame,
 * Update first applies the skin in PlayerInfo[4] once. It then mirrors the animator state onto the
 * skill effect objects and the effect sound on every copy. Only on the owning, living copy does it
 * turn one key from KeyInput into an attack, a jump or a skill. Attack and Skill0 broadcast Photon
 * RPCs so every client spawns the same pooled projectile, Skill1 broadcasts a shared end time, and
 * Skill3 sends its trap position after a 0.3 second delay. Each delayed Invoke resets the state
 * code only if no other action has changed it in the meantime.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class PlayerSkills8 : Photon.MonoBehaviour {
    public PlayerController Control;
    /// <summary>
    /// Skill effect objects indexed by skill. Each one is shown while its skill's animation plays,
    /// or while PhotonNetwork.time is before sTimer at the same index. setSkin reparents them to
    /// the chosen skin's anchors.
    /// </summary>
    public GameObject[] sObj;
    /// <summary>
    /// Per-skill end times in PhotonNetwork.time, sized to sObj in Start. In this class only index
    /// 1 is written, by SendSkill_1, three seconds after the cast.
    /// </summary>
    public double[] sTimer;
    bool[] sObjsw;
    bool[] btnsw;

    [System.Serializable]
    public class Pool {
        public MemoryPool bulletPool = new MemoryPool();
    }

    public Pool[] pool;
    public GameObject[] bullet;
    public Transform[] bulletPosition;

    [System.Serializable]
    public class skillPosition {
        public GameObject[] position = new GameObject[4];
    }

    /// <summary>
    /// Indexed by skin number, in step with skinList, anim, meshObj and rootObj.
    /// </summary>
    public skillPosition[] positionList;

    public GameObject[] swordList;
    public GameObject[] skinList;
    public Animator[] anim;
    /// <summary>
    /// Stays false until setSkin has run. It makes Update call setSkin only once and holds back
    /// animFuncManager until a skin is chosen.
    /// </summary>
    public bool skinSW;

    public GameObject[] rootObj;
    public GameObject[] meshObj;
    /// <summary>
    /// Cleared by animFuncManager whenever the idle or run state is seen.
    /// </summary>
    public bool coolLock_a;

    /// <summary>
    /// Latch that plays the attack sound once per attack state. Idle or run sets it to 999. The
    /// first attack frame turns 999 into 0, the sound plays because 0 &lt; 999, and it becomes
    /// 1000. Later attack frames leave 1000 unchanged, so the sound is not replayed until idle or
    /// run sets it back to 999.
    /// </summary>
    public int essw;

    /// <summary>
    /// Last result of targetSearch(3f) from Attack or Skill0. Update turns the character toward it
    /// during the attack and skill_0 states.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Sizes the switch and timer arrays to sObj; btnsw always has three slots.
    /// </summary>
    void Start() {
        Control = transform.GetComponent<PlayerController>();
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
    }

    /// <summary>
    /// Enables only skin `value` and disables all others, then points the controller and p_sync at
    /// that skin's animator, mesh and root. If value matches no index, every skin is disabled but
    /// skinSW is still set.
    /// </summary>
    void setSkin(int value) {
        for (int i = 0; i < skinList.GetLength(0); i++) {
            if (i == value) {
                skinList[i].gameObject.active = true;
                // Skips any slot whose effect object or anchor is null, leaving that effect under
                // its old parent.
                for (int j = 0; j < positionList[i].position.GetLength(0); j++) {
                    if (sObj[j] != null && positionList[i].position[j] != null) {
                        sObj[j].transform.parent = positionList[i].position[j].transform;
                    }
                }
                Control.anim = anim[i];
                transform.GetComponent<p_sync>().anim = Control;
                Control.skin = meshObj[i];
                Control.rootObj = rootObj[i].transform;
            } else {
                skinList[i].gameObject.active = false;
            }
        }
        // Set after the loop so Update never calls setSkin again.
        skinSW = true;
    }

    void Update() {
        // Runs on every client, not only the owner, so remote copies also show skill effects and
        // play the attack sound.
        if (Control.anim != null && skinSW) {
            animFuncManager(System.Convert.ToInt32(Control.PlayerInfo[0]));
        }

        // An empty PlayerInfo[4] means the skin id has not arrived yet, so the check is retried
        // every frame.
        if (!skinSW && Control.PlayerInfo[4].Length > 0) {
            setSkin(System.Convert.ToInt32(Control.PlayerInfo[4]));
        }

        // Everything below is input and locking for the local player only.
        if (!Control.view.isMine) {
            return;
        }

        if (Control.deadsw) {
            return;
        }

        // The else-if chain allows at most one action per frame. Each action except jump is gated
        // by its cooldown time compared against PhotonNetwork.time.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Control.attack.sTImer) {
            Attack();
        } else if (KeyInput.GetInst().keyValue.Equals("J")) {
            Jump();
        } else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= Control.skill[0].sTImer) {
            Skill0();
        } else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= Control.skill[1].sTImer) {
            Skill1();
        } else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= Control.skill[2].sTImer) {
            Skill2();
        } else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= Control.skill[3].sTImer) {
            Skill3();
        }
        // Cleared every frame even when a cooldown blocked the action, so a key pressed during a
        // cooldown is dropped, not queued.
        KeyInput.GetInst().keyValue = string.Empty;

        // The lock flags are rebuilt every frame from the current animator state. attack, skill_0,
        // skill_2 and skill_3 set bLock[0] unless PendingSwitch is set. skill_1, skill_2 and
        // skill_3 set bLock[1]. Any other state clears both flags.
        bool attackBool = false;
        bool skillBool = false;
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
            if (!Control.PendingSwitch) {
                attackBool = true;
            }
            if (target != null) {
                // Uses the character's own y so the turn stays on the horizontal plane.
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        } else if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
            if (!Control.PendingSwitch) {
                attackBool = true;
            }
            if (target != null) {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        } else if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1")) {
            skillBool = true;
        } else if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) {
            if (!Control.PendingSwitch) {
                attackBool = true;
            }
            skillBool = true;
        } else if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3")) {
            if (!Control.PendingSwitch) {
                attackBool = true;
            }
            skillBool = true;
        }
        Control.bLock[0] = attackBool;
        Control.bLock[1] = skillBool;
    }

    /// <summary>
    /// index is the character id from PlayerInfo[0] and selects the attack clip in effectChar. A
    /// timed effect outlasts its animation: Skill1 cast at time 100 sets sTimer[1] to 103, so
    /// sObj[1] stays active until 103.
    /// </summary>
    void animFuncManager(int index) {
        AudioClip effectS = null;
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack")) {
            if (essw == 999) {
                essw = 0;
            }
            effectS = GameManager.GetInst().effectChar[index].a[0];
        }
        bool sw = false;
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0]) {
            sw = true;
        }
        // Writes active only when it differs from the wanted state.
        if (sObj[0].active != sw) {
            sObj[0].active = sw;
        }

        sw = false;
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1]) {
            sw = true;
        }
        if (sObj[1].active != sw) {
            sObj[1].active = sw;
        }

        sw = false;
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2]) {
            sw = true;
        }
        if (sObj[2].active != sw) {
            sObj[2].active = sw;
        }

        sw = false;
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3]) {
            sw = true;
        }
        if (sObj[3].active != sw) {
            sObj[3].active = sw;
        }

        // Idle or run re-arms the attack sound latch, drops the current clip and clears
        // coolLock_a.
        if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
            essw = 999;
            Control.effectSound.clip = null;
            coolLock_a = false;
        }

        // Plays only while the latch is below 999, which is true just on the first attack frame
        // (see essw).
        if (effectS != null && essw < 999) {
            essw = 1000;
            Control.effectSound.clip = effectS;
            Control.effectSound.time = 0f;
            Control.effectSound.Play();
        }
    }

    /// <summary>
    /// Looks for a target within 3 units. A non-local player is sent as type 1 and a tagged Object
    /// as type 2, each with its viewID. The animation, state 2 and cooldown apply even when no
    /// target is found.
    /// </summary>
    public void Attack() {
        target = Control.targetSearch(3f);
        if (target != null) {
            if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
                photonView.RPC("SendAttack", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
            } else if (target.transform.tag == "Object") {
                photonView.RPC("SendAttack", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
            }
        }

        Control.anim.Play("attack");
        Control.state = 2;
        // After 0.2 seconds state 2 returns to 0, unless another action has replaced it.
        Invoke("s_A_excute", 0.2f);
        // The cooldown length is decoded from attack.sTime and added to the network clock, so it
        // is comparable with PhotonNetwork.time in Update.
        Control.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Control.attack.sTime);
    }

    void s_A_excute() {
        if (Control.state == 2) {
            Control.state = 0;
        }
    }

    [PunRPC]
    void SendAttack(int targetType, int target, PhotonMessageInfo info) {
        Transform targetTransform = findTarget(targetType, target);
        if (targetTransform != null) {
            //프로젝타일 처리
            if (pool[0].bulletPool == null) {
                pool[0].bulletPool = new MemoryPool();
            }
            GameObject item = pool[0].bulletPool.NewItem(bullet[0]);
            item.transform.position = bulletPosition[0].position;
            // Only the character's yaw is copied, so the projectile starts level.
            item.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            item.GetComponent<Projectile3>().target = targetTransform;
            if (targetTransform.CompareTag("player")) {
                item.GetComponent<Projectile3>().hitPosition = targetTransform.GetComponent<PlayerController>().rootObj;
            } else if (targetTransform.CompareTag("Object")) {
                item.GetComponent<Projectile3>().hitPosition = targetTransform.GetComponent<MobController>().rootObj.transform;
            }
            item.GetComponent<Projectile3>().Owner = this;
        }
    }

    /// <summary>
    /// Jumps only from idle or run and not while PendingSwitch is set. It replaces vertical
    /// velocity with 7 and keeps horizontal speed.
    /// </summary>
    public void Jump() {
        if (!Control.PendingSwitch) {
            if (Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Control.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
                Control.rigid.velocity = new Vector3(Control.rigid.velocity.x, 7f, Control.rigid.velocity.z);
            }
        }
    }

    /// <summary>
    /// Same targeting and RPC types as Attack, but with state 10, no animation call, a 0.19 second
    /// reset and the cooldown handled by skillCool(0).
    /// </summary>
    public void Skill0() {
        Control.state = 10;
        target = Control.targetSearch(3f);
        if (target != null) {
            if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine) {
                photonView.RPC("SendSkill_0", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
            } else if (target.transform.tag == "Object") {
                photonView.RPC("SendSkill_0", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
            }
        }
        Invoke("s_0_excute", 0.19f);
        Control.skillCool(0);
    }

    void s_0_excute() {
        if (Control.state == 10) {
            Control.state = 0;
        }
    }

    [PunRPC]
    void SendSkill_0(int targetType, int target, PhotonMessageInfo info) {
        Transform targetTransform = findTarget(targetType, target);
        if (targetTransform != null) {
            //프로젝타일 처리
            if (pool[1].bulletPool == null) {
                pool[1].bulletPool = new MemoryPool();
            }
            GameObject item = pool[1].bulletPool.NewItem(bullet[1]);
            item.transform.position = bulletPosition[1].position;
            item.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            item.GetComponent<SkillBullet4>().target = targetTransform;
            if (targetTransform.CompareTag("player")) {
                item.GetComponent<SkillBullet4>().hitPosition = targetTransform.GetComponent<PlayerController>().rootObj;
            } else if (targetTransform.CompareTag("Object")) {
                item.GetComponent<SkillBullet4>().hitPosition = targetTransform.GetComponent<MobController>().rootObj.transform;
            }
            item.GetComponent<SkillBullet4>().attackSkill = this;
        }
    }

    public void Skill1() {
        // The caster computes the end time once, so every client stores the same value in
        // sTimer[1].
        photonView.RPC("SendSkill_1", PhotonTargets.All, PhotonNetwork.time + 3d);
        Control.skillCool(1);
    }

    [PunRPC]
    void SendSkill_1(double value, PhotonMessageInfo info) {
        sTimer[1] = value;
        if (Control.view.isMine) {
            Control.bfList.Add(bf_type.TimedBuff);
            Control.bfTimeList.Add(value);
            int bfIndex = 1;
            string[] bfString = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[bfIndex]), ",");
            double bfValue = 0d;
            if (bfString.GetLength(0) > 1) {
                bfValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[bfIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[bfIndex]) - 1]);
            } else {
                bfValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[bfIndex]), ",")[0]);
            }
            Control.bfValueList.Add(DataConverter.GetInst().e(bfValue));
        }
    }

    public void Skill2() {

    }

    /// <summary>
    /// State 13 is set now and the trap is sent 0.3 seconds later from wherever the character then
    /// stands.
    /// </summary>
    public void Skill3() {
        Control.state = 13;
        Invoke("s_3_excute", 0.3f);
        Control.skillCool(3);
    }

    void s_3_excute() {
        // A random six-digit number tags the trap so that SendRemove can find the same trap on
        // every client.
        photonView.RPC("SendSkill_3", PhotonTargets.All, transform.position.x, transform.position.z, Random.Range(100000, 999999));
        if (Control.state == 13) {
            Control.state = 0;
        }
    }

    [PunRPC]
    void SendSkill_3(float x, float z, int value, PhotonMessageInfo info) {
        if (pool[2].bulletPool == null) {
            pool[2].bulletPool = new MemoryPool();
        }
        GameObject item = pool[2].bulletPool.NewItem(bullet[2]);

        item.transform.position = new Vector3((x + (transform.forward.x / 3f)), 0, (z + (transform.forward.z / 3f)));
        item.GetComponent<ExplosionTrap>().Owner = this;
        item.GetComponent<ExplosionTrap>().num = value;
    }

    [PunRPC]
    public void SendRemove(int value, PhotonMessageInfo info) {
        GameObject[] o = GameObject.FindGameObjectsWithTag("teemo_trap");
        for (int i = 0; i < o.GetLength(0); i++) {
            if (o[i].GetComponent<ExplosionTrap>().num == value) {
                if (o[i].GetComponent<ExplosionTrap>().bulletPool == null) {
                    o[i].GetComponent<ExplosionTrap>().bulletPool = new MemoryPool();
                }
                GameObject item1 = o[i].GetComponent<ExplosionTrap>().bulletPool.NewItem(o[i].GetComponent<ExplosionTrap>().particle);
                item1.transform.position = o[i].transform.position;
                item1.transform.GetComponent<TrapParticle>().Trap = o[i].GetComponent<ExplosionTrap>();
                o[i].GetComponent<ExplosionTrap>().removeObj();
            }
        }
    }

    /// <summary>
    /// Linear scan of tagged objects. Players must also have an active owner. If several match, the
    /// last one wins; no match or any type other than 1 or 2 returns null.
    /// </summary>
    Transform findTarget(int targetType, int target) {
        Transform targetTransform = null;
        if (targetType == 1) {
            GameObject[] o = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < o.GetLength(0); i++) {
                PlayerController playerScript = o[i].GetComponent<PlayerController>();
                if (playerScript.view.isOwnerActive && playerScript.view.viewID == target) {
                    targetTransform = o[i].transform;
                }
            }
        } else if (targetType == 2) {
            GameObject[] o = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < o.GetLength(0); i++) {
                MobController objectScript = o[i].GetComponent<MobController>();
                if (objectScript.view.viewID == target) {
                    targetTransform = o[i].transform;
                }
            }
        }
        return targetTransform;
    }
}
