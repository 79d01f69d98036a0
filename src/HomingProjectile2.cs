/*
 * Steers a pooled shot toward a chosen point, turning only around the vertical axis, and reacts to
 * contact with the one transform set as its target. Only the client that controls the caster sends
 * the hit, a heal scaled from the hit's reply, and the hit sound. The shot then returns to pool
 * slot 0 of Owner a moment later. Each activation also starts a three-second fallback removal and
 * a delayed launch sound, and removeObj cancels whichever removal timer is still pending.
 */
using UnityEngine;

public class HomingProjectile2 : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// Steering point, kept separate from target: Update follows this transform, while
    /// OnTriggerEnter accepts a collision only with target.
    /// </summary>
    public Transform hitPosition;

    public SkillController4 Owner;

    /// <summary>
    /// Set after the first accepted hit so that repeat trigger events before the delayed removal do
    /// nothing; reset in removeObj for pool reuse.
    /// </summary>
    public bool HasHit = false;
    public float speed = 10.0f;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("remover"))
        {
            if (coll.GetComponent<TargetedBullet>().Source.Controller.team != Owner.playerController.team)
            {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1);
                GameManager.GetInst().FuncAddParticle(2, transform.position, true);
                removeObj();
            }
        }
        // Any collider other than the assigned target is ignored from here on, including other
        // players in the path.
        if (coll.transform != target)
        {
            return;
        }
        if (HasHit)
        {
            return;
        }

        if (coll.CompareTag("player"))
        {
            if (!coll.GetComponent<PlayerController>().view.isMine)
            {
                if (Owner != null)
                {
                    if (Owner.playerController.view.isMine)
                    {
                        string th = Owner.playerController.status[1].value[0];
                        // The raw status[1] string is passed straight in as the hit value. A
                        // non-empty reply is scaled by the status[6] percentage to get the heal: a
                        // reply converting to 200 with status[6] at 15 gives 200 * 15 / 100 = 30.
                        string returnV = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, th, 1, Owner.playerController.apply3());

                        if (returnV.Length > 0)
                        {
                            float returnF = DataConverter.GetInst().d_float(returnV) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100f;
                            if (returnF > 0)
                            {
                                Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(returnF));
                            }
                        }

                        target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(Owner.playerController.PlayerInfo[0]), "A", string.Empty, 1);
                    }
                }
            }
        }
        else if (coll.CompareTag("Object"))
        {
            if (Owner != null)
            {
                if (Owner.playerController.view.isMine)
                {
                    string th = Owner.playerController.status[1].value[0];
                    string returnV = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, th, Owner.playerController.apply3());

                    if (returnV.Length > 0)
                    {
                        float returnF = DataConverter.GetInst().d_float(returnV) * DataConverter.GetInst().d_float(Owner.playerController.status[6].value[0]) / 100f;
                        if (returnF > 0)
                        {
                            Owner.playerController.SendHealFunc(Owner.playerController.view.viewID, DataConverter.GetInst().e(returnF));
                        }
                    }


                    target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(Owner.playerController.PlayerInfo[0]), "A", string.Empty, 1);
                }
            }
        }
        // Removal waits 0.1 seconds, and HasHit blocks further contacts in that gap.
        Invoke("removeObj", 0.1f);
        HasHit = true;
    }

    void OnEnable()
    {
        Invoke("removeObj", 3f);
        Invoke("sound", 0.05f);
    }
    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].a[2], transform.position, 0.3f);
    }
    // Update is called once per frame
    void Update()
    {
        if (hitPosition != null)
        {
            // The look point keeps the shot's own y, so the shot turns only around the vertical
            // axis and does not climb or dive.
            transform.LookAt(new Vector3(hitPosition.position.x, transform.position.y, hitPosition.position.z));
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            // Once the steering point is gone, an owned shot returns itself to the pool. Without
            // an Owner nothing happens here, because removeObj reads Owner's pool.
            if (Owner != null)
            {
                removeObj();
            }
        }
    }
    void removeObj()
    {
        HasHit = false;
        Owner.pool[0].bulletPool.RemoveItem(gameObject);
        // This clears the fallback or post-hit timer, whichever has not fired yet, so it cannot
        // remove the object after the pool hands it out again.
        CancelInvoke("removeObj");
    }
}
