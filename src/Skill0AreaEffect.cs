/*
 * Deals a burst of area damage and a crowd-control effect around this object while the owner's
 * Animator is in skill_0. Enabling it resets the hit timer, plays the skill sound and shows a
 * detached particle 0.1 s later. Only the owning client scans an overlap sphere. Enemy players in
 * a playing room and objects tagged Object take damage computed from the character table and
 * p_ctr.cur_d().
 */
using UnityEngine;

public class Skill0AreaEffect : MonoBehaviour
{
    PlayerController p_ctr;
    /// <summary>
    /// Set to 0.5 on a hit and reset only in OnEnable, so after the frame that hits, nothing more
    /// is damaged until the object is enabled again.
    /// </summary>
    float timer;

    public GameObject particle;

    void OnEnable()
    {
        timer = 0f;
        // Hidden first so the particle does not show at its previous spot before particleOn moves
        // it.
        particle.gameObject.active = false;
        Invoke("particleOn", 0.1f);
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[1].s0[0], transform.position);
    }

    void particleOn()
    {
        // Unparenting leaves the particle where it is placed, so it no longer follows the
        // character.
        particle.transform.parent = null;
        particle.transform.position = transform.position;
        particle.gameObject.active = true;
    }

    void Start()
    {
        // Expects the PlayerController three levels up the hierarchy.
        p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
    }

    void Update()
    {
        if (!p_ctr.view.isMine)
        {
            return;
        }

        if (timer > 0f)
        {
            return;
        }

        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
        {
            // Every collider within 1.9 is visited in the same frame, so several targets can be
            // hit before timer blocks later frames.
            Collider[] colliders = Physics.OverlapSphere(transform.position, 1.9f);
            foreach (Collider col in colliders)
            {
                if (col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
                {
                    // Players without a team are always hit; players on the local player's team
                    // are skipped.
                    if (col.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
                    {
                        timer = 0.5f;

                        // The sv0 slot gives flat damage from the sv0 row and a percent of cur_d
                        // from the sv1 row, each picked from a comma list by the decoded
                        // sManager[i] minus 1.
                        int i = (int)skill.sv0;

                        string[] value_0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                        float base_d = 0;
                        if (value_0.GetLength(0) > 1)
                        {
                            base_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                        }
                        else
                        {
                            base_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                        }

                        value_0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                        float base_cur_d = 0;
                        if (value_0.GetLength(0) > 1)
                        {
                            base_cur_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                        }
                        else
                        {
                            base_cur_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
                        }

                        // Damage = base_d + cur_d × base_cur_d %, for example 30 + 100 × 50 × 0.01
                        // = 80, encoded with e before sending.
                        string hp = DataConverter.GetInst().e(base_d + (DataConverter.GetInst().d_float(p_ctr.cur_d()) * base_cur_d * 0.01f));

                        col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, hp, 1, p_ctr.apply3());
                        col.transform.GetComponent<PlayerController>().SendccFunc(col.transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, string.Empty);
                    }
                }
                // Objects are checked with a separate if and need no room state or team match.
                if (col.CompareTag("Object"))
                {
                    timer = 0.5f;

                    int i = (int)skill.sv0;

                    string[] value_0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float base_d = 0;
                    if (value_0.GetLength(0) > 1)
                    {
                        base_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        base_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                    }

                    value_0 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float base_cur_d = 0;
                    if (value_0.GetLength(0) > 1)
                    {
                        base_cur_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        base_cur_d = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
                    }

                    string hp = DataConverter.GetInst().e(base_d + (DataConverter.GetInst().d_float(p_ctr.cur_d()) * base_cur_d * 0.01f));

                    col.transform.GetComponent<MobController>().SendHitFunc(col.transform.GetComponent<MobController>().view.viewID, hp, p_ctr.apply3());
                    col.transform.GetComponent<MobController>().SendccFunc(col.transform.GetComponent<MobController>().view.viewID, ccType.type_1, string.Empty);
                }
            }
        }
    }
}
