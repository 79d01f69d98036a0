/*
 * Implements a pooled homing shot that moves toward hitPosition each frame and, when it touches
 * its assigned target, deals damage and heals the owner by a share of that damage. Only the copy
 * whose owner's view isMine sends damage, heal and hit-sound calls. hasHit blocks further hits
 * until removeObj clears it and returns the object to Owner.pool[0]. OnEnable's 3-second timer
 * returns the shot to the pool even if it never reaches its target.
 */
using UnityEngine;

public class HomingBullet7 : MonoBehaviour {

    public Transform target;

    public Transform hitPosition;

    public PlayerCombat Owner;

    public bool hasHit;

    public float speed = 10;

    void OnTriggerEnter(Collider coll) {

        if(coll.CompareTag("remover")) {
            // A remover from a team other than the caster's destroys this shot.
            if(coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.playerController.team) {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
                GameManager.GetInst().FuncAddParticle(2, transform.position, true); //particle
                removeObj();
            }
        }

        // Colliders other than the assigned target are ignored, so passing through other players
        // or mobs does nothing.
        if(coll.transform != target) { return; }

        // The shot stays in the world for 0.3 seconds after a hit, so this stops a second overlap
        // with the target from dealing damage again.
        if(hasHit) { return; }

        if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine) {
            if(Owner != null) {
                if(Owner.playerController.view.isMine) {
                    string value = Owner.playerController.status[1].value[0];
                    string hitED = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, value, 1, Owner.playerController.apply3()); //反映された攻?力
                    // An empty result means no damage was reported back, so no heal is attempted.
                    if(hitED.Length > 0) {
                        // status[6] is used as a percentage of the damage returned, so a hit of
                        // 200 with 10 there heals 200 * 10 / 100 = 20; zero or negative results
                        // skip the heal.
                        float f = DataConverter.GetInst().d_float(hitED) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100;
                        if(f > 0) {
                            Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(f));
                        }
                    }
                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Owner.playerController.PlayerInfo[0]), "A", "", 1);
                    
                }
            }
        } else if(coll.CompareTag("Object")) {
            if(Owner != null) {
                if(Owner.playerController.view.isMine) {
                    string value = Owner.playerController.status[1].value[0];
                    string hitED = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, value, Owner.playerController.apply3()); //反映された攻?力
                    if(hitED.Length > 0) {
                        float f = DataConverter.GetInst().d_float(hitED) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100;
                        if(f > 0) {
                            Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(f));
                        }
                    }
                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Owner.playerController.PlayerInfo[0]), "A", "", 1);
                }
            }
        }

        // This delayed removal also runs when the target is neither a player nor an Object.
        Invoke("removeObj", 0.3f);

        hasHit = true;

    }

    void OnEnable() {
        Invoke("removeObj", 3.0f); //3秒で削除
    }

    void Update() {

        if(hitPosition != null) {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        } else {
            // With no hitPosition the shot cannot steer, so it goes back to the pool at once.
            if(Owner != null) { removeObj(); }
        }

    }

    private void removeObj() {
        // Clearing hasHit lets the reused instance hit again, and cancelling the invoke drops any
        // pending 3-second or 0.3-second timer so it cannot fire on the next use.
        hasHit = false;
        Owner.pool[0].bulletPool.RemoveItem(this.gameObject);
        CancelInvoke("removeObj");
    }

}
