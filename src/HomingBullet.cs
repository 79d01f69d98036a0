/*
 * Flies a pooled projectile toward a locked target or, lacking one, toward hitPosition, turning
 * the child obj as it goes. While it flies with no target, the owning client scans a 0.7-unit
 * sphere and locks onto the first hostile player or "Object" it finds. Several things end the
 * flight: reaching the target, reaching hitPosition, or a remover from another team. In each case
 * removeObj returns the bullet to Skill's pool. On the owner it also spawns particle 7 with a kind
 * code and the hit view's ID.
 */
using UnityEngine;

public class HomingBullet : MonoBehaviour
{
    //------------------------------------------------------------------------------
    //            STATE
    //------------------------------------------------------------------------------
    public Transform target;
    //------------------------------------------------------------------------------
    //            BULLET   STATE
    //------------------------------------------------------------------------------
    public Vector3 hitPosition;
    //------------------------------------------------------------------------------
    //            COMPONENT
    //------------------------------------------------------------------------------
    public PlayerSkills Skill;
    //------------------------------------------------------------------------------
    //            OBJECT
    //------------------------------------------------------------------------------
    public GameObject obj;
    //------------------------------------------------------------------------------
    //            BOOL   VALUE
    //------------------------------------------------------------------------------
    public bool IsActive;
    //------------------------------------------------------------------------------
    //            MOVESPEED
    //------------------------------------------------------------------------------
    public float speed = 10;
    //--------------------------------------------------------------------------------------------------
    //			ON   TRIGGER   ENTER    시
    //--------------------------------------------------------------------------------------------------
    private void OnTriggerEnter(Collider coll)
    {
        // Only a remover whose source team differs from the caster's team destroys this
        // bullet.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Skill.Player.team)
        {
            // The hit sound and particle 2 play at the bullet's position before it is pooled.
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
            GameManager.GetInst().FuncAddParticle(2, this.transform.position, true);
            removeObj();
        }
    }
    //--------------------------------------------------------------------------------------------------
    //			UPDATE
    //--------------------------------------------------------------------------------------------------
    void Update()
    {
        if (target != null)
        {
            // LookAt runs again every frame, so a moving target is followed rather than its first
            // position.
            if (Vector3.Distance(transform.position, target.transform.position) > 0.1f)
            {
                transform.LookAt(target.transform.position);
                transform.Translate(Vector3.forward * speed * Time.deltaTime);
                obj.transform.Rotate(new Vector3(20, 0, 0));
            }
            else
            {
                // Arrival at the target; removeObj then reports it as the hit.
                removeObj();
            }
        }
        else if (Vector3.Distance(transform.position, hitPosition) > 0.1f)
        {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            obj.transform.Rotate(new Vector3(20, 0, 0));

            // Only the owner scans, so the lock-on and the particle report it leads to come from
            // one client.
            if (Skill.Player.view.isMine)
            {
                // Collects every collider within 0.7 units of the current position and checks them
                // in the order returned.
                Collider[] cols = Physics.OverlapSphere(transform.position, 0.7f);
                foreach (Collider col in cols)
                {
                    // Once any collider has been locked, the rest of the loop does nothing. A
                    // player match uses continue to skip the Object check for that same collider.
                    if (target == null)
                    {
                        // A player qualifies only if tagged "player", not owned locally, and the
                        // room is in the Playing state.
                        if (col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)
                        {
                            // A player is hostile if it is on TeamSide.none or on a team other
                            // than the local player's.
                            if ((col.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team))
                            {
                                target = col.transform;
                                continue;
                            }
                        }
                        // Any "Object"-tagged collider is taken, whatever its team or the room
                        // state.
                        if (col.CompareTag("Object"))
                        {
                            target = col.transform;
                        }
                    }
                }
            }
        }
        else
        {
            // Reached hitPosition with nothing locked, so removeObj reports a miss.
            removeObj();
        }
    }
    //------------------------------------------------------------------------------
    //            RemoveObj
    //------------------------------------------------------------------------------
    private void removeObj()
    {
        IsActive = false;
        // The bullet goes back to the pool first; the particle report below still runs in this
        // call.
        Skill.pool[0].bulletPool.RemoveItem(this.gameObject);
        if (this.Skill.Player.view.isMine)
        {
            if (target != null)
            {
                // The kind code is 1 for a remote player and 2 for an "Object" using its
                // MobController viewID. A miss sends 0 with ID 0. A locked player owned by this
                // client gets no particle.
                if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine)
                {
                    Skill.FuncAddParticle(7, this.transform.position, true, 1,target.GetComponent<PlayerController>().view.viewID);
                }
                else if (target.transform.tag == "Object")
                {
                    Skill.FuncAddParticle(7, this.transform.position, true, 2, target.GetComponent<MobController>().view.viewID);
                }
            }
            else
            {
                Skill.FuncAddParticle(7, this.transform.position, true,0, 0);
            }
        }
    }
}
