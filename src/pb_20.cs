/*
 * Two pooled homing projectiles fly each frame toward a hit point, and on touching their assigned
 * target deal table-driven damage. When a remote player or an "Object" is hit, the client that
 * owns the casting skill computes the damage and sends it. The hit may return a value that heals
 * the caster. Hostile "remover" colliders cancel them. Each projectile returns to its pool slot on
 * SkillController5 through removeObj, after a short delay on impact, at a fixed lifetime, or as
 * soon as its hit point is gone. HasHit and the pending removeObj invoke are the state that ties
 * these paths together.
 */
using UnityEngine;
using System.Text.RegularExpressions;    // 정규식 텍스트
/// <summary>
/// Projectile tied to table entry 0 and pool slot 0; on a hit it also runs the skill's s_0 effect
/// calls.
/// </summary>
public class HomingProjectileA : MonoBehaviour
{
    /// <summary>
    /// The only collider whose trigger is acted on; every other collider is ignored after the
    /// remover check.
    /// </summary>
    public Transform target;
    /// <summary>
    /// The point the projectile steers toward; while it is null and Skill is set, Update returns
    /// the projectile to its pool.
    /// </summary>
    public Transform hitPosition;
    /// <summary>
    /// Set on the first contact with the target, so further triggers before the delayed removal
    /// deal nothing; removeObj clears it again.
    /// </summary>
    public bool HasHit;
    /// <summary>
    /// Supplies the caster's controller, the pools and the effect calls; it must be assigned before
    /// any trigger or removeObj, which read it without a null check.
    /// </summary>
    public SkillController5 Skill;
    /// <summary>
    /// World units per second, so at 10 and 60 frames per second it moves about 0.17 units a frame.
    /// </summary>
    public float speed = 10f;
    void OnTriggerEnter(Collider coll)
    {
        // A remover whose source team differs from the caster's cancels the projectile with
        // a block sound and particle. removeObj has already cleared HasHit and cancelled timers
        // when the target checks below run.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Skill.controller.team)
        {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], this.transform.position, 1);
            GameManager.GetInst().FuncAddParticle(2, this.transform.position, true);
            removeObj();
        }

        // 겹쳐서 들어오는것 제거
        if (coll.transform != target)
            return;
        if (HasHit)
            return;
        // Only remote players are damaged; touching the local player's own target collider skips
        // both branches and just schedules removal.
        if (coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine)
        {
            if (Skill != null)
            {
                // Damage is computed and sent only on the client that owns the caster, so it is
                // applied once.
                if (Skill.controller.view.isMine)
                {
                    int i = 0;

                    // The table row is chosen by the local player's PlayerInfo[0]; this runs only
                    // when the caster is local. Entry i of sv0 decodes to one value or a
                    // comma-separated list.
                    string[] data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float d1 = 0;
                    // With more than one value, the decoded sManager[i] picks one by a 1-based
                    // index, so it must lie between 1 and the list length; for "10,20,30" and 2
                    // the result is 20.
                    if (data1.GetLength(0) > 1)
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[0]);
                    }
                    // sv1 is read by the same rule and gives the percentage applied to the
                    // caster's status[1] below.
                    data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float d2 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[0]);
                    }
                    // The damage is d1 plus d2 percent of status[1]. For d1 100, status 50 and d2
                    // 20: 100 + 50 * 20 * 0.01 = 110, which is encoded with e before sending.
                    string d3 = DataConverter.GetInst().e(d1 + DataConverter.GetInst().d_float(Skill.controller.status[1].value[0]) * d2 * 0.01f);
                    // An empty string from SendHitFunc skips the heal.
                    string d4 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, d3, 1, Skill.controller.apply3());
                    if (d4.Length > 0)
                    {
                        // The caster heals by status[6] percent of the decoded hit result: 110
                        // with status[6] of 10 gives 11. A zero or negative result sends no heal.
                        float d5 = DataConverter.GetInst().d_float(d4) * DataConverter.GetInst().d_float(Skill.controller.status[6].value[0]) / 100;
                        if (d5 > 0)
                        {
                            Skill.controller.SendHealFunc(Skill.controller.view.viewID, DataConverter.GetInst().e(d5));
                        }
                    }
                    target.GetComponent<PlayerController>().SendHitSoundFunc
                        (target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Skill.controller.PlayerInfo[0]), "S", "0", 1);

                    // These three calls run only after a player or mob hit, and only on the
                    // caster's owning client.
                    Skill.s_0_excute(this.transform);
                    Skill.particleCheck(coll.transform);
                    Skill.s_0_particle(coll.transform);
                }
            }
        }
        else if (coll.CompareTag("Object"))
        {
            // This branch repeats the player branch, except that the hit goes to a MobController,
            // whose SendHitFunc takes no fourth argument.
            if (Skill != null)
            {
                if (Skill.controller.view.isMine)
                {
                    int i = 0;

                    string[] data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float d1 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[0]);
                    }
                    data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float d2 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[0]);
                    }
                    string d3 = DataConverter.GetInst().e(d1 + DataConverter.GetInst().d_float(Skill.controller.status[1].value[0]) * d2 * 0.01f);
                    string d4 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, d3, Skill.controller.apply3());
                    if (d4.Length > 0)
                    {
                        float d5 = DataConverter.GetInst().d_float(d4) * DataConverter.GetInst().d_float(Skill.controller.status[6].value[0]) / 100;
                        if (d5 > 0)
                        {
                            Skill.controller.SendHealFunc(Skill.controller.view.viewID, DataConverter.GetInst().e(d5));
                        }
                    }
                    target.GetComponent<MobController>().SendHitSoundFunc
                    (target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Skill.controller.PlayerInfo[0]), "S", "0", 1);
                    Skill.s_0_excute(this.transform);
                    Skill.particleCheck(coll.transform);
                    Skill.s_0_particle(coll.transform);
                }
            }
        }
       

        // This runs for every contact with the target, even when nothing was sent, so a remote
        // copy of the projectile is also returned. The 0.1 s delay lets the trigger finish before
        // pooling.
        Invoke("removeObj", 0.1f);
        HasHit = true;
    }
    void OnEnable()
    {
        // This caps the lifetime at 3 s from each activation. Any removeObj cancels this pending
        // call, so a reused projectile starts a fresh timer.
        Invoke("removeObj", 3.0f);
    }
    void Update()
    {
        if (hitPosition != null)
        {
            // Turning to face the point each frame and then moving along local forward makes the
            // path follow a moving hitPosition.
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            if(Skill != null)
            removeObj();
        }
    }
    /// <summary>
    /// Clears HasHit before pooling so the reused instance can hit again, and cancels every pending
    /// removeObj so that an older timer cannot pool it again later.
    /// </summary>
    void removeObj()
    {
        HasHit = false;
        Skill.pool[0].bulletPool.RemoveItem(gameObject);
        CancelInvoke("removeObj");
    }
}
/// <summary>
/// Same flow as HomingProjectileA, but it uses table entry 3, divides the damage by 12, lives 2 s,
/// returns to pool slot 1, and runs only particleCheck on a hit.
/// </summary>
public class HomingProjectileB : MonoBehaviour
{
    public Transform target;
    public Transform hitPosition;
    public bool HasHit;
    public SkillController5 Skill;
    public float speed = 10f;
    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Skill.controller.team)
        {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], this.transform.position, 1);
            GameManager.GetInst().FuncAddParticle(2, this.transform.position, true);
            removeObj();
        }
        // 겹쳐서 들어오는것 제거
        if (coll.transform != target)
            return;
        if (HasHit)
            return;

        if (coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine)
        {
            if (Skill != null)
            {
                if (Skill.controller.view.isMine)
                {
                    // Entry 3 of sv0 and sv1 and sManager[3] drive this projectile's damage.
                    int i = 3;
                    string[] data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float d1 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[0]);
                    }
                    data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float d2 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[0]);
                    }
                    // The whole sum is divided by 12: with the figures 100, 50 and 20, 110 / 12 is
                    // about 9.17 per hit.
                    string d3 = DataConverter.GetInst().e((d1 + DataConverter.GetInst().d_float(Skill.controller.status[1].value[0]) * d2 * 0.01f) / 12);
                    string d4 = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, d3, 1, Skill.controller.apply3());
                    if (d4.Length > 0)
                    {
                        float d5 = DataConverter.GetInst().d_float(d4) * DataConverter.GetInst().d_float(Skill.controller.status[6].value[0]) / 100;
                        if (d5 > 0)
                        {
                            Skill.controller.SendHealFunc(Skill.controller.view.viewID, DataConverter.GetInst().e(d5));
                        }
                    }
                    // The sound call passes "3" and 2 where HomingProjectileA passes "0" and 1.
                    target.GetComponent<PlayerController>().SendHitSoundFunc
                            (target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Skill.controller.PlayerInfo[0]), "S", "3", 2);
                    Skill.particleCheck(coll.transform);
                }
            }
        }
        else if (coll.CompareTag("Object"))
        {
            if (Skill != null)
            {
                if (Skill.controller.view.isMine)
                {
                    int i = 3;
                    string[] data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float d1 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[0]);
                    }
                    data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float d2 = 0;
                    if (data1.GetLength(0) > 1)
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[0]);
                    }
                    string d3 = DataConverter.GetInst().e((d1 + DataConverter.GetInst().d_float(Skill.controller.status[1].value[0]) * d2 * 0.01f) / 12);
                    string d4 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, d3, Skill.controller.apply3());
                    if (d4.Length > 0)
                    {
                        float d5 = DataConverter.GetInst().d_float(d4) * DataConverter.GetInst().d_float(Skill.controller.status[6].value[0]) / 100;
                        if (d5 > 0)
                        {
                            Skill.controller.SendHealFunc(Skill.controller.view.viewID, DataConverter.GetInst().e(d5));
                        }
                    }
                    target.GetComponent<MobController>().SendHitSoundFunc
                    (target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Skill.controller.PlayerInfo[0]), "S", "3", 2);
                    Skill.particleCheck(coll.transform);
                }
            }
        }
        // The same delayed removal as in HomingProjectileA, into pool slot 1.
        Invoke("removeObj", 0.1f);
        HasHit = true;
    }
    void OnEnable()
    {
        // This projectile's lifetime cap is 2 s instead of 3 s.
        Invoke("removeObj", 2.0f);
    }
    void Update()
    {
        if (hitPosition != null)
        {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            if (Skill != null)
            removeObj();
        }
    }
    void removeObj()
    {
        HasHit = false;
        // Returning to slot 1 must match the pool this projectile was taken from.
        Skill.pool[1].bulletPool.RemoveItem(gameObject);
        CancelInvoke("removeObj");
    }
}
