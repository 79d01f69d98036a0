/*
 * Shows a user's history in one of five layouts: historyList posts a request for the chosen tab,
 * and func_history_result turns the JSON reply into rows of history_list entries. hIndex links the
 * two: historyList sets it and func_history_result reads it to pick the layout. Rows are reused,
 * so each reply first hides all of them and then shows one per JSON row.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using LitJson;

public class history : MonoBehaviour
{
	/// <summary>
	/// Entry i shows JSON row i, so a reply must have no more rows than list has entries.
	/// </summary>
	public history_list[] list;

	/// <summary>
	/// Tab last requested; func_history_result picks its layout from this.
	/// </summary>
	public int hIndex;
	public UILabel[] label;

	/// <summary>
	/// Set in Awake, so GetInst returns null before this component wakes.
	/// </summary>
	private static history inst = null;

	public static history GetInst()
	{
		return inst;
	}

	void Awake()
	{
		inst = this;
	}

	void Start()
	{
		for(int i = 0; i < list.GetLength(0); i++)
		{
			list[i].gameObject.active = false;
		}
	}

	public void historyList(string value)
	{
		// Slot 28 of TableManager.csw marks this request as sent; while it is set, the call
		// returns without posting and without changing hIndex or the label colors.
		int i = 28;
		if(TableManager.GetInst().csw[i])
		{
			return;
		}

		Dictionary<string, string> form = new Dictionary<string, string>();
		// i1 and i2 come from UiManager.info through d_string; i3 is the tab index text as given,
		// e.g. "2".
		form.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		form.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		form.Add("i3", value);

		TableManager.GetInst().helper.post(i, TableManager.GetInst().uList[i], form);
		TableManager.GetInst().csw[i] = true;

		hIndex = Convert.ToInt32(value);

		// Only the label at hIndex gets the selected color; with hIndex 2, label 2 is colored and
		// the rest are grayed.
		for(int ii = 0; ii < label.GetLength(0); ii++)
		{
			if(ii == hIndex)
			{
				label[ii].color = new Color(0.0f, 1.0f, 0.792f);
			}
			else
			{
				label[ii].color = new Color(0.72f, 0.72f, 0.72f);
			}
		}
	}

	public void func_history_result(JsonData json)
	{
		// Hiding first keeps rows from a longer earlier reply from staying visible.
		for(int i = 0; i < list.GetLength(0); i++)
		{
			list[i].gameObject.active = false;
		}

		// Tabs 0 and 1 split jd[0], after d_string, on '/' and read fields by position; field 4
		// must be a valid index into TableManager.ciList.
		if(hIndex == 0)
		{
			for(int i = 0; i < json.Count; i++)
			{
				JsonData jd = json[i];

				int ci = Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[4]);

				list[i].label[0].text = DataConverter.GetInst().d_string(jd[1].ToString());
				// Worked values: field 8 "12.6" prints 13 through the "#0" format; fields 9 and
				// 10, 0 and 7, print 1 and 8; field 6, 1830, prints 30 after integer division by
				// 60. Field 5 appears twice, through lvFunc and raw.
				list[i].label[1].text = DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ci].bi[1]) + " | +" + DataConverter.GetInst().d_string(jd[2].ToString()) + "XP | Lv." + DataConverter.GetInst().lvFunc(DataConverter.GetInst().e(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[5])) + "(" + Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[5] + "), 전투력 " + Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[7] + ", 포인트 " + Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[8]).ToString("#0") + " | " + (Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[9]) + 1) + "위 (" + (Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[10]) + 1) + "인) | " + (Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[6]) / 60) + "분 게임";

				list[i].gameObject.active = true;
			}
		}
		else if(hIndex == 1)
		{
			for(int i = 0; i < json.Count; i++)
			{
				JsonData jd = json[i];

				int ci = Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[4]);

				list[i].label[0].text = DataConverter.GetInst().d_string(jd[1].ToString());
				// Tab 0's layout plus field 3, printed after the XP value with an LP suffix.
				list[i].label[1].text = DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ci].bi[1]) + " | +" + DataConverter.GetInst().d_string(jd[2].ToString()) + "XP, +" + Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[3] + "LP | Lv." + DataConverter.GetInst().lvFunc(DataConverter.GetInst().e(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[5])) + "(" + Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[5] + "), 전투력 " + Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[7] + ", 포인트 " + Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[8]).ToString("#0") + " | " + (Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[9]) + 1) + "위 (" + (Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[10]) + 1) + "인) | " + (Convert.ToInt32(Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/")[6]) / 60) + "분 게임";

				list[i].gameObject.active = true;
			}
		}
		else if(hIndex == 2)
		{
			for(int i = 0; i < json.Count; i++)
			{
				JsonData jd = json[i];

				// Field 0 picks the entry type; an unknown type leaves label[1] with its previous
				// text.
				string[] tr = Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/");

				list[i].label[0].text = DataConverter.GetInst().d_string(jd[1].ToString());

				if(tr[0].Equals("rb"))
				{
					for(int ri = 0; ri < TableManager.GetInst().riList.Count; ri++)
					{
						// The raw field goes through e before it is compared with bi[0]; with
						// several matches the last one wins, and with none label[1] is not set.
						if(TableManager.GetInst().riList[ri].bi[0].Equals(DataConverter.GetInst().e(tr[1])))
						{
							list[i].label[1].text = "[룬 구매] " + DataConverter.GetInst().d_string(TableManager.GetInst().riList[ri].bi[1]) + " -" + DataConverter.GetInst().d_string(jd[2].ToString()) + "IP";
						}
					}
				}
				else if(tr[0].Equals("nc"))
				{
					list[i].label[1].text = "[닉네임 변경] " + tr[1] + " -> " + tr[2] + " -" + DataConverter.GetInst().d_string(jd[2].ToString()) + "IP";
				}
				else if(tr[0].Equals("rc"))
				{
					for(int ri = 0; ri < TableManager.GetInst().riList.Count; ri++)
					{
						if(TableManager.GetInst().riList[ri].bi[0].Equals(DataConverter.GetInst().e(tr[1])))
						{
							list[i].label[1].text = "[룬 조합] " + DataConverter.GetInst().d_string(TableManager.GetInst().riList[ri].bi[1]) + " -" + DataConverter.GetInst().d_string(jd[2].ToString()) + "IP";
						}
					}
				}

				list[i].gameObject.active = true;
			}
		}
		else if(hIndex == 3)
		{
			for(int i = 0; i < json.Count; i++)
			{
				JsonData jd = json[i];

				string[] ti = Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/");

				list[i].label[0].text = DataConverter.GetInst().d_string(jd[1].ToString());

				// Any other type leaves label[1] unchanged.
				if(ti[0].Equals("attend"))
				{
					list[i].label[1].text = "출석 체크 보상 +" + DataConverter.GetInst().d_string(jd[2].ToString()) + "IP";
				}
				else if(ti[0].Equals("review"))
				{
					list[i].label[1].text = "리뷰 작성 보상 +" + DataConverter.GetInst().d_string(jd[2].ToString()) + "IP";
				}

				list[i].gameObject.active = true;
			}
		}
		else if(hIndex == 4)
		{
			for(int i = 0; i < json.Count; i++)
			{
				JsonData jd = json[i];

				string[] tr = Regex.Split(DataConverter.GetInst().d_string(jd[0].ToString()), "/");

				list[i].label[0].text = DataConverter.GetInst().d_string(jd[1].ToString());

				// Unlike tab 2, table keys go through d_string and are compared with the raw
				// fields: field 1 against chestiList, and field 3 against riList.
				if(tr[0].Equals("chest"))
				{
					string cm = string.Empty;
					for(int ci = 0; ci < TableManager.GetInst().chestiList.Count; ci++)
					{
						if(DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[ci].bi[0]).Equals(tr[1]))
						{
							cm = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[ci].bi[1]);
						}
					}

					string got = string.Empty;
					// When field 2 is "r", field 3 is a riList key to look up; when it is "ip",
					// field 3 is an amount; any other value leaves got empty.
					if(tr[2].Equals("r"))
					{
						for(int ri = 0; ri < TableManager.GetInst().riList.Count; ri++)
						{
							if(DataConverter.GetInst().d_string(TableManager.GetInst().riList[ri].bi[0]).Equals(tr[3]))
							{
								got = DataConverter.GetInst().d_string(TableManager.GetInst().riList[ri].bi[1]);
							}
						}
					}
					else if(tr[2].Equals("ip"))
					{
						got = tr[3] + " IP";
					}

					list[i].label[1].text = "[ " + cm + " ]를 열어 [ " + got + " ]을(를) 획득하였습니다.";
				}
				else if(tr[0].Equals("nt"))
				{
					list[i].label[1].text = "[게시글] " + tr[1];
				}

				list[i].gameObject.active = true;
			}
		}
	}
}
