/*
 * Deals damage through this trigger collider to enemy players and to objects tagged "Object", then
 * heals the owner by a share of what the hit returns. The amount comes from the ciList entry 2
 * values and the owner's status stats. OnEnable caches the owning PlayerController and its p_22
 * component, clears the first-hit flag and schedules the sounds. OnTriggerEnter depends on that
 * cache, which is filled because a disabled object gets no trigger events. Only the owning client
 * deals damage, and the first hit of each activation can advance p_22's s2more state and timers.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ps_22_2 : MonoBehaviour {
    private PlayerController p_ctr;
    private p_22 p_22;

    /// <summary>
    /// Set on the first hit after each enable and cleared in OnEnable, so the s2more update below
    /// runs at most once per activation even when several targets are struck.
    /// </summary>
    private bool hitsw = false;

    void OnTriggerEnter(Collider coll) {
        // Every client's copy of the effect gets this trigger, but only the owner's copy goes on,
        // so other clients send no hits.
        if(!p_ctr.view.isMine) {
            return;
        }


        if(coll.CompareTag("player")) {
            // Skips any player whose view this client owns, which keeps the caster from hitting
            // itself.
            if(!coll.GetComponent<PlayerController>().view.isMine) {
                if(GameManager.GetInst().roomState == roomState.Playing) {
                    // A target with no team can always be hit; otherwise it must be on a different
                    // team from the local player.
                    if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {
                        if(p_22 != null) {
                            if(p_22.p_ctr.view.isMine) {
                                // _i picks entry 2 of sv0, sv1 and sManager, and the ciList row is
                                // chosen by the local player's PlayerInfo[0].
                                int _i = 2;
                                string[] ss0 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]),
                                    ",");
                                float damage_a = 0;
                                // With a comma list, the index is d_int of sManager[2] minus one:
                                // "10,20,30" with a value of 2 gives index 1, which is 20. A
                                // single value is used as it is.
                                if(ss0.GetLength(0) > 1) {
                                    damage_a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")
                                        [DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
                                }
                                else {
                                    damage_a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")
                                        [0]);
                                }
                                // damage_b is read from sv1 in the same way, and the split result
                                // is only used for its length.
                                ss0 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",");
                                float damage_b = 0;
                                if(ss0.GetLength(0) > 1) {
                                    damage_b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")
                                        [DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
                                }
                                else {
                                    damage_b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")
                                        [0]);
                                }

                                // Total is damage_a + stat × damage_b × 0.01, where stat is
                                // d_float of p_ctr.status[1].value[0]. For example, 20 + 100 × 50
                                // × 0.01 = 70, and the result goes through e before it is sent.
                                string s = DataConverter.GetInst().e(damage_a + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * damage_b * 0.01f);
                                string reulststr = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, s, 1, p_22.p_ctr.apply3());
                                // A non-empty result is read with d_float and scaled by status[6]
                                // as a percent, so 70 × 10 / 100 = 7. A heal is sent only when it
                                // is above zero.
                                if(reulststr.Length > 0) {
                                    float healvalue = DataConverter.GetInst().d_float(reulststr) * DataConverter.GetInst().d_float(p_22.p_ctr.status[6].value[0]) / 100f;
                                    if(healvalue > 0) {
                                        p_22.p_ctr.SendHealFunc(p_22.p_ctr.view.viewID, DataConverter.GetInst().e(healvalue));
                                    }
                                }
                                coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID,
                                    Convert.ToInt32(p_22.p_ctr.PlayerInfo[0]), "A", string.Empty, 1);
                                // On the first hit only, if s2more holds e("1") it becomes e("2"),
                                // with s2Timer set 4 s and s2Timer2 set 0.75 s past the current
                                // Photon time.
                                if(!hitsw) {
                                    hitsw = true;
                                    if(p_22.s2more.Equals(DataConverter.GetInst().e("1"))) {
                                        p_22.s2more = DataConverter.GetInst().e("2");
                                        p_22.s2Timer = PhotonNetwork.time + 4.0;
                                        p_22.s2Timer2 = PhotonNetwork.time + 0.75;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Objects take the same formula but use MobController, whose SendHitFunc has no extra flag
        // argument.
        if(coll.CompareTag("Object")) {
            // Unlike the player branch, objects are hit with no room-state or team check.
            if(p_22 != null) {
                if(p_22.p_ctr.view.isMine) {
                    int _i = 2;
                    string[] ss0 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]),
                        ",");
                    float damage_a = 0;
                    if(ss0.GetLength(0) > 1) {
                        damage_a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")
                            [DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
                    }
                    else {
                        damage_a = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]), ",")
                            [0]);
                    }
                    ss0 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",");
                    float damage_b = 0;
                    if(ss0.GetLength(0) > 1) {
                        damage_b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")
                            [DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[_i]) - 1]);
                    }
                    else {
                        damage_b = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[_i]), ",")
                            [0]);
                    }

                    // The formula matches the player branch, with the stat taken from p_22.p_ctr.
                    string s = DataConverter.GetInst().e(damage_a + DataConverter.GetInst().d_float(p_22.p_ctr.status[1].value[0]) * damage_b * 0.01f);
                    string reulststr = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, s, p_22.p_ctr.apply3());
                    if(reulststr.Length > 0) {
                        float healvalue = DataConverter.GetInst().d_float(reulststr) * DataConverter.GetInst().d_float(p_22.p_ctr.status[6].value[0]) / 100f;
                        if(healvalue > 0) {
                            p_22.p_ctr.SendHealFunc(p_22.p_ctr.view.viewID, DataConverter.GetInst().e(healvalue));
                        }
                    }
                    coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID,
                        Convert.ToInt32(p_22.p_ctr.PlayerInfo[0]), "A", string.Empty, 1);
                    // hitsw is shared with the player branch, so the first hit of either kind
                    // claims the s2more update.
                    if(!hitsw) {
                        hitsw = true;
                        if(p_22.s2more.Equals(DataConverter.GetInst().e("1"))) {
                            p_22.s2more = DataConverter.GetInst().e("2");
                            p_22.s2Timer = PhotonNetwork.time + 4.0;
                            p_22.s2Timer2 = PhotonNetwork.time + 0.75;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Runs on every activation. The lookup happens once, but hitsw is cleared each time so each
    /// activation gets its own first-hit update.
    /// </summary>
    void OnEnable() {
        if(p_ctr == null) {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
            p_22 = p_ctr.GetComponent<p_22>();
        }
        hitsw = false;

        // Invoke finds sound by name, so renaming that method silently stops the clips.
        Invoke("sound", 0.05f);
    }

    void sound() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s2[0], transform.position);
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s2[1], transform.position);
    }
}
