/*
 * Plays effect entry 23's clip s1[0] at full volume 0.05 seconds after each enable.
 */
using UnityEngine;

public class ps_23_1 : MonoBehaviour
{
    public PlayerController p_ctr;

    private void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    private void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s1[0], transform.position, 1.0f);
    }
}
