/*
 * Each time it is enabled, plays effectChar[9].s0[0] at this object's position, after caching the
 * PlayerController three parents up.
 */
using UnityEngine;

public class SkillSoundPlayer2 : MonoBehaviour {
	
	private PlayerController controller;

	private void OnEnable(){
		if (controller == null) {
			controller = transform.parent.parent.parent.GetComponent<PlayerController>();
		}

		AudioSource.PlayClipAtPoint (GameManager.GetInst ().effectChar [9].s0 [0], transform.position);
	}
}
