/*
 * Moves a pooled projectile forward every frame and handles what it touches. On a player or mob
 * hit, the owning client alone deals damage, heals the owner by a share of the returned amount and
 * sends the hit sound. The projectile goes back to owner.pool[0] 0.1 s after a hit or 0.5 s after
 * being enabled, whichever comes first. Touching an enemy-team "remover" removes it immediately
 * with a sound and a particle. hitDone makes only the first player or mob contact count.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;

public class Projectile2 : MonoBehaviour {
	/// <summary>
	/// Supplies the controller, the pool and s0Target; it must be set before the projectile is
	/// enabled, since removeObj returns the object through it.
	/// </summary>
	public PlayerSkills6 owner;
	
	/// <summary>
	/// Cleared in removeObj, so a reused pooled instance can hit again.
	/// </summary>
	public bool hitDone = false;
	
	/// <summary>
	/// Units per second along the local forward axis.
	/// </summary>
	public float speed = 10;
	
	void OnTriggerEnter(Collider coll){
		//remover
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != owner.Controller.team){
			// The remover's team is read through its TargetedBullet source; a remover of the same
			// team is ignored. This check comes before the hitDone test, so a remover still
			// destroys a projectile that has already hit.
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1],transform.position,1);
			GameManager.GetInst().FuncAddParticle(2,transform.position,true);
			
			removeObj();
		}
		//cool
		if(hitDone) return;
		// Passing through the owner's own collider neither hits nor removes the projectile.
		if(coll.GetComponent<PlayerController>() == owner.Controller) return;
		
		if(coll.CompareTag("player")){
			//catch
			if(owner != null && owner.Controller.view.isMine){
				
				// Players take damage only while the room is in the Playing state, and only if
				// they have no team or are on another team than the local player.
				if(GameManager.GetInst().roomState == roomState.Playing){
					//target 체크
					if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team){
						//dmAdd
						int w = 0;
						// Damage is the base value from sv0[0] plus attack stat status[1] times
						// sv1[0] percent, each table value chosen by skill level. For example,
						// base 50, attack 200 and 30 give 50 + 200 × 30 × 0.01 = 110.
						string[] list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[w]),",");
						
						float dm = 0;
						if(list.GetLength(0) > 1){
							dm = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[w]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[w])-1] );
						}else{
							dm = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[w]),",")[0] );
						}
						
						list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[w]),",");
						
						float dm2 = 0;
						if(list.GetLength(0) > 1){
							dm2 = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[w]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[w])-1] );
						}else{
							dm2 = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[w]),",")[0] );
						}
						
						string tdm = DataConverter.GetInst().e(((dm) + (DataConverter.GetInst().d_float((owner.Controller.status[1].value[0])) * dm2 * 0.01f))); 
						
						// The arguments 1 and owner.Controller.apply3() are passed through as they
						// are; the returned string is the encoded damage result, or empty.
						string op = coll.transform.GetComponent<PlayerController>().SendHitFunc(coll.transform.GetComponent<PlayerController>().view.viewID ,tdm , 1 , owner.Controller.apply3());
						
						// Heal equals the reported damage times status[6] percent: 110 with
						// status[6] at 10 heals 11. Nothing is sent when the result is zero or
						// less.
						if(op.Length > 0){
							float af = DataConverter.GetInst().d_float(op) * DataConverter.GetInst().d_float(owner.Controller.status[6].value[0]) / 100;
							
							if(af > 0){
								owner.Controller.SendHealFunc(owner.Controller.view.viewID ,DataConverter.GetInst().e(af));
							}
						}
						
						coll.transform.GetComponent<PlayerController>().SendHitSoundFunc(coll.transform.GetComponent<PlayerController>().view.viewID,Convert.ToInt32(owner.Controller.PlayerInfo[0]),"S","0",1);
						// Records the last player hit by the owner's projectile for the owning
						// skill class.
						owner.s0Target = coll.transform;
					}
				}
			}
			
			//bullet remove
			hitDone = true;
			// hitDone is set on every client, not just the owner, so each copy stops reacting
			// after its first player contact.
			Invoke("removeObj",0.1f);
		}
		else if(coll.CompareTag("Object")){	
			//catch
			if(owner != null && owner.Controller.view.isMine){
				//dmAdd
				int w = 0;
				// Mobs use the same damage and heal formula as players, but without the room-state
				// or team checks.
				string[] list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[w]),",");
				
				float dm = 0;
				if(list.GetLength(0) > 1){
					dm = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[w]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[w])-1] );
				}else{
					dm = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[w]),",")[0] );
				}
				
				list = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[w]),",");
				
				float dm2 = 0;
				if(list.GetLength(0) > 1){
					dm2 = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[w]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[w])-1] );
				}else{
					dm2 = Convert.ToSingle( Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[w]),",")[0] );
				}
				
				string tdm = DataConverter.GetInst().e(((dm) + (DataConverter.GetInst().d_float((owner.Controller.status[1].value[0])) * dm2 * 0.01f))); 
				
				string op = coll.transform.GetComponent<MobController>().SendHitFunc(coll.transform.GetComponent<MobController>().view.viewID ,tdm,owner.Controller.apply3());
				
				if(op.Length > 0){
					float af = DataConverter.GetInst().d_float(op) * DataConverter.GetInst().d_float(owner.Controller.status[6].value[0]) / 100;
					
					if(af > 0){
						owner.Controller.SendHealFunc(owner.Controller.view.viewID,DataConverter.GetInst().e(af));
					}
				}
				
				//audio
				coll.transform.GetComponent<MobController>().SendHitSoundFunc(coll.transform.GetComponent<MobController>().view.viewID,Convert.ToInt32(owner.Controller.PlayerInfo[0]),"S","0",1);
			}
			
			//bf 체크
			owner.s0Target = coll.transform;
			
			//bullet remove
			hitDone = true;
			// Unlike the player branch, s0Target here is set on every client.
			Invoke("removeObj",0.1f);
		}
	}
	
	void OnEnable(){
		// Gives each use a 0.5 s lifetime; removeObj cancels it if a hit comes first.
		Invoke("removeObj",0.5f);
	}
	
	void Update(){
		// Scaling by deltaTime keeps the speed independent of frame rate.
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
	
	void removeObj(){
		// Cancels any removal still pending from a hit or from the lifetime, so it cannot fire
		// after the object has been reused.
		CancelInvoke("removeObj");
		hitDone = false;
		owner.pool[0].bulletPool.RemoveItem(this.gameObject);
	}
}
