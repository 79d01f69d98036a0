/*
 * Moves a pooled bullet straight ahead and ends it on its first hit against a player other than
 * its shooter or an object tagged "Object". Damage from skill row 0 is worked out and sent only by
 * the client that owns Weapon.Character, and each such hit also brings forward by 1.5 seconds
 * every one of the shooter's four skill timers that has not yet run out. A hit sets hasHit and
 * returns the bullet to pool slot 1 of Weapon after 0.1 seconds; otherwise the 0.55 second timer
 * started in OnEnable returns it. removeObj cancels pending removals and clears hasHit so the
 * pooled object can be reused.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class StraightBullet : MonoBehaviour
{
	public PlayerSkillController2 Weapon;
	/// <summary>
	/// Blocks further triggers between the first hit and the delayed removal, so only the first
	/// player or object touched is handled.
	/// </summary>
	public bool hasHit = false;
    public float speed = 10.0f;
	
	void OnTriggerEnter(Collider coll)
    {
		// A "remover" whose source team differs from the shooter's cancels this bullet. Every
		// collider with that tag must carry a TargetedBullet, or this line throws.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Weapon.Character.team)
		{
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
            removeObj();
		}	
    	if(hasHit)
			return;
		// The shooter's own character is skipped, so the bullet is not spent on its owner.
		if(coll.GetComponent<PlayerController>() == this.Weapon.Character)
			return;
	
		if(coll.CompareTag("player"))
		{
			// On other clients, or outside Playing, no damage is sent, but the bullet still sets
			// hasHit and is removed below.
			if(Weapon != null && Weapon.Character.view.isMine && GameManager.GetInst().roomState == roomState.Playing){
				// A target on TeamSide.none is always an enemy; otherwise its team must differ
				// from the local player's team.
				if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)
				{
					// Index 0 selects skill row 0 in sv0 and sv1 and level slot 0 in sManager.
					int index = 0;
					string[] skilldata = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
					float damage_ = 0;	
					// With several comma-separated values the level, counted from 1, picks one;
					// e.g. "5,8,12" at level 3 gives 12. A single value applies at every level.
					if(skilldata.GetLength(0) > 1)
						damage_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
					else
						damage_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
					
					skilldata = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
					float min_ = 0;	
					if(skilldata.GetLength(0) > 1)
						min_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
					else
						min_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
					
					// Example: base 12, status[1] 50 and sv1 40 give 12 + 50 × 40 × 0.01 = 32,
					// encoded with e() before sending.
					string value = DataConverter.GetInst().e(damage_ + (DataConverter.GetInst().d_float(Weapon.Character.status[1].value[0])*min_*0.01f));	
					string heal = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, value, 1, this.Weapon.Character.apply3());	
					
					if(heal.Length > 0)
					{
						// The shooter gets status[6] percent of the returned amount back; e.g. 80
						// with status[6] 5 heals 4. Zero or less sends nothing.
						float ff = DataConverter.GetInst().d_float(heal) * DataConverter.GetInst().d_float(Weapon.Character.status[6].value[0]) / 100f;
						
						if(ff > 0 )
							this.Weapon.Character.SendHealFunc(this.Weapon.Character.view.viewID, DataConverter.GetInst().e(ff));
					}
					
					// The string argument "0" matches the skill index used for the damage lookup.
					coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Weapon.Character.PlayerInfo[0]), "S", "0", 1);
				
					// ***** initSkillTimeFunc *********
					if(PhotonNetwork.time < Weapon.Character.skill[0].sTImer)
						Weapon.Character.skill[0].sTImer -= 1.5;
					// Each timer still ahead of PhotonNetwork.time moves 1.5 seconds earlier; e.g.
					// time 100 and sTImer 104 leave 102.5, while 100.5 becomes 99, already past.
					// Timers at or before the current time are left alone.
					if(PhotonNetwork.time < Weapon.Character.skill[1].sTImer)
						Weapon.Character.skill[1].sTImer -= 1.5;
					if(PhotonNetwork.time < Weapon.Character.skill[2].sTImer)
						Weapon.Character.skill[2].sTImer -= 1.5;				
					if(PhotonNetwork.time < Weapon.Character.skill[3].sTImer)
						Weapon.Character.skill[3].sTImer -= 1.5;			
				}
			}
			
			// Set even when no damage was sent, so a teammate also stops the bullet.
			hasHit = true;
			Invoke("removeObj", 0.1f);
		}
		else if(coll.CompareTag("Object"))
		{
			// Objects skip the room-state and team checks that players go through.
			if(Weapon != null && Weapon.Character.view.isMine)
			{
				int index = 0;
				string[] skilldata = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				float damage_ = 0;	
				if(skilldata.GetLength(0) > 1)
					damage_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					damage_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",")[0]);
				
				skilldata = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",");
				float min_ = 0;	
				if(skilldata.GetLength(0) > 1)
					min_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[index])-1]);
				else
					min_ = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[index]), ",")[0]);
				
				string value = DataConverter.GetInst().e(damage_ + (DataConverter.GetInst().d_float(this.Weapon.Character.status[1].value[0])*min_*0.01f));
				// Mob hits use the same damage value but pass no extra numeric argument.
				string heal = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, value, this.Weapon.Character.apply3());
				
				if(heal.Length > 0)
				{
					float ff = DataConverter.GetInst().d_float(heal) * DataConverter.GetInst().d_float(this.Weapon.Character.status[6].value[0]) / 100f;
					
					if(ff > 0 )
						this.Weapon.Character.SendHealFunc(this.Weapon.Character.view.viewID, DataConverter.GetInst().e(ff));
				}
				
				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Weapon.Character.PlayerInfo[0]), "S", "0", 1);
			
				// ***** initSkillTimeFunc *********
				if(PhotonNetwork.time < Weapon.Character.skill[0].sTImer)
					Weapon.Character.skill[0].sTImer -= 1.5;
				// Object hits shorten the timers in the same way as player hits.
				if(PhotonNetwork.time < Weapon.Character.skill[1].sTImer)
					Weapon.Character.skill[1].sTImer -= 1.5;
				if(PhotonNetwork.time < Weapon.Character.skill[2].sTImer)
					Weapon.Character.skill[2].sTImer -= 1.5;
				if(PhotonNetwork.time < Weapon.Character.skill[3].sTImer)
					Weapon.Character.skill[3].sTImer -= 1.5;	
			}
			
			// The 0.1 second delay is shorter than the 0.55 second lifetime timer, which removeObj
			// then cancels.
			hasHit = true;
			Invoke("removeObj", 0.1f);
		}
		
	}
    private void OnEnable()
    {
        // OnEnable runs on each activation from the pool, giving every reuse a fresh 0.55 second
        // lifetime.
        Invoke("removeObj", 0.55f);
    }
	
	void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);	
    }
	
	void removeObj()
	{
		// Cancelling first stops the lifetime timer, or a second scheduled removal, from firing
		// after the object has gone back to the pool.
		CancelInvoke("removeObj");
		hasHit = false;
		// Pool slot 1 of Weapon owns this bullet type.
		Weapon.pool[1].bulletPool.RemoveItem(gameObject);
	}
	

}
