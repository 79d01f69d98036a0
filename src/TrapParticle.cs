/*
 * Deactivates its object five seconds after each enable and keeps a link to the trap that spawned
 * it.
 */
using UnityEngine;

public class TrapParticle : MonoBehaviour {
    public ExplosionTrap Trap;
    void OnEnable() {
        Invoke("removeObj", 5f);
    }

    void removeObj() {
        gameObject.active = false;
    }
}
