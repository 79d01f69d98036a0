/*
 * Handles one networked player's combat. It applies the chosen skin once, then each frame every
 * client toggles skill effect objects and plays the attack sound from the animator state. Update
 * reads KeyInput only on the owning client, to start attacks, a jump and four skills. Each cast
 * plays an animation and sets Character.state to a code for that action, then after a fixed Invoke
 * delay sends a Photon RPC to all clients, which spawn a pooled projectile from the caster's
 * skin-specific muzzle. Targeted hits carry a type code (1 player, 2 monster) and a PhotonView ID
 * that each receiver resolves locally, while skill 2 instead teleports the player forward,
 * stopping short of walls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSkillController2 : Photon.MonoBehaviour
{
    public PlayerController Character;

    /// <summary>
    /// Skill effect objects, one per skill index. animFuncManager reads indices 0 to 3, so at least
    /// four entries are needed, and setSkin reparents them onto the active skin's anchor points.
    /// </summary>
    public GameObject[] sObj;
    /// <summary>
    /// Per-effect times in PhotonNetwork.time seconds: while the network clock is below sTimer[k],
    /// effect k stays shown even outside its animation state. Start replaces any inspector values
    /// with zeros.
    /// </summary>
    public double[] sTimer;
    /// <summary>
    /// Sized to sObj in Start; only slot 3 is read, where it chooses the skill_3 animator float.
    /// </summary>
    bool[] sObjsw;
    bool[] btnsw;

    /// <summary>
    /// Projectile pools by action: 0 basic attack, 1 skill 0, 2 skill 1, 3 the skill 2 hit, 4 skill
    /// 3; bullet uses the same indices. Each pool is created on first use if null.
    /// </summary>
    public Pool[] pool;

    public GameObject[] bullet;
    /// <summary>
    /// Spawn points indexed by skin number (PlayerInfo[4]), not by action.
    /// </summary>
    public Transform[] bulletPosition;

    /// <summary>
    /// Per skin, the parents for the sObj entries: slot j parents sObj[j], and null slots are
    /// skipped.
    /// </summary>
    public skillPosition[] positionList;

    public GameObject[] swordList;

    /// <summary>
    /// skinList, anim, rootObj and meshObj are parallel arrays indexed by skin number.
    /// </summary>
    public GameObject[] skinList;
    public Animator[] anim;

    /// <summary>
    /// Set once setSkin has run; it gates both the one-time skin setup and the per-frame
    /// animFuncManager calls.
    /// </summary>
    public bool skinSW = false;

    public GameObject[] rootObj;
    public GameObject[] meshObj;

    /// <summary>
    /// Cleared whenever the animator reaches idle or run.
    /// </summary>
    public bool coolLock_a = false;

    /// <summary>
    /// Gate for the attack sound: 999 after idle or run, 0 on entering attack, 1000 once the clip
    /// starts. Example: idle sets 999; the first attack frame turns it to 0 and plays, leaving
    /// 1000; later attack frames skip because 1000 is not below 999.
    /// </summary>
    public int essw;
    /// <summary>
    /// Result of targetSearch, overwritten by Attack, CastSkill0, CastSkill1, CastSkill3 and
    /// s_2_hit; Update keeps turning toward it during attack, skill_0 and skill_1.
    /// </summary>
    public Transform target;

    void Start()
    {
        Character = transform.GetComponent<PlayerController>();
        // Arrays are sized here, so anything reading sObjsw or sTimer must run after Start.
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
    }

    /// <summary>
    /// Shows only skin value and hides every other. On the match it moves the effect objects onto
    /// that skin's anchors and points Character's animator, mesh and root, and p_sync's anim, at
    /// that skin. An index outside skinList hides all skins yet still sets skinSW, so setup is not
    /// retried.
    /// </summary>
    void setSkin(int value)
    {
        for(int i = 0; i < skinList.GetLength(0); i++)
        {
            if (i == value)
            {
                skinList[i].gameObject.active = true;

                // Loops over this skin's anchor slots, so sObj must have at least as many entries
                // as positionList[i].position.
                for(int j = 0; j < positionList[i].position.GetLength(0); j++)
                {
                    if(sObj[j] != null && positionList[i].position[j] != null)
                    {
                        sObj[j].transform.parent = positionList[i].position[j].transform;
                    }
                }

                Character.anim = anim[i];
                transform.GetComponent<p_sync>().anim = Character;
                Character.skin = meshObj[i];
                Character.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.active = false;
            }
        }

        skinSW = true;
    }

    void Update()
    {
        // Effect toggling runs on every client, owner or not, so remote copies show the same
        // effects; it waits for both an animator and an applied skin.
        if(Character.anim != null)
        {
            if (skinSW)
            {
                animFuncManager(Convert.ToInt32(Character.PlayerInfo[0]));
            }
        }

        // The skin is applied once PlayerInfo[4] holds a non-empty string; Convert.ToInt32 parses
        // it as the skin index and throws on non-numeric text.
        if (!skinSW)
        {
            if (Character.PlayerInfo[4].Length > 0)
            {
                setSkin(Convert.ToInt32(Character.PlayerInfo[4]));
            }
        }

        // Everything below is input and local locking, done only for this client's own living
        // player.
        if (!Character.view.isMine)
        {
            return;
        }

        if (Character.deadsw)
        {
            return;
        }

        // One action per frame: the else-if chain takes the first matching key, and every action
        // except Jump waits until the network clock reaches its stored ready time.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Character.attack.sTImer)
        {
            Attack();
        }
        else if (KeyInput.GetInst().keyValue == "J")
        {
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= Character.skill[0].sTImer)
        {
            CastSkill0();
        }
        else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= Character.skill[1].sTImer)
        {
            CastSkill1();
        }
        else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= Character.skill[2].sTImer)
        {
            CastSkill2();
        }
        else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= Character.skill[3].sTImer)
        {
            CastSkill3();
        }

        // Input is consumed every frame, even when a cooldown blocked it, so a press is not
        // retried on later frames.
        KeyInput.GetInst().keyValue = string.Empty;

        // attackSW marks the attack or any skill animation as busy unless PendingSwitch is set;
        // skillSW stays false in every branch. During attack, skill_0 and skill_1 the player keeps
        // facing target on the horizontal plane.
        bool attackSW = false;
        bool skillSW = false;
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (!Character.PendingSwitch)
            {
                attackSW = true;
            }
            skillSW = false;
            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
        }
        else if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (!Character.PendingSwitch)
            {
                attackSW = true;
            }
            skillSW = false;
            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
        }
        else if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (!Character.PendingSwitch)
            {
                attackSW = true;
            }
            skillSW = false;
            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
        }
        else if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (!Character.PendingSwitch)
            {
                attackSW = true;
            }
            skillSW = false;
        }
        else if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            if (!Character.PendingSwitch)
            {
                attackSW = true;
            }
            skillSW = false;
        }

        // Written every frame, so the locks clear as soon as the animator leaves these states.
        Character.bLock[0] = attackSW;
        Character.bLock[1] = skillSW;
    }

    /// <summary>
    /// index is the character number from PlayerInfo[0], which picks the attack sound in
    /// GameManager's effectChar.
    /// </summary>
    void animFuncManager(int index)
    {
        AudioClip obj = null;
        if(Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (essw == 999)
            {
                essw = 0;
            }
            obj = GameManager.GetInst().effectChar[index].a[0];
        }

        bool sw = false;
        // Each of the four effects is shown while its animation state runs or until sTimer[k]
        // passes; active is only written when it changes.
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
        {
            sw = true;
        }

        if (sObj[0].active != sw)
        {
            sObj[0].active = sw;
        }

        bool sw2 = false;
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
        {
            sw2 = true;
        }

        if (sObj[1].active != sw2)
        {
            sObj[1].active = sw2;
        }

        bool sw3 = false;
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
        {
            sw3 = true;
        }

        if (sObj[2].active != sw3)
        {
            sObj[2].active = sw3;
        }

        bool sw4 = false;
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
        {
            sw4 = true;
        }

        // The skill_3 float follows sObjsw[3]: 0.1 when set, else 0.
        if (sObjsw[3])
        {
            Character.anim.SetFloat("skill_3", 0.1f);
        }
        else
        {
            Character.anim.SetFloat("skill_3", 0f);
        }

        if (sObj[3].active != sw4)
        {
            sObj[3].active = sw4;
        }

        // Returning to idle or run rearms the attack sound, clears the clip and releases
        // coolLock_a.
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;

            Character.effectSound.clip = null;
            coolLock_a = false;
        }

        // obj is non-null only in the attack state; playing sets essw to 1000 so later frames of
        // the same attack don't restart the clip.
        if (obj != null && essw < 999)
        {
            essw = 1000;
            Character.effectSound.clip = obj;
            Character.effectSound.time = 0;
            Character.effectSound.Play();
        }
    }

    /// <summary>
    /// Basic attack: faces whatever targetSearch(3f) returns, sends the hit RPC when there is a
    /// valid target, plays the animation even with none, then sets the cooldown.
    /// </summary>
    public void Attack()
    {
        // No attack while skill_3 plays; CastSkill0 to CastSkill2 have the same guard.
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            return;
        }

        target = Character.targetSearch(3f);

        if (target != null)
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }

        // A target owned by this client sends nothing. The RPC carries a type code and the
        // PhotonView ID rather than the object, since each client resolves it locally.
        if (target != null)
        {
            if (target.transform.tag == "player")
            {
                if (!target.transform.GetComponent<PlayerController>().view.isMine)
                {
                    photonView.RPC("SendAttack", PhotonTargets.All, new object[] { 1, target.GetComponent<PlayerController>().view.viewID });
                }
            }
            else if (target.transform.tag == "Object")
            {
                photonView.RPC("SendAttack", PhotonTargets.All, new object[] { 2, target.GetComponent<MobController>().view.viewID });
            }
        }


        Character.anim.Play("attack");
        // State 2 marks attacking; s_A_excute resets it after 0.3 seconds.
        Character.state = 2;

        Invoke("s_A_excute", 0.3f);

        // Ready time is network now plus sTime converted by DataConverter. Example: at time 100.0
        // with a sTime of 0.8, Update accepts the next attack from 100.8.
        Character.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Character.attack.sTime);
    }

    /// <summary>
    /// Clears state only if it is still 2, so an action started during the delay keeps its own
    /// state code; the other delayed steps follow the same rule.
    /// </summary>
    void s_A_excute()
    {
        if (Character.state == 2)
        {
            Character.state = 0;
        }
    }

    /// <summary>
    /// Runs on every client, caster included. The viewID is matched by scanning tagged objects,
    /// skipping players whose owner is inactive, and the last match wins; with no match on a
    /// client, no bullet appears there.
    /// </summary>
    [PunRPC]   // 타격 드가자
    void SendAttack(int targetType, int target, PhotonMessageInfo info)
    {
        Transform tar = null;
        if (targetType == 1) // player
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                PlayerController player = targetList[i].GetComponent<PlayerController>();
                if (player.view.isOwnerActive)
                {
                    if (player.view.viewID == target)
                    {
                        tar = targetList[i].transform;
                    }
                }
            }
        }
        else if (targetType == 2) // monster
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                MobController mob = targetList[i].GetComponent<MobController>();
                if (mob.view.viewID == target)
                {
                    tar = targetList[i].transform;
                }
            }
        }

        if (tar != null)
        {
            if (pool[0].bulletPool == null)
            {
                pool[0].bulletPool = new MemoryPool();
            }

            GameObject obj = pool[0].bulletPool.NewItem(bullet[0]);
            // The bullet starts at the caster's skin muzzle, facing this player's yaw as seen on
            // the receiving client, and homes on the target's root transform.
            obj.transform.position = bulletPosition[Convert.ToInt32(Character.PlayerInfo[4])].position;
            obj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);


            obj.GetComponent<HomingBullet3>().target = tar;
            if (tar.CompareTag("player"))
            {
                obj.GetComponent<HomingBullet3>().hitPosition = tar.GetComponent<PlayerController>().rootObj;
            }
            else if (tar.CompareTag("Object"))
            {
                obj.GetComponent<HomingBullet3>().hitPosition = tar.GetComponent<MobController>().rootObj.transform;
            }

            obj.GetComponent<HomingBullet3>().Owner = this;
        }
    }

    /// <summary>
    /// Jumps only from idle or run with no pending switch, setting vertical speed to 7 while
    /// keeping horizontal velocity.
    /// </summary>
    public void Jump()
    {
        if (!Character.PendingSwitch)
        {
            if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                Character.rigid.velocity = new Vector3(Character.rigid.velocity.x, 7f, Character.rigid.velocity.z);
            }
        }
    }

    // 스킬1
    public void CastSkill0()
    {
        // Skill 0 faces the target or, with none, the direction given by rotObj[1]'s local x and y
        // taken as world x and z offsets; it sets state 10 and fires 0.3 seconds later.
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            return;
        }

        target = Character.targetSearch(3f);

        if (target != null)
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
        else
        {
            Vector3 vec = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
            transform.LookAt(vec);
        }

        Character.anim.Play("skill_0");
        Character.state = 10;

        Invoke("s_0_excute", 0.3f);

        Character.skillCool(0);
    }

    void s_0_excute()
    {
        if (Character.state == 10)
        {
            Character.state = 0;
        }


        // Yaw is read when the delay ends, not at cast time, so turning in between changes the
        // shot; sending it keeps every client on the same angle.
        photonView.RPC("SendSkill_0", PhotonTargets.All, new object[] { transform.eulerAngles.y });
    }

    /// <summary>
    /// Spawns a straight projectile from pool 1 along the sent yaw on every client.
    /// </summary>
    [PunRPC]   // 스킬0 드가자
    void SendSkill_0(float y, PhotonMessageInfo info)
    {
        if (pool[1].bulletPool == null)
        {
            pool[1].bulletPool = new MemoryPool();
        }

        GameObject obj = pool[1].bulletPool.NewItem(bullet[1]);
        obj.transform.position = bulletPosition[Convert.ToInt32(Character.PlayerInfo[4])].position;
        obj.transform.rotation = Quaternion.Euler(0, y, 0);


        obj.GetComponent<StraightBullet>().Weapon = this;
    }

    // 스킬2
    public void CastSkill1()
    {
        // Skill 1 follows CastSkill0's pattern with state 11, and its RPC spawns a NonOwnerBullet
        // from pool 2.
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            return;
        }

        target = Character.targetSearch(3f);

        Character.anim.Play("skill_1");
        Character.state = 11;

        Invoke("s_1_excute", 0.3f);

        if (target != null)
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
        else
        {
            Vector3 vec = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
            transform.LookAt(vec);
        }

        Character.skillCool(1);
    }

    void s_1_excute()
    {
        if (Character.state == 11)
        {
            Character.state = 0;
        }

        photonView.RPC("SendSkill_1", PhotonTargets.All, new object[] { transform.eulerAngles.y });
    }

    [PunRPC]   // 스킬2 드가자
    void SendSkill_1(float y, PhotonMessageInfo info)
    {
        if (pool[2].bulletPool == null)
        {
            pool[2].bulletPool = new MemoryPool();
        }

        GameObject obj = pool[2].bulletPool.NewItem(bullet[2]);
        obj.transform.position = bulletPosition[Convert.ToInt32(Character.PlayerInfo[4])].position;
        obj.transform.rotation = Quaternion.Euler(0, y, 0);


        obj.GetComponent<NonOwnerBullet>().Weapon = this;
    }

    // 스킬3
    public void CastSkill2()
    {
        // Skill 2 ignores targets and always faces the rotObj[1] direction; state 12, effect after
        // 0.2 seconds.
        if (Character.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            return;
        }

        Vector3 vec = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
        transform.LookAt(vec);

        Character.anim.Play("skill_2");
        Character.state = 12;

        Invoke("s_2_excute", 0.2f);
        Character.skillCool(2);
    }

    void s_2_excute()
    {
        if (Character.state == 12)
        {
            Character.state = 0;
        }

        // Looks for a teleport point up to 3.5 units ahead, stepping back 0.1 each time a tiny
        // sphere at the point touches a collider tagged wall.
        Vector3 vec = transform.position + transform.forward * 3.5f;

        bool check = false;

        // Up to 35 tests, at 3.5, 3.4, down to 0.1. Example: if walls cover 3.5 and 3.4, the test
        // at 3.3 is free and check stops the search. If all 35 hit walls, the last step sets the
        // distance to 0, the current position, which is not tested.
        for(int i = 0; i < 35; i++)
        {
            if (!check)
            {
                bool check2 = false;

                Collider[] collider = Physics.OverlapSphere(vec,0.001f);

                for(int j = 0; j < collider.GetLength(0); j++)
                {
                    if (collider[j].transform.tag == "wall")
                    {
                        check2 = true;
                    }
                }

                if (!check2)
                {
                    check = true;
                }
                else
                {
                    vec = transform.position + transform.forward * (3.5f - (0.1f * (i + 1)));
                }
            }
        }

        // Sends the destination x and z and the starting x and z; height is left to each client.
        photonView.RPC("SendSkill_2", PhotonTargets.All, new object[] { vec.x, vec.z, transform.position.x, transform.position.z });
    }

    /// <summary>
    /// On every client moves the player to the destination at its current height, plays particle 12
    /// at the start for 2 seconds, and particle 13 at the destination with its TargetFollower's
    /// pObj at the start, for 3 seconds.
    /// </summary>
    [PunRPC]   // 스킬3 드가자
    void SendSkill_2(float x, float z, float x2, float z2, PhotonMessageInfo info)
    {
        transform.position = new Vector3(x, transform.position.y, z);

        GameObject particle2 = GameManager.GetInst().addPool[12].particleObj.NewItem(GameManager.GetInst().addParticle[12]);
        particle2.transform.position = new Vector3(x2, transform.position.y, z2);
        StartCoroutine(mpFalse2(particle2, 2f, 12));

        particle2 = GameManager.GetInst().addPool[13].particleObj.NewItem(GameManager.GetInst().addParticle[13]);
        particle2.transform.position = new Vector3(x, transform.position.y, z);
        particle2.GetComponent<TargetFollower>().pObj.transform.position = new Vector3(x2, transform.position.y, z2);
        StartCoroutine(mpFalse2(particle2, 3f, 13));
    }

    /// <summary>
    /// Skill 2 hit uses targetSearch(4f) and sends SendSkill_2_hit only for a target not owned by
    /// this client or for a monster, as Attack does.
    /// </summary>
    public void s_2_hit()
    {
        target = Character.targetSearch(4f);

        if (target != null)
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }

        if (target != null)
        {
            if (target.transform.tag == "player")
            {
                if (!target.transform.GetComponent<PlayerController>().view.isMine)
                {
                    photonView.RPC("SendSkill_2_hit", PhotonTargets.All, new object[] { 1, target.GetComponent<PlayerController>().view.viewID });
                }
            }
            else if (target.transform.tag == "Object")
            {
                photonView.RPC("SendSkill_2_hit", PhotonTargets.All, new object[] { 2, target.GetComponent<MobController>().view.viewID });
            }
        }
    }

    /// <summary>
    /// Same lookup as SendAttack, then a HomingBullet2 from pool 3 with Weapon set to this.
    /// </summary>
    [PunRPC]   // 스킬2hit 드가자
    void SendSkill_2_hit(int targetType, int target, PhotonMessageInfo info)
    {
        Transform tar = null;
        if (targetType == 1) // player
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                PlayerController player = targetList[i].GetComponent<PlayerController>();
                if (player.view.isOwnerActive)
                {
                    if (player.view.viewID == target)
                    {
                        tar = targetList[i].transform;
                    }
                }
            }
        }
        else if (targetType == 2) // monster
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                MobController mob = targetList[i].GetComponent<MobController>();
                if (mob.view.viewID == target)
                {
                    tar = targetList[i].transform;
                }
            }
        }

        if (tar != null)
        {
            if (pool[3].bulletPool == null)
            {
                pool[3].bulletPool = new MemoryPool();
            }

            GameObject obj = pool[3].bulletPool.NewItem(bullet[3]);
            obj.transform.position = bulletPosition[Convert.ToInt32(Character.PlayerInfo[4])].position;
            obj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);

            obj.GetComponent<HomingBullet2>().target = tar;
            if (tar.CompareTag("player"))
            {
                obj.GetComponent<HomingBullet2>().hitPosition = tar.GetComponent<PlayerController>().rootObj;
            }
            else if (tar.CompareTag("Object"))
            {
                obj.GetComponent<HomingBullet2>().hitPosition = tar.GetComponent<MobController>().rootObj.transform;
            }

            obj.GetComponent<HomingBullet2>().Weapon = this;
        }
    }

    /// <summary>
    /// Waits the given seconds, then returns obj to GameManager's particle pool at index, which
    /// must be the pool the object came from.
    /// </summary>
    IEnumerator mpFalse2(GameObject obj, float time, int index = 0)
    {
        yield return new WaitForSeconds(time);
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
    }

    // 스킬4
    public void CastSkill3()
    {
        // Skill 3 has no skill_3 guard, so only its cooldown in Update stops a recast; state 13,
        // effect after 1.1 seconds.
        target = Character.targetSearch(3f);

        Character.anim.Play("skill_3");
        Character.state = 13;

        Invoke("s_3_excute", 1.1f);

        if (target != null)
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
        else
        {
            Vector3 vec = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
            transform.LookAt(vec);
        }

        Character.skillCool(3);
    }

    void s_3_excute()
    {
        if (Character.state == 13)
        {
            Character.state = 0;
        }

        photonView.RPC("SendSkill_3", PhotonTargets.All, new object[] { transform.eulerAngles.y });
    }

    /// <summary>
    /// Spawns a ForwardBullet from pool 4 along the sent yaw, with Owner set to this.
    /// </summary>
    [PunRPC]   // 스킬3 드가자
    void SendSkill_3(float y, PhotonMessageInfo info)
    {
        if (pool[4].bulletPool == null)
        {
            pool[4].bulletPool = new MemoryPool();
        }

        GameObject obj = pool[4].bulletPool.NewItem(bullet[4]);
        obj.transform.position = bulletPosition[Convert.ToInt32(Character.PlayerInfo[4])].position;
        obj.transform.rotation = Quaternion.Euler(0, y, 0);


        obj.GetComponent<ForwardBullet>().Owner = this;
    }

    /// <summary>
    /// Resolves a type code and viewID like the RPC handlers: 1 searches player-tagged objects with
    /// an active owner, 2 searches Object-tagged monsters, and any other code or no match returns
    /// null.
    /// </summary>
    Transform findTarget(int targetType, int target)
    {
        Transform tar = null;
        if (targetType == 1) // player
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                PlayerController player = targetList[i].GetComponent<PlayerController>();
                if (player.view.isOwnerActive)
                {
                    if (player.view.viewID == target)
                    {
                        tar = targetList[i].transform;
                    }
                }
            }
        }
        else if (targetType == 2) // monster
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                MobController mob = targetList[i].GetComponent<MobController>();
                if (mob.view.viewID == target)
                {
                    tar = targetList[i].transform;
                }
            }
        }

        return tar;
    }

    /// <summary>
    /// Serializable so each pool shows in the inspector; every instance creates its own MemoryPool.
    /// </summary>
    [Serializable]
    public class Pool
    {
        public MemoryPool bulletPool = new MemoryPool();
    }

    /// <summary>
    /// Four anchor slots per skin by default, one for each of sObj's first four entries.
    /// </summary>
    [Serializable]
    public class skillPosition
    {
        public GameObject[] position = new GameObject[4];
    }
}
