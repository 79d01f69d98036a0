/*
 * Applies one delayed hit from a pooled object: each enable schedules hitsound at 4.9 seconds and
 * removeObj at 5, so the hit is sent before the object goes back to p_6.pool[2]. hitsound works
 * only on the client that owns p_6.Controller. It takes table values from the local player's row
 * and stats from the owner, then sends damage through PlayerController or MobController according
 * to the target's tag. A non-empty damage reply then drives a heal for the owner.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class pb_6_3 : MonoBehaviour
{
	/// <summary>
	/// Must be set before the 4.9-second call; if it is still null then, no hit is sent.
	/// </summary>
	public Transform target;

	public p_6 p_6;

	private void OnEnable()
	{
		Invoke("hitsound", 4.9f);
		Invoke("removeObj", 5f);
	}

	private void hitsound()
	{
		// Remote copies return here, so the hit is sent once, by the owning client.
		if (!p_6.Controller.view.isMine)
		{
			return;
		}
		if (target != null)
		{
			// A player qualifies only if it is not locally owned, the room is Playing, and it is
			// on team 0 or on a team other than the local player's.
			if (target.transform.tag == "player" && !target.transform.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState == roomState.Playing && (target.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != target.transform.GetComponent<PlayerController>().team))
			{
				// Using this object's own y limits the rotation to a turn about the vertical axis.
				base.transform.LookAt(new Vector3(target.transform.position.x, base.transform.position.y, target.transform.position.z));
				int num = 3;
				// Index 3 picks the entry in sv0, sv1 and sManager; each table entry is a
				// comma-separated list.
				string[] array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",");
				float num2 = 0f;
				// A single field applies at every level; otherwise the decoded sManager[3] is read
				// as 1-based, so for "10,20,30" and level 2 the base value is 20.
				num2 = ((array.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1]));
				array = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]), ",");
				float num3 = 0f;
				num3 = ((array.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num]) - 1]));
				// Damage is the base plus the owner's status[1] scaled by the sv1 percentage: base
				// 20, status 100 and percentage 50 give 20 + 100 * 50 * 0.01 = 70.
				string value = DataConverter.GetInst().e(num2 + DataConverter.GetInst().d_float(p_6.Controller.status[1].value[0]) * num3 * 0.01f);
				string text = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, value, 1, p_6.Controller.apply3());
				// An empty reply skips the heal; otherwise the decoded reply times the owner's
				// status[6] as a percentage is healed, so 70 with status 10 heals 7.
				if (text.Length > 0)
				{
					float num4 = DataConverter.GetInst().d_float(text) * DataConverter.GetInst().d_float(p_6.Controller.status[6].value[0]) / 100f;
					if (num4 > 0f)
					{
						p_6.Controller.SendHealFunc(p_6.Controller.view.viewID, DataConverter.GetInst().e(num4));
					}
				}
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(p_6.Controller.PlayerInfo[0]), "S", "3", 1);
			}
			else if (target.transform.tag == "Object")
			{
				// Objects go through the same steps as players, but with no team or room-state
				// check and through MobController.
				base.transform.LookAt(new Vector3(target.transform.position.x, base.transform.position.y, target.transform.position.z));
				int num5 = 3;
				string[] array2 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num5]), ",");
				float num6 = 0f;
				num6 = ((array2.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num5]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[num5]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num5]) - 1]));
				array2 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num5]), ",");
				float num7 = 0f;
				num7 = ((array2.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num5]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[num5]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[num5]) - 1]));
				string value2 = DataConverter.GetInst().e(num6 + DataConverter.GetInst().d_float(p_6.Controller.status[1].value[0]) * num7 * 0.01f);
				string text2 = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, value2, p_6.Controller.apply3());
				if (text2.Length > 0)
				{
					float num8 = DataConverter.GetInst().d_float(text2) * DataConverter.GetInst().d_float(p_6.Controller.status[6].value[0]) / 100f;
					if (num8 > 0f)
					{
						p_6.Controller.SendHealFunc(p_6.Controller.view.viewID, DataConverter.GetInst().e(num8));
					}
				}
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(p_6.Controller.PlayerInfo[0]), "S", "3", 1);
			}
		}
	}

	private void removeObj()
	{
		p_6.pool[2].bulletPool.RemoveItem(base.gameObject);
	}
}
