/*
 * Widget holder for one ranking row; label and obj[0] serve most handlers, label2 and obj[1]
 * func_ranking10.
 */
using UnityEngine;

public class ranking_list : MonoBehaviour {
	public UILabel[] label;
	public UILabel[] label2;
	public UISprite[] sprite;
	public GameObject[] obj;
	public string[] temp = new string[10];
}
