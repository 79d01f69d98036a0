/*
 * On each activation, starts the excute animation at once and plays effectChar[24].s3[0] 0.05 s
 * later.
 */
using UnityEngine;

public class ps_24_3 : MonoBehaviour
{
    public PlayerController p_ctr;
    public Animator anim;

    void OnEnable()
    {
        Invoke("sound", 0.05f);
        anim.Play("excute");   
    }

    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[24].s3[0], transform.position, 1.0f);
    }
}
