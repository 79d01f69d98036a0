/*
 * On the owning client, hits each other player whose collider enters this trigger while the base
 * layer is in skill_1. It sends the status value at index 1 as damage without decoding it.
 */
using UnityEngine;

public class ps_0_1 : MonoBehaviour
{
    PlayerController p_ctr;

    void OnTriggerEnter(Collider coll)
    {
        if (!p_ctr.view.isMine)
        {
            return;
        }

        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            if (coll.CompareTag("player") == true)
            {
                if (coll.transform.GetComponent<PhotonView>().isMine == false)
                {
                    transform.LookAt(new Vector3(coll.transform.position.x, transform.position.y, coll.transform.position.z));
                    coll.transform.GetComponent<PlayerController>().SendHitFunc(coll.transform.GetComponent<PlayerController>().view.viewID, p_ctr.status[1].value[0], 1, p_ctr.apply3());
                }
            }
        }
    }

    void Start()
    {
        // Two parents up, where the skill_0 component looks three parents up.
        p_ctr = transform.parent.parent.GetComponent<PlayerController>();
    }
}
