/*
 * Drives a homing skill projectile and applies its hit. Update moves it toward hitPosition each
 * frame, and OnTriggerEnter reacts to hostile remover colliders and to its own target. On the
 * client that owns attackSkill, a hit computes damage from the caster's table values and skill
 * level, then sends the hit, a lifesteal heal and a hit sound, plus a crowd-control effect for
 * players. After the first target contact the bullet returns itself to pool slot 1 of attackSkill
 * after 0.3 seconds, and removeObj resets its hit flag so a reused instance starts fresh.
 */
using UnityEngine;

public class SkillBullet4 : MonoBehaviour
{
	public Transform target;
	public Transform hitPosition;
	public PlayerSkills8 attackSkill;
	/// <summary>
	/// Set on the first target contact to ignore further trigger events during the 0.3 second delay
	/// before pooling.
	/// </summary>
	public bool hasHit = false;

	public float speed = 10;

	void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("remover"))
		{
			// A remover from a team other than the caster's cancels this bullet with a sound
			// and a particle.
			if(coll.GetComponent<TargetedBullet>().Source.Controller.team != attackSkill.Control.team)
			{
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1],transform.position,1);
				GameManager.GetInst().FuncAddParticle(2,transform.position,true);
				// Execution continues below, where the target check returns unless this remover is
				// the target.
				removeObj();
			}
		}

		if(coll.transform != target)
		{
			return;
		}
		if(hasHit)
		{
			return;
		}
		if(coll.CompareTag("player"))
		{
			if(!coll.GetComponent<PlayerController>().view.isMine)
			{
				// Damage is computed only on the caster's client, so each hit is sent once; other
				// clients skip straight to the removal step.
				if(attackSkill != null && attackSkill.Control.view.isMine)
				{
					//공격력의 비례한 대미지
					int count = 0;
					string[] damageArray;
					float damage = 0;
					// Each table field is a comma list with one value per skill level, or a single
					// value for all levels; the level is read from sManager[0] and used minus one
					// as the index. For example, "10,20,30" at level 2 picks 20, and "15" gives 15
					// at any level.
					damageArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[count]), ",");
					
					if(damageArray.GetLength(0) > 1)
					{
						damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[count]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[count])-1]);
					}
					else
					{
						damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[count]), ",")[0]);
					}
					
					damageArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[count]), ",");
					
					float damageP = 0;
					if(damageArray.GetLength(0) > 1)
					{
						damageP = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[count]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[count])-1]);
					}
					else
					{
						damageP = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[count]), ",")[0]);
					}
					// Final damage adds the attack status scaled by the percentage damageP: with
					// damage 20, status[1] at 150 and damageP 40, the result is 20 + 150*40*0.01 =
					// 80, passed through e before sending.
					string damageF = DataConverter.GetInst().e(damage + DataConverter.GetInst().d_float(attackSkill.Control.status[1].value[0])*damageP*0.01f);
					string hitResult = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, damageF,1,attackSkill.Control.apply3());
					if(hitResult.Length > 0)
					{
						// A non-empty hit result triggers a heal of that amount times status[6]
						// percent, for example 80 with status[6] at 10 heals 8; zero or negative
						// amounts send nothing.
						float life = DataConverter.GetInst().d_float(hitResult)*DataConverter.GetInst().d_float(attackSkill.Control.status[6].value[0])/100;
						if(life > 0)
						{
							attackSkill.Control.SendHealFunc(attackSkill.Control.view.viewID, DataConverter.GetInst().e(life));
						}
					}
					target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(attackSkill.Control.PlayerInfo[0]), "A", "",1);
					
					// The sv2 value for the same level is sent as the strength of a type_2
					// crowd-control effect, which only players receive.
					damageArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[count]), ",");
					
					float damageX = 0;
					if(damageArray.GetLength(0) > 1)
					{
						damageX = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[count]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[count])-1]);
					}
					else
					{
						damageX = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[count]), ",")[0]);
					}
					target.transform.GetComponent<PlayerController>().SendccFunc(target.transform.GetComponent<PlayerController>().view.viewID, ccType.type_2, DataConverter.GetInst().e(damageX));
				}
			}
		}
		else if(coll.CompareTag("Object"))
		{
			// Objects use the same damage and heal rules, but there is no check on who owns the
			// target and no crowd-control step.
			if(attackSkill != null && attackSkill.Control.view.isMine)
			{
				//공격력의 비례한 대미지

				int count = 0;
				string[] damageArray;
				float damage = 0;
				damageArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[count]), ",");
				
				if(damageArray.GetLength(0) > 1)
				{
					damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[count]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[count])-1]);
				}
				else
				{
					damage = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[count]), ",")[0]);
				}
				
				damageArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[count]), ",");
				
				float damageP = 0;
				if(damageArray.GetLength(0) > 1)
				{
					damageP = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[count]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[count])-1]);
				}
				else
				{
					damageP = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[count]), ",")[0]);
				}

				string damageF = DataConverter.GetInst().e(damage + DataConverter.GetInst().d_float(attackSkill.Control.status[1].value[0])*damageP*0.01f);
				string hitResult = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, damageF,attackSkill.Control.apply3());
				if(hitResult.Length > 0)
				{
					float life = DataConverter.GetInst().d_float(hitResult)*DataConverter.GetInst().d_float(attackSkill.Control.status[6].value[0])/100;
					if(life > 0)
					{
						attackSkill.Control.SendHealFunc(attackSkill.Control.view.viewID, DataConverter.GetInst().e(life));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(attackSkill.Control.PlayerInfo[0]), "A", "",1);
			}
		}

		// Reached on the first contact with the target whether or not this client owns the skill,
		// so every client removes its copy of the bullet.
		Invoke("removeObj",0.3f);
		hasHit = true;
	}

	void Update()
	{
		if(hitPosition != null)
		{
	   		// Moves speed units per second, 10 by default, toward hitPosition and re-aims each
	   		// frame so it follows a moving point.
	   		transform.LookAt(hitPosition);
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
		else if(attackSkill != null)
		{
			// Without a hit position the bullet is returned to the pool at once.
			attackSkill.pool[1].bulletPool.RemoveItem (gameObject);
		}
	}

	void removeObj()
	{
		// Cleared before pooling so the next reuse can hit again.
		hasHit = false;
		attackSkill.pool[1].bulletPool.RemoveItem (gameObject);
	}
}
