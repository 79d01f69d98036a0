/*
 * Implements a pooled area shot that flies to the fixed point pos and explodes there once: it
 * plays a sound, gathers colliders within 1.7 units and, on the owner's client, damages hostile
 * players and Object-tagged mobs. Damage combines a flat value and a percent-scaled value, both
 * read from the local player's character table row for the skill level in sManager[2]. Each
 * damaging hit can heal the owner by a percentage of the damage. The shot then spawns a particle
 * from its own pool and returns itself to Owner.pool[2] after 0.5 seconds, clearing hasExploded
 * for reuse.
 */
using UnityEngine;

public class SphereBlastBullet : MonoBehaviour {

    public Vector3 pos;

    public PlayerCombat Owner;

    public bool hasExploded;

    public GameObject particle;

    public float speed = 10;

    public MemoryPool pool = new MemoryPool();

    void Update() {

        // After the blast the shot waits 0.5 seconds before removal, and this check stops it from
        // moving or exploding again during that time.
        if(hasExploded) return;

        // MoveTowards ends exactly on pos, so the explosion branch runs on the frame after
        // arrival.
        if(Vector3.Distance(transform.position, pos) > 0.1f) {
            transform.LookAt(pos);
            transform.position = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
        } else {
            hasExploded = true;
            
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[8].s2[1], transform.position, 1);

            // The sphere is centred on pos, which is within 0.1 units of the shot here.
            Collider[] hitCols = Physics.OverlapSphere(pos, 1.7f);
            //充?判定
            foreach(Collider hitC in hitCols) {
                // The local player's own object is never hit, and players take damage only while
                // the room is in the Playing state.
                if(hitC.CompareTag("player") && !hitC.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {                    
                    // A target on TeamSide.none counts as hostile to everyone. Otherwise its team
                    // is compared with the local player's team, not with Owner's.
                    if(hitC.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != hitC.transform.GetComponent<PlayerController>().team) {
                        //攻?
                        if(Owner != null) {
                            if(Owner.playerController.view.isMine) {
                                int tidx = 2; //攻?力の?引き
                                // The decoded sv0[2] entry is a comma-separated list. With more
                                // than one value, the 1-based level in sManager[2] picks one:
                                // "5,10,15" at level 2 gives 10. A single value is used at every
                                // level.
                                string[] tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tidx]), ",");
                                float tFloat = 0; //i値??用定?
                                if(tArray.GetLength(0) > 1) {
                                    tFloat = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tidx]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tidx]) - 1]);
                                } else {
                                    tFloat = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tidx]), ",")[0]);
                                }
                                // The same selection is applied to sv1[2], and the result is used
                                // as a percentage multiplier in the damage formula.
                                tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tidx]), ",");
                                float tFloat1 = 0; //u値??用定?
                                if(tArray.GetLength(0) > 1) {
                                    tFloat1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tidx]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tidx]) - 1]);
                                } else {
                                    tFloat1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tidx]), ",")[0]);
                                }
                                // Damage is flat plus status[1] scaled by the percentage: tFloat
                                // 10, status[1] 200 and tFloat1 50 give 10 + 200 * 50 * 0.01 =
                                // 110. The result is encoded before it is sent.
                                string value = DataConverter.GetInst().e((object)(tFloat + DataConverter.GetInst().d_float(Owner.playerController.status[1].value[0]) * tFloat1 * 0.01f));
                                string hitED = hitC.GetComponent<PlayerController>().SendHitFunc(hitC.GetComponent<PlayerController>().view.viewID, value, 1, Owner.playerController.apply3()); //反映された攻?力
                                if(hitED.Length > 0) {
                                    // As with the homing shot, status[6] sets the heal as a
                                    // percentage of the damage returned; an empty or non-positive
                                    // result means no heal.
                                    float f = DataConverter.GetInst().d_float(hitED) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100;
                                    if(f > 0) {
                                        Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(f));
                                    }
                                }
                                //スタン
                                hitC.transform.GetComponent<PlayerController>().SendccFunc(hitC.transform.GetComponent<PlayerController>().view.viewID, ccType.type_2, DataConverter.GetInst().e("2"));

                            }
                        }
                        continue;
                    }
                } else if(hitC.CompareTag("Object")) {
                    //攻?
                    if(Owner != null) {
                        if(Owner.playerController.view.isMine) {
                            int tidx = 2; //攻?力の?引き
                            string[] tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tidx]), ",");
                            float tFloat = 0; //i値??用定?
                            if(tArray.GetLength(0) > 1) {
                                tFloat = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tidx]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tidx]) - 1]);
                            } else {
                                tFloat = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[tidx]), ",")[0]);
                            }
                            tArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tidx]), ",");
                            float tFloat1 = 0; //u値??用定?
                            if(tArray.GetLength(0) > 1) {
                                tFloat1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tidx]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tidx]) - 1]);
                            } else {
                                tFloat1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[tidx]), ",")[0]);
                            }
                            string value = DataConverter.GetInst().e((object)(tFloat + DataConverter.GetInst().d_float(Owner.playerController.status[1].value[0]) * tFloat1 * 0.01f));
                            string hitED = hitC.GetComponent<MobController>().SendHitFunc(hitC.GetComponent<MobController>().view.viewID, value, Owner.playerController.apply3()); //反映された攻?力
                            if(hitED.Length > 0) {
                                float f = DataConverter.GetInst().d_float(hitED) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100;
                                if(f > 0) {
                                    Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(f));
                                }
                            }

                        }
                    }
                }
            }

            //particle生成
            if(pool == null) { pool = new MemoryPool(); }
            // The particle comes from this bullet's own MemoryPool, not from the owner's pools,
            // and is placed at the blast point.
            GameObject o = pool.NewItem(particle);
            o.transform.position = pos;
            // The particle gets a back-reference to this bullet before funcOff is called on it.
            o.GetComponent<Skill2BulletAutoRemove>().bulletController = this;
            o.GetComponent<Skill2BulletAutoRemove>().funcOff();
            // hasExploded stays true until this delayed removal resets it.
            Invoke("removeObj", 0.5f);

        }

    }

    private void removeObj() {
        // Clearing hasExploded lets the reused instance fly and explode again. It returns to slot
        // 2 of the owner's pools, while the homing shot uses slot 0.
        hasExploded = false;
        Owner.pool[2].bulletPool.RemoveItem(this.gameObject);
    }

}
