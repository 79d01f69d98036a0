/*
 * Pooled projectile that moves flat toward hitPosition each frame and, on touching its target,
 * applies a networked hit from the owning skill's controller. Only the owner's client
 * (view.isMine) sends damage, heal-on-hit and hit-sound calls. An opposing-team "remover" despawns
 * it. Despawning goes through removeObj, which returns it to Skill's pool and cancels the 2-second
 * lifetime timer started in OnEnable.
 */
using UnityEngine;
using LitJson;


public class HomingBullet6 : MonoBehaviour {
	public Transform target, hitPosition;
	public PlayerSkills4  Skill;
	public bool HasHit,passive;
	public float speed=10;


	void OnTriggerEnter(Collider coll) {
		// This despawns the bullet but does not return, so the target checks below still run.
		if(coll.CompareTag("remover")&& coll.GetComponent<TargetedBullet>().Source.Controller.team!=Skill.controller.team ) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position,1f);
			GameManager.GetInst().FuncAddParticle(2, transform.position,true);
			removeObj();
		}


		if(coll.transform!=target){
			return;
		}
		// HasHit blocks a second trigger during the 0.1 s before delayed removal.
		if(HasHit == true) {
			return;
		}
		if(coll.CompareTag("player") && coll.GetComponent<PlayerController>().view.isMine==false){

			if(Skill!=null && Skill.controller.view.isMine) {
				string flow = Skill.controller.status[1].value[0];
				string hp = target.GetComponent<PlayerController>().SendHitFunc( target.GetComponent<PlayerController>().view.viewID, flow,1,Skill.controller.apply3());
				if (hp.Length > 0) {
					// Heals a percentage of the returned hp set by status[6]: 200 hp with 10 heals
					// 20.
					float amt=(DataConverter.GetInst().d_float(hp) * DataConverter.GetInst().d_float(Skill.controller.status[6].value [0])) / 100;
					if(amt>0) {
						this.Skill.controller.SendHealFunc(Skill.controller.view.viewID, DataConverter.GetInst().e(amt));
					}
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc( target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(Skill.controller.PlayerInfo[0]),"A",string .Empty,1);
				// Passive hits cut skill 2's remaining cooldown by 2 seconds on players and by 1
				// on objects.
				if (passive==true&&PhotonNetwork.time<this.Skill.controller.skill [2].sTImer) {
					this.Skill.controller.skill [2].sTImer-= 2;
				}
			}
		}
		else if(coll.CompareTag("Object") ){

			if(Skill!=null && Skill.controller.view.isMine) {
				string flow = Skill.controller.status[1].value[0];
				string hp = target.GetComponent<MobController>().SendHitFunc( target.GetComponent<MobController>().view.viewID, flow, Skill.controller.apply3());
				if (hp.Length > 0) {
					float amt=(DataConverter.GetInst().d_float(hp) * DataConverter.GetInst().d_float(Skill.controller.status[6].value [0])) / 100;
					if(amt>0) {
						this.Skill.controller.SendHealFunc(Skill.controller.view.viewID, DataConverter.GetInst().e(amt));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc( target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(Skill.controller.PlayerInfo[0]),"A",string .Empty,1);
				if (passive==true&&PhotonNetwork.time<this.Skill.controller.skill [2].sTImer) {
					this.Skill.controller.skill [2].sTImer-= 1;
				}
			}
		}
		Invoke("removeObj",0.1f);
		HasHit = true;
	}

	void OnEnable() {
		Invoke("removeObj",2);
	}
	void Update () {
		if(hitPosition!=null){
			// Aiming at a point at the bullet's own height keeps travel horizontal.
			transform.LookAt(new Vector3( hitPosition.position.x,transform.position.y,hitPosition.position.z));
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}else{
			// Removal needs Skill because removeObj returns the bullet to Skill's pool.
			if(Skill!=null)
				removeObj();
		}
	}
	void removeObj(){
		// Resetting HasHit lets a reused pooled instance hit again.
		HasHit = false;
		Skill.pool[0].bulletPool.RemoveItem(gameObject);
		CancelInvoke("removeObj");
	}
}
