/*
 * Applies a close-range hit for slot 0 of the caster's skill table while the attached object is
 * active. On first enable the caster's PlayerController is found three parents up and cached. Each
 * enable clears the hit list on the owning client and schedules sound 0.05 seconds later. Update
 * then, on the owning client only, scans a 0.6 radius sphere every frame until the animator float
 * skill_0_count reaches 0.4, damaging each new enemy player or 'Object' once per activation and
 * healing the caster from the result. Damage here is value0 plus a percentage of the caster's
 * cur_d2, with no term based on the target.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class ps_15_0 : MonoBehaviour {
    private PlayerController p_ctr;
    /// <summary>
    /// GameObjects already hit during the current activation; it only grows on the owning client
    /// and is emptied there on each enable.
    /// </summary>
    private List<GameObject> hitObj = new List<GameObject>();

    void OnEnable() {
        if (p_ctr == null) {
            // Requires this object to sit exactly three levels below the PlayerController;
            // otherwise GetComponent returns null and the uses of p_ctr that follow throw.
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }

        // sound reads skill_0_count 0.05 seconds after enable rather than during it.
        Invoke( "sound", 0.05f );
        if (p_ctr.view.isMine) {
            // Clearing on every enable lets the same target be hit again in the next activation.
            hitObj.Clear();
        }
    }

    /// <summary>
    /// The clip depends on skill_0_count: exactly 0.2 plays s0[0], 0.3 or above plays s0[2], and
    /// any other value plays nothing. The comparison with 0.2f is exact equality, so 0.2 must be
    /// set exactly.
    /// </summary>
    void sound() {
        if (p_ctr.anim.GetFloat( "skill_0_count" ) == 0.2f) {
            AudioSource.PlayClipAtPoint( GameManager.GetInst().effectChar[15].s0[0], transform.position, 1 );
        } else if (p_ctr.anim.GetFloat( "skill_0_count" ) >= 0.3f) {
            AudioSource.PlayClipAtPoint( GameManager.GetInst().effectChar[15].s0[2], transform.position, 1 );
        }
    }

    void Update() {
        // Non-owning clients only show the effect; damage is sent once, by the owner.
        if (!p_ctr.view.isMine) { return; }
        // Once skill_0_count reaches 0.4 the scan stops, so at 0.4 and above this component deals
        // no damage, even though sound still plays a clip at those values.
        if (p_ctr.anim.GetFloat( "skill_0_count" ) >= 0.4f) {
            return;
        }

        // Runs every frame, so a target that stays within 0.6 units is found again each frame;
        // hitObj limits it to one hit per activation.
        Collider[] hitColliders = Physics.OverlapSphere( transform.position, 0.60f );
        foreach (Collider coll in hitColliders) {
            bool same = false;
            // Linear scan over the targets already hit in this activation.
            for (int k = 0; k < hitObj.Count; k++) {
                if (hitObj[k] == coll.gameObject) {
                    same = true;
                }
            }

            if (!same) {
                // The target's PhotonView, not PlayerController.view, decides whether it is
                // locally owned and skipped.
                if (coll.CompareTag( "player" ) && (!coll.transform.GetComponent<PhotonView>().isMine) && (GameManager.GetInst().roomState == roomState.Playing)) {
                    // Same-team players fail here and are never added to hitObj, so they are
                    // tested again every frame.
                    if ((coll.transform.GetComponent<PlayerController>().team == TeamSide.none) || (GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)) {
                        {
                            // Slot 0 values, at the level held in sManager[0]. A comma list is
                            // indexed by level minus one; a single entry is used as is.
                            int idx = 0;
                            string[] dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," );
                            float value0 = 0.0f;
                            if (dv0.GetLength( 0 ) > 1) {
                                value0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                            } else {
                                value0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," )[0] );
                            }

                            dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," );
                            float value1 = 0.0f;
                            if (dv0.GetLength( 0 ) > 1) {
                                value1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                            } else {
                                value1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," )[0] );
                            }

                            // Example: value0 20, cur_d2 150 and value1 80 give 20 + 150 * 0.8 =
                            // 140.
                            string damage = DataConverter.GetInst().e( value0 + DataConverter.GetInst().d_float( p_ctr.cur_d2() ) * value1 * 0.01f );
                            string dd = coll.transform.GetComponent<PlayerController>().SendHitFunc( coll.transform.GetComponent<PlayerController>().view.viewID, damage, 1, p_ctr.apply3() );
                            if (dd.Length > 0) {
                                // status[6].value[0] is a percentage of the returned value: 140
                                // with 5 gives 7. A zero or negative result sends no heal.
                                float heal = DataConverter.GetInst().d_float( dd ) * DataConverter.GetInst().d_float( p_ctr.status[6].value[0] ) / 100.0f;
                                if (heal > 0.0f) {
                                    p_ctr.SendHealFunc( p_ctr.view.viewID, DataConverter.GetInst().e( heal ) );
                                }
                            }

                            // The hit sound depends on skill_0_count: exactly 0.2 sends 1, exactly
                            // 0.3 sends 3, and any other value sends no hit sound, though the
                            // damage was already sent.
                            if (p_ctr.anim.GetFloat( "skill_0_count" ) == 0.2f) {
                                coll.GetComponent<PlayerController>().SendHitSoundFunc( coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32( p_ctr.PlayerInfo[0] ), "S", "0", 1 );
                            } else if (p_ctr.anim.GetFloat( "skill_0_count" ) == 0.3f) {
                                coll.GetComponent<PlayerController>().SendHitSoundFunc( coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32( p_ctr.PlayerInfo[0] ), "S", "0", 3 );
                            }

                            // Added only after the hit is sent, so the target is skipped for the
                            // rest of this activation.
                            hitObj.Add( coll.gameObject );
                        }
                    }
                }

                // Objects skip the team and room-state checks; every object in range is hit once
                // and recorded below.
                if (coll.CompareTag( "Object" )) {
                    {
                        int idx = 0;
                        string[] dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," );
                        float value0 = 0.0f;
                        if (dv0.GetLength( 0 ) > 1) {
                            value0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                        } else {
                            value0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," )[0] );
                        }

                        dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," );
                        float value1 = 0.0f;
                        if (dv0.GetLength( 0 ) > 1) {
                            value1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                        } else {
                            value1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," )[0] );
                        }

                        // Same two-term formula as the player branch, read from slot 0.
                        string damage = DataConverter.GetInst().e( value0 + DataConverter.GetInst().d_float( p_ctr.cur_d2() ) * value1 * 0.01f );
                        // Its string result gates the heal exactly as in the player branch.
                        string dd = coll.transform.GetComponent<MobController>().SendHitFunc( coll.transform.GetComponent<MobController>().view.viewID, damage, p_ctr.apply3() );
                        if (dd.Length > 0) {
                            float heal = DataConverter.GetInst().d_float( dd ) * DataConverter.GetInst().d_float( p_ctr.status[6].value[0] ) / 100.0f;
                            if (heal > 0.0f) {
                                p_ctr.SendHealFunc( p_ctr.view.viewID, DataConverter.GetInst().e( heal ) );
                            }
                        }

                        // Same count-based hit sound choice as for players, sent through
                        // MobController.
                        if (p_ctr.anim.GetFloat( "skill_0_count" ) == 0.2f) {
                            coll.GetComponent<MobController>().SendHitSoundFunc( coll.GetComponent<MobController>().view.viewID, Convert.ToInt32( p_ctr.PlayerInfo[0] ), "S", "0", 1 );
                        } else if (p_ctr.anim.GetFloat( "skill_0_count" ) == 0.3f) {
                            coll.GetComponent<MobController>().SendHitSoundFunc( coll.GetComponent<MobController>().view.viewID, Convert.ToInt32( p_ctr.PlayerInfo[0] ), "S", "0", 3 );
                        }

                        // Recorded so the object is not hit again while the scan continues this
                        // activation.
                        hitObj.Add( coll.gameObject );
                    }
                }
            }
        }
    }
}
