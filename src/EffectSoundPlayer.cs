/*
 * Caches the PlayerController three parents up on first enable, and plays a fixed effect clip at
 * this position each time it is enabled.
 */
using UnityEngine;

public class EffectSoundPlayer : MonoBehaviour {

	private PlayerController controller;

	void OnEnable () {
		if (controller == null) {
			controller = transform.parent.parent.parent.GetComponent<PlayerController> ();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[6].s0[0], transform.position, 1.0f);
	}
}
