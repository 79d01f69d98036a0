/*
 * When enabled, plays effectChar[8]'s s3 clip at half volume. For the locally owned player only,
 * it computes a value from column 3 of the local player's table row and sends it through
 * SendHealFunc. It uses the same base-plus-percentage rule as ps_8_1, then multiplies by 1.4 when
 * the controller's status ratio is low.
 */
using System;
using UnityEngine;

public class ps_8_3 : MonoBehaviour
{
	/// <summary>
	/// Looked up once from the great-grandparent transform and kept across later enables.
	/// </summary>
	private PlayerController p_ctr;

	public ps_8_3()
	{
	}

	private void OnEnable()
	{
		if (this.p_ctr == null)
		{
			this.p_ctr = base.transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[8].s3[0], base.transform.position, 0.5f);
		if (this.p_ctr.view.isMine)
		{
			// Column 3 of sv0, sv1 and sManager.
			int num = 3;
			string[] strArrays = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",");
			float single = 0f;
			// With several entries, the sManager[3] level minus one is the index, so the level
			// must be between 1 and the entry count.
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
			float single2 = 1f;
			// Ratio of status[0].value[0] to max_value0(); at 0.4 or below the multiplier becomes
			// 1.4, so 40 of 100 qualifies and 41 does not.
			if (DataConverter.GetInst().d_float(this.p_ctr.status[0].value[0]) / DataConverter.GetInst().d_float(this.p_ctr.max_value0()) <= 0.4f)
			{
				single2 = 1.4f;
			}
			// Example: base 30, rate 10, d_float(cur_d()) 200 and ratio 0.3 give (30 + 200 × 10 ×
			// 0.01) × 1.4 = 70.
			string str = DataConverter.GetInst().e((object)((single + DataConverter.GetInst().d_float(this.p_ctr.cur_d()) * single1 * 0.01f) * single2));
			this.p_ctr.SendHealFunc(this.p_ctr.view.viewID, str);
		}
	}
}
