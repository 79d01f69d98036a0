/*
 * Runs a pooled projectile that flies straight along its local forward axis and goes back to the
 * owner's bullet3 pool when an opposing interceptor catches it or 10 seconds pass. When it touches
 * a player who is not local or an "Object", only the client that owns the shooter computes the
 * skill3 damage. The damage comes from table values and the owner's dps status. That client sends
 * the hit to the target and heals the owner by the onHp percentage of the total the target
 * reports.
 */
using UnityEngine;

public class ForwardBullet : MonoBehaviour {
	public PlayerSkillController2 Owner;
	public bool HasHit;
	public float speed = 10;

	void OnTriggerEnter(Collider coll){
		
		// An interceptor destroys this bullet only when the interceptor's team differs from the
		// owner's team.
		if (coll.CompareTag ("remover")){
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.Character.team) {
				// The sound and particle play at the bullet's current position before it is
				// pooled, so the effect shows where the interception happened.
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
				GameManager.GetInst().FuncAddParticle(2,transform.position,true);			
				removeObj();
			}
		}
		else if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
			// A target with no team is always hittable; otherwise its team is compared with the
			// local player's team, not with the owner's.
			if((int)coll.transform.GetComponent<PlayerController>().team == (int)TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {			
				// Only the client that owns the shooting character sends the hit, so one collision
				// does not produce a hit from every client that sees it.
				if(Owner != null && Owner.Character.view.isMine){
					int s = (int)skillNum.skill3;
					// The sv0 entry for skill3 is read from the table row picked by the local
					// player's idx and decoded. A list such as "10,20,30" is indexed by the skill
					// level minus one, so level 2 gives 20; a single value is used as is.
					string[] sPower = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv0[s]),",");
					float tPower = 0;
					if(sPower.GetLength(0) > 1) tPower = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv0[s]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s])-1]);
					else tPower = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv0[s]),",")[0]);
					
					// The same lookup runs on sv1, giving the percentage of the owner's dps that
					// is added on top of the flat power.
					sPower = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv1[s]),",");
					float sPower1 = 0;
					if(sPower.GetLength(0) > 1) sPower1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv1[s]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s])-1]);
					else sPower1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv1[s]),",")[0]);			
					
					// Damage is flat power plus dps times the sv1 percentage; tPower 20, dps 100
					// and sPower1 50 give 20 + 50 = 70, which is encoded before sending.
					string t = DataConverter.GetInst().e(tPower + DataConverter.GetInst().d_float(Owner.Character.status[(int)statusStruct.dps].value[0])*sPower1*0.01f);
					string sumTotal = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID,t,1,Owner.Character.apply3());
					// An empty result from SendHitFunc means there is no total to heal from.
					if(sumTotal.Length>0){						
						// The heal is the reported total times onHp percent, so 70 with onHp 10
						// heals 7; zero or negative heals are not sent.
						float sumHeal = DataConverter.GetInst().d_float(sumTotal)*DataConverter.GetInst().d_float(Owner.Character.status[(int)statusStruct.onHp].value[0])/100f;
						if(sumHeal > 0) Owner.Character.SendHealFunc(Owner.Character.view.viewID,DataConverter.GetInst().e(sumHeal));
					} 					
					coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Owner.Character.PlayerInfo[0]), "S", "3", 2);
				}
			}
		}
		else if (coll.CompareTag ("Object")) {
			// Objects skip the team and room-state checks and go through the same damage formula
			// against MobController.
			if(Owner != null && Owner.Character.view.isMine){
				int s = (int)skillNum.skill3;
				string[] sPower = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv0[s]),",");
				float tPower = 0;
				if(sPower.GetLength(0) > 1) tPower = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv0[s]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s])-1]);
				else tPower = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv0[s]),",")[0]);
				
				sPower = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv1[s]),",");
				float sPower1 = 0;
				if(sPower.GetLength(0) > 1) sPower1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv1[s]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[s])-1]);
				else sPower1 = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[(int)pvPi.idx])].sv1[s]),",")[0]);			
				
				string t = DataConverter.GetInst().e(tPower + DataConverter.GetInst().d_float(Owner.Character.status[(int)statusStruct.dps].value[0])*sPower1*0.01f);
				string sumTotal = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID,t,Owner.Character.apply3());
				if(sumTotal.Length>0){						
					float sumHeal = DataConverter.GetInst().d_float(sumTotal)*DataConverter.GetInst().d_float(Owner.Character.status[(int)statusStruct.onHp].value[0])/100f;
					if(sumHeal > 0) Owner.Character.SendHealFunc(Owner.Character.view.viewID,DataConverter.GetInst().e(sumHeal));
				} 					
				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Owner.Character.PlayerInfo[0]), "S", "3", 2);
			}
		}
	}
	/// <summary>
	/// Each time the pooled object is re-enabled, a new 10-second lifetime starts.
	/// </summary>
	void OnEnable(){
		Invoke ("removeObj", 10f);
	}
	void Update () {
		// Translate works in local space, so the rotation set at spawn fixes the direction; speed
		// is in units per second.
		transform.Translate (Vector3.forward * speed * Time.deltaTime);
	}
	/// <summary>
	/// Cancelling the pending timer keeps an earlier lifetime call from pooling the object again
	/// after it has been reused.
	/// </summary>
	void removeObj(){ HasHit = false;
		CancelInvoke ("removeObj");
		Owner.pool[(int)bulletMode.bullet3].bulletPool.RemoveItem(gameObject);
	}
}
