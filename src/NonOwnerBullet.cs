/*
 * Moves a pooled bullet straight along its local forward axis and damages each enemy player or
 * object tagged "Object" it passes through. Each activation starts a 0.55 second timer, and the
 * bullet goes back to pool slot 2 of Weapon when that timer ends or when a remover from another
 * team touches it. Damage comes from skill row 1 of the local player's table entry and is sent
 * only by the client whose view owns Weapon.Character. A hit does not end the bullet, so one
 * bullet can hit several targets during its lifetime.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class NonOwnerBullet : MonoBehaviour
{
	public PlayerSkillController2 Weapon;
	public bool hasHit = false;
    public float speed = 10.0f;
	
	void OnTriggerEnter(Collider coll)
    {

		// A remover whose source team differs from the shooter's stops the bullet early, with
		// sound clip and particle type 2.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Weapon.Character.team)
		{
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();	
		}	
		// Players are hit only if they are not the local character and the room state is Playing.
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing)
		{
			// A target on TeamSide.none counts as an enemy of everyone; otherwise its team must
			// differ from the local player's team.
			if(coll.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)
			{
				if(Weapon != null && Weapon.Character.view.isMine){
					int index = 1;
					// sv0 gives base damage and sv1 the multiplier for status[1]; when a list has
					// more than one value, the level in sManager[1], counted from 1, picks the
					// entry.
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
					// Example: base 15, status[1] 60 and sv1 100 give 15 + 60 × 100 × 0.01 = 75.
					string value = DataConverter.GetInst().e(damage_ + (DataConverter.GetInst().d_float(Weapon.Character.status[1].value[0])*min_*0.01f));	
					string heal = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, value, 1, this.Weapon.Character.apply3());	
					
					if(heal.Length > 0)
					{
						// Example: a returned 120 with status[6] 25 heals the shooter 120 × 25 /
						// 100 = 30; zero or less sends no heal.
						float ff = DataConverter.GetInst().d_float(heal) * DataConverter.GetInst().d_float(Weapon.Character.status[6].value[0]) / 100f;
						
						if(ff > 0 )
							this.Weapon.Character.SendHealFunc(this.Weapon.Character.view.viewID, DataConverter.GetInst().e(ff));
					}
					
					// The string argument "1" matches the skill index used for the damage lookup.
					coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Weapon.Character.PlayerInfo[0]), "S", "1", 1);
				}
			}
		}
		else if(coll.CompareTag("Object"))
		{
			// Objects skip the room-state and team checks that players go through.
			if(Weapon != null && Weapon.Character.view.isMine)
			{
				int index = 1;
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
				string value = DataConverter.GetInst().e(damage_ + (DataConverter.GetInst().d_float(Weapon.Character.status[1].value[0])*min_*0.01f));	
				// Mob hits use the same damage value but pass no extra numeric argument.
				string heal = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, value, this.Weapon.Character.apply3());
				
				if(heal.Length > 0)
				{
					float ff = DataConverter.GetInst().d_float(heal) * DataConverter.GetInst().d_float(Weapon.Character.status[6].value[0]) / 100f;
					
					if(ff > 0 )
						this.Weapon.Character.SendHealFunc(this.Weapon.Character.view.viewID, DataConverter.GetInst().e(ff));
				}
				
				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Weapon.Character.PlayerInfo[0]), "S", "1", 1);
			}
		}
	}
	
    private void OnEnable()
    {
        // OnEnable runs on each activation from the pool, so every reuse gets a fresh 0.55 second
        // lifetime; at speed 10 that is about 5.5 units of travel.
        Invoke("removeObj", 0.55f);
    }
	
	void Update()
    {
        // Translate works in local space, so the bullet keeps the heading it was spawned with.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);	
    }
	
	void removeObj()
	{
		hasHit = false;
		// Cancelling here drops the pending lifetime timer when a remover ends the bullet early,
		// so that timer does not fire on the next use of this pooled object.
		CancelInvoke("removeObj");
		Weapon.pool[2].bulletPool.RemoveItem(gameObject);
	}
}
