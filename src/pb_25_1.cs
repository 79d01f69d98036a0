/*
 * Projectile for p_25 slot 1. It moves forward each frame, and when it meets an enemy player, an
 * Object, or its 0.47 s lifetime, the owning client broadcasts SendSkill_1_hit with its position
 * and yaw to all clients. The projectile then returns to p_25.pool[2]; damage is not computed
 * here.
 */
using UnityEngine;

public class pb_25_1 : MonoBehaviour
{
    public p_25 p_25;
    /// <summary>
    /// Set on first contact so later triggers are ignored; removeObj also checks it so the RPC is
    /// sent at most once per activation.
    /// </summary>
    bool hit = false;
    public float speed = 10.0f;

    private Vector3 initPos = Vector3.zero;

    void OnTriggerEnter(Collider coll)
    {
        // A remover from another team ends the projectile with a sound and particle. removeObj
        // still sends the RPC if nothing had been struck yet.
        if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != p_25.controller.team)
        {
            AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1.0f);
            GameManager.GetInst().FuncAddParticle(2, transform.position, true);

            removeObj();
        }

        if (hit == true)
        {
            return;
        }

        if (coll.CompareTag("player") && p_25.controller != coll.GetComponent<PlayerController>())
        {
            // Set before the ownership check, so every client stops its copy. removeObj2 runs 0.05
            // s later and cancels the lifetime call, so no second RPC goes out.
            hit = true;
            Invoke("removeObj2", 0.05f);

            if (p_25 != null && p_25.controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing)
            {
                if (coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team)
                {
                    p_25.photonView.RPC("SendSkill_1_hit", PhotonTargets.All, transform.position.x, transform.position.y, transform.position.z, transform.eulerAngles.y);
                }
            }
        }
        else if (coll.CompareTag("Object"))
        {
            hit = true;
            Invoke("removeObj2", 0.05f);

            if (p_25 != null && p_25.controller.view.isMine)
            {
                p_25.photonView.RPC("SendSkill_1_hit", PhotonTargets.All, transform.position.x, transform.position.y, transform.position.z, transform.eulerAngles.y);
            }
        }
    }

    void OnEnable()
    {
        // If nothing is struck within 0.47 s, removeObj fires the RPC wherever the projectile has
        // reached.
        Invoke("removeObj", 0.47f);
        hit = false;
        initPos = Vector3.zero;
    }

    void Update()
    {
        if (initPos == Vector3.zero)
        {
            initPos = transform.position;
        }

        // Translate works in local space, so the projectile flies along its own facing at speed
        // units per second.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    void removeObj()
    {
        if (hit == false && p_25.controller.view.isMine)
        {
            hit = true;
            p_25.photonView.RPC("SendSkill_1_hit", PhotonTargets.All, transform.position.x, transform.position.y, transform.position.z, transform.eulerAngles.y);
        }

        p_25.pool[2].bulletPool.RemoveItem(gameObject);
    }

    void removeObj2()
    {
        CancelInvoke("removeObj");
        p_25.pool[2].bulletPool.RemoveItem(gameObject);
    }
}
