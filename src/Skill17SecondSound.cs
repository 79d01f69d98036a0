/*
 * Plays the first s2 clip of effect set 17 here 0.05 seconds after each enable.
 */
using UnityEngine;
using LitJson;

public class Skill17SecondSound : MonoBehaviour {
	private PlayerController player;
	void OnEnable () {
		if(player == null) player = transform.parent.parent.parent.GetComponent<PlayerController>();

		Invoke("sound",0.05f);
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[17].s2[0], transform.position,1f);
	}
}
