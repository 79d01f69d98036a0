/*
 * Runs the clan window: a player with no clan sees their pending invites and a create form, and a
 * player in a clan sees the members, clan level progress, notice and chat. Each btn_ method checks
 * its input and a busy flag in TableManager.csw, then posts the two decoded UiManager.info values
 * as i1 and i2, plus an optional i3, to the URL at uList[index]. Each func_ method reads a status
 * string from json[0][0] and shows a message, and on success it usually calls clanInfoReceive
 * again so the panels are rebuilt by func_clan_info. While the clan tab is open and Photon is
 * connected, Update polls the chat every three seconds, and that poll also releases the chat send
 * lock.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

public class clan : MonoBehaviour
{
	/// <summary>
	/// Two top-level panels: index 0 is shown when func_clan_info gets "none" (no clan) and index 1
	/// when it gets "info".
	/// </summary>
	public GameObject[] obj;
	/// <summary>
	/// Objects switched on only when the local Photon player name matches the member whose rank
	/// field is "0".
	/// </summary>
	public GameObject[] obj2;
	/// <summary>
	/// Sub-tab labels, parallel to tabObj; tabManager_info walks tabLabel's length and indexes
	/// tabObj with the same i.
	/// </summary>
	public UILabel[] tabLabel;
    public GameObject[] tabObj;
	public double refreshTimer2;
	public UILabel[] mainLabel;
	public clan_chat_list[] chatList;
    public UIPanel chatPanel;
	/// <summary>
	/// PhotonNetwork.time value after which Update fetches the chat list again; each refresh sets
	/// it three seconds ahead.
	/// </summary>
	public double refreshTimer;
    /// <summary>
    /// Set after a chat message is posted and cleared by the next timed refresh or clan info
    /// response, so at most one message goes out per refresh period.
    /// </summary>
    public bool chatLock;
	public clan_study_list[] studyList;
	public clan_invite_list[] inviteList;
	public clan_member_list[] memberList;
    public GameObject memberObj;
    public UIGrid memberGrid;
    public UIInput createInput;
    public UIInput inviteInput;
    public UIInput banInput;
	public UIInput noticeInput;
	public UIInput chatInput;
    public UIInput delegateInput;
    public string	   tabIndex = "0";
    /// <summary>
    /// Only element 0 is written, with the DataConverter.e form of the clan's study points, which
    /// feeds clan_lv and clan_max.
    /// </summary>
    public string[] study = new string[10];
    /// <summary>
    /// When false, func_clan_info updates data without switching panels; it is reset to true at the
    /// end of every call, so it covers a single response.
    /// </summary>
    public bool   view = true;	

    /// <summary>
    /// Singleton set in Awake; GetInst returns null until an instance has woken.
    /// </summary>
    private static clan inst = null;
	
	public static clan GetInst() { return inst; }
	
	void Awake()
	{
		inst = this;
    }
    
	void Start()
    {

    }

    /// <summary>
    /// Hides every panel and sub-tab, then fills empty member slots with copies of memberObj and
    /// blanks the chat, study inputs and header labels.
    /// </summary>
    public void init()
	{
		tabManager(string.Empty);
        tabManager_info(string.Empty);
		
		// Only null slots are instantiated, so calling init again reuses the existing member rows
		// instead of adding more under the grid.
		for(int i = 0 ; i < memberList.GetLength(0) ; i++)
		{
			if(memberList[i] == null)
			{
				GameObject obj = (GameObject)Instantiate(memberObj, Vector3.zero, Quaternion.identity);
				memberList[i] = obj.GetComponent<clan_member_list>();
				// Reparenting keeps the world transform, so local position and scale are reset
				// right after to lay the row out in grid space.
				obj.transform.parent = memberGrid.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = new Vector3(1, 1, 1);
				obj.active = false;
			}
		}

		for(int i = 0 ; i < chatList.GetLength(0) ; i++)
		{
			chatList[i].gameObject.active = false;
		}

		for(int i = 0 ; i < studyList.GetLength(0) ; i++)
		{
			studyList[i].input[0].value = string.Empty;
		}

		for(int i = 0 ; i < mainLabel.GetLength(0) ; i++)
		{
			mainLabel[i].text = string.Empty;
		}
	}

	/// <summary>
	/// Does nothing unless Photon is connected, because the refresh deadline is measured in
	/// PhotonNetwork.time.
	/// </summary>
	void Update()
	{
		if(PhotonNetwork.connectionState != ConnectionState.Connected)
		{
			return;
		}

		// Polling runs only while sub-tab 1 is visible; the deadline is pushed ahead before the
		// request, so a busy or slow request is not retried every frame.
		if(tabObj[1].active)
		{
			if(PhotonNetwork.time > refreshTimer)
			{
				refreshTimer = PhotonNetwork.time + 3.0;
                chatLock = false;
				btn_clan_chat_list();
			}
		}
	}

	/// <summary>
	/// Shows obj[i] only where i's text equals value, so "0" or "1" picks one panel and
	/// string.Empty hides both.
	/// </summary>
	public void tabManager(string value)
	{
		for(int i = 0 ; i < 2 ; i++)
		{
			if(i.ToString().Equals(value))
			{
				obj[i].active = true;
			}
			else
			{
				obj[i].active = false;
			}
		}
	}

	/// <summary>
	/// Highlights the matching label in white and shows its tab object, and greys and hides all the
	/// others; an empty value hides every sub-tab.
	/// </summary>
	public void tabManager_info(string value)
	{
		for(int i = 0 ; i < tabLabel.GetLength(0) ; i++)
		{
			if(i.ToString().Equals(value))
			{
				tabLabel[i].color = Color.white;
				tabObj[i].active = true;
                tabIndex = value;
			}
			else
			{
				tabLabel[i].color = Color.gray;
				tabObj[i].active = false;
			}
		}
	}

	/// <summary>
	/// Clears the create-name field and hides both panels and every sub-tab.
	/// </summary>
	public void closeAll()
	{
        createInput.value = string.Empty;
		tabManager(string.Empty);
		tabManager_info(string.Empty);
    }

    public void closeTab()
	{
		tabManager_info(string.Empty);
	}

	/// <summary>
	/// Works as a toggle: if either clan panel is open it closes them, otherwise it hides the board
	/// and friend panels and requests clan info, and the panel appears when func_clan_info handles
	/// the reply.
	/// </summary>
	public void myClanInfo()
	{
		if(obj[0].active || obj[1].active)
		{
            closeAll();
		}
		else
		{
            board.GetInst().bObj[0].active = false;
            Friend.GetInst().obj[0].active = false;
            Friend.GetInst().obj[1].active = false;
			clanInfoReceive();
		}
    }

    /// <summary>
    /// Posts request 64 with only the player identifiers; the response decides between the no-clan
    /// and clan views.
    /// </summary>
    public void clanInfoReceive()
    {
        int i = 64;

        // A set flag means a request at this index is still marked busy, so repeated calls post
        // nothing.
        if (TableManager.GetInst().csw[i])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        TableManager.GetInst().helper.post(i, TableManager.GetInst().uList[i], param);
        // The flag is raised only after the post call returns.
        TableManager.GetInst().csw[i] = true;
    }

    /// <summary>
    /// Rebuilds the clan UI from a response whose first row's first field is "none" (no clan, with
    /// invite rows after it) or "info" (clan data in row 1); any other code, or an empty array,
    /// changes only the view flag.
    /// </summary>
    public void func_clan_info(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data1 = json[0];

            // In the "none" case rows 1..n each carry an invite's clan name in field 0; row i+1
            // fills inviteList[i], so two invites show slots 0 and 1 and every other slot stays
            // hidden.
            if (data1[0].ToString().Equals("none"))
            {
                for (int i = 0; i < inviteList.GetLength(0); i++)
                {
                    inviteList[i].gameObject.active = false;
                }

                if (json.Count > 1)
                {
                    for (int i = 0; i < json.Count - 1; i++)
                    {
                        JsonData data2 = json[i + 1];
                        inviteList[i].label[0].text = DataConverter.GetInst().d_string(data2[0].ToString());
                        inviteList[i].gameObject.active = true;
                    }
                }

                // Switches to the no-clan panel with every sub-tab hidden.
                if (view)
                {
                    tabManager("0");
                    tabManager_info(string.Empty);
                }
            }
            else if (data1[0].ToString().Equals("info"))
            {
                // Every member slot is hidden first, so slots beyond the current member count stay
                // hidden.
                for (int i = 0; i < memberList.GetLength(0); i++)
                {
                    memberList[i].gameObject.active = false;
                }

                if (json.Count > 1)
                {
                    JsonData data2 = json[1];
                    // Field 4 of row 1 decodes to member records separated by "/", each with seven
                    // comma fields; the last piece after the final "/" is dropped, so "a/b/" gives
                    // 3 pieces and m = 2 members.
                    string[] data3 = Regex.Split(DataConverter.GetInst().d_string(data2[4].ToString()), "/");
                    int m = data3.GetLength(0) - 1;

                    string[] n1 = new string[data3.GetLength(0) - 1];
                    string[] n2 = new string[data3.GetLength(0) - 1];
                    string[] n3 = new string[data3.GetLength(0) - 1];
                    string[] n4 = new string[data3.GetLength(0) - 1];
                    string[] n5 = new string[data3.GetLength(0) - 1];
                    string[] n6 = new string[data3.GetLength(0) - 1];
                    string[] n7 = new string[data3.GetLength(0) - 1];

                    // Unpacks each record into seven parallel arrays by field position: 0 name, 1
                    // level source, 2 tier source, 3 time value, 4 in-game flag, 5 rank, 6 the
                    // value that is sorted on and shown in label 3.
                    for (int i = 0; i < data3.GetLength(0) - 1; i++)
                    {
                        string[] data = Regex.Split(data3[i], ",");
                        n1[i] = data[0];
                        n2[i] = data[1];
                        n3[i] = data[2];
                        n4[i] = data[3];
                        n5[i] = data[4];
                        n6[i] = data[5];
                        n7[i] = data[6];
                    }

                    // Exchange sort on field 6 as an integer, largest first; all seven arrays are
                    // swapped together so each record stays intact, e.g. values 5, 20, 10 end up
                    // as 20, 10, 5.
                    for (int i = 0; i < n1.GetLength(0); i++)
                    {
                        for (int j = i; j < n1.GetLength(0); j++)
                        {
                            if (Convert.ToInt32(n7[i]) < Convert.ToInt32(n7[j]))
                            {
                                string wk1 = n1[i];
                                string wk2 = n2[i];
                                string wk3 = n3[i];
                                string wk4 = n4[i];
                                string wk5 = n5[i];
                                string wk6 = n6[i];
                                string wk7 = n7[i];

                                n1[i] = n1[j];
                                n2[i] = n2[j];
                                n3[i] = n3[j];
                                n4[i] = n4[j];
                                n5[i] = n5[j];
                                n6[i] = n6[j];
                                n7[i] = n7[j];

                                n1[j] = wk1;
                                n2[j] = wk2;
                                n3[j] = wk3;
                                n4[j] = wk4;
                                n5[j] = wk5;
                                n6[j] = wk6;
                                n7[j] = wk7;
                            }
                        }
                    }

                    for (int i = 0; i < data3.GetLength(0) - 1; i++)
                    {
                        string[] data = new string[10];
                        data[0] = n1[i];
                        data[1] = n2[i];
                        data[2] = n3[i];
                        data[3] = n4[i];
                        data[4] = n5[i];
                        data[5] = n6[i];
                        data[6] = n7[i];

                        // The level text comes from cul_user_lv on the encoded field 1, and the
                        // name color comes from tColor indexed by the numeric tierCode of field 2.
                        memberList[i].label[0].text = "Lv." + TableManager.GetInst().cul_user_lv(DataConverter.GetInst().e(data[1])) + " " + data[0];
                        memberList[i].label[0].color = GameManager.GetInst().tColor[Convert.ToInt32(TableManager.GetInst().tierCode(DataConverter.GetInst().e(data[2])))];

                        string w1 = "클랜원";
                        Color w2 = Color.white;

                        // Rank "0" is labelled clan leader in cyan and "1" clan admin in yellow;
                        // anything else stays member in white.
                        if (data[5].Equals("0"))
                        {
                            w1 = "클랜장";
                            w2 = Color.cyan;

                            // The leader-only objects are set only while handling the rank-0 row,
                            // so if no row has rank "0" they keep their previous state.
                            if (PhotonNetwork.playerName.Equals(data[0]))
                            {
                                obj2[0].active = true;
                                obj2[1].active = true;
                            }
                            else
                            {
                                obj2[0].active = false;
                                obj2[1].active = false;
                            }
                        }
                        else if (data[5].Equals("1"))
                        {
                            w1 = "클랜 관리자";
                            w2 = Color.yellow;
                        }

                        memberList[i].label[1].text = w1;
                        memberList[i].label[1].color = w2;

                        string w3 = "접속중";
                        Color w4 = Color.white;

                        // Field 4 "1" shows in game in yellow; otherwise the status is online in
                        // white.
                        if (data[4].Equals("1"))
                        {
                            w3 = "게임중";
                            w4 = Color.yellow;
                        }

                        // Above 70 the field 3 value is shown as elapsed time in gray with integer
                        // division: 90 gives 1 minute, 7200 gives 2 hours, 172800 gives 2 days.
                        if (Convert.ToInt32(data[3]) > 70)
                        {
                            if (Convert.ToInt32(data[3]) > 86400)
                            {
                                w3 = (Convert.ToInt32(data[3]) / 60 / 60 / 24).ToString() + "일";
                            }
                            else if (Convert.ToInt32(data[3]) > 3600)
                            {
                                w3 = (Convert.ToInt32(data[3]) / 60 / 60).ToString() + "시간";
                            }
                            else if (Convert.ToInt32(data[3]) > 70)
                            {
                                w3 = (Convert.ToInt32(data[3]) / 60).ToString() + "분";
                            }

                            w4 = Color.gray;
                        }

                        memberList[i].label[2].text = w3;
                        memberList[i].label[2].color = w4;

                        memberList[i].label[3].text = data[6];

                        memberList[i].sprite[0].spriteName = TableManager.GetInst().tierCode(DataConverter.GetInst().e(data[2]));
                        memberList[i].gameObject.active = true;
                    }

                    // Row 1 fields 0 and 1 fill the header labels and field 2 fills mainLabel[4],
                    // each decoded with d_string.
                    mainLabel[0].text = DataConverter.GetInst().d_string(data2[0].ToString());
                    mainLabel[1].text = DataConverter.GetInst().d_string(data2[1].ToString());

                    // Field 3 decodes to a "/"-separated string whose first piece is the clan's
                    // study points.
                    data3 = Regex.Split(DataConverter.GetInst().d_string(data2[3].ToString()), "/");

                    study[0] = DataConverter.GetInst().e(data3[0]);

                    studyList[0].label[0].text = "클랜 레벨 Lv." + TableManager.GetInst().clan_lv(study[0]);
                    // value1 is points earned inside the current level and value2 is the span of
                    // the current level, taken from clan_study_list entries lv-1 and lv; with
                    // thresholds 100 and 300 and 200 points that gives 100 / 200, shown as 50 %
                    // with the bar at 0.5.
                    float value1 = Convert.ToSingle(data3[0]) - DataConverter.GetInst().d_float(TableManager.GetInst().clan_study_list[Convert.ToInt32(TableManager.GetInst().clan_lv(study[0])) - 1].value);
                    float value2 = DataConverter.GetInst().d_float(TableManager.GetInst().clan_study_list[Convert.ToInt32(TableManager.GetInst().clan_lv(study[0]))].value) - DataConverter.GetInst().d_float(TableManager.GetInst().clan_study_list[Convert.ToInt32(TableManager.GetInst().clan_lv(study[0])) - 1].value);
                    studyList[0].label[1].text = ((value1 / value2) * 100).ToString("#0") + " %";
                    studyList[0].bar[0].value = value1 / value2;
                    studyList[0].label[2].text = value1 + " / " + value2;
                    // Label 3 shows the member cap at the current clan level and label 4 the cap
                    // at the next level.
                    studyList[0].label[3].text = "클랜 최대 인원 " + TableManager.GetInst().clan_max(Convert.ToInt32(TableManager.GetInst().clan_lv(study[0])).ToString());
                    studyList[0].label[4].text = "클랜 최대 인원 " + TableManager.GetInst().clan_max((Convert.ToInt32(TableManager.GetInst().clan_lv(study[0])) + 1).ToString());

                    mainLabel[2].text = "Lv." + TableManager.GetInst().clan_lv(study[0]);
                    // Member count m over the current level's cap.
                    mainLabel[3].text = m + " / [sub]" + TableManager.GetInst().clan_max(TableManager.GetInst().clan_lv(study[0])) + " 명";
                    mainLabel[4].text = DataConverter.GetInst().d_string(data2[2].ToString());
                }

                // Reopens the clan panel on the sub-tab that was last shown.
                if (view)
                {
                    tabManager("1");
                    tabManager_info(tabIndex);
                }

                // A fresh clan view pushes the chat poll three seconds ahead and allows chat
                // sending again.
                refreshTimer = PhotonNetwork.time + 3.0;
                chatLock = false;
            }
        }

        view = true;
    }

    /// <summary>
    /// Posts request 65 with the typed clan name as i3; an empty field only shows a message.
    /// </summary>
    public void btn_clan_create()
    {
        if (createInput.value.Length == 0)
        {
            msg_mg.GetInst().room_base("클랜명을 입력해 주세요.", Color.red);
            return;
        }

        int index = 65;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", createInput.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }
    
    /// <summary>
    /// Maps the status code to a message; on "ok" it clears the name, closes the panels, requests
    /// clan info again (which opens the clan panel) and calls UiManager.syncInfo.
    /// </summary>
    public void func_clan_create(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("name"))
            {
                msg_mg.GetInst().room_base("클랜명을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("invalid"))
            {
                msg_mg.GetInst().room_base("클랜명은 한글, 영어, 숫자만 사용 가능합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("already"))
            {
                msg_mg.GetInst().room_base("이미 클랜에 가입중 입니다.", Color.red);
            }
            else if (data[0].ToString().Equals("dupl"))
            {
                msg_mg.GetInst().room_base("클랜명이 이미 존재합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("rp"))
            {
                msg_mg.GetInst().room_base("RP가 부족합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("exp"))
            {
                msg_mg.GetInst().room_base("클랜을 생성하기에는 레벨이 낮습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("성공적으로 클랜을 만들었습니다.", Color.yellow);
                createInput.value = string.Empty;

                closeAll();
                clanInfoReceive();
                UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Posts request 66 with the typed player name to invite; an empty field is rejected locally.
    /// </summary>
    public void btn_clan_invite()
    {
        if (inviteInput.value.Length == 0)
        {
            msg_mg.GetInst().room_base("초대할 플레이어 닉네임을 입력해 주세요.", Color.red);
            return;
        }

        int index = 66;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", inviteInput.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }

    /// <summary>
    /// Shows a message for each status code; only "ok" clears the invite field.
    /// </summary>
    public void func_clan_invite(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("target"))
            {
                msg_mg.GetInst().room_base("초대할 플레이어 닉네임을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("내 클랜을 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noMaster"))
            {
                msg_mg.GetInst().room_base("클랜장만 초대가 가능합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("me"))
            {
                msg_mg.GetInst().room_base("본인을 초대할 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("해당 플레이어를 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("already"))
            {
                msg_mg.GetInst().room_base("해당 플레이어는 이미 클랜에 가입중 입니다.", Color.red);
            }
            else if (data[0].ToString().Equals("invite"))
            {
                msg_mg.GetInst().room_base("이미 초대 하였습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("full"))
            {
                msg_mg.GetInst().room_base("클랜에 인원이 가득찼습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("클랜 초대장을 보냈습니다.", Color.yellow);
                inviteInput.value = string.Empty;
            }
        }
    }

    /// <summary>
    /// Posts request 67 with the clan name taken from an invite row's label.
    /// </summary>
    public void btn_clan_invite_ok(string value)
    {
        int index = 67;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }

    /// <summary>
    /// On "ok" it requests clan info again, which switches the window to the clan panel.
    /// </summary>
    public void func_clan_invite_ok(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("name"))
            {
                msg_mg.GetInst().room_base("클랜명이 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("already"))
            {
                msg_mg.GetInst().room_base("이미 클랜에 가입중 입니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("해당 클랜이 존재하지 않습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("full"))
            {
                msg_mg.GetInst().room_base("클랜에 인원이 가득찼습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("클랜에 가입했습니다.", Color.yellow);
                clanInfoReceive();
            }
        }
    }

    /// <summary>
    /// Posts request 68 with the invite's clan name in order to decline it.
    /// </summary>
    public void btn_clan_invite_reject(string value)
    {
        int index = 68;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }

    /// <summary>
    /// On "ok" it requests clan info again, which redraws the remaining invites.
    /// </summary>
    public void func_clan_invite_reject(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("name"))
            {
                msg_mg.GetInst().room_base("클랜명이 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("해당 클랜이 존재하지 않습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("클랜 초대를 거절했습니다.", Color.yellow);
                clanInfoReceive();
            }
        }
    }

    /// <summary>
    /// Posts request 70 with the amount typed into the given input.
    /// </summary>
    public void btn_clan_study_donate_0(UIInput value)
    {
        int index = 70;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", value.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
        // The input is cleared as soon as the request is posted, whatever the server replies.
        value.value = string.Empty;
    }

    /// <summary>
    /// On "ok" it refreshes the clan info, which updates the level bar, and calls
    /// UiManager.syncInfo.
    /// </summary>
    public void func_clan_study_donate_0(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("input"))
            {
                msg_mg.GetInst().room_base("기부 금액을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("가입중인 클랜이 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("rp"))
            {
                msg_mg.GetInst().room_base("RP가 부족합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("기부하였습니다.", Color.yellow);
                clanInfoReceive();
                UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Posts request 72 to leave the clan; there is no local check before it.
    /// </summary>
    public void btn_clan_out()
    {
        int index = 72;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }

    /// <summary>
    /// On "ok" the clan info is requested again, so the view falls back to the no-clan panel.
    /// </summary>
    public void func_clan_out(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("가입중인 클랜이 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("master"))
            {
                msg_mg.GetInst().room_base("클랜장은 탈퇴할 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("클랜을 탈퇴하였습니다.", Color.yellow);
                clanInfoReceive();
            }
        }
    }

    /// <summary>
    /// Posts request 71 with the name of the member to remove.
    /// </summary>
    public void btn_clan_ban()
    {
        if (banInput.value.Length == 0)
        {
            msg_mg.GetInst().room_base("강퇴할 플레이어 닉네임을 입력해 주세요.", Color.red);
            return;
        }

        int index = 71;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", banInput.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }
    
    /// <summary>
    /// On "ok" it clears the field and reloads the member list.
    /// </summary>
    public void func_clan_ban(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("target"))
            {
                msg_mg.GetInst().room_base("강퇴할 플레이어 닉네임을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("내 클랜을 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noMaster"))
            {
                msg_mg.GetInst().room_base("클랜장만 강퇴가 가능합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("me"))
            {
                msg_mg.GetInst().room_base("본인을 강퇴할 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("해당 플레이어를 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("클랜원을 강퇴하였습니다.", Color.yellow);
                banInput.value = string.Empty;
                clanInfoReceive();
            }
        }
    }

    /// <summary>
    /// Posts request 73 with the typed notice text.
    /// </summary>
    public void btn_clan_notice()
    {
        if (noticeInput.value.Length == 0)
        {
            msg_mg.GetInst().room_base("공지 내용을 입력해 주세요.", Color.red);
            return;
        }

        int index = 73;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", noticeInput.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }

    /// <summary>
    /// On "ok" it clears the notice input and reloads clan info, which redraws the notice label.
    /// </summary>
    public void func_clan_notice(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("content"))
            {
                msg_mg.GetInst().room_base("공지 내용을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("내 클랜을 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noMaster"))
            {
                msg_mg.GetInst().room_base("클랜장만 공지 작성이 가능합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("공지를 작성하였습니다.", Color.yellow);
                noticeInput.value = string.Empty;
                clanInfoReceive();
            }
        }
    }

    /// <summary>
    /// Checks run in order: empty text, then the chat lock, then the busy flag; only a post that
    /// goes through sets chatLock.
    /// </summary>
    public void btn_clan_chat_send()
    {
        if (chatInput.value.Length == 0)
        {
            msg_mg.GetInst().room_base("대화 내용을 입력해 주세요.", Color.red);
            return;
        }

        if (chatLock)
        {
            msg_mg.GetInst().room_base("잠시후 보내실 수 있습니다.", Color.red);
            return;
        }

		int index = 74;
        
        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", chatInput.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
        // Released by Update's next timed refresh or by func_clan_info, not by the send response.
        chatLock = true;
    }
    
    /// <summary>
    /// On "ok" it clears the input and pulls the chat list right away instead of waiting for the
    /// timer.
    /// </summary>
    public void func_clan_chat_send(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("content"))
            {
                msg_mg.GetInst().room_base("대화 내용을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("내 클랜을 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                chatInput.value = string.Empty;
				btn_clan_chat_list();
            }
        }
    }

	/// <summary>
	/// Posts request 75 for the chat rows; Update and func_clan_chat_send both call it.
	/// </summary>
	public void btn_clan_chat_list()
	{
		int index = 75;

		if (TableManager.GetInst().csw[index])
		{
			return;
		}

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
		TableManager.GetInst().csw[index] = true;
	}
	
	/// <summary>
	/// Fills the chat slots from the last slot backwards: row i goes to slot length-1-i, so with 5
	/// slots and 3 rows, rows 0..2 fill slots 4..2 and slots 1 and 0 are hidden.
	/// </summary>
	public void func_clan_chat_list(JsonData json)
	{
		int value = chatList.GetLength(0) - 1;
		
		for(int i = 0 ; i < chatList.GetLength(0) ; i++)
		{
			if(i < json.Count)
			{
				JsonData data = json[i];

				// Each tier color channel is scaled to 0..255 and rounded so it can be written as
				// NGUI hex color markup.
				int r = Convert.ToInt16(GameManager.GetInst().tColor[Convert.ToInt32(TableManager.GetInst().tierCode(data[3].ToString()))].r * 255);
                int g = Convert.ToInt16(GameManager.GetInst().tColor[Convert.ToInt32(TableManager.GetInst().tierCode(data[3].ToString()))].g * 255);
                int b = Convert.ToInt16(GameManager.GetInst().tColor[Convert.ToInt32(TableManager.GetInst().tierCode(data[3].ToString()))].b * 255);

				// Hex digits are padded to two characters: 10 formats as "A" and becomes "0A", and
				// 255 stays "FF".
				string rr = string.Format("{0:X}", r);
                if (rr.Length < 2) rr = "0" + rr;

				string gg = string.Format("{0:X}", g);
                if (gg.Length < 2) gg = "0" + gg;

				string bb = string.Format("{0:X}", b);
                if (bb.Length < 2) bb = "0" + bb;
				
				// The sender name from field 1 is tinted with the tier color, and [-] ends the
				// tint before a white ": " and the message from field 2.
				chatList[value].label[0].text = "[" + rr + gg + bb + "]" + DataConverter.GetInst().d_string(data[1].ToString()) + "[-] [ffffff]: " + DataConverter.GetInst().d_string(data[2].ToString());
				chatList[value].sprite[0].spriteName = TableManager.GetInst().tierCode(data[3].ToString());
				chatList[value].gameObject.active = true;
			}
			else
			{
				chatList[value].gameObject.active = false;
			}
			
			value--;
		}

        // Resets the clip offset and puts the panel back at a fixed local position so the scroll
        // view returns to its start after each refresh.
        chatPanel.clipOffset = new Vector2(0, 0);
        chatPanel.transform.localPosition = new Vector3(814, 117, 0);
    }

    /// <summary>
    /// Posts request 76 with the name of the member who will become the new leader.
    /// </summary>
    public void btn_clan_delegate()
    {
        if (delegateInput.value.Length == 0)
        {
            msg_mg.GetInst().room_base("위임할 플레이어 닉네임을 입력해 주세요.", Color.red);
            return;
        }

        int index = 76;

        if (TableManager.GetInst().csw[index])
        {
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        param.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        param.Add("i3", delegateInput.value);
        TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], param);
        TableManager.GetInst().csw[index] = true;
    }

    /// <summary>
    /// On "ok" it clears the field and reloads clan info, which also updates who sees the
    /// leader-only objects.
    /// </summary>
    public void func_clan_delegate(JsonData json)
    {
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("target"))
            {
                msg_mg.GetInst().room_base("위임할 플레이어 닉네임을 입력해 주세요.", Color.red);
            }
            else if (data[0].ToString().Equals("noClan"))
            {
                msg_mg.GetInst().room_base("내 클랜을 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noMaster"))
            {
                msg_mg.GetInst().room_base("클랜장만 위임이 가능합니다.", Color.red);
            }
            else if (data[0].ToString().Equals("me"))
            {
                msg_mg.GetInst().room_base("본인을 위임할 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("해당 플레이어를 찾을 수 없습니다.", Color.red);
            }
            else if (data[0].ToString().Equals("ok"))
            {
                msg_mg.GetInst().room_base("클랜장을 위임 하였습니다.", Color.yellow);
                delegateInput.value = string.Empty;
                clanInfoReceive();
            }
        }
    }
}
