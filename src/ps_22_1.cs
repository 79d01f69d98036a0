/*
 * Plays one sound clip 0.05 seconds after the effect is enabled, first caching the
 * PlayerController three levels up and its p_22 component.
 */
using UnityEngine;

public class ps_22_1 : MonoBehaviour {
    private PlayerController p_ctr;
    private p_22 p_22;

    void OnEnable() {
        if (p_ctr == null) {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
            p_22 = p_ctr.GetComponent<p_22>();
        }

        Invoke("sound", 0.05f);
    }

    void sound() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s1[4], transform.position);
    }
}
