/*
 * Pulls the owning player toward a target for as long as this object is active. On enable it finds
 * the owning PlayerController three parents up if none is set, and plays a one-shot clip 0.1 s
 * later. Each frame, only the owning client eases the player's position toward target. On disable,
 * s_0_off is called on the player's SkillController2 on every client, not only the owner.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BeamSoundFollower : MonoBehaviour
{
    public PlayerController Player;
    //------------------------------------------------------------------------------
    //            투사체   TARGET
    //------------------------------------------------------------------------------
    public Transform target;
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
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[11].s0[0], transform.position, 1f);
    }
    //--------------------------------------------------------------------------------------------------
    //			OBJECT    SETACTIVE   FALSE    시
    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        // Unlike Update, this runs without an ownership check, so each client's copy calls
        // s_0_off.
        Player.GetComponent<SkillController2>().s_0_off();
    }
    //--------------------------------------------------------------------------------------------------
    //			UPDATE
    //--------------------------------------------------------------------------------------------------
    void Update()
    {
        if (Player.view.isMine && target != null)
        {
            // Vector3.Lerp clamps its factor to 0–1, and deltaTime × 10 covers that share of the
            // remaining gap each frame. At 60 fps about 17% of the gap closes per frame. Any
            // deltaTime of 0.1 s or more lands exactly on the target.
            Player.transform.position = Vector3.Lerp(Player.transform.position, target.transform.position, Time.deltaTime * 10f);
        }
    }
}
