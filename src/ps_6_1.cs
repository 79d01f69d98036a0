/*
 * While the skill_1 animation plays on the owning client, the component strikes every enemy player
 * and every Object-tagged collider within 2.5 units, healing its owner whenever a strike returns a
 * bleeding value. OnEnable resolves the player three parents up, plays the cast clip and starts
 * s_1_exit on that player's p_6. Update does the hitting. The timer field spaces strikes 0.3
 * seconds apart. The hitSound field lets a strike send a sound only if it comes after a wait.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using LitJson;

public class ps_6_1 : MonoBehaviour
{
	/// <summary>
	/// Cached across re-enables and only looked up while null, so the hierarchy walk runs once.
	/// </summary>
	PlayerController p_ctr;
	/// <summary>
	/// Seconds left before the next strike. It is shared by players and objects, so hitting either
	/// delays both.
	/// </summary>
	float timer;
	/// <summary>
	/// Set while the owner waits out the timer and cleared when a hit sound is sent, so a sound
	/// goes out only after a wait.
	/// </summary>
	bool hitSound;

	void OnEnable()
	{
		timer = 0;
		// Assumes this object sits exactly three levels below the PlayerController.
		if (p_ctr == null) p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[6].s1[0], transform.position, 1.0f);
		StartCoroutine(p_ctr.GetComponent<p_6>().s_1_exit());
	}

	void Update()
	{
		// Decremented before the ownership check, so the timer also runs down on clients that do
		// not own the player.
		if (timer > 0) timer -= Time.deltaTime;
		// Only the owning client applies strikes, so each strike is sent once over the network.
		if (p_ctr.view.isMine == false) return;
		if (timer > 0) { hitSound = true; return; }
		// Strikes happen only while the base layer is in skill_1. Elsewhere the timer stays at
		// zero and nothing is sent.
		if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_1"))
		{
			// The timer is set inside the loop but only checked next frame, so every collider in
			// the sphere is struck this frame.
			Collider[] cols = Physics.OverlapSphere(transform.position, 2.5f);
			foreach (Collider col in cols)
			{
				if (col.CompareTag("player"))
				{
					if (col.transform.GetComponent<PhotonView>().isMine == false)
					{
						if (GameManager.GetInst().roomState == roomState.Playing)
						{
							// Players with no team are always hit. Others are hit only when their
							// team differs from the local player's.
							if (col.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
							{
								timer = 0.3f;
								int lv = 1;
								// The sv0 entry for the local character id is decoded and split on
								// commas. With several entries, the decoded sManager[1] minus one
								// picks one; for example "10,20,30" at level 2 gives 20. A single
								// entry is used as is.
								string[] valueStr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",");
								float value0 = 0;
								if (valueStr.GetLength(0) > 1) value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
								else value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[0]);
								valueStr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",");
								float value1 = 0;
								if (valueStr.GetLength(0) > 1) value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
								else value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[0]);
								// Damage is (value0 + max_value0 × value1%) / 6. For example, 60 +
								// 200 × 30% = 120, which gives 20 after encoding.
								string sendData = DataConverter.GetInst().e((value0 + (DataConverter.GetInst().d_float(p_ctr.max_value0()) * value1 * 0.01f)) / 6);
								string bleeding = col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, sendData, 1, p_ctr.apply3());
								// A non-empty reply is read as the bleeding amount. The owner
								// heals by bleeding × sv2%, so 20 at 50% heals 10.
								if (bleeding.Length > 0)
								{
									valueStr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",");
									value0 = 0;
									if (valueStr.GetLength(0) > 1) value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
									else value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",")[0]);
									sendData = DataConverter.GetInst().e(DataConverter.GetInst().d_float(bleeding) * value0 * 0.01f);
									p_ctr.SendHealFunc(p_ctr.view.viewID, sendData);
								}
								if (hitSound)
								{
									col.GetComponent<PlayerController>().SendHitSoundFunc(col.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(p_ctr.PlayerInfo[0]), "A", string.Empty, 1);
									hitSound = false;
								}
							}
						}
					}
				}
				// Objects skip the ownership, room-state and team checks. They use MobController
				// and the same damage and heal formulas.
				if (col.CompareTag("Object"))
				{
					timer = 0.3f;
					int lv = 1;
					string[] valueStr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",");
					float value0 = 0;
					if (valueStr.GetLength(0) > 1) value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
					else value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[lv]), ",")[0]);
					valueStr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",");
					float value1 = 0;
					if (valueStr.GetLength(0) > 1) value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
					else value1 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[lv]), ",")[0]);
					string sendData = DataConverter.GetInst().e((value0 + (DataConverter.GetInst().d_float(p_ctr.max_value0()) * value1 * 0.01f)) / 6);
					// The call passes no hit-type argument, unlike the player call, which passes
					// 1.
					string bleeding = col.transform.GetComponent<MobController>().SendHitFunc(col.transform.GetComponent<MobController>().view.viewID, sendData, p_ctr.apply3());
					if (bleeding.Length > 0)
					{
						valueStr = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",");
						value0 = 0;
						if (valueStr.GetLength(0) > 1) value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[lv]) - 1]);
						else value0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[lv]), ",")[0]);
						sendData = DataConverter.GetInst().e(DataConverter.GetInst().d_float(bleeding) * value0 * 0.01f);
						p_ctr.SendHealFunc(p_ctr.view.viewID, sendData);
					}
					if (hitSound)
					{
						col.GetComponent<MobController>().SendHitSoundFunc(col.GetComponent<MobController>().view.viewID, Convert.ToInt32(p_ctr.PlayerInfo[0]), "A", string.Empty, 1);
						hitSound = false;
					}
				}
			}
		}
	}
}
