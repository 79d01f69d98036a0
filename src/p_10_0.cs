/*
 * Plays character effect sounds and applies a close-range skill hit. pp_10_0 plays one clip
 * whenever it is enabled. ps_10_0 caches its owner's PlayerController three parents up, plays a
 * clip chosen by the animator float "skill_0_count", and arms hitSound. Its Update then runs once
 * on the owning client, when that float reads exactly 0.98. It damages opposing players and
 * Object-tagged colliders within 1.6 units, then updates the p_10 s0Count counter by RPC and
 * disarms.
 */
using UnityEngine;
using System;

public class pp_10_0 : MonoBehaviour {
	
	/// <summary>
	/// Runs on every enable, so re-enabling the object replays the clip.
	/// </summary>
	void OnEnable(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s0[4], transform.position, 1);
		} 
}
public class ps_10_0 : MonoBehaviour {

    /// <summary>
    /// Looked up once, on the first enable; later enables reuse it, so the three-parent hierarchy
    /// must already be in place then.
    /// </summary>
    private PlayerController p_ctr;
    private float timer;
    /// <summary>
    /// Armed on enable and cleared after the first hit-sound call or at the end of an active
    /// Update, so each enable gets at most one hit pass.
    /// </summary>
    private bool hitSound;


    void OnEnable()
    {
        if (p_ctr == null)
        {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        //skill sound
        if (p_ctr.anim.GetFloat("skill_0_count") == 0.97f)
        {

            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s0[0], transform.position, 1);

        }
        else if (p_ctr.anim.GetFloat("skill_0_count") == 0.98f)
        {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s0[2], transform.position, 1);

        }
        else if (p_ctr.anim.GetFloat("skill_0_count") == 0.99f)
        {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s0[5], transform.position, 1);

        }

        hitSound = true;
    }
	void Update () {
        // Only the owning client detects hits, and only while the flag armed in OnEnable is still
        // set.
        if (!p_ctr.view.isMine || !hitSound)
        {
            return;
        }
        // Returns without disarming, so the check repeats every frame until the float reads
        // exactly 0.98.
        if (p_ctr.anim.GetFloat("skill_0_count") != 0.98f)
        {
           
            return;
        }
		Collider[] col = Physics.OverlapSphere(transform.position, 1.6f);
		foreach( Collider c in col) {
			// Skips players owned by this client and does nothing unless the room is in the
			// Playing state; a target is hit if its team is 0 or differs from the local player's
			// team.
			if(c.CompareTag("player") && !c.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing){
                //team mode attack
                if(c.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != c.transform.GetComponent<PlayerController>().team)
                {

                    timer = 0.5f;
                    
                    //target lookat
                    transform.LookAt(new Vector3(c.transform.position.x, transform.position.y, c.transform.position.z));
                    //target forwaed dir
                    string s = transform.forward.x + "," + transform.forward.y + "," + transform.forward.z;


                    //attack power
                    int level = 0;
                    // Base value from sv0[0] of the local player's table row, split on commas.
                    // With several entries, the decoded sManager[0] value picks one, 1-based: a
                    // value of 3 selects index 2, so it must lie between 1 and the entry count. A
                    // single entry is used directly.
                    string[] total = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[level]), ",");
                    float q1 = 0f;
                    if (total.GetLength(0) > 1)
                    {
                        q1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[level]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[level]) - 1]);
                    }
                    else
                    {
                        q1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[level]), ",")[0]);
                    }
                    // Same selection, applied to sv1[0] for the scaling value.
                    total = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[level]), ",");
                    float q2 = 0f;
                    if (total.GetLength(0) > 1)
                    {
                        q2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[level]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[level]) - 1]);
                    }
                    else
                    {
                        q2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[level]), ",")[0]);
                    }
                    // Damage is q1 + status[1].value[0] * q2 / 100; for example, q1 100, status 50
                    // and q2 20 give 110. The result goes through e before being sent.
                    string q = DataConverter.GetInst().e(q1 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * q2 * 0.01f);





                    // The hit is addressed by the target's own PhotonView id and carries
                    // p_ctr.apply3().
                    c.transform.GetComponent<PlayerController>().SendHitFunc(c.transform.GetComponent<PlayerController>().view.viewID, q, 1, p_ctr.apply3());

                    // Only the first target hit this frame gets the hit-sound call, because the
                    // flag clears here and the object branch shares it.
                    if (hitSound)
                    {
                        c.GetComponent<PlayerController>().SendHitSoundFunc(c.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "0", 3);
                        hitSound = false;
                    }

                    // Adds the crowd-control call only when the counter has already reached 2,
                    // which takes two earlier activations that hit something.
                    if (p_ctr.GetComponent<p_10>().s0Count >= 2)
                    {
                        c.transform.GetComponent<PlayerController>().SendccFunc(c.transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, string.Empty);
                    }
                }
            }

            //object hit
            if (c.CompareTag("Object"))
            {

                // Object-tagged colliders use the same damage formula through MobController,
                // without the ownership, team or room-state checks.
                timer = 0.5f;

                //target lookat
                transform.LookAt(new Vector3(c.transform.position.x, transform.position.y, c.transform.position.z));
                //target forwaed dir
                string s = transform.forward.x + "," + transform.forward.y + "," + transform.forward.z;


                //attack power
                int level = 0;
                string[] total = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[level]), ",");
                float q1 = 0f;
                if (total.GetLength(0) > 1)
                {
                    q1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[level]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[level]) - 1]);
                }
                else
                {
                    q1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[level]), ",")[0]);
                }
                total = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[level]), ",");
                float q2 = 0f;
                if (total.GetLength(0) > 1)
                {
                    q2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[level]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[level]) - 1]);
                }
                else
                {
                    q2 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[level]), ",")[0]);
                }
                string q = DataConverter.GetInst().e(q1 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * q2 * 0.01f);




                //object_ctr
                c.transform.GetComponent<MobController>().SendHitFunc(c.transform.GetComponent<MobController>().view.viewID, q, p_ctr.apply3());

                if (hitSound)
                {
                    c.GetComponent<MobController>().SendHitSoundFunc(c.GetComponent<MobController>().view.viewID, Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "0", 3);
                    hitSound = false;
                }


                // Uses the same counter threshold as the player branch.
                if (p_ctr.GetComponent<p_10>().s0Count >= 2)
                {
                    c.transform.GetComponent<MobController>().SendccFunc(c.transform.GetComponent<MobController>().view.viewID, ccType.type_1, string.Empty);
                }

                
            }
		}

        // If hitSound is still true, nothing was hit, so the counter advances only after a hit. At
        // 2 or more it resets to 0 whether or not anything was hit, so three hitting activations
        // go 0, 1, 2, 0. The RPC targets all clients, this one included.
        if (!hitSound && p_ctr.GetComponent<p_10>().s0Count < 2)
        {
            p_ctr.GetComponent<p_10>().photonView.RPC("SendSkill_0_count", PhotonTargets.All, p_ctr.GetComponent<p_10>().s0Count + 1);
        }
        else if (p_ctr.GetComponent<p_10>().s0Count >= 2)
        {
            p_ctr.GetComponent<p_10>().photonView.RPC("SendSkill_0_count", PhotonTargets.All, 0);
        }
        // Disarms so that later frames of this enable return early.
        hitSound = false;
    }
}
