/*
 * Handles the in-game menu: closing it, quitting, leaving a room, reconnecting from scratch and
 * changing channel. GetInst returns the instance set in Awake.
 */
using UnityEngine;

public class menu : MonoBehaviour {

	public GameObject[] obj;
	public GameObject[] menuButtons;

	private static menu inst = null;

	public static menu GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}

	public void close () {
		DataConverter.GetInst().menuObj.SetActive(false);
	}

	public void ExitGame () {
		Application.Quit();
	}

	public void leave () {
		DataConverter.GetInst ().menuObj.SetActive(false);

		if (PhotonNetwork.room != null) {
			// Leaving an rGame room sets roomlist's dTimer to 90; channelChange does the same.
			if (PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame")) {
				roomlist.GetInst().dTimer = 90.0f;
			}
		}

		if (PhotonNetwork.room != null) {
			GameManager.GetInst().leaveGame();
		}

		PlayerPrefs.SetInt("leave", 1);
		// viewCount defaults to 3 and drops by one per leave, down to 0, so an unset key becomes
		// 2.
		int viewCount = PlayerPrefs.GetInt("viewCount", 3);
		if (viewCount > 0) {
			PlayerPrefs.SetInt("viewCount", (viewCount - 1));
		}
	}

	public void reset () {
		PhotonNetwork.Disconnect();
		Application.LoadLevel("Game");
	}

	public void channelChange () {
		DataConverter.GetInst().menuObj.SetActive(false);

		if (PhotonNetwork.room != null) {
			if (PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame")) {
				roomlist.GetInst().dTimer = 90.0f;
			}
		}
		channel.GetInst().changeChannel();
	}
}
