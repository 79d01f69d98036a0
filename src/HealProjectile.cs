/*
 * A pooled heal projectile that flies level toward hitPosition. When the owning client sees it
 * touch its target tagged "player", it calls caster.s1_heal(). It then returns to caster.pool[4]
 * 0.1 s later, three seconds after activation, or at once when hitPosition is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using LitJson;

public class HealProjectile : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public SkillController6 caster;
	public bool hitDone;
	public float speed = 10;
	void OnTriggerEnter(Collider coll) {
		if(coll.transform != target) return;
		if(hitDone) return;
		// Unlike the damage projectiles, there is no remover check and the local player is not
		// excluded.
		if(coll.CompareTag("player")) {
			if(caster != null && caster.Controller.view.isMine) {
				caster.s1_heal();
			}
		}

		Invoke("removeObj",0.1f);
		hitDone = true;
	}
	
	void OnEnable() {
		Invoke("removeObj",3f);
	}
	
	void Update() {
		
		if(hitPosition != null) {
			transform.LookAt(new Vector3(hitPosition.position.x,transform.position.y,hitPosition.position.z));
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
		else {
			if(caster != null) removeObj();
		}
	}
	void removeObj() {

		hitDone = false;
		caster.pool[4].bulletPool.RemoveItem(gameObject);
		CancelInvoke("removeObj");
	}
}
