/*
 * Moves a homing projectile toward hitPosition each frame and resolves a hit when it touches its
 * target. On contact it damages every enemy player and every mob within 1.5 units, but only on the
 * client that owns the caster's view. Each client still spawns the impact particle and sound and
 * removes the projectile 0.3 seconds later. Damage is a table base value plus a percentage of the
 * caster's status[1], and part of the damage dealt, scaled by status[6], heals the caster. hasHit
 * stops repeat contacts until removeObj clears it for reuse.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class Projectile8 : MonoBehaviour {
    /// <summary>
    /// Only a collider with this exact transform counts as the hit; other colliders matter only for
    /// the remover check.
    /// </summary>
    public Transform target;
    /// <summary>
    /// The point steered toward each frame; when it is null, Update returns the projectile to the
    /// caster's pool.
    /// </summary>
    public Transform hitPosition;
    public PlayerCombat Caster;
    public bool hasHit;
    public GameObject particle;

    /// <summary>
    /// Forward travel in units per second.
    /// </summary>
    public float speed = 10f;

    void OnTriggerEnter(Collider coll) {
        // A remover owned by a team other than the caster's cancels this projectile.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Caster.playerController.team) {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);
            removeObj();
        }

        if (coll.transform != target) {
            return;
        }

        if (hasHit) {
            return;
        }

        // Centered on the target, so everything within 1.5 units of it is checked for damage, the
        // target included.
        Collider[] cArray = Physics.OverlapSphere(coll.transform.position, 1.5f);
        foreach (Collider c in cArray) {
            //체력회복 본인처리 및 공격자 유효판단.
            if (c.CompareTag("player") && !c.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
                // TeamSide.none counts as hostile; otherwise the player must be on a team other
                // than the local player's.
                if (c.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != c.transform.GetComponent<PlayerController>().team) {
                    // Damage is calculated and sent only on the caster's own client, so each
                    // victim is hit once across the network.
                    if (Caster != null && Caster.playerController.view.isMine) {
                        //데미지 함수
                        int intIndex = 0;
                        // Base damage comes from sv0[0] and the ratio from sv1[0], each chosen by
                        // skill level as in SendSkill_1. Example: sv0 "30,40,50" at level 3 gives
                        // 50, and sv1 "60" gives 60. With status[1] at 100, the damage is 50 + 100
                        // * 60 * 0.01 = 110.
                        string[] bfString = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[intIndex]), ",");
                        float intValue = 0f;
                        if (bfString.GetLength(0) > 1) {
                            intValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[intIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[intIndex]) - 1]);
                        } else {
                            intValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[intIndex]), ",")[0]);
                        }
                        bfString = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[intIndex]), ",");
                        float shiValue = 0f;
                        if (bfString.GetLength(0) > 1) {
                            shiValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[intIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[intIndex]) - 1]);
                        } else {
                            shiValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[intIndex]), ",")[0]);
                        }

                        string sendValue = DataConverter.GetInst().e(intValue + DataConverter.GetInst().d_float(Caster.playerController.status[1].value[0]) * shiValue * .01f);
                        // An empty result means nothing to heal from. Otherwise the decoded amount
                        // times status[6] / 100 heals the caster: 110 dealt with status[6] at 10
                        // heals 11.
                        string returnValue = c.GetComponent<PlayerController>().SendHitFunc(c.GetComponent<PlayerController>().view.viewID, sendValue, 1, Caster.playerController.apply3());

                        if (returnValue.Length > 0) {
                            float flo = DataConverter.GetInst().d_float(returnValue) * DataConverter.GetInst().d_float(Caster.playerController.status[6].value[0]) / 100f;
                            if (flo > 0f) {
                                Caster.playerController.SendHealFunc(Caster.playerController.view.viewID, DataConverter.GetInst().e(flo));
                            }
                        }
                    }
                    // Skips the mob check for a collider already handled as a player.
                    continue;
                }
            }
            // Mobs get no team check and the same damage formula, sent through MobController's hit
            // call.
            if (c.CompareTag("Object")) {
                //몬스터 데미지 함수
                if (Caster != null && Caster.playerController.view.isMine) {
                    //데미지 함수
                    int intIndex = 0;
                    string[] bfString = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[intIndex]), ",");
                    float intValue = 0f;
                    if (bfString.GetLength(0) > 1) {
                        intValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[intIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[intIndex]) - 1]);
                    } else {
                        intValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[intIndex]), ",")[0]);
                    }
                    bfString = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[intIndex]), ",");
                    float shiValue = 0f;
                    if (bfString.GetLength(0) > 1) {
                        shiValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[intIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[intIndex]) - 1]);
                    } else {
                        shiValue = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[intIndex]), ",")[0]);
                    }

                    string sendValue = DataConverter.GetInst().e(intValue + DataConverter.GetInst().d_float(Caster.playerController.status[1].value[0]) * shiValue * .01f);
                    string returnValue = c.GetComponent<MobController>().SendHitFunc(c.GetComponent<MobController>().view.viewID, sendValue, Caster.playerController.apply3());

                    if (returnValue.Length > 0) {
                        float flo = DataConverter.GetInst().d_float(returnValue) * DataConverter.GetInst().d_float(Caster.playerController.status[6].value[0]) / 100f;
                        if (flo > 0f) {
                            Caster.playerController.SendHealFunc(Caster.playerController.view.viewID, DataConverter.GetInst().e(flo));
                        }
                    }
                }
            }
        }

        // Lazily created pool for the impact particle. The particle and sound appear on every
        // client at the target's position.
        if (pool == null) {
            pool = new MemoryPool();
        }
        GameObject item = pool.NewItem(particle);
        item.transform.position = coll.transform.position;
        item.GetComponent<Skill0BulletAutoRemove>().bulletController = this;
        item.GetComponent<Skill0BulletAutoRemove>().funcOff();
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[8].s0[1], coll.transform.position, 1f);
        // Removal waits 0.3 seconds. Setting hasHit ignores further contacts during that time.
        Invoke("removeObj", 0.3f);
        hasHit = true;
    }

    /// <summary>
    /// Re-aims at hitPosition every frame so the projectile follows a moving target, then moves
    /// along its own forward axis.
    /// </summary>
    void Update() {
        if (hitPosition != null) {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        } else {
            //패킹값 0이되서 갱신이 안됀것. 사라지게한다.
            if (Caster != null) {
                // Nothing happens while Caster is null.
                Caster.pool[1].bulletPool.RemoveItem(gameObject);
            }
        }
    }

    /// <summary>
    /// Clears hasHit so the pooled instance can hit again, then hands it back to the caster's pool
    /// slot 1.
    /// </summary>
    void removeObj() {
        hasHit = false;
        Caster.pool[1].bulletPool.RemoveItem(gameObject);
    }

    /// <summary>
    /// Per-projectile pool for impact particles.
    /// </summary>
    public MemoryPool pool = new MemoryPool();
}
