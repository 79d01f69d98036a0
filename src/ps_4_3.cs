/*
 * Plays clip s3[0] of effectChar[4] here each time it is enabled.
 */
using UnityEngine;

public class ps_4_3 : MonoBehaviour {
	private PlayerController p_ctr;

	void OnEnable () {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[4].s3[0], transform.position, 1.0f);
	}
}
