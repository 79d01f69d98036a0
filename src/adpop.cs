using UnityEngine;

/// <summary>
/// The RP top-up popup, opened from the black market's "not enough RP" prompt (bm.rpOpen).
/// </summary>
public class adpop : MonoBehaviour {
	public GameObject obj;

	static adpop inst = null;
	public static adpop GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	public void viewpop(){
		obj.active = true;
	}
}
