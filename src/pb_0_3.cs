/*
 * Plays a sound on enable, then returns this object to pool 3 after two seconds.
 */
using UnityEngine;

public class pb_0_3 : MonoBehaviour {
    public p_0 p_0;
    void OnEnable()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[0].s3[1], transform.position);
        Invoke("removeObj", 2f);
    }
    void removeObj()
    {
        p_0.pool[3].bulletPool.RemoveItem(gameObject);
    }
}
