/*
 * Plays effectChar[24].s1[0] at this position 0.05 s after each activation.
 */
using UnityEngine;

public class ps_24_1 : MonoBehaviour
{
    public PlayerController p_ctr;

    void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[24].s1[0], transform.position, 1.0f);
    }
}
