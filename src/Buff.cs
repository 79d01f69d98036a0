using UnityEngine;

/// <summary>
/// A map buff (a trigger tagged "Buff"). The local player who touches it gets the buff type for
/// time seconds through PlayerController's SendMBuff, as a mob kill gives it (20 and 21 are the
/// two buffs bf_effect shows); touching it again while the buff lasts renews the time.
/// </summary>
public class Buff : MonoBehaviour {
	public int type = 20;
	public float time = 90f;

	public void excute(GameObject value){
		value.GetComponent<PlayerController>().photonView.RPC("SendMBuff",PhotonTargets.All,type,PhotonNetwork.time+time);
	}
}
