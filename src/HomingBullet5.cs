/*
 * A pooled projectile flies level toward hitPosition each frame and reacts when it touches its
 * assigned target. On a hit, only the client that owns the skill reports the damage, heals the
 * owner from the damage dealt, and plays the hit sound. That client also raises that target's
 * stack entries, up to three, and broadcasts each change to all clients. An opposing team's
 * "remover" collider cancels the bullet with a sound and a particle effect. The bullet returns
 * itself to the owner's pool three seconds after enabling, when hitPosition is lost, or 0.1
 * seconds after a hit.
 */
using UnityEngine;

public class HomingBullet5 : MonoBehaviour {

    public Transform target;
    public Transform hitPosition;
    public SkillController6 OwnerSkill;
    public bool HasHit=false;
    public float speed = 10f;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("remover"))
        {
            // Only a remover fired by the other team cancels this bullet; same-team removers have
            // no effect here.
            if (coll.GetComponent<TargetedBullet>().Source.Controller.team != OwnerSkill.Controller.team)
            {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position);                
                GameManager.GetInst().FuncAddParticle(2, transform.position);
                removeObj();
            }
        }

        // Colliders other than the assigned target are ignored, so the bullet passes through other
        // players and objects.
        if (target != coll.transform)
            return;
        
        // HasHit blocks a second hit during the 0.1 second delay before removal.
        if (HasHit == true)
            return;


        if (coll.CompareTag("player"))
        {
            // Hits on the local client's own character are skipped, and only the skill owner's
            // client sends the hit, so each hit is reported by one client.
            if (!coll.GetComponent<PlayerController>().view.isMine)
            {
                if (OwnerSkill != null && OwnerSkill.Controller.view.isMine == true)
                {
                    string c = OwnerSkill.Controller.status[1].value[0];

                    string str = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, c, 1,OwnerSkill.Controller.apply3());
                    if (str.Length> 0)
                    {
                        // The heal is the returned damage times the owner's status[6] value,
                        // divided by 100; for example, 200 damage with 15 heals 30. Results of
                        // zero or below send nothing.
                        float f = DataConverter.GetInst().d_float(str) * DataConverter.GetInst().d_float(OwnerSkill.Controller.status[6].value[0]) / 100f;                        
                        if (f > 0f)
                        {
                            OwnerSkill.Controller.SendHealFunc(OwnerSkill.Controller.view.viewID, DataConverter.GetInst().e(f));
                        }                        
                    }
                
                    target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID,System.Convert.ToInt32(OwnerSkill.Controller.PlayerInfo[0]), "A");
                    for (int i = 0; i < OwnerSkill.stackList.Count; i++)
                    {
                        // Only entries that track this target and are below 3 are raised, so
                        // stacks cap at three.
                        if (OwnerSkill.stackList[i].stack < 3 && OwnerSkill.stackList[i].target == target)
                        {
                            OwnerSkill.stackList[i].stack++;
                            OwnerSkill.stackList[i].UpdateStackVisuals();
                            OwnerSkill.photonView.RPC("SendSkill_2_stack", PhotonTargets.All, OwnerSkill.stackList[i].code, OwnerSkill.stackList[i].stack);
                        }
                    }
                }	
            }
        }
        else if (coll.CompareTag("Object"))
        {
            if (OwnerSkill != null && OwnerSkill.Controller.view.isMine == true)
            {
                string c = OwnerSkill.Controller.status[1].value[0];
                
                string str = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, c,OwnerSkill.Controller.apply3());
                if (str.Length > 0)
                {
                    float f = DataConverter.GetInst().d_float(str) * DataConverter.GetInst().d_float(OwnerSkill.Controller.status[6].value[0]) / 100f;
                    if (f > 0f)
                    {
                        OwnerSkill.Controller.SendHealFunc(OwnerSkill.Controller.view.viewID, DataConverter.GetInst().e(f));
                    }
                }
                    
                target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID,System.Convert.ToInt32(OwnerSkill.Controller.PlayerInfo[0]), "A");
                for (int i = 0; i < OwnerSkill.stackList.Count; i++)
                {
                    if (OwnerSkill.stackList[i].stack < 3 && OwnerSkill.stackList[i].target == target)
                    {
                        OwnerSkill.stackList[i].stack++;
                        OwnerSkill.stackList[i].UpdateStackVisuals();
                        OwnerSkill.photonView.RPC("SendSkill_2_stack", PhotonTargets.All, OwnerSkill.stackList[i].code, OwnerSkill.stackList[i].stack);
                    }
                }
            }
        }

        // Removal is deferred briefly rather than done at once, and HasHit is set so that further
        // trigger calls in that window return early.
        Invoke("removeObj", 0.1f);
        HasHit = true;
    }

    private void OnEnable()
    {
        // Each activation from the pool starts a three second lifetime limit.
        Invoke("removeObj", 3f);
    }
    // Update is called once per frame
    void Update () {
	    if (hitPosition != null)
        {
            // The look point uses the bullet's own height, so the bullet turns only around the
            // vertical axis and keeps its altitude.
            transform.LookAt(new Vector3(hitPosition.position.x, transform.position.y, hitPosition.position.z));
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            // If the aim point disappears, the bullet goes back to the pool; without an owner
            // there is no pool to return it to.
            if (OwnerSkill != null)
            {
                removeObj();

            }
        }
	}

    void removeObj()
    {
        // Resetting HasHit and cancelling any pending removeObj calls prepares the pooled object
        // for reuse, so a delayed removal cannot fire during its next flight.
        HasHit = false;
        OwnerSkill.pool[0].bulletPool.RemoveItem(gameObject);
        CancelInvoke("removeObj");
    }
}
