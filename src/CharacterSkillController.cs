/*
 * Drives the attacks and four skills of one networked character. On the owning client, Update
 * turns the key value from KeyInput into an attack, jump or skill, and each action plays an
 * animator state, sets Player.state and uses Invoke to schedule a delayed execute method that
 * applies damage, life drain and buffs or sends Photon RPCs. The PunRPC handlers run on every
 * client and keep the buff lists, the skill-3 timer and pooled bullets and particles in step. On
 * every copy of the character, setSkin binds one skin once PlayerInfo[4] is filled, and
 * animFuncManager then mirrors animator states into skill effect objects and plays one-shot attack
 * sounds. A wildCount counter, raised by skill-0 hits, switches the skill buttons into a second
 * mode that skips the normal cooldowns.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Needs a PlayerController on the same GameObject: Start fetches it, and nearly every method reads
/// or writes its animator, state, locks, timers and buff lists.
/// </summary>
public class CharacterSkillController : Photon.MonoBehaviour
{
    public PlayerController Player;
    /// <summary>
    /// Effect objects for skills 0 to 3. At least four entries are required, because
    /// animFuncManager and PerformAttack index up to 3 and Start sizes sTimer to this length.
    /// </summary>
    public GameObject[] sObj;

    /// <summary>
    /// Network-time end points, one per sObj entry. While PhotonNetwork.time is below sTimer[i],
    /// animFuncManager keeps sObj[i] active even outside that skill's animation. In this class only
    /// index 3 is written: SendSkill_3 sets it, and the hide-buff checks zero it.
    /// </summary>
    public double[] sTimer;
    /// <summary>
    /// Serializable wrapper, so each MemoryPool can be set up per entry of the pool array;
    /// SendSkill_2 draws bullets from pool[0].
    /// </summary>
    [System.Serializable]
    public class Pool
    {
        public MemoryPool bulletPool = new MemoryPool();
    }

    bool[] sObjsw;
    bool[] btnsw;
    /// <summary>
    /// Start replaces any serialized sTimer with a zero-filled array, so every skill window begins
    /// expired.
    /// </summary>
    void Start()
    {
        Player = transform.GetComponent<PlayerController>();
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
    }

    /// <summary>
    /// pool[0] and bullet[0] are used together in SendSkill_2, where bullet[0] is the prefab handed
    /// to the pool's NewItem.
    /// </summary>
    public Pool[] pool;
    public GameObject[] bullet;
    public Transform[] bulletPosition;
    /// <summary>
    /// Weapon trail that setSkin reparents under the chosen skin's swordList entry.
    /// </summary>
    public Xft.XWeaponTrail sword;
    [System.Serializable]
    public class skillPosition
    {
        public GameObject[] position = new GameObject[4];
    }
    /// <summary>
    /// One entry per skin, indexed like skinList. position[k] becomes the parent of sObj[k] when
    /// that skin is applied, and a null entry leaves sObj[k] where it is. sObj needs at least as
    /// many entries as position.
    /// </summary>
    public skillPosition[] positionList;
    public GameObject[] swordList;

    /// <summary>
    /// skinList, anim, rootObj, meshObj, swordList and positionList are parallel arrays indexed by
    /// the same skin number.
    /// </summary>
    public GameObject[] skinList;
    public Animator[] anim;
    /// <summary>
    /// False until setSkin runs. Update gates animFuncManager on it and uses it to call setSkin
    /// only once.
    /// </summary>
    public bool skinSW;
    public GameObject[] rootObj;
    public GameObject[] meshObj;

    /// <summary>
    /// Activates skinList[value], deactivates every other skin, and rebinds effects, animator,
    /// weapon trail, mesh and root to the chosen entry. If value matches no index, every skin is
    /// switched off, no bindings change, and skinSW is still set, so Update will not retry.
    /// </summary>
    void setSkin(int value)
    {
        for (int i = 0; i < skinList.GetLength(0); i++)
        {
            if (i == value)
            {
                skinList[i].gameObject.SetActive(true);
                for (int k = 0; k < positionList[i].position.GetLength(0); k++)
                {
                    if (sObj[k] != null && positionList[i].position[k] != null)
                    {
                        // Reparenting makes each effect object follow the chosen skin's attachment
                        // point instead of the previous one.
                        sObj[k].transform.parent = positionList[i].position[k].transform;
                    }
                }

                // Player.anim must be swapped here, because every animator-state check in this
                // class and in Update reads it. p_sync gets the PlayerController itself assigned
                // to its anim field.
                Player.anim = anim[i];
                transform.GetComponent<p_sync>().anim = Player;

                if (swordList[i] != null)
                {
                    sword.transform.parent = swordList[i].transform;
                }

                Player.skin = meshObj[i];
                Player.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.SetActive(false);
            }
        }
        skinSW = true;
    }

    /// <summary>
    /// Network times before which the normal branch of UseSkill0, 1 and 2 refuses to fire. The
    /// second-mode branch sets them half a second ahead, which holds the normal branch back for 0.5
    /// s after a second-mode cast.
    /// </summary>
    public double skillDelay0;
    public double skillDelay1;
    public double skillDelay2;

    public bool coolLock_a=false;
    /// <summary>
    /// Skin and effect syncing run before the ownership check, so remote copies of the character
    /// get them too. Input, animation locks and the second-mode UI run only on the owning client
    /// while the character is not dead.
    /// </summary>
    void Update()
    {
        if (Player.anim != null && skinSW)
        {
            // PlayerInfo[0], converted to an int, selects this character's sound set in
            // GameManager.effectChar.
            animFuncManager(System.Convert.ToInt32(Player.PlayerInfo[0]));
        }

        // setSkin runs on the first frame in which PlayerInfo[4] is non-empty, with that value
        // converted to an int as the skin index.
        if (skinSW == false && Player.PlayerInfo[4].Length > 0)
        {
            setSkin(System.Convert.ToInt32(Player.PlayerInfo[4]));
        }

        if (Player.view.isMine == false)
        {
            return;
        }

        if (Player.deadsw == true)
        {
            return;
        }

        // An "A" pressed while the attack timer is still running falls through the else-if chain,
        // matches no other key, and is cleared below, so it is dropped rather than queued. Keys 0
        // to 2 check their timers inside UseSkill; key 3 is checked here against skill[3].sTImer.
        if (KeyInput.GetInst().keyValue.Equals("A")==true && PhotonNetwork.time >= Player.attack.sTImer)
        {
            PerformAttack();
        }
        else if (KeyInput.GetInst().keyValue.Equals("J"))
        {
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0"))
        {
            UseSkill0();
        }
        else if (KeyInput.GetInst().keyValue.Equals("1"))
        {
            UseSkill1();
        }
        else if (KeyInput.GetInst().keyValue.Equals("2"))
        {
            UseSkill2();
        }
        else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= Player.skill[3].sTImer)
        {
            UseSkill3();
        }
        // Clearing the key value every frame makes each press act at most once.
        KeyInput.GetInst().keyValue = string.Empty;

        // Recomputed every frame. bLock[0] is true only while attack, attack_dash or skill 0 to 2
        // is playing and PendingSwitch is false. bLock1 is false in every branch, so
        // Player.bLock[1] is cleared each frame.
        bool bLock0=false;
        bool bLock1=false;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (Player.PendingSwitch == false)
            {
                bLock0 = true;
            }

            if (target != null)
            {
                // Using the character's own y keeps the turn to yaw only. Attack, attack_dash,
                // skill_0 and skill_2 keep tracking target every frame; skill_1 does not.
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
            bLock1 = false;
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack_dash"))
        {
            if (Player.PendingSwitch == false)
            {
                bLock0 = true;
            }
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
            bLock1 = false;
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (Player.PendingSwitch == false)
            {
                bLock0 = true;
            }
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
            bLock1 = false;
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (Player.PendingSwitch == false)
            {
                bLock0 = true;
            }
            bLock1 = false;
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (Player.PendingSwitch == false)
            {
                bLock0 = true;
            }
            bLock1 = false;

            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }
        Player.bLock[0] = bLock0;
        Player.bLock[1] = bLock1;

        // The second mode starts once wildCount reaches 0.5, which is five skill-0 hits from zero
        // at 0.1 each. In that mode a button is shown only for a skill whose sManager entry is
        // non-empty and parses above 0. Below 0.5 all three buttons are hidden.
        bool wildsw=false;
        Color wildColor = Color.white;
        if (wildCount >= 0.5f)
        {
            wildsw = true;
            wildColor = Color.yellow;

            if (Player.sManager[0].Length > 0 && DataConverter.GetInst().d_int(Player.sManager[0]) > 0)
            {
                KeyInput.GetInst().secondSkillObj[0].SetActive(wildsw);
                KeyInput.GetInst().secondSkillSprite[0].spriteName = "17_0_1";
            }
            if (Player.sManager[1].Length > 0 && DataConverter.GetInst().d_int(Player.sManager[1]) > 0)
            {
                KeyInput.GetInst().secondSkillObj[1].SetActive(wildsw);
                KeyInput.GetInst().secondSkillSprite[1].spriteName = "17_1_1";
            }
            if (Player.sManager[2].Length > 0 && DataConverter.GetInst().d_int(Player.sManager[2]) > 0)
            {
                KeyInput.GetInst().secondSkillObj[2].SetActive(wildsw);
                KeyInput.GetInst().secondSkillSprite[2].spriteName = "17_2_1";
            }
        }

        else
        {
            KeyInput.GetInst().secondSkillObj[0].SetActive(wildsw);
            KeyInput.GetInst().secondSkillSprite[0].spriteName = "17_0_1";
            KeyInput.GetInst().secondSkillObj[1].SetActive(wildsw);
            KeyInput.GetInst().secondSkillSprite[1].spriteName = "17_1_1";
            KeyInput.GetInst().secondSkillObj[2].SetActive(wildsw);
            KeyInput.GetInst().secondSkillSprite[2].spriteName = "17_2_1";
        }
        {
            // The label shows wildCount times 10 with no decimals, so 0.3 displays as 3. It turns
            // yellow from 0.5 upward.
            GameManager.GetInst().keyScript.stackLabel.text = "야생 : " + (wildCount * 10f).ToString("#0");
            GameManager.GetInst().keyScript.stackLabel.color = wildColor;
        }
    }
    /// <summary>
    /// Sound latch for animFuncManager. 999 means armed after idle or run, 0 means ready to play,
    /// and 1000 means the sound for the current attack has already played. It starts at 0, so the
    /// very first attack sounds even without passing through idle.
    /// </summary>
    public int essw = 0;
    public float upanimTime;
    public float downanimTime;
    public float aTimer;
    public float UpGap;
    public float downgap;
    public float Height;
    public bool upsw;
    /// <summary>
    /// Shared between the action methods and their Invoke-delayed execute methods. An execute
    /// method reads target when it fires, so a new search in between replaces the target of the
    /// pending hit.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Runs every frame on all copies of the character once a skin is set. It chooses the attack
    /// sound from the current animator state, toggles sObj[0] to sObj[3], and handles the essw
    /// latch.
    /// </summary>
    void animFuncManager(int index)
    {
        AudioClip skillSound = null;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (essw == 999)
            {
                essw = 0;
            }
            skillSound = GameManager.GetInst().effectChar[index].a[0];
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack_dash"))
        {
            if (essw == 999)
            {
                essw = 0;
            }
            skillSound = GameManager.GetInst().effectChar[index].a[2];
        }

        bool s0sw = false;
        // sObj[i] stays active while its skill animation plays or until sTimer[i] passes.
        // SetActive is called only when the desired value differs from the current one.
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
        {
            s0sw = true;
        }
        if (sObj[0].activeInHierarchy != s0sw)
        {
            sObj[0].SetActive(s0sw);
        }

        bool s1sw = false;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
        {
            s1sw = true;
        }
        if (sObj[1].activeInHierarchy != s1sw)
        {
            sObj[1].SetActive(s1sw);
        }

        bool s2sw = false;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
        {
            s2sw = true;
        }
        if (sObj[2].activeInHierarchy != s2sw)
        {
            sObj[2].SetActive(s2sw);
        }

        bool s3sw = false;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
        {
            s3sw = true;
        }
        if (sObj[3].activeInHierarchy != s3sw)
        {
            sObj[3].SetActive(s3sw);
        }

        // Trace: idle or run sets essw to 999; entering attack turns 999 into 0; the check below
        // plays the clip and sets 1000; later frames of the same attack see 1000 and stay silent.
        // Moving from attack straight to attack_dash without idle between therefore plays no new
        // sound.
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")
            || Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            Player.effectSound.clip = null;

            coolLock_a = false;
        }

        // Restarting from time 0 means each new attack sound plays from its beginning, even if the
        // previous clip was cut off.
        if (essw < 999 && skillSound != null)
        {
            essw = 1000;
            Player.effectSound.clip = skillSound;
            Player.effectSound.time = 0;
            Player.effectSound.Play();
        }
    }

    /// <summary>
    /// attackCount alternates between 0 and 0.1 as the animator's skill_0_count value. wildCount
    /// runs from 0 up to 0.5 and drives the second skill mode.
    /// </summary>
    public float attackCount;
    public float wildCount;
    /// <summary>
    /// Starts a basic attack. It sets the next allowed attack time and schedules s_A_excute to
    /// apply the hit.
    /// </summary>
    public void PerformAttack()
    {
        // While the skill-3 effect object is active, the attack becomes a dash. It calls
        // targetSearch with 4 instead of 1.4, and when nothing is found it does nothing at all,
        // not even starting the attack timer.
        if (sObj[3].activeInHierarchy)
        {
            target = Player.targetSearch(4f);
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                Player.anim.Play("attack_dash");
                Player.state = 20;
                Invoke("s_A_excute", 0.4f);
                
                float ds = Vector3.Distance(new Vector3(target.transform.position.x, 0f, target.transform.position.z), new Vector3(transform.position.x, 0f, transform.position.z));
                // Speed scales with horizontal distance: a target 2 away gives a forward speed of
                // 5. Distance divided by this speed is 0.4 s, which matches the 0.4 s delay before
                // s_A_excute.
                Player.rigid.velocity = transform.forward * (ds * 2.5f);

                // Without an attack-speed buff, the next attack waits Player.attack.sTime. With
                // one, the wait is 1 / (status[4] + buff); for example, 1.0 + 0.25 gives 0.8
                // seconds.
                string a_a = Player.bfCheck(bf_type.AttackSpeedBuff);
                double t2 = DataConverter.GetInst().d_double(Player.attack.sTime);
                if (a_a.Length > 0)
                {
                    t2 = (1f / (DataConverter.GetInst().d_float(Player.status[4].value[0]) + DataConverter.GetInst().d_float(a_a)));
                }
                Player.attack.sTImer = PhotonNetwork.time + t2;

                // An active hide buff ends the skill-3 window on this client. Zeroing sTimer[3]
                // lets animFuncManager switch sObj[3] off once skill_3 is not playing, so the next
                // attack is a normal one.
                if (Player.bfCheck(bf_type.type_hide).Length > 0)
                {
                    GetComponent<CharacterSkillController>().sTimer[3] = 0;
                }
            }
        }
        else
        {
            // Trace of attackCount: the first attack sends 0 and stores 0.1; the second sends 0.1
            // and reaches 0.2, which resets it to 0. So the animator receives 0, 0.1, 0, 0.1 in
            // turn.
            target = Player.targetSearch(1.4f);
            Player.anim.SetFloat("skill_0_count", attackCount);
            attackCount = attackCount + 0.1f;
            if (attackCount >= 0.2f)
            {
                attackCount = 0;
            }
            Player.anim.Play("attack");
            Player.state = 2;
            Invoke("s_A_excute", 0.2f);
            string a_a = Player.bfCheck(bf_type.AttackSpeedBuff);
            double t2 = DataConverter.GetInst().d_double(Player.attack.sTime);
            if (a_a.Length > 0)
            {
                t2 = (1f / (DataConverter.GetInst().d_float(Player.status[4].value[0]) + DataConverter.GetInst().d_float(a_a)));
            }
            Player.attack.sTImer = PhotonNetwork.time + t2;

            if (Player.bfCheck(bf_type.type_hide).Length > 0)
            {
                GetComponent<CharacterSkillController>().sTimer[3] = 0;
            }
        }
    }
    /// <summary>
    /// Applies a basic hit 0.2 s (normal) or 0.4 s (dash) after PerformAttack. Only a
    /// "player"-tagged target owned by another client, or an "Object"-tagged target, takes damage.
    /// Any other target, or none, only gets the state and lock cleanup below.
    /// </summary>
    void s_A_excute()
    {
        if (target != null)
        {
            if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
            {
                {
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                string s3v3 = Player.cur_d2();//타격시 데미지적용

                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Player.PlayerInfo[0]), "A");

                string s3v5 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, s3v3, 1, Player.apply3());

                if (s3v5.Length > 0)
                {
                    // The amount returned by SendHitFunc, times status[6] percent, is healed back;
                    // for example, 200 × 10 / 100 = 20. An empty result or a non-positive amount
                    // sends no heal.
                    float s_h = DataConverter.GetInst().d_float(s3v5) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;//체력흡수
                    if (s_h > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(s_h));
                    }
                }
            }
            else if (target.transform.tag == "Object")
            {
                {
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                string s3v3 = Player.cur_d2();//타격시 데미지적용

                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Player.PlayerInfo[0]), "A");

                string s3v5 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, s3v3, Player.apply3());

                if (s3v5.Length > 0)
                {
                    float s_h = DataConverter.GetInst().d_float(s3v5) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;//체력흡수
                    if (s_h > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(s_h));
                    }
                }
            }
        }

        // State is reset only if it still holds the attack's own value, so an action started
        // during the delay keeps its state.
        if (Player.state == 2 || Player.state == 20)
        {
            Player.state = 0;
        }

        // Releases bLock[2] unless a PendingSwitch is in progress.
        if (Player.PendingSwitch == false)
        {
            Player.bLock[2] = false;
        }
    }

    /// <summary>
    /// Jumps only from idle or run and only without PendingSwitch. It sets the upward speed to 7
    /// and keeps the horizontal velocity.
    /// </summary>
    public void Jump()
    {
        if (Player.PendingSwitch == false)
        {
            if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")
           || Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                Player.rigid.velocity = new Vector3(Player.rigid.velocity.x, 7f, Player.rigid.velocity.z);
            }
        }
    }

    /// <summary>
    /// secondSkillObj[0] being active is the second mode. That branch checks neither timer, calls
    /// s_0_excute_1 instead of s_0_excute_0, skips skillCool, spends the whole wildCount, and sets
    /// skillDelay0.
    /// </summary>
    public void UseSkill0()
    {
        if (KeyInput.GetInst().secondSkillObj[0].activeInHierarchy == false)
        {
            if (PhotonNetwork.time >= Player.skill[0].sTImer && PhotonNetwork.time >= skillDelay0)
            {
                // The target is found now but is struck 0.2 s later by whichever execute method
                // was scheduled.
                target = Player.targetSearch(1.7f);
                Player.anim.Play("skill_0");
                Player.state = 10;
                Invoke("s_0_excute_0", 0.2f);

                if (Player.bfCheck(bf_type.type_hide).Length > 0)
                {
                    GetComponent<CharacterSkillController>().sTimer[3] = 0;
                }

                Player.skillCool(0);
            }
        }
        else
        {
            target = Player.targetSearch(1.7f);
            Player.anim.Play("skill_0");
            Player.state = 10;
            Invoke("s_0_excute_1", 0.2f);

            if (Player.bfCheck(bf_type.type_hide).Length > 0)
            {
                GetComponent<CharacterSkillController>().sTimer[3] = 0;
            }
            wildCount=0f;
            skillDelay0 = PhotonNetwork.time + 0.5f;
        }
    }
    /// <summary>
    /// Normal skill-0 hit. It reads two table values for this character, computes damage, applies
    /// life drain and a hit sound, and raises wildCount.
    /// </summary>
    void s_0_excute_0()
    {
        if (target != null)
        {
            if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
            {
                {
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                int s2v0 = 0;
                // The entry sv0[0] for this character is a comma list. With several values, the
                // sManager[0] entry picks one, 1-based: "10,20,30" with 2 gives 20. A single value
                // is used as is. Both the character row and the index come from GameManager's
                // LocalPlayerController, not from Player.
                string[] v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",");
                float v01 = 0;
                if (v.GetLength(0) > 1)
                {
                    v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[0]);
                }

                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",");
                float v02 = 0;
                if (v.GetLength(0) > 1)
                {
                    v02 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    v02 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[0]);
                }


                // Damage is v01 plus cur_d2 scaled by v02 percent; for example, 50 + 200 × 120 ×
                // 0.01 = 290.
                string s3v3 = DataConverter.GetInst().e(v01 + DataConverter.GetInst().d_float(Player.cur_d2()) * v02 * 0.01f);//타격시 데미지적용

                string s3v5 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, s3v3, 1, Player.apply3());

                if (s3v5.Length > 0)
                {
                    float s_h = DataConverter.GetInst().d_float(s3v5) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;//체력흡수
                    if (s_h > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(s_h));
                    }
                }

                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Player.PlayerInfo[0]), "S","0");
            }
            else if (target.transform.tag == "Object")
            {
                {
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                int s2v0 = 0;
                string[] v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",");
                float v01 = 0;
                if (v.GetLength(0) > 1)
                {
                    v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[0]);
                }

                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",");
                float v02 = 0;
                if (v.GetLength(0) > 1)
                {
                    v02 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    v02 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[0]);
                }

                string s3v3 = DataConverter.GetInst().e(v01 + DataConverter.GetInst().d_float(Player.cur_d2()) * v02 * 0.01f);//타격시 데미지적용

                string s3v5 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, s3v3, Player.apply3());

                if (s3v5.Length > 0)
                {
                    float s_h = DataConverter.GetInst().d_float(s3v5) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;//체력흡수
                    if (s_h > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(s_h));
                    }
                }

                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Player.PlayerInfo[0]), "S", "0");
            }

            // Any found target raises wildCount by 0.1, whatever its tag. A hit that lands when
            // the counter is already at 0.5 or more resets it to 0.
            if (wildCount < 0.5f)
            {
                wildCount += 0.1f;
            }
            else
            {
                wildCount = 0;
            }
        }

        // Resets state only if it is still 10, leaving any newer action's state alone.
        if (Player.state == 10)
        {
            Player.state = 0;
        }
    }

    /// <summary>
    /// Second-mode skill-0 hit. If a target was found, it broadcasts two timed buffs for this
    /// character and deals damage scaled by status[1] plus a bonus percentage. wildCount is not
    /// changed here.
    /// </summary>
    void s_0_excute_1()
    {
        if (target != null)
        {
            int s2v0 = 0;
            // The buff values come from the fixed row mgd_type.cs_17 (sv3 and sv4), while the
            // damage values below come from this character's row.
            string[] v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv3[s2v0]), ",");
            float v01=0;
            if (v.GetLength(0) > 1)
            {
                v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv3[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
            }
            else
            {
                v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv3[s2v0]), ",")[0]);
            }

            string value1 = DataConverter.GetInst().e(v01);

            v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv4[s2v0]), ",");
            float v02 = 0;
            if (v.GetLength(0) > 1)
            {
                v02 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv4[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
            }
            else
            {
                v02 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv4[s2v0]), ",")[0]);
            }

            string value2 = DataConverter.GetInst().e(v02);
            // The buff RPC is sent only when a target exists. Every client then adds both buffs to
            // this character, ending 5 seconds of network time after sending.
            photonView.RPC("SendSkill_0", PhotonTargets.All, PhotonNetwork.time + 5, value1, value2);

            if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
            {
                {
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                s2v0 = 0;
                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",");
                float s2v2 = 0;
                if (v.GetLength(0) > 1)
                {
                    s2v2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    s2v2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[0]);
                }

                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",");
                float s2v3 = 0;
                if (v.GetLength(0) > 1)
                {
                    s2v3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    s2v3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[0]);
                }

                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[s2v0]), ",");
                float s2v4 = 0;
                if (v.GetLength(0) > 1)
                {
                    s2v4 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    s2v4 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[s2v0]), ",")[0]);
                }

                // Damage is (base + status[1] × s2v3 %) raised by s2v4 %; for example, (50 + 100 ×
                // 150 × 0.01) × (1 + 20 × 0.01) = 240.
                string s3v3 = DataConverter.GetInst().e((s2v2 + DataConverter.GetInst().d_float(Player.status[1].value[0]) * s2v3 * 0.01f) * (1 + s2v4 * 0.01f));//타격시 데미지적용

                string s3v5 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, s3v3, 1, Player.apply3());

                if (s3v5.Length > 0)
                {
                    float s_h = DataConverter.GetInst().d_float(s3v5) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;//체력흡수
                    if (s_h > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(s_h));
                    }
                }

                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Player.PlayerInfo[0]), "S", "0");
            }
            else if (target.transform.tag == "Object")
            {
                {
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                }
                s2v0 = 0;
                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",");
                float s2v2 = 0;
                if (v.GetLength(0) > 1)
                {
                    s2v2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    s2v2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[s2v0]), ",")[0]);
                }

                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",");
                float s2v3 = 0;
                if (v.GetLength(0) > 1)
                {
                    s2v3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    s2v3 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[s2v0]), ",")[0]);
                }

                v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[s2v0]), ",");
                float s2v4 = 0;
                if (v.GetLength(0) > 1)
                {
                    s2v4 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
                }
                else
                {
                    s2v4 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[s2v0]), ",")[0]);
                }

                string s3v3 = DataConverter.GetInst().e((s2v2 + DataConverter.GetInst().d_float(Player.status[1].value[0]) * s2v3 * 0.01f)*(1+s2v4*0.01f));//타격시 데미지적용

                string s3v5 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, s3v3, Player.apply3());

                if (s3v5.Length > 0)
                {
                    float s_h = DataConverter.GetInst().d_float(s3v5) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;//체력흡수
                    if (s_h > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(s_h));
                    }
                }

                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Player.PlayerInfo[0]), "S", "0");
            }
        }
        if (Player.state == 10)
        {
            Player.state = 0;
        }
    }

    /// <summary>
    /// Appends one entry to each of the three parallel buff lists per buff, keeping their indices
    /// aligned. Nothing is removed first, so repeated casts stack duplicate entries.
    /// </summary>
    [PunRPC]
    void SendSkill_0(double value, string value2, string value3, PhotonMessageInfo info)
    {
        {
            Player.bfList.Add(bf_type.AttackSpeedBuff);
            Player.bfTimeList.Add(value);
            Player.bfValueList.Add(value2);
        }

        {
            Player.bfList.Add(bf_type.type_c15_s3);
            Player.bfTimeList.Add(value);
            Player.bfValueList.Add(value3);
        }
    }

    /// <summary>
    /// Both modes play skill_1 and schedule s_1_excute, which only resets state. The normal mode
    /// requires both timers and starts the cooldown; the second mode sets skillDelay1 instead and,
    /// unlike skills 0 and 2, leaves wildCount unchanged.
    /// </summary>
    public void UseSkill1()
    {
        if (KeyInput.GetInst().secondSkillObj[1].activeInHierarchy == false)
        {
            if (PhotonNetwork.time >= Player.skill[1].sTImer && PhotonNetwork.time >= skillDelay1)
            {
                Player.anim.Play("skill_1");
                Player.state = 11;
                Invoke("s_1_excute", 0.2f);

                if (Player.bfCheck(bf_type.type_hide).Length > 0)
                {
                    GetComponent<CharacterSkillController>().sTimer[3] = 0;
                }

                Player.skillCool(1);
            }
        }
        else
        {
            Player.anim.Play("skill_1");
            Player.state = 11;
            Invoke("s_1_excute", 0.2f);

            if (Player.bfCheck(bf_type.type_hide).Length > 0)
            {
                GetComponent<CharacterSkillController>().sTimer[3] = 0;
            }

            skillDelay1 = PhotonNetwork.time + 0.5f;
        }
    }
    void s_1_excute()
    {
        if (Player.state == 11)
        {
            Player.state = 0;
        }
    }

    /// <summary>
    /// Adds a type_c17_s1 buff, ending at value, to this character's parallel buff lists on every
    /// client.
    /// </summary>
    [PunRPC]
    void SendSkill_1(double value, string value2, PhotonMessageInfo info)
    {
        {
            Player.bfList.Add(bf_type.type_c17_s1);
            Player.bfTimeList.Add(value);
            Player.bfValueList.Add(value2);
        }
    }

    /// <summary>
    /// Both modes face a target or the input direction, play skill_2 and fire a bullet after 0.25
    /// s. The second mode resets wildCount, sets skillDelay2, and passes true as the bullet's up
    /// flag.
    /// </summary>
    public void UseSkill2()
    {
        if (KeyInput.GetInst().secondSkillObj[2].activeInHierarchy == false)
        {
            if (PhotonNetwork.time >= Player.skill[2].sTImer && PhotonNetwork.time>=skillDelay2)
            {
                target = Player.targetSearch(3f);
                if (target != null)
                {
                    transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
                }
                else
                {
                    // With no target, the character faces along rotObj[1]'s local x and y, mapped
                    // onto world x and z around its own position.
                    Vector3 v = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                    transform.LookAt(v);
                }

                Player.anim.Play("skill_2");
                Player.state = 12;
                Invoke("s_2_excute", 0.25f);

                if (Player.bfCheck(bf_type.type_hide).Length > 0)
                {
                    GetComponent<CharacterSkillController>().sTimer[3] = 0;
                }

                Player.skillCool(2);
            }
        }
        else
        {
            target = Player.targetSearch(3f);
            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
            else
            {
                Vector3 v = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                transform.LookAt(v);
            }

            Player.anim.Play("skill_2");
            Player.state = 12;
            Invoke("s_2_excute_1", 0.25f);

            if (Player.bfCheck(bf_type.type_hide).Length > 0)
            {
                GetComponent<CharacterSkillController>().sTimer[3] = 0;
            }
            wildCount = 0;
            skillDelay2 = PhotonNetwork.time + 0.5f;
        }
    }
    /// <summary>
    /// Resets state if it is still 12 and broadcasts the current yaw, so every client spawns the
    /// bullet with the same heading.
    /// </summary>
    void s_2_excute()
    {
        if (Player.state == 12)
        {
            Player.state = 0;
        }
        photonView.RPC("SendSkill_2", PhotonTargets.All, transform.eulerAngles.y, false);
    }
    void s_2_excute_1()
    {
        if (Player.state == 12)
        {
            Player.state = 0;
        }
        photonView.RPC("SendSkill_2", PhotonTargets.All, transform.eulerAngles.y, true);
    }

    /// <summary>
    /// Runs on every client. It spawns a pooled bullet at this character's current position on that
    /// client, turned to the sent yaw, and gives it this controller and the up flag. The pool is
    /// recreated if serialization left it null.
    /// </summary>
    [PunRPC]
    void SendSkill_2(float y, bool value, PhotonMessageInfo info)
    {
        if (pool[0].bulletPool == null)
        {
            pool[0].bulletPool = new MemoryPool();
        }

        GameObject clone = pool[0].bulletPool.NewItem(bullet[0]);
        clone.transform.position = transform.position;
        clone.transform.rotation = Quaternion.Euler(0f, y, 0f);
        clone.GetComponent<SkillBullet>().Skill = this;
        clone.GetComponent<SkillBullet>().up = value;
    }

    /// <summary>
    /// Only the client whose local player has viewID value2 acts. It adds a TimedBuff ending at
    /// value to that player and broadcasts a particle at its position.
    /// </summary>
    [PunRPC]
    void SendSkill_2_hit(double value, int value2, PhotonMessageInfo info)
    {
        if (GameManager.GetInst().LocalPlayerController.view.viewID == value2)
        {
            {
                GameManager.GetInst().LocalPlayerController.bfList.Add(bf_type.TimedBuff);
                GameManager.GetInst().LocalPlayerController.bfTimeList.Add(value);
                // The buff value is encoded with DataConverter.e, like the other buff values in
                // this class.
                string v = DataConverter.GetInst().e("-100");

                GameManager.GetInst().LocalPlayerController.bfValueList.Add(v);
            }

            // The particle lifetime is the time remaining until the buff ends, measured on this
            // client's network clock.
            photonView.RPC("SendSkill_2_particle", PhotonTargets.All, GameManager.GetInst().player.transform.position.x
                , GameManager.GetInst().player.transform.position.z, value - PhotonNetwork.time);
        }
    }
    /// <summary>
    /// Index 22 selects the same GameManager pool and prefab for both the spawn and the later
    /// return, so the two must stay in step. The particle is placed at height 0.
    /// </summary>
    [PunRPC]
    void SendSkill_2_particle(float x, float z, double time, PhotonMessageInfo info)
    {
        int index = 22;
        GameObject clone = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
        clone.transform.position = new Vector3(x, 0f, z);
        StartCoroutine(mpFalse2(clone, System.Convert.ToSingle(time), index));
    }
    /// <summary>
    /// Returns the object to pool index's particle pool after time seconds.
    /// </summary>
    IEnumerator mpFalse2(GameObject obj, float time, int index)
    {
        yield return new WaitForSeconds(time);
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
    }

    /// <summary>
    /// The key-3 cooldown is checked in Update, so this casts unconditionally with a 7-second
    /// window and then starts the cooldown.
    /// </summary>
    public void UseSkill3()
    {
        s_3_excute(7f);
        Player.skillCool(3);
    }
    /// <summary>
    /// A positive t takes its buff value from sv1[3] of the cs_17 row; any other t uses sv2[3].
    /// Either way, SendSkill_3 receives the window end (now + t), a follow-up end (now + 5) and the
    /// encoded value. A non-positive t gives an end not after now, so SendSkill_3 takes its expiry
    /// branch.
    /// </summary>
    public void s_3_excute(float t)
    {
        int s2v0 = 3;
        if (t > 0)
        {
            string[] v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv1[s2v0]), ",");
            float v01 = 0;
            if (v.GetLength(0) > 1)
            {
                v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv1[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
            }
            else
            {
                v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv1[s2v0]), ",")[0]);
            }

            string value2 = DataConverter.GetInst().e(v01);
            photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + t, PhotonNetwork.time + 5f, value2);
        }
        else
        {

            string[] v = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv2[s2v0]), ",");
            float v01 = 0;
            if (v.GetLength(0) > 1)
            {
                v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv2[s2v0]), ",")[(int)DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s2v0]) - 1]);
            }
            else
            {
                v01 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(int)mgd_type.cs_17].sv2[s2v0]), ",")[0]);
            }

            string value2 = DataConverter.GetInst().e(v01);
            photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time + t, PhotonNetwork.time + 5f, value2);
        }
    }
    /// <summary>
    /// Runs on every client and first stores the window end in sTimer[3], which drives sObj[3] and
    /// the dash attack. Whether the window is active is judged against the receiving client's
    /// network time.
    /// </summary>
    [PunRPC]
    void SendSkill_3(double value, double value2, string value3, PhotonMessageInfo info)
    {
        sTimer[3] = value;
        if (PhotonNetwork.time < value)
        {
            if (Player.view.isMine == true)
            {
                // Removing before adding keeps a single TimedBuff entry instead of stacking them.
                Player.bfRemove(bf_type.TimedBuff);
                Player.bfList.Add(bf_type.TimedBuff);
                Player.bfTimeList.Add(value);
                Player.bfValueList.Add(value3);
            }


            // Every client marks this character hidden with type_hide until value.
            Player.bfList.Add(bf_type.type_hide);
            Player.bfTimeList.Add(value);
            Player.bfValueList.Add(DataConverter.GetInst().e("0"));

            if (Player.view.isMine == true)
            {
                // Strips every type_hp_0 entry from all three parallel lists. Stepping i back
                // after RemoveAt keeps the entry that slid into slot i from being skipped.
                for (int i = 0; i < Player.bfList.Count; i++)
                {
                    if (Player.bfList[i] == bf_type.type_hp_0)
                    {
                        Player.bfList.RemoveAt(i);
                        Player.bfTimeList.RemoveAt(i);
                        Player.bfValueList.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        else
        {
            // Expiry branch: the owner gets a TimedBuff and a type_c17_s3 buff, both ending at
            // value2, each replacing any earlier entry of that type. Every client then removes
            // type_hide.
            if (Player.view.isMine == true)
            {
                Player.bfRemove(bf_type.TimedBuff);
                Player.bfList.Add(bf_type.TimedBuff);
                Player.bfTimeList.Add(value2);
                Player.bfValueList.Add(value3);

                Player.bfRemove(bf_type.type_c17_s3);
                Player.bfList.Add(bf_type.type_c17_s3);
                Player.bfTimeList.Add(value2);
                Player.bfValueList.Add(DataConverter.GetInst().e("0"));

            }
            Player.bfRemove(bf_type.type_hide);
        }
    }
}
