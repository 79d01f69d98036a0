/*
 * While the c9_s3 buff is active, the owner heals itself once per second of network time.
 */
using UnityEngine;

public class ps_9_3 : MonoBehaviour
{

	PlayerController p_ctr;
	double timer;
	private void OnEnable()
	{
        if (p_ctr == null)
		{
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		timer = 0;
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[9].s3[0], transform.position);
	}

    // Update is called once per frame
    private void Update()
	{
        if (p_ctr.view.isMine)
        {
			// Skips the tick until the next due time, or while bfCheck returns an empty result for
			// the buff.
			if (PhotonNetwork.time < timer ||
				p_ctr.bfCheck(bf_type.type_c9_s3).Length == 0)
				return;
			// Uses PhotonNetwork.time for the interval. OnEnable resets timer to 0, so the first
			// tick comes at once.
			timer = PhotonNetwork.time + 1f;

			// The heal is the decoded buff value times 0.083, so a value of 120 heals 9.96.
			string tmpVal = DataConverter.GetInst().e(DataConverter.GetInst().d_float(p_ctr.bfCheck(bf_type.type_c9_s3)) * 0.083f);

			p_ctr.SendHealFunc(p_ctr.view.viewID, tmpVal);
		}
	}
}
