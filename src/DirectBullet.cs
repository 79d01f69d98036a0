/*
 * A pooled projectile flies straight along its local forward axis, plays a launch sound after 0.1
 * seconds, and goes back to pool slot 0 of its SkillController one second after each enable. On
 * trigger contact with a remote player or an object tagged "Object", only the client that owns the
 * shooter does anything. That client reads two comma-separated table strings and picks the entry
 * for the local player's skill level. It sends the combined damage, heals the shooter from the
 * value the hit call returns, and then sends a hit sound and a crowd-control effect.
 */
using UnityEngine;

public class DirectBullet : MonoBehaviour {
    /// <summary>
    /// Must be assigned before the one-second removal fires, because removeObj reads
    /// Source.pool[0]; the remover check also compares projectiles by Source.gameObject.
    /// </summary>
    public SkillController Source;
    /// <summary>
    /// Units per second along local forward, applied each frame in Update.
    /// </summary>
    public float speed = 10;

    void OnTriggerEnter(Collider coll) {
        // A hit on another source's projectile tagged "remover" whose team differs from the
        // shooter's removes this one. The checks below still run in the same call.
        if(coll.CompareTag("remover") && coll.transform.GetComponent<TargetedBullet>().Source.gameObject != Source.gameObject && coll.GetComponent<TargetedBullet>().Source.Controller.team != Source.Controller.team) {
            // Sound and particle play at the projectile's own position before it returns to the
            // pool.
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);
            
            removeObj();
        }

		// Only players this client does not own can be hit, so a shooter cannot damage its own
		// player object.
		if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController> ().view.isMine) {
			// Damage is sent only from the shooter's owning client and only while the room is in
			// the Playing state; other clients seeing the same collision skip it.
			if (Source != null && Source.Controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
                
                // Team 0 counts as hittable by everyone; otherwise the target's team is compared
                // with the local player's team.
                if(coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {
                    // Index 0 selects the first skill slot in sv0, sv1 and sManager.
                    int i = 0;
                    // Table row is chosen by the local player's character index PlayerInfo[0]; the
                    // decoded string is split on commas into per-level values.
                    string[] damageArr = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
                    float damageValue = 0f;

                    // A multi-value string is indexed by the 1-based skill level, so "10,15,20" at
                    // level 2 gives 15; a single value such as "10" is used at any level.
                    if(damageArr.GetLength(0) > 1) {
                        damageValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        damageValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",")[0]);
                    }

                    // sv1 follows the same pattern and gives the percentage that scales status[1].
                    damageArr = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
                    float damageValue2 = 0f;

                    if(damageArr.GetLength(0) > 1) {
                        damageValue2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
                    }
                    else
                    {
                        damageValue2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
                    }

                    // For example, base 15, status[1] of 200 and sv1 value 50 give 15 + 200 * 50 *
                    // 0.01 = 115; the result is encoded with e before sending.
                    string value = DataConverter.GetInst().e(damageValue + (DataConverter.GetInst().d_float(Source.Controller.status[1].value[0]) * damageValue2 * 0.01f));
                    // The returned string is empty when there is nothing to heal from; otherwise
                    // it is decoded as a float below.
                    string hp = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, value, 1, Source.Controller.apply3());

                    if(hp.Length > 0) {
                        // Heal is the returned value times status[6] percent, so 100 with
                        // status[6] of 10 heals 10; zero or negative results send nothing.
                        float healValue = DataConverter.GetInst().d_float(hp) * DataConverter.GetInst().d_float(Source.Controller.status[6].value[0]) / 100f;

                        if(healValue > 0f) Source.Controller.SendHealFunc(Source.Controller.view.viewID, DataConverter.GetInst().e(healValue));
                    }

                    coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Source.Controller.PlayerInfo[0]), "S", "0", 6);

                    // type_1 is sent with an empty extra argument.
                    coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, string.Empty);
                }
			}
		}
		else if(coll.CompareTag ("Object") && Source != null && Source.Controller.view.isMine) {
			int i = 0;
			string[] damageArr = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
			float damageValue = 0f;

			if (damageArr.GetLength (0) > 1) {
				damageValue = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [DataConverter.GetInst ().d_int (GameManager.GetInst ().LocalPlayerController.sManager [i]) - 1]);
			} 
			else
			{
				damageValue = System.Convert.ToSingle (System.Text.RegularExpressions.Regex.Split (DataConverter.GetInst ().d_string (TableManager.GetInst ().ciList [System.Convert.ToInt32 (GameManager.GetInst ().LocalPlayerController.PlayerInfo [0])].sv0 [i]), ",") [0]);
			}

			damageArr = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
			float damageValue2 = 0f;

			if(damageArr.GetLength(0) > 1) {
				damageValue2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
			}
			else
			{
				damageValue2 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",")[0]);
			}

			string value = DataConverter.GetInst().e(damageValue + (DataConverter.GetInst().d_float(Source.Controller.status[1].value[0]) * damageValue2 * 0.01f));
			// Unlike the player call, the mob hit takes no type argument before the apply3 result.
			string hp = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, value, Source.Controller.apply3());

			if(hp.Length > 0) {
				float healValue = DataConverter.GetInst().d_float(hp) * DataConverter.GetInst().d_float(Source.Controller.status[6].value[0]) / 100f;

				if(healValue > 0f) Source.Controller.SendHealFunc(Source.Controller.view.viewID, DataConverter.GetInst().e(healValue));
			}

			coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Source.Controller.PlayerInfo[0]), "S", "0", 6);

			coll.transform.GetComponent<MobController>().SendccFunc(coll.transform.GetComponent<MobController>().view.viewID, ccType.type_1, string.Empty);
		}
    }

	void OnEnable() {
        // Both timers restart on every enable, so a reused pooled instance gets a fresh one-second
        // life.
        Invoke("removeObj", 1);
        Invoke("sound", 0.1f);
    }
	private void sound()
	{
		AudioSource.PlayClipAtPoint (GameManager.GetInst ().effectChar [10].s0[7], transform.position, 1);
	}
    // Update is called once per frame
    void Update () {
        // Translate moves in local space, so the direction set at spawn stays fixed.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    private void removeObj() {
        // Cancelling stops a hit-triggered removal from being followed by the timed one a second
        // later.
        CancelInvoke("removeObj");
        Source.pool[0].bulletPool.RemoveItem(gameObject);
    }
}
