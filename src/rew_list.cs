/*
 * Holds a row's widgets and ten strings; Start renames the object to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class rew_list : Photon.MonoBehaviour {

	public UILabel[] label;
	public UISprite[] sprite;
	public GameObject[] obj;

	public string[] temp = new string[10];

	void Start () {
		this.transform.name = "0";
	}
}
