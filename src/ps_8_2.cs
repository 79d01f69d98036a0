/*
 * On each enable, plays effectChar[8]'s s2 clip at half volume here and caches the
 * PlayerController three parents up.
 */
using UnityEngine;

public class ps_8_2 : MonoBehaviour
{
	private PlayerController p_ctr;

	public ps_8_2()
	{
	}

	private void OnEnable()
	{
		if (this.p_ctr == null)
		{
			this.p_ctr = base.transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[8].s2[0], base.transform.position, 0.5f);
	}
}
