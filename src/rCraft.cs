/*
 * Drives a combining screen: createList fills entries from UiManager.pivList, craftIN moves one
 * unit of an entry into the first free cSprite slot, and craftOUT moves a slot back, copying the
 * four temp strings between entry and slot rCraft_list components. After each move, sortList
 * reorders the entries and cBtnManager shows a button for two or five filled slots. craftCheckOpen
 * and Btn_craft post requests that are answered in func_ccOpen_result and func_craft_result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

public class rCraft : MonoBehaviour
{
	public rCraft_list[] list;
	public UIGrid grid;

	/// <summary>
	/// Combine slots; an empty sprite name means the slot is free. Btn_craft reads indices 0 to 4,
	/// so five slots are expected.
	/// </summary>
	public UISprite[] cSprite;
	public UISprite[] cnSprite;
	public UISprite rSprite;
	public GameObject[] obj;
	public GameObject[] cObj;
	public UILabel[] crLabel;
	public UISprite[] crSprite;
	public GameObject[] bObj;
	public GameObject[] ccObj;
	public UILabel[] ccLabel;

	/// <summary>
	/// Slot count sent with craftCheckOpen, kept so that the reply knows which price to show.
	/// </summary>
	int mtCount;
	/// <summary>
	/// True for 0.1 seconds after each move; craftIN and craftOUT return while it is set.
	/// </summary>
	public bool wait;

	private static rCraft inst = null;

	public static rCraft GetInst()
	{
		return inst;
	}

	void Awake()
	{
		inst = this;
	}

	void Start()
	{
		craftCheckClose();

		infoView(0);
	}

	public void createList()
	{
		for(int i = 0; i < list.GetLength(0); i++)
		{
			list[i].temp[0] = string.Empty;
			list[i].temp[1] = string.Empty;
			list[i].temp[2] = string.Empty;
			list[i].temp[3] = string.Empty;
			list[i].label[0].text = string.Empty;
			list[i].label[1].text = string.Empty;
			list[i].sprite[0].spriteName = string.Empty;
			list[i].gameObject.active = false;
		}

		// i counts filled entries and ii walks pivList, and the loop ends when either runs out;
		// list[i] was hidden above, so the active test does not stop it early.
		for(int i = 0, ii = 0; ii < UiManager.GetInst().pivList.Count && i < list.GetLength(0) && !list[i].gameObject.active; ii++)
		{
			// Only items whose info[1] is "0" after d_string and whose info[4] is empty are
			// listed.
			if(DataConverter.GetInst().d_string(UiManager.GetInst().pivList[ii].info[1]).Equals("0") && UiManager.GetInst().pivList[ii].info[4].Length == 0)
			{
				for(int j = 0; j < TableManager.GetInst().riList.Count; j++)
				{
					// info[2] is compared with riList keys as stored; temp[0] and temp[1] keep the
					// stored strings, which setInfo later passes through d_string.
					if(TableManager.GetInst().riList[j].bi[0].Equals(UiManager.GetInst().pivList[ii].info[2]))
					{
						list[i].temp[0] = TableManager.GetInst().riList[j].bi[1];
						list[i].temp[1] = TableManager.GetInst().iiopString[DataConverter.GetInst().d_int(TableManager.GetInst().riList[j].bi[4])] + TableManager.GetInst().riList[j].bi[3];
					}
				}
				// temp[2] holds the count and temp[3] the item key, which setInfo turns into the
				// sprite name.
				list[i].temp[2] = UiManager.GetInst().pivList[ii].info[3];
				list[i].temp[3] = UiManager.GetInst().pivList[ii].info[2];

				list[i].setInfo();
				list[i].gameObject.active = true;
				i++;
			}
		}

		for(int i = 0; i < cSprite.GetLength(0); i++)
		{
			cSprite[i].spriteName = string.Empty;
		}

		for(int i = 0; i < cnSprite.GetLength(0); i++)
		{
			cnSprite[i].gameObject.active = true;
		}

		sortList();

		cBtnManager();

		obj[0].active = true;
	}

	public void initInfoView()
	{
		infoView(0);
	}

	public void infoView(int value)
	{
		for(int i = 0; i < cObj.GetLength(0); i++)
		{
			if(i == value)
			{
				cObj[i].active = true;
			}
			else
			{
				cObj[i].active = false;
			}
		}
	}

	public void craftIN(string value)
	{
		if(value.Length == 0)
		{
			return;
		}

		bool kind = false;
		// value is a sprite name split on '_', and its first and second parts must match those of
		// every filled slot: with a slot holding "a_1_x", "a_2_y" fails on the second part and
		// only a message is shown.
		string[] temp = Regex.Split(value, "_");

		if(temp.GetLength(0) < 2)
		{
			return;
		}

		for(int i = 0; i < cSprite.GetLength(0); i++)
		{
			if(cSprite[i].spriteName.Length > 0)
			{
				string[] temp1 = Regex.Split(cSprite[i].spriteName, "_");

				if(!temp[0].Equals(temp1[0]))
				{
					msg_mg.GetInst().room_base("조합창에 있는 같은 종류의 룬만 조합 가능합니다.", Color.red);

					kind = true;
				}
				else if(!temp[1].Equals(temp1[1]))
				{
					msg_mg.GetInst().room_base("조합창에 있는 같은 등급의 룬만 조합 가능합니다.", Color.red);

					kind = true;
				}
			}
		}

		// The match check runs before the wait check, so a mismatch message appears even while a
		// move is pending.
		if(kind)
		{
			return;
		}

		if(wait)
		{
			return;
		}
		wait = true;

		for(int i = 0; i < list.GetLength(0); i++)
		{
			if(list[i].gameObject.active && list[i].sprite[0].spriteName.Equals(value))
			{
				bool set = false;

				for(int ii = 0; ii < cSprite.GetLength(0); ii++)
				{
					// Only the first free slot takes a unit, and only if the d_float count is at
					// least 1: a count of 3 becomes 2, and the slot gets a count of 1.
					if(!set && cSprite[ii].spriteName.Length == 0 && DataConverter.GetInst().d_float(list[i].temp[2]) >= 1.0f)
					{
						list[i].temp[2] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(list[i].temp[2]) - 1.0f);

						cSprite[ii].spriteName = list[i].sprite[0].spriteName;
						cSprite[ii].GetComponent<rCraft_list>().temp[0] = list[i].temp[0];
						cSprite[ii].GetComponent<rCraft_list>().temp[1] = list[i].temp[1];
						cSprite[ii].GetComponent<rCraft_list>().temp[2] = DataConverter.GetInst().e("1");
						cSprite[ii].GetComponent<rCraft_list>().temp[3] = list[i].temp[3];

						cnSprite[ii].gameObject.active = false;

						if(DataConverter.GetInst().d_float(list[i].temp[2]) <= 0.0f)
						{
							list[i].temp[0] = string.Empty;
							list[i].temp[1] = string.Empty;
							list[i].temp[2] = string.Empty;
							list[i].temp[3] = string.Empty;
							list[i].label[0].text = string.Empty;
							list[i].label[1].text = string.Empty;
							list[i].sprite[0].spriteName = string.Empty;
							list[i].gameObject.active = false;
						}
						else
						{
							list[i].setInfo();
						}

						set = true;
					}
				}
			}
		}

		sortList();

		cBtnManager();

		GameManager.GetInst().gameSound(10);
		Invoke("waitOff", 0.1f);
	}

	void waitOff()
	{
		wait = false;
	}

	public void craftOUT(string value)
	{
		if(wait)
		{
			return;
		}
		wait = true;

		bool set = false;

		for(int i = 0; i < list.GetLength(0); i++)
		{
			// value is the slot index as text. If an active entry shows the same sprite, the unit
			// is added back to its count, e.g. 2 becomes 3.
			if(list[i].gameObject.active && !set && list[i].sprite[0].spriteName.Equals(cSprite[Convert.ToInt32(value)].spriteName))
			{
				set = true;

				cSprite[Convert.ToInt32(value)].spriteName = string.Empty;

				cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[0] = string.Empty;
				cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[1] = string.Empty;
				cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[2] = string.Empty;
				cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[3] = string.Empty;

				cnSprite[Convert.ToInt32(value)].gameObject.active = true;

				list[i].temp[2] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(list[i].temp[2]) + 1.0f);

				list[i].setInfo();
			}
		}

		// With no matching entry, the first hidden entry takes the slot's four temp strings,
		// including its count of 1. If every entry is active, the slot stays filled.
		if(!set)
		{
			for(int i = 0; i < list.GetLength(0); i++)
			{
				if(!set && !list[i].gameObject.active)
				{
					set = true;

					list[i].temp[0] = cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[0];
					list[i].temp[1] = cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[1];
					list[i].temp[2] = cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[2];
					list[i].temp[3] = cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[3];

					list[i].setInfo();
					list[i].gameObject.active = true;

					cSprite[Convert.ToInt32(value)].spriteName = string.Empty;

					cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[0] = string.Empty;
					cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[1] = string.Empty;
					cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[2] = string.Empty;
					cSprite[Convert.ToInt32(value)].GetComponent<rCraft_list>().temp[3] = string.Empty;

					cnSprite[Convert.ToInt32(value)].gameObject.active = true;
				}
			}
		}

		sortList();

		cBtnManager();

		GameManager.GetInst().gameSound(10);
		Invoke("waitOff", 0.1f);
	}

	public void cBtnManager()
	{
		int set = 0;
		for(int i = 0; i < cSprite.GetLength(0); i++)
		{
			if(cSprite[i].spriteName.Length > 0)
			{
				set++;
			}
		}

		// Two filled slots show bObj[0] and five show bObj[1]; any other count, e.g. 3, hides
		// both.
		if(set == 2)
		{
			bObj[0].active = true;
			bObj[1].active = false;
		}
		else if(set == 5)
		{
			bObj[0].active = false;
			bObj[1].active = true;
		}
		else
		{
			bObj[0].active = false;
			bObj[1].active = false;
		}
	}

	void sortList()
	{
		// Entries are named by their key through d_string, and empty ones "z", so that Reposition
		// on a name-sorted grid orders them by key.
		for(int i = 0; i < list.GetLength(0) - 1; i++)
		{
			if(list[i].temp[3].Length > 0)
			{
				list[i].gameObject.name = DataConverter.GetInst().d_string(list[i].temp[3]);
			}
			else
			{
				list[i].gameObject.name = "z";
			}
		}

		grid.Reposition();
	}

	public void close()
	{
		obj[0].active = false;
	}

	public void craftCheckOpen(string count)
	{
		// csw slot 29 marks a price check as sent; while it is set, nothing is posted.
		if(TableManager.GetInst().csw[29])
		{
			return;
		}

		mtCount = Convert.ToInt32(count);
		// Only the first filled slot's sprite name is sent; with no slot filled, i1 is an empty
		// string.
		string rn = string.Empty;
	
		for(int i = 0; i < cSprite.GetLength(0); i++)
		{
			if(rn.Length == 0 && cSprite[i].spriteName.Length > 0)
			{
				rn = cSprite[i].spriteName;
			}
		}

		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("i1", rn);

		TableManager.GetInst().helper.post(29, TableManager.GetInst().uList[29], form);
		TableManager.GetInst().csw[29] = true;
	}

	public void craftCheckClose()
	{
		ccObj[0].active = false;
	}

	public void func_ccOpen_result(JsonData json)
	{
		JsonData jd = json[0];

		string[] temp = Regex.Split(jd[0].ToString(), "/");
		// A reply with fewer than two '/' fields is an error. Otherwise, "100/300" with mtCount 5
		// shows "300 IP", and with mtCount 2 shows "100 IP"; any other mtCount leaves the price
		// label unchanged.
		if(temp.GetLength(0) > 1)
		{
			ccLabel[0].text = mtCount.ToString();
			if(mtCount == 2)
			{
				ccLabel[1].text = temp[0] + " IP";
			}
			else if(mtCount == 5)
			{
				ccLabel[1].text = temp[1] + " IP";
			}

			ccObj[0].active = true;
		}
		else
		{
			msg_mg.GetInst().room_base("Error 29", Color.red);
		}
	}

	public void Btn_craft()
	{
		// These run before the csw check, so they take effect even when no request is sent.
		infoView(1);
		craftCheckClose();

		if(TableManager.GetInst().csw[30])
		{
			return;
		}

		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		form.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		form.Add("i3", cSprite[0].spriteName);
		form.Add("i4", cSprite[1].spriteName);
		form.Add("i5", cSprite[2].spriteName);
		form.Add("i6", cSprite[3].spriteName);
		form.Add("i7", cSprite[4].spriteName);

		TableManager.GetInst().helper.post(30, TableManager.GetInst().uList[30], form);
		TableManager.GetInst().csw[30] = true;
	}

	public void func_craft_result(JsonData json)
	{
		JsonData jd = json[0];

		string[] temp = Regex.Split(jd[0].ToString(), "/");

		// Field 0 is a status code; on "craft", field 1 is the resulting sprite name, which is
		// looked up in riList after passing through e.
		if(temp[0].Equals("craft"))
		{
			crSprite[0].spriteName = temp[1];
			for(int i = 0; i < TableManager.GetInst().riList.Count; i++)
			{
				if(TableManager.GetInst().riList[i].bi[0].Equals(DataConverter.GetInst().e(temp[1])))
				{
					crLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[1]);
					crLabel[1].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[DataConverter.GetInst().d_int(TableManager.GetInst().riList[i].bi[4])]) + DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[3]);
				}
			}

			infoView(2);

			GameManager.GetInst().gameSound(9);

			UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
			piv.GetInst().up_inven();
		}
		else if(temp[0].Equals("st"))
		{
			// "st" shows a message but keeps the list and slots; the other failure codes below
			// rebuild them with createList.
			msg_mg.GetInst().room_base("조합 비용이 부족합니다.", Color.red);
		}
		else if(temp[0].Equals("f1"))
		{
			msg_mg.GetInst().room_base("조합 재료를 찾을 수 없습니다.", Color.red);

			createList();
		}
		else if(temp[0].Equals("f0"))
		{
			msg_mg.GetInst().room_base("조합 정보 오류.", Color.red);

			createList();
		}
		else
		{
			msg_mg.GetInst().room_base("Error 30", Color.red);

			createList();
		}
	}
}
