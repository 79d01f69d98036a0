/*
 * Runs one character's visuals, input and skills over Photon. Update runs on every client: it
 * picks the skin once PlayerInfo[4] is filled, then animFuncManager toggles per-skill effect
 * objects, lifts the skin during skill_0 and plays the attack sound. Only the owning client reads
 * KeyInput, starts actions, sets Controller.bLock and shows secondary skill icons. Each action
 * plays an animation, sets Controller.state to a code and Invokes a method that puts state back to
 * 0 only if that code is still set. Networked effects go through PunRPC methods that take
 * particles from GameManager pools and return them by coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class Character15Controller : Photon.MonoBehaviour
{

    public PlayerController Controller;
    /// <summary>
    /// Effect objects by skill index 0 to 3; animFuncManager shows each one while its skill
    /// animation plays or while PhotonNetwork.time is below the matching sTimer entry.
    /// </summary>
    public GameObject[] sObj;
    /// <summary>
    /// Reallocated in Start with one zeroed slot per sObj entry, so the public values set
    /// beforehand are discarded.
    /// </summary>
    public double[] sTimer;
    private bool[] sObjsw;
    private bool[] btnsw;
    public Pool[] pool;
    public GameObject[] bullet;
    public Transform[] bulletPosition;
    public Xft.XWeaponTrail sword;
    /// <summary>
    /// One entry per skin; setSkin parents sObj[j] under position[j] of the chosen skin.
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
    /// Sound latch: 999 while idle or running, 0 once the attack state is entered, and 1000 after
    /// the attack clip starts, so the clip plays once each time attack is entered from idle or run.
    /// </summary>
    public int essw;
    public float upanimTime;
    public float downanimTime;
    public float aTimer;
    public float upgap;
    public float downgap;
    public float jumpHeight;
    /// <summary>
    /// True while the skin is rising during skill_0; set back to true whenever skill_0 ends.
    /// </summary>
    public bool upsw;
    public Transform target;
    /// <summary>
    /// Alternates 0 and 0.1 across basic attacks and is sent to the animator as skill_0_count.
    /// </summary>
    public float attackCount;
    public float s0ResetTimer;
    private bool s3sw;
    private bool s3enable;
    public GameObject[] s0Obj;
    public GameObject[] s0Obj2;
    public GameObject[] s0Obj3;
    /// <summary>
    /// Cycles 0.2, 0.3, 0.4 through ChargeSkill; a value of 0.3 or more opens the follow-up window,
    /// which Update closes after 4 seconds.
    /// </summary>
    public float s0Count = 0.2f;

    void Start()
    {
        Controller = transform.GetComponent<PlayerController>();
        // sObj must already hold the designer's objects, because these arrays are sized from it.
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];

        s0Count = 0.2f;
        // s0Obj2 and s0Obj3 are indexed with s0Obj's length, so they must be at least as long.
        for (int i = 0; i < s0Obj.GetLength(0); i++)
        {
            s0Obj[i].active = false;
            s0Obj2[i].active = false;
            s0Obj3[i].active = false;
        }
    }

    void setSkin(int value)
    {
        // Activates skin index value and deactivates every other skin.
        for (int i = 0; i < skinList.GetLength(0); i++)
        {
            if (i == value)
            {
                skinList[i].gameObject.active = true;
                // sObj must have at least as many entries as this skin's position array; null
                // entries on either side are skipped and keep their old parent.
                for (int j = 0; j < positionList[i].position.GetLength(0); j++)
                {
                    if (sObj[j] != null && positionList[i].position[j] != null)
                    {
                        sObj[j].transform.parent = positionList[i].position[j].transform;
                    }
                }
                // The controller, the sync component and the sword trail are all pointed at the
                // chosen skin's animator, mesh, root and sword anchor.
                Controller.anim = anim[i];
                transform.GetComponent<p_sync>().anim = Controller;
                if (swordList[i] != null)
                {
                    sword.transform.parent = swordList[i].transform;
                }
                Controller.skin = meshObj[i];
                Controller.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.active = false;
            }
        }
        // Setting this stops Update from calling setSkin again and lets animFuncManager start
        // running.
        skinSW = true;
    }

    void Update()
    {
        if (Controller.anim != null && skinSW)
        {
            // Runs before the ownership check, so effect objects, the lift and the sound also
            // follow remote copies.
            animFuncManager(System.Convert.ToInt32(Controller.PlayerInfo[0]));
        }

        // PlayerInfo[4] holds the skin index as text; an empty string means the skin is not known
        // yet.
        if (!skinSW && Controller.PlayerInfo[4].Length > 0)
        {
            setSkin(System.Convert.ToInt32(Controller.PlayerInfo[4]));
        }

        bool temp = false;
        // The sword trail shows only while the base layer is in skill_0.
        if (Controller.anim != null && Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            temp = true;
        }
        if (temp)
        {
            sword.MyColor = new Color(1, 1, 0, 0.2f);
        }
        else
        {
            sword.MyColor = new Color(0, 0, 0, 0);
        }

        // Everything below handles input and HUD and runs only for the local owner.
        if (!Controller.view.isMine)
        {
            return;
        }

        if (Controller.deadsw)
        {
            return;
        }

        // At most one action per frame; keyValue is cleared afterward, so a key that fails its
        // cooldown check is dropped rather than retried.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Controller.attack.sTImer)
        {
            BasicAttack();
        }
        else if (KeyInput.GetInst().keyValue.Equals("J"))
        {
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0"))
        {
            ChargeSkill();
        }
        else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= Controller.skill[1].sTImer)
        {
            Skill1();
        }
        else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= Controller.skill[2].sTImer)
        {
            Dash();
        }
        else if (KeyInput.GetInst().keyValue.Equals("3"))
        {
            Skill3();
        }
        KeyInput.GetInst().keyValue = string.Empty;

        bool bLock0 = false;
        bool bLock1 = false;
        // Controller.anim is read without a null check from here on, so setSkin must already have
        // run for the local player.
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (!Controller.PendingSwitch)
            {
                bLock0 = true;
            }

            // During a basic attack the character keeps turning toward the target each frame, on
            // the horizontal plane only.
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }

            bLock1 = false;
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (!Controller.PendingSwitch)
            {
                bLock0 = true;
            }
            bLock1 = false;
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (!Controller.PendingSwitch)
            {
                bLock0 = true;
            }
            bLock1 = false;
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (!Controller.PendingSwitch)
            {
                bLock0 = true;
            }
            bLock1 = false;
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            if (!Controller.PendingSwitch)
            {
                bLock0 = true;
            }
            bLock1 = false;
        }
        // bLock[0] is true during the attack state and any skill state unless a switch is pending;
        // bLock[1] is always false.
        Controller.bLock[0] = bLock0;
        Controller.bLock[1] = bLock1;

        bool s0State = false;

        // Example: after the first charge s0Count is 0.3, so the icon shows and s0ResetTimer
        // grows; after more than 4 seconds without a follow-up, s0Count returns to 0.2 and
        // ChargeSkill again needs its cooldown.
        if (s0Count >= 0.3f)
        {
            s0ResetTimer += Time.deltaTime;
            if (s0ResetTimer > 4)
            {
                s0ResetTimer = 0;
                s0Count = 0.2f;
            }
            else
            {
                s0State = true;
            }
        }
        else
        {
            s0ResetTimer = 0;
        }

        // The skill 3 follow-up icon shows while the current skin's s0Obj is active and the first
        // press has armed s3sw.
        bool s3State = s0Obj[System.Convert.ToInt32(Controller.PlayerInfo[4])].active && s3sw;

        KeyInput.GetInst().secondSkillObj[0].active = s0State;
        // Sprite names are set every frame along with visibility.
        KeyInput.GetInst().secondSkillSprite[0].spriteName = "15_0";
        KeyInput.GetInst().secondSkillObj[3].active = s3State;
        KeyInput.GetInst().secondSkillSprite[3].spriteName = "15_3_1";
    }

    /// <summary>
    /// index is the character id from PlayerInfo[0], used to pick the sound set in
    /// GameManager.effectChar.
    /// </summary>
    void animFuncManager(int index)
    {
        AudioClip temp = null;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            // Entering attack from idle or run moves the latch from 999 to 0, which lets the clip
            // play once at the end of this method.
            if (essw == 999)
            {
                essw = 0;
            }

            temp = GameManager.GetInst().effectChar[index].a[0];
        }

        bool temp2 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || (PhotonNetwork.time < sTimer[0]))
        {
            temp2 = true;
            // A count of exactly 0.4f, the third charge, gives a higher and faster lift (800 up,
            // 500 down) than 300 up and 180 down.
            if (Controller.anim.GetFloat("skill_0_count") != 0.4f)
            {
                upgap = 300;
                downgap = 180;
            }
            else
            {
                upgap = 800f;
                downgap = 500f;
            }

            // Both times are recomputed each frame from the current state's clip length; rising
            // lasts 25% of it and falling 75%.
            upanimTime = Controller.anim.GetCurrentAnimatorStateInfo(0).length * 0.25f;
            downanimTime = Controller.anim.GetCurrentAnimatorStateInfo(0).length * 0.75f;
        }

        if (temp2)
        {
            aTimer += Time.deltaTime;
            // Example with a 1 s clip and count 0.2: the skin rises for 0.25 s at 300/s to 75,
            // then falls at 180/s and reaches 0 after about 0.42 s, where it is clamped until
            // aTimer passes 0.75 s. upsw stays false after that until skill_0 ends.
            if ((upsw && aTimer >= upanimTime) || (!upsw && aTimer >= downanimTime))
            {
                aTimer = 0;
                upsw = false;
            }
            else if (upsw)
            {
                jumpHeight = jumpHeight + upgap * Time.deltaTime;
            }
            else
            {
                jumpHeight = jumpHeight - downgap * Time.deltaTime;
                if (jumpHeight <= 0)
                {
                    jumpHeight = 0;
                }
            }
        }
        else
        {
            upsw = true;
            aTimer = 0;
            jumpHeight = 0;
        }
        if (skinSW)
        {
            // The lift is applied as the skin's local Y, so it moves only the visual model and not
            // the rigidbody.
            skinList[System.Convert.ToInt32(Controller.PlayerInfo[4])].transform.localPosition = new Vector3(0f, jumpHeight, 0f);
        }

        // Each effect object is written only when its state changes.
        if (sObj[0].active != temp2)
        {
            sObj[0].active = temp2;
        }

        bool temp3 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || (PhotonNetwork.time < sTimer[1]))
        {
            temp3 = true;
        }
        if (sObj[1].active != temp3)
        {
            sObj[1].active = temp3;
        }

        bool temp4 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || (PhotonNetwork.time < sTimer[2]))
        {
            temp4 = true;
        }
        if (sObj[2].active != temp4)
        {
            sObj[2].active = temp4;
        }

        bool temp5 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || (PhotonNetwork.time < sTimer[3]))
        {
            temp5 = true;
        }
        if (sObj[3].active != temp5)
        {
            sObj[3].active = temp5;
        }

        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
            Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            Controller.effectSound.clip = null;
            coolLock_a = false;
        }

        // temp is set only in the attack state; the 1000 value then blocks a replay until idle or
        // run resets the latch.
        if (temp != null && essw < 999)
        {
            essw = 1000;
            Controller.effectSound.clip = temp;
            Controller.effectSound.time = 0f;
            Controller.effectSound.Play();
        }
    }

    public void BasicAttack()
    {
        // Finds a target within 1.4 units; s_A_excute uses it 0.2 s later, so it may have moved or
        // be gone by then.
        target = Controller.targetSearch(1.4f);
        Controller.anim.SetFloat("skill_0_count", attackCount);
        attackCount += 0.1f;
        if (attackCount >= 0.2f)
        {
            attackCount = 0f;
        }
        Controller.anim.Play("attack");
        Controller.state = 2;
        Invoke("s_A_excute", 0.2f);
        // The next basic attack is allowed once PhotonNetwork.time reaches now plus the decoded
        // sTime.
        Controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Controller.attack.sTime);
    }

    void s_A_excute()
    {
        if (target != null)
        {
            // Only player targets owned by another client are hit; a locally owned player target
            // falls through and is ignored.
            if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                string _Dmg = Controller.cur_d2();
                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Controller.PlayerInfo[0]), "A", string.Empty, 1);
                string result = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, _Dmg, 1, Controller.apply3());

                if (result.Length > 0)
                {
                    // Heal is the returned amount times status[6] as a percent; for example a
                    // result of 200 with status 10 heals 20, and nothing is sent when the product
                    // is 0 or less.
                    float temp2 = DataConverter.GetInst().d_float(result) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
                    if (temp2 > 0)
                    {
                        Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(temp2));
                    }
                }
            }
            else if (target.transform.tag == "Object")
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                string _Dmg = Controller.cur_d2();
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Controller.PlayerInfo[0]), "A", string.Empty, 1);
                string result = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, _Dmg, Controller.apply3());

                if (result.Length > 0)
                {
                    float temp2 = DataConverter.GetInst().d_float(result) * DataConverter.GetInst().d_float(Controller.status[6].value[0]) / 100f;
                    if (temp2 > 0)
                    {
                        Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(temp2));
                    }
                }
            }
        }
        // state is reset only if nothing else has replaced the attack code 2 in the meantime.
        if (Controller.state == 2)
        {
            Controller.state = 0;
        }

        if (!Controller.PendingSwitch)
        {
            Controller.bLock[2] = false;
        }
    }

    public void Jump()
    {
        if (!Controller.PendingSwitch)
        {
            if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
                Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                // Jumping is only allowed from idle or run; it sets vertical speed to 7 and keeps
                // horizontal speed.
                Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x, 7f, Controller.rigid.velocity.z);
            }
        }
    }

    public void ChargeSkill()
    {
        // Pressing again while skill_0 is already playing does nothing.
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            return;
        }

        // First cast: needs the cooldown and a hidden follow-up icon, and starts the cooldown
        // through skillCool. Follow-ups take the next branch while s0Count is at least 0.3.
        if (PhotonNetwork.time >= Controller.skill[0].sTImer && !KeyInput.GetInst().secondSkillObj[0].active)
        {
            // rotObj[1] local X and Y are read as world X and Z offsets, giving the aim direction
            // on the ground plane.
            Vector3 dir1 = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
            transform.LookAt(dir1);
            // The current count is sent to the animator before it advances; for example 0.4 is
            // sent, s0Count becomes 0.5 and wraps to 0.2.
            Controller.anim.SetFloat("skill_0_count", s0Count);
            s0Count += 0.1f;
            if (s0Count >= 0.5f)
            {
                s0Count = 0.2f;
            }
            Controller.anim.Play("skill_0");
            Controller.state = 10;
            Invoke("s_0_excute", 0.35f);

            Controller.rigid.velocity = Controller.transform.forward * 5.5f;

            Controller.skillCool(0);
        }
        else if (s0Count >= 0.3f)
        {
            Vector3 dir1 = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
            transform.LookAt(dir1);
            Controller.anim.SetFloat("skill_0_count", s0Count);
            s0Count += 0.1f;
            if (s0Count >= 0.5f)
            {
                s0Count = 0.2f;
            }
            Controller.anim.Play("skill_0");
            Controller.state = 10;
            Invoke("s_0_excute", 0.3f);

            Controller.rigid.velocity = Controller.transform.forward * 5.5f;

            // Follow-ups do not start the cooldown; each one restarts the 4 second window kept by
            // Update.
            s0ResetTimer = 0;
        }
    }

    void s_0_excute()
    {
        if (Controller.state == 10)
        {
            Controller.state = 0;
        }

        // The effect point is 0.7 units ahead on the ground plane, and the animator's count tells
        // every client which effect to spawn.
        photonView.RPC("SendSkill_0", PhotonTargets.All,
            transform.position.x + transform.forward.x * 0.7f,
            transform.position.z + transform.forward.z * 0.7f,
            Controller.anim.GetFloat("skill_0_count"));
    }

    [PunRPC]
    void SendSkill_0(float posx, float posz, float count, PhotonMessageInfo info)
    {
        // Pool 14 is used for the first two charges and pool 15 for a count of 0.4f; only the pool
        // 15 object gets the controller it needs to deal damage.
        int i = 14;
        if (count == 0.4f)
        {
            i = 15;
        }

        GameObject particleObj1 = GameManager.GetInst().addPool[i].particleObj.NewItem(GameManager.GetInst().addParticle[i]);
        // Y is set to 0 whatever the caster's height.
        particleObj1.transform.position = new Vector3(posx, 0, posz);
        if (i == 15)
        {
            particleObj1.GetComponent<SkillZeroHitEffect>().p_ctr = Controller;
        }

        StartCoroutine(mpFalse2(particleObj1, 1f, i));
    }

    /// <summary>
    /// Returns obj to the pool named by index after time seconds; index must be the pool the object
    /// was taken from.
    /// </summary>
    IEnumerator mpFalse2(GameObject obj, float time, int index)
    {
        yield return new WaitForSeconds(time);
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
    }

    [System.Serializable]
    public class Pool
    {
        public MemoryPool bulletPool = new MemoryPool();
    }
    [System.Serializable]
    public class skillPosition
    {
        /// <summary>
        /// Inspector-filled anchors for one skin, four slots by default.
        /// </summary>
        public GameObject[] position = new GameObject[4];
    }

    public void Skill1()
    {
        Controller.anim.Play("skill_1");
        Controller.state = 11;
        Invoke("s_1_excute", 0.3f);

        Controller.skillCool(1);
    }

    void s_1_excute()
    {
        if (Controller.state == 11)
        {
            Controller.state = 0;
        }
    }

    public void Dash()
    {
        Vector3 dir1 = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
        transform.LookAt(dir1);
        Controller.anim.Play("skill_2");
        Controller.state = 12;
        Invoke("s_2_excute", 0.3f);

        // Dash turns toward the aim direction and sets the velocity to 6 units forward.
        Controller.rigid.velocity = Controller.transform.forward * 6f;

        Controller.skillCool(2);
    }

    void s_2_excute()
    {
        if (Controller.state == 12)
        {
            Controller.state = 0;
        }
    }

    public void Skill3()
    {
        // First press, allowed only when off cooldown, the follow-up icon is hidden, and bfCheck
        // finds no existing type_c15_s3 entry.
        if (PhotonNetwork.time >= Controller.skill[3].sTImer && !KeyInput.GetInst().secondSkillObj[3].active && Controller.bfCheck(bf_type.type_c15_s3).Length == 0)
        {
            int i = 3;
            // Table values are comma-separated; with more than one entry the one at index
            // d_int(sManager[3]) minus 1 is used. For example "5,6,7" with 2 gives 6, and a single
            // entry is used at any value.
            string[] strArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",");
            double temp = 0;
            if (strArray.GetLength(0) > 1)
            {
                temp = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
            }
            else
            {
                temp = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[0]);
            }
            strArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[i]), ",");
            double temp2 = 0;
            if (strArray.GetLength(0) > 1)
            {
                temp2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
            }
            else
            {
                temp2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[i]), ",")[0]);
            }

            // The first value becomes an absolute end time (now plus temp); the second is sent as
            // the buff value.
            photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + temp, temp2);

            s3sw = true;
            s3enable = false;
            // The follow-up can be used one second after the first press.
            Invoke("s3enableTrue", 1);

            Controller.skillCool(3);
        }
        else if (s3sw && s3enable)
        {
            target = Controller.targetSearch(3);
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
            Controller.anim.Play("skill_3");
            Controller.state = 13;
            Invoke("s_3_excute", 0.3f);
            s3sw = false;

            photonView.RPC("SendSkill_3_hit", PhotonTargets.All, transform.eulerAngles.y, transform.position.x, transform.position.z);
        }
    }

    void s3enableTrue()
    {
        s3enable = true;
    }

    void s_3_excute()
    {
        if (Controller.state == 13)
        {
            Controller.state = 0;
        }
    }

    [PunRPC]
    void SendSkill_3(double value, double value2, PhotonMessageInfo info)
    {
        // The three buff lists are appended together and must stay aligned by index.
        Controller.bfList.Add(bf_type.type_c15_s3);
        Controller.bfTimeList.Add(value);
        Controller.bfValueList.Add(DataConverter.GetInst().e(value2));
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[15].s3[0], transform.position);

        // These objects follow the current skin index; they also drive the follow-up icon in
        // Update.
        s0Obj[System.Convert.ToInt32(Controller.PlayerInfo[4])].active = true;
        s0Obj2[System.Convert.ToInt32(Controller.PlayerInfo[4])].active = true;
        s0Obj3[System.Convert.ToInt32(Controller.PlayerInfo[4])].active = true;
    }

    [PunRPC]
    void SendSkill_3_hit(float y, float posx, float posz, PhotonMessageInfo info)
    {
        int i = 16;
        GameObject particleObj1 = GameManager.GetInst().addPool[i].particleObj.NewItem(GameManager.GetInst().addParticle[i]);
        // Spawned at height 0.55, turned to the caster's yaw, and returned to pool 16 after 2
        // seconds.
        particleObj1.transform.position = new Vector3(posx, 0.55f, posz);
        particleObj1.transform.rotation = Quaternion.Euler(0, y, 0);
        particleObj1.GetComponent<SkillThreeHitEffect>().p_ctr = Controller;

        StartCoroutine(mpFalse2(particleObj1, 2f, i));
    }
}
