/*
 * Ties the player's "skill_3" animator float to whether this object is active: 0.1 while enabled,
 * 0 once disabled. Enabling also plays a one-shot clip 0.1 s later. The owning PlayerController is
 * found three parents up when it is not assigned.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SkillAnimator : MonoBehaviour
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
        // Set at once on enable, before the delayed sound plays.
        Player.anim.SetFloat("skill_3", 0.1f);
    }
    //------------------------------------------------------------------------------
    //            SOUND
    //------------------------------------------------------------------------------
    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[11].s3[0], transform.position, 1f);
    }
    //--------------------------------------------------------------------------------------------------
    //			OBJECT    SETACTIVE   FALSE    시
    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        // Resetting to 0 keeps the parameter from staying at 0.1 after this object goes inactive.
        Player.anim.SetFloat("skill_3", 0f);
    }
}
