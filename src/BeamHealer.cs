/*
 * Runs a healing beam for as long as this object is active. On enable it finds the owning
 * PlayerController if none is set and starts a delayed sound chain: OnEnable, then sound, then
 * onLoopSound. It also sets the first heal tick for 0.9 s later on the shared network clock. While
 * active, only the owning client works out a heal amount from two comma-separated table entries
 * once per network second and sends it through Player.SendHealFunc. On disable the owner calls
 * s_1_off on its SkillController2.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BeamHealer : MonoBehaviour
{
    /// <summary>
    /// When left unassigned in the inspector, OnEnable fills this from the transform three parents
    /// up. Every later method reads it.
    /// </summary>
    public PlayerController Player;
    //------------------------------------------------------------------------------
    private double timer;
    private GameObject pObj;
    //--------------------------------------------------------------------------------------------------
    //			OBJECT   SETACTIVE TRUE   시
    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        if (Player == null)
        {
            Player = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        // The clip plays 0.1 s after enabling, and sound then schedules onLoopSound 0.5 s later,
        // so the looping source starts about 0.6 s in.
        Invoke("sound", 0.1f);
        // The first heal fires 0.9 s after enabling, then every second after that. For example,
        // enabled at network time 100.0, it heals at 100.9, 101.9 and 102.9.
        timer = PhotonNetwork.time + 0.9f;
        // The volume follows the player's effectSound. The source is then switched off, so it
        // stays silent until onLoopSound turns it back on.
        transform.GetComponent<AudioSource>().volume = this.Player.effectSound.volume;
        transform.GetComponent<AudioSource>().enabled = false;
    }
    //------------------------------------------------------------------------------
    //            SOUND
    //------------------------------------------------------------------------------
    void sound()
    {
        // PlayClipAtPoint plays through a temporary source at this position, separate from this
        // object's AudioSource.
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[11].s1[1], transform.position, 1f);
        Invoke("onLoopSound", 0.5f);
    }
    //------------------------------------------------------------------------------
    //            ONLOOPSOUND
    //------------------------------------------------------------------------------
    void onLoopSound()
    {
        transform.GetComponent<AudioSource>().enabled = true;
    }
    //--------------------------------------------------------------------------------------------------
    //			OBJECT    SETACTIVE   FALSE    시
    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        // Deactivates pObj only when it refers to something; a null reference is skipped.
        if (pObj != null)
        {
            pObj.active = false;
        }
        // Only the owning client ends the skill, so remote copies going inactive do not call
        // s_1_off.
        if (Player.view.isMine)
        {
            Player.GetComponent<SkillController2>().s_1_off();
        }
    }
    //--------------------------------------------------------------------------------------------------
    //			UPDATE
    //--------------------------------------------------------------------------------------------------
    void Update()
    {
        if (Player.view.isMine)
        {
            // Non-owning clients return before this point, and the owner returns here until the
            // scheduled tick time arrives.
            if(PhotonNetwork.time < timer)
            {
                return;
            }
            // The next tick is set from the current time, not timer + 1. A late frame therefore
            // delays the following tick instead of firing catch-up heals.
            timer = PhotonNetwork.time + 1f;
            //-------------------------------------
            int value = 1;
            string[] spiltBar;
            //-------------------------------------
            spiltBar = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[value]), ",");
            float DefValue = 0.0f;
            // With several entries, the pick is sManager[1] through d_int, minus one. For example,
            // "10,20,30" with 2 gives 20. A single entry is used whatever sManager holds.
            if (spiltBar.GetLength(0) > 1)
            {
                DefValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[value]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[value]) - 1]);
            }
            else
            {
                DefValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[value]), ",")[0]);
            }
            // The same selection is repeated on sv1 to get the second factor, DefValue1.
            spiltBar = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[value]), ",");
            float DefValue1 = 0.0f;
            if (spiltBar.GetLength(0) > 1)
            {
                DefValue1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[value]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[value]) - 1]);
            }
            else
            {
                DefValue1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[value]), ",")[0]);
            }
            // The heal is DefValue + status[1].value[0] × DefValue1 × 0.01. For example, 10 + 200
            // × 5 × 0.01 = 20. The sum passes through DataConverter.e before it is sent.
            string Value = DataConverter.GetInst().e(DefValue + (DataConverter.GetInst().d_float(Player.status[1].value[0]) * DefValue1) * 0.01f);
            // The player's own viewID is the heal target, so the caster heals itself.
            this.Player.SendHealFunc(this.Player.view.viewID, Value);
        }
    }
}
