using UnityEngine;

/// <summary>
/// The buff effects shown on a player (PlayerController.effectTemp): pObj[0] for buff 20
/// (shorter cooldowns), pObj[1] for buff 21 (+20 damage on hits), pObj[2] kept off.
/// </summary>
public class bf_effect : MonoBehaviour {
	public GameObject[] pObj;
}
