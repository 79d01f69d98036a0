/*
 * Moves a pooled projectile forward each frame and decides what its trigger contacts do. An
 * opposing "remover" collider plays an effect and returns it to the pool at once. A "player" or
 * "Object" collider, on the client that owns p_19's controller, receives damage built from table
 * values for the local player and scaled by distance travelled, then a possible heal and a
 * "SendPassive" RPC follow. Each hit sets hit and schedules removeObj after 0.1 s, while OnEnable
 * schedules it after 0.6 s as a lifetime limit.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class pb_19_0 : MonoBehaviour
{
	/// <summary>
	/// Supplies the owning controller, its team and the pool; it must be assigned before any
	/// trigger or removeObj call.
	/// </summary>
	public p_19 p_19;
	/// <summary>
	/// Lets only the first player or Object contact count during the 0.1 s before removal.
	/// </summary>
	private bool hit = false;
	public float speed = 10;

	/// <summary>
	/// Vector3.zero marks the start point as not yet recorded.
	/// </summary>
	private Vector3 initPos = Vector3.zero;
	
	void OnTriggerEnter(Collider coll) {
		// A trigger can arrive before the first Update, so the start point is also captured here;
		// otherwise distance would be measured from the origin.
		if(initPos == Vector3.zero) {
			initPos = transform.position;
		}

		if(coll.CompareTag("remover")) {
			// This check runs before the hit flag, so a remover from the other team still removes
			// a projectile that has already hit.
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != p_19.Controller.team) {
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1],transform.position, 1f);
				GameManager.GetInst().FuncAddParticle(2,transform.position,true);
				removeObj();
			}
		}
	
		if(hit == true) return;

		// The shooter's own controller is excluded.
		if(coll.CompareTag("player") && p_19.Controller != coll.GetComponent<PlayerController>()) 
		{

			// Only the owning client computes and sends damage, so a hit is applied once; hit and
			// removal below still happen on every client.
			if(p_19 != null && p_19.Controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
				// A team 0 target is always hit; otherwise the target's team must differ from the
				// local player's.
				if(coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {
					int num = 0;
					// With several comma-separated entries, the one at sManager[0] minus one is
					// used, so the level counts from 1; "10,15,20" at level 2 gives 15. A single
					// entry is used whatever the level.
					string[] splitValue = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",");
					float tempbaseAtk = 0;
					if(splitValue.GetLength(0)>1)	tempbaseAtk = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1 ]);
					else tempbaseAtk = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[0]);
					splitValue = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",");
					float tempweight = 0;
					if(splitValue.GetLength(0)>1)	tempweight = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1 ]);
					else tempweight = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[0]);


					// One plus half the distance travelled, capped at 3: 2 units gives 2, 6 units
					// gives 4, which is clamped to 3.
					float distanceW = (1 + Vector3.Distance(initPos, transform.position)*0.5f);
					if(distanceW > 3) distanceW = 3;
					// Base plus status[1] times weight percent, times the distance factor: base
					// 10, status 50, weight 20 and factor 2 give (10 + 10) * 2 = 40.
					string damage = DataConverter.GetInst().e((tempbaseAtk + DataConverter.GetInst().d_float(p_19.Controller.status[1].value[0])*tempweight*0.01f)*distanceW);

					// The returned string, if not empty, is scaled by status[6] as a percent and
					// sent back as a heal: 40 with 30 gives 12.
					string tempmana = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID , damage, 1, p_19.Controller.apply3());
					
					if(tempmana.Length > 0){
						float tempmanaf = DataConverter.GetInst().d_float(tempmana) * DataConverter.GetInst().d_float(p_19.Controller.status[6].value[0]) / 100;
						if(tempmanaf > 0) {

							p_19.Controller.SendHealFunc(p_19.Controller.view.viewID , DataConverter.GetInst().e(tempmanaf));
						}
					}

					coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID , System.Convert.ToInt32(p_19.Controller.PlayerInfo[0]), "S" , "0",1);
					
					
					// The first RPC argument is 1 for a player target and 2 for an Object target.
					p_19.photonView.RPC("SendPassive", PhotonTargets.All, 1 , coll.GetComponent<PlayerController>().view.viewID);
				}	
			}

			// Set outside the ownership check so every copy of the projectile stops and removes
			// itself.
			hit = true;
			Invoke("removeObj",0.1f);
		}

		else if(coll.CompareTag("Object")) 
		{
			// Object targets skip the room state and team checks but use the same damage formula.
			if(p_19 != null && p_19.Controller.view.isMine) {
				int num = 0;
				string[] splitValue = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",");
				float tempbaseAtk = 0;
				if(splitValue.GetLength(0)>1)	tempbaseAtk = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1 ]);
				else tempbaseAtk = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]),",")[0]);
				splitValue = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",");
				float tempweight = 0;
				if(splitValue.GetLength(0)>1)	tempweight = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1]);
				else tempweight = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]),",")[0]);
				
				float distanceW = (1 + Vector3.Distance(initPos, transform.position)*0.5f);
				if(distanceW > 3) distanceW = 3;
				string damage = DataConverter.GetInst().e((tempbaseAtk + DataConverter.GetInst().d_float(p_19.Controller.status[1].value[0])*tempweight*0.01f)*distanceW);
				
				string tempmana = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID , damage, p_19.Controller.apply3());
				
				if(tempmana.Length > 0){
					float tempmanaf = DataConverter.GetInst().d_float(tempmana) * DataConverter.GetInst().d_float(p_19.Controller.status[6].value[0]) / 100;
					if(tempmanaf > 0) {

						p_19.Controller.SendHealFunc(p_19.Controller.view.viewID , DataConverter.GetInst().e(tempmanaf));
					}
				}
				
				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID , System.Convert.ToInt32(p_19.Controller.PlayerInfo[0]), "S" , "0",1);
								
				p_19.photonView.RPC("SendPassive", PhotonTargets.All, 2 , coll.GetComponent<MobController>().view.viewID);
			}

			hit = true;
			Invoke("removeObj",0.1f);
		}
	}

	private void OnEnable() {
		// Fallback lifetime, so a projectile that never hits still returns to the pool.
		Invoke("removeObj",0.6f);
		hit = false;
		
		// Pooled objects are reused, so the start point is cleared for the next flight.
		initPos = Vector3.zero;
	}

	private void OnDisable() {
		// Cancels pending removals so an object already back in the pool is not removed again by
		// an old timer.
		CancelInvoke("removeObj");
	}

	/// <summary>
	/// initPos is reset to zero on enable and taken from the first Update or trigger, so the distance is
	/// measured from where the projectile was when it started moving.
	/// </summary>
	private void Update() 
	{
		if(initPos == Vector3.zero) {
			initPos = transform.position;
		}
		// Moves along its local forward axis at speed units per second, independent of frame rate.
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	void removeObj() {
		// Returns the object to p_19.pool[1] instead of destroying it.
		p_19.pool[1].bulletPool.RemoveItem(gameObject);
	}
}
