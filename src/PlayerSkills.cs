/*
 * Runs one character's basic attack, jump and four skills in a Photon-networked match. On every
 * client, Update picks the skin once PlayerInfo[4] arrives and then shows or hides skill effect
 * objects and plays the attack sound based on the animator state. Only on the owning client, and
 * only while alive, it reads the single pending key from KeyInput and starts the matching action
 * once its cooldown time in PhotonNetwork.time has passed; it then sets bLock flags from the
 * animator state. Each action plays an animation, sets Player.state and schedules a delayed Invoke
 * step that deals damage or clears that state. Effects that other clients must see are sent as
 * RPCs to all, and damage numbers come from comma-separated per-level table strings chosen by the
 * skill level in sManager.
 */
using UnityEngine;
using System.Collections;
using System ;

public class PlayerSkills : Photon.MonoBehaviour {

	/// <summary>
	/// PlayerController on the same GameObject, fetched in Start. Almost every method reads or
	/// writes its animator, rigidbody, state, cooldown timers and stats.
	/// </summary>
	public PlayerController Player ;

	/// <summary>
	/// Effect objects for skills 0 to 3. animFuncManager reads and toggles indices 0 through 3, so
	/// at least four entries are expected. setSkin reparents them under the chosen skin's anchors.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// End times in PhotonNetwork.time, one per sObj entry. While the current time is before
	/// sTimer[i], sObj[i] stays active even outside its animation. Start replaces any serialized
	/// value with zeros. In this class only SendSkill_1 writes to it, at index 1.
	/// </summary>
	public double[] sTimer ;

	bool[] sObjsw ;
	bool[] btnsw ;


	/// <summary>
	/// Serializable wrapper that lets a MemoryPool be edited per array slot in the inspector.
	/// SendSkill_3 uses pool[0] together with bullet[0].
	/// </summary>
	[System.Serializable]
	public class Pool
	{
		public MemoryPool bulletPool = new MemoryPool ();
	}
	public Pool[] pool ;
	public GameObject[] bullet ;	
	public Transform[] bulletPosition;

	public Xft.XWeaponTrail sword;


	/// <summary>
	/// Four anchor objects per skin. setSkin parents sObj[k] under position[k] of the chosen skin
	/// and skips a pair if either side is null.
	/// </summary>
	[System.Serializable]
	public class skillPosition{
		public GameObject[] position = new GameObject[4];
	}
	/// <summary>
	/// positionList, anim, meshObj and rootObj are indexed in parallel with skinList by the same
	/// skin index.
	/// </summary>
	public skillPosition[] positionList;
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	/// <summary>
	/// False until setSkin has run. Update retries setSkin each frame while this is false and
	/// PlayerInfo[4] is non-empty, and it runs animFuncManager only after this becomes true.
	/// </summary>
	public bool skinSW;


    public GameObject[] rootObj;
    public GameObject[] meshObj;


    /// <summary>
    /// Cleared to false by animFuncManager whenever the animator is in idle or run.
    /// </summary>
    public bool coolLock_a;
    /// <summary>
    /// Gate for the basic attack sound. Idle or run sets it to 999, and the attack state turns 999
    /// into 0. A clip plays only while the value is below 999, and playing sets it to 1000. Trace:
    /// idle gives 999, the first attack frame gives 0, the clip plays and the value becomes 1000.
    /// Later attack frames see 1000, which is neither 999 nor below it, so the clip plays once
    /// until idle or run resets the gate.
    /// </summary>
    public int essw;

    /// <summary>
    /// Set by targetSearch in BasicAttack, DashSkill and StartProjectileSkill. It is read again
    /// after the Invoke delay, so it holds whatever that object's state is at that moment.
    /// </summary>
    public Transform target;
    public float attackCount;

    public int pCount;




    /// <summary>
    /// sTimer is sized from sObj so that the same index is valid in both arrays. btnsw gets three
    /// flags.
    /// </summary>
    void Start()
	{
        Player = this.transform.GetComponent<PlayerController>();
        sObjsw = new bool[sObj.GetLength(0)];
        btnsw = new bool[3];
        sTimer = new double[sObj.GetLength(0)];
    }

	/// <summary>
	/// Turns on skinList[value], turns off every other skin, and points Player and p_sync at that
	/// skin's animator, mesh and root. If value matches no index, every skin is turned off, Player
	/// keeps its old animator, and skinSW is still set to true.
	/// </summary>
	void setSkin(int value){
		for (int i = 0; i < skinList.GetLength (0); i++) {
			if (i == value) {
				skinList [i].gameObject.active = true;
				// k also indexes sObj, so sObj needs at least as many entries as this skin's
				// anchor array.
				for (int k = 0; k < positionList [i].position.GetLength (0); k++) {
					if (sObj [k] != null && positionList [i].position [k] != null) {
						sObj [k].transform.parent = positionList [i].position [k].transform;
					}
				}
                Player.anim = anim[i];
                // The p_sync field named anim is given the PlayerController itself, not the
                // Animator.
                this.transform.GetComponent<p_sync>().anim = Player;
                Player.skin = meshObj[i];
                Player.rootObj = rootObj[i].transform;



            } else {
				skinList [i].gameObject.active = false;
			}
		}
		skinSW = true;
	}

    /// <summary>
    /// The first two blocks run on every copy of the player, so remote players also get their skin
    /// and effects. Input handling and the bLock updates below run only for the owner.
    /// </summary>
    void Update()
    {
        if (Player.anim != null&&skinSW)
        {
            // PlayerInfo[0] is parsed as an integer character index into effectChar.
            animFuncManager(Convert.ToInt32(Player.PlayerInfo[0]));
        }
        // PlayerInfo[4] holds the skin index as text. An empty string means it has not arrived
        // yet, so the call waits.
        if (!skinSW&&Player.PlayerInfo[4].Length>0)
        {
            setSkin(Convert.ToInt32(Player.PlayerInfo[4]));

        }


        if (!Player.view.isMine)
        {
            return;
        }
        if (Player.deadsw)
        {
            return;
        }


        if (KeyInput.GetInst().keyValue.Equals("A"))
        {
            // attack.sTImer is the absolute network time from which the next attack is allowed,
            // and BasicAttack sets it.
            if (PhotonNetwork.time >= Player.attack.sTImer)
            {
                BasicAttack();
            }
        }else if (KeyInput.GetInst().keyValue.Equals("J"))
        {
            // Jump has no cooldown check and gates itself on the animator state.
            Jump();
        }
        else if (KeyInput.GetInst().keyValue.Equals("0"))
        {
            if (PhotonNetwork.time >= Player.skill[0].sTImer)
            {
                DashSkill();
            }
        }
        else if (KeyInput.GetInst().keyValue.Equals("1"))
        {
            if (PhotonNetwork.time >= Player.skill[1].sTImer)
            {
                TriggerSkillOne();
            }

        }
        else if (KeyInput.GetInst().keyValue.Equals("2"))
        {
            if (PhotonNetwork.time >= Player.skill[2].sTImer)
            {
                StartSlashSkill();

            }
        }
        else if (KeyInput.GetInst().keyValue.Equals("3"))
        {
            if (PhotonNetwork.time >= Player.skill[3].sTImer)
            {
                StartProjectileSkill();
            }
        }



        KeyInput.GetInst().keyValue = string.Empty;


        // Both flags start false each frame and go to bLock[0] and bLock[1], so leaving the listed
        // animator states clears the locks on the next frame.
        bool bSw_0 = false;
        bool bSw_1 = false;


        // During attack and skill_3, the character keeps turning toward the target. Using its own
        // y stops it from tilting up or down.
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (!Player.PendingSwitch)
            {
                bSw_0 = true;
            }
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            }

        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            if (!Player.PendingSwitch)
            {
                bSw_0 = true;
            }
            bSw_1 = true;
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2"))
        {
            if (!Player.PendingSwitch)
            {
                bSw_0 = true;
            }
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2_1"))
        {
            if (!Player.PendingSwitch)
            {
                bSw_0 = true;
            }
        }
        else if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3"))
        {
            if (!Player.PendingSwitch)
            {
                bSw_0 = true;
            }
            if (target != null)
            {
                transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            }
        }



        Player.bLock[0] = bSw_0;
        Player.bLock[1] = bSw_1;

    }






    /// <summary>
    /// index is the character index taken from PlayerInfo[0]. Each sObj[i] is active while the
    /// animator is in skill_i or the network time is before sTimer[i], and active is written only
    /// when it changes.
    /// </summary>
    void animFuncManager(int index)
    {
        AudioClip newClip = null;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.attack"))
        {
            if (essw == 999)
            {
                essw = 0;
            }


            // The first entry of this character's effect clip list, used for the basic attack.
            newClip = GameManager.GetInst().effectChar[index].a[0];
        }


        bool bSw = false;
        // sTimer[0] is not written in this class, so the skill_0 animation is what normally shows
        // sObj[0].
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time < sTimer[0])
        {
            bSw = true;
        }


        if (sObj[0].active != bSw)
        {
            sObj[0].active = bSw;
        }
        
        bool bSw_0 = false;
        // SendSkill_1 sets sTimer[1] to now plus 5, so sObj[1] stays on for 5 seconds after the
        // skill ends. s_A_excute reads sObj[1].active to decide whether the basic attack gets the
        // skill-1 bonus.
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time < sTimer[1])
        {
            bSw_0 = true;
        }
        
        if (sObj[1].active != bSw_0)
        {
            sObj[1].active = bSw_0;
        }


        bool bSw_1 = false;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time < sTimer[2])
        {
            bSw_1 = true;
        }
        
        if (sObj[2].active != bSw_1)
        {
            sObj[2].active = bSw_1;
        }


        bool bSw_2 = false;
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time < sTimer[3])
        {
            bSw_2 = true;
        }

        if (sObj[3].active != bSw_2)
        {
            sObj[3].active = bSw_2;
        }


        // The reset runs before the play check below in the same call, so the gate reopens only
        // after the character returns to idle or run.
        if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
        {
            essw = 999;
            Player.effectSound.clip = null;
            coolLock_a = false;
        }


        if (newClip != null)
        {
            if (essw < 999)
            {
                essw = 1000;
                Player.effectSound.clip = newClip;
                Player.effectSound.time = 0;
                Player.effectSound.Play();
            }
        }
    }


    /// <summary>
    /// Does nothing during skill_2 or skill_2_1. Otherwise it looks for a target within 1.4 units,
    /// plays attack and sets state 2. Damage is applied 0.2 s later by s_A_excute, and the cooldown
    /// starts now from attack.sTime as decoded by DataConverter.
    /// </summary>
    public void BasicAttack()
	{


		if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")||Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2_1"))
		{
			return;
		}

        target = Player.targetSearch(1.4f);
        Player.anim.Play("attack");
        Player.state = 2;

        // Invoke finds the method by its name string, so renaming s_A_excute without changing this
        // string stops the hit with no compile error.
        Invoke("s_A_excute", 0.2f);


        Player.attack.sTImer = PhotonNetwork.time + DataConverter.GetInst().d_double(Player.attack.sTime);

    }

    /// <summary>
    /// Damage is worked out only on the client that started the attack and is sent through
    /// SendHitFunc. It hits a "player" target that this client does not own, or an "Object" target
    /// through MobController. Afterwards it resets state 2 and clears bLock[2] unless PendingSwitch
    /// is set.
    /// </summary>
    void s_A_excute()
    {
        if (target != null)
        {
            //#전투#
            if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                // Base damage is the decoded status[1].value[0].
                float dmg = DataConverter.GetInst().d_float(Player.status[1].value[0]);

                if (sObj[1].active)
                {
                    int sSlot = 1;
                    // Table lookup used throughout. The row comes from the local player's
                    // PlayerInfo[0], and sv0[slot] decodes to a comma-separated list with one
                    // value per level. With several entries, the entry at level sManager[slot]
                    // minus 1 is used; with one entry, it applies at every level. Example:
                    // "10,20,30" at level 2 gives 20, and "15" gives 15 at any level.
                    string[] inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",");
                    float tvalue1 = 0;
                    if (inArr1.GetLength(0) > 1)
                    {
                        tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
                    }
                    else
                    {
                        tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[0]);
                    }

                    inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",");
                    float tvalue2 = 0;
                    if (inArr1.GetLength(0) > 1)
                    {
                        tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
                    }
                    else
                    {
                        tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[0]);
                    }




                    inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",");
                    float tvalue3 = 0;
                    if (inArr1.GetLength(0) > 1)
                    {
                        tvalue3 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
                    }
                    else
                    {
                        tvalue3 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",")[0]);
                    }
                    // Damage = base + t1 + base × t2% + (target max_value0() − target status[0]
                    // value) × t3%. Example: base 100, t1 10, t2 20, t3 5, target max 1000 and
                    // current 600 gives 100 + 10 + 20 + 400 × 0.05 = 150.
                    dmg = (dmg + tvalue1) + DataConverter.GetInst().d_float(Player.status[1].value[0]) * tvalue2 * 0.01f + ((DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().status[0].value[0])) * (tvalue3 * 0.01f));



                    // Hit sound "S" with "1" marks a skill-enhanced hit, and "A" with an empty
                    // string marks a plain attack.
                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Player.PlayerInfo[0]),"S","1", 1);
                }
                else
                {
                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Player.PlayerInfo[0]), "A", string.Empty, 1);
                }

                // Damage is sent as a string encoded by DataConverter.e. A non-empty reply is
                // decoded and scaled by status[6] as a percent to heal the attacker. Example: a
                // reply of 150 with status[6] at 10 heals 15. A result of 0 or less sends nothing.
                string stringValue = DataConverter.GetInst().e(dmg);
                string htValue = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, stringValue,1, Player.apply3());

                if (htValue.Length > 0)
                {
                    float healValue = DataConverter.GetInst().d_float(htValue) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;
                    if (healValue > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(healValue));
                    }
                }



            }
            else if (target.transform.tag == "Object")
            {
                transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                float dmg = DataConverter.GetInst().d_float(Player.status[1].value[0]);

                if (sObj[1].active)
                {
                    int sSlot = 1;
                    string[] inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",");
                    float tvalue1 = 0;
                    if (inArr1.GetLength(0) > 1)
                    {
                        tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
                    }
                    else
                    {
                        tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[0]);
                    }

                    inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",");
                    float tvalue2 = 0;
                    if (inArr1.GetLength(0) > 1)
                    {
                        tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
                    }
                    else
                    {
                        tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[0]);
                    }




                    inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",");
                    float tvalue3 = 0;
                    if (inArr1.GetLength(0) > 1)
                    {
                        tvalue3 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
                    }
                    else
                    {
                        tvalue3 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",")[0]);
                    }
                    dmg = (dmg + tvalue1) + DataConverter.GetInst().d_float(Player.status[1].value[0]) * tvalue2 * 0.01f + ((DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) - DataConverter.GetInst().d_float(target.GetComponent<MobController>().status[0].value[0])) * (tvalue3 * 0.01f));


                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Player.PlayerInfo[0]), "S","1", 1);
                }
                else
                {
                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Player.PlayerInfo[0]), "A", string.Empty, 1);
                }
                string stringValue = DataConverter.GetInst().e(dmg);
                string htValue = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, stringValue, Player.apply3());

                if (htValue.Length > 0)
                {
                    float healValue = DataConverter.GetInst().d_float(htValue) * DataConverter.GetInst().d_float(Player.status[6].value[0]) / 100f;
                    if (healValue > 0f)
                    {
                        Player.SendHealFunc(Player.view.viewID, DataConverter.GetInst().e(healValue));
                    }
                }

            }
        }

        // State is reset only if it is still 2, so an action that changed the state during the 0.2
        // s delay is not overwritten.
        if (Player.state == 2)
        {
            Player.state = 0;
        }
        if (!Player.PendingSwitch)
        {
            Player.bLock[2] = false;
        }


    }

    /// <summary>
    /// Works only from idle or run and when PendingSwitch is false. It sets the vertical speed to 7
    /// and keeps the horizontal speed.
    /// </summary>
    public void Jump()
    {
        if (!Player.PendingSwitch)
        {
            if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle") || Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run"))
            {
                Player.rigid.velocity = new Vector3(Player.rigid.velocity.x, 7f, Player.rigid.velocity.z);
            }
        }
    }
	/// <summary>
	/// Does nothing during skill_2 or skill_2_1. Otherwise it faces any target within 3 units,
	/// launches forward at 7.5, sets state 10 and starts cooldown 0 through skillCool. s_0_excute
	/// clears the state 0.2 s later.
	/// </summary>
	public void DashSkill(){

		if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")||Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2_1"))
		{
			return;
		}
		target = Player.targetSearch(3f);


		if (target != null)
		{
			transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
		}

		Player.rigid.velocity = this.transform.forward * 7.5f;
		Player.anim.Play("skill_0");
		Player.state = 10;
		Invoke("s_0_excute",0.2f);

		Player.skillCool (0);
	}
	void s_0_excute(){
		if (Player.state == 10) {
			Player.state = 0;
		}
	}

    /// <summary>
    /// Sends the end time of now plus 5 to every client, the sender included, so all copies show
    /// sObj[1] over the same window.
    /// </summary>
    public void TriggerSkillOne()
    {
        photonView.RPC("SendSkill_1", PhotonTargets.All, PhotonNetwork.time + 5f);
        Player.skillCool(1);
    }
    /// <summary>
    /// Runs on every client. value is an absolute network time, not a duration.
    /// </summary>
    [PunRPC]
	void SendSkill_1(double value, PhotonMessageInfo info)
    {
		sTimer[1] = value;
    }







    /// <summary>
    /// Two-stage skill with no animator-state guard. It stops, plays skill_2 and sets state 12.
    /// After 0.25 s, s_2_excute plays skill_2_1 and sets state 22, and 0.45 s after that
    /// s_2_excute2 deals area damage.
    /// </summary>
    public void StartSlashSkill(){

		Player.rigid.velocity = Vector3.zero;
        Player.anim.Play("skill_2");
        Player.state = 12;

		Invoke("s_2_excute",0.25f);


		// The stick offset in rotObj[1].localPosition, x and y, maps to world x and z. A zero
		// offset means no steering, so the character keeps its facing and stays still.
		if (KeyInput.GetInst().rotObj[1].localPosition.x != 0||KeyInput.GetInst().rotObj[1].localPosition.y !=0) {
			Vector3 moveTarget = new Vector3 (this.transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, this.transform.position.y, this.transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt (moveTarget);
			Player.rigid.velocity = this.transform.forward * 6f;
		}


		// Every client adds a type_c5_s1 buff that ends at now plus 0.7.
		photonView.RPC("SendSkill_2", PhotonTargets.All, PhotonNetwork.time + 0.7f);
		Player.skillCool (2);
    }
    /// <summary>
    /// Appends one entry to each of the three parallel buff lists, so they keep the same length and
    /// index.
    /// </summary>
    [PunRPC]
    void SendSkill_2(double value, PhotonMessageInfo info)
    {


		Player.bfList.Add(bf_type.type_c5_s1);
		Player.bfTimeList.Add(value);
		Player.bfValueList.Add ("0");
    }


    /// <summary>
    /// Second stage. It stops again and can steer again from the current stick offset.
    /// </summary>
    void s_2_excute(){

		Player.rigid.velocity = Vector3.zero;
		Player.anim.Play("skill_2_1");
		Player.state = 22;

		Invoke("s_2_excute2",0.45f);


		if (KeyInput.GetInst().rotObj[1].localPosition.x != 0||KeyInput.GetInst().rotObj[1].localPosition.y !=0) {
			Vector3 moveTarget = new Vector3 (this.transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x, this.transform.position.y, this.transform.position.z + KeyInput.GetInst().rotObj[1].localPosition.y);
			this.transform.LookAt (moveTarget);
			Player.rigid.velocity = this.transform.forward * 6f;
		}
    }

	/// <summary>
	/// Clears state 22, spawns shared particle 6, then hits every collider within 2 units. For
	/// players, the target must not be owned here, the room must be in Playing, and the target's
	/// team must be none or differ from the local team. Those hits get damage plus a type_11
	/// crowd-control effect. "Object" colliders get damage only, with no room or team check.
	/// </summary>
	void s_2_excute2(){
		if (Player.state == 22) {
			Player.state = 0;
		}



		GameManager.GetInst ().FuncAddParticle (6, transform.position, true);

		Collider[] cols = Physics.OverlapSphere(transform.position, 2.0f);

		for (int i = 0 ; i < cols.Length; i++) {
			if(cols[i].CompareTag("player") && !cols[i].transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
			{
				if(cols[i].transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != cols[i].transform.GetComponent<PlayerController>().team)
				{
					int sSlot = 2;
					string[] inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",");
					float tvalue1 = 0;
					if (inArr1.GetLength(0) > 1)
					{
						tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
					}
					else
					{
						tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[0]);
					}

					inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",");
					float tvalue2 = 0;
					if (inArr1.GetLength(0) > 1)
					{
						tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
					}
					else
					{
						tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[0]);
					}



					// Damage = t1 + cur_d() × t2%. Example: t1 50, cur_d 200 and t2 30 gives 50 +
					// 60 = 110.
					string stringValue = DataConverter.GetInst().e((tvalue1 + (DataConverter.GetInst().d_float(Player.cur_d()) * tvalue2 * 0.01f)));

					cols[i].transform.GetComponent<PlayerController> ().SendHitFunc (cols[i].transform.GetComponent<PlayerController> ().view.viewID, stringValue, 1, Player.apply3());


					inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",");
					float tvalue3 = 0;
					if (inArr1.GetLength(0) > 1)
					{
						tvalue3 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
					}
					else
					{
						tvalue3 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[sSlot]), ",")[0]);
					}



					inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sSlot]), ",");
					float tvalue4 = 0;
					if (inArr1.GetLength(0) > 1)
					{
						tvalue4 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
					}
					else
					{
						tvalue4 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sSlot]), ",")[0]);
					}


					// The crowd-control parameters are passed as one string, t3 and t4 joined by
					// "/".
					cols[i].transform.GetComponent<PlayerController> ().SendccFunc (cols[i].transform.GetComponent<PlayerController> ().view.viewID, ccType.type_11, tvalue3+"/"+tvalue4);
				}
			}
			if(cols[i].CompareTag("Object"))
			{
				int sSlot = 2;
				string[] inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",");
				float tvalue1 = 0;
				if (inArr1.GetLength(0) > 1)
				{
					tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
				}
				else
				{
					tvalue1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sSlot]), ",")[0]);
				}

				inArr1 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",");
				float tvalue2 = 0;
				if (inArr1.GetLength(0) > 1)
				{
					tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sSlot]) - 1]);
				}
				else
				{
					tvalue2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[sSlot]), ",")[0]);
				}



				string stringValue = DataConverter.GetInst().e((tvalue1 + (DataConverter.GetInst().d_float(Player.cur_d()) * tvalue2 * 0.01f)));
				cols[i].transform.GetComponent<MobController> ().SendHitFunc (cols[i].transform.GetComponent<MobController> ().view.viewID, stringValue,Player.apply3());


			}
		}


	}








    /// <summary>
    /// Does nothing during skill_2 or skill_2_1. Otherwise it plays skill_3, sets state 13, looks
    /// for a target within 3 units and starts cooldown 3. s_3_excute fires the projectile 0.2 s
    /// later.
    /// </summary>
    public void StartProjectileSkill()
    {


		if (Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")||Player.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2_1"))
		{
			return;
		}
		Player.anim.Play("skill_3");
        Player.state = 13;
        Invoke("s_3_excute", 0.2f);

		target = Player.targetSearch (3f);


        Player.skillCool(3);

    }
	/// <summary>
	/// Broadcasts SendSkill_3 with type 1 plus a viewID for a remote player, or type 2 plus a
	/// viewID for a mob. With no target, it sends type 0 with a point 4.5 units ahead. A target
	/// that is this client's own player sends nothing.
	/// </summary>
	void s_3_excute(){
		if (Player.state == 13) {
			Player.state = 0;
		}



		if (target != null)
		{
			if (target.transform.tag == "player")
			{
				if (!target.transform.GetComponent<PlayerController>().view.isMine)
				{
					photonView.RPC("SendSkill_3", PhotonTargets.All, 1,target.GetComponent<PlayerController>().view.viewID,0f,0f);
				}
			}
			else if (target.transform.tag == "Object")
			{
				photonView.RPC("SendSkill_3", PhotonTargets.All, 2, target.GetComponent<MobController>().view.viewID,0f,0f);
			}

		}
		else
		{
			Vector3 effPosition = this.transform.position + (this.transform.forward * 4.5f);
			photonView.RPC("SendSkill_3", PhotonTargets.All, 0, 0, effPosition.x, effPosition.z);
		}




	}
	/// <summary>
	/// Runs on every client. Each one takes a bullet from pool[0] at rootObj's position, facing
	/// this object's current yaw. A resolved target makes the bullet home on it. Otherwise it flies
	/// to (x, z) at its own starting height.
	/// </summary>
	[PunRPC]
	void SendSkill_3(int targetType, int target, float x, float z, PhotonMessageInfo info)
	{
		Transform t = findTarget(targetType, target);

		if (t != null) {


			// Creates the pool on first use if the serialized field is null.
			if (pool[0].bulletPool == null) {
				pool[0].bulletPool = new MemoryPool();
			}


			GameObject obj = pool[0].bulletPool.NewItem (bullet [0]);
			obj.transform.position = Player.rootObj.transform.position;
			obj.transform.rotation =  Quaternion.Euler(0,this.transform.eulerAngles.y,0);
			obj.GetComponent<HomingBullet>().target = t;
			obj.GetComponent<HomingBullet>().hitPosition = obj.transform.position;
			// Gives the bullet a reference back to this component.
			obj.GetComponent<HomingBullet>().Skill = this;
		} else {

			if (pool[0].bulletPool == null) {
				pool[0].bulletPool = new MemoryPool();
			}

			GameObject obj = pool[0].bulletPool.NewItem (bullet [0]);
			obj.transform.position = Player.rootObj.transform.position;
			obj.transform.rotation =  Quaternion.Euler(0,this.transform.eulerAngles.y,0);
			obj.GetComponent<HomingBullet>().target = null;
			obj.GetComponent<HomingBullet>().hitPosition = new Vector3 (x, obj.transform.position.y, z);
			obj.GetComponent<HomingBullet>().Skill = this;
		}

	}








    /// <summary>
    /// Sends the particle request to all clients as plain numbers. The target goes as a type and a
    /// viewID because a Transform cannot be sent over the network.
    /// </summary>
    public void FuncAddParticle(int index, Vector3 pos,bool poolsw,int targetType,int target)
    {
		photonView.RPC("SendAddParticle", PhotonTargets.All,index,pos.x,pos.y,pos.z,poolsw,targetType,target);
    }
    /// <summary>
    /// Returns obj to addPool[index] after time seconds instead of destroying it.
    /// </summary>
    IEnumerator mpFalse2(GameObject obj, float time,int index)
    {
        yield return new WaitForSeconds(time);
		GameManager.GetInst ().addPool [index].particleObj.RemoveItem (obj);
    }

	/// <summary>
	/// Returns without spawning if index falls outside addPool or addParticle. Otherwise it spawns
	/// the effect at (x, y, z) and links it to this player and any resolved target. When poolsw is
	/// set, the effect goes back to the pool after 4 s.
	/// </summary>
	[PunRPC]
	void SendAddParticle(int index,float x, float y, float z, bool poolsw,int targetType, int target, PhotonMessageInfo info)
	{

		if (!indexInRange (GameManager.GetInst ().addPool, index) || !indexInRange (GameManager.GetInst ().addParticle, index)) {
			return;
		}

		Transform t = findTarget(targetType, target);

		GameObject obj = GameManager.GetInst ().addPool [index].particleObj.NewItem (GameManager.GetInst ().addParticle [index]);
		obj.transform.position = new Vector3 (x, y, z);
		obj.GetComponent<ParticleEffect> ().p_ctr = this.Player;
		obj.GetComponent<ParticleEffect> ().target = t;


        if (poolsw)
        {
            StartCoroutine(mpFalse2(obj, 4f, index));
        }


	}




	/// <summary>
	/// Bounds check that is also safe on null. Taking ICollection lets it work on both arrays and
	/// lists.
	/// </summary>
	private static bool indexInRange(ICollection list, int index){
		return list != null && index >= 0 && index < list.Count;
	}

	/// <summary>
	/// Type 1 scans objects tagged "player" whose owner is active and whose viewID matches. Type 2
	/// scans objects tagged "Object" by viewID. Any other type returns null. Every call scans the
	/// whole tag set, and the last match wins.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform t = null;
		if (targetType == 1) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag ("player");
			for (int i = 0; i < objs.GetLength (0); i++) {
				PlayerController temP_e_ctr = objs [i].GetComponent<PlayerController> ();
				if (temP_e_ctr.view.isOwnerActive && temP_e_ctr.view.viewID == target) {

					t = objs [i].transform;
				}
			}
		} else if (targetType == 2) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag ("Object");
			for (int i = 0; i < objs.GetLength (0); i++) {
				MobController temP_e_ctr = objs [i].GetComponent<MobController> ();
				if (temP_e_ctr.view.viewID == target) {
					t = objs [i].transform;
				}
			}
		}
		return t;
	}




}
