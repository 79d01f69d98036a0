/*
 * Runs while a skill effect is active. On every client it loops a sound during the owner's
 * skill_3_1 animator state, and it moves the character to the passPlayer layer. On the owning
 * client only, it moves the character toward an assigned target and strikes it once on arrival,
 * for a percentage of the target's max_value0 built from ciList entry 3 and the owner's stats. The
 * strike is followed by a heal, a SendccFunc call and a particle. The owner also sends the
 * SendSkill_3 RPC once the animator is in idle or run at least 0.5 s after enabling. OnDisable
 * calls s_3_excute_end if a skill_3 state is still playing, and restores the Player layer.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ps_22_3 : MonoBehaviour {
    private PlayerController p_ctr;
    private p_22 p_22;

    /// <summary>
    /// Photon time before which Update ignores idle or run; it is set 0.5 s after each enable.
    /// </summary>
    public double dTime;
    /// <summary>
    /// Update restarts this source whenever it stops during skill_3_1, and its volume is copied
    /// from the owner's effectSound on each enable.
    /// </summary>
    public AudioSource audio;
    /// <summary>
    /// Public so it can be assigned from outside. Update moves toward it and clears it after one
    /// strike, and OnEnable clears it so no target carries over between activations.
    /// </summary>
    public Transform target;

    void OnEnable() {
        target = null;
        if(p_ctr == null) {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
            p_22 = p_ctr.GetComponent<p_22>();
        }

        Invoke("sound", 0.05f);
        dTime = PhotonNetwork.time + 0.5;
        audio.volume = p_ctr.effectSound.volume;

        // On other clients the caster's copy moves to passPlayer at once; on the owner, Update
        // sets that layer while closing on a target.
        if(!p_ctr.view.isMine) {
            if(p_ctr.gameObject.layer != LayerMask.NameToLayer("passPlayer")) {
                p_ctr.gameObject.layer = LayerMask.NameToLayer("passPlayer");
            }
        }
    }

    void sound() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s3[0], transform.position);
    }

    /// <summary>
    /// If the animator is still in skill_3_1 or skill_3_attack when the effect turns off,
    /// p_22.s_3_excute_end is called.
    /// </summary>
    void OnDisable() {
        if(p_ctr != null) {
            if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_1") ||
                p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_attack")) {
                p_22.s_3_excute_end();
            }
        }

        // Restores the Player layer on every client, undoing the passPlayer switch made in
        // OnEnable or Update.
        if(p_ctr.gameObject.layer != LayerMask.NameToLayer("Player")) {
            p_ctr.gameObject.layer = LayerMask.NameToLayer("Player");
        }
    }

    void Update() {
        // Audio runs on all clients: it restarts from zero whenever it stops while in skill_3_1,
        // and stops in any other state.
        if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_3_1")) {
            if(!audio.isPlaying) {
                audio.time = 0;
                audio.Play();
            }
        }
        else if(audio.isPlaying) {
            audio.Stop();
        }


        // The RPC, the movement and the damage happen only on the owning client.
        if(!p_ctr.view.isMine) {
            return;
        }

        // For 0.5 s after enabling, idle and run are ignored. After that, either state sends
        // SendSkill_3 to all clients, stamped one second before the current Photon time, and
        // zeroes sTimer[3].
        if(PhotonNetwork.time > dTime) {
            if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle")
                || p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.run")) {
                p_22.photonView.RPC("SendSkill_3", PhotonTargets.All, PhotonNetwork.time - 1.0);
                p_22.sTimer[3] = 0;
            }
        }

        if(target != null) {
            // Beyond 0.5 units the character faces the target and moves forward 6 units per
            // second, about 0.1 units per frame at 60 fps. LookAt comes first so that local
            // forward points at the target.
            if(Vector3.Distance(p_ctr.transform.position, target.transform.position) > 0.5f) {
                if(p_ctr.gameObject.layer != LayerMask.NameToLayer("passPlayer")) {
                    p_ctr.gameObject.layer = LayerMask.NameToLayer("passPlayer");
                }
                p_ctr.transform.LookAt(target.transform.position);
                p_ctr.transform.Translate(Vector3.forward * 6 * Time.deltaTime);
            }
            else {
                // A player target is struck only if this client does not own it; either way,
                // target is cleared below.
                if(target.transform.tag == "player") {
                    if(!target.transform.GetComponent<PlayerController>().view.isMine) {
                        // Faces the target on the horizontal plane by keeping this effect's own
                        // height.
                        p_ctr.transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));

                        int _i = 3;
                        string[] ss0 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[_i]),
                            ",");
                        float damage_a = 0;
                        // Same comma-list lookup as before, using entry 3: "5,10" with sManager[3]
                        // giving 2 yields 10.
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

                        // Damage is a percentage of the target's max_value0. With max 1000,
                        // damage_a 5, stat 100 and damage_b 10, (5 + 100 × 10 × 0.01) × 0.01 =
                        // 0.15, which gives 150.
                        string s = DataConverter.GetInst().e(DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) * ((damage_a + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * damage_b * 0.01f) * 0.01f));
                        target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "3", 2);
                        string reulststr = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, s, 1, p_ctr.apply3());
                        if(reulststr.Length > 0) {
                            // The heal is status[6] percent of the returned amount and is sent
                            // only when it is positive.
                            float healvalue = DataConverter.GetInst().d_float(reulststr) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
                            if(healvalue > 0) {
                                p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healvalue));
                            }
                        }
                        target.GetComponent<PlayerController>().SendccFunc(target.GetComponent<PlayerController>().view.viewID, ccType.type_0, "5");
                        GameManager.GetInst().FuncAddParticle(36, target.GetComponent<PlayerController>().rootObj.transform.position, true);
                    }
                }
                else if(target.transform.tag == "Object") {
                    // For objects, this effect's transform turns rather than the character.
                    transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));
                    int _i = 3;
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

                    // Same percentage formula, using the object's MobController max_value0.
                    string s = DataConverter.GetInst().e(DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) * ((damage_a + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * damage_b * 0.01f) * 0.01f));
                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "3", 2);
                    string reulststr = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, s, p_ctr.apply3());
                    if(reulststr.Length > 0) {
                        float healvalue = DataConverter.GetInst().d_float(reulststr) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
                        if(healvalue > 0) {
                            p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healvalue));
                        }
                    }
                    target.GetComponent<MobController>().SendccFunc(target.GetComponent<MobController>().view.viewID, ccType.type_0, "5");
                    GameManager.GetInst().FuncAddParticle(36, target.GetComponent<MobController>().rootObj.transform.position, true);
                }
                // Clearing target ends the chase, so each assigned target is struck at most once.
                target = null;
            }            
        }
    }
}
