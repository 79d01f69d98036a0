/*
 * Moves a pooled projectile level toward a point and resolves one hit on its assigned target,
 * either a remote player or an "Object"-tagged mob, when the caster's view is local. A hit sends
 * the status[1] value scaled by 1.383 as damage and heals the caster in proportion to that damage.
 * It then broadcasts a removal RPC tagged 1 for a player or 2 for a mob, plus SendSkill_1_passive
 * when sManager[1] is positive. removeObj returns the object to pool slot 2 and resets it for
 * reuse.
 */
using UnityEngine;

public class PassiveBulletController : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public PlayerSkills3 Skill;
	public bool HitHandled;
	public float speed = 10;

	void OnTriggerEnter(Collider coll){

		if (coll.CompareTag ("remover")) {
			{
				if (coll.GetComponent<TargetedBullet> ().Source.Controller.team != Skill.controller.team) {
					AudioSource.PlayClipAtPoint (GameManager.GetInst ().effectChar [10].s1 [1],
						transform.position, 1f);
					GameManager.GetInst ().FuncAddParticle (2, transform.position, true);
					removeObj ();
				}
			}
		}

		// Only the assigned target counts, and HitHandled stops repeat contacts before the delayed
		// removal runs.
		if (coll.transform != target)return;
		if (HitHandled)return;

		if (coll.CompareTag ("player")&&!coll.GetComponent<PlayerController> ().view.isMine) {

			if(Skill != null && Skill.controller.view.isMine){

				// The base value is decoded, scaled and re-encoded: a status value of 100 becomes
				// 138.3 before it is sent.
				string td =
					DataConverter.GetInst ().e (DataConverter.GetInst().d_float(Skill.controller.status [1].value [0])*1.383f);

				string TotalD = target.GetComponent<PlayerController> ().SendHitFunc (
					target.GetComponent<PlayerController> ().view.viewID,
					td, 1,Skill.controller.apply3 ());

				if (TotalD.Length > 0) {

					// Heal = damage * status[6] / 100, so 40 damage with a value of 25 gives 10;
					// nothing is sent when the result is not positive.
					float tempH = ((DataConverter.GetInst ().d_float (TotalD) * DataConverter.GetInst ().d_float (Skill.controller.status [6].value [0])) / 100f);

					if (tempH > 0f) {
						
						Skill.controller.SendHealFunc (
							Skill.controller.view.viewID,
							DataConverter.GetInst ().e (tempH)
						);
					}
				}

				target.GetComponent<PlayerController> ().SendHitSoundFunc (
					target.GetComponent<PlayerController> ().view.viewID,
					System.Convert.ToInt32 (Skill.controller.PlayerInfo [0]),
					"A", "", 3);
				
				// The leading 1 marks a player target here, matching the 2 sent for mobs below.
				Skill.photonView.RPC ("SendAttack_passive_remove",PhotonTargets.All,new object[]{ 1,target.GetComponent<PlayerController>().view.viewID});
			

				if (DataConverter.GetInst ().d_float (Skill.controller.sManager [1]) > 0f) {
					Skill.photonView.RPC ("SendSkill_1_passive", PhotonTargets.All, new object[]{ });
				}
			}

		}
		else if(coll.CompareTag("Object")&&Skill != null && Skill.controller.view.isMine) {
			

			string td =
				DataConverter.GetInst ().e (DataConverter.GetInst().d_float(Skill.controller.status [1].value [0])*1.383f);

			string TotalD = target.GetComponent<MobController> ().SendHitFunc (
				target.GetComponent<MobController> ().view.viewID, 
				td ,Skill.controller.apply3 ());

			if (TotalD.Length > 0) {

				float tempH = ((DataConverter.GetInst ().d_float (TotalD) * DataConverter.GetInst ().d_float (Skill.controller.status [6].value [0])) / 100f);

				if (tempH > 0f) {
					
					Skill.controller.SendHealFunc (
						Skill.controller.view.viewID,
						DataConverter.GetInst ().e (tempH)
					);
				}
			}

			target.GetComponent<MobController> ().SendHitSoundFunc (
				target.GetComponent<MobController> ().view.viewID,
				System.Convert.ToInt32 (Skill.controller.PlayerInfo [0]),
				"A", "", 3);
			

			Skill.photonView.RPC ("SendAttack_passive_remove",PhotonTargets.All,new object[]{ 2,target.GetComponent<MobController>().view.viewID});


			// The same follow-up RPC fires for mob hits when sManager[1] decodes to a value above
			// zero.
			if (DataConverter.GetInst ().d_float (Skill.controller.sManager [1]) > 0f) {
				Skill.photonView.RPC ("SendSkill_1_passive", PhotonTargets.All, new object[]{ });
			}

		}


		Invoke ("removeObj", 0.1f);
		HitHandled = true;

	}

	void OnEnable(){
		// Each activation starts a two-second lifetime, so a bullet that misses still returns to
		// the pool.
		Invoke ("removeObj",2f);
	}

	// Update is called once per frame
	void Update () {
		if(hitPosition != null){
			transform.LookAt(new Vector3(hitPosition.position.x, transform.position.y, hitPosition.position.z));
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
		}
		else if (Skill != null) { 
			removeObj();
		}
	}

	void removeObj(){
		HitHandled = false;
		// Slot 2 is this bullet's pool; clearing HitHandled and every pending removal readies the
		// object for its next flight.
		Skill.pool [2].bulletPool.RemoveItem(gameObject);
		CancelInvoke ("removeObj");
	}
}
