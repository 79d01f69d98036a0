/*
 * On each enable, caches the PlayerController three parents up and, 0.1 seconds later, plays two
 * s3 clips of effectChar[10] together.
 */
using UnityEngine;


public class ps_10_3 : MonoBehaviour {

    private PlayerController p_ctr;

    void OnEnable()
    {
        if (p_ctr == null)
        {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        Invoke("sound", 0.1f);
    }

    /// <summary>
    /// Runs from the Invoke in OnEnable and uses the position the object has at that moment.
    /// </summary>
    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s3[0], transform.position, 1);
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s3[3], transform.position, 1);
    }
}
