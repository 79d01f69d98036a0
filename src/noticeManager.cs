/*
 * Fetches notices once through request slot 17 and copies each row's title, content, link and
 * button text into parallel arrays and into the board's notice list. It then steps through the
 * notices one window at a time. noticeSW marks that results have arrived. The first result also
 * schedules NotifyUserInfo two seconds later, which sends fullfn to the object named UserInfo.
 */
using UnityEngine;
using LitJson;

public class noticeManager : MonoBehaviour {

	public UILabel[] label;
	public GameObject noticeObj;

	public string[] title;
	public string[] content;
	public string[] url;
	public string[] button;

	public int noticeIndex;
	public bool noticeSW;

	private static noticeManager inst = null;
	
	public static noticeManager GetInst () {
		return inst;
	}
	
	void Awake () {
		inst = this;
	}

	public void noticeReceive () {
		if (noticeSW) {
			return;
		}

		if (TableManager.GetInst().csw[17])
			return;

		TableManager.GetInst().helper.get(17,TableManager.GetInst().uList[17]);
		TableManager.GetInst().csw[17] = true;
	}

	public void func_notice_result (JsonData json) {
		// Resets the cursor but shows nothing; noticeView must be called to open the first notice.
		noticeIndex = 0;

		// Rows stop at the shorter of the reply and the board's list, and the four arrays must be
		// at least that long.
		for (int i=0; i < json.Count && i < board.GetInst().noticeList.GetLength(0); ++i) {
			JsonData dt = json[i];

			title[i] = dt[0].ToString();
			content[i] = dt[1].ToString();
			url[i] = dt[2].ToString();
			button[i] = dt[3].ToString();

			board.GetInst().noticeList[i].label[0].text = "[00ffd5]" + DataConverter.GetInst().d_string(title[i]);
			board.GetInst().noticeList[i].temp[1] = DataConverter.GetInst().d_string(url[i]);
			board.GetInst().noticeList[i].sprite[0].spriteName = "notice";
			board.GetInst().noticeList[i].gameObject.SetActive(true);
		}

		if (!noticeSW) {
			noticeSW = true;
				Invoke("NotifyUserInfo",2.0f);
		}
	}

	public void NotifyUserInfo () {
		GameObject.Find("UserInfo").SendMessage("fullfn");
	}

	/// <summary>
	/// A non-empty link is opened through d_string before moving on; btn_close moves on without it.
	/// </summary>
	public void btn_ok () {
		if (url[noticeIndex].Length > 0) {
			Application.OpenURL(DataConverter.GetInst().d_string(url[noticeIndex]));
		}

		++noticeIndex;
		noticeView();
	}

	public void btn_close () {
		++noticeIndex;
		noticeView();
	}

	public void noticeView () {
		// An empty title ends the sequence and hides the window, as does a noticeIndex past the
		// array length too. An empty content keeps the previous body text.
		if (noticeIndex < title.Length && title[noticeIndex].Length > 0) {
			label[0].text = DataConverter.GetInst().d_string(title[noticeIndex]);
			if (content[noticeIndex].Length > 0) {
				label[1].text = DataConverter.GetInst().d_string(content[noticeIndex]);
			}
			label[2].text = DataConverter.GetInst().d_string(button[noticeIndex]);
			noticeObj.SetActive(true);
		} else {
			noticeObj.SetActive(false);
		}
	}
}
