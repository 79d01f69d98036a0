/*
 * When enabled, plays effectChar[8]'s s1 clip at full volume at this object's position. If the
 * owning PlayerController's view is local, it also reads column 1 of the local player's table row.
 * That gives a base from sv0 and a percentage from sv1, applied to d_float(cur_d()). The encoded
 * result is sent through SendHealFunc.
 */
using System;
using UnityEngine;

public class ps_8_1 : MonoBehaviour
{
	/// <summary>
	/// Found on the transform three levels up on the first enable and reused on later enables; that
	/// ancestor must carry a PlayerController.
	/// </summary>
	private PlayerController p_ctr;

	public ps_8_1()
	{
	}

	private void OnEnable()
	{
		if (this.p_ctr == null)
		{
			this.p_ctr = base.transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[8].s1[0], base.transform.position, 1f);
		// Only the locally owned instance computes and sends, so remote copies only play the
		// sound.
		if (this.p_ctr.view.isMine)
		{
			// Column index shared by sv0, sv1 and sManager.
			int num = 1;
			// The row is chosen by the local player's PlayerInfo[0], not by p_ctr.
			string[] strArrays = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",");
			float single = 0f;
			// A single entry is used whatever the level; otherwise the sManager[1] level minus one
			// picks the entry, so level 1 reads the first value.
			if (strArrays.GetLength(0) <= 1)
			{
				single = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",")[0]);
			}
			else
			{
				single = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1]);
			}
			strArrays = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]), ",");
			float single1 = 0f;
			if (strArrays.GetLength(0) <= 1)
			{
				single1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]), ",")[0]);
			}
			else
			{
				single1 = Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1]);
			}
			// Example: base 50, rate 20 and d_float(cur_d()) 300 give 50 + 300 × 20 × 0.01 = 110,
			// encoded with e before sending under this view's ID.
			string str = DataConverter.GetInst().e((object)(single + DataConverter.GetInst().d_float(this.p_ctr.cur_d()) * single1 * 0.01f));
			this.p_ctr.SendHealFunc(this.p_ctr.view.viewID, str);
		}
	}
}
