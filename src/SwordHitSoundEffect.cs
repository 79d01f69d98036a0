/*
 * When enabled, this plays the first s2 clip after 0.1 seconds and the second after 0.2 seconds.
 * The second call also triggers s_2_hit.
 */
using UnityEngine;

public class SwordHitSoundEffect : MonoBehaviour {

	PlayerController playerController;
	
	void OnEnable () {
		
		if(playerController == null)
		{
			playerController = transform.parent.parent.parent.GetComponent<PlayerController> ();
		}
		
		Invoke ("sound",0.1f);
		Invoke ("sound2",0.2f);
	} 
	
	void sound () {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s2[0], transform.position, 1.0f);
	}

	void sound2 () {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s2[1], transform.position, 1.0f);

		// Only the client whose view isMine runs s_2_hit, and other clients just hear the sound.
		if (playerController.view.isMine) {
			playerController.GetComponent<PlayerSkillController2>().s_2_hit();
		}
		Debug.Log ("hit");
	}
}
