/*
 * Drives a pooled projectile that steers toward hitPosition every frame and deals skill damage
 * only when it touches the Transform stored in target. Damage is worked out and sent only on the
 * client whose view owns Weapon.Character, so other clients just see it fly and disappear. A
 * player or an object tagged "Object" is hit through its controller's SendHitFunc, and a non-empty
 * string returned by that call is scaled into a heal for the shooter. Each contact with target
 * sets hasHit and returns the bullet to pool slot 3 of Weapon after 0.1 seconds.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class HomingBullet2 : MonoBehaviour
{
	/// <summary>
	/// Only contact with this Transform gets past the early return in OnTriggerEnter; other
	/// colliders reach only the remover check.
	/// </summary>
	public Transform target;
	/// <summary>
	/// The point the bullet turns toward and flies at in Update; while it is null, Update hands the
	/// object back to the pool instead of moving it.
	/// </summary>
	public Transform hitPosition;
	public PlayerSkillController2	Weapon;
	/// <summary>
	/// Set on the first contact with target, so a second trigger in the 0.1 second window before
	/// removal sends no more damage.
	/// </summary>
	public bool hasHit = false;
	public float speed = 10.0f;
	
	void OnTriggerEnter(Collider coll)
	{
		// A remover from another team cancels the bullet with a sound clip and particle type 2,
		// before the target test below runs.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Weapon.Character.team)
		{
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();
		}	
		
		if(coll.transform != target)
			return;
		if(hasHit)
			return;
		// The local player's own character is not damaged; such a target fails the Object test
		// too, and the bullet is still removed below.
		if(coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine)
		{
			if(Weapon != null &&Weapon.Character.view.isMine)
			{
				int index = 2;
				// Table entry picked by the local player's PlayerInfo[0], skill row 2: sv0 holds
				// base damage as comma-separated values, one per level.
				string[] skilldata = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[index]), ",");
				float damage_ = 0;	
				// With several entries the level in sManager[2], counted from 1, picks one; e.g.
				// "10,20,30" at level 2 gives 20. A single entry is used at every level.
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
				// Damage is base + status[1] × sv1 value × 0.01; e.g. base 20, status[1] 80 and
				// sv1 50 give 20 + 40 = 60, encoded with e() before sending.
				string value = DataConverter.GetInst().e(damage_ + (DataConverter.GetInst().d_float(Weapon.Character.status[1].value[0])*min_*0.01f));	
				string heal = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, value, 1, this.Weapon.Character.apply3());	
				
				if(heal.Length > 0)
				{
					// The shooter is healed status[6] percent of the returned amount; e.g. 200
					// with status[6] 10 gives 20. A result of zero or less sends nothing.
					float ff = DataConverter.GetInst().d_float(heal) * DataConverter.GetInst().d_float(Weapon.Character.status[6].value[0]) / 100f;
					
					if(ff > 0 )
						this.Weapon.Character.SendHealFunc(this.Weapon.Character.view.viewID, DataConverter.GetInst().e(ff));
				}
				
				coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Weapon.Character.PlayerInfo[0]), "S", "2", 2);
			}
		}
		else if(coll.CompareTag("Object"))
		{
			if(Weapon != null && Weapon.Character.view.isMine)
			{
				int index = 2;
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
				// Same computation as the player branch, but the mob call takes no extra numeric
				// argument.
				string heal = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, value, this.Weapon.Character.apply3());
				
				if(heal.Length > 0)
				{
					float ff = DataConverter.GetInst().d_float(heal) * DataConverter.GetInst().d_float(Weapon.Character.status[6].value[0]) / 100f;
					
					if(ff > 0 )
						this.Weapon.Character.SendHealFunc(this.Weapon.Character.view.viewID, DataConverter.GetInst().e(ff));
				}
				
				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, Convert.ToInt32(Weapon.Character.PlayerInfo[0]), "S", "2", 2);
				
			}
		}
		
		// Runs for every contact with target, whether or not damage was sent.
		Invoke("removeObj", 0.1f);
		hasHit = true;
	}
	void Update()
    {
		if(hitPosition != null)
		{
			// Turning before each step bends the path as hitPosition moves; the step is speed ×
			// deltaTime, e.g. 10 × 0.02 = 0.2 units per frame.
			transform.LookAt(hitPosition);
        	transform.Translate(Vector3.forward * speed * Time.deltaTime);	
		}
        else{
			if(Weapon != null)
				Weapon.pool[3].bulletPool.RemoveItem(gameObject);
		}
    }
	void removeObj()
	{
		hasHit = false;
		// Clearing hasHit before returning to pool slot 3 lets the reused object register a new
		// hit.
		Weapon.pool[3].bulletPool.RemoveItem(gameObject);
	}
}
