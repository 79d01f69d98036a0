/*
 * Plays the skill's second sound when enabled, caching the owning PlayerController three parents
 * up.
 */
using UnityEngine;

public class ps_9_2 : MonoBehaviour
{
	PlayerController p_ctr;
	private void OnEnable()
	{
        if (p_ctr == null)
		{
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[9].s2[0], transform.position);
	}
}
