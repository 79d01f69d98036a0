/*
 * Drives the login screen: Start shows the loading overlay, requests table 8 and prefills id and
 * password from PlayerPrefs through d_string. Login, login check and registration post field
 * values via TableManager's helper under numeric slots. Each sets that slot's csw flag, so a
 * repeated tap is ignored while the flag stays set. btn_open and btn_close swap the two obj
 * panels, and GetInst returns the instance stored in Awake.
 */
using UnityEngine;
using LitJson;

using System.Collections.Generic;

public class LoginScreen : MonoBehaviour {

	/// <summary>
	/// Index 0 is the id and 1 the password; rgInput holds four fields, posted in order as i1 to
	/// i4.
	/// </summary>
	public UIInput[] lgInput;
	public UIInput[] rgInput;

	public GameObject[] obj;

	public UILabel updateLabel;

	private static LoginScreen inst = null;

	public static LoginScreen GetInst () {
		return inst;
	}

	void Awake () {
		inst = this;
	}

	void Start () {
		loading.GetInst().on(string.Empty);

		TableManager.GetInst().helper.get(8,TableManager.GetInst().uList[8]);
		TableManager.GetInst().csw[8] = true;

		lgInput[0].value = DataConverter.GetInst().d_string(PlayerPrefs.GetString("id",string.Empty));
		lgInput[1].value = DataConverter.GetInst().d_string(PlayerPrefs.GetString("password",string.Empty));
		updateLabel.text = "업데이트가 필요합니다. [sub](v" + DataConverter.GetInst().d_string(UiManager.GetInst().gv) + ")";
	}

	public void btn_lg () {
		// Login is refused with a wait message until the tables have arrived, and ignored while
		// slot 2 is still flagged.
		if (!TableManager.GetInst().tableCheck()) {
			msg_mg.GetInst().room_base("게임 정보를 받는 중입니다. 잠시만 기다려 주세요. [계속 이 글이 뜬다면 재실행 부탁드립니다.]",Color.yellow);
			return;
		}

		if (TableManager.GetInst().csw[2]) {
			return;
		}

		// An empty id or password returns silently.
		if (lgInput[0].value.Length == 0 || lgInput[1].value.Length == 0)
			return;

		Dictionary<string,string> stringPostVars = new Dictionary<string,string>();
		stringPostVars.Add("i1",lgInput[0].value);
		stringPostVars.Add("i2",lgInput[1].value);
		TableManager.GetInst().helper.post(2,TableManager.GetInst().uList[2],stringPostVars);
		TableManager.GetInst().csw[2] = true;

		// Slot 7 is posted right after slot 2 with the same credentials.
		RequestLoginCheck();

		GameManager.GetInst().gameSound(8);
	}

	/// <summary>
	/// Does not test csw[7] itself, so repeat protection comes only from btn_lg's check of slot 2.
	/// </summary>
	public void RequestLoginCheck () {
		Dictionary<string,string> stringPostVars = new Dictionary<string,string>();
		stringPostVars.Add("i1",lgInput[0].value);
		stringPostVars.Add("i2",lgInput[1].value);
		TableManager.GetInst().helper.post(7,TableManager.GetInst().uList[7],stringPostVars);
		TableManager.GetInst().csw[7] = true;
	}

	public void btn_rg () {
		if (TableManager.GetInst().csw[3]) {
			return;
		}

		// All four registration fields must be non-empty; otherwise nothing is sent.
		if (rgInput[0].value.Length == 0 || rgInput[1].value.Length == 0 || rgInput[2].value.Length == 0 || rgInput[3].value.Length == 0)
			return;

		Dictionary<string,string> stringPostVars = new Dictionary<string,string>();
		stringPostVars.Add("i1",rgInput[0].value);
		stringPostVars.Add("i2",rgInput[1].value);
		stringPostVars.Add("i3",rgInput[2].value);
		stringPostVars.Add("i4",rgInput[3].value);
		TableManager.GetInst().helper.post(3,TableManager.GetInst().uList[3],stringPostVars);
		TableManager.GetInst().csw[3] = true;
	}

	public void btn_close () {
		// Clears only the login inputs; btn_open clears only the registration inputs.
		for (int i=0; i < lgInput.GetLength(0); ++i) {
			lgInput[i].value = string.Empty;
		}
		obj[0].SetActive(true);
		obj[1].SetActive(false);
	}

	public void btn_open () {
		for (int i=0; i < rgInput.GetLength(0); ++i) {
			rgInput[i].value = string.Empty;
		}
		obj[0].SetActive(false);
		obj[1].SetActive(true);
	}

	public void btn_cafe () {
		Application.OpenURL("http://community.example/game");
	}

	public void btn_google () {
		Application.OpenURL("market://details?id=com.example.game");
	}

	public void btn_apk () {
		Application.OpenURL("https://downloads.example/game.apk");
	}

	public void btn_search () {
		msg_mg.GetInst().room_base("준비중 입니다.",Color.red);
	}
}
