/*
 * Plays this effect's sound clips when it is enabled: two clips at 0.05 s and 0.3 s, or a single
 * third clip when the p_22 component's testsw flag is set.
 */
using UnityEngine;

public class ps_22_0 : MonoBehaviour {
    private PlayerController p_ctr;
    private p_22 p_22;

    void OnEnable() {
        if (p_ctr == null) {
            // The lookup runs only once. The effect must sit three levels below the object that
            // holds both PlayerController and p_22.
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
            p_22 = p_ctr.GetComponent<p_22>();
        }


        if(!p_22.testsw) {
            Invoke("sound", 0.05f);
            Invoke("sound2", 0.3f);
        } else {
            Invoke("sound3", 0.05f);
        }
    }

    void sound() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s0[0], transform.position);
    }

    void sound2() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s0[1], transform.position);
    }

    void sound3() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[22].s0[2], transform.position);
    }
}
