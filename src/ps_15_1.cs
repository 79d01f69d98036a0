/*
 * Delivers a one-shot area hit for slot 1 of the caster's skill table. On each enable it caches
 * the caster's PlayerController three parents up and schedules sound 0.05 seconds later. sound
 * plays a clip on every client, then on the owning client only checks a 2.2 radius sphere once.
 * Every enemy player or 'Object' inside takes damage, heals the caster from the result and is sent
 * ccType.type_4 through SendccFunc. No hit list is kept because the check runs once per
 * activation.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class ps_15_1 : MonoBehaviour {
    private PlayerController p_ctr;

    void OnEnable() {
        if (p_ctr == null) {
            // Requires this object to sit exactly three levels below the PlayerController; the
            // lookup is cached after the first enable.
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }

        // All damage and sound from this component happen in sound, 0.05 seconds after enable.
        Invoke( "sound", 0.05f );
    }

    void sound() {
        // The clip plays on every client, before the ownership check.
        AudioSource.PlayClipAtPoint( GameManager.GetInst().effectChar[15].s1[0], transform.position, 1 );

        if (p_ctr != null) {
            if (p_ctr.view.isMine) {
                // A single check at the moment of the call; targets that enter the 2.2 radius
                // later are not hit.
                Collider[] hitColliders = Physics.OverlapSphere( transform.position, 2.20f );
                foreach (Collider coll in hitColliders) {
                    // Targets owned by this client, and any contact outside the Playing room
                    // state, are skipped.
                    if (coll.CompareTag( "player" ) && (!coll.transform.GetComponent<PhotonView>().isMine) && (GameManager.GetInst().roomState == roomState.Playing)) {
                        if ((coll.transform.GetComponent<PlayerController>().team == TeamSide.none) || (GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)) {
                            {
                                // Slot 1: value0 and value1 come from sv0[1] and sv1[1] at the
                                // level in sManager[1], counted from 1 when the entry is a comma
                                // list.
                                int idx = 1;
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

                                // Same two-term formula as the close-range hit: value0 5, cur_d2
                                // 300 and value1 40 give 5 + 120 = 125.
                                string damage = DataConverter.GetInst().e( value0 + DataConverter.GetInst().d_float( p_ctr.cur_d2() ) * value1 * 0.01f );
                                string dd = coll.transform.GetComponent<PlayerController>().SendHitFunc( coll.transform.GetComponent<PlayerController>().view.viewID, damage, 1, p_ctr.apply3() );
                                if (dd.Length > 0) {
                                    // status[6].value[0] is a percentage of the value SendHitFunc
                                    // returned: 125 with 8 gives 10. A zero or negative result
                                    // sends no heal.
                                    float heal = DataConverter.GetInst().d_float( dd ) * DataConverter.GetInst().d_float( p_ctr.status[6].value[0] ) / 100.0f;
                                    if (heal > 0.0f) {
                                        p_ctr.SendHealFunc( p_ctr.view.viewID, DataConverter.GetInst().e( heal ) );
                                    }
                                }

                                // The cc is sent after the damage and whether or not the hit
                                // returned a value; its argument is the string "1" passed through
                                // e.
                                coll.transform.GetComponent<PlayerController>().SendccFunc( coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_4, DataConverter.GetInst().e( "1" ) );
                            }
                        }
                    }

                    // Objects skip the team and room-state checks.
                    if (coll.CompareTag( "Object" )) {
                        {
                            int idx = 1;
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

                            // Same formula and slot as the player branch, with no term based on
                            // the target.
                            string damage = DataConverter.GetInst().e( value0 + DataConverter.GetInst().d_float( p_ctr.cur_d2() ) * value1 * 0.01f );
                            string dd = coll.transform.GetComponent<MobController>().SendHitFunc( coll.transform.GetComponent<MobController>().view.viewID, damage, p_ctr.apply3() );
                            if (dd.Length > 0) {
                                float heal = DataConverter.GetInst().d_float( dd ) * DataConverter.GetInst().d_float( p_ctr.status[6].value[0] ) / 100.0f;
                                if (heal > 0.0f) {
                                    p_ctr.SendHealFunc( p_ctr.view.viewID, DataConverter.GetInst().e( heal ) );
                                }
                            }

                            // Objects receive the same cc call through MobController.
                            coll.transform.GetComponent<MobController>().SendccFunc( coll.transform.GetComponent<MobController>().view.viewID, ccType.type_4, DataConverter.GetInst().e( "1" ) );
                        }
                    }
                }
            }
        }
    }
}
