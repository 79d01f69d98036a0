using UnityEngine;

/// <summary>
/// The friend panels (obj[0], obj[1]); other lobby panels close them when they open.
/// </summary>
public class Friend : MonoBehaviour {
	public GameObject[] obj;

	static Friend inst = null;
	public static Friend GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	public void closeOpen(){
		for(int a=0;a<obj.GetLength(0);a++){
			obj[a].active = false;
		}
	}
}
