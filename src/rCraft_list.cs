/*
 * One list entry or combine slot: setInfo shows the four temp strings through d_string, and set
 * and unset forward clicks to rCraft unless temp[0] is empty.
 */
using UnityEngine;

public class rCraft_list : MonoBehaviour
{
	public UILabel[] label;
	public UISprite[] sprite;
	public string[] temp = new string[10];

	public void setInfo()
	{
		label[0].text = DataConverter.GetInst().d_string(temp[0]);
		label[1].text = DataConverter.GetInst().d_string(temp[1]);
		label[2].text = "x" + DataConverter.GetInst().d_string(temp[2]);
		sprite[0].spriteName = DataConverter.GetInst().d_string(temp[3]);
	}

	public void set()
	{
		if(temp[0].Length == 0)
		{
			return;
		}

		rCraft.GetInst().craftIN(sprite[0].spriteName);
	}

	public void unset()
	{
		if(temp[0].Length == 0)
		{
			return;
		}

		// The object's name must be its slot index, e.g. "3".
		rCraft.GetInst().craftOUT(transform.name);
	}
}
