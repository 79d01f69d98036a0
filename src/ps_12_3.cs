/*
 * On enable, finds the PlayerController three parents up if p_ctr is unset, then plays clip s3[0]
 * at half volume.
 */
using UnityEngine;

public class ps_12_3 : MonoBehaviour {

	public PlayerController p_ctr;

	void OnEnable () {
		if (p_ctr == null) {
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s3[0], transform.position, 0.5f );
	}

}
