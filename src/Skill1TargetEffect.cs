/*
 * Lands skill 1's single hit on the target that PlayerSkillController.Skill1 assigned, once per
 * activation. While the owner's Animator is in skill_1, the owning client looks for that target
 * among colliders within 3. It hits only when the target is under 1.5 away horizontally. Damage
 * and crowd-control type_0 come from the sv1 slot of the character table, and the target also gets
 * the S/1 hit sound.
 */
using UnityEngine;

public class Skill1TargetEffect : MonoBehaviour
{
    PlayerController p_ctr;
    /// <summary>
    /// Assigned by PlayerSkillController.Skill1 before the dash; while null, Update returns early.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Reset only in OnEnable; a hit sets 0.5, which blocks further hits until the object is
    /// enabled again.
    /// </summary>
    float timer;

    void OnEnable()
    {
        timer = 0f;
    }

    void Start()
    {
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

        if (target == null)
        {
            return;
        }

        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            // The sphere only gathers nearby colliders; the match below requires a collider's own
            // GameObject to be the target.
            Collider[] colliders = Physics.OverlapSphere(transform.position, 3f);
            foreach (Collider col in colliders)
            {
                if (target == col.gameObject)
                {
                    // Distance uses this object's height in place of the target's, so only the
                    // horizontal gap counts: a target 1.2 away across but 2 above still passes.
                    if (Vector3.Distance(transform.position, new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)) < 1.5f)
                    {
                        // Unlike skill 0 there is no team or room-state check; a player owned by
                        // the local client matches neither branch and is skipped.
                        if (col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine)
                        {
                            timer = 0.5f;

                            // Values come from the sv1 slot: flat damage from the sv0 row and
                            // percent of cur_d from the sv1 row, each picked by the decoded
                            // sManager[i] minus 1 when the entry is a comma list.
                            int i = (int)skill.sv1;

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
                            
                            // Same formula as skill 0: base 40 plus 20 % of a cur_d of 150 gives
                            // 40 + 30 = 70.
                            string hp = DataConverter.GetInst().e(base_d + (DataConverter.GetInst().d_float(p_ctr.cur_d()) * base_cur_d * 0.01f));

                            col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, hp, 1, p_ctr.apply3());
                            col.transform.GetComponent<PlayerController>().SendccFunc(col.transform.GetComponent<PlayerController>().view.viewID, ccType.type_0, string.Empty);

                            target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, 1, "S", "1", 1);
                        }
                        else if (col.CompareTag("Object"))
                        {
                            timer = 0.5f;

                            int i = (int)skill.sv1;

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
                            col.transform.GetComponent<MobController>().SendccFunc(col.transform.GetComponent<MobController>().view.viewID, ccType.type_0, string.Empty);

                            // The hit sound goes through the target reference, which is the same
                            // object as col here.
                            target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, 1, "S", "1", 1);
                        }
                    }
                }
            }
        }
    }
}
