/*
 * Runs a timed reward that the server gates, with two mirrored sets of objects (obj/r_obj,
 * rrLabel/r_rrLabel, rrSprite/r_rrSprite) kept in step. When the countdown in Update runs out,
 * reward_time_check posts request 38. Its reply either shows the ad buttons (obj[0]) or sets a new
 * countdown. Pressing an ad button plays a rewarded video. A finished video posts request 39,
 * whose reply fills in the reward, opens the reward panel (obj[1]) and starts a new check. Each
 * request is blocked while its TableManager csw flag is set, and showad keeps the app from
 * disconnecting Photon while a video may be playing.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;

public class rTime : MonoBehaviour {
    public GameObject[] obj;
    public UILabel[] rrLabel;
    public UISprite[] rrSprite;

    public GameObject[] r_obj;
    public UILabel[] r_rrLabel;
    public UISprite[] r_rrSprite;

    public float time;
    public GameObject comObj;
    public TweenPosition comTP;
    public GameObject searchingObj;
    public UILabel timeLabel;
    public bool showad;

    /// <summary>
    /// Its result callback is set in Start, and every Show call in onad passes this object.
    /// </summary>
    private ShowOptions _ShowOpt = new ShowOptions();

    /// <summary>
    /// Awake stores the most recently awakened instance, so GetInst returns null until an instance
    /// has awakened.
    /// </summary>
    private static rTime inst = null;
    public static rTime GetInst()
    {
        return inst;
    }
    void Awake()
    {
        rTime.inst = this;
    }

    /// <summary>
    /// The ad buttons stay hidden until a request 38 reply of "ok" reports that an ad is ready.
    /// </summary>
    void Start () {
        obj[0].active = false;

        r_obj[0].active = false;

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        _ShowOpt.resultCallback = OnAdsShowResultCallBack;
	}
	
	// Update is called once per frame
	void Update () {
        // The check fires once, on the frame time drops from above zero to zero or below; it stays
        // idle until an "al" reply sets time again.
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                this.reward_time_check();
            }
        }
	}

    /// <summary>
    /// The csw flag is set after posting and is not cleared here, so repeat calls post nothing
    /// while it stays true.
    /// </summary>
    public void reward_time_check()
    {
        int id = 38;
		if (TableManager.GetInst ().csw [id]) {return;}
		Dictionary<string,string> param = new Dictionary<string,string> ();
		param.Add ("i1", DataConverter.GetInst ().d_string (UiManager.GetInst ().info[0]));
		param.Add ("i2", DataConverter.GetInst ().d_string (UiManager.GetInst ().info[1]));
		TableManager.GetInst ().helper.post (id, TableManager.GetInst ().uList[id], param);
		TableManager.GetInst ().csw [id] = true;
    }

	public void func_rtc_result(JsonData json)
	{
        JsonData result = json[0];
        // The reply's first value is split on "/", e.g. "al/120" gives data[0] "al" and data[1]
        // "120".
        string[] data = Regex.Split(result[0].ToString(), "/");

        if (data[0].ToString().Equals("ok")) {
            obj[0].active = false;
            r_obj[0].active = false;

            if (Advertisement.IsReady())
            {
                obj[0].active = true;
                r_obj[0].active = true;
            }

            this.comON();

            searchingObj.active = false;
        }
        else if (data[0].ToString().Equals("al"))
        {
            obj[0].active = false;
            r_obj[0].active = false;

            // With "al/120", time becomes 123, so Update checks again about 123 seconds later.
            time = System.Convert.ToSingle(data[1]) + 3;
            this.comOFF();

            searchingObj.active = true;
            timeLabel.text = "휴식중";
            // Without a ready ad the label keeps the fixed text; otherwise, for time 123, 123/60 +
            // 1 = 3.05 shows as "3" minutes.
            if (Advertisement.IsReady())
            {
                timeLabel.text = "예상 " + (((time / 60) + 1).ToString("#0")) + "분";
            }
        }
        else
        {
            msg_mg.GetInst().room_base("Error 38", Color.red);
            this.comOFF();

            searchingObj.active = false;
        }
	}

    /// <summary>
    /// Same guarded post as reward_time_check but for request 39; it is called only after a
    /// finished video.
    /// </summary>
    public void Btn_reward_time()
    {
        int id = 39;
        if (TableManager.GetInst().csw[id]) { return; }
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        TableManager.GetInst().helper.post(id, TableManager.GetInst().uList[id], param);
        TableManager.GetInst().csw[id] = true;
    }

    /// <summary>
    /// An "ok" reply reads "ok/kind/item": kind "1" searches chestiList with atlas[1], and kind "2"
    /// searches siList with atlas[2].
    /// </summary>
    public void func_rt_result(JsonData json)
    {
        JsonData result = json[0];
        string[] data = Regex.Split(result[0].ToString(), "/");
        
        if (data[0].ToString().Equals("ok"))
        {
            // Starts a new request 38 at once, so the ad buttons and countdown reflect the
            // server's state after the reward.
            this.reward_time_check();


            if(data[1].Equals("1"))
            {
                for (int i = 0; i < TableManager.GetInst().chestiList.Count; i++)
                {
                    // Entries hold values encoded with e and decoded for display. The loop doesn't
                    // break, so the last match wins, and with no match the labels keep their
                    // earlier text.
                    if (TableManager.GetInst().chestiList[i].bi[0].Equals(DataConverter.GetInst().e(data[2])))
                    {
                        rrLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[1]);
                        rrSprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[0]);
                        rrSprite[0].atlas = piv.GetInst().atlas[1];

                        r_rrLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[1]);
                        r_rrSprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[0]);
                        r_rrSprite[0].atlas = piv.GetInst().atlas[1];
                    }
                }
            }
            else if (data[1].Equals("2"))
            {
                for (int i = 0; i < TableManager.GetInst().siList.Count; i++)
                {
                    if (TableManager.GetInst().siList[i].bi[0].Equals(DataConverter.GetInst().e(data[2])))
                    {
                        rrLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[1]);
                        rrSprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[0]);
                        rrSprite[0].atlas = piv.GetInst().atlas[2];

                        r_rrLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[1]);
                        r_rrSprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[0]);
                        r_rrSprite[0].atlas = piv.GetInst().atlas[2];
                    }
                }
            }

            this.open();

            GameManager.GetInst().gameSound(11);
            this.comOFF();
        }
        else if (data[0].ToString().Equals("al"))
        {
            obj[0].active = false;
            r_obj[0].active = false;

            msg_mg.GetInst().room_base("아직 아무것도 발견하지 못했습니다.[sub]0", Color.yellow);
            this.comOFF();
        }
        else
        {
            msg_mg.GetInst().room_base("Error 39", Color.red);
            this.comOFF();
        }
    }

    public void open()
    {
        obj[1].active = true;
        r_obj[1].active = true;
    }

    public void close()
    {
        obj[1].active = false;
        r_obj[1].active = false;
    }
    
    /// <summary>
    /// Only proceeds while an ad button is showing. If adState[0] doesn't match e("1") or no ad is
    /// ready, nothing happens.
    /// </summary>
    public void onad()
    {
        if (obj[0].active || r_obj[0].active)
        {
            if (TableManager.GetInst().adState[0].Equals(DataConverter.GetInst().e("1")))
            {
                if (Advertisement.IsReady())
                {
                    this.showad = true;
                    // Clears showad after 20 seconds even if the result callback never arrives, so
                    // pause handling returns to normal.
                    this.Invoke("endshow", 20f);

                    Advertisement.Show("rewardedVideoZone", _ShowOpt);
                }
            }
        }
        else
        {
            msg_mg.GetInst().room_base("탐험중 입니다.", Color.yellow);
        }
    }

    private void endshow()
    {
        this.showad = false;
    }

    /// <summary>
    /// Only a finished video asks for the reward; a skipped or failed one just shows a message.
    /// </summary>
    private void OnAdsShowResultCallBack(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            this.Btn_reward_time();
        }
        else
        {
            msg_mg.GetInst().room_base("아무것도 발견하지 못했습니다.[sub]1", Color.yellow);
        }

        this.showad = false;
    }

    /// <summary>
    /// Rewinds the tween before enabling it so it plays from its start each time.
    /// </summary>
    public void comON()
    {
        comTP.ResetToBeginning();
        comTP.ResetToBeginning();
        comTP.enabled = true;
        comObj.active = true;
    }
    public void comOFF()
    {
        comObj.active = false;
    }

    /// <summary>
    /// On pause, disconnects when out of a room, or when in a room whose state is End, but not
    /// while showad is true.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (PhotonNetwork.room == null && showad == false)
            {
                PhotonNetwork.Disconnect();
            }
            else if (PhotonNetwork.room != null && GameManager.GetInst().roomState == roomState.End && showad == false)
            {
                PhotonNetwork.Disconnect();
            }
        }
    }
}
