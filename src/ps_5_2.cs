/*
 * Caches the PlayerController three parents up and plays effectChar[5]'s s2 clip here on each
 * enable.
 */
using UnityEngine;

public class ps_5_2 : MonoBehaviour
{
	private PlayerController p_ctr;

	private void OnEnable()
	{
		if (p_ctr == null)
		{
			p_ctr = base.transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[5].s2[0], base.transform.position);
	}
}
