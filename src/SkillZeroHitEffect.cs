/*
 * When its pooled object is enabled, waits 0.05 s, plays a clip at its position, and on the owning
 * client damages everything nearby. Each collider within 1.1 units tagged "player" (not locally
 * owned, room playing, team check passed) or "Object" takes damage built from table values and
 * p_ctr.cur_d2(), then gets a cc through SendccFunc. Part of any positive hit result comes back to
 * p_ctr as healing. When p_ctr is null or not locally owned, only the sound plays.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class SkillZeroHitEffect : MonoBehaviour 
{
    /// <summary>
    /// Assigned by the spawner right after the object is taken from the pool, before the delayed
    /// sound call runs.
    /// </summary>
    public PlayerController p_ctr;

    void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[15].s0[4], transform.position);

        if (p_ctr != null && p_ctr.view.isMine)
        {
            // A collider can be returned more than once if an object has several colliders, and
            // each one is handled separately.
            Collider[] c = Physics.OverlapSphere(transform.position, 1.1f);
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i].CompareTag("player") && !c[i].transform.GetComponent<PhotonView>().isMine)
                {
                    if (GameManager.GetInst().roomState == roomState.Playing)
                    {
                        // A player is hit when on no team or on a different team from the
                        // local player, and only while the room is playing.
                        if (c[i].transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != c[i].transform.GetComponent<PlayerController>().team)
                        {
                            int j = 0;
                            // Index 0 entries of sv0 and sv1 are used; a comma list is indexed by
                            // d_int(sManager[0]) minus 1, and a single value is used at any value.
                            string[] str_j = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[j]), ",");

                            float v_j = 0;
                            if (str_j.GetLength(0) > 1)
                            {
                                v_j = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[j]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]) - 1]);
                            }
                            else
                            {
                                v_j = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[j]), ",")[0]);
                            }


                            str_j = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[j]), ",");
                            float v_j_0 = 0;
                            if (str_j.GetLength(0) > 1)
                            {
                                v_j_0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[j]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]) - 1]);
                            }
                            else
                            {
                                v_j_0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[j]), ",")[0]);
                            }

                            // Damage is the flat value plus the decoded cur_d2 value scaled by a
                            // percent; for example 50 + 200 × 30 × 0.01 gives 110.
                            string _Dmg = DataConverter.GetInst().e(v_j + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * v_j_0 * 0.01f);

                            string result = c[i].transform.GetComponent<PlayerController>().SendHitFunc(c[i].transform.GetComponent<PlayerController>().view.viewID, _Dmg, 1, p_ctr.apply3());

                            if (result.Length > 0)
                            {
                                // Heal is the returned amount times status[6] as a percent, sent
                                // only when positive.
                                float temp2 = DataConverter.GetInst().d_float(result) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
                                if (temp2 > 0)
                                {
                                    p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(temp2));
                                }
                            }
                            c[i].transform.GetComponent<PlayerController>().SendccFunc(c[i].transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, DataConverter.GetInst().e("7"));
                        }
                    }
                }

                // Object targets are not gated by room state or team, unlike players.
                if (c[i].CompareTag("Object"))
                {
                    int k = 0;
                    string[] str_k = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[k]), ",");

                    float v_k = 0;
                    if (str_k.GetLength(0) > 1)
                    {
                        v_k = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[k]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1]);
                    }
                    else
                    {
                        v_k = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[k]), ",")[0]);
                    }


                    str_k = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[k]), ",");
                    float v_k_0 = 0;
                    if (str_k.GetLength(0) > 1)
                    {
                        v_k_0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[k]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1]);
                    }
                    else
                    {
                        v_k_0 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[k]), ",")[0]);
                    }
                    string _Dmg = DataConverter.GetInst().e(v_k + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * v_k_0 * 0.01f);

                    string result = c[i].transform.GetComponent<MobController>().SendHitFunc(c[i].transform.GetComponent<MobController>().view.viewID, _Dmg, p_ctr.apply3());

                    if (result.Length > 0)
                    {
                        float temp2 = DataConverter.GetInst().d_float(result) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100f;
                        if (temp2 > 0)
                        {
                            p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(temp2));
                        }
                    }
                    c[i].transform.GetComponent<MobController>().SendccFunc(c[i].transform.GetComponent<MobController>().view.viewID, ccType.type_1, DataConverter.GetInst().e("7"));
                }
            }
        }
    }
}
