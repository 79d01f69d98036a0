/*
 * Moves the caster p_ctr toward target on the owning client until they are within 1 unit
 * horizontally, then applies the impact once. The impact sets p_ctr.state to 22, pushes the caster
 * back and schedules p_24.s_2_excute. Players owned by another client get damage, a hit sound, two
 * crowd-control sends and a passive check; Objects get damage, a sound and the passive check.
 * target is assigned from outside; OnDisable clears it and, if no impact happened, resets
 * p_ctr.state to 0.
 */
using UnityEngine;

public class ps_24_2 : MonoBehaviour
{
    public PlayerController p_ctr;
    public Transform target;
    /// <summary>
    /// True once the impact has run. It stops further movement and impact and tells OnDisable
    /// whether to reset the state.
    /// </summary>
    public bool hit = false;

    void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    void OnDisable()
    {
        // Cleared so a reused effect does not chase a stale target.
        target = null;

        // With no impact this activation, the caster's state returns to 0; after an impact it is
        // left at 22.
        if (hit == false)
        {
            p_ctr.state = 0;
        }
        // Reset after the check so the next activation can move and strike again.
        hit = false;
    }

    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[24].s2[0], transform.position, 1.0f);
    }

    void Update()
    {
        // Only the owning client moves the caster and deals damage, so each hit is sent once.
        if (p_ctr.view.isMine == false)
            return;

        if (hit == false && target != null)
        {
            // Height is ignored because both points are flattened to y = 0. At 15 units/s and 60
            // frames a step is 0.25, under the 1-unit stop range, so the caster halts before
            // passing the target.
            if (Vector3.Distance(new Vector3(p_ctr.transform.position.x, 0, p_ctr.transform.position.z), new Vector3(target.position.x, 0, target.position.z)) > 1)
            {
                // Turning first makes the local-space Translate below head toward the target.
                p_ctr.transform.LookAt(new Vector3(target.position.x, 0, target.position.z));
                p_ctr.transform.Translate(Vector3.forward * 15 * Time.deltaTime);
            }
            else
            {
                // Set first so this block runs only once per activation.
                hit = true;
                // While no impact has happened, the caster's state is left as it was; from here on
                // it stays 22 unless other code changes it.
                p_ctr.state = 22;
                // A velocity of 6 units/s opposite the new facing pushes the caster away from the
                // target.
                p_ctr.rigid.velocity = -p_ctr.transform.forward * 6;

                // s_2_excute on the caster's own p_24 runs 0.3 s after the impact.
                p_ctr.GetComponent<p_24>().Invoke("s_2_excute", 0.3f);

                // Only players owned by another client are damaged, which skips the caster itself.
                // If neither branch matches, only the state change, push-back and s_2_excute
                // happen.
                if (target.CompareTag("player") && target.GetComponent<PlayerController>().view.isMine == false)
                {
                    // Slot 2 selects sv0[2] through sv3[2] and sManager[2].
                    int i = 2;
                    // The row comes from the local player's PlayerInfo[0]. Each cell is a comma
                    // list indexed by the 1-based d_int(sManager[2]), or a single value used as it
                    // stands.
                    string[] splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");

                    float d = 0;

                    if (splitPoint.GetLength(0) > 1)
                    {
                        // Example: "3,6,9" with d_int(sManager[2]) = 2 reads index 1, so d = 6.
                        // The value must lie in 1..count, or the index throws.
                        d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                    }


                    // e comes from sv1[2] by the same selection and acts as a percentage.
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

                    // d plus e percent of d_float(p_ctr.cur_d()): d = 6, cur_d 200 and e = 20 give
                    // 6 + 200 * 20 * 0.01 = 46. Unlike the p_25 hits, the SendHitFunc return is
                    // not used, so no heal follows.
                    string v = DataConverter.GetInst().e(d + DataConverter.GetInst().d_float(p_ctr.cur_d()) * e * 0.01f);
                    target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, v, 1, p_ctr.apply3());
                    // The hit sound is keyed by the caster's PlayerInfo[0] with "S" and "2".
                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "2", 1);
                    // The first crowd-control send uses ccType.type_0 with an empty argument.
                    target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_0, string.Empty);

                    // The passive check runs right after the hit, for players and Objects alike.
                    p_ctr.GetComponent<p_24>().checkPassive(target.transform);


                    // f and g come from the sv2[2] and sv3[2] cells with the same 1-based
                    // selection.
                    splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",");

                    float f = 0;

                    if (splitPoint.GetLength(0) > 1)
                    {
                        f = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        f = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[0]);
                    }

                    splitPoint = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",");

                    float g = 0;

                    if (splitPoint.GetLength(0) > 1)
                    {
                        g = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        g = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[0]);
                    }

                    // The type_11 argument joins f and g with a slash: f = 1.5 and g = 30 give
                    // "1.5/30".
                    target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, f + "/" + g);
                }
                else if (target.CompareTag("Object"))
                {
                    // Object targets must carry MobController. They get damage, a hit sound and
                    // the passive check, but no crowd control.
                    int i = 2;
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

                    string v = DataConverter.GetInst().e(d + DataConverter.GetInst().d_float(p_ctr.cur_d()) * e * 0.01f);
                    // The mob SendHitFunc has no int argument; its return is ignored here too.
                    target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, v, p_ctr.apply3());
                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "2", 1);

                    p_ctr.GetComponent<p_24>().checkPassive(target.transform);
                }
            }
        }
    }
}
