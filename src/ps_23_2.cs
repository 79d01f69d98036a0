/*
 * Plays effect entry 23's s2 clips 0 and 2 at reduced volume 0.05 seconds after enabling, then
 * shows pObj only on the client that owns p_ctr's view.
 */
using UnityEngine;

public class ps_23_2 : MonoBehaviour
{
    public PlayerController p_ctr;
    public GameObject pObj;

    private void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    private void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s2[0], transform.position, 0.6f);
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[23].s2[2], transform.position, 0.3f);

        if (p_ctr.view.isMine)
        {
            pObj.SetActive(true);
        }
        else
        {
            pObj.SetActive(false);
        }
    }
}
