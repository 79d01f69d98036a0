/*
 * This works like SwordEffectSoundOne but plays the s1 clip. When enabled, it shows the sword that
 * PlayerInfo[4] selects at scale 100 and plays the clip after 0.15 seconds. When disabled, it
 * hides that sword.
 */
using UnityEngine;

public class SwordEffectSoundTwo : MonoBehaviour {
	
	PlayerController playerController;
	
	void OnEnable () {
		
		if(playerController == null)
		{
			// The lookup runs only while the field is null, so later enables reuse the cached
			// controller.
			playerController = transform.parent.parent.parent.GetComponent<PlayerController> ();
		}
		
		Invoke ("sound",0.15f);
		
		playerController.GetComponent<PlayerSkillController2>().swordList[System.Convert.ToInt32(playerController.PlayerInfo[4])].active = true;
		playerController.GetComponent<PlayerSkillController2>().swordList[System.Convert.ToInt32(playerController.PlayerInfo[4])].transform.localScale = new Vector3(100.0f,100.0f,100.0f);
	} 
	
	void sound () {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s1[0], transform.position, 1.0f);
	}
	
	void OnDisable () {
		playerController.GetComponent<PlayerSkillController2>().swordList[System.Convert.ToInt32(playerController.PlayerInfo[4])].active = false;
	}
}
