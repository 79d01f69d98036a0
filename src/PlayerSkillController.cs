/*
 * Drives one character's skin, key-driven actions and skill visuals. Every copy, owner or not,
 * applies the skin named by PlayerInfo[4] once. After that, each frame, it toggles skill objects
 * and effect sounds from the Animator state. Only the owning, living copy reads KeyInput, starts
 * an attack, jump or one of four skills once its cooldown time has passed, and writes the movement
 * locks into p_ctr.bLock. Each action plays its animation, sets p_ctr.state and schedules a
 * delayed Invoke that lands hits and returns state to 0. Skill3 broadcasts an end time by RPC, and
 * SendSkill_3 records it on every client and appends two timed buffs.
 */
using UnityEngine;

public class PlayerSkillController : Photon.MonoBehaviour
{
    PlayerController p_ctr;

    public GameObject[] sObj;
    /// <summary>
    /// Per-slot network time until which the matching sObj stays active; Start reallocates it to
    /// sObj's length, so inspector values are dropped.
    /// </summary>
    public double[] sTimer;
    bool[] sObjsw;
    bool[] btnsw;

    [System.Serializable]
    public class skillPosition
    {
        public GameObject[] position = new GameObject[4];
    }

    public skillPosition[] positionList;

    public GameObject[] swordList, skinList;
    public Animator[] anim;
    public bool skinSW;

    public GameObject[] rootObj, meshObj;

    public bool coolLock_a;

    /// <summary>
    /// Sound gate for animFuncManager: 999 while idle or running, 0 when an attack is entered, 2 to
    /// force the skill_1 clip, and 1000 once a clip has started.
    /// </summary>
    public int essw;

    public Transform target;

    void Start()
    {
        p_ctr = transform.GetComponent<PlayerController>();
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
    }

    void Update()
    {
        // Runs on every copy once setSkin has assigned an Animator; index 1 selects which
        // effectChar entry supplies the sounds.
        if (p_ctr.anim != null && skinSW)
        {
            animFuncManager(1);
        }
        if (!skinSW)
        {
            // The skin is applied only once because setSkin sets skinSW; an empty PlayerInfo[4]
            // just retries on the next frame.
            if (p_ctr.PlayerInfo[4].Length > 0)
            {
                setSkin(System.Convert.ToInt32(p_ctr.PlayerInfo[4]));
            }
        }

        // Input, actions and locks below belong only to the owning client, and only while the
        // character is alive.
        if (!p_ctr.view.isMine)
        {
            return;
        }

        if (p_ctr.deadsw)
        {
            return;
        }
        
        // The else-if chain starts at most one action per frame; A and 0-3 also wait until network
        // time reaches their sTImer.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= p_ctr.attack.sTImer)
        {
            BasicAttack();
        }
        else if (KeyInput.GetInst().keyValue.Equals("J"))
        {
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= p_ctr.skill[0].sTImer)
        {
            Skill0();
        }
        else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= p_ctr.skill[1].sTImer)
        {
            Skill1();
        }
        else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= p_ctr.skill[2].sTImer)
        {
            Skill2();
        }
        else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= p_ctr.skill[3].sTImer)
        {
            Skill3();
        }
        // The key is consumed even when a cooldown blocked its action, so a press is never queued
        // for a later frame.
        KeyInput.GetInst().keyValue = string.Empty;

        // Locks are rebuilt from scratch each frame: bLock[0] is set during attack, skill_0 and
        // skill_1 unless PendingSwitch, bLock[1] only during skill_0, and any other state clears
        // both.
        bool bLock_h = false;
        bool bLock_d = false;

        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (!p_ctr.PendingSwitch)
            {
                bLock_h = true;
            }
            if (target != null)
            {
                // Keeps facing the target on the horizontal plane by substituting this object's
                // own height for the target's.
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }
        else if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (!p_ctr.PendingSwitch)
            {
                bLock_h = true;
            }
            bLock_d = true;
        }
        else if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (!p_ctr.PendingSwitch)
            {
                bLock_h = true;
            }
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }

        p_ctr.bLock[0] = bLock_h;
        p_ctr.bLock[1] = bLock_d;
    }

    void setSkin(int value)
    {
        // Activates only skinList[value] and deactivates the rest; a value outside the range
        // deactivates every skin, assigns nothing and still sets skinSW.
        for (int i = 0; i < skinList.GetLength(0); i++)
        {
            if (i == value)
            {
                skinList[i].gameObject.active = true;
                for (int j = 0; j < positionList[i].position.GetLength(0); j++)
                {
                    // Moves each skill object under the chosen skin's mount point of the same
                    // index, skipping empty slots, so the effects follow that model.
                    if (sObj[j] != null && positionList[i].position[j] != null)
                    {
                        sObj[j].transform.parent = positionList[i].position[j].transform;
                    }
                }
                // The chosen skin's Animator, mesh and root become the ones PlayerController and
                // p_sync use from here on.
                p_ctr.anim = anim[i];
                transform.GetComponent<p_sync>().anim = p_ctr;
                p_ctr.skin = meshObj[i];
                p_ctr.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.active = false;
            }
        }
        skinSW = true;
    }

    void animFuncManager(int index)
    {
        // clip_0 collects the clip this frame wants; it is played at the end only if essw allows.
        AudioClip clip_0;
        clip_0 = null;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            // Going from idle or run (essw 999) into attack rearms the sound by dropping essw to
            // 0; while the attack continues essw stays 1000, so the clip is not restarted.
            if (essw == 999)
            {
                essw = 0;
            }
            clip_0 = GameManager.GetInst().effectChar[index].a[0];
        }

        bool bLock_s_0 = false;
        // A slot's object shows while its skill animation plays or until its sTimer time; for
        // example sTimer[3] set by SendSkill_3 keeps sObj[3] on after skill_3 ends.
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
        {
            bLock_s_0 = true;
        }
        if (sObj[0].active != bLock_s_0)
        {
            sObj[0].active = bLock_s_0;
        }

        bool bLock_s_1 = false;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
        {
            bLock_s_1 = true;
            // Setting essw to 2 lets the skill_1 clip start even when an attack left essw at 1000;
            // once that clip is current this branch no longer fires.
            if (p_ctr.effectSound.clip != GameManager.GetInst().effectChar[index].s1[0])
            {
                essw = 2;
                clip_0 = GameManager.GetInst().effectChar[index].s1[0];
            }
        }
        if (sObj[1].active != bLock_s_1)
        {
            sObj[1].active = bLock_s_1;
        }

        bool bLock_s_2 = false;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
        {
            bLock_s_2 = true;
        }
        if (sObj[2].active != bLock_s_2)
        {
            sObj[2].active = bLock_s_2;
        }

        bool bLock_s_3 = false;
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
        {
            bLock_s_3 = true;
        }
        if (sObj[3].active != bLock_s_3)
        {
            sObj[3].active = bLock_s_3;
        }
        
        // Idle or run ends the sound cycle: essw 999 blocks playback, and clearing the clip lets
        // the next attack or skill_1 start its clip again.
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            p_ctr.effectSound.clip = null;
            coolLock_a = false;
        }

        // Trace: idle sets 999, attack turns it to 0 and picks a[0], which plays and sets 1000;
        // later attack frames keep 1000 and stay silent.
        if (clip_0 != null && essw < 999)
        {
            essw = 1000;
            p_ctr.effectSound.clip = clip_0;
            p_ctr.effectSound.time = 0f;
            p_ctr.effectSound.Play();
        }
    }

    public void BasicAttack()
    {
        // targetSearch(1.4f) picks the target now; the hit itself lands 0.2 s later in s_A_excute,
        // which reuses this field.
        target = p_ctr.targetSearch(1.4f);
        p_ctr.anim.Play("attack");
        p_ctr.state = 2;
        Invoke("s_A_excute", 0.2f);
        // The attack is allowed again once network time reaches now plus d_double(attack.sTime).
        p_ctr.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(p_ctr.attack.sTime);
    }

    void s_A_excute()
    {
        if (target != null)
        {
            // Only another client's player is hit; a target that belongs to the local client is
            // ignored.
            if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                
                string hp = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, p_ctr.cur_d(), 1, p_ctr.apply3());

                // Heal share is the string SendHitFunc returns, read as a number, times the heal
                // status value as a percent; for example 200 with 10 gives 20, and an empty result
                // or a non-positive value heals nothing.
                if (hp.Length > 0)
                {
                    float value = DataConverter.GetInst().d_float(hp) * DataConverter.GetInst().d_float(p_ctr.status[(int)status.heal].value[0]) / 100f;
                    if (value > 0)
                    {
                        p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(value));
                    }
                }
                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 1, "A", string.Empty, 1);
            }
            else if (target.transform.tag == "Object")
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

                string hp = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, p_ctr.cur_d(), p_ctr.apply3());
                

                if (hp.Length > 0)
                {
                    float value = DataConverter.GetInst().d_float(hp) * DataConverter.GetInst().d_float(p_ctr.status[(int)status.heal].value[0]) / 100f;
                    if (value > 0)
                    {
                        p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(value));
                    }
                }
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 1, "A", string.Empty, 1);
            }
        }
        // State is reset only if nothing replaced 2 during the 0.2 s delay, so a skill started in
        // between keeps its own state.
        if (p_ctr.state == 2)
        {
            p_ctr.state = 0;
        }
        if (!p_ctr.PendingSwitch)
        {
            p_ctr.bLock[2] = false;
        }
    }

    public void Jump()
    {
        if (!p_ctr.PendingSwitch)
        {
            // Jumps only from idle or run, so presses during attacks or skills do nothing;
            // horizontal velocity is kept.
            if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                p_ctr.rigid.velocity = new Vector3(p_ctr.rigid.velocity.x, 7f, p_ctr.rigid.velocity.z);
            }
        }
    }

    public void Skill0()
    {
        // Damage comes from Skill0AreaEffect, which watches for the skill_0 state; here state 10
        // is held for 0.2 s and the cooldown starts.
        p_ctr.anim.Play("skill_0");
        p_ctr.state = 10;
        Invoke("s_0_excute", 0.2f);
        p_ctr.skillCool(0);
    }
    
    void s_0_excute()
    {
        if (p_ctr.state == 10)
        {
            p_ctr.state = 0;
        }
    }

    public void Skill1()
    {
        // Skill1 searches with 3, wider than the basic attack's 1.4.
        target = p_ctr.targetSearch(3f);
        if (target != null)
        {
            // Skill1TargetEffect on sObj[1] damages only this exact object.
            sObj[1].GetComponent<Skill1TargetEffect>().target = target.gameObject;
            transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            // Dash speed scales with horizontal distance: a target 2 away gives 3.8 along forward,
            // and with no target the dash is a fixed 6.
            p_ctr.rigid.velocity = transform.forward * (Vector3.Distance(transform.position, new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)) * 1.9f);
        }
        else
        {
            p_ctr.rigid.velocity = transform.forward * 6f;
        }
        p_ctr.anim.Play("skill_1");
        p_ctr.state = 11;
        Invoke("s_1_excute", 0.19f);
        p_ctr.skillCool(1);
    }

    void s_1_excute()
    {
        if (p_ctr.state == 11)
        {
            p_ctr.state = 0;
        }
    }

    public void Skill2()
    {
        p_ctr.anim.Play("skill_2");
        p_ctr.state = 12;
        Invoke("s_2_excute", 0.19f);
        p_ctr.skillCool(2);
    }

    void s_2_excute()
    {
        if (p_ctr.state == 12)
        {
            p_ctr.state = 0;
        }
    }

    public void Skill3()
    {
        // Reads the sv3 slot of the local character's sv1 row; a comma list is indexed by the
        // decoded sManager[i] as a 1-based index, so "3,4,5" with 2 gives 4, while a single value
        // is used as is.
        int i = (int)skill.sv3;

        string[] value = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
        double value_0 = 0;
        if (value.GetLength(0) > 1)
        {
            value_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
        }
        else
        {
            value_0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
        }
        
        // Sends an absolute end time rather than a duration, so every client expires the effect at
        // the same network time.
        photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + value_0);
        p_ctr.anim.Play("skill_3");
        p_ctr.state = 13;
        Invoke("s_3_excute", 0.19f);
        p_ctr.skillCool(3);
    }

    void s_3_excute()
    {
        if (p_ctr.state == 13)
        {
            p_ctr.state = 0;
        }
    }

    [PunRPC]
    void SendSkill_3(double value, PhotonMessageInfo info)
    {
        // Runs on every client; sTimer[3] keeps sObj[3] shown by animFuncManager until this time.
        sTimer[3] = value;

        // bfList, bfTimeList and bfValueList are parallel, one entry per buff in each, so
        // type_ai's value has to be the last one added below.
        p_ctr.bfList.Add(bf_type.type_dr); // type
        p_ctr.bfTimeList.Add(value);
        // The type_dr value comes from the fixed ciList[1] row, not from the character index in
        // PlayerInfo[0].
        p_ctr.bfValueList.Add(TableManager.GetInst().ciList[1].sv2[(int)passive.value0]);

        p_ctr.bfList.Add(bf_type.type_ai); // type
        p_ctr.bfTimeList.Add(value);

        int i = (int)skill.sv3;

        // type_ai's value is chosen from the sv0 row the same way Skill3 picks its duration from
        // sv1.
        string[] value_0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
        double value_1 = 0;
        if (value_0.GetLength(0) > 1)
        {
            value_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
        }
        else
        {
            value_1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
        }

        p_ctr.bfValueList.Add(DataConverter.GetInst().e(value_1)); // value
    }
}
