/*
 * Drives a one-time review reward through two server requests, and sprite[0]'s alpha marks whether
 * the reward is still open. Start dims sprite[0] to 0.3 and hides sprite[1]. A request 26 reply of
 * "ok" raises the alpha to 1 and shows sprite[1]; "al" dims them again. Btn_attend posts request
 * 27 only at full alpha. Its "ok" reply dims the sprite again, syncs info, opens the store page
 * and shows obj[0] two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class review : MonoBehaviour {
    public GameObject[] obj;
    public UISprite[] sprite;

    private static review inst = null;
    public static review GetInst()
    {
        return inst;
    }
    void Awake()
    {
        review.inst = this;
    }

	void Start () {
        this.obj[0].active = false;

        this.sprite[0].alpha = 0.3f;
        this.sprite[1].gameObject.active = false;
	}
    
	public void attend_check() {
		int id = 26;
		// The csw flag is set after posting and isn't cleared here, so repeat calls post nothing
		// while it stays true.
		if (TableManager.GetInst ().csw [id]) {return;}
		Dictionary<string,string> param = new Dictionary<string,string> ();
		param.Add ("i1", DataConverter.GetInst ().d_string (UiManager.GetInst ().info[0]));
		param.Add ("i2", DataConverter.GetInst ().d_string (UiManager.GetInst ().info[1]));
		TableManager.GetInst ().helper.post (id, TableManager.GetInst ().uList[id], param);
		TableManager.GetInst ().csw [id] = true;
	}

	public void func_ac_result(JsonData json)
	{
		JsonData result = json[0];

		if (result[0].ToString().Equals("ok")) {
            this.sprite[0].alpha = 1f;
            this.sprite[1].gameObject.active = true;
		}
		else if (result[0].ToString().Equals("al")) {
            this.sprite[0].alpha = 0.3f;
            this.sprite[1].gameObject.active = false;
        }
		else {
			msg_mg.GetInst().room_base ("Error 26", Color.red);
		}
	}

	public void Btn_attend() {
        // Any alpha below 1 counts as done, which includes the 0.3 set in Start until a request 26
        // reply of "ok" arrives.
        if (this.sprite[0].alpha < 1)
        {
            msg_mg.GetInst().room_base("이미 리뷰 작성 하였습니다.", Color.red);
            return;
        }

		int id = 27;
		if (TableManager.GetInst ().csw [id]) {return;}
		Dictionary<string,string> param = new Dictionary<string,string> ();
		param.Add ("i1", DataConverter.GetInst().d_string (UiManager.GetInst ().info[0]));
		param.Add ("i2", DataConverter.GetInst ().d_string (UiManager.GetInst ().info[1]));
		TableManager.GetInst ().helper.post (id, TableManager.GetInst ().uList[id], param);
		TableManager.GetInst ().csw [id] = true;
	}

	public void func_a_result(JsonData json)
	{
		JsonData result = json[0];
		
		if (result[0].ToString().Equals("ok")) {
            // The panel opens two seconds later while the store page opens at once. Dimming the
            // sprite makes a later press stop at the alpha check.
            this.Invoke("open", 2f);
            this.sprite[0].alpha = 0.3f;
            this.sprite[1].gameObject.active = false;
            UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);

            Application.OpenURL("market://details?id=com.example.game");
        }
		else if (result[0].ToString().Equals("al")) {
            this.obj[0].active = false;
            this.sprite[0].alpha = 0.3f;
            this.sprite[1].gameObject.active = false;
            msg_mg.GetInst().room_base("이미 리뷰 작성 하였습니다.", Color.red);
        }
		else {
			msg_mg.GetInst().room_base ("Error 27", Color.red);
		}
	}

    /// <summary>
    /// Shows obj[0] and hides obj[1]. It is called through Invoke by name, so renaming it breaks
    /// that call.
    /// </summary>
    public void open()
    {
        this.obj[0].active = true;
        this.obj[1].active = false;
    }

    public void close()
    {
        this.obj[0].active = false;
        this.obj[1].active = false;
    }

    public void openCheck()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }
}
