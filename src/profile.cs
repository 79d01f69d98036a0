/*
 * Switches the profile screen between tab panels, coloring the chosen tab label and showing only
 * its panel. Choosing tab 3 refreshes piv, and choosing tab 4 calls account_info.
 */
using UnityEngine;
using System;

public class profile : MonoBehaviour
{
	public GameObject[] obj;

	public UILabel[] label;
	public UILabel[] tabLabel;
	public GameObject[] tabObj;
	public UILabel[] roLabel;

	public int[] tabIndex = new int[10];

	private static profile inst = null;

	public static profile GetInst()
	{
		return inst;
	}

	void Awake()
	{
		inst = this;

		obj[0].active = false;

		// Tab 1 is the start tab, and it triggers neither the piv call nor the account call.
		tabManager("1");

		for(int i = 0; i < roLabel.GetLength(0); i++)
		{
			roLabel[i].text = string.Empty;
		}
	}

	public void tabManager(string value)
	{
		tabIndex[0] = Convert.ToInt32(value);

		for(int i = 0; i < tabLabel.GetLength(0); i++)
		{
			if(i == tabIndex[0])
			{
				tabLabel[i].color = new Color(0.0f, 1.0f, 0.792f);
				tabObj[i].active = true;

				if(i == 3)
				{
					piv.GetInst().init();
					piv.GetInst().up_inven();
				}
				else if(i == 4)
				{
					account.GetInst().account_info();
				}
			}
			else
			{
				tabLabel[i].color = new Color(0.72f, 0.72f, 0.72f);
				tabObj[i].active = false;
			}
		}
	}
}
