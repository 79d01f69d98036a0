/*
 * Handles the pooled projectile for skill 1 of character 19 and a delayed cleanup for its passive
 * mark. pp_19_1 waits one second of network time after it is enabled. After that, the owning
 * client checks a 0.5-unit sphere every frame for an enemy player or an Object. On a hit it
 * computes damage from table values and the caster's stat, sends the hit and the hit-effect and
 * passive RPCs, and returns itself to p_19's pool[2]. pp_19_passive hosts a coroutine that later
 * clears a passive target through p_19 and returns the particle to GameManager's addPool.
 */
using UnityEngine;
using System.Collections;

public class pp_19_1 : MonoBehaviour
{
    /// <summary>
    /// Owning skill component. When it is null, Update never hits anything and removeObj
    /// deactivates the object instead of pooling it.
    /// </summary>
    public p_19 p_19;
    /// <summary>
    /// Network time before which Update ignores overlaps. It is set one second past enabling and
    /// zeroed on removal.
    /// </summary>
    public double eTimer;
    /// <summary>
    /// Single-hit flag. It is true on enable and cleared on the first hit, so later colliders in
    /// the same overlap are skipped and no second set of RPCs goes out.
    /// </summary>
    public bool hitSound;
    public int num;
    
    void OnEnable() {
        eTimer = PhotonNetwork.time + 1;
        hitSound = true;

        // Hard lifetime of 60 seconds; removeObj can also run earlier on a hit, which cancels the
        // pending Invoke.
        Invoke("removeObj", 60);
    }

    public void removeObj() { // 유지시간 제한
        // Cancelling first matters when a hit ends the projectile early; otherwise the pending
        // 60-second call would still fire later on the pooled object.
        CancelInvoke("removeObj");
        eTimer = 0;
        if(p_19 != null) {
            p_19.pool[2].bulletPool.RemoveItem(this.gameObject);
        } else {
            gameObject.active = false;
        }
    }

    void Update() {
        if (PhotonNetwork.time < eTimer) { return; }

        // Only the client that owns the caster's view detects hits, so damage and RPCs come from
        // one place and other copies just fly.
        if (p_19 == null || !p_19.Controller.view.isMine) { return; }

        Collider[] col = Physics.OverlapSphere(transform.position, 0.5f);
        for (int i = 0; i < col.Length; i++) {
            if (!hitSound) { return; }

            // Enemy-player test: the collider is tagged player, is not owned locally, the room is
            // Playing, and the target either has no team or a team different from the local
            // player's.
            if ((col[i].CompareTag("player") && !col[i].transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing)&&(
                col[i].transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col[i].transform.GetComponent<PlayerController>().team)) {
                int skillIndex = 1;
                string[] tSplit;
                float f0 = 0;
                string sString;
                // The table row is the local player's character id from PlayerInfo[0], and sv0[1]
                // is a comma list. With several entries, the level in sManager[1] picks one: level
                // 1 gives entry 0, and a level of 0 or above the entry count throws. A single
                // entry is used at every level.
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                } else {
                    f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);
                }
                // sv1[1] is read the same way and scales the attack stat as a percentage.
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                float f1 = 0;
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                } else {
                    f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);
                }

                // Example: sv0 "10,20,30" at level 2 gives f0 = 20, and sv1 "150" gives f1 = 150.
                // With a stat of 100 the sum is 20 + 100 * 150 * 0.01 = 170, which is passed to e
                // before sending.
                sString = DataConverter.GetInst().e(f0 + DataConverter.GetInst().d_float(p_19.Controller.status[1].value[0]) * f1 * 0.01f); // 원본 강화치 + 공격력 * 강화지 * 0.01
                // dmgType 1 is passed for player targets; MobController's SendHitFunc in the
                // Object branch takes no such argument.
                string health = col[i].transform.GetComponent<PlayerController>().SendHitFunc(col[i].transform.GetComponent<PlayerController>().view.viewID, sString, 1, p_19.Controller.apply3()); // dmgType
                if (hitSound) {
                    col[i].GetComponent<PlayerController>().SendHitSoundFunc(col[i].GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_19.Controller.PlayerInfo[0]), "S", "1", 2);
                    // Broadcasts the hit effect at the projectile's x/z and a passive mark on the
                    // target. SendPassive's first argument is 1 for players and 2 for Objects.
                    p_19.photonView.RPC("SendSkill_1_hit", PhotonTargets.All, transform.position.x, transform.position.z);

                    p_19.photonView.RPC("SendPassive", PhotonTargets.All, 1, col[i].GetComponent<PlayerController>().view.viewID);
                    hitSound = false;
                }
                // Ends the projectile right after the first hit; the next loop iteration then
                // returns because hitSound is false.
                removeObj();
            }

            // Objects are hit without the room-state or team check used for players, and use MobController
            // rather than PlayerController.
            if (col[i].CompareTag("Object")) { // 스킬별 강화
                int skillIndex = 1;
                string[] tSplit;
                float f0 = 0;
                string sString;
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                } else {
                    f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);
                }
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                float f1 = 0;
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillIndex]) - 1]);
                } else {
                    f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);
                }

                sString = DataConverter.GetInst().e( f0 + DataConverter.GetInst().d_float(p_19.Controller.status[1].value[0]) * f1 * 0.01f ); // 원본 강화치 + 공격력 * 강화지 * 0.01
                string health = col[i].transform.GetComponent<MobController>().SendHitFunc(col[i].transform.GetComponent<MobController>().view.viewID, sString, p_19.Controller.apply3()); // dmgType
                if (hitSound) {
                    col[i].GetComponent<MobController>().SendHitSoundFunc(col[i].GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_19.Controller.PlayerInfo[0]), "S", "1", 2);
                    hitSound = false;
                    p_19.photonView.RPC("SendSkill_1_hit", PhotonTargets.All, transform.position.x, transform.position.z);
                    p_19.photonView.RPC("SendPassive", PhotonTargets.All, 2, col[i].GetComponent<MobController>().view.viewID);
                }
                removeObj();
            }
        }
    }
}

/// <summary>
/// Holds the target that mpFalse2 clears from p_19's passive state, so it must be set before the
/// delay ends.
/// </summary>
public class pp_19_passive : MonoBehaviour
{
    public GameObject target;
    public p_19 p_19;
    /// <summary>
    /// Must be started with StartCoroutine. It waits time seconds, asks p_19 to drop the stored
    /// target rather than obj, and then returns obj to addPool[index] even when p_19 is null.
    /// </summary>
    public IEnumerator mpFalse2(GameObject obj, float time, int index) {
        yield return new WaitForSeconds(time);

        if (p_19 != null) {
            p_19.passiveRemove(target);
        }
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);        
    }
}
