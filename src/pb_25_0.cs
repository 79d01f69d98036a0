/*
 * Timed area hit for p_25's slot 0. Each activation keeps collTemp off for 0.4 s, so contacts can
 * only land in the 0.4–0.6 s window, and at 0.6 s the object returns itself to p_25.pool[1]. Only
 * the client that owns p_25.controller computes damage. It reads two table cells for slot 0,
 * combines them with the caster's status into a value, sends it through SendHitFunc on the struck
 * PlayerController or MobController, then heals the caster by a share of what comes back. No hit
 * flag is kept, so every qualifying collider that enters during the window is struck, not just the
 * first.
 */
using UnityEngine;

public class pb_25_0 : MonoBehaviour
{
    /// <summary>
    /// Must be assigned: its controller supplies ownership, team and stats, and its pool[1] takes
    /// this object back.
    /// </summary>
    public p_25 p_25;
    /// <summary>
    /// Only ever cleared, in removeObj; nothing here sets it true.
    /// </summary>
    public bool hsw;
    /// <summary>
    /// Disabled at each activation and enabled again by collider_on.
    /// </summary>
    public BoxCollider collTemp;

    void OnTriggerEnter(Collider coll)
    {
        // A collider tagged player is expected to carry a PlayerController, since the GetComponent
        // results below are used without checks; the caster's own controller is skipped.
        if (coll.CompareTag("player") && p_25.controller != coll.GetComponent<PlayerController>())
        {
            // Damage is sent only from the caster's own client and only while the room is Playing,
            // so each hit is reported by a single client.
            if (p_25 != null && p_25.controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing)
            {
                // A team 0 target can be hit by anyone; any other target must be on a different
                // team from the local player.
                if (coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)
                {
                    // Slot 0 selects sv0[0] and sv1[0] in the table row and sManager[0].
                    int i = 0;
                    // The row is picked by Convert.ToInt32 of the local player's PlayerInfo[0]. A
                    // cell is either a comma list indexed by the 1-based d_int(sManager[0]), or a
                    // single value used as it stands.
                    string[] splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");

                    float d = 0;

                    if (splitPoint.GetLength(0) > 1)
                    {
                        // Example: cell "10,20,30" with d_int(sManager[0]) = 2 reads index 1, so d
                        // = 20. That value must lie between 1 and the entry count, or the array
                        // index throws.
                        d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                    }


                    // The sv1 cell is selected the same way; it gives e, which is used as a
                    // percentage below.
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

                    // d plus e percent of d_float(status[1].value[0]). For example, d = 20, status
                    // 150 and e = 40 give 20 + 150 * 40 * 0.01 = 80, which is passed through
                    // DataConverter.e before sending.
                    string v = DataConverter.GetInst().e(d + DataConverter.GetInst().d_float(p_25.controller.status[1].value[0]) * e * 0.01f);

                    // A non-empty return is read as a number for the caster heal; an empty one
                    // skips the heal.
                    string s = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, v, 1, p_25.controller.apply3());

                    if (s.Length > 0)
                    {
                        // The heal is status[6].value[0] percent of the returned amount: a return
                        // of 80 with 25 gives 20. A zero or negative result sends nothing.
                        float h = DataConverter.GetInst().d_float(s) * DataConverter.GetInst().d_float(p_25.controller.status[6].value[0]) / 100.0f;

                        if (h > 0)
                        {
                            p_25.controller.SendHealFunc(p_25.controller.view.viewID, DataConverter.GetInst().e(h));
                        }
                    }
                }
            }
        }
        else if (coll.CompareTag("Object"))
        {
            // Object-tagged colliders must carry MobController. This branch needs only ownership,
            // with no Playing state or team check, and otherwise repeats the damage and heal
            // steps.
            if (p_25 != null && p_25.controller.view.isMine)
            {
                int i = 0;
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

                // The mob SendHitFunc has no int argument, unlike the player call.
                string s = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, v, p_25.controller.apply3());

                if (s.Length > 0)
                {
                    float h = DataConverter.GetInst().d_float(s) * DataConverter.GetInst().d_float(p_25.controller.status[6].value[0]) / 100.0f;

                    if (h > 0)
                    {
                        p_25.controller.SendHealFunc(p_25.controller.view.viewID, DataConverter.GetInst().e(h));
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        collTemp.enabled = false;

        // Enabling at 0.4 s and removing at 0.6 s leaves a 0.2 s hit window.
        Invoke("collider_on", 0.4f);
        Invoke("removeObj", 0.6f);
    }

    void collider_on()
    {
        collTemp.enabled = true;
    }

    void removeObj()
    {
        // Cleared before pooling so the next activation starts with hsw false.
        hsw = false;
        p_25.pool[1].bulletPool.RemoveItem(gameObject);

        // Drops any removeObj call still queued on this object before it is reused.
        CancelInvoke("removeObj");
    }
}
