/*
 * Runs a proximity trap owned by a PlayerSkills8 caster: enabling it plays a sound, starts a
 * one-second arming window measured in Photon network time and schedules removal after 120
 * seconds. On the owning client, once armed, each frame a 0.6-unit sphere looks for a hostile
 * player or a tagged Object. If one is found, every such target inside a 1.5-unit sphere takes
 * table-driven damage, and enemy players also get a crowd-control effect. The hitSound flag set on
 * enable and cleared by the first hit sound stops later frames from firing again, and the owner
 * then broadcasts SendRemove with num.
 */
using System;
using System.Text.RegularExpressions;

using LitJson;

using UnityEngine;

public class ExplosionTrap : Photon.MonoBehaviour
{
    public PlayerSkills8 Owner;
    /// <summary>
    /// Photon network time at which arming ends; comparing against PhotonNetwork.time instead of
    /// local time keeps the window in step across clients. removeObj zeroes it, so a later Update
    /// treats the window as over.
    /// </summary>
    public double eTimer;

    /// <summary>
    /// Set true on every enable and cleared once a hit sound is sent; Update returns early while it
    /// is false, so it also keeps a spent trap from hitting again in later frames.
    /// </summary>
    public bool hitSound;

    public GameObject particle;
    /// <summary>
    /// Shown during arming; afterwards hidden on every client except the owner's.
    /// </summary>
    public GameObject obj;
    /// <summary>
    /// Sent as the argument of the SendRemove RPC when the trap detonates.
    /// </summary>
    public int num;
    public MemoryPool bulletPool = new MemoryPool();

    void OnEnable()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[7].s3[2], transform.position, 1F);

        // Arms one second from now, e.g. enabled at network time 500.0 gives eTimer 501.0, and
        // Update scans only from 501.0 on.
        eTimer = PhotonNetwork.time + 1.0;

        hitSound = true;

        // Expires an untriggered trap after 120 seconds; removeObj cancels this call so an earlier
        // removal leaves no pending call to fire later.
        Invoke("removeObj", 120f);
    }

    public void removeObj()
    {
        CancelInvoke("removeObj");
        eTimer = 0;

        // A trap with an owner goes back to the owner's pool at index 2; an ownerless one is only
        // deactivated.
        if (Owner != null)
            Owner.pool[2].bulletPool.RemoveItem(this.gameObject);
        else
            gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // During arming the visual stays on for everyone and no collision work runs.
        if(PhotonNetwork.time < eTimer)
        {
            obj.SetActive(true);
            return;
        }
        else
        {
            // Remote copies hide the visual once armed; only the owner's client resolves hits
            // below, so damage is sent once and not by every client.
            if (!Owner.Control.view.isMine)
                obj.SetActive(false);
        }

        if (!Owner.Control.view.isMine) return;

        // False once a hit sound went out, so a trap that already dealt damage does not fire
        // again.
        if (!hitSound) return;

        // Small trigger radius; the 1.5 radius below is used only after something qualifying is
        // inside 0.6.
        Collider[] cols = Physics.OverlapSphere(transform.position, 0.6F);

        bool detection = false;

        foreach (Collider hit in cols)
        {
            // A player counts only if it is not the local avatar and the room is in the Playing
            // state; team 0 counts as hostile to everyone, otherwise only a team different from
            // the local player's qualifies.
            if (hit.CompareTag("player") && !hit.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
            {
                if (hit.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != hit.transform.GetComponent<PlayerController>().team)
                    detection = true;
            }
            if (hit.CompareTag("Object"))
            {
                detection = true;
            }
        }


        if (!detection) return;

        // Blast radius: every qualifying target within 1.5 units is hit, not only the one that set
        // the trap off.
        cols = Physics.OverlapSphere(transform.position, 1.5F);

        foreach (Collider hit in cols)
        {
            if (hit.CompareTag("player") && !hit.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
            {
                if (hit.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != hit.transform.GetComponent<PlayerController>().team)
                {
                    Single aS0 = 0;
                    // Index 3 selects the slot used for every table cell and sManager lookup
                    // below.
                    int i = 3;

                    // Table cells hold comma-separated values; with several, the entry at the
                    // sManager level minus one is taken, e.g. "10,20,30" at level 2 gives 20,
                    // while a single value is used at any level.
                    string[] split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    if (split.GetLength(0) > 1)
                        aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);

                    split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    Single aS1 = 0;

                    if (split.GetLength(0) > 1)
                        aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);

                    // Damage is a flat part plus a percentage of the owner's max_value0: aS0 50,
                    // max_value0 1000 and aS1 10 give 50 + 1000 × 10 × 0.01 = 150, passed through
                    // e before sending.
                    string aV0 = DataConverter.GetInst().e(aS0 + (DataConverter.GetInst().d_float(Owner.Control.max_value0()) * aS1 * 0.01f));

                    string rS = hit.transform.GetComponent<PlayerController>().SendHitFunc(hit.transform.GetComponent<PlayerController>().view.viewID, aV0, 1, Owner.Control.apply3());

                    // Only the first target hit plays the sound; clearing hitSound also makes the
                    // next Update return early.
                    if (hitSound)
                    {
                        hit.GetComponent<PlayerController>().SendHitSoundFunc(hit.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Owner.Control.PlayerInfo[0]), "S", "3", 1);
                        hitSound = false;
                    }

                    split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",");
                    Single cS0 = 0;

                    if (split.GetLength(0) > 1)
                        cS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        cS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[0]);

                    split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",");
                    Single cS1 = 0;

                    if (split.GetLength(0) > 1)
                        cS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        cS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[i]), ",")[0]);

                    // Applies crowd control of type_11 with its two values joined by a slash, e.g.
                    // 1.5 and 30 give "1.5/30".
                    hit.transform.GetComponent<PlayerController>().SendccFunc(hit.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, cS0 + "/" + cS1);
                }
            }
            // Objects skip the team and room checks and take the same damage formula through
            // MobController, but get no crowd control.
            if (hit.CompareTag("Object"))
            {
                Single aS0 = 0;
                int i = 3;

                string[] split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                if (split.GetLength(0) > 1)
                    aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                else
                    aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);

                split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                Single aS1 = 0;

                if (split.GetLength(0) > 1)
                    aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                else
                    aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);

                string aV0 = DataConverter.GetInst().e(aS0 + (DataConverter.GetInst().d_float(Owner.Control.max_value0()) * aS1 * 0.01f));

                string rS = hit.transform.GetComponent<MobController>().SendHitFunc(hit.transform.GetComponent<MobController>().view.viewID, aV0, Owner.Control.apply3());

                if (hitSound)
                {
                    hit.GetComponent<MobController>().SendHitSoundFunc(hit.GetComponent<MobController>().view.viewID, Convert.ToInt32(Owner.Control.PlayerInfo[0]), "S", "3", 1);
                    hitSound = false;
                }
            }
        }

        // Broadcast to every client, this one included, once per detonation.
        Owner.photonView.RPC("SendRemove", PhotonTargets.All, num);
    }
}
