/*
 * Moves a pooled projectile toward hitPosition and, when it touches its assigned target, sends a
 * hit, a hit sound and a ccType.type_0 effect from the caster's client. Damage is skillD plus a
 * percent of the caster's cur_d, both read from skill table index 1 at the local player's sManager
 * value. Unlike ParticleSkillBullet, it has no burn, buff or heal step. It goes back to pool slot
 * 1 after a hit, on a hostile remover, or when hitPosition is missing.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class SkillBullet3 : MonoBehaviour {
    public Transform target;
    public Transform hitPosition;
    public float speed = 10f;
    public PlayerSkills5 ownerSkill;
    /// <summary>
    /// hasHit blocks repeat hits during one flight and is cleared only in removeObj.
    /// </summary>
    public bool hasHit;

    void OnTriggerEnter(Collider coll) {
        // A remover from a team other than the caster's returns the bullet to the pool.
        // Execution continues, and the target check below then ends it unless the remover is the
        // target.
        if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != ownerSkill.controller.team) {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);
            removeObj();
        }

        // Colliders other than the assigned target are passed through without effect.
        if (coll.transform != target) {
            return;
        }

        if (hasHit) {
            return;
        }

        // Only players owned by other clients are hit, and only the client that owns ownerSkill
        // computes and sends the hit.
        if (coll.CompareTag("player")&&!coll.GetComponent<PlayerController>().view.isMine) {
            if(ownerSkill != null && ownerSkill.controller.view.isMine) {
                int skillIndex = 1;
                // With several comma-separated entries, the local player's sManager value minus
                // one picks one; otherwise the only entry is used. Example: "10,20,30" at value 3
                // gives 30.
                string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                float skillD = 0f;
                if(arr.GetLength(0) > 1)
                    skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                else
                    skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);

                arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                float skillPlusPoint = 0f;
                if(arr.GetLength(0) > 1)
                    skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                else
                    skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);

                // For example, skillD 25, cur_d 400 and skillPlusPoint 30 give 25 + 120 = 145,
                // which is passed on through e.
                string applyPoint = DataConverter.GetInst().e(skillD + DataConverter.GetInst().d_float(ownerSkill.controller.cur_d()) * skillPlusPoint * 0.01f);

                target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, applyPoint, 1, ownerSkill.controller.apply3());
                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(ownerSkill.controller.PlayerInfo[0]), "S", "1", 1);
                // The ccType.type_0 effect is sent after the damage and the sound, with an empty
                // extra string.
                target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_0, string.Empty);
            }
        }else if(coll.CompareTag("Object")) {
            // The object branch repeats the calculation through MobController, whose SendHitFunc
            // has no extra argument 1.
            if(ownerSkill != null && ownerSkill.controller.view.isMine) {
                int skillIndex = 1;
                string[] arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                float skillD = 0f;
                if(arr.GetLength(0) > 1)
                    skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                else
                    skillD = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);

                arr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                float skillPlusPoint = 0f;
                if(arr.GetLength(0) > 1)
                    skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                else
                    skillPlusPoint = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);

                string applyPoint = DataConverter.GetInst().e(skillD + DataConverter.GetInst().d_float(ownerSkill.controller.cur_d()) * skillPlusPoint * 0.01f);

                target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, applyPoint, ownerSkill.controller.apply3());
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(ownerSkill.controller.PlayerInfo[0]), "S", "1", 1);
                target.transform.GetComponent<MobController>().SendccFunc(target.transform.GetComponent<MobController>().view.viewID, ccType.type_0, string.Empty);
            }
        }

        // Removal waits 0.3 seconds while hasHit blocks further hits at once, for any target
        // collider whatever its tag.
        this.Invoke("removeObj", 0.3f);
        hasHit = true;
    }

    void Update() {
        // Turning to hitPosition each frame before moving makes the bullet follow a moving point
        // at speed units per second.
        if (hitPosition != null) {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        } else {
            if(ownerSkill != null) {
                // With no hitPosition, the bullet is handed back to pool slot 1 on every such
                // frame.
                ownerSkill.pool[1].bulletPool.RemoveItem(this.gameObject);
            }
        }
    }

    private void removeObj() {
        // Clearing hasHit before returning the object lets the pooled instance hit again on its
        // next launch.
        hasHit = false;

        ownerSkill.pool[1].bulletPool.RemoveItem(this.gameObject);
    }
}
