using UnityEngine;

/// <summary>
/// Short messages to the player: room_base on the lobby and room banner, detail_info on the
/// in-match label. Each sets its label's text and colour (the labels are filled by the scene).
/// </summary>
public class msg_mg : MonoBehaviour {

	public UILabel baseLabel;
	public UILabel detailLabel;

	private static msg_mg inst = null;

	public static msg_mg GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}

	public void room_base (string value, Color color) {
		baseLabel.text = value;
		baseLabel.color = color;
	}

	public void detail_info (string value, Color color) {
		detailLabel.text = value;
		detailLabel.color = color;
	}
}
