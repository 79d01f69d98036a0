/*
 * Runs one networked character's basic attack, jump and four skills, and chooses which of its two
 * model sets is shown. On the owning client, Update reads the single key code that KeyInput stored
 * for this frame and checks that action's cooldown against PhotonNetwork.time. The matching action
 * plays an animation, sets Controller.state and schedules an Invoke callback a fraction of a
 * second later. That callback resets the state and either applies a hit through the target's
 * controller or broadcasts an RPC that spawns pooled bullets and effects on every client. Skill3
 * toggles skin3Active everywhere, and most actions branch on it; passiveList, filled by
 * SendPassive on the owner, changes Skill0 and Skill1 in that form.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSkills2 : Photon.MonoBehaviour {

    /// <summary>
    /// Taken from the same GameObject in Start; animation, state, cooldowns, stats and the network
    /// view are all reached through it.
    /// </summary>
    public PlayerController Controller;

    /// <summary>
    /// Effect objects matched by index to skill_0..skill_3 in animFuncManager, so at least four
    /// entries are needed; setSkin reparents them onto the chosen skin's anchors.
    /// </summary>
    public GameObject[] sObj;
    /// <summary>
    /// Network time until which animFuncManager keeps each sObj shown whatever the animation; Start
    /// reallocates it to sObj's length, so inspector values are discarded, and only index 3 is
    /// written here (by SendSkill_3).
    /// </summary>
    public double[] sTimer;
    bool[] sObjsw = null;

    bool[] btnsw = null;

    /// <summary>
    /// Serializable so the array can be filled in the inspector; pool index 0 serves basic-attack
    /// bullets, 1 Skill0 bullets and 2 Skill1 ground effects, each paired with the prefab at the
    /// same index in bullet.
    /// </summary>
    [System.Serializable]
    public class Pool
    {
        public MemoryPool bulletPool = new MemoryPool();
    }
    public Pool[] pool;

    public GameObject[] bullet;
    public Transform[] bulletPosition;

    /// <summary>
    /// Four anchor objects per skin; setSkin parents sObj[j] under position[j] of the chosen skin
    /// so the skill effects follow that model.
    /// </summary>
    [System.Serializable]
    public class skillPosition
    {
        public GameObject[] position = new GameObject[4];
    }
    public skillPosition[] positionList;
    public GameObject[] swordList;

    /// <summary>
    /// skinList, anim, meshObj, rootObj and positionList are parallel arrays indexed by the skin
    /// number held in PlayerInfo[4].
    /// </summary>
    public GameObject[] skinList;
    public Animator[] anim;
    /// <summary>
    /// Becomes true once setSkin has run; Update uses it to apply the skin only once and to start
    /// animFuncManager only after a model is chosen.
    /// </summary>
    public bool skinSW = false;

    public GameObject[] rootObj;
    public GameObject[] meshObj;

    /// <summary>
    /// Alternate-form model set used while skin3Active is true, indexed by the same skin number as
    /// skinList.
    /// </summary>
    public GameObject[] s3_obj;
    public Animator[] s3_anim;
    public GameObject[] s3_rootObj;
    public GameObject[] s3_meshObj;

    /// <summary>
    /// Objects marked by SendPassive on the owning client; Skill0 and Skill1 in the alternate form
    /// check membership, and passiveRemove takes entries out.
    /// </summary>
    public List<GameObject> passiveList = new List<GameObject>();
    public bool coolLock_a = false;

    /// <summary>
    /// Attack-sound latch for animFuncManager: 999 means idle/run was seen, 1000 means a sound was
    /// already started for the current attack.
    /// </summary>
    public int essw = 0;

    /// <summary>
    /// Last target chosen by an action; the delayed callbacks hit it, and Update keeps facing it
    /// while an attack or skill_0..2 animation plays.
    /// </summary>
    public Transform target;
    public double downTimer;
    /// <summary>
    /// Set on every client by SendSkill_3; true selects the s3_ model set and the alternate branch
    /// of each action.
    /// </summary>
    public bool skin3Active;

    /// <summary>
    /// Must run before Update, which reads Controller, sTimer and the sObj-sized arrays every
    /// frame.
    /// </summary>
    void Start()
    {
        Controller = this.transform.GetComponent<PlayerController>();

        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];

        // Only the owner seeds sManager[3], which s_0_excute_1 later reads through d_int to pick
        // an entry from comma-separated table values.
        if (Controller.view.isMine)
        {
            Controller.sManager[3] = DataConverter.GetInst().e("1");
            KeyInput.GetInst().spCheck();
        }
    }
    /// <summary>
    /// Shows skin `value` and hides the rest, then points Controller's animator, mesh and root and
    /// p_sync's anim at the shown skin; a value outside the array hides every skin but still sets
    /// skinSW.
    /// </summary>
    void setSkin(int value)
    {
        for (int i = 0; i < skinList.GetLength(0); ++i)
        {
            if (i == value)
            {
                skinList[i].gameObject.active = true;

                // Reparenting keeps the skill effects attached to the visible model; missing
                // effects or anchors are skipped rather than failing.
                for (int j = 0; j < positionList[i].position.GetLength(0); ++j)
                {
                    if (sObj[j] != null && positionList[i].position[j] != null)
                    {
                        sObj[j].transform.parent = positionList[i].position[j].transform;
                    }
                }

                Controller.anim = anim[i];
                this.GetComponent<p_sync>().anim = Controller;

                Controller.skin = meshObj[i];
                Controller.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.active = false;
            }
        }

        skinSW = true;
    }

    /// <summary>
    /// The part above the ownership check runs on every client so remote copies also get their skin
    /// and effect visibility; input handling below it runs only on the owner.
    /// </summary>
    void Update()
    {
        // PlayerInfo[0] becomes the index into GameManager.effectChar for the attack sound.
        if (Controller.anim != null && skinSW == true)
            animFuncManager(System.Convert.ToInt32(Controller.PlayerInfo[0]));

        // An empty PlayerInfo[4] means the skin number has not arrived yet, so the skin is retried
        // each frame until it has.
        if (skinSW == false && Controller.PlayerInfo[4].Length > 0)
        {
            setSkin(System.Convert.ToInt32(Controller.PlayerInfo[4]));
        }

        if (!Controller.view.isMine)
            return;

        // 게임플레이 컨트롤
        if (Controller.deadsw == true)
            return;

        // The else-if chain runs at most one action per frame; each skill runs only once
        // PhotonNetwork.time reaches its sTImer, and Jump has no cooldown.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= Controller.attack.sTImer)
        {
            BasicAttack();
        }
        else if (KeyInput.GetInst().keyValue.Equals("J"))
        {
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= Controller.skill[0].sTImer)
        {
            Skill0();
        }
        else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= Controller.skill[1].sTImer)
        {
            Skill1();
        }
        else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= Controller.skill[2].sTImer)
        {
            Skill2();
        }
        else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= Controller.skill[3].sTImer)
        {
            Skill3();
        }
        // The key code is cleared whether or not an action ran, so a press made during a cooldown
        // is dropped, not queued.
        KeyInput.GetInst().keyValue = string.Empty;

        // 고정 기능
        bool blockSetA = false;
        bool blockSetB = false;

        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (Controller.PendingSwitch == false)
                blockSetA = true;
            blockSetB = false;

            // Faces the target on the horizontal plane by reusing this object's own height, so the
            // character turns without tilting.
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (Controller.PendingSwitch == false)
                blockSetA = true;
            blockSetB = false;

            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (Controller.PendingSwitch == false)
                blockSetA = true;
            blockSetB = false;

            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }
        else if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (Controller.PendingSwitch == false)
                blockSetA = true;
            blockSetB = false;

            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
            }
        }
        Controller.bLock[0] = blockSetA;
        Controller.bLock[1] = blockSetB;
    }
    /// <summary>
    /// Each frame, shows each sObj[i] while skill_i's animation plays or while PhotonNetwork.time
    /// is before sTimer[i], and writes active only when it changes. For sound: essw starts at 0, so
    /// the first attack frame plays the clip and sets essw to 1000. Later attack frames leave it at
    /// 1000 and play nothing. Reaching idle or run sets 999, and the next attack frame turns 999
    /// into 0, so the clip plays again.
    /// </summary>
    void animFuncManager(int index)
    {
        AudioClip sclip = null;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (essw == 999)
                essw = 0;
            sclip = GameManager.GetInst().effectChar[index].a[0];
        }

        bool setSw1 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") ||
            PhotonNetwork.time < sTimer[0])
        {
            setSw1 = true;
        }
        if (sObj[0].active != setSw1)
        {
            sObj[0].active = setSw1;
        }

        bool setSw2= false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") ||
            PhotonNetwork.time < sTimer[1])
        {
            setSw2 = true;
        }
        if (sObj[1].active != setSw2)
        {
            sObj[1].active = setSw2;
        }

        bool setSw3 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") ||
            PhotonNetwork.time < sTimer[2])
        {
            setSw3 = true;
        }
        if (sObj[2].active != setSw3)
        {
            sObj[2].active = setSw3;
        }

        bool setSw4 = false;
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") ||
            PhotonNetwork.time < sTimer[3])
        {
            setSw4 = true;
        }
        if (sObj[3].active != setSw4)
        {
            sObj[3].active = setSw4;
        }

        // Idle or run also clears the effect clip and coolLock_a; this runs before the play check,
        // so an attack frame never sees essw as 999.
        if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
            Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            Controller.effectSound.clip = null;
            coolLock_a = false;
        }

        if (sclip != null && essw < 999)
        {
            essw = 1000;
            Controller.effectSound.clip = sclip;
            Controller.effectSound.time = 0;
            Controller.effectSound.Play();
        }
    }

    /// <summary>
    /// Normal form: searches within 3, faces the target and broadcasts SendAttack so every client
    /// spawns the bullet, then frees the state after 0.35 s. Alternate form: searches within 1.4,
    /// faces the target or the input direction, and applies damage directly in s_A_excute_1 after
    /// 0.25 s.
    /// </summary>
    public void BasicAttack()
    {
        if (skin3Active == false)
        {

            target = Controller.targetSearch(3);

            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }

            if (target != null)
            {
                // Type 1 is another player's character and type 2 a tagged mob; other targets get
                // no bullet, but the animation and cooldown still apply.
                if (target.transform.tag == "player" && target.GetComponent<PlayerController>().view.isMine == false)
                {
                    photonView.RPC("SendAttack", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
                }
                else if (target.transform.tag == "Object")
                {
                    photonView.RPC("SendAttack", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
                }
            }

            Controller.anim.Play("attack");
            Controller.state = 2;
            Invoke("s_A_excute", 0.35f);
        }
        else
        {
            target = Controller.targetSearch(1.4f);

            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
            else
            {
                // The rotObj[1] local x and y become world x and z offsets at this object's
                // height; for example (1, 0) turns the character toward world +x.
                Vector3 targetPostion = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                transform.LookAt(targetPostion);
            }

            Controller.anim.Play("attack");
            Controller.state = 2;
            Invoke("s_A_excute_1", 0.25f);
        }

        {
            // Sets the cooldown from attack.sTime for both forms, after the action has already
            // started.
            Controller.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Controller.attack.sTime);
        }
    }
    /// <summary>
    /// Resets the state only if it is still 2, so an action that started in the meantime keeps its
    /// own state.
    /// </summary>
    void s_A_excute()
    {
        if (Controller.state == 2)
            Controller.state = 0;
    }
    /// <summary>
    /// Runs on every client; the sender's viewID is resolved locally, and if that view is not found
    /// here no bullet spawns on this client.
    /// </summary>
    [PunRPC]
    void SendAttack(int targetType, int target, PhotonMessageInfo info)
    {
        Transform findTarget1 = findTarget(targetType, target);
        if (findTarget1 != null)
        {
            // Recreates a missing pool so NewItem has somewhere to draw from.
            if (pool[0].bulletPool == null)
                pool[0].bulletPool = new MemoryPool();
            GameObject obj = pool[0].bulletPool.NewItem(bullet[0]);
            obj.transform.position = bulletPosition[0].position;
            // Uses this character's yaw on the receiving client at the moment the RPC arrives.
            obj.transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
            obj.GetComponent<Bullet>().target = findTarget1;
            if (findTarget1.CompareTag("player"))
            {
                obj.GetComponent<Bullet>().hitPosition = findTarget1.GetComponent<PlayerController>().rootObj;
            }
            else if (findTarget1.CompareTag("Object"))
            {
                obj.GetComponent<Bullet>().hitPosition = findTarget1.GetComponent<MobController>().rootObj.transform;
            }
            // The bullet gets its target, its aim point (a player's rootObj or a mob's rootObj)
            // and a reference back to this component.
            obj.GetComponent<Bullet>().Skill = this;
        }
    }

    /// <summary>
    /// Hits the target saved by BasicAttack 0.25 s earlier with cur_d2's value; a non-empty answer
    /// drives lifesteal equal to the answer times status[6].value[0] / 100. For example, 200 and 10
    /// give 20, which is sent only if positive.
    /// </summary>
    void s_A_excute_1()
    {
        if (Controller.state == 2)
            Controller.state = 0;

        if (target != null)
        {
            if (target.transform.tag == "player" && target.GetComponent<PlayerController>().view.isMine == false)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

                string sd2_src = Controller.cur_d2();
                string answer = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, sd2_src, 1, Controller.apply3());
                if (answer.Length > 0)
                {
                    float value = (DataConverter.GetInst().d_float(answer) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
                    if (value > 0f)
                    {
                        Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(value));
                    }
                }
                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Controller.PlayerInfo[0]), "A", string.Empty, 1);
            }
            else if (target.transform.tag == "Object")
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

                string sd2_src = Controller.cur_d2();
                string answer = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, sd2_src, Controller.apply3());
                if (answer.Length > 0)
                {
                    float value = (DataConverter.GetInst().d_float(answer) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
                    if (value > 0f)
                    {
                        Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(value));
                    }
                }
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Controller.PlayerInfo[0]), "A", string.Empty, 1);
            }
        }
    }
    /// <summary>
    /// Jumps only from idle or run and not during PendingSwitch; it replaces the vertical velocity
    /// with 7 and keeps the horizontal part.
    /// </summary>
    public void Jump()
    {
        if (Controller.PendingSwitch == false)
        {
            if (Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") ||
                    Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x, 7, Controller.rigid.velocity.z);
            }
        }
    }
    /// <summary>
    /// Normal form fires a projectile through s_0_excute after 0.35 s; alternate form searches
    /// within 1.7 and strikes in s_0_excute_1 after 0.25 s. Both start skill 0's cooldown.
    /// </summary>
    public void Skill0()
    {
        if (skin3Active == false)
        {

            target = Controller.targetSearch(3);

            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
            else
            {
                Vector3 targetPostion = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                transform.LookAt(targetPostion);
            }

            Controller.anim.Play("skill_0");
            Controller.state = 10;
            Invoke("s_0_excute", 0.35f);
        }
        else
        {
            target = Controller.targetSearch(1.7f);

            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
            else
            {
                Vector3 targetPostion = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                transform.LookAt(targetPostion);
            }

            Controller.anim.Play("skill_0");
            Controller.state = 10;
            Invoke("s_0_excute_1", 0.25f);
        }

        Controller.skillCool(0);
    }
    /// <summary>
    /// Sends the yaw after the wait, so every client spawns the bullet facing the way the character
    /// faces now.
    /// </summary>
    void s_0_excute()
    {
        if (Controller.state == 10)
            Controller.state = 0;

        photonView.RPC("SendSkill_0", PhotonTargets.All, transform.eulerAngles.y);
    }
    /// <summary>
    /// Draws from pool 1 at the basic-attack spawn point and hands the bullet this component
    /// through p_19.
    /// </summary>
    [PunRPC]
    void SendSkill_0(float y, PhotonMessageInfo info)
    {
        if (pool[1].bulletPool == null)
            pool[1].bulletPool = new MemoryPool();

        GameObject obj = pool[1].bulletPool.NewItem(bullet[1]);
        obj.transform.position = bulletPosition[0].position;
        obj.transform.rotation = Quaternion.Euler(0f, y, 0f);
        obj.GetComponent<SkillBullet2>().p_19 = this;
    }
    /// <summary>
    /// Strikes the saved target with damage built from table row ciList[local PlayerInfo[0]],
    /// column 0. For each of sv2, sv3 and sv4, the d_string result is split on commas. With several
    /// entries, the one at d_int(sManager[3]) - 1 is used; otherwise the single entry is used. sv4
    /// counts only if the target is in passiveList, and is 0 otherwise.
    /// </summary>
    void s_0_excute_1()
    {
        if (Controller.state == 10)
            Controller.state = 0;

        if (target != null)
        {
            bool passiveSw = false;
            // The loop sets the flag on any match, so a target listed more than once still counts
            // once.
            for (int i = 0; i < passiveList.Count; ++i)
            {
                if (passiveList[i] == target.gameObject)
                {
                    passiveSw = true;
                }
            }

            if (target.transform.tag == "player" && target.GetComponent<PlayerController>().view.isMine == false)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

                int tb_snum = 0;

                string[] sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tb_snum]), ",");
                float sv2 = 0;
                if (sv2_c.GetLength(0) > 1)
                    sv2 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                else
                    sv2 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tb_snum]), ","))[0]);

                sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tb_snum]), ",");
                float sv3 = 0;
                if (sv2_c.GetLength(0) > 1)
                    sv3 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                else
                    sv3 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tb_snum]), ","))[0]);

                sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[tb_snum]), ",");
                float sv4 = 0;
                if (passiveSw)
                {
                    if (sv2_c.GetLength(0) > 1)
                        sv4 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    else
                        sv4 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[tb_snum]), ","))[0]);
                }

                // Damage = (sv2 + (max_value0 − current status[0]) × sv3 / 100) × (1 + sv4 / 100).
                // For example, sv2 50, max 1000, current 600, sv3 10 and sv4 20 give (50 + 40) ×
                // 1.2 = 108.
                string sd2_src = DataConverter.GetInst().e((sv2 + ((DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().status[0].value[0])) * sv3 * 0.01f)) * (1f + (sv4 * 0.01f)));

                string answer = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, sd2_src, 1, Controller.apply3());
                if (answer.Length > 0)
                {
                    float value = (DataConverter.GetInst().d_float(answer) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
                    if (value > 0f)
                    {
                        Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(value));
                    }
                }
                // Sound tag "S" with "0" names skill 0, passed with the value 4, the same call
                // shape as the basic attack's "A" with 1.
                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Controller.PlayerInfo[0]), "S", "0", 4);
            }
            else if (target.transform.tag == "Object")
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

                int tb_snum = 0;

                string[] sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tb_snum]), ",");
                float sv2 = 0;
                if (sv2_c.GetLength(0) > 1)
                    sv2 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                else
                    sv2 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[tb_snum]), ","))[0]);

                sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tb_snum]), ",");
                float sv3 = 0;
                if (sv2_c.GetLength(0) > 1)
                    sv3 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                else
                    sv3 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[tb_snum]), ","))[0]);

                sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[tb_snum]), ",");
                float sv4 = 0;
                if (passiveSw)
                {
                    if (sv2_c.GetLength(0) > 1)
                        sv4 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    else
                        sv4 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[tb_snum]), ","))[0]);
                }

                string sd2_src = DataConverter.GetInst().e((sv2 + ((DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<MobController>().status[0].value[0])) * sv3 * 0.01f)) * (1f + (sv4 * 0.01f)));

                string answer = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, sd2_src, Controller.apply3());
                if (answer.Length > 0)
                {
                    float value = (DataConverter.GetInst().d_float(answer) * DataConverter.GetInst().d_float(Controller.status[6].value[0])) / 100f;
                    if (value > 0f)
                    {
                        Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(value));
                    }
                }
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Controller.PlayerInfo[0]), "S", "0", 4);
            }
        }
    }
    /// <summary>
    /// Normal form fires a ground effect from s_1_excute after 0.3 s. Alternate form dashes: toward
    /// a target within 4.5 only if it is in passiveList, otherwise forward at 6.5 with the target
    /// cleared. Both start skill 1's cooldown.
    /// </summary>
    public void Skill1()
    {
        if (skin3Active == false)
        {
            target = null;

            Controller.anim.Play("skill_1");
            Controller.state = 11;
            Invoke("s_1_excute", 0.3f);
        }
        else
        {

            target = Controller.targetSearch(4.5f);

            bool passiveSw = false;
            for (int i = 0; i < passiveList.Count; ++i)
            {
                if (target != null && passiveList[i] == target.gameObject)
                {
                    passiveSw = true;
                }
            }

            if (target != null && passiveSw == true)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
                // Horizontal distance times 2.1 sets the dash speed, so a target 3 units away
                // gives speed 6.3; ignoring height keeps slopes from changing the speed.
                Controller.rigid.velocity = Controller.transform.forward * Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(target.position.x, 0, target.position.z)) * 2.1f;
            }
            else
            {
                target = null;
                Vector3 targetPostion = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                transform.LookAt(targetPostion);
                Controller.rigid.velocity = Controller.transform.forward * 6.5f;
            }

            Controller.anim.Play("skill_1");
            Controller.state = 11;
            Invoke("s_1_excute_1", 0.3f);
        }

        Controller.skillCool(1);
    }

    /// <summary>
    /// Faces the current input direction after the wait and places the effect one unit ahead,
    /// because transform.forward has length 1.
    /// </summary>
    void s_1_excute()
    {
        if (Controller.state == 11)
            Controller.state = 0;

        target = null;

        Vector3 targetPostion = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
        transform.LookAt(targetPostion);
        photonView.RPC("SendSkill_1", PhotonTargets.All, transform.position.x + transform.forward.x, transform.position.z + transform.forward.z);
    }
    /// <summary>
    /// Spawns the pool-2 ground effect at height 0 on every client and links it back through p_19.
    /// </summary>
    [PunRPC]
    void SendSkill_1(float x, float z, PhotonMessageInfo info)
    {
        if (pool[2].bulletPool == null)
            pool[2].bulletPool = new MemoryPool();

        GameObject obj = pool[2].bulletPool.NewItem(bullet[2]);
        obj.transform.position = new Vector3(x, 0, z);
        obj.GetComponent<GroundEffect>().p_19 = this;
    }
    /// <summary>
    /// Spawns pooled particle 25 at the given ground point; mpFalse2 returns it after 1 s.
    /// </summary>
    [PunRPC]
    void SendSkill_1_hit(float x, float z, PhotonMessageInfo info)
    {
        GameObject obj = GameManager.GetInst().addPool[25].particleObj.NewItem(GameManager.GetInst().addParticle[25]);
        obj.transform.position = new Vector3(x, 0, z);

        StartCoroutine(mpFalse2(obj, 1f, 25));
    }
    /// <summary>
    /// The index must be the addPool slot the object came from, or it is returned to the wrong
    /// pool.
    /// </summary>
    public IEnumerator mpFalse2(GameObject obj, float time, int index)
    {
        yield return new WaitForSeconds(time);
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
    }
    void s_1_excute_1()
    {
        if (Controller.state == 11)
            Controller.state = 0;
    }
    /// <summary>
    /// Normal form reads sv2 and sv3 from ciList[17], column 2, with level entry d_int(sManager[2])
    /// - 1, and broadcasts an attack-speed buff of e(sv2) that lasts sv3 seconds. Alternate form
    /// only turns toward a target within 1.7 or the input direction. Both free the state after 0.25
    /// s and start skill 2's cooldown.
    /// </summary>
    public void Skill2()
    {
        if (skin3Active == false)
        {
            target = null;

            int tb_snum = 2;

            string[] sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv2[tb_snum]), ",");
            float sv2 = 0;
            if (sv2_c.GetLength(0) > 1)
                sv2 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv2[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tb_snum]) - 1]);
            else
                sv2 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv2[tb_snum]), ","))[0]);

            sv2_c = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv3[tb_snum]), ",");
            float sv3 = 0;
            if (sv2_c.GetLength(0) > 1)
                sv3 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv3[tb_snum]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tb_snum]) - 1]);
            else
                sv3 = System.Convert.ToSingle((System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[17].sv3[tb_snum]), ","))[0]);

            string value = DataConverter.GetInst().e(sv2);
            // The expiry is an absolute network time, so all clients agree on it; sv3 = 5 means
            // five seconds after the cast.
            photonView.RPC("SendSkill_2", PhotonTargets.All, PhotonNetwork.time + sv3, value);

            Controller.anim.Play("skill_2");
            Controller.state = 12;
            Invoke("s_2_excute", 0.25f);
        }
        else
        {
            target = Controller.targetSearch(1.7f);

            if (target != null)
            {
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            }
            else
            {
                Vector3 targetPostion = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y, transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
                transform.LookAt(targetPostion);
            }

            Controller.anim.Play("skill_2");
            Controller.state = 12;
            Invoke("s_2_excute", 0.25f);
        }
        Controller.skillCool(2);
    }
    void s_2_excute()
    {
        if (Controller.state == 12)
            Controller.state = 0;
    }
    /// <summary>
    /// Appends one buff to three parallel lists; the three Adds must stay together so a single
    /// index refers to the same buff in each.
    /// </summary>
    [PunRPC]
    void SendSkill_2(double value, string value2, PhotonMessageInfo info)
    {
        Controller.bfList.Add(bf_type.AttackSpeedBuff);
        Controller.bfTimeList.Add(value);
        Controller.bfValueList.Add(value2);
    }
    /// <summary>
    /// Same as SendSkill_1_hit, using addPool slot 26.
    /// </summary>
    [PunRPC]
    void SendSkill_2_hit(float x, float z, PhotonMessageInfo info)
    {
        GameObject obj = GameManager.GetInst().addPool[26].particleObj.NewItem(GameManager.GetInst().addParticle[26]);
        obj.transform.position = new Vector3(x, 0, z);

        StartCoroutine(mpFalse2(obj, 1f, 26));
    }

    /// <summary>
    /// Broadcasts the opposite form with the current skin number and an effect time one second
    /// ahead, then sets skills 0 to 2's sTImer to 0 so they are ready at once in the new form.
    /// </summary>
    public void Skill3()
    {
        if (skin3Active == false)
        {
            photonView.RPC("SendSkill_3", PhotonTargets.All, true, System.Convert.ToInt32(Controller.PlayerInfo[4]), PhotonNetwork.time + 1d);
        }
        else
        {
            photonView.RPC("SendSkill_3", PhotonTargets.All, false, System.Convert.ToInt32(Controller.PlayerInfo[4]), PhotonNetwork.time + 1d);
        }
        Controller.skillCool(3);

        Controller.skill[0].sTImer = 0f;
        Controller.skill[1].sTImer = 0f;
        Controller.skill[2].sTImer = 0f;
    }
    /// <summary>
    /// On every client, sets sTimer[3] so animFuncManager shows sObj[3] for about one second. Hides
    /// one model set, shows entry value2 of the other, and retargets Controller's animator, mesh
    /// and root to it.
    /// </summary>
    [PunRPC]
    void SendSkill_3(bool value, int value2, double value3, PhotonMessageInfo info)
    {
        sTimer[3] = value3;
        skin3Active = value;

        if (value == true)
        {
            for (int i = 0; i < skinList.GetLength(0); ++i)
            {
                skinList[i].gameObject.active = false;
            }

            for (int i = 0; i < s3_obj.GetLength(0); ++i)
            {
                if (i == value2)
                {
                    s3_obj[i].gameObject.active = true;

                    Controller.anim = s3_anim[i];
                    Controller.skin = s3_meshObj[i];
                    Controller.rootObj = s3_rootObj[i].transform;
                }
                else
                {
                    s3_obj[i].gameObject.active = false;
                }
            }
        }
        else
        {
            for (int i = 0; i < s3_obj.GetLength(0); ++i)
            {
                s3_obj[i].gameObject.active = false;
            }

            for (int i = 0; i < skinList.GetLength(0); ++i)
            {
                if (i == value2)
                {
                    skinList[i].gameObject.active = true;

                    Controller.anim = anim[i];

                    Controller.skin = meshObj[i];
                    Controller.rootObj = rootObj[i].transform;
                }
                else
                {
                    skinList[i].gameObject.active = false;
                }
            }
        }

        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s3[0], transform.position, 1f);

        // Only the owner refreshes KeyInput's state after the change.
        if (Controller.view.isMine == true)
        {
            KeyInput.GetInst().spCheck();
        }
    }
    /// <summary>
    /// Linear search over tagged objects for the given viewID; players count only while their owner
    /// is active. The last match wins, and the result is null when nothing matches or the type is
    /// not 1 or 2.
    /// </summary>
    Transform findTarget(int targetType, int target)
    {
        Transform findTarget = null;
        if (targetType == 1)
        {
            GameObject[] objsoax = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < objsoax.GetLength(0); ++i)
            {
                PlayerController blah = objsoax[i].GetComponent<PlayerController>();

                if (blah.view.isOwnerActive == true)
                {
                    if (blah.view.viewID == target)
                    {
                        findTarget = objsoax[i].transform;
                    }
                }
            }
        }
        else if (targetType == 2)
        {
            GameObject[] objsoax = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < objsoax.GetLength(0); ++i)
            {
                MobController blah = objsoax[i].GetComponent<MobController>();
                if (blah.view.viewID == target)
                {
                    findTarget = objsoax[i].transform;
                }
            }
        }

        return findTarget;
    }
    /// <summary>
    /// Every client attaches pooled particle 27 to the target's origin and schedules its return
    /// after 4 s. Only the owner links the effect back to this component and adds the target to
    /// passiveList; repeated marks add the same object again.
    /// </summary>
    [PunRPC]
    void SendPassive(int targetType, int target, PhotonMessageInfo info)
    {
        Transform findTarget1 = findTarget(targetType, target);
        if (findTarget1 != null)
        {
            GameObject efObj = GameManager.GetInst().addPool[27].particleObj.NewItem(GameManager.GetInst().addParticle[27]);
            efObj.transform.parent = findTarget1;
            efObj.transform.localPosition = Vector3.zero;
            if (Controller.view.isMine == true)
            {
                efObj.GetComponent<pp_19_passive>().target = findTarget1.gameObject;
                efObj.GetComponent<pp_19_passive>().p_19 = this;
                passiveList.Add(findTarget1.gameObject);
            }
            StartCoroutine(efObj.GetComponent<pp_19_passive>().mpFalse2(efObj, 4f, 27));
        }
    }
    /// <summary>
    /// Takes matching entries out of passiveList, so that object no longer gets the passive-only
    /// paths in Skill0 and Skill1.
    /// </summary>
    public void passiveRemove(GameObject obj)
    {
        for (int i = 0; i < passiveList.Count; ++i)
        {
            if (passiveList[i] == obj)
            {
                passiveList.RemoveAt(i);
            }
        }
    }
}
