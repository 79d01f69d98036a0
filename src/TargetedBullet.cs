/*
 * Moves a pooled projectile toward pos at its own height, easing in with Lerp, and returns it to
 * pool slot 1 four seconds after each enable.
 */
using UnityEngine;

public class TargetedBullet : MonoBehaviour {
    public Vector3 pos;
    public SkillController Source;
    public float speed = 10;

    void OnEnable() {
        Invoke("removeObj", 4);
    }

    // Update is called once per frame
    void Update() {
        if(Vector3.Distance(transform.position, pos) > 0.1f) {
            transform.LookAt(new Vector3(pos.x, transform.position.y, pos.z));
            transform.position = Vector3.Lerp(transform.position, new Vector3(pos.x, transform.position.y, pos.z), Time.deltaTime * speed);
        }
    }

    private void removeObj() {
        Source.pool[1].bulletPool.RemoveItem(gameObject);
    }
}
