/*
 * Flies a short-lived shot in a straight line and, on the client that controls its caster, turns a
 * trigger contact into damage, a heal, a hit sound and a crowd-control message for opposing
 * players or for Object-tagged mobs. The damage and control numbers come from the local player's
 * character table row, in column index 2 of sv0 through sv3; each entry is a comma list indexed by
 * skill level. The message also carries the shot's yaw and which side of its path the target was
 * on. The shot removes itself after 0.55 seconds through removeObj, which returns it to pool slot
 * 2 of Owner.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    /// <summary>
    /// Caster's skill controller, which supplies the team, the status values and the pool this shot
    /// returns to. removeObj dereferences it, so it must be set before OnEnable's timer fires.
    /// </summary>
    public SkillController4 Owner;

    /// <summary>
    /// Only reset to false in this class and never read here, so nothing in this class stops one
    /// shot from hitting several colliders while it flies.
    /// </summary>
    public bool HasHit = false;
    public float speed = 10.0f;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("remover"))
        {
            // A barrier removes the shot only when the barrier's source is on a different team
            // from the caster.
            if (coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.playerController.team)
            {
                // A barrier hit plays a clip and a particle at the shot's position, then returns
                // the shot to the pool. The rest of the method still runs for this same collider.
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
                GameManager.GetInst().FuncAddParticle(2, transform.position, true);
                removeObj();
            }
        }
        // A player hit needs all of the following: a remote player, a match in the Playing state,
        // a target with no team or on a team other than the local player's, and an Owner
        // controlled by this client.
        if (coll.CompareTag("player"))
        {
            if (!coll.GetComponent<PlayerController>().view.isMine)
            {
                if (GameManager.GetInst().roomState == roomState.Playing)
                {
                    if ((int)coll.transform.GetComponent<PlayerController>().team == (int)TeamSide.none || (GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team))
                    {
                        if (Owner != null)
                        {
                            if (Owner.playerController.view.isMine)
                            {
                                // Column index 2 of the table row; the same index also selects the
                                // skill level from sManager.
                                int lv = 2;

                                string[] tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",");
                                float dam1 = 0;
                                // A comma list holds one value per level and is read at position
                                // sManager[2] minus one, while a single value applies at every
                                // level. For example, "10,20,30" with a level converting to 2
                                // gives 20.
                                if (tArray.GetLength(0) > 1)
                                {
                                    dam1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
                                }
                                else
                                {
                                    dam1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[0]);
                                }

                                tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",");
                                float dam2 = 0;
                                if (tArray.GetLength(0) > 1)
                                {
                                    dam2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
                                }
                                else
                                {
                                    dam2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[0]);
                                }

                                // Damage is dam1 plus status[1] scaled by dam2 percent. For
                                // example, dam1 100, status[1] 50 and dam2 40 give 100 + 50 * 40 *
                                // 0.01 = 120, which is then passed through e.
                                string th = DataConverter.GetInst().e(dam1 + DataConverter.GetInst().d_float(Owner.playerController.status[1].value[0]) * dam2 * 0.01f);
                                string returnV = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, th, 1, Owner.playerController.apply3());


                                // A non-empty reply is multiplied by the status[6] percentage, and
                                // the result is sent to the caster as a heal only when it is
                                // positive.
                                if (returnV.Length > 0)
                                {
                                    float returnF = DataConverter.GetInst().d_float(returnV) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100f;
                                    if (returnF > 0)
                                    {
                                        Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(returnF));
                                    }
                                }

                                coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Owner.playerController.PlayerInfo[0]), "S", "2", 1);

                                // In the shot's local space positive x lies to its right, so a
                                // target exactly on the path line counts as L along with targets
                                // on the left.
                                Vector3 hp = transform.InverseTransformPoint(coll.transform.position);
                                string cod = string.Empty;
                                if (hp.x > 0)
                                {
                                    cod = "R";
                                }
                                else
                                {
                                    cod = "L";
                                }

                                // sv2 and sv3 are resolved by the same level rule as the damage
                                // columns.
                                tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",");
                                float cc1 = 0;
                                if (tArray.GetLength(0) > 1)
                                {
                                    cc1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
                                }
                                else
                                {
                                    cc1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",")[0]);
                                }

                                tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[lv]), ",");
                                float cc2 = 0;
                                if (tArray.GetLength(0) > 1)
                                {
                                    cc2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
                                }
                                else
                                {
                                    cc2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[lv]), ",")[0]);
                                }

                                // The payload fields are joined by slashes: the shot's yaw, the
                                // side letter, network time plus cc1, and cc2 negated. For
                                // example, yaw 90, side R, time 1000, cc1 1.5 and cc2 3 give text
                                // such as 90/R/1001.5/-3 before e is applied.
                                coll.GetComponent<PlayerController>().SendccFunc(coll.GetComponent<PlayerController>().view.viewID, ccType.type_6, DataConverter.GetInst().e(transform.eulerAngles.y + "/" + cod + "/" + (PhotonNetwork.time + cc1) + "/" + (-cc2)));
                            }
                        }
                    }
                }
            }
        }
        // Object contacts skip the room-state and team checks and are handled whenever this client
        // controls the caster.
        if (coll.CompareTag("Object"))
        {
            if (Owner != null)
            {
                if (Owner.playerController.view.isMine)
                {
                    // The table lookups and damage formula match the player branch, but the mob
                    // hit call takes no extra 1 argument.
                    int lv = 2;

                    string[] tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",");
                    float dam1 = 0;
                    if (tArray.GetLength(0) > 1)
                    {
                        dam1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
                    }
                    else
                    {
                        dam1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[0]);
                    }

                    tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",");
                    float dam2 = 0;
                    if (tArray.GetLength(0) > 1)
                    {
                        dam2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
                    }
                    else
                    {
                        dam2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[0]);
                    }

                    string th = DataConverter.GetInst().e(dam1 + DataConverter.GetInst().d_float(Owner.playerController.status[1].value[0]) * dam2 * 0.01f);
                    string returnV = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, th, Owner.playerController.apply3());

                    if (returnV.Length > 0)
                    {
                        float returnF = DataConverter.GetInst().d_float(returnV) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100f;
                        if (returnF > 0)
                        {
                            Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(returnF));
                        }
                    }

                    coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Owner.playerController.PlayerInfo[0]), "S", "2", 1);



                    // Mobs receive only the yaw and side. sv2 and sv3 are not read for them and no
                    // timing values are sent.
                    Vector3 hp = transform.InverseTransformPoint(coll.transform.position);
                    string cod = string.Empty;
                    if (hp.x > 0)
                    {
                        cod = "R";
                    }
                    else
                    {
                        cod = "L";
                    }
                    coll.GetComponent<MobController>().SendccFunc(coll.GetComponent<MobController>().view.viewID, ccType.type_6, DataConverter.GetInst().e(transform.eulerAngles.y + "/" + cod));
                }
            }
        }
    }
    void OnEnable()
    {
        // Fixed lifetime: at the default speed of 10 the shot covers about 5.5 units before
        // removal.
        Invoke("removeObj", 0.55f);
    }

    // Update is called once per frame
    void Update()
    {
        // The shot moves along its own forward axis. Nothing in this class rotates it, so it keeps
        // its spawn heading.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
    void removeObj()
    {
        HasHit = false;
        // Cancelled before the return so a pending lifetime timer cannot fire on this instance
        // once it is handed out again, as happens when a barrier removes the shot early.
        CancelInvoke("removeObj");
        Owner.pool[2].bulletPool.RemoveItem(gameObject);
    }


}
