using UnityEngine;

/// <summary>
/// Keeps this effect on its target every frame and leaves it in place once the target is gone.
/// </summary>
public class potionParticle : MonoBehaviour {
    public Transform target;
	// Update is called once per frame
	void Update () {
        if (target != null)
        {
            transform.position = target.transform.position;
        }
	}
}
