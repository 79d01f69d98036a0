/*
 * Runs a skill effect that, on the owning client, damages nearby enemy players and "Object"-tagged
 * targets about every half second. OnEnable finds the owning PlayerController and plays the cast
 * sound. Update then counts down a shared cooldown, scans a 2-unit sphere once it expires, and
 * sends an encoded damage value to each valid target. The damage value is built from
 * comma-separated table entries and the owner's stats.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ps_9_1 : MonoBehaviour
{
	/// <summary>
	/// Owning PlayerController, three parents up. It is looked up once and reused on later enables.
	/// </summary>
	PlayerController p_ctr;
	/// <summary>
	/// Seconds left before the next damage scan. Every hit in a scan resets it to 0.5.
	/// </summary>
	float timer;
	/// <summary>
	/// Set while the cooldown is running, so the first hit after a cooldown also sends one hit
	/// sound. The first hit clears it again.
	/// </summary>
	bool hitSound;
	private void OnEnable()
	{
        if (p_ctr == null)
		{
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[9].s1[0], transform.position);
	}

	// Update is called once per frame
	private void Update()
	{
		if(timer > 0)
			timer -= Time.deltaTime;

		// The timer counts down on every client, but only the owner's client scans and sends hits,
		// so each hit goes out once.
		if (!p_ctr.view.isMine)
			return;

		

		if(timer > 0)
        {
			hitSound = true;
			return;
		}

		{
			// Every collider within radius 2 is checked against both branches below, so one frame
			// can hit several targets.
			Collider[] cols = Physics.OverlapSphere(transform.position, 2f);
			foreach (var col in cols)
			{
				// Player targets must be tagged "player", must not be owned by this client, and
				// the room must be in the Playing state.
				if (col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine
					&& GameManager.GetInst().roomState == roomState.Playing)
				{
					// Team 0 counts as hostile to everyone. Otherwise only targets whose team
					// differs from the local player's are hit.
					if (col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
					{
						timer = 0.5f;
						// Turns the effect toward the target on the horizontal plane only, keeping
						// its own height.
						transform.LookAt(new Vector3(col.transform.position.x, transform.position.y, col.transform.position.z));
						string tmpStr = transform.forward.x + "," + transform.forward.y + "," + transform.forward.z;
						int tmp = 1;
						// Reads entry 1 of the character's sv0 table, decodes it, and splits it on
						// commas into per-level values.
						string[] matData = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv0[tmp]), @",");
						float chrDmg1 = 0;
						// With several values, the owner's level from sManager[1] picks the entry
						// (level 3 gives index 2). With a single value, that value is used at
						// every level.
						if (matData.GetLength(0) > 1)
						{
							chrDmg1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv0[tmp]), @",")[((DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tmp])) - 1)]);
						}
						else
						{
							chrDmg1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv0[tmp]), @",")[0]);
						}

						// The coefficient is read from sv1 by the same level rule as the base
						// damage.
						matData = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv1[tmp]), @",");
						float chrCo1 = 0;
						if (matData.Length > 1)
						{
							chrCo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv1[tmp]), @",")[((DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tmp])) - 1)]);
						}
						else
						{
							chrCo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv1[tmp]), @",")[0]);
						}
						// Damage is base plus stat times coefficient percent. For example, 100 +
						// 200 × 50 × 0.01 = 200. The result is then encoded before sending.
						string f = DataConverter.GetInst().e(chrDmg1 + (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * chrCo1 * 0.01f));
						

						// Uses hit type 1 and passes p_ctr.apply3() through as extra data.
						col.transform.GetComponent<PlayerController>().SendHitFunc(col.transform.GetComponent<PlayerController>().view.viewID, f, 1, p_ctr.apply3());

						if (hitSound)
						{
							col.GetComponent<PlayerController>().SendHitSoundFunc(col.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "A");
							hitSound = false;
						}
					}
				}
				// "Object" targets skip the team and room-state checks and are hit through their
				// MobController.
				if (col.CompareTag("Object"))
				{
					timer = 0.5f;
					transform.LookAt(new Vector3(col.transform.position.x, transform.position.y, col.transform.position.z));
					string tmpStr = transform.forward.x + "," + transform.forward.y + "," + transform.forward.z;
					int tmp = 1;
					string[] matData = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv0[tmp]), @",");
					float chrDmg1 = 0;
					if (matData.GetLength(0) > 1)
					{
						chrDmg1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv0[tmp]), @",")[((DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tmp])) - 1)]);
					}
					else
					{
						chrDmg1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv0[tmp]), @",")[0]);
					}

					matData = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv1[tmp]), @",");
					float chrCo1 = 0;
					if (matData.Length > 1)
					{
						chrCo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv1[tmp]), @",")[((DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[tmp])) - 1)]);
					}
					else
					{
						chrCo1 = System.Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[(System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]))].sv1[tmp]), @",")[0]);
					}
					string f = DataConverter.GetInst().e(chrDmg1 + (DataConverter.GetInst().d_float(p_ctr.status[1].value[0]) * chrCo1 * 0.01f));
					

					// Same damage formula as for players, but MobController.SendHitFunc takes no
					// hit-type argument.
					col.transform.GetComponent<MobController>().SendHitFunc(col.transform.GetComponent<MobController>().view.viewID, f, p_ctr.apply3());
					if (hitSound)
					{
						col.GetComponent<MobController>().SendHitSoundFunc(col.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(p_ctr.PlayerInfo[0]), "A");
						hitSound = false;
					}
				}
			}
		}
	}
}
