/*
 * On each enable, caches the PlayerController three parents up and plays the first s2 clip of
 * effectChar[10] here.
 */
using UnityEngine;


public class ps_10_2 : MonoBehaviour {

    private PlayerController p_ctr;

    void OnEnable()
    {
        if (p_ctr == null)
        {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }

        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s2[0], transform.position, 1);
    }
}
