/*
 * A board row whose url opens temp[1] only when non-empty.
 */
using UnityEngine;


public class board_list : MonoBehaviour {
	public UILabel[] label;
	public UISprite[] sprite;
	public string[] temp = new string[10];
	
	
	public void url() {
		if(temp[1].Length == 0) {return;}
		Application.OpenURL(temp[1]);
	}
}
