/*
 * One invite row; its buttons send this row's clan name to accept or reject.
 */
using UnityEngine;

public class clan_invite_list : MonoBehaviour
{
	public UILabel[] label;

	public void btn_ok()
	{
		clan.GetInst().btn_clan_invite_ok(label[0].text);
	}

	public void btn_reject()
	{
		clan.GetInst().btn_clan_invite_reject(label[0].text);
    }
}
