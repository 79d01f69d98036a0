using UnityEngine;

/// <summary>
/// The map's gates. gObj[n] is the parent of gate mob n, gPosObj[n] its marker, shown while that
/// gate stands. sortSeq puts the gate numbers in a random order (seqTemp), stored with a new
/// room as "seqG". playTimeTemp counts the seconds spent in the current room.
/// </summary>
public class mg_gate : MonoBehaviour {
	public GameObject[] gObj;
	public GameObject[] gPosObj;
	public int[] seqTemp;
	public double playTimeTemp;

	static mg_gate inst = null;
	public static mg_gate GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	void Update(){
		if(PhotonNetwork.room == null){
			playTimeTemp = 0;
			return;
		}
		playTimeTemp += Time.deltaTime;
	}

	public void sortSeq(){
		seqTemp = new int[gObj.GetLength(0)];
		for(int a=0;a<seqTemp.GetLength(0);a++){
			seqTemp[a] = a;
		}
		for(int a=seqTemp.GetLength(0)-1;a>0;a--){
			int b = Random.Range(0,a+1);
			int temp = seqTemp[a];
			seqTemp[a] = seqTemp[b];
			seqTemp[b] = temp;
		}
	}
}
