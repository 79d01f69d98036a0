/*
 * Plays the cast clip when enabled, caching the PlayerController found three parents up.
 */
using UnityEngine;
using LitJson;

public class ps_6_2 : MonoBehaviour
{
	PlayerController p_ctr;

	void OnEnable()
	{
		if (p_ctr == null) p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[6].s2[0], transform.position, 1.0f);
	}
}
