/*
 * Spawns an area skill's effects on every client around a target. When the component is enabled,
 * the owning client finds enemy players and tagged objects within 2.5 units of target and
 * broadcasts one SendSkill_3 RPC per hit. Each client then resolves the view ID back to a
 * transform and attaches a pooled effect from slot 2 of skillPool, adding a slot 3 effect at the
 * position of the primary target.
 */
using UnityEngine;

public class AreaSkillEffect : Photon.MonoBehaviour {

	PlayerController playerController;
	public PlayerSkills7 skillPool;
	public Transform target;

	void OnEnable () {
		if(playerController == null)
		{
			// Cached on first enable; the PlayerController is expected three levels up the
			// hierarchy.
			playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
		}

		if(skillPool == null)
		{
			skillPool = playerController.GetComponent<PlayerSkills7>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[6].s3[0],transform.position,1);
		// Only the owner with a target runs the area check, so each hit is broadcast once rather
		// than by every client.
		if(playerController.view.isMine && target != null)
		{
			skill_excute();
		}
	}

	void skill_excute()
	{
		Collider[] cols = Physics.OverlapSphere(target.transform.position, 2.5f);
		foreach (Collider c in cols) 
		{
			bool check = false;
			// check marks the collider that is the skill's own target, so receivers add the extra
			// slot 3 effect only there.
			if(c.transform == target)
			{
				check = true;
			}
			if(c.transform.tag == "player" && !c.transform.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing)
			{
				// A player with team none counts as hostile to everyone; otherwise the team must
				// differ from the local player's.
				if(c.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != c.transform.GetComponent<PlayerController>().team)
				{
					photonView.RPC("SendSkill_3",PhotonTargets.All, 1,c.GetComponent<PlayerController>().view.viewID,check);
				}
			}
			else if(c.transform.tag == "Object")
			{
				photonView.RPC("SendSkill_3",PhotonTargets.All, 2,c.GetComponent<MobController>().view.viewID,check);
			}
		}
	}

	[PunRPC]
	void SendSkill_3(int targetType,int target,bool check,PhotonMessageInfo info)
	{
		// A null result, such as a view ID no longer present on this client, skips the effect
		// entirely.
		Transform targetTransform = findTarget(targetType, target);
		if(targetTransform != null)
		{
			if(skillPool.pool[2].bulletPool == null)
			{
				skillPool.pool[2].bulletPool = new MemoryPool ();
			}

			GameObject obj = skillPool.pool[2].bulletPool.NewItem(skillPool.bullet[2]);
			
			if(targetTransform.CompareTag("player"))
			{
				obj.transform.parent = targetTransform.GetComponent<PlayerController>().rootObj.transform;
			}
			else if(targetTransform.CompareTag("Object"))
			{
				obj.transform.parent = targetTransform.GetComponent<MobController>().rootObj.transform;
			}
			obj.transform.localPosition = Vector3.zero;
			obj.GetComponent<BulletController2>().p_6 = skillPool;
			obj.GetComponent<BulletController2>().target = targetTransform;

            if(check)
            {
            
				if(skillPool.pool[3].bulletPool == null)
				{
					skillPool.pool[3].bulletPool = new MemoryPool ();
				}
				
				GameObject obj_ = skillPool.pool[3].bulletPool.NewItem(skillPool.bullet[3]);
				obj_.transform.position = targetTransform.position;
            }
		}
	}

	Transform findTarget(int targetType,int target)
	{
		// Type 1 searches players and only accepts those whose owner is active, type 2 searches
		// objects; any other type returns null, and when several match the last one scanned wins.
		Transform obj = null;
		if(targetType == 1)
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("player");
			for(int i = 0;i<objs.GetLength(0);i++)
			{
				PlayerController p = objs[i].GetComponent<PlayerController>();
				if(p.view.isOwnerActive && p.view.viewID == target)
				{
					obj = objs[i].transform;
				}
			}
		}
		else if(targetType == 2)
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Object");
			for(int i = 0;i<objs.GetLength(0);i++)
			{
				MobController p = objs[i].GetComponent<MobController>();
				if(p.view.viewID == target)
				{
					obj = objs[i].transform;
				}
			}
		}
		return obj;
	}
}
