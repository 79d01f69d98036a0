/*
 * Projectile for p_25 slot 3 that computes its own damage. It flies forward, and on first contact
 * with an enemy player or an Object the owning client sends damage, heal, a hit sound and a
 * SendSkill_3_hit RPC; every client then pools it 0.05 s later. An enemy remover pools it at once.
 * A projectile that strikes nothing goes back to p_25.pool[3] after 0.47 s with no RPC.
 */
using UnityEngine;

public class pb_25_3 : MonoBehaviour
{
    public p_25 p_25;
    /// <summary>
    /// Blocks further hits between first contact and the delayed removeObj; OnEnable and removeObj
    /// clear it.
    /// </summary>
    bool hit = false;
    public float speed = 10.0f;

    private Vector3 initPos = Vector3.zero;

    void OnTriggerEnter(Collider coll)
    {
        // Enemy remover: sound, particle, then immediate pooling. removeObj resets hit to false,
        // so execution goes on to the tag checks, but a remover-tagged collider matches neither of
        // them.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != p_25.controller.team)
        {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1.0f);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);

            removeObj();
        }

        if (hit == true)
        {
            return;
        }

        if (coll.CompareTag("player") && p_25.controller != coll.GetComponent<PlayerController>())
        {
            // Only the caster's client, and only in the Playing state, applies damage; other
            // clients just mark the hit and pool their copy below.
            if (p_25 != null && p_25.controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing)
            {
                // Team 0 targets can be hit by anyone; otherwise the target's team must differ
                // from the local player's.
                if (coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)
                {
                    // Slot 3 selects sv0[3], sv1[3] and sManager[3].
                    int i = 3;
                    // The row comes from the local player's PlayerInfo[0]. A comma list is indexed
                    // by the 1-based d_int(sManager[3]); a single entry is used as it stands.
                    string[] splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");

                    float d = 0;

                    if (splitPoint.GetLength(0) > 1)
                    {
                        // Example: "5,8,12" with d_int(sManager[3]) = 3 reads index 2, so d = 12.
                        // The value must lie in 1..count, or the index throws.
                        d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                    }


                    // e comes from the sv1 cell by the same selection and acts as a percentage.
                    splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");

                    float e = 0;

                    if (splitPoint.GetLength(0) > 1)
                    {
                        e = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        e = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
                    }
                    // d plus e percent of d_float(status[1].value[0]): d = 12, status 100 and e =
                    // 50 give 12 + 100 * 50 * 0.01 = 62.
                    string v = DataConverter.GetInst().e(d + DataConverter.GetInst().d_float(p_25.controller.status[1].value[0]) * e * 0.01f);

                    string s = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, v, 1, p_25.controller.apply3());

                    // A non-empty return feeds a heal of status[6].value[0] percent: a return of
                    // 62 with 10 gives 6.2, and zero or below sends nothing.
                    if (s.Length > 0)
                    {
                        float h = DataConverter.GetInst().d_float(s) * DataConverter.GetInst().d_float(p_25.controller.status[6].value[0]) / 100.0f;

                        if (h > 0)
                        {
                            p_25.controller.SendHealFunc(p_25.controller.view.viewID, DataConverter.GetInst().e(h));
                        }
                    }

                    // The hit sound is keyed by the caster's PlayerInfo[0] with "S" and "3". The
                    // RPC then places the impact at this position on all clients, including this
                    // one.
                    coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_25.controller.PlayerInfo[0]), "S", "3", 1);
                    p_25.photonView.RPC("SendSkill_3_hit", PhotonTargets.All, transform.position.x, transform.position.y, transform.position.z);
                }
            }

            // Also set when no damage was sent, for example for a same-team player or on a
            // non-owner client, so the projectile stops on any other player.
            hit = true;
            Invoke("removeObj", 0.05f);
        }
        else if (coll.CompareTag("Object"))
        {
            // Object targets must carry MobController. There is no room-state or team check here,
            // and the same damage, heal, sound and RPC sequence follows.
            if (p_25 != null && p_25.controller.view.isMine)
            {
                int i = 3;
                string[] splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");

                float d = 0;

                if (splitPoint.GetLength(0) > 1)
                {
                    d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                }
                else
                {
                    d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                }


                splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");

                float e = 0;

                if (splitPoint.GetLength(0) > 1)
                {
                    e = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                }
                else
                {
                    e = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
                }


                string v = DataConverter.GetInst().e(d + DataConverter.GetInst().d_float(p_25.controller.status[1].value[0]) * e * 0.01f);

                // The mob SendHitFunc has no int argument, unlike the player version.
                string s = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, v, p_25.controller.apply3());

                if (s.Length > 0)
                {
                    float h = DataConverter.GetInst().d_float(s) * DataConverter.GetInst().d_float(p_25.controller.status[6].value[0]) / 100.0f;

                    if (h > 0)
                    {
                        p_25.controller.SendHealFunc(p_25.controller.view.viewID, DataConverter.GetInst().e(h));
                    }
                }

                coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_25.controller.PlayerInfo[0]), "S", "3", 1);
                p_25.photonView.RPC("SendSkill_3_hit", PhotonTargets.All, transform.position.x, transform.position.y, transform.position.z);
            }

            // Every client stops and pools its copy on an Object contact, whoever owns it.
            hit = true;
            Invoke("removeObj", 0.05f);
        }
    }

    void OnEnable()
    {
        // Lifetime timer; a contact's earlier removeObj cancels it.
        Invoke("removeObj", 0.47f);
        hit = false;
        initPos = Vector3.zero;
    }

    void Update()
    {
        if (initPos == Vector3.zero)
        {
            initPos = transform.position;
        }

        // Local-space forward move at speed units per second.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    void removeObj()
    {
        // Reset for reuse alongside the reset in OnEnable.
        hit = false;
        p_25.pool[3].bulletPool.RemoveItem(gameObject);

        // Cancels whichever removeObj call is still queued, the lifetime timer or a contact delay,
        // so one activation pools only once.
        CancelInvoke("removeObj");
    }
}
