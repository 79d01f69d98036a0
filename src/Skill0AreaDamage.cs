/*
 * Deals an area hit around this object while the owner's animator is in the skill_0 state, and
 * heals the owner once per activation. On enable it finds the PlayerController three parents up,
 * resets its state and plays a sound shortly after. Each frame on the owner's client it gathers
 * colliders within 1.9 units. It sends damage to enemy players during play and to objects, using
 * skill table index 0 values scaled by the owner's status[1]. A hit sets timer, which stops all
 * later frames until the next enable.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class Skill0AreaDamage : MonoBehaviour {
    private PlayerController playerController;

    /// <summary>
    /// A positive timer stops damage. OnEnable zeroes it, any hit sets it to 0.5, and nothing here
    /// lowers it.
    /// </summary>
    private float timer;
    /// <summary>
    /// hasHit limits the owner's heal to the first target struck after enabling.
    /// </summary>
    private bool hasHit;

    private void sound() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[2].s0[0], transform.position, 1f);
    }

    void OnEnable() {
        if (playerController == null) {
            // Cached on the first enable; this expects the object to sit three levels below the
            // PlayerController.
            playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        timer = 0f;
        hasHit = false;
        // Invoke finds sound by its name, so this string has to match the method name for the clip
        // to play 0.05 seconds after enabling.
        Invoke("sound", 0.05f);
    }

    void Update() {
        // Damage is computed only on the client that owns this player.
        if (!playerController.view.isMine) {
            return;
        }

        if (timer>0f) {
            return;
        }

        // Damage happens only while the base layer is in skill_0. Every collider in range is
        // handled in the same frame, because the timer check sits at the top.
        if(playerController.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
            Collider[] col = Physics.OverlapSphere(transform.position, 1.9f);
            foreach(Collider temp in col) {
                // A player is hit if it is not owned locally, the room is Playing, and it is on
                // team 0 or on a team other than the local player's.
                if(temp.CompareTag("player")&&!temp.transform.GetComponent<PhotonView>().isMine) {
                    if(GameManager.GetInst().roomState == roomState.Playing) {
                        if(temp.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != temp.transform.GetComponent<PlayerController>().team) {
                            timer = 0.5f;

                            int target = 0;
                            // Comma-list lookup: with several entries, the local player's sManager
                            // value minus one picks the entry; a single entry is used as it is.
                            string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[target]), ",");
                            float skillD = 0f;
                            if(arr.GetLength(0) > 1)
                                skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[target]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[target]) - 1]);
                            else
                                skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[target]), ",")[0]);

                            arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[target]), ",");
                            float skillPlusPoint = 0f;
                            if(arr.GetLength(0) > 1)
                                skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[target]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[target]) - 1]);
                            else
                                skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[target]), ",")[0]);

                            // Damage is skillD plus a percent of status[1]: skillD 40, status 300
                            // and skillPlusPoint 50 give 40 + 150 = 190.
                            string applyPoint = DataConverter.GetInst().e(skillD + DataConverter.GetInst().d_float(playerController.status[1].value[0]) * skillPlusPoint * 0.01f);

                            temp.transform.GetComponent<PlayerController>().SendHitFunc(temp.transform.GetComponent<PlayerController>().view.viewID, applyPoint, 1, playerController.apply3());


                            // The heal is a percent of the gap between max_value0 and status[0],
                            // using fixed table row 2, column sv2. For example, 1000 minus 700
                            // with 10 heals 30.
                            if(!hasHit)
                                playerController.SendHealFunc(playerController.view.viewID, DataConverter.GetInst().e((DataConverter.GetInst().d_float(playerController.max_value0()) - DataConverter.GetInst().d_float(playerController.status[0].value[0])) * DataConverter.GetInst().d_float(TableManager.GetInst().ciList[2].sv2[0]) * 0.01f));

                            hasHit = true;
                        }
                    }
                }

                // Objects are checked in a separate if, with no room-state or team test, and are
                // hit through MobController.
                if(temp.CompareTag("Object")) {
                    timer = 0.5f;

                    int target = 0;
                    string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[target]), ",");
                    float skillD = 0f;
                    if(arr.GetLength(0) > 1)
                        skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[target]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[target]) - 1]);
                    else
                        skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[target]), ",")[0]);

                    arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[target]), ",");
                    float skillPlusPoint = 0f;
                    if(arr.GetLength(0) > 1)
                        skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[target]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[target]) - 1]);
                    else
                        skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[target]), ",")[0]);

                    string applyPoint = DataConverter.GetInst().e(skillD + DataConverter.GetInst().d_float(playerController.status[1].value[0]) * skillPlusPoint * 0.01f);

                    // MobController's SendHitFunc is called without the extra argument 1 that the
                    // player version takes.
                    temp.transform.GetComponent<MobController>().SendHitFunc(temp.transform.GetComponent<MobController>().view.viewID, applyPoint, playerController.apply3());


                    // hasHit is shared with the player branch, so a player hit earlier in the same
                    // activation has already used the heal.
                    if(!hasHit)
                        playerController.SendHealFunc(playerController.view.viewID, DataConverter.GetInst().e((DataConverter.GetInst().d_float(playerController.max_value0()) - DataConverter.GetInst().d_float(playerController.status[0].value[0])) * DataConverter.GetInst().d_float(TableManager.GetInst().ciList[2].sv2[0]) * 0.01f));
                    hasHit = true;
                }
            }
        }
    }
}
