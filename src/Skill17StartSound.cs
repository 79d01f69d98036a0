/*
 * Plays the first s0 clip of effect set 17 here 0.05 seconds after each enable.
 */
using UnityEngine;
using LitJson;

public class Skill17StartSound : MonoBehaviour {
	private PlayerController player;
	void OnEnable () {
		if(player == null) player = transform.parent.parent.parent.GetComponent<PlayerController>();

		Invoke("sound",0.05f);
	}
	void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[17].s0[0], transform.position,1f);
	}
}
