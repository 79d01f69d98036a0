/*
 * Plays and resolves the effect objects for skills 0, 1 and 2 of character 19. On its first
 * enable, each component finds the caster's PlayerController three transforms up and then waits
 * briefly with Invoke. After the wait it branches on the caster's p_19.skin3Active flag to pick
 * clips and behaviour. In the empowered branches, the owning client finds enemy players and
 * Objects, sends damage computed from table rows and a caster stat, and heals the caster by a
 * share of the damage dealt. ps_19_2 also reads p_19's passiveList and shortens skill 1's cooldown
 * timer when a marked target is struck.
 */
using UnityEngine;

/// <summary>
/// Sound for skill 0; skin3Active selects the empowered clip set. The 0.05 s delay lets the effect take
/// its position before playing.
/// </summary>
public class ps_19_0 : MonoBehaviour
{
    /// <summary>
    /// Cached on the first enable only, so a reused pooled effect keeps its first caster. The
    /// lookup needs the player object exactly three parents up.
    /// </summary>
    PlayerController p_ctr;

    void OnEnable() {
        if (p_ctr == null) { p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>(); }
        Invoke("sound", 0.05f);
    }

    void sound() {
        // Normal mode layers two clips, s0[0] at full volume and s0[2] at 0.3; empowered mode
        // plays s0[3] alone.
        if (!p_ctr.GetComponent<p_19>().skin3Active) { 
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s0[0], transform.position, 1);
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s0[2], transform.position, 0.3f);
        } else {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s0[3], transform.position, 1);
        }
    }
}

/// <summary>
/// Area strike of skill 1. Normal mode only plays sound; when skin3Active is on, a second step 0.35 s
/// later deals damage and heals the attacker.
/// </summary>
public class ps_19_1 : MonoBehaviour
{
    PlayerController p_ctr;
    /// <summary>
    /// Two world-space effect pieces: pObj[0] marks the strike at 0.05 s and pObj[1] the follow-up
    /// at 0.35 s, both shown only in empowered mode.
    /// </summary>
    public GameObject[] pObj;

    void OnEnable() {
        if (p_ctr == null) { p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>(); }
        Invoke("sound", 0.05f);
        // Both calls are scheduled in every mode. sound2 returns early when the flag is off, so
        // the flag is read again at 0.35 s rather than fixed at enable time.
        Invoke("sound2", 0.35f);

        // Detaching keeps the pieces where they are placed in world space instead of following the
        // effect's parent. They start hidden on every enable.
        pObj[0].transform.parent = null;
        pObj[1].transform.parent = null;

        pObj[0].active = false;
        pObj[1].active = false;
    }

    void sound() {
        if (!p_ctr.GetComponent<p_19>().skin3Active) {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s1[1], transform.position, 1);
            // Normal mode plays s1[1] at full volume and s1[5] at 0.3; empowered mode plays s1[3]
            // and shows pObj[0].
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s1[5], transform.position, 0.3f);
        } else {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s1[3], transform.position, 1);
            // Placed at the effect's x/z on the ground plane y = 0.
            pObj[0].transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            pObj[0].active = true;
        }
    }

    void sound2() {
        if (!p_ctr.GetComponent<p_19>().skin3Active) {
            // Without skin3Active the strike deals no damage at all; only the empowered version reaches
            // the overlap check.
            return;
        }
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s1[4], transform.position, 0.4f);
        // Example: for an effect at (2, 1, 3) facing +x, pObj[1] goes to (2.5, 0, 3), half a unit
        // ahead on the ground.
        pObj[1].transform.position = new Vector3(transform.position.x + transform.forward.x * 0.5f, 0, transform.position.z + transform.forward.z * 0.5f);
        pObj[1].active = true;

        // Only the caster's own client applies damage; other clients get the sound and visuals
        // only.
        if(p_ctr != null && p_ctr.view.isMine) {
            // Radius 1.3 around the effect's centre, not around pObj[1]. Unlike pp_19_1 there is
            // no single-hit flag, so every matching collider found is processed.
            Collider[] col = Physics.OverlapSphere(transform.position, 1.3f);
            for (int i = 0; i < col.Length; i++) {
                // Same enemy-player test as the projectile: player tag, remote, Playing room, and
                // either no team or a team different from the local player's.
                if ((col[i].CompareTag("player") && !col[i].transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing) && (
                   col[i].transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col[i].transform.GetComponent<PlayerController>().team)) {
                    int skillIndex = 1;
                    string[] tSplit;
                    float f0 = 0;
                    string sString;
                    tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                    if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                        // The entry index comes from the level in sManager[3], while the column is
                        // sv0[1]. Level 1 selects the first entry, and a level of 0 or above the
                        // entry count throws.
                        f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    } else {
                        f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);
                    }
                    tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                    float f1 = 0;
                    if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                        f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    } else {
                        f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);
                    }

                    // Scales by the caster's cur_d2() instead of status[1]. Example: f0 = 20, f1 =
                    // 150 and a stat of 100 give 20 + 100 * 150 * 0.01 = 170.
                    sString = DataConverter.GetInst().e(f0 + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * f1 * 0.01f); // 원본 강화치 + 공격력 * 강화지 * 0.01
                    string health = col[i].transform.GetComponent<PlayerController>().SendHitFunc(col[i].transform.GetComponent<PlayerController>().view.viewID, sString, 1, p_ctr.apply3()); // dmgType
                    
                    // An empty string from SendHitFunc skips healing; otherwise the returned value
                    // is the basis for the heal.
                    if(health.Length > 0) {
                        // The heal is damage times the caster's status[6] as a percentage: 200
                        // damage at 15 gives 200 * 15 / 100 = 30. Nothing is sent when the result
                        // is 0 or less.
                        float healF = DataConverter.GetInst().d_float(health) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100; // 힐량 = 입은 대미지 * 힐량
                        if(healF > 0) {
                            p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healF));
                        }
                    }
                    // The hit sound uses skill "1" with a last argument of 6, where the projectile
                    // passes 2.
                    col[i].GetComponent<PlayerController>().SendHitSoundFunc(col[i].GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "1", 6);
                }

                // Objects skip the room-state and team checks and report through MobController,
                // but heal the caster the same way.
                if (col[i].CompareTag("Object")) { // 스킬별 강화
                    int skillIndex = 1;
                    string[] tSplit;
                    float f0 = 0;
                    string sString;
                    tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                    if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                        f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    } else {
                        f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);
                    }
                    tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                    float f1 = 0;
                    if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                        f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    } else {
                        f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);
                    }

                    sString = DataConverter.GetInst().e( f0 + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * f1 * 0.01f ); // 원본 강화치 + 공격력 * 강화지 * 0.01
                    string health = col[i].transform.GetComponent<MobController>().SendHitFunc(col[i].transform.GetComponent<MobController>().view.viewID, sString, p_ctr.apply3()); // dmgType
                    if (health.Length > 0) {
                        float healF = DataConverter.GetInst().d_float(health) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100; // 힐량 = 입은 대미지 * 힐량
                        if (healF > 0) {
                            p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healF));
                        }
                    }
                    col[i].GetComponent<MobController>().SendHitSoundFunc(col[i].GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "1", 6);
                }
            }
        }
    }
}

/// <summary>
/// Skill 2. Normal mode heals the caster at once; with skin3Active it enables a trigger field that
/// damages, heals by part of the damage, and shortens skill 1's cooldown on marked targets.
/// </summary>
public class ps_19_2 : MonoBehaviour
{
    PlayerController p_ctr;
    /// <summary>
    /// obj is the empowered visual and coll the trigger box. Both stay off unless sound turns them
    /// on in empowered mode, which is the only way OnTriggerEnter can run.
    /// </summary>
    public GameObject obj;
    public BoxCollider coll;

    /// <summary>
    /// Runs on the caster's client only. A player or an Object entering the box takes damage, heals
    /// the caster by a share of that damage and, if marked, shortens skill 1's cooldown.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        if (!p_ctr.view.isMine) { return; }
        if (col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing) {
            if ((col.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)) {
                // A target counts as marked when its GameObject is in p_19's passiveList; the
                // whole list is scanned.
                bool isPassive = false;
                for (int i = 0; i < p_ctr.GetComponent<p_19>().passiveList.Count; i++) {
                    if (p_ctr.GetComponent<p_19>().passiveList[i] == col.gameObject) {
                        isPassive = true;
                    }
                }
                int skillIndex = 2; // 스킬별 강화
                string[] tSplit;
                float f0 = 0;
                string sString;
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    // Column sv0[2] with the level from sManager[3], using the same entry rule as
                    // the other skill paths.
                    f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                } else {
                    f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);
                }
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
                float f1 = 0;
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                } else {
                    f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);
                }

                sString = DataConverter.GetInst().e(f0 + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * f1 * 0.01f); // 원본 강화치 + 공격력 * 강화지 * 0.01
                string health = col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, sString, 1, p_ctr.apply3()); // dmgType
                if (health.Length > 0) {
                    float healF = DataConverter.GetInst().d_float(health) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100; // 힐량 = 입은 대미지 * 힐량
                    if (healF > 0) {
                        p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healF));
                    }
                }
                col.GetComponent<PlayerController>().SendHitSoundFunc(col.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "2", 2);

                if (isPassive) {
                    // sv4[2] gives the seconds taken off skill 1's timer, picked by the same level
                    // rule.
                    tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[skillIndex]), ",");
                    float coolTimeF = 0;
                    if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                        coolTimeF = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                    } else {
                        coolTimeF = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[skillIndex]), ",")[0]);
                    }
                    // The cut applies only while skill 1 is still cooling down. With sTImer 8 s in
                    // the future and coolTimeF 3, it becomes 5 s ahead. A cut larger than the time
                    // left makes the skill ready at once; a finished timer is left unchanged.
                    if(PhotonNetwork.time < p_ctr.skill[1].sTImer) { // 패시브 적중시 스킬 쿨감
                        p_ctr.skill[1].sTImer = p_ctr.skill[1].sTImer - coolTimeF;
                    }
                }
            }
        }
        // Checked on its own, without the room-state or team tests; each tag is handled by its own
        // branch.
        if (col.CompareTag("Object")) {
            bool isPassive = false;
            for (int i = 0; i < p_ctr.GetComponent<p_19>().passiveList.Count; i++) {
                if (p_ctr.GetComponent<p_19>().passiveList[i] == col.gameObject) {
                    isPassive = true;
                }
            }
            int skillIndex = 2;
            string[] tSplit;
            float f0 = 0;
            string sString;
            tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
            if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
            } else {
                f0 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",")[0]);
            }
            tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",");
            float f1 = 0;
            if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
            } else {
                f1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[skillIndex]), ",")[0]);
            }

            sString = DataConverter.GetInst().e(f0 + DataConverter.GetInst().d_float(p_ctr.cur_d2()) * f1 * 0.01f); // 원본 강화치 + 공격력 * 강화지 * 0.01
            string health = col.transform.GetComponent<MobController>().SendHitFunc(col.transform.GetComponent<MobController>().view.viewID, sString, p_ctr.apply3()); // dmgType
            if (health.Length > 0) {
                float healF = DataConverter.GetInst().d_float(health) * DataConverter.GetInst().d_float(p_ctr.status[6].value[0]) / 100; // 힐량 = 입은 대미지 * 힐량
                if (healF > 0) {
                    p_ctr.SendHealFunc(p_ctr.view.viewID, DataConverter.GetInst().e(healF));
                }
            }
            col.GetComponent<MobController>().SendHitSoundFunc(col.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "S", "2", 2);

            if (isPassive) {
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[skillIndex]), ",");
                float coolTimeF = 0;
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    coolTimeF = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[skillIndex]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) - 1]);
                } else {
                    coolTimeF = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv4[skillIndex]), ",")[0]);
                }
                if (PhotonNetwork.time < p_ctr.skill[1].sTImer) { // 패시브 적중시 스킬 쿨감
                    p_ctr.skill[1].sTImer = p_ctr.skill[1].sTImer - coolTimeF;
                }
            }
        }
    }

    /// <summary>
    /// Resets the visual and the trigger on every enable, so a pooled effect never starts with a
    /// live damage box.
    /// </summary>
    void OnEnable() {
        if (p_ctr == null) { p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>(); }
        Invoke("sound", 0.05f);
        obj.active = false;
        coll.enabled = false;
    }

    /// <summary>
    /// Also switched off on disable, so nothing stays visible or keeps triggering after the effect
    /// is hidden.
    /// </summary>
    void OnDisable() {
        obj.active = false;
        coll.enabled = false;
    }

    void sound() {
        // The mode is read at 0.05 s. Normal mode is a self-heal with no trigger; empowered mode
        // turns on the visual and the damage box.
        if (!p_ctr.GetComponent<p_19>().skin3Active) {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s2[0], transform.position, 1);

            if (p_ctr.view.isMine) {
                int skillIndex = 2;
                string[] tSplit;
                float f0 = 0;
                string sString;
                tSplit = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[skillIndex]), ",");
                if (tSplit.GetLength(0) > 1) { // 스킬별 강화
                    // The heal's level comes from sManager[2], the same index as the column
                    // skillIndex.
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

                // The heal uses the caster's cur_d() as its stat. Example: f0 = 50, f1 = 40 and a
                // stat of 200 give 50 + 200 * 40 * 0.01 = 130.
                sString = DataConverter.GetInst().e( f0 + DataConverter.GetInst().d_float(p_ctr.cur_d()) * f1 * 0.01f ); // 원본 강화치 + 힐량 * 강화지 * 0.01
                p_ctr.SendHealFunc(p_ctr.view.viewID, sString);

                // Broadcasts the heal effect at the effect's x/z to all clients through the p_19
                // view.
                p_ctr.GetComponent<p_19>().photonView.RPC("SendSkill_2_hit", PhotonTargets.All, transform.position.x, transform.position.z);
            }
            obj.active = false;
            coll.enabled = false;
        } else {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[19].s2[1], transform.position, 1);
            obj.active = true;
            coll.enabled = true;
        }
    }
}
