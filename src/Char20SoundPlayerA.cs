/*
 * When enabled, caches the PlayerController three parents up, then 0.05 seconds later plays clips
 * 0 and 2 from character slot 20's s0 list here, the second at 0.3 volume.
 */
using UnityEngine;

public class Char20SoundPlayerA : MonoBehaviour {
	private PlayerController playerController;

	void OnEnable () {
		if(playerController==null){
			playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		Invoke("sound", 0.05f);
	}

	private void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[20].s0[0], transform.position, 1f);
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[20].s0[2], transform.position, 0.3f);
	}
}
