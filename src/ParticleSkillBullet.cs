/*
 * Moves a pooled projectile toward hitPosition each frame and, when it touches its assigned
 * target, computes the hit on the caster's client and sends it. The amount starts from the
 * caster's cur_d value. If particleObj is active, it adds a share of the target's max_value0 taken
 * from skill table column sv0 at index 2, and a pending type_c3_s0 buff then scales the total.
 * Players and objects go through the same steps via PlayerController or MobController, and a
 * returned hit result becomes a heal for the caster. The projectile goes back to pool slot 0 after
 * a hit, on a hostile remover, or when hitPosition is missing.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ParticleSkillBullet : MonoBehaviour {
    public Transform target;
    public Transform hitPosition;
    public float speed = 10f;
    public PlayerSkills5 ownerSkill;
    /// <summary>
    /// hasHit blocks a second hit during one flight and is cleared only in removeObj, so a reused
    /// pooled instance starts able to hit again.
    /// </summary>
    public bool hasHit;
    public GameObject particleObj;

    void OnTriggerEnter(Collider coll) {
        // A remover on the caster's own team is ignored. Any other remover sends this bullet
        // straight back to pool slot 0.
        if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != ownerSkill.controller.team) {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);
            removeObj();
        }

        // Only the assigned target counts, so other colliders the bullet passes through on the way
        // are skipped.
        if (coll.transform != target) {
            return;
        }

        if (hasHit) {
            return;
        }

        // Only players owned by other clients are damaged, and the isMine check on ownerSkill
        // means only the caster's client computes and sends the hit.
        if (coll.CompareTag("player")&&!coll.GetComponent<PlayerController>().view.isMine) {
            if(ownerSkill != null && ownerSkill.controller.view.isMine) {
                // hpData is kept as a string: each later step reads it with d_float, changes the
                // number and writes it back through e.
                string hpData = ownerSkill.controller.cur_d();

                string bfData = ownerSkill.controller.bfCheck(bf_type.type_c3_s0);

                float burnPoint = 0f;
                // With particleObj active the hit adds a burn. The sv0 entry is a comma list: with
                // several entries, the entry at the local player's sManager value minus one is
                // used; otherwise the single entry is used. Example: "4,6,8" at value 2 gives
                // skillD 6.
                if (particleObj.active) {
                    int skillIndex = 2;
                    string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                    float skillD = 0f;
                    if(arr.GetLength(0) > 1)
                        skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                    else
                        skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);

                    // skillD is a percent of the target's max_value0. For example, 2000 with
                    // skillD 6 gives burnPoint 120, which is added to hpData.
                    burnPoint = DataConverter.GetInst().d_float(target.GetComponent<PlayerController>().max_value0()) * skillD * 0.01f;
                    hpData = DataConverter.GetInst().e(DataConverter.GetInst().d_float(hpData) + burnPoint);

                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(ownerSkill.controller.PlayerInfo[0]), "S", "2", 0);
                } else {
                    // Without the burn, a different hit sound variant is sent and hpData is left
                    // unchanged.
                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(ownerSkill.controller.PlayerInfo[0]), "A", string.Empty, 1);
                }

                // A non-empty bfData multiplies the running total by 1 plus its percent, so 20
                // turns 150 into 180.
                if(bfData.Length>0) {
                    hpData = DataConverter.GetInst().e(DataConverter.GetInst().d_float(hpData) * (1f + DataConverter.GetInst().d_float(bfData) * 0.01f));
                }

                string result = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, hpData, 1, ownerSkill.controller.apply3());
                if(result.Length > 0) {
                    // status[6] is a percent of the returned result: result 180 with 10 heals 18.
                    // A heal of zero or less is not sent.
                    float hitHeal = DataConverter.GetInst().d_float(result) * DataConverter.GetInst().d_float(ownerSkill.controller.status[6].value[0]) / 100f;
                    if(hitHeal > 0f) {
                        ownerSkill.controller.SendHealFunc(ownerSkill.controller.view.viewID, DataConverter.GetInst().e(hitHeal));
                    }
                }

                // The type_c3_s0 buff is removed after this hit, so its bonus applies to this hit
                // only.
                ownerSkill.controller.bfRemove(bf_type.type_c3_s0);
            }

        }else if(coll.CompareTag("Object")) {
            // Same calculation as the player branch, but it goes through MobController, and that
            // SendHitFunc call has no extra argument 1.
            if(ownerSkill != null && ownerSkill.controller.view.isMine) {
                string hpData = ownerSkill.controller.cur_d();

                string bfData = ownerSkill.controller.bfCheck(bf_type.type_c3_s0);

                float burnPoint = 0f;
                if (particleObj.active) {
                    int skillIndex = 2;
                    string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                    float skillD = 0f;
                    if(arr.GetLength(0) > 1)
                        skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                    else
                        skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);

                    burnPoint = DataConverter.GetInst().d_float(target.GetComponent<MobController>().max_value0()) * skillD * 0.01f;
                    hpData = DataConverter.GetInst().e(DataConverter.GetInst().d_float(hpData) + burnPoint);

                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(ownerSkill.controller.PlayerInfo[0]), "S", "2", 0);
                } else {
                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(ownerSkill.controller.PlayerInfo[0]), "A", string.Empty, 1);
                }

                if(bfData.Length > 0) {
                    hpData = DataConverter.GetInst().e(DataConverter.GetInst().d_float(hpData) * (1f + DataConverter.GetInst().d_float(bfData) * 0.01f));
                }

                string result = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, hpData, ownerSkill.controller.apply3());
                if(result.Length > 0) {
                    float hitHeal = DataConverter.GetInst().d_float(result) * DataConverter.GetInst().d_float(ownerSkill.controller.status[6].value[0]) / 100f;
                    if(hitHeal > 0f) {
                        ownerSkill.controller.SendHealFunc(ownerSkill.controller.view.viewID, DataConverter.GetInst().e(hitHeal));
                    }
                }

                ownerSkill.controller.bfRemove(bf_type.type_c3_s0);
            }
        }

        // Removal waits 0.3 seconds while hasHit blocks further hits at once; both happen for any
        // target collider, even one matching neither tag.
        this.Invoke("removeObj", 0.3f);
        hasHit = true;
    }

    void Update() {
        // The bullet turns to hitPosition every frame before stepping forward, so it follows a
        // moving point at speed units per second.
        if (hitPosition != null) {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        } else {
            // With no hitPosition, the bullet is handed back to pool slot 0 on every such frame.
            if(ownerSkill != null) {
                ownerSkill.pool[0].bulletPool.RemoveItem(this.gameObject);
            }
        }
    }

    private void removeObj() {
        // Clearing hasHit here readies the pooled object for its next launch before it is
        // returned.
        hasHit = false;

        ownerSkill.pool[0].bulletPool.RemoveItem(this.gameObject);
    }
}
