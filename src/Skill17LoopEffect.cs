/*
 * Plays the effect's looping audio and shows the p_17_3 key indicator for the local owner while
 * enabled. On disable it clears skill slot 3's timer, calls s_3_excute(-100), stops the audio and
 * resets the indicator. The player is looked up three transform levels above this object.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class Skill17LoopEffect : MonoBehaviour {
	private PlayerController player;
	public AudioSource[] audio;
	void OnEnable () {
		if(player == null) player = transform.parent.parent.parent.GetComponent<PlayerController>();

		Invoke("sound",0.05f);

		if(player.view.isMine){
			audio[0].time = 0;
			audio[0].Play();  
			audio[1].time = 0;
			audio[1].Play(); 
			GameManager.GetInst().keyScript.p_17_3.gameObject.active = true;		
			GameManager.GetInst().keyScript.p_17_3.enabled = true;		
		}
	}
	void OnDisable(){
		if(player.view.isMine){
			player.GetComponent<CharacterSkillController>().sTimer[3] = 0;
			player.GetComponent<CharacterSkillController>().s_3_excute(-100);
		}
		if(player.view.isMine){
			audio[0].Stop();     
			audio[1].Stop();

			GameManager.GetInst().keyScript.p_17_3.gameObject.active = false;	
			GameManager.GetInst().keyScript.p_17_3_reset();
		}
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[17].s3[0], transform.position,1f);
	}
}
