/*
 * Plays effectChar[5]'s s1 clip on each enable and starts the owner's p_5.s_1_attack coroutine.
 */
using UnityEngine;

public class ps_5_1 : MonoBehaviour
{
	private PlayerController p_ctr;

	private float timer;

	public GameObject target;

	private void OnEnable()
	{
		timer = 0f;
		if (p_ctr == null)
		{
			p_ctr = base.transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[5].s1[0], base.transform.position);
		// The coroutine is started on this component, so deactivating this object stops it.
		StartCoroutine(p_ctr.GetComponent<p_5>().s_1_attack());
	}
}
