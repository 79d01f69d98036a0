/*
 * Each time this object is enabled, plays one sound clip at its position 0.1 s later. It first
 * finds the owning PlayerController three parents up if none is set.
 */
using UnityEngine;
using UnityEngine.Networking;

public class OneShotSound : MonoBehaviour
{
    public PlayerController Player;
    //--------------------------------------------------------------------------------------------------
    //			OBJECT   SETACTIVE TRUE   시
    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        if (Player == null)
        {
            Player = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        Invoke("sound", 0.1f);
    }
    //------------------------------------------------------------------------------
    //            SOUND
    //------------------------------------------------------------------------------
    void sound()
    {
        // The temporary source made by PlayClipAtPoint keeps playing even if this object is
        // disabled afterwards.
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[11].s2[0], transform.position, 1f);
    }
}
