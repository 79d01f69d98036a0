/*
 * Drives a forward-flying projectile that, on the caster's client, deals area damage when it
 * touches a player other than its caster or an Object-tagged collider. OnEnable arms a 0.5 second
 * lifetime and clears the hit flag, Update moves it every frame, and OnTriggerEnter handles
 * removers and hits. On a hit, enemy players and Object colliders within 1.5 units of the struck
 * collider take damage built from comma-separated table values. The caster may be healed by drain,
 * and players also get a crowd-control effect. The hit flag stops further hits, and removeObj
 * hands the object to the caster's pool 0.05 seconds later.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class pb_24_0 : MonoBehaviour
{
    /// <summary>
    /// Owning skill component; it supplies the caster's controller, the photonView used for the hit
    /// RPC, the pool used by removeObj, and checkPassive.
    /// </summary>
    public p_24 p_24;
    /// <summary>
    /// Set after the first player or Object contact, and reset in OnEnable so a pooled projectile
    /// can hit again.
    /// </summary>
    bool hit;
    /// <summary>
    /// Units per second along the projectile's own forward axis.
    /// </summary>
    public float speed = 10.0f;

    /// <summary>
    /// Spawn position, captured on the first Update after each enable; Vector3.zero marks it as not
    /// yet captured.
    /// </summary>
    Vector3 initPos = Vector3.zero;

    /// <summary>
    /// Every client runs this on trigger contact, and every client sets the hit flag and schedules
    /// removal. Only the caster's client sends damage, heals, crowd control, hit sounds and the hit
    /// RPC.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        // An enemy-team remover destroys the projectile even after it has hit, because this check
        // runs before the hit guard; the collider must carry TargetedBullet or GetComponent returns null
        // here.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != p_24.controller.team)
        {
            // On remover contact, each client plays clip s1[1] of effect entry 10 and particle 2
            // at the projectile before removing it.
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1.0f);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);

            removeObj();
        }

        // Stops a second contact during the 0.05 second delay before removeObj runs; without it
        // one projectile could deal damage twice.
        if (hit) return;

        // Any player except the caster counts as a contact here, even a teammate. The team check
        // comes later, so a teammate still uses up the projectile through hit = true below.
        if(coll.CompareTag("player") && p_24.controller != coll.GetComponent<PlayerController>())
        {
            // Only the caster's client computes and sends effects, and only while the room is
            // Playing.
            if (p_24 != null && p_24.controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing)
            {
                // Team 0 is always treated as hostile; otherwise the struck player must be on a
                // different team from the local player.
                if (coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)
                {
                    // The 1.5 unit splash sphere is centred on the struck player. No separate
                    // damage is sent to that player, so it is damaged only if the sphere finds its
                    // collider.
                    Collider[] cols = Physics.OverlapSphere(coll.transform.position, 1.5f);

                    foreach (Collider col in cols)
                    {
                        // Skips players whose PhotonView belongs to this client, and skips every
                        // player once the room leaves Playing.
                        if (col.CompareTag("player") && col.transform.GetComponent<PhotonView>().isMine == false && GameManager.GetInst().roomState == roomState.Playing)
                        {
                            if (col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
                            {
                                // Slot 0 picks the first entry of sv0, sv1, sv2 and sManager, all
                                // read from the local player's character row
                                // ciList[PlayerInfo[0]].
                                int index = 0;

                                // This split is used only for its length: a single value applies
                                // at every level, while a list is indexed by level.
                                string[] array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
                                float tmpV0 = 0;

                                // With more than one entry, the decoded sManager[0] is used as a
                                // 1-based level; for example "10,20,30" at level 2 gives 20.
                                if (array.GetLength(0) > 1)
                                {
                                    tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                                }
                                else
                                {
                                    // A single entry is used as is, whatever the level.
                                    tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
                                }

                                // The same lookup on sv1 gives the percentage applied to cur_d2
                                // below.
                                array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
                                float tmpV1 = 0;

                                if (array.GetLength(0) > 1)
                                {
                                    tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                                }
                                else
                                {
                                    tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
                                }

                                // Damage is tmpV0 plus tmpV1 percent of the caster's decoded
                                // cur_d2, then encoded with e. For example, tmpV0 50, cur_d2 200
                                // and tmpV1 30 give 50 + 200 * 30 * 0.01 = 110.
                                string k = DataConverter.GetInst().e(tmpV0 + (DataConverter.GetInst().d_float(this.p_24.controller.cur_d2()) * tmpV1 * 0.01f));

                                // The returned string is decoded as a float below; an empty result
                                // skips the drain heal.
                                string res = col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, k, 1, this.p_24.controller.apply3());

                                if (res.Length > 0)
                                {
                                    // The drain heal is the returned amount times the caster's
                                    // status[6].value[0] taken as a percentage; for example, 110
                                    // returned with 10 gives 11.
                                    float drainRate = DataConverter.GetInst().d_float(res) * DataConverter.GetInst().d_float(this.p_24.controller.status[6].value[0]) / 100;

                                    // A zero or negative drain sends no heal.
                                    if (drainRate > 0)
                                    {
                                        this.p_24.controller.SendHealFunc(this.p_24.controller.view.viewID, DataConverter.GetInst().e(drainRate));
                                    }
                                }

                                // sv2 is looked up the same way and becomes the encoded value sent
                                // with crowd-control type_10.
                                array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",");
                                float tmpV2 = 0;

                                if (array.GetLength(0) > 1)
                                {
                                    tmpV2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                                }
                                else
                                {
                                    tmpV2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[0]);
                                }

                                // Only players get crowd control; Object colliders below get
                                // damage and drain but no type_10 effect.
                                col.transform.GetComponent<PlayerController>().SendccFunc(col.transform.GetComponent<PlayerController>().view.viewID, ccType.type_10, DataConverter.GetInst().e(tmpV2));
                            }
                        }

                        // Object-tagged colliders in the sphere take the same damage formula
                        // through MobController, with no team or ownership filter, so each must
                        // carry a MobController.
                        if (col.CompareTag("Object"))
                        {
                            int index = 0;

                            string[] array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
                            float tmpV0 = 0;

                            if (array.GetLength(0) > 1)
                            {
                                tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                            }
                            else
                            {
                                tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
                            }

                            array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
                            float tmpV1 = 0;

                            if (array.GetLength(0) > 1)
                            {
                                tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                            }
                            else
                            {
                                tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
                            }

                            string k = DataConverter.GetInst().e(tmpV0 + (DataConverter.GetInst().d_float(this.p_24.controller.cur_d2()) * tmpV1 * 0.01f));

                            string res = col.transform.GetComponent<MobController>().SendHitFunc(col.transform.GetComponent<MobController>().view.viewID, k, this.p_24.controller.apply3());
                            if (res.Length > 0)
                            {
                                float drainRate = DataConverter.GetInst().d_float(res) * DataConverter.GetInst().d_float(this.p_24.controller.status[6].value[0]) / 100;

                                if (drainRate > 0)
                                {
                                    this.p_24.controller.SendHealFunc(this.p_24.controller.view.viewID, DataConverter.GetInst().e(drainRate));
                                }
                            }
                        }
                    }

                    // The hit sound goes only to the directly struck player, keyed by the caster's
                    // PlayerInfo[0], not to each splash target.
                    coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.p_24.controller.PlayerInfo[0]), "S", "0", 2);

                    // All clients receive the hit position, raised 0.5 units, through the caster's
                    // SendSkill_0_hit RPC.
                    this.p_24.photonView.RPC("SendSkill_0_hit", PhotonTargets.All, new object[] { coll.transform.position.x, coll.transform.position.y + 0.5f, coll.transform.position.z });

                    // checkPassive gets only the directly struck transform, not the splash
                    // targets.
                    this.p_24.checkPassive(coll.transform);
                }
            }

            // This is set on every client whatever the team check decided, so the projectile stops
            // after one player contact, and removal follows 0.05 seconds later.
            hit = true;
            Invoke("removeObj", 0.05f);
        }
        else if (coll.CompareTag("Object"))
        {
            // Object branch: caster's client only, with no roomState check on the struck object
            // itself.
            if (p_24 != null && p_24.controller.view.isMine)
            {
                // The same 1.5 unit splash, now centred on the struck object; players and Objects
                // in it are handled exactly as in the player branch.
                Collider[] cols = Physics.OverlapSphere(coll.transform.position, 1.5f);

                foreach (Collider col in cols)
                {
                    if (col.CompareTag("player") && col.transform.GetComponent<PhotonView>().isMine == false && GameManager.GetInst().roomState == roomState.Playing)
                    {
                        if (col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
                        {
                            int index = 0;

                            string[] array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
                            float tmpV0 = 0;

                            if (array.GetLength(0) > 1)
                            {
                                tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                            }
                            else
                            {
                                tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
                            }

                            array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
                            float tmpV1 = 0;

                            if (array.GetLength(0) > 1)
                            {
                                tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                            }
                            else
                            {
                                tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
                            }

                            string k = DataConverter.GetInst().e(tmpV0 + (DataConverter.GetInst().d_float(this.p_24.controller.cur_d2()) * tmpV1 * 0.01f));

                            string res = col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, k, 1, this.p_24.controller.apply3());

                            if (res.Length > 0)
                            {
                                float drainRate = DataConverter.GetInst().d_float(res) * DataConverter.GetInst().d_float(this.p_24.controller.status[6].value[0]) / 100;

                                if (drainRate > 0)
                                {
                                    this.p_24.controller.SendHealFunc(this.p_24.controller.view.viewID, DataConverter.GetInst().e(drainRate));
                                }
                            }

                            array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",");
                            float tmpV2 = 0;

                            if (array.GetLength(0) > 1)
                            {
                                tmpV2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                            }
                            else
                            {
                                tmpV2 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[index]), ",")[0]);
                            }

                            // Players caught in an Object-centred splash also get crowd control
                            // type_10.
                            col.transform.GetComponent<PlayerController>().SendccFunc(col.transform.GetComponent<PlayerController>().view.viewID, ccType.type_10, DataConverter.GetInst().e(tmpV2));
                        }
                    }

                    if (col.CompareTag("Object"))
                    {
                        int index = 0;

                        string[] array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
                        float tmpV0 = 0;

                        if (array.GetLength(0) > 1)
                        {
                            tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                        }
                        else
                        {
                            tmpV0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
                        }

                        array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
                        float tmpV1 = 0;

                        if (array.GetLength(0) > 1)
                        {
                            tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
                        }
                        else
                        {
                            tmpV1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
                        }

                        string k = DataConverter.GetInst().e(tmpV0 + (DataConverter.GetInst().d_float(this.p_24.controller.cur_d2()) * tmpV1 * 0.01f));

                        string res = col.transform.GetComponent<MobController>().SendHitFunc(col.transform.GetComponent<MobController>().view.viewID, k, this.p_24.controller.apply3());
                        if (res.Length > 0)
                        {
                            float drainRate = DataConverter.GetInst().d_float(res) * DataConverter.GetInst().d_float(this.p_24.controller.status[6].value[0]) / 100;

                            if (drainRate > 0)
                            {
                                this.p_24.controller.SendHealFunc(this.p_24.controller.view.viewID, DataConverter.GetInst().e(drainRate));
                            }
                        }
                    }
                }

                // The struck object must carry MobController for the sound call to work.
                coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.p_24.controller.PlayerInfo[0]), "S", "0", 2);

                // The hit effect RPC uses the object's position raised 0.5 units, as for players.
                this.p_24.photonView.RPC("SendSkill_0_hit", PhotonTargets.All, new object[] { coll.transform.position.x, coll.transform.position.y + 0.5f, coll.transform.position.z });

                // checkPassive gets the struck object's transform.
                this.p_24.checkPassive(coll.transform);
            }

            // As in the player branch, every client marks the hit and schedules removal even when
            // it sent no damage.
            hit = true;
            Invoke("removeObj", 0.05f);
        }
    }

    /// <summary>
    /// Runs on each activation, including reuse from the pool, so all per-flight state is reset
    /// here. The 0.5 second timer ends the flight when nothing is hit.
    /// </summary>
    private void OnEnable()
    {
        Invoke("removeObj", 0.5f);
        hit = false;
        initPos = Vector3.zero;
    }

    void Update()
    {
        if (initPos == Vector3.zero)
        {
            initPos = this.transform.position;
        }

        // Translate defaults to local space, so the projectile follows its own facing; at speed 10
        // over the 0.5 second lifetime it covers about 5 units.
        this.transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    void removeObj()
    {
        // Returns the projectile to bulletPool slot 1 instead of destroying it; this can be called
        // more than once for one flight by a remover and a hit; the lifetime timer is cancelled.
        CancelInvoke("removeObj");
        this.p_24.pool[1].bulletPool.RemoveItem(this.gameObject);
    }
}
