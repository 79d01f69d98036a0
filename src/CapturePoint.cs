using UnityEngine;
using System.Collections;

/// <summary>
/// A coin on the map (GameManager.crList, pooled). A gate kill or a player's death drops it
/// (createCR); its child tagged "Core" is the pickup. crOwner is the name of the player who took
/// it (empty while it lies), crValue the coins it gives. getid and getTime: only the player with
/// view id getid may take it before getTime.
/// </summary>
public class CapturePoint : MonoBehaviour {
	public string crOwner = string.Empty;
	public string crValue = string.Empty;
	public int getid;
	public double getTime;

	// cr: the coins it gives; anim: the drop animation (the animator's "State").
	public IEnumerator createCR(int cr, int anim){
		crValue = DataConverter.GetInst().e(cr);
		Animator ani = GetComponent<Animator>();
		if(ani != null){
			ani.SetInteger("State",anim);
		}
		yield break;
	}
}
