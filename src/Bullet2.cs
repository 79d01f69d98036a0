/*
 * Drives a pooled projectile that flies along its local forward axis, spins its visual child, and
 * returns itself to the owner's pool after a fixed lifetime or shortly after a hit. An enemy's
 * targeted bullet tagged "remover" can cancel it. On the client that owns the shooter, it deals
 * table-driven damage to enemy players and to mobs tagged "Object", and heals the owner by a share
 * of the damage reported back. Players hit this way also get a crowd-control effect. HasHit and
 * the invoke timers are shared between the trigger handler and removeObj, which resets them so a
 * reused instance starts clean.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bullet2 : MonoBehaviour
{
    /// <summary>
    /// Supplies the shooter's controller for team checks, healing and network IDs, and the pool
    /// this bullet returns to, so it must be set before a trigger or removal runs.
    /// </summary>
    public PlayerSkills9 Owner;
    /// <summary>
    /// Set after the first player or object contact so further triggers in the 0.1 s before removal
    /// are ignored; cleared in removeObj for reuse.
    /// </summary>
    public bool HasHit;
    public GameObject obj;
    /// <summary>
    /// Travel in units per second along the local forward axis.
    /// </summary>
    public float speed = 10f;

    public Bullet2()
    {
    }
    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("remover"))
        {
            // Only a remover whose source is on another team destroys this bullet, with a sound
            // and a particle effect; same-team removers pass through.
            if (coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.controller.team) {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
                GameManager.GetInst().FuncAddParticle(2, transform.position, true);
                removeObj();
            }
        }
        if (HasHit) return;

        // Ignores the shooter's own collider.
        if (coll.GetComponent<PlayerController>() == Owner.controller) return;

        if (coll.CompareTag("player"))
        {
            // Damage is computed and sent only by the client that owns the shooter and only while
            // the room is playing, so other clients running the same bullet send nothing.
            if (Owner != null && Owner.controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
                // TeamSide.none always counts as an enemy. Since view.isMine holds here, the local
                // team is the owner's team.
                if (coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {
                    int i = 0;
                    string [] split_num;
                    // Reads the damage percent from the shooter's table row sv0[0], decoded and
                    // split on commas. A list is indexed by the decoded skill level sManager[0]
                    // minus one, so "10,15,20" at level 2 gives 15; a single value applies at
                    // every level.
                    split_num = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float b_damage = 0;
                    if (split_num.GetLength(0) > 1)
                        b_damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    else
                        b_damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                    // Damage is that percent of the target's decoded max_value0, re-encoded for
                    // sending: 1000 at 15 percent gives 150.
                    string damage = DataConverter.GetInst().e((object)(DataConverter.GetInst().d_float(coll.GetComponent<PlayerController>().max_value0()) * b_damage * 0.01f));
                    string hitStr = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, damage, 1, Owner.controller.apply3());
                    // A non-empty result from SendHitFunc is read as damage dealt. The owner heals
                    // status[6].value[0] percent of it, so 150 at 20 gives 30, and no heal is sent
                    // when that is zero or less.
                    if (hitStr.Length > 0)
                    {
                        float heal = DataConverter.GetInst().d_float(hitStr) * DataConverter.GetInst().d_float(Owner.controller.status[6].value[0]) / 100;
                        if (heal > 0f)
                        {
                            Owner.controller.SendHealFunc(Owner.controller.view.viewID, DataConverter.GetInst().e((object)(heal)));
                        }
                    }
                    coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Owner.controller.PlayerInfo[0]), "S", "0", 1);

                    // Crowd-control duration (sv1) and percent (sv2) use the same level selection
                    // as damage and are sent together as "time/percent" with type_11.
                    split_num = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float b_ccTime = 0;
                    if (split_num.GetLength(0) > 1)
                        b_ccTime = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    else
                        b_ccTime = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
                    split_num = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",");
                    float percent = 0;
                    if (split_num.GetLength(0) > 1)
                        percent = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    else
                        percent = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[i]), ",")[0]);
                    coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, b_ccTime + "/" + percent);
                }
            }
            // Set even for allies or on non-owning clients, so the bullet stops at any player and
            // is removed shortly after.
            HasHit = true;
            Invoke("removeObj", 0.1f);
        }
        else if (coll.CompareTag("Object"))
        {
            // Mobs take the same percent damage and heal-back, without the room-state or team
            // check and with no crowd control.
            if (Owner != null && Owner.controller.view.isMine)
            {
                int i = 0;
                string[] split_num;
                split_num = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                float b_damage = 0;
                if (split_num.GetLength(0) > 1)
                    b_damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                else
                    b_damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                string damage = DataConverter.GetInst().e((object)(DataConverter.GetInst().d_float(coll.GetComponent<MobController>().max_value0()) * b_damage * 0.01f));
                string hitStr = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, damage, Owner.controller.apply3());
                if (hitStr.Length > 0)
                {
                    float heal = DataConverter.GetInst().d_float(hitStr) * DataConverter.GetInst().d_float(Owner.controller.status[6].value[0]) / 100;
                    if (heal > 0f)
                    {
                        Owner.controller.SendHealFunc(Owner.controller.view.viewID, DataConverter.GetInst().e((object)(heal)));
                    }
                }
                coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Owner.controller.PlayerInfo[0]), "S", "0", 1);
            }
            HasHit = true;
            Invoke("removeObj", 0.1f);
        }
    }
    private void OnEnable() {
        // Lifetime: a bullet that hits nothing returns to the pool 0.7 s after each activation.
        Invoke("removeObj",0.7f);
    }

    private void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        // Spins the visual child 30 degrees per frame, not scaled by frame time.
        obj.transform.Rotate(new Vector3(0,30,0));
    }

	private void removeObj() {
        HasHit = false;
        // Cancels whichever removal timer is still pending, so a pooled and re-enabled bullet is
        // not removed early by a leftover call.
        CancelInvoke("removeObj");
        Owner.pool[0].bulletPool.RemoveItem(gameObject);
    }
}
