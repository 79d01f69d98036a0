/*
 * Displays one room row from its temp slots and forwards the selected room to roomlist's info
 * popup.
 */
using UnityEngine;


public class roomlist_list : MonoBehaviour {
	public UILabel[] label;
	public GameObject[] obj;
	public string[] temp = new string[10];
	
	public void setInfo() {
	    // Only the part of temp[0] before the first "#" is displayed, e.g. "Arena#7" shows
	    // "Arena".
	    string[] temp_r_name = System.Text.RegularExpressions.Regex.Split(temp[0], "#");
		label[0].text = temp_r_name[0];
		
		// A non-empty temp[4] (password) marks the room private: yellow instead of cyan.
		if(temp[4].Length == 0) {
		    label[0].color = Color.cyan;
		} else {
		    label[0].color = Color.yellow;
		}
		label[1].text = "[" + temp[2] + " / " + temp[3] + "]";
	}
	
	public void enterRoom() {
	    roomlist.GetInst().riLabel[0].text = label[0].text;
	    roomlist.GetInst().riLabel[1].text = label[1].text;
	    
	    if(temp[4].Length == 0) {
	        roomlist.GetInst().riLabel[2].text = "공개";
	        roomlist.GetInst().riObj[1].active = false;
	    } else {
	        roomlist.GetInst().riLabel[2].text = "비공개";
	        roomlist.GetInst().riObj[1].active = true;
	    }
	    
	    
	    // riName receives the full temp[0], including any "#" suffix, unlike the displayed label.
	    roomlist.GetInst().riPass = temp[4];
	    roomlist.GetInst().riName = temp[0];
	    
	    roomlist.GetInst().riOpen();
	}
	
	
	
}
