/*
 * Drives one character's basic attack and four skills over Photon. On the owning client, Update
 * turns the current KeyInput key into an action, checks cooldowns kept on PlayerController, and
 * broadcasts RPCs. Every client runs those RPCs to spawn pooled projectiles, zones and effects. On
 * every copy, Update first applies the skin chosen in PlayerInfo[4] once, then keeps the skill
 * effect objects and the attack sound in step with the Animator state. A counter held in s1Count
 * grows while the joystick is held, on basic hits and on skill zero; once it reaches 100, the next
 * basic hit resets it and sends a heal projectile back to the caster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class SkillController6 : Photon.MonoBehaviour
{
    public PlayerController Controller;
    /// <summary>
    /// Effect objects, one per skill. animFuncManager reads indexes 0 to 3, so at least four are
    /// needed, and setSkin reparents them under the chosen skin's positions.
    /// </summary>
    public GameObject[] sObj;
    /// <summary>
    /// Counter kept as the string returned by DataConverter's e and read back with d_float. Start
    /// sets it from e("0"), and while it is empty the joystick gain in Update is skipped.
    /// </summary>
    public string s1Count = string.Empty;

    private bool[] sObjsw;
    private bool[] btnsw;
    /// <summary>
    /// Per-skill end times in PhotonNetwork.time. While network time is below sTimer[i],
    /// animFuncManager keeps sObj[i] active even outside the matching animation state.
    /// </summary>
    public double[] sTimer;

    // ===============================================================

    [Serializable]
    public class Pool
    {
        public MemoryPool bulletPool = new MemoryPool();
    }

    [Serializable]
    public class skillPosition
    {
        public GameObject[] position = new GameObject[4];
    }

    // ===============================================================
    public Pool[] pool;
    /// <summary>
    /// Prefabs spawned through the pool entry at the same index: 0 basic homing shot, 1 skill zero,
    /// 2 skill two, 3 wolf shot, 4 heal projectile.
    /// </summary>
    public GameObject[] bullet;
    /// <summary>
    /// Only bulletPosition[0] is read, as the spawn point for the basic, skill zero and skill two
    /// projectiles.
    /// </summary>
    public Transform[] bulletPosition;

    /// <summary>
    /// One entry per skin; its position array gives the parents for sObj when that skin is applied.
    /// </summary>
    public skillPosition[] positionList;
    public GameObject[] swordList;
    public GameObject[] skinList;
    /// <summary>
    /// Animators per skin, indexed like skinList; setSkin hands the chosen one to the controller.
    /// </summary>
    public Animator[] anim;
    /// <summary>
    /// Set once setSkin has run. Update uses it both to start effect handling and to stop calling
    /// setSkin again.
    /// </summary>
    public bool skinSW;

    public GameObject[] rootObj;

    //============================
    public double downTimer;


    /// <summary>
    /// Stack effects this character has attached to targets. Entries remove themselves when their
    /// time passes, and UseBasicAttack scans the list for a target at stack 2.
    /// </summary>
    public List<StackEffect> stackList = new List<StackEffect>();
    public GameObject[] meshObj;

    /// <summary>
    /// Wolf objects per skin. wolfIndex marks the active one, which is the wolf shot origin and
    /// holds the skill one zone.
    /// </summary>
    public ps_21_wolf[] wolfObj;
    public int wolfIndex;
    public bool coolLock_a;

    /// <summary>
    /// Sound gate for the basic attack: 999 means re-armed by idle or run, 0 means attack entered
    /// and sound due, and 1000 means the sound has already played.
    /// </summary>
    public int essw;
    // ===============================================================

    // Use this for initialization
    private void Start()
    {
        // Controller must sit on the same object; every other method reaches animation, cooldowns
        // and the network view through it.
        Controller = this.transform.GetComponent<PlayerController>();
        // Both arrays follow sObj's length, so animFuncManager can index them with the same skill
        // number.
        this.sObjsw = new bool[this.sObj.GetLength(0)];
        this.btnsw = new bool[3];

        this.sTimer = new double[this.sObj.GetLength(0)];

        s1Count = DataConverter.GetInst().e("0");
    }

    // ===============================================================

    private void setSkin(int value)
    {
        // Walks every skin so only the chosen one and its wolf stay active. If value matches no
        // index, all of them are hidden, yet skinSW still becomes true and setSkin is not called
        // again.
        for (int i = 0; i < this.skinList.GetLength(0); i++)
        {
            if (i == value)
            {
                skinList[i].gameObject.active = true;
                wolfObj[i].gameObject.active = true;
                wolfIndex = i;
                for (int j = 0; j < positionList[i].position.GetLength(0); j++)
                {
                    if (sObj[j] != null && positionList[i].position[j] != null)
                    {
                        // Reparenting makes the skill effects follow the selected model. j runs
                        // over this skin's position slots, so that array must not be longer than
                        // sObj.
                        sObj[j].transform.parent = positionList[i].position[j].transform;
                    }
                }
                // The controller's animator, p_sync, skin and root transform are rewired, so
                // animation, sync and hit positions all use the newly active model.
                this.Controller.anim = this.anim[i];
                this.transform.GetComponent<p_sync>().anim = this.Controller;
                this.Controller.skin = meshObj[i];

                this.Controller.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.active = false;
                wolfObj[i].gameObject.active = false;
            }
        }
        skinSW = true;
    }


    private void Update()
    {
        // Runs on every client copy, so remote players show the same effects and attack sound. It
        // waits for skinSW so that Controller.anim points at the live model.
        if (this.Controller.anim != null && skinSW)
        {
            this.animFuncManager(Convert.ToInt32(this.Controller.PlayerInfo[0]));
        }

        // The skin choice arrives through PlayerInfo[4] and is applied once the string is filled,
        // which may be several frames after Start.
        if (!skinSW && Controller.PlayerInfo[4].Length > 0)
        {
            setSkin(Convert.ToInt32(Controller.PlayerInfo[4]));
        }

        // The input, cooldown and lock handling below runs for the owner only; other copies only
        // mirror the owner through RPCs.
        if (!this.Controller.view.isMine)
        {
            return;
        }

        if (this.Controller.deadsw)
        {
            return;
        }

        // At most one action runs per frame. Each is gated by its own cooldown time on the
        // controller, compared with PhotonNetwork.time, and Jump has no cooldown.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= this.Controller.attack.sTImer)
        {
            UseBasicAttack();
        }
        else if (KeyInput.GetInst().keyValue.Equals("J"))
        {
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= this.Controller.skill[0].sTImer)
        {
            UseSkillZero();
        }
        else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= this.Controller.skill[1].sTImer)
        {
            UseSkillOne();
        }
        else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= this.Controller.skill[2].sTImer)
        {
            UseSkillTwo();
        }
        else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= this.Controller.skill[3].sTImer)
        {
            UseSkillThree();
        }
        // Clearing the key makes each press act once; a key pressed during its cooldown is
        // dropped, not queued.
        KeyInput.GetInst().keyValue = string.Empty;

        // a becomes bLock[0]. It is true while attack, skill_0, skill_2, skill_2_1 or skill_3
        // plays and PendingSwitch is not set; skill_1 leaves it false, and b stays false in every
        // state.
        bool a = false, b = false;
        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (!this.Controller.PendingSwitch) { a = true; }

            b = false;

            // Keeps facing the last stored target during this animation, using this object's own
            // height so the body does not tilt.
            if (target != null)
            {
                this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            }
        }
        else if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (!this.Controller.PendingSwitch) { a = true; }

            b = false;
        }
        else if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
        }
        else if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (!this.Controller.PendingSwitch) { a = true; }

            b = false;

            if (target != null)
            {
                this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            }
        }
        else if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2_1"))
        {
            if (!this.Controller.PendingSwitch) { a = true; }

            b = false;

            if (target != null)
            {
                this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            }
        }
        else if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            if (!this.Controller.PendingSwitch) { a = true; }

            b = false;
        }

        this.Controller.bLock[0] = a;
        this.Controller.bLock[1] = b;
        
        //================
        if (UIJoystick.GetInst().mPressed && s1Count.Length > 0 && GameManager.GetInst().roomState == roomState.Playing && DataConverter.GetInst().d_int(Controller.sManager[1]) > 0)
        {
            float sCtr = DataConverter.GetInst().d_float(s1Count) + 5f * Time.deltaTime;
            if (sCtr < 100f)
            {
                // The label stops at 100, but the stored counter keeps growing; the >= 100 check
                // in UseBasicAttack is what resets it.
                KeyInput.GetInst().stackLabel.text = "활력 : " + sCtr.ToString("#0");
            }
            else
            {
                KeyInput.GetInst().stackLabel.text = "활력 : 100";
            }
            s1Count = DataConverter.GetInst().e(sCtr);
        }
    }

    // ===============================================================

    /// <summary>
    /// 스킬 모션에 따른 파티클 On/Off 설정!
    /// </summary>
    private void animFuncManager(int index)
    {
        // index is the character number from PlayerInfo[0]; it picks that character's attack clip
        // in GameManager.effectChar.
        AudioClip auClip = null;

        //===========================
        // 일반 공격 사운드 실행
        //===========================
        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            // Moving from 999 to 0 on entering attack arms one play below. A 1000 left by the
            // previous attack is kept, so a continued attack state does not replay the clip.
            if (essw == 999) { essw = 0; }
            auClip = GameManager.GetInst().effectChar[index].a[0];
        }

        //===========================
        // 스킬 별 이펙트  OnOff
        //===========================
        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < this.sTimer[0])
        {
            this.sObjsw[0] = true;

        }
        else
        {
            this.sObjsw[0] = false;
        }

        // Writing active only when it differs avoids setting the object every frame.
        if (this.sObj[0].active != this.sObjsw[0])
        {
            this.sObj[0].active = this.sObjsw[0];
        }

        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < this.sTimer[1])
        {
            this.sObjsw[1] = true;

        }
        else
        {
            this.sObjsw[1] = false;
        }

        if (this.sObj[1].active != this.sObjsw[1])
        {
            this.sObj[1].active = this.sObjsw[1];
        }

        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < this.sTimer[2])
        {
            this.sObjsw[2] = true;
        }
        else
        {
            this.sObjsw[2] = false;
        }

        if (this.sObj[2].active != this.sObjsw[2])
        {
            this.sObj[2].active = this.sObjsw[2];
        }

        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < this.sTimer[3])
        {
            this.sObjsw[3] = true;
        }
        else
        {
            this.sObjsw[3] = false;
        }

        if (this.sObj[3].active != this.sObjsw[3])
        {
            this.sObj[3].active = this.sObjsw[3];
        }


        //====================
        // 사운드 초기화
        //====================
        if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            this.Controller.effectSound.clip = null;
            coolLock_a = false;
        }

        // Example trace: idle sets 999, attack resets it to 0, then the clip plays and essw
        // becomes 1000. Later frames in attack skip playback until idle or run sets 999 again.
        if (auClip != null)
        {
            if (essw < 999)
            {
                essw = 1000;
                this.Controller.effectSound.clip = auClip;
                this.Controller.effectSound.time = 0;
                this.Controller.effectSound.Play();
            }
        }
    }

    // ===============================================================
    public Transform target;
    /// <summary>
    /// Looks for a target within 3 via targetSearch, then chooses between a normal shot and a wolf
    /// attack. The attack cooldown is restarted in both branches, even when no target is found.
    /// </summary>
    public void UseBasicAttack()
    {
        target = this.Controller.targetSearch(3f);

        bool tsw = false;
        // tsw is set when a stack effect from this character on the same target has reached stack
        // 2.
        for (int i = 0; i < this.stackList.Count; i++)
        {
            if (target != null && this.stackList[i].target == target && this.stackList[i].stack == 2)
            {
                tsw = true;
            }
        }

        if (!tsw)
        {
            if (target != null)
            {
                this.transform.LookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z));

                // The caster's own player copy gets no RPC. Otherwise every client spawns the
                // homing shot through SendAttack for the target's view ID.
                if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
                {
                    photonView.RPC("SendAttack", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
                }
                else if (target.transform.tag == "Object")
                {
                    photonView.RPC("SendAttack", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
                }

                // A full counter is spent: it is stored as 0, the label shows 0, and a heal
                // projectile is sent from the target's root position back toward this character.
                if (DataConverter.GetInst().d_float(s1Count) >= 100f)
                {
                    float a = 0f;
                    if (a < 100)
                    {
                        KeyInput.GetInst().stackLabel.text = "활력 : " + a.ToString("#0");
                    }
                    else
                    {
                        KeyInput.GetInst().stackLabel.text = "활력 : 100";
                    }

                    s1Count = DataConverter.GetInst().e(a);

                    if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
                    {
                        Vector3 vec = target.GetComponent<PlayerController>().rootObj.position;
                        photonView.RPC("SendAttack_s1_heal", PhotonTargets.All, vec.x, vec.y, vec.z);
                    }
                    else if (target.transform.tag == "Object")
                    {
                        Vector3 vec = target.GetComponent<MobController>().rootObj.transform.position;
                        photonView.RPC("SendAttack_s1_heal", PhotonTargets.All, vec.x, vec.y, vec.z);
                    }
                }
                else if (GameManager.GetInst().roomState == roomState.Playing && DataConverter.GetInst().d_int(Controller.sManager[1]) > 0)
                {
                    // Otherwise each hit on a target adds 3.97. Ignoring other gains, 25 hits give
                    // 99.25 and 26 give 103.22, so the 27th attack spends it.
                    float sCtr = DataConverter.GetInst().d_float(s1Count) + 3.97f;
                    if (sCtr < 100f)
                    {
                        KeyInput.GetInst().stackLabel.text = "활력 : " + sCtr.ToString("#0");
                    }
                    else
                    {
                        KeyInput.GetInst().stackLabel.text = "활력 : 100";
                    }
                    s1Count = DataConverter.GetInst().e(sCtr);
                }
            }

            // State 2 is cleared 0.35 seconds later by s_A_excute, unless another action has
            // changed the state by then.
            this.Controller.anim.Play("attack");
            this.Controller.state = 2;
            this.Invoke("s_A_excute", 0.35f);
        }
        else
        {
            // Wolf branch: the target's stack reached 2, so skill_2_1 plays and every client
            // spawns a wolf shot through SendAttack_s2; the counter is not touched here.
            if (target != null)
            {
                this.transform.LookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z));
                if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
                {
                    photonView.RPC("SendAttack_s2", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
                }
                else if (target.transform.tag == "Object")
                {
                    photonView.RPC("SendAttack_s2", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
                }
            }
            this.Controller.anim.Play("skill_2_1");
            this.Controller.state = 22;
            this.Invoke("s_A_excute_2", 0.35f);

        }

        // attack.sTime is read through DataConverter's d_double, and the next attack is allowed
        // that many seconds after the current network time.
        this.Controller.attack.sTImer = PhotonNetwork.time + (DataConverter.GetInst().d_double(this.Controller.attack.sTime));
    }

    private void s_A_excute()
    {
        // Resets the state only if it is still 2, so a state set by a newer action is not
        // overwritten.
        if (this.Controller.state == 2)
        {
            this.Controller.state = 0;
        }
    }

    [PunRPC]
    private void SendAttack(int targetType, int target, PhotonMessageInfo info)
    {
        // Runs on every client. If findTarget returns null there, no shot is spawned on that
        // client.
        Transform obj = this.findTarget(targetType, target);
        if (obj != null)
        {
            // The pool is created on first use if the serialized entry holds none.
            if (this.pool[0].bulletPool == null)
            {
                this.pool[0].bulletPool = new MemoryPool();
            }

            GameObject b = this.pool[0].bulletPool.NewItem(this.bullet[0]);

            b.transform.position = this.bulletPosition[0].position;
            // The shot starts level, turned to this character's yaw. hitPosition is the player's
            // or mob's root, and OwnerSkill points back to this component.
            b.transform.rotation = Quaternion.Euler(0f, this.transform.eulerAngles.y, 0f);
            b.GetComponent<HomingBullet5>().target = obj;
            if (obj.CompareTag("player"))
            {
                b.GetComponent<HomingBullet5>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
            }
            else if (obj.CompareTag("Object"))
            {
                b.GetComponent<HomingBullet5>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
            }
            
            b.GetComponent<HomingBullet5>().OwnerSkill = this;
        }
    }

    [PunRPC]
    private void SendAttack_s1_heal(float x, float y, float z, PhotonMessageInfo info)
    {
        // Spawns the heal projectile at the sent point with this character's controller as its
        // target, so every client sees it head back to the caster.
        if (this.pool[4].bulletPool == null)
        {
            this.pool[4].bulletPool = new MemoryPool();
        }

        GameObject objTmp = this.pool[4].bulletPool.NewItem(this.bullet[4]);

        objTmp.transform.position = new Vector3(x, y, z);
        objTmp.GetComponent<HealProjectile>().target = Controller.transform;
        objTmp.GetComponent<HealProjectile>().hitPosition = Controller.rootObj;
        objTmp.GetComponent<HealProjectile>().caster = this;
    }

    public void s1_heal()
    {
        // Only the owner applies the heal. sv3[1] of the local player's table row is split on
        // commas; with several values it is indexed by skill level minus one, so "10,20,30" at
        // level 2 gives 20, and a single value is used at any level.
        if (this.Controller.view.isMine)
        {
            int index = 1;
            string[] str = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[index]), ",");

            float val = 0;
            if (str.GetLength(0) > 1)
            {
                val = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
            }
            else
            {
                val = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[index]), ",")[0]);
            }

            // The amount is sent through SendHealFunc in the same e form used for s1Count,
            // followed by a hit sound and a particle at this position.
            this.Controller.SendHealFunc(this.Controller.view.viewID, DataConverter.GetInst().e(val));
            this.Controller.SendHitSoundFunc(this.Controller.view.viewID, System.Convert.ToInt32(this.Controller.PlayerInfo[0]), "S", "1", 3);
            GameManager.GetInst().FuncAddParticle(34, this.transform.position, true);
        }
    }


    private void s_A_excute_2()
    {
        // Same guard as s_A_excute, for state 22.
        if (this.Controller.state == 22)
        {
            this.Controller.state = 0;
        }
    }

    [PunRPC]
    private void SendAttack_s2(int targetType, int target, PhotonMessageInfo info)
    {
        // Wolf shots use pool and prefab 3 and start at the active wolf; wolfSet receives the wolf
        // index.
        Transform obj = this.findTarget(targetType, target);
        if (obj != null)
        {
            if (this.pool[3].bulletPool == null)
            {
                this.pool[3].bulletPool = new MemoryPool();
            }

            GameObject b = this.pool[3].bulletPool.NewItem(this.bullet[3]);

            b.transform.position = wolfObj[wolfIndex].transform.position;
            b.transform.rotation = Quaternion.Euler(0f, this.transform.eulerAngles.y, 0f);
            b.GetComponent<WolfProjectile>().target = obj;
            b.GetComponent<WolfProjectile>().wolfSet(wolfIndex);
            if (obj.CompareTag("player"))
            {
                b.GetComponent<WolfProjectile>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
            }
            else if (obj.CompareTag("Object"))
            {
                b.GetComponent<WolfProjectile>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
            }
            
            b.GetComponent<WolfProjectile>().caster = this;
        }
    }

    // ===============================================================
    public void Jump()
    {
        // Jumps only from idle or run with no PendingSwitch set. It sets vertical velocity to 7
        // and keeps horizontal motion; with no cooldown, the animation check is the only limit on
        // repeated jumps.
        if (!this.Controller.PendingSwitch)
        {
            if (this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || this.Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                this.Controller.rigid.velocity = new Vector3(this.Controller.rigid.velocity.x, 7f, this.Controller.rigid.velocity.z);
            }
        }
    }

    // ===============================================================
    public void UseSkillZero()
    {
        // The local x and y of rotObj[1] give the aim direction, mapped to world x and z offsets
        // from this character, and the dash at speed 6 follows it.
        Vector3 tagetVc = new Vector3(this.transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, this.transform.position.y, this.transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);

        transform.LookAt(tagetVc);
        Controller.rigid.velocity = Controller.transform.forward * 6f;

        Controller.anim.Play("skill_0");
        Controller.state = 10;
        Invoke("s_0_excute", 0.3f);

        // Standing within 0.5 of a collider tagged p21_1_board swaps the normal cooldown for a
        // fixed 2 seconds.
        Collider[] collArray = Physics.OverlapSphere(transform.position, 0.5f);

        bool swim = false;

        foreach (Collider tmpModel in collArray)
        {
            if (tmpModel.CompareTag("p21_1_board"))
            {
                swim = true;
            }
        }

        if (swim)
        {
            Controller.skill[0].sTImer = PhotonNetwork.time + 2f;
        }
        else
        {
            Controller.skillCool(0);
        }

        // Skill zero adds 9.73 to the counter, under the same room and level conditions as the
        // other gains.
        if (GameManager.GetInst().roomState == roomState.Playing && DataConverter.GetInst().d_int(Controller.sManager[1]) > 0)
        {
            float sCtr = DataConverter.GetInst().d_float(s1Count) + 9.73f;
            if (sCtr < 100f)
            {
                KeyInput.GetInst().stackLabel.text = "활력 : " + sCtr.ToString("#0");
            }
            else
            {
                KeyInput.GetInst().stackLabel.text = "활력 : 100";
            }
            s1Count = DataConverter.GetInst().e(sCtr);
        }
    }

    private void s_0_excute()
    {
        if (this.Controller.state == 10)
        {
            this.Controller.state = 0;
        }

        // 0.3 seconds after the dash, up to three targets within 3 are hit. Players count only
        // when not the caster's own copy, in a Playing room, and either on team 0 or on a
        // different team from the local player; any collider tagged Object counts.
        int cnt = 0;
        Collider[] collArray = Physics.OverlapSphere(transform.position, 3f);
        foreach (Collider tmpModel in collArray)
        {
            if (cnt < 3)
            {
                if (tmpModel.CompareTag("player") && !tmpModel.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
                {
                    if (tmpModel.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != tmpModel.transform.GetComponent<PlayerController>().team)
                    {
                        cnt++;
                        // Each hit is broadcast, so all clients spawn the damage projectile
                        // through SendSkill_0.
                        photonView.RPC("SendSkill_0", PhotonTargets.All, 1, tmpModel.GetComponent<PlayerController>().view.viewID);
                    }
                }
                else if (tmpModel.CompareTag("Object"))
                {
                    cnt++;
                    photonView.RPC("SendSkill_0", PhotonTargets.All, 2, tmpModel.GetComponent<MobController>().view.viewID);
                }
            }
        }

    }

    [PunRPC]
    private void SendSkill_0(int targetType, int target, PhotonMessageInfo info)
    {
        // Same spawn pattern as SendAttack, using pool and prefab 1 with DamageProjectile2.
        Transform obj = this.findTarget(targetType, target);
        if (obj != null)
        {
            if (this.pool[1].bulletPool == null)
            {
                this.pool[1].bulletPool = new MemoryPool();
            }

            GameObject b = this.pool[1].bulletPool.NewItem(this.bullet[1]);

            b.transform.position = this.bulletPosition[0].position;
            b.transform.rotation = Quaternion.Euler(0f, this.transform.eulerAngles.y, 0f);
            b.GetComponent<DamageProjectile2>().target = obj;
            if (obj.CompareTag("player"))
            {
                b.GetComponent<DamageProjectile2>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
            }
            else if (obj.CompareTag("Object"))
            {
                b.GetComponent<DamageProjectile2>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
            }
            b.GetComponent<DamageProjectile2>().caster = this;
        }
    }

    // ===============================================================
    public void UseSkillOne()
    {
        // Skill one places the active wolf's zone. Its duration comes from sv2[1] of the table
        // row, chosen by skill level as in s1_heal, and is sent as an absolute network time so all
        // clients agree on when it ends.
        this.Controller.anim.Play("skill_1");
        this.Controller.state = 11;
        this.Invoke("s_1_excute", 0.3f);

        int index = 1;
        string[] str = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",");

        float val = 0;
        if (str.GetLength(0) > 1)
        {
            val = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
        }
        else
        {
            val = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[0]);
        }

        photonView.RPC("SendSkill_1", PhotonTargets.All, PhotonNetwork.time + val, this.transform.position.x, this.transform.position.z);
        this.Controller.skillCool(1);
    }

    private void s_1_excute()
    {
        if (this.Controller.state == 11)
        {
            this.Controller.state = 0;
        }
    }

    [PunRPC]
    private void SendSkill_1(double time, float x, float z, PhotonMessageInfo info)
    {
        // Every client stores the end time and ground point on the active wolf and moves its zone
        // object there, at height 0.05.
        wolfObj[wolfIndex].s1Time = time;
        wolfObj[wolfIndex].s1Pos = new Vector3(x, 0.05f, z);
        wolfObj[wolfIndex].zoneObj.transform.position = new Vector3(x, 0.05f, z);
    }

    // ===============================================================
    public void UseSkillTwo()
    {
        // With no target within 3, nothing happens: no animation and no cooldown.
        target = this.Controller.targetSearch(3f);
        if (target != null)
        {
            this.transform.LookAt(new Vector3(target.position.x, this.transform.position.y, target.position.z));
            // For the caster's own player copy no RPC is sent, but the animation, state and
            // cooldown below still run.
            if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
            {
                photonView.RPC("SendSkill_2", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
            }
            else if (target.transform.tag == "Object")
            {
                photonView.RPC("SendSkill_2", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
            }

            this.Controller.anim.Play("skill_2");
            this.Controller.state = 12;
            this.Invoke("s_2_excute", 0.35f);
            this.Controller.skillCool(2);
        }
    }

    private void s_2_excute()
    {
        if (this.Controller.state == 12)
        {
            this.Controller.state = 0;
        }
    }

    [PunRPC]
    private void SendSkill_2(int targetType, int target, PhotonMessageInfo info)
    {
        // Same spawn pattern, using pool and prefab 2 with ControlProjectile.
        Transform obj = this.findTarget(targetType, target);
        if (obj != null)
        {
            if (this.pool[2].bulletPool == null)
            {
                this.pool[2].bulletPool = new MemoryPool();
            }

            GameObject b = this.pool[2].bulletPool.NewItem(this.bullet[2]);

            b.transform.position = this.bulletPosition[0].position;
            b.transform.rotation = Quaternion.Euler(0f, this.transform.eulerAngles.y, 0f);
            b.GetComponent<ControlProjectile>().target = obj;
            if (obj.CompareTag("player"))
            {
                b.GetComponent<ControlProjectile>().hitPosition = obj.GetComponent<PlayerController>().rootObj;
            }
            else if (obj.CompareTag("Object"))
            {
                b.GetComponent<ControlProjectile>().hitPosition = obj.GetComponent<MobController>().rootObj.transform;
            }
            b.GetComponent<ControlProjectile>().caster = this;
        }

    }

    [PunRPC]
    private void SendSkill_2_particle(int targetType, int target, int code, double time, PhotonMessageInfo info)
    {
        // Attaches a stack marker from GameManager pool index 31 to the target, scaled by 100 on
        // each axis and starting at stack 0. It is recorded in stackList, where UseBasicAttack
        // finds it; code identifies it for stack updates, and time is its expiry in network time.
        Transform obj = this.findTarget(targetType, target);
        if (obj != null)
        {
            GameObject objTmp = GameManager.GetInst().addPool[31].particleObj.NewItem(GameManager.GetInst().addParticle[31]);

            objTmp.transform.parent = obj.transform;
            objTmp.transform.localPosition = Vector3.zero;
            objTmp.transform.localScale = new Vector3(100f, 100f, 100f);

            StackEffect ctTmp = objTmp.GetComponent<StackEffect>();
            ctTmp.code = code;
            ctTmp.time = time;
            ctTmp.Owner = this;
            ctTmp.stack = 0;
            ctTmp.target = obj;
            ctTmp.UpdateStackVisuals();
            this.stackList.Add(ctTmp);
        }
    }

    [PunRPC]
    private void SendSkill_2_stack(int code, int stack, PhotonMessageInfo info)
    {
        // Only non-owner copies apply the sent stack; every entry with a matching code is updated
        // and redrawn.
        if (!this.Controller.view.isMine)
        {
            for (int i = 0; i < this.stackList.Count; i++)
            {
                if (this.stackList[i].code == code)
                {
                    this.stackList[i].stack = stack;
                    this.stackList[i].UpdateStackVisuals();
                }
            }
        }
    }
    // ===============================================================
    public void UseSkillThree()
    {
        // The effect point is 0.35 ahead on the ground plane, and every client spawns it through
        // SendSkill_3.
        photonView.RPC("SendSkill_3", PhotonTargets.All, this.transform.position.x + this.transform.forward.x * 0.35f, this.transform.position.z + this.transform.forward.z * 0.35f);
        this.Controller.anim.Play("skill_3");
        this.Controller.state = 13;
        this.Invoke("s_3_excute", 0.35f);
        this.Controller.skillCool(3);

    }

    private void s_3_excute()
    {
        if (this.Controller.state == 13)
        {
            this.Controller.state = 0;
        }
    }

    [PunRPC]
    private void SendSkill_3(float x, float z, PhotonMessageInfo info)
    {
        // Each client takes an effect from GameManager pool index 32, places it at height 0, links
        // it back here through p_21, and returns it after 8 seconds with mpFalse2.
        int index = 32;
        GameObject objTmp = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);

        objTmp.transform.position = new Vector3(x, 0f, z);
        Skill3Effect p_21_3Tmp = objTmp.GetComponent<Skill3Effect>();
        p_21_3Tmp.p_21 = this;

        StartCoroutine(this.mpFalse2(objTmp, 8f, index));
    }

    private IEnumerator mpFalse2(GameObject obj, float time, int index)
    {
        // The index passed in must be the pool the object came from, since RemoveItem is called on
        // that same pool.
        yield return new WaitForSeconds(time);
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
    }
    // ===============================================================

    private Transform findTarget(int targetType, int target)
    {
        // Searches all objects with the tag, players for type 1 and mobs for type 2, and returns
        // the last match by view ID; players also need an active owner. Any other type, or no
        // match, gives null.
        Transform findTmp = null;
        if (targetType == 1)
        {
            GameObject[] player = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < player.GetLength(0); i++)
            {
                PlayerController pTmp = player[i].GetComponent<PlayerController>();
                if (pTmp.view.isOwnerActive && pTmp.view.viewID == target)
                {
                    findTmp = player[i].transform;
                }
            }
        }
        else if (targetType == 2)
        {
            GameObject[] obj = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < obj.GetLength(0); i++)
            {
                MobController mTmp = obj[i].GetComponent<MobController>();
                if (mTmp.view.viewID == target)
                {
                    findTmp = obj[i].transform;
                }
            }
        }

        return findTmp;
    }
}
