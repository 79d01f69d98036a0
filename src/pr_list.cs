/*
 * One slot in pr's groups: set draws it from temp and op, and unset hands its temp[0] to pr.unset.
 */
using UnityEngine;

public class pr_list : MonoBehaviour {
	public UILabel[] label;
	public UISprite[] sprite;
	public string[] temp = new string[10];
	public string[] op = new string[10];

	public void set() {
		sprite[1].spriteName = DataConverter.GetInst().d_string(temp[2]);
		for(int i=0;i<op.GetLength(0);i++) {
			// The last non-empty op wins the label: with op[1] and op[4] set, only op[4] is shown.
			if(op[i].Length > 0) {
				label[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[i]) + DataConverter.GetInst().d_string(op[i]);
			}
		}
		if(sprite[1].spriteName.Length > 0){
			sprite[0].color = Color.white;
		}
	}
	
	public void unset() {
		if(temp[0].Length == 0) {return;}
		pr.GetInst().unset(temp[0]);
	}
}
