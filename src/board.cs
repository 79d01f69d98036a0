/*
 * Runs the lobby board panel along with the sound and graphics toggles. Sound and graphics choices
 * persist in PlayerPrefs and are reapplied in Start. Board fetches (request 4) are throttled by
 * refreshTimer to one per 3 seconds of PhotonNetwork.time; they run on enable, on opening the
 * panel and after a successful post, and func_board_list fills the rows. Posting goes bOpen
 * (preview), then btn_write (request 5), then func_board_write. sObjManager switches the start
 * sub-panels inside sObj[0].
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class board : MonoBehaviour {
    
	public board_list[] list;
	public board_list[] noticeList;
	public UIInput writeInput;
	public GameObject[] obj;
	public UILabel[] bLabel;
	
	/// <summary>
	/// Photon time before which refresh skips fetching; starting at 0 lets the first refresh fetch.
	/// </summary>
	public double refreshTimer = 0.0;
	
	public UISprite[] selectChampSprite;
	public UILabel[] selectChampLabel;
	
	public GameObject[] sObj;
	public UILabel[] sLabel;
	public double[] sTime;
	
	public UILabel[] tLabel;
	public UISprite[] tSprite;
	
	public UIPanel scrollPanel;
	/// <summary>
	/// Cycles 0–6 through GameManager's tColor in test.
	/// </summary>
	private int testIndex = 0;
	
	public GameObject[] bObj;
	public UISlider bgmSlider;
	public UILabel bgmLabel;
	public UILabel graphicLabel;
	
	public GameObject[] mapObj;
	
	private static board inst = null;
	public static board GetInst() {
	    return inst;
	}
	
	void Awake() {
	    inst = this;
	    // Hidden in Awake so both panels start closed before any Start or OnEnable logic runs.
	    obj[0].active= false;
	    sObj[0].active = false;
	}
	
	
	void Start() {
	    // s_volume defaults to 1 (on) and maps to volume 0.4; values other than 0 or 1 leave
	    // volume and label untouched.
	    int volum = PlayerPrefs.GetInt("s_volume", 1);
	    if(volum == 0) {
	        AudioListener.volume = 0.0f;
			bgmLabel.text = "사운드 OFF";
	    } else if(volum == 1) {
	        AudioListener.volume = 0.4f;
			bgmLabel.text = "사운드 ON";
	    } 
		
		// Level 0 shows mapObj[0] and level 1 shows mapObj[1]; any other stored value only changes
		// the label.
		int quality = PlayerPrefs.GetInt ("s_graphic" ,0);
		graphicLabel.text = "그래픽 Lv." + quality;
		if (quality == 0) {
			mapObj[0].SetActive(true);
			mapObj[1].SetActive(false);
		} else if (quality == 1) {
			mapObj[0].SetActive(false);
			mapObj[1].SetActive(true);
		}
	}
	
	
    public void btn_Volume() {
        if(PlayerPrefs.GetInt("s_volume", 1) == 0) {
            PlayerPrefs.SetInt("s_volume", 1);
            
            AudioListener.volume = 0.4f;
			bgmLabel.text = "사운드 ON";
        } else if(PlayerPrefs.GetInt("s_volume", 1) == 1) {
            PlayerPrefs.SetInt("s_volume", 0);
            
            AudioListener.volume = 0.0f;
			bgmLabel.text = "사운드 OFF";
        }
	}
		
	
	public void btn_Graphic() {
	    int quality = PlayerPrefs.GetInt("s_graphic", 0);
		if (quality == 1) {
			quality = 0;
			mapObj[0].SetActive(true);
			mapObj[1].SetActive(false);
		} else if (quality == 0) {
			quality = 1;
			mapObj[0].SetActive(false);
			mapObj[1].SetActive(true);
		}
		PlayerPrefs.SetInt("s_graphic", quality);
		graphicLabel.text = "그래픽 Lv." + quality;
	}
	
	/// <summary>
	/// Scales the 0.4 ceiling, e.g. value 0.5 gives volume 0.2; bgm_volume is a separate key from
	/// s_volume.
	/// </summary>
	public void setVolume(float value) {
	    PlayerPrefs.SetFloat("bgm_volume", value);
	    bgmSlider.value = value;
	    AudioListener.volume = 0.4f * bgmSlider.value;
	}
	
	/// <summary>
	/// Recolors every tLabel, advances the index with a wrap after 6, and reschedules itself each
	/// second, so once called it loops indefinitely.
	/// </summary>
	void test() {
	    for(int i = 0; i < GetInst().tLabel.GetLength(0); i++) {
			GetInst().tLabel[i].color = GameManager.GetInst().tColor[testIndex];
		}
		testIndex++;
		if(testIndex >= 7) {
		    testIndex = 0;
		}
		Invoke("test", 1);
	}

	void OnEnable() {
	    refresh();
	}
	
	/// <summary>
	/// cTemp and csTemp decode to underscore-separated strings. For the ciList entry whose bi[0]
	/// matches e(first part of cTemp), a positive number after csTemp's first "_" takes the name
	/// from the siList entry whose bi[0] equals csTemp. Otherwise the name comes from the ciList
	/// entry itself.
	/// </summary>
	public void selectChampInfo() {
	    for(int i = 0; i < TableManager.GetInst().ciList.Count; i++) {
	        string[] temp = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(UiManager.GetInst().cTemp), "_");
			string[] temp2 = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(UiManager.GetInst().csTemp), "_");
	        if(TableManager.GetInst().ciList[i].bi[0].Equals(DataConverter.GetInst().e(temp[0]))) {
	            selectChampSprite[1].spriteName = DataConverter.GetInst().d_string(UiManager.GetInst().csTemp);
	            if(System.Convert.ToInt32(temp2[1]) > 0) {
	                for(int j = 0; j < TableManager.GetInst().siList.Count; j++) {
	                    if(TableManager.GetInst().siList[j].bi[0].Equals(UiManager.GetInst().csTemp)) {
	                        selectChampLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().siList[j].bi[1]);
	                    }
	                }
	            } else {
	                selectChampLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().ciList[i].bi[1]);
	            }
	        }
	    }
	}

	public void bObjOpen() {
	    // Blocks when the exp table is empty or the computed level is below 10.
	    if(TableManager.GetInst().expList.Count == 0 || System.Convert.ToInt32(TableManager.GetInst().cul_user_lv(UiManager.GetInst().info[4])) < 10) {
	        msg_mg.GetInst().room_base("Lv.10 이상부터 자유 게시판 이용이 가능합니다.", Color.yellow);
	        return;
	    }
	    // bcTime is decoded only when non-empty, and a positive value is the remaining ban in
	    // seconds.
	    if(UiManager.GetInst().bcTime.Length > 0) {
	        if(DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) > 0) {
	            msg_mg.GetInst().room_base("채팅 금지 상태 입니다. (남은 시간 " + DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) + "초)", Color.yellow);
	            return;
	        }
	    }
	    
	    // Acts as a toggle; opening also closes the friend and clan panels and requests a
	    // throttled refresh.
	    if(!bObj[0].active) {
	        bObj[0].active = true;
	        Friend.GetInst().obj[0].active = false;
	        Friend.GetInst().obj[1].active = false;
	        clan.GetInst().closeAll();
	        refresh();
	    } else {
	        bObj[0].active = false;
	    }
	}
	
	public void bObjClose() {
	    bObj[0].active = false;
	}
	
	public void receiveBoard() {
		int index = 4;
		if(TableManager.GetInst().csw[index]) {return;}
		// Uses get rather than post, and csw[4] suppresses duplicate requests.
		TableManager.GetInst().helper.get(index, TableManager.GetInst().uList[index]);
		TableManager.GetInst().csw[index] = true;
	}

	// Reply 4: the newest posts, rows [post id, nickname, text, LP, date]; rows past the reply are hidden.
	public void func_board_list(JsonData json) {
	    // With 10 rows and 3 posts, rows 0–2 are filled and rows 3–9 are hidden.
	    for(int i = 0; i < list.GetLength(0); i++) {
	        if(i < json.Count) {
	            JsonData jd = json[i];
	            list[i].temp[0] = jd[0].ToString();
	            // An empty temp[1] makes board_list.url do nothing for board rows.
	            list[i].temp[1] = string.Empty;
	            list[i].label[0].text = DataConverter.GetInst().d_string(jd[2].ToString());
	            list[i].label[1].text = DataConverter.GetInst().d_string(jd[1].ToString());
	            list[i].label[2].text = DataConverter.GetInst().d_string(jd[4].ToString());
	            list[i].sprite[0].spriteName = TableManager.GetInst().tierCode(jd[3].ToString());
	            list[i].gameObject.active = true;
	        } else {
	            list[i].gameObject.active = false;
	        }
	    }
	}

	// Reply 5: "ok" (posted: the preview closes and the list is fetched again) or "ban/<seconds left>".
	public void func_board_write(JsonData json) {
	    // Status is "code/extra", e.g. "ban/120" gives code[1] = "120" as the shown seconds.
	    string[] code = System.Text.RegularExpressions.Regex.Split(json[0][0].ToString(), "/");
	    if(code[0].Equals("ok")) {
	        writeInput.value = string.Empty;
	        obj[1].active = false;
	        receiveBoard();
	    } else if(code[0].Equals("ban")) {
	        msg_mg.GetInst().room_base("채팅 금지 상태 입니다. (남은 시간 " + code[1] + "초)", Color.yellow);
	    } else {
	        msg_mg.GetInst().room_base("Error 5", Color.red);
	    }
	}

	public void refresh() {
	    // Example: at time 100 the timer becomes 103, so a call at 102 is skipped and one at 104
	    // fetches.
	    if(PhotonNetwork.time > refreshTimer) {
			refreshTimer = PhotonNetwork.time + 3.0;
			receiveBoard();
		}
	}
	
	public void btn_write() {
	    // Same level and ban gates as bObjOpen, repeated because the post can be sent without the
	    // panel check.
	    if(TableManager.GetInst().expList.Count == 0 || System.Convert.ToInt32(TableManager.GetInst().cul_user_lv(UiManager.GetInst().info[4])) < 10) {
	        msg_mg.GetInst().room_base("Lv.10 이상부터 게시판 이용이 가능합니다.",Color.yellow);
	        return;
	    }
	    if(UiManager.GetInst().bcTime.Length > 0) {
	        if(DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) > 0) {
	            msg_mg.GetInst().room_base("채팅 금지 상태 입니다. (남은 시간 " + DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) + "초)", Color.yellow);
	            return;
	        }
	    }
	    
		if(writeInput.value.Length == 0) {
	        msg_mg.GetInst().room_base("등록할 내용이 없습니다.", Color.red);
			return;
		}
		
	    int index = 5;
		if(TableManager.GetInst().csw[index]) {return;}
		// csw[5] is raised before the post so a re-entrant tap returns early.
		TableManager.GetInst().csw[index] = true;
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		post.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		post.Add("i3", writeInput.value);
		TableManager.GetInst().helper.post(index, TableManager.GetInst().uList[index], post);
		TableManager.GetInst().csw[index] = true;
		// Pushes the throttle forward; the successful-post handler calls receiveBoard directly, so
		// its fetch is not blocked by this.
		refreshTimer = PhotonNetwork.time + 3.0;
	    
	}
	
	
	public void btn_change() {
	    rl.GetInst().tabManager("1");
	    profile.GetInst().tabManager("1");
	}
	
    public void rGame() {
        closeStart();
        roomlist.GetInst().btn_fight();
    }
    
    public void nGame() {
		sObjManager(3);
    }
    
	public void openStart() {
	    sObj[0].active = true;
	    sObjManager(1);
	    Friend.GetInst().closeOpen();
	}
	public void closeStart() {
	    sObj[0].active = false;
	}
	
	public void cancelStart() {
	    sObjManager(1);
	}
	
	/// <summary>
	/// Index 0 is the container and is skipped; sObjManager(3) shows only sObj[3], while 0 or an
	/// out-of-range value hides every child.
	/// </summary>
	public void sObjManager(int value) {
	    for(int i = 1; i < sObj.GetLength(0); i++) {
	        if(i == value) {
	            sObj[i].active = true;
	        } else {
	            sObj[i].active = false;
			}
		}
	}
	
	
	/// <summary>
	/// Shows a preview of the text in bLabel[0] and opens obj[1]; an active ban or empty input
	/// stops it.
	/// </summary>
	public void bOpen() {
	    if(UiManager.GetInst().bcTime.Length > 0) {
	        if(DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) > 0) {
	            msg_mg.GetInst().room_base("채팅 금지 상태 입니다. (남은 시간 " + DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) + "초)", Color.yellow);
	        } else {
	            if(writeInput.value.Length == 0) {
			        msg_mg.GetInst().room_base("등록할 내용이 없습니다.", Color.red);
					return;
				}
			    bLabel[0].text = writeInput.value ;
			    obj[1].active = true;
	        }
	    } else {
	        if(writeInput.value.Length == 0) {
		        msg_mg.GetInst().room_base("등록할 내용이 없습니다.", Color.red);
				return;
			}
		    bLabel[0].text = writeInput.value ;
		    obj[1].active = true;
	    }
	}
	
	public void bClose() {
	    obj[1].active = false;
	}
	
	public void offer() {
	    // Sends "viewpop" by name to the scene object called UserInfo.
	    GameObject.Find("UserInfo").SendMessage("viewpop");
	}
}
