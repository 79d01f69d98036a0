/*
 * Deals a melee hit during the skill_0 animation. While the owner's animator is in that state,
 * each frame it looks for the chosen target inside a 1.5-unit sphere. On the first match it sends
 * damage and a hit sound, switches to skill_0_1, halts the owner and sets skill[0]'s cooldown. The
 * owning PlayerController is found three parents up and cached. The timer field is cleared only in
 * OnEnable, so each enable allows a single hit; players and Objects differ only in the controller
 * that receives it.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class ps_5_0 : MonoBehaviour
{
	private PlayerController p_ctr;

	/// <summary>
	/// Zero means no hit yet during this enable; any positive value blocks further hits.
	/// </summary>
	private float timer;

	/// <summary>
	/// Only this exact GameObject can be hit; other colliders in range are ignored.
	/// </summary>
	public GameObject target;

	private void OnEnable()
	{
		timer = 0f;
		if (p_ctr == null)
		{
			// Expects this object to sit three levels below the player; the lookup runs only on
			// the first enable.
			p_ctr = base.transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[5].s0[0], base.transform.position);
	}

	private void Update()
	{
		// Only the owning client detects and sends hits.
		if (!p_ctr.view.isMine)
		{
			return;
		}
		if (timer > 0f)
		{
			return;
		}
		// Compared against the full path hash, so hits are possible only while layer 0 is in
		// skill_0.
		if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0"))
		{
			Collider[] array = Physics.OverlapSphere(base.transform.position, 1.5f);
			foreach (Collider collider in array)
			{
				// Ends the scan once a hit is sent, so a target with several colliders in range is
				// not hit twice in one frame.
				if (timer > 0.0)
				{
					break;
				}
				// A player must also be tagged player and must not be owned by this client.
				if (target == collider.gameObject && collider.CompareTag("player") && !collider.transform.GetComponent<PhotonView>().isMine)
				{
					timer = 0.5f;
					string[] array2 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[0]), ",");
					float num = 0f;
					// Index 0 picks the entry: a one-field list applies at every level, otherwise
					// the decoded sManager[0] picks a 1-based field.
					num = ((array2.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[0]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[0]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) - 1]));
					array2 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[0]), ",");
					float num2 = 0f;
					num2 = ((array2.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[0]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[0]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) - 1]));
					// Damage is the base plus status[1] times the sv1 percentage: base 30, status
					// 80 and percentage 25 give 30 + 80 * 25 * 0.01 = 50.
					string text = DataConverter.GetInst().e(num + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * num2 * 0.01f);
					collider.transform.GetComponent<PlayerController>().SendHitFunc(collider.transform.GetComponent<PlayerController>().view.viewID, text, 1, p_ctr.apply3());
					collider.GetComponent<PlayerController>().SendHitSoundFunc(collider.GetComponent<PlayerController>().view.viewID, 5, "S", "0", 1);
					// Switching the animation ends the skill_0 window, and zeroing the velocity
					// stops the owner where the hit landed.
					p_ctr.anim.Play("skill_0_1");
					p_ctr.state = 20;
					p_ctr.rigid.velocity = Vector3.zero;
					// The cooldown factor starts at 1 and is lowered by status[7] as a percentage,
					// with a floor near 0.6: 25 gives 0.75, while 50 would give 0.5 and is raised
					// to 0.6.
					double value = 1.0;
					if (DataConverter.GetInst().d_double(p_ctr.status[7].value[0]) > 0.0)
					{
						value = 1.0 - DataConverter.GetInst().d_double(p_ctr.status[7].value[0]) / 100.0;
						if (value < 0.6000000238418579)
						{
							value = 0.6000000238418579;
						}
					}
					string[] array3 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[0]), ",");
					double num3 = 0.0;
					num3 = ((array3.GetLength(0) <= 1) ? Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[0]), ",")[0]) : Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[0]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) - 1]));
					// The cooldown ends at network time plus the sc[0] value times the factor
					// times 0.4: a value of 10 with factor 0.75 ends it 3 seconds from now.
					p_ctr.skill[0].sTImer = PhotonNetwork.time + num3 * value * 0.4000000059604645;
				}
				else
				{
					// A collider that is neither the target player nor the target Object is
					// skipped without setting the timer.
					if (!(target == collider.gameObject) || !collider.CompareTag("Object"))
					{
						continue;
					}
					timer = 0.5f;
					string[] array4 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[0]), ",");
					float num4 = 0f;
					num4 = ((array4.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[0]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[0]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) - 1]));
					array4 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[0]), ",");
					float num5 = 0f;
					num5 = ((array4.GetLength(0) <= 1) ? Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[0]), ",")[0]) : Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[0]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) - 1]));
					string text2 = DataConverter.GetInst().e(num4 + DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * num5 * 0.01f);
					// Objects take the same damage through MobController, whose hit call has no extra
					// count argument.
					collider.transform.GetComponent<MobController>().SendHitFunc(collider.transform.GetComponent<MobController>().view.viewID, text2, p_ctr.apply3());
					collider.GetComponent<MobController>().SendHitSoundFunc(collider.GetComponent<MobController>().view.viewID, 5, "S", "0", 1);
					p_ctr.anim.Play("skill_0_1");
					p_ctr.state = 20;
					p_ctr.rigid.velocity = Vector3.zero;
					double value2 = 1.0;
					if (DataConverter.GetInst().d_double(p_ctr.status[7].value[0]) > 0.0)
					{
						value2 = 1.0 - DataConverter.GetInst().d_double(p_ctr.status[7].value[0]) / 100.0;
						if (value2 < 0.6000000238418579)
						{
							value2 = 0.6000000238418579;
						}
					}
					string[] array5 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[0]), ",");
					double num6 = 0.0;
					num6 = ((array5.GetLength(0) <= 1) ? Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[0]), ",")[0]) : Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[0]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) - 1]));
					// Objects set the cooldown by the same rule as players.
					p_ctr.skill[0].sTImer = PhotonNetwork.time + num6 * value2 * 0.4000000059604645;
				}
			}
		}
	}
}
