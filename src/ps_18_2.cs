/*
 * On each enable, caches the PlayerController three parents up, then 0.05 s later plays clips
 * s2[0] and, more quietly, s2[2].
 */
using UnityEngine;

public class ps_18_2 : MonoBehaviour
{
	private PlayerController p_ctr = null;

	private void OnEnable()
	{
		if(p_ctr == null) p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();

		Invoke("sound",0.05f);
	}
	
	private void sound() {
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].s2[0],transform.position,1f);
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[18].s2[2],transform.position,0.4f);
	}
}
