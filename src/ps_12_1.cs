/*
 * Plays this character's s1 clip at full volume where the effect appears whenever it is enabled.
 */
using UnityEngine;

public class ps_12_1 : MonoBehaviour {

	void OnEnable () {
		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s1[0], transform.position, 1.0f );
	}

}
