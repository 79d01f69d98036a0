/*
 * Moves a homing shot toward hitPosition each frame and resolves a hit when it enters the collider
 * of its assigned target. Damage and hit sounds are computed only on the client that owns the
 * caster; a player target goes through PlayerController and a tagged Object through MobController,
 * with the same formula and a heal back to the caster based on the reported result. A remover
 * collider from another team destroys the shot early. hasHit blocks repeat hits until removeObj
 * hands the shot back to the owner's pool at index 0 and clears the flag.
 */
using System;
using System.Text.RegularExpressions;

using LitJson;

using UnityEngine;


public class Projectile3 : MonoBehaviour
{
    /// <summary>
    /// The only collider that can take a hit; other colliders are ignored apart from removers.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Point the shot steers toward; when null, the next Update hands the shot back to the pool.
    /// </summary>
    public Transform hitPosition;
    public PlayerSkills8 Owner;

    /// <summary>
    /// Set on the first hit and cleared in removeObj, covering the 0.3-second delay before removal.
    /// </summary>
    public bool hasHit;
    public float speed = 10f;

    void OnTriggerEnter(Collider coll)
    {

        // A "remover" collider whose source is on a different team from the caster destroys
        // the shot. Execution continues, but the target check below returns unless the remover is
        // also the target.
        if (coll.CompareTag("remover"))
        {
            // Compares the remover's source team with the caster's, so a same-team remover lets
            // the shot pass.
            if(coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.Control.team)
            {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1F);
                GameManager.GetInst().FuncAddParticle(2, transform.position, true);
                removeObj();
            }
        }

        // and the collider is the target, ...
        if (coll.transform != target)
            return;
        // Stops repeat triggers during the 0.3 seconds before removeObj runs.
        if(hasHit) return;

        // Contact with the local player's own avatar is skipped.
        if (coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine)
        {
            // Only the caster's client sends damage, so remote copies of the shot do not hit
            // twice.
            if (Owner != null && Owner.Control.view.isMine)
            {
                Single aS0 = 0;
                Single aS1 = 0;

                // Base damage from the caster's status[1]; it is sent unchanged when the level for
                // slot 2 is 0.
                string aV0 = Owner.Control.status[1].value[0];

                int i = 2;
                // Above level 0, the comma-separated table cell is indexed by level minus one, or
                // its single value is used as is.
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) > 0)
                {
                    string[] split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    if (split.GetLength(0) > 1)
                        aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);

                    split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    if (split.GetLength(0) > 1)
                        aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);

                    // Damage = base + aS0 + base × aS1 percent, e.g. base 200, aS0 30 and aS1 15
                    // give 200 + 30 + 30 = 260.
                    aV0 = DataConverter.GetInst().e(DataConverter.GetInst().d_float(Owner.Control.status[1].value[0]) + aS0 + (DataConverter.GetInst().d_float(Owner.Control.status[1].value[0]) * aS1 * 0.01f));
                }

                string rS = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, aV0, 1, Owner.Control.apply3());

                // An empty result skips the heal; otherwise the caster heals by the result times
                // status[6] percent, e.g. 260 and 10 give 26, and only a positive amount is sent.
                if (rS.Length > 0)
                {
                    Single r0 = DataConverter.GetInst().d_float(rS) * DataConverter.GetInst().d_float(Owner.Control.status[6].value[0]) / 100;
                    if (r0 > 0)
                    {
                        Owner.Control.SendHealFunc(Owner.Control.view.viewID, DataConverter.GetInst().e(r0));
                    }
                }

                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Owner.Control.PlayerInfo[0]), "A", string.Empty, 1);
            }
        }

        else if (coll.CompareTag("Object"))
        {
            // Object targets use the same owner check, formula and heal as players, through
            // MobController.
            if (Owner != null && Owner.Control.view.isMine)
            {
                Single aS0 = 0;
                Single aS1 = 0;

                string aV0 = Owner.Control.status[1].value[0];

                int i = 2;
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) > 0)
                {
                    string[] split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    if (split.GetLength(0) > 1)
                        aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        aS0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);

                    split = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    if (split.GetLength(0) > 1)
                        aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])-1]);
                    else
                        aS1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);


                    aV0 = DataConverter.GetInst().e(DataConverter.GetInst().d_float(Owner.Control.status[1].value[0]) + aS0 + (DataConverter.GetInst().d_float(Owner.Control.status[1].value[0]) * aS1 * 0.01f));
                }

                string rS = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, aV0, Owner.Control.apply3());

                if (rS.Length > 0)
                {
                    Single r0 = DataConverter.GetInst().d_float(rS) * DataConverter.GetInst().d_float(Owner.Control.status[6].value[0]) / 100;
                    if (r0 > 0)
                    {
                        Owner.Control.SendHealFunc(Owner.Control.view.viewID, DataConverter.GetInst().e(r0));
                    }
                }

                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Owner.Control.PlayerInfo[0]), "A", string.Empty, 1);
            }
        }

        // Reached for any contact with the target, even one that is neither player nor Object, so
        // such a contact also removes the shot.
        Invoke("removeObj", 0.3f);
        hasHit = true;
    }

    void Update()
    {
        if (hitPosition != null)
        {
            // Re-aims each frame so a moving hitPosition is followed; speed is in units per
            // second, e.g. 10 at a 0.02-second frame moves 0.2 units.
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else if (Owner != null)
            Owner.pool[0].bulletPool.RemoveItem(this.gameObject);
    }

    void removeObj()
    {
        // Clearing hasHit before pooling lets the reused shot hit again.
        hasHit = false;
        Owner.pool[0].bulletPool.RemoveItem(this.gameObject);
    }
}
