/*
 * Runs a pooled projectile that turns toward hitPosition every frame and deals damage only to the
 * collider assigned as its target. The damage is the owner's raw dps status value. Only the client
 * that owns the shooter sends the hit and the heal. After a hit, HasHit blocks repeats until the
 * object returns to the owner's bullet1 pool 0.1 seconds later. A 3-second lifetime and a missing
 * hitPosition also send it back.
 */
using UnityEngine;

public class HomingBullet3 : MonoBehaviour {
	public Transform target,hitPosition;
	public PlayerSkillController2 Owner;
	public bool HasHit;
	public float speed = 10;

	void OnTriggerEnter(Collider coll){
		
		if (coll.CompareTag ("remover")){
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.Character.team) {
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
				GameManager.GetInst().FuncAddParticle(2,transform.position,true);			
				removeObj();
			}
		}
		// Colliders other than the assigned target are ignored, and HasHit stops a second hit
		// during the 0.1-second delay before pooling.
		if (coll.transform != target)return;
		if (HasHit)return;

		if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController>().view.isMine) {
			if(Owner != null && Owner.Character.view.isMine){
				// The encoded dps string is passed straight to SendHitFunc as damage, with no
				// table scaling.
				string sumTotal = Owner.Character.status[(int)statusStruct.dps].value[0];
				sumTotal = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID,sumTotal,1,Owner.Character.apply3());
				if(sumTotal.Length>0){						
					float sumHeal = DataConverter.GetInst().d_float(sumTotal)*DataConverter.GetInst().d_float(Owner.Character.status[(int)statusStruct.onHp].value[0])/100f;
					if(sumHeal > 0) Owner.Character.SendHealFunc(Owner.Character.view.viewID,DataConverter.GetInst().e(sumHeal));
				} 					
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Owner.Character.PlayerInfo[0]), "A", string.Empty, 1);
			}
		}
		else if(coll.CompareTag("Object") && Owner != null && Owner.Character.view.isMine){
				string sumTotal = Owner.Character.status[(int)statusStruct.dps].value[0];
				sumTotal = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID,sumTotal,Owner.Character.apply3());
				if(sumTotal.Length>0){						
					float sumHeal = DataConverter.GetInst().d_float(sumTotal)*DataConverter.GetInst().d_float(Owner.Character.status[(int)statusStruct.onHp].value[0])/100f;
					if(sumHeal > 0) Owner.Character.SendHealFunc(Owner.Character.view.viewID,DataConverter.GetInst().e(sumHeal));
				} 					
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Owner.Character.PlayerInfo[0]), "A", string.Empty, 1);
		}

		// Any contact with the target, tagged or not, schedules removal and marks the bullet as
		// having hit.
		Invoke ("removeObj", 0.1f);
		HasHit = true;
	}
	void OnEnable(){
		Invoke ("removeObj", 3f);
	}
	void Update () {
		// LookAt re-aims every frame, so the bullet follows a moving hitPosition. Once that
		// reference is cleared, the bullet pools itself.
		if (hitPosition != null) {
			transform.LookAt(hitPosition);
			transform.Translate (Vector3.forward * speed * Time.deltaTime);		
		}else {
			if(Owner != null)removeObj();
		}
	}
	void removeObj(){ HasHit = false;
					      Owner.pool[(int)bulletMode.bullet1].bulletPool.RemoveItem(gameObject);
						  CancelInvoke("removeObj");
	}
}
