/*
 * Plays effect entry 23's s3 clips 0 and 1 at 0.7 volume, 0.05 and 0.2 seconds after each enable,
 * so they sound 0.15 seconds apart.
 */
using UnityEngine;

public class ps_23_3 : MonoBehaviour
{
    public PlayerController p_ctr;

    private void OnEnable()
    {
        Invoke("sound", 0.05f);
        Invoke("sound2", 0.2f);
    }

    private void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s3[0], transform.position, 0.7f);
    }

    private void sound2()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s3[1], transform.position, 0.7f);
    }
}
