/*
 * Plays a sound at this object's position 0.05 seconds after each enable and caches the
 * PlayerController three parents up.
 */
using UnityEngine;

public class ps_15_3 : MonoBehaviour {
	private PlayerController p_ctr;
	
	private void OnEnable() {
		if(p_ctr == null) {
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		Invoke("sound", 0.05f);
	}
	
	private void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[15].s3[0], transform.position, 1);
	}
}
