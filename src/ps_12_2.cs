/*
 * On enable, assigns the PlayerController three parents up if p_ctr is unset. It then plays clip
 * s2[2] at volume 0.2 at once, and clip s2[0] at full volume 0.2 seconds later.
 */
using UnityEngine;

public class ps_12_2 : MonoBehaviour {

	public PlayerController p_ctr;

	void OnEnable () {
		if (p_ctr == null) {
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		// Each enable schedules sound again, so re-enabling replays the delayed clip.
		Invoke ("sound",0.2f);
		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s2[2], transform.position, 0.2f );
	}

	void sound () {

		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s2[0], transform.position, 1.0f );

	}

}
