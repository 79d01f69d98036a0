/*
 * When enabled, caches the PlayerController three parents up and, 0.05 seconds later, plays clip 0
 * of character slot 20's s2 list at this position.
 */
using UnityEngine;

public class Char20SoundPlayerB : MonoBehaviour {
	private PlayerController playerController;

	void OnEnable () {
		if(playerController==null){
			playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		Invoke("sound", 0.05f);
	}

	private void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[20].s2[0], transform.position, 1f);
	}

}
