/*
 * Destroys its own GameObject when Photon reports that the client joined the lobby.
 */
using UnityEngine;

public class ps_21_area : MonoBehaviour {

	void OnJoinedLobby(){
		Destroy(gameObject);
	}

}
