/*
 * Homing projectile like HomingProjectile, but its damage is the shooter's raw status[1] value,
 * with no table lookup, particle or crowd control. It follows hitPosition, acts only on contact
 * with target, and returns to pool slot 0 after a 0.1 second delay, a 3 second lifetime, or a null
 * hitPosition.
 */
using UnityEngine;

public class StatusProjectile : MonoBehaviour {
    public Transform target;
    public Transform hitPosition;
    public CharacterSkills skill;
	public float speed = 10f;

	public bool hasHit;

	void OnTriggerEnter(Collider coll) {

		if (coll.CompareTag ("remover") && coll.GetComponent<TargetedBullet> ().Source.Controller.team != skill.Controller.team) {
			AudioSource.PlayClipAtPoint (GameManager.GetInst ().effectChar [10].s1 [1], transform.position, 1f);
			GameManager.GetInst ().FuncAddParticle (2, transform.position, true);
			removeObj ();
		}



		if (coll.transform != target)
			return;


		if (hasHit)
			return;

		if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController> ().view.isMine) {
			if (this.skill != null && this.skill.Controller.view.isMine) {
				// The status[1] value is sent as is, without the base-plus-percentage formula the
				// other projectiles use.
				string p2_dmg = this.skill.Controller.status[1].value[0];

				string p1_viewID = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, p2_dmg, 1, this.skill.Controller.apply3());
				if (p1_viewID.Length > 0) { // 데미지가 들어갔을 경우에 흡혈이 되어야 한다.
					float lifeSteal = (DataConverter.GetInst().d_float(p1_viewID) * DataConverter.GetInst().d_float(this.skill.Controller.status[6].value[0])) / 100f;
					if (lifeSteal > 0)
						this.skill.Controller.SendHealFunc(this.skill.Controller.view.viewID, DataConverter.GetInst().e(lifeSteal));
				}




				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.skill.Controller.PlayerInfo[0]), "A", "", 1);//사운드 플레이
			}
		}
		else if (coll.CompareTag ("Object")) {

			if (this.skill != null && this.skill.Controller.view.isMine) {
				string p2_dmg = this.skill.Controller.status[1].value[0];

				string p1_viewID = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, p2_dmg, this.skill.Controller.apply3());
				if (p1_viewID.Length > 0) { // 데미지가 들어갔을 경우에 흡혈이 되어야 한다.
					float lifeSteal = (DataConverter.GetInst().d_float(p1_viewID) * DataConverter.GetInst().d_float(this.skill.Controller.status[6].value[0])) / 100f;
					if (lifeSteal > 0)
						this.skill.Controller.SendHealFunc(this.skill.Controller.view.viewID, DataConverter.GetInst().e(lifeSteal));
				}


				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.skill.Controller.PlayerInfo[0]), "A", "", 1);//사운드 플레이
			}
		}

		// Reached for any contact with target, on every client, whether or not a hit was sent.
		Invoke ("removeObj", 0.1f);
		hasHit = true;
	}

	void OnEnable() {
		// Lifetime of 3 seconds per activation.
		Invoke ("removeObj", 3.0f);
	}


	void Update() {
		if(hitPosition != null) {
			transform.LookAt(hitPosition);
			transform.Translate(Vector3.forward * speed * Time.deltaTime);    
        } else {
            if (this.skill != null) {
                removeObj();
            }
            
        }
    }


	/// <summary>
	/// Clears hasHit and returns the object to pool slot 0, then cancels pending removeObj calls so
	/// a timer left from this activation cannot fire after reuse.
	/// </summary>
	void removeObj() {
		hasHit = false;

		this.skill.pool[0].bulletPool.RemoveItem (gameObject);

		CancelInvoke ("removeObj");
	}



}
