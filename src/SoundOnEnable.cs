/*
 * Plays a fixed effect clip at this object's position each time it is enabled.
 */
using UnityEngine;

public class SoundOnEnable : MonoBehaviour {
	
	void OnEnable(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[3].s3[0],transform.position,1);
	}
}
