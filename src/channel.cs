using UnityEngine;

/// <summary>
/// The Photon connection. A channel is a separate Photon game version, "<gv>_<channel>", so
/// players see only the rooms of their channel. The player starts in channel 0 ("1채널");
/// 998 is the auxiliary channel ("보조 채널"), and changeChannel switches between the two.
/// </summary>
public class channel : MonoBehaviour {

	public int currentChannel = 0;

	// Set once connect has run after the login, so a resume before the login connects nothing.
	private bool connectSW = false;
	// Set while changeChannel waits for the disconnect before connecting to the new channel.
	private bool changeSW = false;

	private static channel inst = null;

	public static channel GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}

	public void connect () {
		connectSW = true;
		PhotonNetwork.ConnectUsingSettings(DataConverter.GetInst().d_string(UiManager.GetInst().gv) + "_" + currentChannel);
	}

	/// <summary>
	/// Leaves the room and the current channel (menu.channelChange) and connects to the other one;
	/// the loading overlay stays until the new channel's lobby is joined.
	/// </summary>
	public void changeChannel () {
		if (currentChannel == 998) {
			currentChannel = 0;
		} else {
			currentChannel = 998;
		}
		loading.GetInst().on(string.Empty);
		changeSW = true;
		PhotonNetwork.Disconnect();
	}

	/// <summary>
	/// On resume outside a match (GameManager.OnApplicationPause): connects again to the current
	/// channel if the pause disconnected the player.
	/// </summary>
	public void returnChannelState () {
		if (connectSW && PhotonNetwork.connectionState != ConnectionState.Connected) {
			connect();
		}
	}

	void OnDisconnectedFromPhoton () {
		if (changeSW) {
			changeSW = false;
			connect();
		}
	}

	void OnJoinedLobby () {
		loading.GetInst().off();
	}
}
