using UnityEngine;

public class ps_0_2 : MonoBehaviour
{
    p_ctr p_ctr;

    void Start()
    {
        p_ctr = transform.parent.parent.GetComponent<p_ctr>();
        // Skill 2 only plays its sound once, when spawned.
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[0].s2[0], transform.position, 0.5f);
    }
}
