using UnityEngine;

/// <summary>
/// The blocking loading overlay: obj[0] is the overlay, label its text (e.g. "방 입장중 입니다.").
/// </summary>
public class loading : MonoBehaviour {

	public GameObject[] obj;
	public UILabel label;

	private static loading inst = null;

	public static loading GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}

	public void on (string value) {
		label.text = value;
		obj[0].SetActive(true);
	}

	public void off () {
		obj[0].SetActive(false);
	}
}
