/*
 * Works like the first bullet type, but reports hits with the sound arguments "S" and "2" and
 * returns itself to the shooter's second pool. Each frame it flies toward hitPosition, and it
 * reacts only to its own target or to enemy remover blockers. The shooter's owning client sends
 * damage, the percentage heal and the sound through the controller that matches the collider's
 * tag. HasHit and a delayed removeObj stop a hit from being counted twice.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class BulletHitTwo : MonoBehaviour
{
    /// <summary>
    /// Trigger events from any other transform are ignored, except for the remover check, which
    /// runs first.
    /// </summary>
    public Transform target;
    /// <summary>
    /// This is the steering point. A null value makes Update return the bullet to pool slot 1.
    /// </summary>
    public Transform hitPosition;
    public PlayerSkills7 Shooter;
    /// <summary>
    /// This guard is true from the first handled hit until removeObj resets it.
    /// </summary>
    public bool HasHit;
    public float speed = 10f;
    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("remover"))
        {
            // A blocker fired by the shooter's team is ignored. A blocker from any other team
            // removes this bullet with a sound and a particle.
            if(coll.GetComponent<TargetedBullet>().Source.Controller.team != Shooter.Controller.team)
            {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], this.gameObject.transform.position, 1);
                GameManager.GetInst().FuncAddParticle(2, this.gameObject.transform.position, true);
                removeObj();
            }            
        }
        if (coll.transform != target)
        {
            return;
        }
        if (HasHit == true)
        {
            return;
        }
        if (coll.CompareTag("player"))
        {
            // No hit is sent when the struck player is owned by this client.
            if (!coll.GetComponent<PlayerController>().view.isMine)
            {
                if (Shooter != null)
                {
                    // The hit is reported only from the shooter's own client, so other clients do
                    // not repeat the damage.
                    if (Shooter.Controller.view.isMine)
                    {
                        string pos = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, Shooter.Controller.status[1].value[0], 1,Shooter.Controller.apply3());
                        // A non-empty hit result converts into a heal of result × status[6] / 100.
                        // For example, 50 and 20 give 10. Heals of zero or below are not sent.
                        if (pos.Length > 0)
                        {
                            float heal = DataConverter.GetInst().d_float(pos) * DataConverter.GetInst().d_float(Shooter.Controller.status[6].value[0]) / 100f;
                            if (heal > 0)
                            {
                                Shooter.Controller.SendHealFunc(Shooter.Controller.view.viewID, DataConverter.GetInst().e(heal));
                            }
                        }
                        target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Shooter.Controller.PlayerInfo[0]), "S", "2", 1);
                    }
                }
            }
        }
        else if (coll.CompareTag("Object"))
        {
            if (Shooter != null)
            {
                if (Shooter.Controller.view.isMine)
                {
                    string pos = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, Shooter.Controller.status[1].value[0],Shooter.Controller.apply3());
                    if (pos.Length > 0)
                    {
                        float heal = DataConverter.GetInst().d_float(pos) * DataConverter.GetInst().d_float(Shooter.Controller.status[6].value[0]) / 100f;
                        if (heal > 0)
                        {
                            Shooter.Controller.SendHealFunc(Shooter.Controller.view.viewID, DataConverter.GetInst().e(heal));
                        }
                    }
                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Shooter.Controller.PlayerInfo[0]), "S", "2", 1);
                }
            }
        }
        

        // The 0.3 s delay keeps the bullet alive briefly. Setting HasHit stops repeat hits in that
        // window.
        Invoke("removeObj", 0.3f);
        HasHit = true;
    }
    // Update is called once per frame
    void Update()
    {
        if(hitPosition != null)
        {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            if(Shooter != null)
            {
                // Slot 1 is this bullet type's pool. A null hitPosition returns the bullet on
                // every frame.
                Shooter.pool[1].bulletPool.RemoveItem(this.gameObject);
            }
        }
    }
    void removeObj()
    {
        // The flag is reset so a pooled instance starts its next flight able to hit.
        HasHit = false;
        Shooter.pool[1].bulletPool.RemoveItem(this.gameObject);
    }
}
