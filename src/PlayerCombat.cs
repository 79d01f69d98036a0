/*
 * Runs one player's combat in a networked match. Each frame, on every client, it applies the
 * chosen skin once PlayerInfo[4] has a value, shows or hides the per-skill effect objects to match
 * the animator state, and plays the attack sound. Only the locally owned copy then reads the
 * pending key and starts an attack, jump or skill whose cooldown time has passed. Attack and
 * skills 0 and 2 find a target and send an RPC with a type code (1 player, 2 object) and its view
 * ID, and each client resolves that ID and fires a pooled projectile. Delayed callbacks put the
 * state back to NON only if no other action has replaced it.
 */
using UnityEngine;

public class PlayerCombat : Photon.MonoBehaviour {
    public PlayerController playerController;
    /// <summary>
    /// Effect objects, one per skill. Indices 0 to 3 are switched on and off in animFuncManager and
    /// re-parented under the skin's slots by setSkin.
    /// </summary>
    public GameObject[] sObj;
    /// <summary>
    /// Per-skill times on the PhotonNetwork clock. A skill's effect object stays visible while the
    /// network time is still below its entry.
    /// </summary>
    public double[] sTimer;
    private bool[] sObjsw = null;
    private bool[] btnsw;
    [System.Serializable]
    public class Pool
    {
        /// <summary>
        /// Spawns and reuses projectile instances. Pool index 0 serves the basic attack, 1 serves
        /// skill 0 and 2 serves skill 2, matching the bullet and bulletPosition indices.
        /// </summary>
        public MemoryPool bulletPool = new MemoryPool();
    }
    //bullet
    public Pool[] pool;
    public GameObject[] bullet;
    public Transform[] bulletPosition;

    [System.Serializable]
    public class skillPosition
    {
        /// <summary>
        /// Attach points for one skin. Slot j receives sObj[j].
        /// </summary>
        public GameObject[] position = new GameObject[4];
    }

    /// <summary>
    /// Indexed by skin number, like skinList, anim, meshObj and rootObj.
    /// </summary>
    public skillPosition[] positionList;
    public GameObject[] swordList;
    public GameObject[] skinList;
    public Animator[] anim;
    /// <summary>
    /// Becomes true after setSkin runs. It stops the skin from being applied again and lets
    /// animFuncManager start running.
    /// </summary>
    public bool skinSW = false;
    public GameObject[] rootObj;
    public GameObject[] meshObj;
    public bool coolLock_a = false;
    /// <summary>
    /// Gate for the attack sound. 999 means idle or run was seen, and 1000 means the sound has
    /// already started. The sound plays once each time the attack state is entered after idle or
    /// run. A second attack with no idle in between is silent.
    /// </summary>
    public int essw = 0;
    /// <summary>
    /// Last target found. Update turns the player toward it during the attack and skill 0 to 2
    /// states.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Sizes the per-skill arrays to sObj, so every index into sObj is also valid in sTimer. Any
    /// sTimer values set in the inspector are replaced with zeros.
    /// </summary>
    void Start () {
        playerController = transform.GetComponent<PlayerController>();
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
    }

    /// <summary>
    /// Activates skinList[value], deactivates every other skin and moves the effect objects onto
    /// that skin's slots. It also points PlayerController and p_sync at that skin's animator, mesh
    /// and root. If value matches no index, every skin is hidden and nothing is assigned, but
    /// skinSW still becomes true.
    /// </summary>
    void setSkin(int value)
    {
        for (int i = 0; i < skinList.GetLength(0); i++)
        {
            if (i == value)
            {
                skinList[i].gameObject.SetActive(true);
                for (int j = 0; j < positionList[i].position.GetLength(0); j++)
                {
                        if (sObj[j] != null && positionList[i].position[j] != null)
                        {
                            sObj[j].transform.parent = positionList[i].position[j].transform;
                        }
                }

                playerController.anim = anim[i];
                transform.GetComponent<p_sync>().anim = playerController;
                playerController.skin = meshObj[i];
                playerController.rootObj = rootObj[i].transform;
            }
            else
            {
                skinList[i].gameObject.SetActive(false);
            }
        }
        skinSW = true;
    }

    // Update is called once per frame
	void Update ()
    {
        // This runs before the ownership check, so remote copies also show effects. PlayerInfo[0]
        // selects the character's effect set in GameManager.
        if (playerController.anim != null && skinSW) { animFuncManager(System.Convert.ToInt32(playerController.PlayerInfo[0])); }
        if (skinSW == false)
        {
            if (playerController.PlayerInfo[4].Length > 0)
            {
                // The skin index is stored as a string. For example, "2" selects skinList[2].
                setSkin(System.Convert.ToInt32(playerController.PlayerInfo[4]));
            }
        }

        // Remote copies stop here. Input handling and movement locks apply only to the local
        // player.
        if (!playerController.view.isMine) { return; }
        if(playerController.deadsw){ return; }

        // At most one action per frame. A key pressed while its cooldown is running matches no
        // branch and is cleared below, so the press is dropped rather than queued.
        if (KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time >= playerController.attack.sTImer) { this.Attack(); }
        else if (KeyInput.GetInst().keyValue.Equals("J")) { this.Jump(); }
        else if (KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time >= playerController.skill[0].sTImer) { this.Skill0(); }
        else if (KeyInput.GetInst().keyValue.Equals("1") && PhotonNetwork.time >= playerController.skill[1].sTImer) { this.Skill1(); }
        else if (KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time >= playerController.skill[2].sTImer) { this.Skill2(); }
        else if (KeyInput.GetInst().keyValue.Equals("3") && PhotonNetwork.time >= playerController.skill[3].sTImer) { this.Skill3(); }
        KeyInput.GetInst().keyValue = string.Empty;

        // These flags go into bLock[0] and bLock[1] each frame. SwF is true during the attack or
        // any skill unless PendingSwitch is set. SwR is true only during skill 3.
        bool SwF = false;
        bool SwR = false;
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (!playerController.PendingSwitch) { SwF = true; }
            // The target's x and z are combined with the player's own y, so the player turns only
            // around the vertical axis.
            if (target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
        }
        else if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (!playerController.PendingSwitch) { SwF = true; }
            if (target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
        }
        else if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (!playerController.PendingSwitch) { SwF = true; }
            if (target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
        }
        else if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (!playerController.PendingSwitch) { SwF = true; }
            if (target != null) { transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)); }
        }
        else if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            if (!playerController.PendingSwitch) { SwF = true; }
            SwR = true;
        }
        playerController.bLock[0] = SwF;
        playerController.bLock[1] = SwR;
    }

    /// <summary>
    /// Runs every frame once the skin is set. The order matters: an attack frame first clears the
    /// 999 mark and picks a sound, then the idle/run check can set 999 again, and the sound plays
    /// only if essw is still below 999.
    /// </summary>
    private void animFuncManager(int index)
    {
        AudioClip sound = null;
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (essw == 999) { essw = 0; }
            sound = GameManager.GetInst().effectChar[index].a[0];
        }

        bool SW = false;
        // The effect stays on while skill_0 is playing or until sTimer[0]. The value is written
        // only when it changes.
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
        {
            SW = true;
        }
        if (sObj[0].active != SW) { sObj[0].active = SW; }

        bool SW2 = false;
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
        {
            SW2 = true;
        }
        if (sObj[1].active != SW2) { sObj[1].active = SW2; }

        bool SW3 = false;
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
        {
            SW3 = true;
        }
        if (sObj[2].active != SW3) { sObj[2].active = SW3; }

        bool SW4 = false;
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
        {
            SW4 = true;
        }
        if (sObj[3].active != SW4) { sObj[3].active = SW4; }

        // Leaving an action resets the sound gate, stops the effect clip and clears coolLock_a.
        if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.idle") || playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            playerController.effectSound.clip = null;
            coolLock_a = false;
        }
        if (sound != null && essw < 999)
        {
            essw = 1000;
            playerController.effectSound.clip = sound;
            playerController.effectSound.time = 0;
            playerController.effectSound.Play();
        }
    }

    //기본공격 a
    public void Attack()
    {
        // An RPC is sent only for another player or an object. With no valid target, the animation
        // still plays and the cooldown is still spent.
        target = playerController.targetSearch(3);
        if (target != null)
        {
            if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
            {
                // PhotonTargets.All includes this client, so the projectile is created locally
                // through the same path as on remote clients.
                photonView.RPC("SendAttack", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
            }
            else if (target.transform.tag == "Object")
            {
                photonView.RPC("SendAttack", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
            }
        }

        playerController.anim.Play("attack");
        playerController.state = state_.ATTACK;
        // After 0.2 s the state returns to NON, unless another action has changed it by then.
        Invoke("s_A_excute", 0.2f);
        // Sets the next time the attack is allowed. For example, at network time 100 with a
        // converted sTime of 1.5, Update allows the next attack from 101.5.
        playerController.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(playerController.attack.sTime);
    }

    void s_A_excute()
    {
        if (playerController.state == state_.ATTACK)
        {
            playerController.state = state_.NON;
        }
    }

    [PunRPC]
    void SendAttack(int targetType, int target, PhotonMessageInfo info)
    {
        // Runs on every client, and each one resolves the view ID itself. If the target is gone on
        // a client, no projectile appears there.
        Transform lockObj = findTarget(targetType, target);
        if (lockObj != null)
        {
            if (pool[0].bulletPool == null) { pool[0].bulletPool = new MemoryPool(); }
            GameObject bulletObj = pool[0].bulletPool.NewItem(bullet[0]);
            bulletObj.transform.position = bulletPosition[0].position;
            // Only the caster's yaw is used, so the projectile starts level.
            bulletObj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            bulletObj.GetComponent<HomingBullet7>().target = lockObj;
            if (lockObj.CompareTag("player"))
            {
                // A player's hit point is its rootObj, while a mob's comes from its rootObj's
                // transform.
                bulletObj.GetComponent<HomingBullet7>().hitPosition = lockObj.GetComponent<PlayerController>().rootObj;
            }
            else if (lockObj.CompareTag("Object"))
            {
                bulletObj.GetComponent<HomingBullet7>().hitPosition = lockObj.GetComponent<MobController>().rootObj.transform;
            }
            bulletObj.GetComponent<HomingBullet7>().Owner = this;
        }
    }

    //점프 j
    public void Jump()
    {
        if (!playerController.PendingSwitch)
        {
            if (playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.idle") || playerController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.run"))
            {
                playerController.rigid.velocity = new Vector3(playerController.rigid.velocity.x, 7.0f, playerController.rigid.velocity.z);
            }
        }
    }

    //스킬 0
    public void Skill0()
    {
        // The state is set before the target search, so the s_0_excute callback can reset it even
        // when no RPC is sent.
        playerController.state = state_.SKILL_0;
        target = playerController.targetSearch(3);
        if (target != null)
        {
            if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
            {
                photonView.RPC("SendSkill_0", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
            }
            else if (target.transform.tag == "Object")
            {
                photonView.RPC("SendSkill_0", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
            }
        }
        Invoke("s_0_excute", 0.19f);
        playerController.skillCool(0);
    }

    void s_0_excute()
    {
        if (playerController.state == state_.SKILL_0)
        {
            playerController.state = state_.NON;
        }
    }

    [PunRPC]
    void SendSkill_0(int targetType, int target, PhotonMessageInfo info)
    {
        Transform lockObj = findTarget(targetType, target);
        if (lockObj != null)
        {
            if (pool[1].bulletPool == null) { pool[1].bulletPool = new MemoryPool(); }
            // Same flow as SendAttack, using pool, prefab and spawn point 1, with Projectile8
            // taking the target and caster.
            GameObject bulletObj = pool[1].bulletPool.NewItem(bullet[1]);
            bulletObj.transform.position = bulletPosition[1].position;
            bulletObj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            bulletObj.GetComponent<Projectile8>().target = lockObj;
            if (lockObj.CompareTag("player"))
            {
                bulletObj.GetComponent<Projectile8>().hitPosition = lockObj.GetComponent<PlayerController>().rootObj;
            }
            else if (lockObj.CompareTag("Object"))
            {
                bulletObj.GetComponent<Projectile8>().hitPosition = lockObj.GetComponent<MobController>().rootObj.transform;
            }
            bulletObj.GetComponent<Projectile8>().Caster = this;
        }
    }

    //스킬 1
    public void Skill1()
    {
        // Needs no target or RPC. Its visible effect comes from sObj[1] being shown while skill_1
        // plays.
        playerController.anim.Play("skill_1");
        playerController.state = state_.SKILL_1;
        Invoke("s_1_excute", 0.19f);
        playerController.skillCool(1);
    }

    void s_1_excute()
    {
        if (playerController.state == state_.SKILL_1)
        {
            playerController.state = state_.NON;
        }
    }

    //스킬 2
    public void Skill2()
    {
        playerController.state = state_.SKILL_2;
        target = playerController.targetSearch(3);
        if (target != null)
        {
            if (target.transform.tag == "player" && target.transform.GetComponent<PlayerController>().view.isMine == false)
            {
                photonView.RPC("SendSkill_2", PhotonTargets.All, 1, target.GetComponent<PlayerController>().view.viewID);
            }
            else if (target.transform.tag == "Object")
            {
                photonView.RPC("SendSkill_2", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID);
            }
        }
        Invoke("s_2_excute", 0.3f);
        playerController.skillCool(2);
    }

    void s_2_excute()
    {
        if (playerController.state == state_.SKILL_2)
        {
            playerController.state = state_.NON;
        }
    }

    [PunRPC]
    void SendSkill_2(int targetType, int target, PhotonMessageInfo info)
    {
        Transform lockObj = findTarget(targetType, target);
        if (lockObj != null)
        {
            if (pool[2].bulletPool == null) { pool[2].bulletPool = new MemoryPool(); }
            GameObject bulletObj = pool[2].bulletPool.NewItem(bullet[2]);
            bulletObj.transform.position = bulletPosition[2].position;
            bulletObj.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            // Takes a fixed point at the target's x and z with y set to 0, rather than following
            // the target.
            bulletObj.GetComponent<SphereBlastBullet>().pos = new Vector3(lockObj.position.x, 0, lockObj.position.z);
            bulletObj.GetComponent<SphereBlastBullet>().Owner = this;
        }
    }

    //스킬 3
    public void Skill3()
    {
        // While skill_3 plays, Update sets bLock[1] and does not turn toward the target.
        playerController.anim.Play("skill_3");
        playerController.state = state_.SKILL_3;
        Invoke("s_3_excute", 0.3f);
        playerController.skillCool(3);
    }

    void s_3_excute()
    {
        if (playerController.state == state_.SKILL_3)
        {
            playerController.state = state_.NON;
        }
    }

    /// <summary>
    /// Scans every object with the matching tag, and the last match wins. A player also needs an
    /// active owner. Any type code other than 1 or 2 returns null.
    /// </summary>
    Transform findTarget(int targetType, int target)
    {
        Transform lockObj = null;
        if (targetType == 1)
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("player");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                PlayerController targetCtr = targetList[i].GetComponent<PlayerController>();
                if (targetCtr.view.isOwnerActive == true && targetCtr.view.viewID == target)
                {
                    lockObj = targetList[i].transform;
                }
            }
        }
        else if (targetType == 2)
        {
            GameObject[] targetList = GameObject.FindGameObjectsWithTag("Object");
            for (int i = 0; i < targetList.GetLength(0); i++)
            {
                MobController targetCtr = targetList[i].GetComponent<MobController>();
                if (targetCtr.view.viewID == target)
                {
                    lockObj = targetList[i].transform;
                }
            }
        }
        return lockObj;
    }
}


public class Skill0BulletAutoRemove : MonoBehaviour
{
    public Projectile8 bulletController;
    public void funcOff()
    {
        // Returns this projectile to its controller's pool 3 seconds after funcOff is called.
        Invoke("off", 3);
    }

    public void off() { bulletController.pool.RemoveItem(gameObject); }
}

public class Skill2BulletAutoRemove : MonoBehaviour
{
    public SphereBlastBullet bulletController;
    public void funcOff()
    {
        // Same delayed return as the skill 0 version, using the SphereBlastBullet's pool.
        Invoke("off", 3);
    }

    public void off() { bulletController.pool.RemoveItem(gameObject); }
}

public class SkillSoundPlayer : MonoBehaviour
{
    PlayerController playerController = null;
    void OnEnable()
    {
        // The PlayerController is looked up three parents above this object and cached after the
        // first enable.
        if (playerController == null) { playerController = transform.parent.parent.parent.GetComponent<PlayerController>(); }
        // Plays the first skill 0 clip of effect set 8 at this position, at half volume, every
        // time the object is enabled.
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[8].s0[0], transform.position, 0.5f);
    }
}
