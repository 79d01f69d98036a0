using UnityEngine;

/// <summary>
/// Character 21's skill 3 barrier. SkillController6.SendSkill_3 takes it from GameManager.addPool[32],
/// places it on the ground 0.35 ahead of the caster and returns it after 8 s. The object carries the
/// trigger collider tagged "p21_3_board": while it is up, PlayerController.SendHitFunc and
/// MobController.SendHitFunc refuse any hit that would take a player or Object standing in it to
/// 20 % of its maximum or below, whoever they belong to.
/// </summary>
public class Skill3Effect : MonoBehaviour {
	/// <summary>
	/// The caster, set by SendSkill_3 after the pool hands this out.
	/// </summary>
	public SkillController6 p_21;

	void OnEnable() {
		Invoke("sound", 0.05f);
	}

	void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[21].s3[0], transform.position, 1);
	}
}
