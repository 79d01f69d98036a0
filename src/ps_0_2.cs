/*
 * When spawned, plays clip s2[0] of the first effectChar entry at this position, at half volume.
 */
using UnityEngine;

public class ps_0_2 : MonoBehaviour
{
    PlayerController p_ctr;

    void Start()
    {
        p_ctr = transform.parent.parent.GetComponent<PlayerController>();
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[0].s2[0], transform.position, 0.5f);
    }
}
