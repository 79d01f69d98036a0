using UnityEngine;

/// <summary>
/// The game camera rig. trans[0] is the rig that follows, trans[1] the local player it follows
/// (GameManager.createPlayer sets it; PlayerController.FixedUpdate moves trans[0] toward it).
/// blur is the death screen effect, obj[0] the dark screen inside fog, obj[1] the blind screen.
/// testObj is the parent of the mobs' HP bars.
/// </summary>
public class CameraController : MonoBehaviour {
	public Transform[] trans;
	public Behaviour blur;
	public GameObject testObj;
	public GameObject[] obj;

	public bool posLock;
	public bool blind;
	float blindTime;

	static CameraController inst = null;
	public static CameraController GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	void Update(){
		// 실명은 blindOff로 정한 시간이 지나면 풀린다.
		if(blind && Time.time >= blindTime){
			blind = false;
		}
		if(obj[1].active != blind){
			obj[1].active = blind;
		}
	}

	public void darkOn(){
		obj[0].active = true;
	}

	public void darkOff(){
		obj[0].active = false;
	}

	// The blind screen stays for value seconds from now.
	public void blindOff(float value){
		blindTime = Time.time + value;
	}
}
