using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character 22's skill 0 wave when not mounted (CharacterSkills2.SendSkill_0 takes it from pool[0]
/// 1.5 ahead of the caster). It flies forward, and on the caster's client it hits each enemy player
/// or Object it passes once with skill row 0, healing the caster by status[6] percent of the damage.
/// It goes back to p_22.pool[0] when its time runs out.
/// </summary>
public class Skill0Bullet2 : MonoBehaviour {
	public CharacterSkills2 p_22;
	public float speed = 10f;
	private List<GameObject> hitList = new List<GameObject>();

	void OnTriggerEnter(Collider coll) {
		// An enemy team's remover destroys the wave.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != p_22.p_ctr.team) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();
			return;
		}
		// Only the caster's client deals damage, and each target is hit once per wave.
		if(p_22 == null || !p_22.p_ctr.view.isMine || hitList.Contains(coll.gameObject)) {
			return;
		}
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
			// Team 0 is hostile to everyone; otherwise only other teams are hit.
			if(coll.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.GetComponent<PlayerController>().team) {
				hitList.Add(coll.gameObject);
				string damage = SkillRow.Damage(p_22.p_ctr, 0);
				string dealt = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, damage, 1, p_22.p_ctr.apply3());
				SkillRow.Heal(p_22.p_ctr, dealt);
				coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_22.p_ctr.PlayerInfo[0]), "A", string.Empty, 1);
			}
		}else if(coll.CompareTag("Object")) {
			hitList.Add(coll.gameObject);
			string damage = SkillRow.Damage(p_22.p_ctr, 0);
			string dealt = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, damage, p_22.p_ctr.apply3());
			SkillRow.Heal(p_22.p_ctr, dealt);
			coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_22.p_ctr.PlayerInfo[0]), "A", string.Empty, 1);
		}
	}

	void OnEnable() {
		hitList.Clear();
		// 0.3 s at 10 units per second: the wave covers 1.5 to 4.5 units ahead of the caster.
		Invoke("removeObj", 0.3f);
	}

	void Update() {
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	void removeObj() {
		CancelInvoke("removeObj");
		p_22.pool[0].bulletPool.RemoveItem(gameObject);
	}
}
