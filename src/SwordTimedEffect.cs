/*
 * When enabled, this shows the sword that PlayerInfo[4] selects, here at scale 200, and hides it
 * when disabled. It plays two s3 clips at delays read from the time array set in the inspector.
 */
using UnityEngine;

public class SwordTimedEffect : MonoBehaviour {

	PlayerController playerController;
	public float[] time;
	
	void OnEnable () {
		
		if(playerController == null)
		{
			playerController = transform.parent.parent.parent.GetComponent<PlayerController> ();
		}
		
		// The time array needs at least two entries, because both time[0] and time[1] are read
		// here.
		Invoke ("sound",time[0]);
		Invoke ("sound2",time[1]);

		playerController.GetComponent<PlayerSkillController2>().swordList[System.Convert.ToInt32(playerController.PlayerInfo[4])].active = true;
		playerController.GetComponent<PlayerSkillController2>().swordList[System.Convert.ToInt32(playerController.PlayerInfo[4])].transform.localScale = new Vector3(200.0f,200.0f,200.0f);
	} 

	void sound () {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s3[0], transform.position, 1.0f);
	}

	void sound2 () {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s3[1], transform.position, 1.0f);
	}

	void OnDisable () {
		playerController.GetComponent<PlayerSkillController2>().swordList[System.Convert.ToInt32(playerController.PlayerInfo[4])].active = false;
	}
}
