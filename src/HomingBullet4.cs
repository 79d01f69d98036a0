/*
 * A pooled homing projectile that turns toward hitPosition each frame and moves forward at speed.
 * It returns itself to the shooter's pool when hitPosition is gone, two seconds after being
 * enabled, or shortly after touching its target. On contact with its target, only the copy whose
 * shooter's view is locally owned works out damage from table rows for the local player's
 * character. It sends that damage to a player or mob controller and may send a heal back to the
 * shooter. hasHit blocks repeat hits until removeObj clears it for reuse.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class HomingBullet4 : MonoBehaviour {

	public Transform target;
	public Transform hitPosition;
	public CharacterSkills shooter;
	public bool hasHit;
	public float speed = 10f;

	void OnTriggerEnter(Collider coll) 
	{
		// A remover from a team other than the shooter's destroys the bullet, and the checks
		// below still run.
		if(coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != shooter.Controller.team)
		{
			// Plays an effect clip and a particle at the bullet's own position before it is
			// pooled.
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();
		}


		// Colliders other than the assigned target are ignored, and the bullet keeps flying.
		if( coll.transform != target)
			return;


		// 이미 쳤다면 돌아감
		if ( hasHit == true )
			return;


		// Only targets whose view is not locally owned take damage. A locally owned player target
		// skips straight to removal.
		if (coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine)
		{
			// Other clients reach only the delayed removal, so the hit and heal messages come from
			// the shooter's owner alone.
			if(shooter != null && shooter.Controller.view.isMine)
			{
				// n picks column 1 of sv0, sv1 and sManager.
				int n = 1;
				// The decoded entry is split on commas. With several values, the one at the
				// sManager level minus one is used, e.g. "10,20,30" at level 2 gives 20. A single
				// value is used whatever the level.
				string[] st = Regex.Split(DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[n]), ",");
				float damage = 0;
				if(st.GetLength(0) > 1)
				{
					damage = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[n]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[n])-1]);
				}else{
					damage = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[n]), ",")[0]);
				}

				st = Regex.Split(DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[n]), ",");
				float n_index = 0;
				if(st.GetLength(0) > 1)
				{
					n_index = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[n]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[n])-1]);
				}else{
					n_index = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[n]), ",")[0]);
				}


				// Damage is the base plus status[1] scaled by n_index percent, e.g. base 20,
				// status 50, n_index 40 gives 20 + 50 × 40 × 0.01 = 40. It is encoded before
				// sending.
				string d = DataConverter.GetInst().e(damage + DataConverter.GetInst().d_float(shooter.Controller.status[1].value[0]) * n_index * 0.01f);
				
				string rd = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, d, 1, shooter.Controller.apply3());
				
				// An empty reply sends no heal.
				if(rd.Length > 0)
				{
					// The heal is the reply value times status[6] percent, e.g. 40 × 10 / 100 = 4.
					// Zero or negative results send nothing.
					float hd = DataConverter.GetInst().d_float(rd) * DataConverter.GetInst().d_float(shooter.Controller.status[6].value[0]) / 100f;
					if(hd > 0)
					{
						shooter.Controller.SendHealFunc(shooter.Controller.view.viewID, DataConverter.GetInst().e(hd));
					}
				}
				
				
				target.gameObject.GetComponent<PlayerController>().SendHitSoundFunc(target.gameObject.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(shooter.Controller.PlayerInfo[0]), "S", "1", 2);
				
				GameManager.GetInst().FuncAddParticle(19, coll.GetComponent<PlayerController>().rootObj.transform.position, true);

			}

		}
		else if(coll.CompareTag("Object"))
		{
			// Mob targets use the same damage and heal calculation but go through MobController,
			// whose hit call takes no extra argument.
			if(shooter != null && shooter.Controller.view.isMine)
			{
				int n = 1;
				string[] st = Regex.Split(DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[n]), ",");
				float damage = 0;
				if(st.GetLength(0) > 1)
				{
					damage = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[n]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[n])-1]);
				}else{
					damage = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[n]), ",")[0]);
				}

				st = Regex.Split(DataConverter.GetInst().d_string( TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[n]), ",");
				float n_index = 0;
				if(st.GetLength(0) > 1)
				{
					n_index = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[n]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[n])-1]);
				}else{
					n_index = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[n]), ",")[0]);
				}

				string d = DataConverter.GetInst().e(damage + DataConverter.GetInst().d_float(shooter.Controller.status[1].value[0]) * n_index * 0.01f);
				
				string rd = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, d, shooter.Controller.apply3());
				
				if(rd.Length > 0)
				{
					float hd = DataConverter.GetInst().d_float(rd) * DataConverter.GetInst().d_float(shooter.Controller.status[6].value[0]) / 100f;
					if(hd > 0)
					{
						shooter.Controller.SendHealFunc(shooter.Controller.view.viewID, DataConverter.GetInst().e(hd));
					}
				}
				
				
				target.gameObject.GetComponent<MobController>().SendHitSoundFunc(target.gameObject.GetComponent<MobController>().view.viewID, Convert.ToInt32(shooter.Controller.PlayerInfo[0]), "S", "1", 2);
				
				GameManager.GetInst().FuncAddParticle(19, coll.GetComponent<MobController>().rootObj.transform.position, true);
			}
		}

		// Removal waits 0.1 seconds. Setting hasHit stops further trigger contacts in that window
		// from hitting again.
		Invoke("removeObj", 0.1f);
		hasHit = true;
	}


	void OnEnable () {
		// This caps the flight at two seconds. removeObj cancels this pending call, so a recycled
		// bullet is not removed early by a timer left over from its last use.
		Invoke("removeObj", 2f);
		Invoke("sound", 0.05f);
	}

	void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[16].s1[1], transform.position, 0.3f);
	}
	
	// Update is called once per frame
	void Update () {

		// When hitPosition is lost and a shooter exists, the bullet is pooled at once.
		if (hitPosition != null)
			{
				// Facing the goal before translating along local forward makes the bullet steer
				// toward it every frame.
				transform.LookAt(hitPosition);
				transform.Translate(Vector3.forward * speed * Time.deltaTime);
			}
			else
			{
				if(shooter != null)
				{
					removeObj();
				}
			}
		
	}

	void removeObj() 
	{
		CancelInvoke("removeObj");
		// Clearing hasHit lets the pooled object hit again when it is re-enabled.
		hasHit = false;
		shooter.pool[2].bulletPool.RemoveItem(gameObject);
	}
}
