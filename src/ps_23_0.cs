/*
 * Plays effect entry 23's clips s0[0] at full volume and s0[2] at 0.4 volume, 0.05 seconds after
 * each enable.
 */
using UnityEngine;

public class ps_23_0 : MonoBehaviour
{
    public PlayerController p_ctr;

    private void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    private void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s0[0], transform.position, 1.0f);
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s0[2], transform.position, 0.4f);
    }
}
