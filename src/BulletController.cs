/*
 * Flies a pooled projectile level toward a point and resolves one hit on its assigned target,
 * either a remote player or an "Object"-tagged mob. Damage, a heal proportional to that damage and
 * the hit sound are sent only when the caster's view is local. removeObj returns the object to
 * pool slot 0 after a hit, a remover, loss of its aim point or two seconds, and resets it for
 * reuse.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public PlayerSkills3 Skill;
	public bool HitHandled;
	public float speed = 10;

	void OnTriggerEnter(Collider coll){
		
		// A remover from a team other than the caster's destroys the bullet.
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

		if (coll.transform != target)return;
		// A second contact during the 0.1-second removal delay is ignored, so one bullet deals
		// damage once.
		if (HitHandled)return;

		if (coll.CompareTag ("player")&&!coll.GetComponent<PlayerController> ().view.isMine) {

			if(Skill != null && Skill.controller.view.isMine){
				
				string td = Skill.controller.status [1].value [0];

				string TotalD = target.GetComponent<PlayerController> ().SendHitFunc (
					target.GetComponent<PlayerController> ().view.viewID,
					td, 1,Skill.controller.apply3 ());

				if (TotalD.Length > 0) {

					// status[6] works as a percentage of the returned damage: 50 damage with a
					// value of 20 heals 50 * 20 / 100 = 10, and nothing is sent unless the result
					// is positive.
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
						"A", "", 1);
				
				
			}

		}
		else if(coll.CompareTag("Object")&&Skill != null && Skill.controller.view.isMine) {

			string td = Skill.controller.status [1].value [0];

			string TotalD = target.GetComponent<MobController> ().SendHitFunc (
				                target.GetComponent<MobController> ().view.viewID, td,Skill.controller.apply3 ());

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
				"A", "", 1);
		}

		Invoke ("removeObj", 0.1f);
		HitHandled = true;
	
	}

	void OnEnable(){
		// Each activation from the pool gets a two-second lifetime, so a bullet that never meets
		// its target still returns.
		Invoke ("removeObj",2f);
	}

	// Update is called once per frame
	void Update () {
		if(hitPosition != null){
			// Looking at the hit point at the bullet's own height keeps the flight level;
			// Translate then moves along the new forward direction at speed units per second.
			transform.LookAt(new Vector3(hitPosition.position.x, transform.position.y, hitPosition.position.z));
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
		}
		else if (Skill != null) { 
			removeObj();
		}
	}

	void removeObj(){
		HitHandled = false;
		Skill.pool [0].bulletPool.RemoveItem(gameObject);
		// Cancelling every pending removal stops a timer from an earlier flight from returning the
		// reused object too early.
		CancelInvoke ("removeObj");
	}
}
