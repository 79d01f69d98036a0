/*
 * Plays effectChar[18].s1[0] here 0.05 s after every enable, caching the PlayerController three
 * parents up.
 */
using UnityEngine;

public class SkillSoundB : MonoBehaviour {

	private PlayerController playerController;

	void OnEnable(){
		if(playerController == null){
			playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		Invoke("sound", 0.05f);
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].s1[0], transform.position);
	}

}
