using UnityEngine;

/// <summary>
/// The on-screen joystick. target is the thumb: its local position is the stick offset that
/// the player moves by (key.rotObj[1]). key.Update presses it from the arrow keys every frame
/// (tapCount = 1, mPressed = true); a frame without a press releases it and centres the thumb.
/// </summary>
public class UIJoystick : MonoBehaviour {
	public Transform target;
	public bool mPressed;
	public int tapCount;

	static UIJoystick inst = null;
	public static UIJoystick GetInst(){
		return inst;
	}
	void Awake(){
		inst = this;
	}

	void LateUpdate(){
		if(tapCount > 0){
			tapCount = 0;
			return;
		}
		if(mPressed){
			mPressed = false;
			target.localPosition = Vector3.zero;
		}
	}
}
