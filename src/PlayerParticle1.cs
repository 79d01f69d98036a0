using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Character 25's skill 1 blast. PlayerSkills4.SendSkill_1_hit takes it from GameManager.addPool[46]
/// where PlayerBullet1 hit or ran out, and returns it after 1 s. Every client shows it; on the
/// caster's client it deals skill row 1 damage to each enemy player and Object within range and heals
/// the caster by status[6] percent of the damage.
/// </summary>
public class PlayerParticle1 : MonoBehaviour {
	public PlayerSkills4 p_25;
	public float range = 1.5f;

	void OnEnable() {
		// Deferred so that the position and p_25, set by SendSkill_1_hit after the pool hands this
		// out, are in place.
		Invoke("blast", 0.05f);
	}

	void blast() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[25].s1[0], transform.position, 1);

		if(p_25 != null && p_25.controller.view.isMine) {
			Collider[] c = Physics.OverlapSphere(transform.position, range);
			for(int i = 0; i < c.Length; i++) {
				if(c[i].CompareTag("player") && !c[i].transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing) {
					// Team 0 is hostile to everyone; otherwise only other teams are hit.
					if(c[i].transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != c[i].transform.GetComponent<PlayerController>().team) {
						string dealt = c[i].transform.GetComponent<PlayerController>().SendHitFunc(c[i].transform.GetComponent<PlayerController>().view.viewID, damageValue(), 1, p_25.controller.apply3());
						heal(dealt);
						c[i].transform.GetComponent<PlayerController>().SendHitSoundFunc(c[i].transform.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_25.controller.PlayerInfo[0]), "S", "1", 1);
					}
				}else if(c[i].CompareTag("Object")) {
					string dealt = c[i].transform.GetComponent<MobController>().SendHitFunc(c[i].transform.GetComponent<MobController>().view.viewID, damageValue(), p_25.controller.apply3());
					heal(dealt);
					c[i].transform.GetComponent<MobController>().SendHitSoundFunc(c[i].transform.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_25.controller.PlayerInfo[0]), "S", "1", 1);
				}
			}
		}
	}

	/// <summary>
	/// A skill table cell holds one value per skill level separated by commas, picked by the 1-based
	/// level in sManager[index], or one value for every level.
	/// </summary>
	float svValue(string cell, int index) {
		string[] list = Regex.Split(DataConverter.GetInst().d_string(cell), ",");
		if(list.GetLength(0) > 1) {
			return System.Convert.ToSingle(list[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index]) - 1]);
		}
		return System.Convert.ToSingle(list[0]);
	}

	/// <summary>
	/// Skill 1 damage: sv0[1] plus status[1] times sv1[1] percent (20 + 150 * 40 * 0.01 = 80).
	/// </summary>
	string damageValue() {
		int index = 1;
		float value0 = svValue(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index], index);
		float value1 = svValue(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index], index);
		return DataConverter.GetInst().e(value0 + DataConverter.GetInst().d_float(p_25.controller.status[1].value[0]) * value1 * 0.01f);
	}

	void heal(string dealt) {
		// An empty result means no damage was dealt, so nothing is healed.
		if(dealt.Length > 0) {
			float value = DataConverter.GetInst().d_float(dealt) * DataConverter.GetInst().d_float(p_25.controller.status[6].value[0]) / 100f;
			if(value > 0) {
				p_25.controller.SendHealFunc(p_25.controller.view.viewID, DataConverter.GetInst().e(value));
			}
		}
	}
}
