/*
 * Blanks every label in the row when the object awakes.
 */
using UnityEngine;

public class chat_list : MonoBehaviour {

	public UILabel[] label;

	public TweenAlpha fadeTween;

	void Awake () {
		for (int i=0; i < label.GetLength(0); ++i) {
			label[i].text = string.Empty;
		}
	}
}
