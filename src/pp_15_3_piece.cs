/*
 * Moves a spawned skill piece straight ahead and resolves what it touches. Update pushes it along
 * its local forward axis each frame, and OnTriggerEnter handles each collider it enters. A
 * 'remover' from another team plays an effect and calls close on the linked SkillThreeHitEffect.
 * On the owner's client only, enemy players and 'Object' targets take damage built from slot 3 of
 * the caster's skill table row, the caster heals a share of the returned value, and a hit sound is
 * sent. Both p_ctr and pp_15_3 must be set before the first trigger, since the remover branch
 * dereferences them.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class pp_15_3_piece : MonoBehaviour {
    /// <summary>
    /// The caster. Its team gates the remover check, its view decides which client applies damage,
    /// and its stats scale both damage and healing.
    /// </summary>
    public PlayerController p_ctr;
    /// <summary>
    /// Effect that owns this piece; its close() is called when an opposing remover touches the
    /// piece.
    /// </summary>
    public SkillThreeHitEffect pp_15_3;

    /// <summary>
    /// Hitting a player or object does not close the piece, so it can damage several targets along
    /// its path, and the same target again if that target re-enters the trigger. Damage is applied
    /// only on the client that owns p_ctr, so each hit is sent once.
    /// </summary>
    void OnTriggerEnter( Collider coll ) {
        // Only a remover belonging to a team other than the caster's closes the piece. The
        // check runs on every client, so each copy closes on its own. The remover must carry
        // TargetedBullet with a linked p_ctr, or the GetComponent chain throws.
        if ((coll.CompareTag( "remover" )) && (coll.GetComponent<TargetedBullet>().Source.Controller.team != p_ctr.team)) {
            // Sound and particle play locally on every client that sees the contact, before close
            // is called.
            AudioSource.PlayClipAtPoint( GameManager.GetInst().effectChar[10].s1[1], transform.position, 1 );
            GameManager.GetInst().FuncAddParticle( 2, transform.position, true );
            pp_15_3.close();
        }

        // Everything below runs only on the owning client; the other clients' copies only move and
        // close.
        if ((p_ctr != null) && (p_ctr.view.isMine)) {
            // Targets owned by the local client are skipped, as is any contact outside the Playing
            // room state.
            if (coll.CompareTag( "player" ) && (!coll.GetComponent<PlayerController>().view.isMine) && (GameManager.GetInst().roomState == roomState.Playing)) {
                // A target with TeamSide.none is always hit. Otherwise it is hit only when its team
                // differs from the local player's team.
                if ((coll.transform.GetComponent<PlayerController>().team == TeamSide.none) || (GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)) {
                    {
                        // idx 3 picks the same slot in the sv0, sv1 and sv2 columns and in
                        // sManager, so the level read from sManager[3] indexes the values for that
                        // same slot.
                        int idx = 3;
                        // The row is chosen by the local player's PlayerInfo[0]; this branch only
                        // runs when p_ctr's view is local. The entry is a comma list with one
                        // value per level, or a single value.
                        string[] dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," );
                        float value0 = 0.0f;
                        // With several entries the level from sManager is 1-based, so level 2 of
                        // "10,20,30" yields 20. A single entry such as "15" is used at every
                        // level. A level of 0, or one above the list length, throws
                        // IndexOutOfRangeException.
                        if (dv0.GetLength( 0 ) > 1) {
                            value0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                        } else {
                            value0 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv0[idx] ), "," )[0] );
                        }

                        // value1 follows the same rule, read from sv1; below it acts as a
                        // percentage of the caster's cur_d2.
                        dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," );
                        float value1 = 0.0f;
                        if (dv0.GetLength( 0 ) > 1) {
                            value1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                        } else {
                            value1 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv1[idx] ), "," )[0] );
                        }

                        // value2 comes from sv2 and acts as a percentage of the gap between the
                        // target's max_value0 and its status[0].value[0].
                        dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv2[idx] ), "," );
                        float value2 = 0.0f;
                        if (dv0.GetLength( 0 ) > 1) {
                            value2 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv2[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                        } else {
                            value2 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv2[idx] ), "," )[0] );
                        }

                        // Damage = value0 + cur_d2 * value1 / 100 + (max_value0 -
                        // status[0].value[0]) * value2 / 100. Example: value0 10, cur_d2 200 and
                        // value1 50 give 10 + 100 = 110; with max_value0 1000, status[0].value[0]
                        // 600 and value2 5 the gap adds 400 * 0.05 = 20, so 130 goes through e
                        // before sending.
                        string damage = DataConverter.GetInst().e( value0 + DataConverter.GetInst().d_float( p_ctr.cur_d2() ) * value1 * 0.01f + (DataConverter.GetInst().d_float( coll.GetComponent<PlayerController>().max_value0() ) - DataConverter.GetInst().d_float( coll.GetComponent<PlayerController>().status[0].value[0] )) * value2 * 0.01f );
                        // SendHitFunc returns a string; an empty one skips the heal, otherwise its
                        // d_float value drives the caster's heal.
                        string dd = coll.GetComponent<PlayerController>().SendHitFunc( coll.GetComponent<PlayerController>().view.viewID, damage, 1, p_ctr.apply3() );
                        if (dd.Length > 0) {
                            // The heal treats status[6].value[0] as a percentage of that value:
                            // 130 with 10 gives 13. A zero or negative result sends no heal.
                            float heal = DataConverter.GetInst().d_float( dd ) * DataConverter.GetInst().d_float( p_ctr.status[6].value[0] ) / 100.0f;
                            if (heal > 0.0f) {
                                p_ctr.SendHealFunc( p_ctr.view.viewID, DataConverter.GetInst().e( heal ) );
                            }
                        }
                        // The hit sound is sent whether or not the hit returned a value, and
                        // carries the caster's PlayerInfo[0].
                        coll.GetComponent<PlayerController>().SendHitSoundFunc( coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32( p_ctr.PlayerInfo[0] ), "S", "0", 3 );
                    }
                }
            }
            // Objects take no team check. They use MobController, whose SendHitFunc takes one argument
            // fewer than the player version.
            if (coll.CompareTag( "Object" )) {
                {
                    // Unlike the player branch, objects are hit in any room state. The value
                    // lookup is the same, also from slot 3 of the local player's row.
                    int idx = 3;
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

                    dv0 = Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv2[idx] ), "," );
                    float value2 = 0.0f;
                    if (dv0.GetLength( 0 ) > 1) {
                        value2 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv2[idx] ), "," )[DataConverter.GetInst().d_int( GameManager.GetInst().LocalPlayerController.sManager[idx] ) - 1] );
                    } else {
                        value2 = Convert.ToSingle( Regex.Split( DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] )].sv2[idx] ), "," )[0] );
                    }

                    // Same three-term formula as for players, with the gap read from the
                    // MobController's max_value0 and status[0].value[0].
                    string damage = DataConverter.GetInst().e( value0 + DataConverter.GetInst().d_float( p_ctr.cur_d2() ) * value1 * 0.01f + (DataConverter.GetInst().d_float( coll.GetComponent<MobController>().max_value0() ) - DataConverter.GetInst().d_float( coll.GetComponent<MobController>().status[0].value[0] )) * value2 * 0.01f );
                    string dd = coll.GetComponent<MobController>().SendHitFunc( coll.GetComponent<MobController>().view.viewID, damage, p_ctr.apply3() );
                    if (dd.Length > 0) {
                        float heal = DataConverter.GetInst().d_float( dd ) * DataConverter.GetInst().d_float( p_ctr.status[6].value[0] ) / 100.0f;
                        if (heal > 0.0f) {
                            p_ctr.SendHealFunc( p_ctr.view.viewID, DataConverter.GetInst().e( heal ) );
                        }
                    }
                    // Sent after the heal step, whatever SendHitFunc returned.
                    coll.GetComponent<MobController>().SendHitSoundFunc( coll.GetComponent<MobController>().view.viewID, Convert.ToInt32( p_ctr.PlayerInfo[0] ), "S", "0", 3 );
                }
            }
        }
    }

    /// <summary>
    /// Moves the piece 10 units per second along its own forward axis, frame-rate independent
    /// through deltaTime; nothing in this class stops or destroys it, so it keeps moving until
    /// close() or other code acts on it.
    /// </summary>
    void Update() {
        transform.Translate( Vector3.forward * 10.0f * Time.deltaTime );
    }
}
