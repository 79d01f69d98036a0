/*
 * Each activation turns on both pObj entries, restarts the idle animation and plays a sound 0.05 s
 * later; disabling clears target.
 */
using UnityEngine;

public class pp_24_passive : MonoBehaviour
{
    public Transform target;
    public GameObject[] pObj;
    public Animator anim;

    public string uid = string.Empty;

    void OnEnable()
    {
        pObj[0].SetActive(true);
        pObj[1].SetActive(true);

        anim.Play("idle");
        Invoke("sound", 0.05f);
    }

    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[24].etc[2], transform.position, 1.0f);
    }

    void OnDisable()
    {
        target = null;
    }
}
