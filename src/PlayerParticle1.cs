using UnityEngine;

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
						string dealt = c[i].transform.GetComponent<PlayerController>().SendHitFunc(c[i].transform.GetComponent<PlayerController>().view.viewID, SkillRow.Damage(p_25.controller, 1), 1, p_25.controller.apply3());
						SkillRow.Heal(p_25.controller, dealt);
						c[i].transform.GetComponent<PlayerController>().SendHitSoundFunc(c[i].transform.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_25.controller.PlayerInfo[0]), "S", "1", 1);
					}
				}else if(c[i].CompareTag("Object")) {
					string dealt = c[i].transform.GetComponent<MobController>().SendHitFunc(c[i].transform.GetComponent<MobController>().view.viewID, SkillRow.Damage(p_25.controller, 1), p_25.controller.apply3());
					SkillRow.Heal(p_25.controller, dealt);
					c[i].transform.GetComponent<MobController>().SendHitSoundFunc(c[i].transform.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_25.controller.PlayerInfo[0]), "S", "1", 1);
				}
			}
		}
	}
}
