/*
 * A pooled projectile flies level toward hitPosition each frame and reacts only when it touches
 * its assigned target. On the shooter's own client, it sends a hit to a player or mob, then heals
 * the shooter by a share of the returned value. An enemy "remover" collider cancels it. It returns
 * to the shooter's pool after a hit, after 3 seconds, or when hitPosition is lost.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public Transform target;
	public Transform hitPosition;
	public PlayerSkills2 Skill;
    public bool HasHit = false;
    public float speed = 10f;
	void OnTriggerEnter(Collider coll) {
        // Only a remover whose source is on a different team than the shooter cancels the bullet.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != Skill.Controller.team){

            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position);
            GameManager.GetInst().FuncAddParticle(2, transform.position,true);
            removeObj();
        }

     	// Any collider other than the assigned target is ignored.
     	if (coll.transform != target)
			return;
        // Blocks a second hit during the 0.1 s before the bullet returns to the pool.
        if (HasHit)return;
      
		if (coll.CompareTag("player") && !coll.GetComponent<PlayerController>().view.isMine)
		{
          
			// Only the shooter's owning client sends the hit, so damage is applied once across
			// clients.
			if (this.Skill != null && this.Skill.Controller.view.isMine)
			{
                string sValue = this.Skill.Controller.status[1].value[0]; // 마력값
                string sResult = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, sValue, 1, this.Skill.Controller.apply3() );

                if (sResult.Length > 0)
                {
                    // Heal is the returned value times stat 6 over 100, e.g. 200 × 15 / 100 = 30.
                    float fValue = DataConverter.GetInst().d_float(sResult) * DataConverter.GetInst().d_float(this.Skill.Controller.status[6].value[0]) / 100; // 흡혈 스텟
                    if (fValue > 0)
                    {
                        this.Skill.Controller.SendHealFunc(this.Skill.Controller.view.viewID, DataConverter.GetInst().e(fValue));
                    }
                }
                target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.Skill.Controller.PlayerInfo[0]), "A", "", 1);

            }
		}
        else if (coll.CompareTag("Object") )
        {
            if (this.Skill != null && this.Skill.Controller.view.isMine)
            {
                string sValue = this.Skill.Controller.status[1].value[0]; // 마력값
                string sResult = target.GetComponent<MobController>().SendHitFunc(
                    target.GetComponent<MobController>().view.viewID,
                    sValue,
                    this.Skill.Controller.apply3()
                );
                if (sResult.Length > 0)
                {
                    float fValue = DataConverter.GetInst().d_float(sResult) * DataConverter.GetInst().d_float(this.Skill.Controller.status[6].value[0]) / 100; // 흡혈 스텟
                    if (fValue > 0)
                    {
                        this.Skill.Controller.SendHealFunc(this.Skill.Controller.view.viewID, DataConverter.GetInst().e(fValue));
                    }
                }
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.Skill.Controller.PlayerInfo[0]), "A", "", 1);

            }
        }

        Invoke("removeObj", 0.1f);
        HasHit = true;
        
	}


    void OnEnable() {
        // Caps each bullet's lifetime at 3 seconds from activation.
        Invoke("removeObj", 3);
    }

    private void Update()
    {
        if (hitPosition != null)
        {
            // Keeping the bullet's own y makes it travel flat toward the target.
            transform.LookAt(new Vector3(hitPosition.position.x, transform.position.y, hitPosition.position.z));
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else if (this.Skill != null)
        {
            removeObj();
        }
    }

    void removeObj()
    {
        // Resets the flag so a reused bullet can hit again, and the cancel stops a pending return
        // from firing on the reused instance.
        HasHit = false;
        this.Skill.pool[0].bulletPool.RemoveItem(gameObject);
        CancelInvoke("removeObj");
    }
}
