using UnityEngine;

/// <summary>
/// Character 22's skill 0 hook while mounted (CharacterSkills2.SendSkill_0_1 takes it from pool[1]
/// and lists it in s0List under num). A line runs from the hook to linePosition[1], the caster's
/// anchor. The hook flies forward; when it touches an enemy player or Object on the caster's client
/// it sends SendSkill_0_1_hit, which sets target on every client. From then on the hook sticks to
/// the target until SendSkill_0_1_remove deals the damage and calls removeObj().
/// </summary>
public class Skill0TrackingBullet : MonoBehaviour {
	public CharacterSkills2 p_22;
	public Transform target;
	/// <summary>
	/// Ends of the line: 1 is the caster's anchor (s0Position of its skin); end 0 is this hook itself.
	/// </summary>
	public Transform[] linePosition = new Transform[2];
	public int num;
	public LineRenderer line;
	public float speed = 10f;
	private bool hitsw = false;

	void OnTriggerEnter(Collider coll) {
		// An enemy team's remover cuts the hook off.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != p_22.p_ctr.team) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();
			return;
		}
		// The hook catches one target, and only the caster's client decides which.
		if(hitsw || target != null || p_22 == null || !p_22.p_ctr.view.isMine) {
			return;
		}
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
			// Team 0 is hostile to everyone; otherwise only other teams are caught.
			if(coll.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.GetComponent<PlayerController>().team) {
				hook();
				p_22.photonView.RPC("SendSkill_0_1_hit", PhotonTargets.All, 1, coll.GetComponent<PlayerController>().view.viewID, num);
			}
		}else if(coll.CompareTag("Object")) {
			hook();
			p_22.photonView.RPC("SendSkill_0_1_hit", PhotonTargets.All, 2, coll.GetComponent<MobController>().view.viewID, num);
		}
	}

	/// <summary>
	/// Stops the flight. The pull comes 1.8 s after the hit; if SendSkill_0_1_remove never arrives
	/// the hook goes back to the pool after 3 s.
	/// </summary>
	void hook() {
		hitsw = true;
		CancelInvoke("removeObj");
		Invoke("removeObj", 3f);
	}

	void OnEnable() {
		hitsw = false;
		// 0.4 s at 10 units per second: a little beyond the 3 unit target search of the skill.
		Invoke("removeObj", 0.4f);
	}

	void Update() {
		if(target != null) {
			// On the other clients the target arrives through SendSkill_0_1_hit.
			if(!hitsw) {
				hook();
			}
			if(target.CompareTag("player")) {
				transform.position = target.GetComponent<PlayerController>().rootObj.position;
			}else if(target.CompareTag("Object")) {
				transform.position = target.GetComponent<MobController>().rootObj.transform.position;
			}
		}else if(!hitsw) {
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
		line.SetPosition(0, transform.position);
		line.SetPosition(1, linePosition[1].position);
	}

	public void removeObj() {
		CancelInvoke("removeObj");
		p_22.s0List.Remove(this);
		p_22.pool[1].bulletPool.RemoveItem(gameObject);
	}
}
