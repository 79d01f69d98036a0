/*
 * Tints a row's second sprite by its object name, and opens the report dialog for the row.
 */
using UnityEngine;

public class r_list : MonoBehaviour {

	public UILabel[] label;
	public UISprite[] sprite;
	public UILabel[] btnLabel;

	void Start () {
		if (transform.name.Equals ("0") || transform.name.Equals ("1") || transform.name.Equals ("2")) {
			sprite[1].color = Color.green;
		} else if (transform.name.Equals ("3") || transform.name.Equals ("4") || transform.name.Equals ("5")) {
			sprite[1].color = Color.red;
		}
	}

	public void reportOpen () {
		// Only a report button whose label is exactly red opens it.
		if (btnLabel[0].color != Color.red) {
			return;
		}
		ReportManager.GetInst().reportOpen(this);
	}
}
