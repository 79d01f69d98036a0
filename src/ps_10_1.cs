/*
 * Plays the first s1 clip of effectChar[10] at this object's position on each enable, after
 * caching the PlayerController three parents up.
 */
using UnityEngine;


public class ps_10_1 : MonoBehaviour {

    private PlayerController p_ctr;

    void OnEnable()
    {
        if (p_ctr == null)
        {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }

        //skill 1 sound
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[0], transform.position, 1);
    }
}
