/*
 * Deals this player's skill_0 melee damage to nearby enemy players and to objects, from a child
 * object of the player, then pauses for 0.35 seconds. Each frame, the owning client checks the
 * animator. While the base layer is in skill_0, it gathers the colliders within 1.7 units and
 * works out damage from table values plus a status-scaled bonus. It sends that damage through each
 * target's controller and heals itself by a share of the returned amount. The timer and hitSound
 * fields carry the cooldown and the hit-sound flag from one frame to the next.
 */
using UnityEngine;
using System;

public class ps_0_0 : MonoBehaviour
{
    /// <summary>
    /// Looked up three parents above this object in Start, and every later step goes through it, so
    /// the prefab must keep that nesting or Update fails on a null reference.
    /// </summary>
    PlayerController p_ctr;

    /// <summary>
    /// Cooldown in seconds, set to 0.35 by each hit and counted down every frame on every client,
    /// including the copies that return early.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Set on every frame while the cooldown is running and cleared by the next hit that sends a
    /// sound, so the first hit after spawn sends no sound.
    /// </summary>
    private bool hitSound = false;

    void Start()
    {
        p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
    }

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        // Only the owning client looks for hits, so remote copies of this component send nothing.
        if (!p_ctr.view.isMine)
        {
            return;
        }

        // While cooling down, no targets are checked, and the flag marks that the next hit may
        // play a sound.
        if (timer > 0)
        {
            hitSound = true;
            return;
        }

        // Compares the hash of the base layer's current state, so hits are checked only during
        // skill_0, and again each time the cooldown ends while that state lasts.
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            // The cooldown is checked only before this loop, so every qualifying collider in this
            // frame's list is hit, not just the first one.
            Collider[] hitTargets = Physics.OverlapSphere(transform.position, 1.7f);

            foreach (Collider hitTarget in hitTargets)
            {
                if (hitTarget.CompareTag("player"))
                {
                    // Skips the local player's own character, and skips any hit outside the
                    // Playing room state.
                    if (hitTarget.transform.GetComponent<PhotonView>().isMine == false && GameManager.GetInst().roomState == roomState.Playing)
                    {
                        // A target on team 0 counts as hostile to everyone; otherwise the target
                        // must be on a different team from the local player.
                        if (hitTarget.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != hitTarget.transform.GetComponent<PlayerController>().team)
                        {
                            timer = 0.35f;

                            // Turns toward the target at this object's own height, so the rotation
                            // stays level.
                            transform.LookAt(new Vector3(hitTarget.transform.position.x, transform.position.y, hitTarget.transform.position.z));
                            string hitVector = transform.forward.x + "," + transform.forward.y + "," + transform.forward.z;
                            int nn = 0;
                            // The base value comes from the local character's table row, chosen by
                            // the first PlayerInfo entry. The decoded sv0 string may hold one
                            // value or a comma list.
                            string[] f_str = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[nn]), ",");
                            float t0 = 0;
                            // With several values, the decoded sManager entry minus one picks the
                            // value, so for "10,20,30" with entry 2, index 1 gives 20. A single
                            // value applies whatever the entry is.
                            if (f_str.GetLength(0) > 1)
                            {
                                t0 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[nn]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[nn]) - 1]);
                            }
                            else
                            {
                                t0 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[nn]), ",")[0]);
                            }
                            // The scaling value t1 is chosen from sv1 in the same way.
                            f_str = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[nn]), ",");
                            float t1 = 0;
                            if (f_str.GetLength(0) > 1)
                            {
                                t1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[nn]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[nn]) - 1]);
                            }
                            else
                            {
                                t1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[nn]), ",")[0]);
                            }
                            // Damage is t0 plus the decoded status at index 1 times t1 percent,
                            // encoded before sending. With t0 20, status 50 and t1 40, that is 20
                            // + 50 × 40 × 0.01 = 40.
                            string changeDamageString = DataConverter.GetInst().e(t0 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * t1 * 0.01f);

                            string SendHitReturn = hitTarget.transform.GetComponent<PlayerController>().SendHitFunc(hitTarget.transform.GetComponent<PlayerController>().view.viewID, changeDamageString, 1, p_ctr.apply3());
                            // An empty result from the hit call skips healing.
                            if (SendHitReturn.Length > 0)
                            {
                                // The heal is the decoded returned amount times the decoded status
                                // at index 6, taken as a percentage, so 40 returned with 25 gives
                                // 10. A zero or negative heal sends nothing.
                                float healValue = DataConverter.GetInst().d_float(SendHitReturn) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100;
                                if (healValue > 0)
                                {
                                    p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healValue));
                                }
                            }

                            if (hitSound == true)
                            {
                                // Only the first target hit after the flag is set gets a sound;
                                // other targets hit in the same frame stay silent.
                                hitTarget.GetComponent<PlayerController>().SendHitSoundFunc(hitTarget.GetComponent<PlayerController>().view.viewID, 0, "S", "0", 1);
                                hitSound = false;
                            }
                        }
                    }
                }

                // Objects are hit regardless of team or owner and use MobController instead of PlayerController, with
                // the same damage and lifesteal formula.
                if (hitTarget.CompareTag("Object"))
                {
                    // Unlike the player branch, this one has no Playing room-state check; the
                    // cooldown, damage and heal steps match the player branch.
                    timer = 0.35f;

                    transform.LookAt(new Vector3(hitTarget.transform.position.x, transform.position.y, hitTarget.transform.position.z));
                    string hitVector = transform.forward.x + "," + transform.forward.y + "," + transform.forward.z;
                    int nn = 0;
                    string[] f_str = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[nn]), ",");
                    float t0 = 0;
                    if (f_str.GetLength(0) > 1)
                    {
                        t0 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[nn]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[nn]) - 1]);
                    }
                    else
                    {
                        t0 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[nn]), ",")[0]);
                    }
                    f_str = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[nn]), ",");
                    float t1 = 0;
                    if (f_str.GetLength(0) > 1)
                    {
                        t1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[nn]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[nn]) - 1]);
                    }
                    else
                    {
                        t1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[nn]), ",")[0]);
                    }
                    string changeDamageString = DataConverter.GetInst().e(t0 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * t1 * 0.01f);

                    // Unlike the player call, the mob call passes no constant 1 before the apply3
                    // result.
                    string SendHitReturn = hitTarget.transform.GetComponent<MobController>().SendHitFunc(hitTarget.transform.GetComponent<MobController>().view.viewID, changeDamageString, p_ctr.apply3());
                    if (SendHitReturn.Length > 0)
                    {
                        float healValue = DataConverter.GetInst().d_float(SendHitReturn) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100;
                        if (healValue > 0)
                        {
                            p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healValue));
                        }
                    }

                    if (hitSound == true)
                    {
                        hitTarget.GetComponent<MobController>().SendHitSoundFunc(hitTarget.GetComponent<MobController>().view.viewID, 0, "S", "0", 1);
                        hitSound = false;
                    }
                }
            }
        }
    }
}
