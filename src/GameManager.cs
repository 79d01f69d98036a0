/*
 * Runs one networked match room with Photon. Outside a room Update resets all timers and flags.
 * Inside a room it branches on roomState, moving from ReadyState through a countdown to Playing,
 * while End and the other states keep the room closed. sBtn schedules the start by broadcasting a
 * network time through the buffered gStart RPC and dealing teams by win count, and each client
 * then switches to Playing when PhotonNetwork.time passes that time. updateChat redraws the chat
 * entries in chatList, and updateScore0 redraws the scoreboard from its parallel temp lists. Other
 * scripts reach the instance through GetInst, which Awake sets.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

public class GameManager : Photon.MonoBehaviour {
	/// <summary>
	/// Selects which branch of Update runs. It is set locally by the countdown, gStart,
	/// gStartNotice, gameStart and OnJoinedRoom.
	/// </summary>
	public roomState roomState;

	public GameObject[] chObj;
	public GameObject player;
	public PlayerController LocalPlayerController;
	public GameObject[] obj;
	public Camera[] cameraObj;
	public TweenAlpha FadeTween;
	public UIPanel[] UIPanel;
	public Material rend;

	public float rot;
	public float rotSpeed;

	/// <summary>
	/// PhotonNetwork.time at which the match began. gameTimeManager measures elapsed time from it,
	/// and timeSet broadcasts a new value only while it is zero or below.
	/// </summary>
	public double initTime;

	public GameObject[] rew_obj;
	public rew_list[] rew_list;
	public UILabel[] rew_label;
	public UISprite[] rew_sprite;
	public UIGrid rew_grid;

	public chat_list[] chat_list;
	public UIInput chatInput;
	public chat_list[] result_chat_list;
	public UIInput result_chatInput;
	public UILabel[] chat_lock_label;

	public float sTime;

	/// <summary>
	/// Each entry is fields joined by DataConverter unit[0]. Player lines carry a fourth field
	/// holding the sender's team number, which updateChat uses for colour. updateChat drops the
	/// oldest entry when the list grows past chat_list's length.
	/// </summary>
	public List<string> chatList = new List<string>();
	// 0 user
	// 1 message
	// 2 system

	[System.Serializable]
	public class SoundOther{
		public AudioClip[] list;
	}

	[System.Serializable]
	public class Effect_Char{
		public AudioClip[] s_die;
		public AudioClip[] a;
		public AudioClip[] s0;
		public AudioClip[] s1;
		public AudioClip[] s2;
		public AudioClip[] s3;
		public AudioClip[] etc;
	}

	public int sTimeTemp;
	public int sCount;

	public MemoryPool pool = new MemoryPool();

	/// <summary>
	/// One-shot flags for the countdown notices. Update sets indexes 2, 3 and 4, and all flags are
	/// cleared when the client is out of a room or when gStart(0) cancels a start.
	/// </summary>
	public bool[] sTimerSW = new bool[5];

	/// <summary>
	/// Player count an rGame room needs. The waiting screen starts its auto-start countdown at this
	/// many, and a scheduled start is cancelled if the room drops below it.
	/// </summary>
	public int SPCount = 1;

	public bool exitsw;

	public UISprite[] mapSprite;
	public UISprite[] mapBorderSprite;
	public UISprite[] mapPosition;
	public UISprite positionObj;
	public Transform positionParent;
	public GameObject[] plObj;
	public UILabel[] mpLabel;
	public UISprite[] mpSprite;
	public UIProgressBar[] mpBar;
	public UILabel[] mpLabel2;

	public TweenAlpha GoTween;
	public UILabel[] goLabel;
	public UISprite[] goSprite;

	public UILabel playerCountLabel;

	public Effect_Char[] effectChar;
	public Effect_Char[] effectObject;

	public AudioClip[] baseSound;
	public AudioClip[] battleSound;

	/// <summary>
	/// Empty input is ignored; any other text goes through Convert.ToInt32, which throws on text
	/// that is not a number.
	/// </summary>
	public void testObject(string value){
		if(value.Length == 0){
			return;
		}
		UiManager.GetInst().testObject = System.Convert.ToInt32(value);
	}

	public Transform ParticleParent;
	public GameObject[] hitParticle;

	/// <summary>
	/// Pool that falseObj hands objects back to after one second.
	/// </summary>
	public MemoryPool cgpPool = new MemoryPool();

	/// <summary>
	/// Scheduled start as a PhotonNetwork.time value, or 0 while no start is pending; sBtn and the
	/// gStart RPC set it.
	/// </summary>
	public double sTimer;

	/// <summary>
	/// Seconds of countdown that sBtn adds to the current network time when it schedules a start.
	/// </summary>
	public double wTime;

	/// <summary>
	/// Coin total that ends a Mode2 "1" match. Start passes it through e once, and updateScore0
	/// compares team totals against d_int of it.
	/// </summary>
	public string endScore;

	public float mapPositionValue = 2f;

	public CapturePoint[] crList;
	public GameObject crGetParticle;

	/// <summary>
	/// Entries of the form name/value added by Senduid, at most one per name.
	/// </summary>
	public List<string> uidList = new List<string>();

	public UILabel dCountLabel;

	public float viewRange;

	public UISprite sBtnSprite;
	public UISprite lBtnSprite;

	public GameObject rGameObj;

	/// <summary>
	/// Network time at which an rGame room starts itself, or 0 while too few players are present.
	/// </summary>
	public double rGameTimer;
	public UILabel rGameLabel;

	/// <summary>
	/// Parallel scratch lists filled by updateScore0. Index i in every list describes the same
	/// player, so each swap must move all eleven together.
	/// </summary>
	private List<string> temp_name = new List<string>();
	private List<string> temp_score = new List<string>();
	private List<string> temp_fight = new List<string>();
	private List<string> temp_image = new List<string>();
	private List<string> temp_guild = new List<string>();
	private List<string> temp_xp = new List<string>();
	private List<string> temp_lp = new List<string>();
	private List<string> temp_ping = new List<string>();
	private List<TeamSide> temp_team = new List<TeamSide>();
	private List<string> temp_kill = new List<string>();
	private List<string> temp_death = new List<string>();

	/// <summary>
	/// Shared builder for scoreboard label text, reset with Length = 0 before each use.
	/// </summary>
	public StringBuilder sb = new StringBuilder();

	public GameObject[] doorList;

	/// <summary>
	/// Players ranked by updateScore0; null entries are skipped.
	/// </summary>
	public List<PlayerController> pObjList = new List<PlayerController>();

	public float[] dupPanelty;

	public Color[] tColor;

	public GameObject publicRoomBtn;

	public UILabel coinRecord;

	public UIPanel entryPanel;
	public GameObject[] entryLabel;
	public UILabel eLabel;

	public GameObject[] addParticle;
	[System.Serializable]
	public class Pool{
		public MemoryPool particleObj = new MemoryPool();
	}
	public Pool[] addPool;

	public KeyInput keyScript;

	public UISprite ccBorder;
	public TweenAlpha ccBorderTA;

	public Friend friend;
	public ClanManager clan;

	public int[] channelState_count;
	public string[] channelState_string;

	/// <summary>
	/// Set in Awake; GetInst returns null until this object has woken.
	/// </summary>
	private static GameManager inst=null;
	public static GameManager GetInst(){
		return inst;
	}

	public GameObject initObj;

	public GameObject[] portalObj;

	/// <summary>
	/// Set by sBtn_excute. While it is true, Update accumulates startTimer and calls sBtn once it
	/// passes five seconds. A player joining resets startTimer, so the wait restarts.
	/// </summary>
	bool ssw;
	float startTimer;

	/// <summary>
	/// Registers the instance, hides every reward object and blanks each scoreboard row. It then
	/// turns rew_obj[3] back on and clears rew_label[2], which gameTimeManager later fills with the
	/// match clock.
	/// </summary>
	void  Awake () {
		inst = this;

		for(int a=0;a<rew_obj.GetLength(0);a++){
			rew_obj[a].active = false;
		}
		for(int a=0;a<this.rew_list.GetLength(0);a++){
			this.rew_list[a].label[0].text = string.Empty;
			this.rew_list[a].label[1].text = string.Empty;
			this.rew_list[a].label[2].text = string.Empty;

			this.rew_list[a].sprite[0].spriteName = string.Empty;
			this.rew_list[a].sprite[1].alpha = 0.5f;
			this.rew_list[a].sprite[2].color = Color.black;
			this.rew_list[a].obj[0].active = false;
		}

		rew_obj[3].gameObject.active = true;
		rew_label[2].text = string.Empty;
	}

	void Start () {
		FadeTween.gameObject.active = true;

		// Done once, so endScore is held in the same form as the team totals that updateScore0
		// reads through d_int.
		endScore = DataConverter.GetInst().e(endScore);

		// game_all_chat defaults to 1. The label colour set here is what aclock later reads as the
		// current setting: cyan for 1, gray for 0.
		if(PlayerPrefs.GetInt("game_all_chat",1) == 1){
			chat_lock_label[0].color = Color.cyan;
			chat_lock_label[0].text = "대화 켜기";
			chat_lock_label[1].color = Color.cyan;
			chat_lock_label[1].text = "대화 켜기";
		}else{
			chat_lock_label[0].color = Color.gray;
			chat_lock_label[0].text = "대화 끄기";
			chat_lock_label[1].color = Color.gray;
			chat_lock_label[1].text = "대화 끄기";
		}

	}

	/// <summary>
	/// Per frame: outside a room it resets all match state and returns early. Inside a room it
	/// branches on roomState, then refreshes the scoreboard tab count and runs the delayed start
	/// check.
	/// </summary>
	void Update(){
		if(PhotonNetwork.room == null){ // 대기실 화면

			sTimer = 0;
			initTime = 0;
			rGameTimer = 0;

			for(int a=0;a<this.sTimerSW.GetLength(0);a++){
				this.sTimerSW[a] = false;
			}

			rGameObj.active = false;

			GetInst().dCountLabel.enabled = false;

			updateScore0Time = 0;

			startNoticeSW = false;

			string channelString = string.Empty;

			if(UiManager.GetInst().test){
				channelString = "테스트 채널 ";

				if(PhotonNetwork.playerName.Equals("devtester")){
					channelString += " "+PhotonNetwork.countOfPlayers;
				}
			}else if(channel.GetInst().currentChannel == 998){
				channelString = "보조 채널 ";
				channelString += " "+PhotonNetwork.countOfPlayers;
			}else{
				channelString = channel.GetInst().currentChannel+1+"채널 ";

				channelString += " "+PhotonNetwork.countOfPlayers;
			}
			// For channel 0 this reads "1채널" followed by the online player count; the version text
			// comes from d_string of UiManager gv.
			playerCountLabel.text = "v"+DataConverter.GetInst().d_string(UiManager.GetInst().gv)+" "+(channel.GetInst().currentChannel+1)+"채널 "+ PhotonNetwork.countOfPlayers;

			return;
		}
		if(this.roomState == roomState.ReadyState){
			// sTimer stays 0 until a start is scheduled, so this branch is the countdown. A
			// scheduled value is the network time plus wTime, which passes this test once
			// PhotonNetwork.time at scheduling exceeds 5.
			if(sTimer > wTime+5){
				// 여기서 시간 됬다고 표시
				if(PhotonNetwork.time > sTimer){
					this.roomState = roomState.Playing;
					msg_mg.GetInst().room_base("전투가 시작되었습니다.",Color.yellow);
					chatList.Add(""+DataConverter.GetInst().unit[0]+""+DataConverter.GetInst().unit[0]+"전투가 시작되었습니다.");
					updateChat();
					PhotonNetwork.room.open = false;
					PhotonNetwork.room.visible = false;
					PhotonNetwork.room.maxPlayers = PhotonNetwork.room.playerCount;

					// The match clock starts here; gameTimeManager shows time elapsed since this
					// value.
					initTime = PhotonNetwork.time;

					for(int a=0;a<this.LocalPlayerController.skill.GetLength(0);a++){
						this.LocalPlayerController.skill[a].sTImer = 0;
					}

					for(int a=0;a<crList.GetLength(0);a++){
						crList[a].gameObject.active = false;
					}

					// Trap objects left from the waiting room are found by tag and removed or
					// hidden before play.
					GameObject[] obj = GameObject.FindGameObjectsWithTag("teemo_trap");
					for(int a=0;a<obj.GetLength(0);a++){
						obj[a].GetComponent<ExplosionTrap>().removeObj();
					}

					obj = GameObject.FindGameObjectsWithTag("nidalee_trap");
					for(int a=0;a<obj.GetLength(0);a++){
						obj[a].gameObject.active = false;
					}

					// Only the master client resets mob state and sends each mob a heal through
					// SendHealFunc.
					if(PhotonNetwork.isMasterClient){
						GameObject[] cr_obj = GameObject.FindGameObjectsWithTag("Object");
						for(int a=0;a<cr_obj.GetLength(0);a++){
							cr_obj[a].GetComponent<MobController>().state = m_state.none;
							cr_obj[a].GetComponent<MobController>().dTime = 0;
							cr_obj[a].GetComponent<MobController>().deadsw = false;
							cr_obj[a].GetComponent<MobController>().SendHealFunc(cr_obj[a].GetComponent<PhotonView>().viewID, DataConverter.GetInst().e("999999"));
						}
					}

					// Buffered, so clients that have not reached this branch yet, and later
					// joiners, run the same setup. gStartNotice's own flag limits it to once per
					// client.
					photonView.RPC("gStartNotice",PhotonTargets.AllBuffered);

					// Checked first, so a room whose State is already "1" is not written again.
					if(PhotonNetwork.room.customProperties["State"].ToString().Equals("0")){
						ExitGames.Client.Photon.Hashtable temp = new ExitGames.Client.Photon.Hashtable();
						temp["State"] = "1";
						PhotonNetwork.room.SetCustomProperties(temp);	
					}
				}else{

					// Each notice fires once per countdown, guarded by its sTimerSW flag.
					// Remaining time in (10, 20] posts a chat notice; (0, 10] adds a banner and a
					// sound and closes the room. The (0, 5] branch is reached only after flag 3 is
					// set, because the else-if chain tests it first. Example: at 12 s only flag 2
					// fires, at 9.6 s flag 3 fires showing "10", and at 4.8 s flag 4 fires.
					if(!sTimerSW[2] && (sTimer - PhotonNetwork.time) > 10 && (sTimer - PhotonNetwork.time) <= 20){
						sTimerSW[2] = true;
						chatList.Add(""+DataConverter.GetInst().unit[0]+""+DataConverter.GetInst().unit[0]+(sTimer - PhotonNetwork.time).ToString("#0")+"초 후 전투가 시작됩니다.");
						updateChat();
					}else if(!sTimerSW[3] && (sTimer - PhotonNetwork.time) > 0 && (sTimer - PhotonNetwork.time) <= 10){
						sTimerSW[3] = true;
						chatList.Add(""+DataConverter.GetInst().unit[0]+""+DataConverter.GetInst().unit[0]+(sTimer - PhotonNetwork.time).ToString("#0")+"초 후 전투가 시작됩니다.");
						updateChat();
						msg_mg.GetInst().room_base((sTimer - PhotonNetwork.time).ToString("#0")+"초 후 전투가 시작됩니다.",Color.yellow);
						ReportManager.GetInst().openLock = false;

						PhotonNetwork.room.open = false;
						PhotonNetwork.room.visible = false;

						AudioSource.PlayClipAtPoint(GetInst().baseSound[16], player.transform.position, 1);
					}else if(!sTimerSW[4] && (sTimer - PhotonNetwork.time) > 0 && (sTimer - PhotonNetwork.time) <= 5){
						sTimerSW[4] = true;
						chatList.Add(""+DataConverter.GetInst().unit[0]+""+DataConverter.GetInst().unit[0]+(sTimer - PhotonNetwork.time).ToString("#0")+"초 후 전투가 시작됩니다.");
						updateChat();
						msg_mg.GetInst().room_base((sTimer - PhotonNetwork.time).ToString("#0")+"초 후 전투가 시작됩니다.",Color.yellow);
						ReportManager.GetInst().openLock = false;
						// With five seconds left, a client whose ReportManager obj[0] is active
						// closes it and leaves the room.
						if(ReportManager.GetInst().obj[0].active){
							ReportManager.GetInst().close();
							leaveGame();
						}
						AudioSource.PlayClipAtPoint(GetInst().baseSound[14], player.transform.position, 1);
						// Cleared so gStartNotice can run its setup for this match.
						startNoticeSW = false;
					}

					// Checked every countdown frame. An nGame room that drops below two players or
					// to an odd count, or an rGame room below SPCount, cancels the start through
					// gStart(0) and reopens the room with a cap of six. The nGame check is skipped
					// when the master client has one particular name.
					if(PhotonNetwork.room.customProperties["Mode"].ToString().Equals("nGame") && !PhotonNetwork.masterClient.name.Equals("devtester")){
						if((PhotonNetwork.room.playerCount <2 || (PhotonNetwork.room.playerCount % 2) != 0)){
							sTimer = 0;
							photonView.RPC("gStart",PhotonTargets.AllBuffered,sTimer);
							PhotonNetwork.room.open = true;
							PhotonNetwork.room.visible = true;
							PhotonNetwork.room.maxPlayers = 6;
						}
					}else if(PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame")){
						if(PhotonNetwork.room.playerCount < SPCount){
							sTimer = 0;
							photonView.RPC("gStart",PhotonTargets.AllBuffered,sTimer);
							PhotonNetwork.room.open = true;
							PhotonNetwork.room.visible = true;
							PhotonNetwork.room.maxPlayers = 6;
						}
					}
				}


				// While the countdown runs, the start and public-room buttons stay hidden.
				sBtnSprite.gameObject.active = false;

				publicRoomBtn.gameObject.active = false;

				rGameObj.active = false;
				GetInst().FadeTween.enabled = true;
			}else{

				// Waiting with no start scheduled: outside rGame rooms only the master client sees
				// the start button, and the public-room button only while the room has a password.
				if(PhotonNetwork.isMasterClient){
					if(PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame")){
						sBtnSprite.gameObject.active = false;
						publicRoomBtn.gameObject.active = false;
					}else{
						sBtnSprite.gameObject.active = true;

						if(PhotonNetwork.room.customProperties["Password"].ToString().Length >0){
							publicRoomBtn.gameObject.active = true;
						}else{
							publicRoomBtn.gameObject.active = false;
						}
					}
				}else{
					sBtnSprite.gameObject.active = false;
					publicRoomBtn.gameObject.active = false;
				}
				// rGame rooms start themselves. Once SPCount players are present, a five-second
				// timer runs, capped at five seconds each frame, and when it expires the master
				// client calls sBtn. Example: with SPCount 6 and six players at time 100,
				// rGameTimer becomes 105, and sBtn runs on the first frame at or after 105.
				if(PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame")){
					rGameObj.active = true;
					if(PhotonNetwork.room.playerCount >= SPCount){
						if(rGameTimer == 0){
							rGameTimer = PhotonNetwork.time+5;
						}else if(PhotonNetwork.time < rGameTimer){
							if((rGameTimer - PhotonNetwork.time) > 5){
								rGameTimer = PhotonNetwork.time+5;
							}
							rGameLabel.text = "게임 시작 준비중 입니다. (" + (rGameTimer - PhotonNetwork.time).ToString("#0") + ")";
						}else{
							if(PhotonNetwork.isMasterClient){
								sBtn();
							}
							rGameObj.active = false;
						}
					}else{
						// Falling below SPCount clears the timer, so the full five seconds start
						// again when the count is reached again.
						rGameLabel.text = "플레이어 6명이 모이면 랭크게임이 시작됩니다.";
						rGameTimer = 0;
					}
				}

				GetInst().FadeTween.enabled = true;
			}
		}else if(this.roomState == roomState.End){
			if(PhotonNetwork.room.open){
				PhotonNetwork.room.open = false;
				PhotonNetwork.room.visible = false;
			}
		}else {
			sBtnSprite.gameObject.active = false;

			publicRoomBtn.gameObject.active = false;

			rGameObj.active = false;
			rGameTimer = 0;

			if(PhotonNetwork.room.open){
				PhotonNetwork.room.open = false;
				PhotonNetwork.room.visible = false;
			}
		}

		eLabel.text = "점수판("+PhotonNetwork.room.playerCount+")";

		if(ssw){
			startTimer += Time.deltaTime;
			if(startTimer > 5){
				startTimer = 0;
				ssw = false;
				sBtn();
			}
		}

	}

	/// <summary>
	/// Ignored while a check is already pending or a start is scheduled; otherwise Update calls
	/// sBtn five seconds later.
	/// </summary>
	public void sBtn_excute(){
		if(!ssw && sTimer == 0){
			ssw = true;
			msg_mg.GetInst().room_base("플레이어 확인중 입니다.",Color.yellow);
		}
	}

	/// <summary>
	/// Schedules a match start. Every player object whose owner is active must have a non-empty
	/// GameInfo[3]; otherwise the name of the last such player is reported as still getting ready.
	/// When the count rule passes, a start time is broadcast and teams are dealt by win count.
	/// </summary>
	public void sBtn(){

		bool sw = true;
		string noM = string.Empty;
		GameObject[] pObj = GameObject.FindGameObjectsWithTag("player");
		// One slot per tagged object. Slots whose owner is inactive stay null and are skipped
		// below.
		PlayerController[] _pC = new PlayerController[pObj.GetLength(0)];

		for(int a=0;a<pObj.GetLength(0);a++){
			if(pObj[a].GetComponent<PhotonView>().isOwnerActive){
				PlayerController _p = pObj[a].GetComponent<PlayerController>();
				_pC[a] = _p;

				string temp_gi_text = _p.GameInfo[3];
				if(temp_gi_text.Length == 0){
					sw = false;
					noM = _p.view.owner.name;
				}
			}
		}

		if(sw == true){
			// Precedence makes this three alternatives: nGame with a master client of one
			// particular name, any even count of at least two, or rGame with at least SPCount
			// players. The even-count clause has no mode test, so it passes in any mode.
			if((PhotonNetwork.room.customProperties["Mode"].ToString().Equals("nGame") && PhotonNetwork.masterClient.name.Equals("devtester")) || ((PhotonNetwork.room.playerCount >= 2)&&((PhotonNetwork.room.playerCount % 2 == 0)) || (PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame") && PhotonNetwork.room.playerCount >= SPCount))){
				// Buffered, so players who join during the countdown also receive the start time.
				sTimer = PhotonNetwork.time + wTime;
				photonView.RPC("gStart",PhotonTargets.AllBuffered,sTimer);

				// 페어 조정

				List<int> viewID = new List<int>();
				List<int> winCount = new List<int>();

				for(int a=0;a<_pC.GetLength(0);a++){
					if(_pC[a] == null){
						continue;
					}
					viewID.Add( _pC[a].view.viewID );

					int wCount = 0;
					if(_pC[a].GameInfo[3].Length > 0){
						wCount = DataConverter.GetInst().d_int(_pC[a].GameInfo[3]);
					}
					winCount.Add(wCount);
				}

				// Exchange sort into descending win count that keeps viewID aligned with winCount.
				for(int i = 0; i < viewID.Count; i++){ 
					for (int j = i; j < viewID.Count; j++){
						if(winCount[i] < winCount[j]){
							int temp_viewID = viewID[i];
							int temp_winCount = winCount[i];
							viewID[i] = viewID[j];
							winCount[i] = winCount[j];
							viewID[j] = temp_viewID;
							winCount[j] = temp_winCount;
						}
					}
				}

				// Sorted positions 0, 3 and 5 go green, and 1, 2 and 4 go red. Example: win counts
				// 10, 8, 7, 5, 3, 1 give green 10+5+1 = 16 and red 8+7+3 = 18. With four players,
				// 9, 6, 4, 2 give green 9+2 = 11 and red 6+4 = 10.
				for(int i = 0; i < viewID.Count; i++){
					for(int j=0;j<_pC.GetLength(0);j++){
						if(_pC[j] != null && viewID[i] == _pC[j].view.viewID){
							if(i == 0 || i == 3 || i == 5){
								_pC[j].team = TeamSide.green;
							}else{
								_pC[j].team = TeamSide.red;
							}

							// Each team choice goes to all clients through that player's own
							// photonView and is not buffered.
							_pC[j].photonView.RPC("SendTeam",PhotonTargets.All,(int)_pC[j].team);
						}
					}
				}
			}else{
				msg_mg.GetInst().room_base("2명 / 4명 / 6명일 경우만 시작이 가능합니다.",Color.yellow);
			}
		}else{
			msg_mg.GetInst().room_base(noM+"님이 준비중 입니다.",Color.yellow);
		}
	}

	/// <summary>
	/// Takes elapsed seconds since initTime, rounded to a whole number by Convert.ToInt32, and
	/// shows them as minutes : seconds. Example: 125.4 s rounds to 125, giving s = 2 and m = 5,
	/// shown as "02 : 05".
	/// </summary>
	public void gameTimeManager(){
		int s = System.Convert.ToInt32((PhotonNetwork.time-GetInst().initTime)) / 60;
		int m = System.Convert.ToInt32((PhotonNetwork.time-GetInst().initTime)) % 60;

		rew_label[2].text = s.ToString("#00")+" : "+m.ToString("#00");
	}

	/// <summary>
	/// Shows every reward object and creates the local player half a second later; cancelCreate can
	/// stop that pending call.
	/// </summary>
	public void InitRewardPanel(){

		for(int a=0;a<rew_obj.GetLength(0);a++){
			rew_obj[a].active = true;
		}

		Invoke("createPlayer",0.5f);
	}

	/// <summary>
	/// Creates the local player at most once per room. It returns without effect outside a room, if
	/// a player already exists, or if UiManager cTemp is empty. The first "_"-separated part of
	/// d_string(cTemp) indexes chObj, so it must be numeric and within chObj's length.
	/// </summary>
	public void createPlayer(){
		if(PhotonNetwork.room == null){
			return;
		}
		if(player != null){
			return;
		}
		if(UiManager.GetInst().cTemp.Length == 0){
			return;
		}
		string[] cTemp = Regex.Split(DataConverter.GetInst().d_string(UiManager.GetInst().cTemp),"_");
		player = PhotonNetwork.Instantiate(chObj[System.Convert.ToInt32(cTemp[0]) ].name,randPos(),Quaternion.identity,0);
		CameraController.GetInst().trans[1] = player.transform;
		LocalPlayerController = player.GetComponent<PlayerController>();

		// Rows start nearly transparent, and rows at or past the room's maxPlayers are turned off.
		for(int a=0;a<this.rew_list.GetLength(0);a++){
			rew_list[a].GetComponent<UISprite>().alpha = 0.01f;
			if(a >= PhotonNetwork.room.maxPlayers){
				rew_list[a].gameObject.active = false;

			}
		}
	}

	public void cancelCreate(){
		CancelInvoke("createPlayer");
	}

	/// <summary>
	/// Broadcasts the current network time as the match start only when none is stored yet. The
	/// call is buffered, so later joiners receive the same initTime.
	/// </summary>
	public void timeSet(){
		if(initTime <= 0){
			photonView.RPC("StoreRoomInfo",PhotonTargets.AllBuffered,PhotonNetwork.time);
		}
	}

	[PunRPC]
	void	StoreRoomInfo(double value,PhotonMessageInfo info){
		initTime = value;
	}

	/// <summary>
	/// Returns one of fourteen fixed spawn points with y at 0. Random.Range with int bounds
	/// excludes 14, so any index from 0 to 13 can be chosen.
	/// </summary>
	public Vector3 randPos(){
		Vector3[] pV = new Vector3[14];

		pV[0].x = 11.72f;
		pV[0].z = 6.94f;

		pV[1].x = 7.7f;
		pV[1].z = 17.6f;

		pV[2].x = 18.3f;
		pV[2].z = 10.47f;

		pV[3].x = 23.53f;
		pV[3].z = 0.28f;

		pV[4].x = 20.74f;
		pV[4].z = -8.09f;

		pV[5].x = 13.13f;
		pV[5].z = -11.23f;

		pV[6].x = 12.12f;
		pV[6].z = -18.69f;

		pV[7].x = -9.69f;
		pV[7].z = -23.06f;

		pV[8].x = -11.75f;
		pV[8].z = -15.09f;

		pV[9].x = -11.02f;
		pV[9].z = -6.58f;

		pV[10].x = -11.9f;
		pV[10].z = 5.8f;

		pV[11].x = -13.66f;
		pV[11].z = 17.05f;

		pV[12].x = -23.2f;
		pV[12].z = 7.82f;

		pV[13].x = -23.2f;
		pV[13].z = 0.75f;

		return pV[Random.Range(0,14)];
	}

	public void	uiview(){
		UIPanel[0].alpha =1;
	}

	/// <summary>
	/// Toggles the all-chat setting, using the label colour as the current state. Gray switches to
	/// cyan and stores 1, and cyan switches to gray and stores 0. Any other colour changes nothing,
	/// but the chat is still redrawn.
	/// </summary>
	public void aclock(){
		if(chat_lock_label[0].color == Color.gray){
			chat_lock_label[0].color = Color.cyan;
			chat_lock_label[0].text = "대화 켜기";
			chat_lock_label[1].color = Color.cyan;
			chat_lock_label[1].text = "대화 켜기";
			PlayerPrefs.SetInt("game_all_chat",1);
		}else if(chat_lock_label[0].color == Color.cyan){
			chat_lock_label[0].color = Color.gray;
			chat_lock_label[0].text = "대화 끄기";
			chat_lock_label[1].color = Color.gray;
			chat_lock_label[1].text = "대화 끄기";
			PlayerPrefs.SetInt("game_all_chat",0);
		}
		updateChat();
	}

	/// <summary>
	/// Empty input is ignored. If UiManager bcTime, read through d_int, is positive, only a local
	/// notice with the remaining seconds is added; otherwise the line goes to every client. Either
	/// way, the input fields are cleared 0.05 s later.
	/// </summary>
	public void chat_input(string value){
		if(value.Length <= 0){
			return;
		}

		if(UiManager.GetInst().bcTime.Length>0 && DataConverter.GetInst().d_int(UiManager.GetInst().bcTime) > 0){
			chatList.Add(""+DataConverter.GetInst().unit[0]+""+DataConverter.GetInst().unit[0]+"채팅 금지 상태 입니다. (남은 시간 "+DataConverter.GetInst().d_int(UiManager.GetInst().bcTime)+"초)");
			updateChat();
		}else{
			// The team is sent as an int so each receiver can colour the line against its own
			// team; LocalPlayerController must exist at this point.
			photonView.RPC("chatStore",PhotonTargets.All,PhotonNetwork.playerName,value,string.Empty,(int)GetInst().LocalPlayerController.team);
		}

		Invoke("chat_input_reset",0.05f);
	}
	private void chat_input_reset(){
		chatInput.value = string.Empty;
		chatInput.label.text = string.Empty;

		result_chatInput.value = string.Empty;
		result_chatInput.label.text = string.Empty;
	}

	/// <summary>
	/// Broadcasts a system message. The empty name and text plus team 0 make receivers show it in
	/// white, and chatStore also raises it as a banner.
	/// </summary>
	public void system_input(string value1){
		if(value1.Length <= 0){
			return;
		}

		photonView.RPC("chatStore",PhotonTargets.All,string.Empty,string.Empty,value1,0);
	}

	/// <summary>
	/// Redraws both chat panels from the newest entry backwards, filling rows from the bottom slot
	/// upwards.
	/// </summary>
	public void updateChat(){
		// Drops only one oldest entry per call; the redraw loops below run only while the list
		// fits each panel.
		if(chatList.Count > this.chat_list.GetLength(0)){
			chatList.RemoveAt(0);
		}

		for(int a=0;a<this.chat_list.GetLength(0);a++){
			this.chat_list[a].label[0].text = string.Empty;
			this.chat_list[a].label[1].text = string.Empty;
			this.chat_list[a].label[2].text = string.Empty;
		}
		int temp_list_index = this.chat_list.GetLength(0)-1;
		for(int a=(chatList.Count-1);a >= 0 && chatList.Count<=this.chat_list.GetLength(0);a--){
			// A local notice built as empty, separator, empty, separator, text splits into three
			// parts: temp[0] and temp[1] are empty and temp[2] holds the text.
			string[] temp = Regex.Split(chatList[a],DataConverter.GetInst().unit[0]);

			// && binds before ||, so player lines (non-empty name) show only while game_all_chat
			// is 1, and system lines (non-empty third field) always show.
			if(PlayerPrefs.GetInt("game_all_chat",1) == 1  && temp[0].Length >0 || temp[2].Length >0){
				Color color = Color.white;
				// Only lines with a team field are coloured: team 0 stays white, the local
				// player's team is green and any other team is red.
				if(temp.GetLength(0) > 3){
					int user_team = System.Convert.ToInt32(temp[3]);
					if(user_team == 0){
						color = Color.white;
					}else if(user_team == (int)GetInst().LocalPlayerController.team){
						color = Color.green;
					}else if(user_team != (int)GetInst().LocalPlayerController.team){
						color = Color.red;
					}
				}

				chat_list[temp_list_index].label[0].text = temp[0];
				chat_list[temp_list_index].label[1].text = temp[1];
				chat_list[temp_list_index].label[1].color = color;

				chat_list[temp_list_index].label[2].text = temp[2];

				chat_list[temp_list_index].fadeTween.ResetToBeginning();
				chat_list[temp_list_index].fadeTween.ResetToBeginning();
				chat_list[temp_list_index].fadeTween.enabled = true;
				temp_list_index--;
			}
		}

		for(int a=0;a<this.result_chat_list.GetLength(0);a++){
			this.result_chat_list[a].label[0].text = string.Empty;
			this.result_chat_list[a].label[1].text = string.Empty;
			this.result_chat_list[a].label[2].text = string.Empty;
		}
		temp_list_index = this.result_chat_list.GetLength(0)-1;
		// The result panel gets the same lines, without team colours or fades.
		for(int a=(chatList.Count-1);a >= 0 && chatList.Count<=this.result_chat_list.GetLength(0);a--){
			string[] temp = Regex.Split(chatList[a],DataConverter.GetInst().unit[0]);

			if(PlayerPrefs.GetInt("game_all_chat",1) == 1  && temp[0].Length >0 || temp[2].Length >0){
				result_chat_list[temp_list_index].label[0].text = temp[0];
				result_chat_list[temp_list_index].label[1].text = temp[1];
				result_chat_list[temp_list_index].label[2].text = temp[2];

				temp_list_index--;
			}
		}
	}

	[PunRPC]
	void	chatStore(string value1,string value2,string value3,int value4,PhotonMessageInfo info){
		if(value3.Length > 0){
			msg_mg.GetInst().room_base(value3,Color.yellow);
		}
		chatList.Add(value1 + DataConverter.GetInst().unit[0] + value2 +DataConverter.GetInst().unit[0]+value3+DataConverter.GetInst().unit[0]+value4);
		updateChat();
	}

	[PunRPC]
	void	gameStart(int value,PhotonMessageInfo info){
		for(int a=0;a<this.mapSprite.GetLength(0);a++){
			this.mapSprite[a].color = Color.white;
			this.mapBorderSprite[a].color = Color.white;
		}

		this.roomState = (roomState)value;
		timeSet();

		for(int a=0;a<this.rew_list.GetLength(0);a++){
			this.rew_list[a].label[3].gameObject.active = false;
		}
		updateScore0Time = 0;
		updateScore0();
	}


	// Joining a room (creating one too): the waiting state, the loading overlay closed, then the character is created.
	void OnJoinedRoom(){
		ReportManager.GetInst().close();
		this.roomState = roomState.ReadyState;
		loading.GetInst().off();
		InitRewardPanel();
	}

	/// <summary>
	/// On every join, the local controller runs each of its send and sync calls again; the point,
	/// XP and CR calls are passed e("0"). In ReadyState a join banner is shown. The delayed start
	/// check restarts its five seconds.
	/// </summary>
	void OnPhotonPlayerConnected(PhotonPlayer player){
		if(this.LocalPlayerController != null){
			this.LocalPlayerController.SendPointFunc(DataConverter.GetInst().e("0"));
			this.LocalPlayerController.SendxpFunc(DataConverter.GetInst().e("0"));
			this.LocalPlayerController.statusSync();
			this.LocalPlayerController.skinSync();
			this.LocalPlayerController.SendLPFunc();
			this.LocalPlayerController.kdSync();
			this.LocalPlayerController.SendCRFunc(DataConverter.GetInst().e("0"));
			this.LocalPlayerController.SendpiFunc();
		}

		if(this.roomState == roomState.ReadyState){
			msg_mg.GetInst().room_base(player.name+"님이 입장 하였습니다.",Color.yellow);
		}
		startTimer = 0;
	}

	/// <summary>
	/// Refreshes the scoreboard, subject to its one-second throttle, and removes the uidList entry
	/// equal to the player's name.
	/// </summary>
	void OnPhotonPlayerDisconnected(PhotonPlayer player){
		updateScore0();
		uidList.Remove(player.name);

		if(this.roomState == roomState.ReadyState){
			msg_mg.GetInst().room_base(player.name+"님이 퇴장 하였습니다.",Color.red);
		}
	}

	/// <summary>
	/// Leaves the Photon room, shows the loading object and sets leaveSW.
	/// </summary>
	public void leaveGame(){
		PhotonNetwork.LeaveRoom();
		loading.GetInst().obj[0].active = true;
		leaveSW = true;
	}

	public bool leaveSW;


	/// <summary>
	/// Styles the ready button from the current ready flag: 0.7 alpha with white text while ready,
	/// full alpha with cyan text otherwise.
	/// </summary>
	public void btn_ready_State(){
		if(player.GetComponent<PlayerController>().ready){
			rew_sprite[0].alpha = 0.7f;
			rew_label[1].color = Color.white;
		}else{
			rew_sprite[0].alpha = 1f;
			rew_label[1].color = Color.cyan;
		}
	}

	/// <summary>
	/// The style is applied from the value before the toggle. The negated flag is then sent,
	/// buffered, to all clients through the player's photonView.
	/// </summary>
	public void btn_ready(){
		btn_ready_State();

		rew_obj[3].gameObject.active = false;
		ReportManager.GetInst().obj[0].active = false;
		ReportManager.GetInst().obj[0].GetComponent<TweenAlpha>().ResetToBeginning();
		ReportManager.GetInst().obj[0].GetComponent<TweenAlpha>().ResetToBeginning();
		ReportManager.GetInst().obj[0].GetComponent<TweenAlpha>().enabled = true;

		player.GetComponent<PlayerController>().photonView.RPC("SendReady",PhotonTargets.AllBuffered,!player.GetComponent<PlayerController>().ready);
	}

	public void entryPanelOn(){
		if(!entryPanel.gameObject.active){
			entryPanel.gameObject.active = true;
		}
	}
	public void entryPanelOff(){
		if(entryPanel.gameObject.active){
			entryPanel.gameObject.active = false;
		}
	}

	public double updateScore0Time;

	/// <summary>
	/// Rebuilds the scoreboard at most once per second of network time. It gathers each player's
	/// fields into the parallel temp lists and sorts them. It then fills the rew_list rows and sums
	/// coins per team, and in Mode2 "1" rooms it ends the match when a team reaches endScore.
	/// </summary>
	public void updateScore0(){

		if(PhotonNetwork.time >= updateScore0Time){
			updateScore0Time = PhotonNetwork.time+1;
		}else{
			return;
		}

		temp_name.Clear();
		temp_score.Clear();
		temp_fight.Clear();
		temp_image.Clear();
		temp_guild.Clear();
		temp_xp.Clear();

		temp_lp.Clear();
		temp_ping.Clear();
		temp_team.Clear();

		temp_kill.Clear();
		temp_death.Clear();

		// Empty score, XP, combat-power and win fields are replaced by e("0"), so the later
		// d_float and d_int reads always get a value.
		for(int a=0;a<pObjList.Count;a++){
			if(pObjList[a] != null){
				PlayerController _p = pObjList[a];
				string temp_gi_text = _p.GameInfo[2];
				if(temp_gi_text.Length == 0){
					temp_score.Add(DataConverter.GetInst().e("0"));
				}else{
					temp_score.Add(temp_gi_text);
				}

				// The map marker shows the score rounded to a whole number, or nothing when the
				// score is zero or below.
				if(_p.mapPoint != null && temp_gi_text.Length > 0){
					if(DataConverter.GetInst().d_float(temp_gi_text) > 0f){
						_p.mapPoint.label[0].text = DataConverter.GetInst().d_float(temp_gi_text).ToString("#0");
					}else{
						_p.mapPoint.label[0].text = string.Empty;
					}
				}

				string temp_xp_text = _p.GameInfo[1];
				if(temp_xp_text.Length == 0){
					temp_xp.Add(DataConverter.GetInst().e("0"));
				}else{
					temp_xp.Add(temp_xp_text);
				}

				string temp_pi_text = _p.PlayerInfo[2];
				if(temp_pi_text.Length == 0){
					temp_fight.Add(DataConverter.GetInst().e("0"));
				}else{
					temp_fight.Add(temp_pi_text);
				}

				if(_p.view.owner != null){
					temp_name.Add(_p.view.owner.name);
				}else{
					temp_name.Add(string.Empty);
				}
				temp_image.Add(_p.PlayerInfo[0]+"_0");
				temp_guild.Add(_p.PlayerInfo[1]);

				// 승리 수
				string temp_gi_text2 = _p.GameInfo[3];
				if(temp_gi_text2.Length == 0){
					temp_lp.Add(DataConverter.GetInst().e("0"));
				}else{
					temp_lp.Add(temp_gi_text2);
				}

				temp_ping.Add(_p.PlayerInfo[5]);
				temp_team.Add(_p.team);


				_p.setBarState();

				// 킬 수
				temp_kill.Add(_p.GameInfo[4]);

				// 죽은 수
				temp_death.Add(_p.GameInfo[5]);

				string guildImoticon = string.Empty;
				if(_p.PlayerInfo[1].Length > 0){
					guildImoticon = DataConverter.GetInst().d_string(_p.PlayerInfo[1]);
				}
				if(_p.bar_hp != null && _p.view.owner != null){
					_p.bar_hp.GetComponent<UIFollowTarget>().nameLabel.text = "[ffc978]"+guildImoticon+"[-] "+_p.view.owner.name;
				}
			}
		}

		// Exchange sort on descending score, with ties broken by higher combat power (temp_fight);
		// equal score and power keep their order. Example: scores 5, 5, 8 with powers 100, 200, 50
		// end as 8/50, 5/200, 5/100.
		for(int a=0;a<temp_name.Count;a++){
			for(int b=a+1;b<temp_name.Count;b++){
				if(DataConverter.GetInst().d_float(temp_score[a]) <= DataConverter.GetInst().d_float(temp_score[b])){

					if(DataConverter.GetInst().d_float(temp_score[a]) < DataConverter.GetInst().d_float(temp_score[b])){
						// 순위 변동
						string name = temp_name[a];
						string score = temp_score[a];
						string fight = temp_fight[a];
						string image = temp_image[a];
						string guild = temp_guild[a];
						string xp = temp_xp[a];
						
						string lp = temp_lp[a];
						string ping = temp_ping[a];
						TeamSide tt = temp_team[a];

						string kill = temp_kill[a];
						string death = temp_death[a];

						temp_name[a] = temp_name[b];
						temp_score[a] = temp_score[b];
						temp_fight[a] = temp_fight[b];
						temp_image[a] = temp_image[b];
						temp_guild[a] = temp_guild[b];
						temp_xp[a] = temp_xp[b];

						temp_lp[a] = temp_lp[b];
						temp_ping[a] = temp_ping[b];
						temp_team[a] = temp_team[b];

						temp_kill[a] = temp_kill[b];
						temp_death[a] = temp_death[b];


						temp_name[b] = name;
						temp_score[b] = score;
						temp_fight[b] = fight;
						temp_image[b] = image;
						temp_guild[b] = guild;
						temp_xp[b] = xp;
						
						temp_lp[b] = lp;
						temp_ping[b] = ping;
						temp_team[b] = tt;

						temp_kill[b] = kill;
						temp_death[b] = death;
					}else if(DataConverter.GetInst().d_float(temp_score[a]) == DataConverter.GetInst().d_float(temp_score[b]) && DataConverter.GetInst().d_float(temp_fight[a]) < DataConverter.GetInst().d_float(temp_fight[b])){
						// 순위 변동

						string name = temp_name[a];
						string score = temp_score[a];
						string fight = temp_fight[a];
						string image = temp_image[a];
						string guild = temp_guild[a];
						string xp = temp_xp[a];
						
						string lp = temp_lp[a];
						string ping = temp_ping[a];
						TeamSide tt = temp_team[a];
						
						string kill = temp_kill[a];
						string death = temp_death[a];
						
						temp_name[a] = temp_name[b];
						temp_score[a] = temp_score[b];
						temp_fight[a] = temp_fight[b];
						temp_image[a] = temp_image[b];
						temp_guild[a] = temp_guild[b];
						temp_xp[a] = temp_xp[b];
						
						temp_lp[a] = temp_lp[b];
						temp_ping[a] = temp_ping[b];
						temp_team[a] = temp_team[b];
						
						temp_kill[a] = temp_kill[b];
						temp_death[a] = temp_death[b];
						
						
						temp_name[b] = name;
						temp_score[b] = score;
						temp_fight[b] = fight;
						temp_image[b] = image;
						temp_guild[b] = guild;
						temp_xp[b] = xp;
						
						temp_lp[b] = lp;
						temp_ping[b] = ping;
						temp_team[b] = tt;
						
						temp_kill[b] = kill;
						temp_death[b] = death;
					}
				}
			}
		}
		
		// Every row is blanked and made nearly transparent first; rows that get a player with
		// combat power become opaque below.
		for(int a=0;a<this.rew_list.GetLength(0);a++){
			this.rew_list[a].label[0].text = string.Empty;
			this.rew_list[a].label[4].text = "0";
			this.rew_list[a].label[6].text = string.Empty;
			this.rew_list[a].sprite[5].gameObject.active = false;
			rew_list[a].GetComponent<UISprite>().alpha = 0.01f;
		}

		string gC = DataConverter.GetInst().e("0");
		string rC = DataConverter.GetInst().e("0");

		// During play, the local team fills rows from 0 upwards and the other team from row 3
		// upwards, each in rank order. In ReadyState the row is simply the rank.
		int temp_start_greenTeam_index = 0;
		int temp_start_redTeam_index = 3;

		for(int a=0;a<this.rew_list.GetLength(0) && a < temp_name.Count;a++){
			int temp_index = 0;
			if(GetInst().roomState == roomState.ReadyState){
				temp_index = a;
			}else{
				if(temp_team[a] == GetInst().LocalPlayerController.team){
					temp_index = temp_start_greenTeam_index;
					temp_start_greenTeam_index++;
					rew_list[temp_index].sprite[1].color = Color.green;
				}else if(temp_team[a] != GetInst().LocalPlayerController.team){
					temp_index = temp_start_redTeam_index;
					temp_start_redTeam_index++;
					rew_list[temp_index].sprite[1].color = Color.red;
				}
			}

			if(temp_score[a].Length > 0){
				rew_list[temp_index].label[2].text = DataConverter.GetInst().d_float(temp_score[a]).ToString("#0");
			}

			if(temp_xp[a].Length > 0){
				rew_list[temp_index].label[5].text = DataConverter.GetInst().d_float(temp_xp[a]).ToString("#0");
			}

			if(temp_fight[a].Length > 0){
				rew_list[temp_index].GetComponent<UISprite>().alpha = 1f;

				rew_list[temp_index].label[4].text = DataConverter.GetInst().d_float(temp_fight[a]).ToString("#0");

				sb.Length = 0;

				if(temp_name[a].Equals(PhotonNetwork.playerName)){
					rew_list[temp_index].sprite[5].gameObject.active = true;
				}

				string guildImoticon = " ";
				if(temp_guild[a].Length > 0){
					guildImoticon = "[ffc978]"+DataConverter.GetInst().d_string(temp_guild[a])+"[-] ";
				}

				sb.Append(guildImoticon);
				sb.Append(temp_name[a]);
				rew_list[temp_index].label[6].text = sb.ToString();

				// label[0] combines name, combat power and coins. Example: power 1500 and score
				// 12.4 give the name, then "[ff8400]1500", then "[ffff00]코인x12".
				sb.Length = 0;
				sb.Append(temp_name[a]);
				sb.Append("  [ff8400]");
				sb.Append(DataConverter.GetInst().d_float(temp_fight[a]).ToString("#0"));

				sb.Append("  [ffff00]코인x");
				sb.Append(DataConverter.GetInst().d_float(temp_score[a]).ToString("#0"));

				rew_list[temp_index].label[0].text = sb.ToString();

				rew_list[temp_index].temp[1]= temp_name[a];
			}

			rew_list[temp_index].sprite[0].spriteName = temp_image[a];

			// temp[0] keeps the raw win value, and the tier sprite name comes from TableManager
			// tierCode of the same value.
			rew_list[temp_index].temp[0]=temp_lp[a];
			rew_list[temp_index].sprite[4].spriteName = TableManager.GetInst().tierCode(temp_lp[a]);

			rew_list[temp_index].label[8].text = temp_ping[a]+" ms";
			// Ping colours: below 100 green, 100 to 199 orange, 200 and up red; for example, 150
			// is orange. An empty ping leaves the colour unchanged.
			if(temp_ping[a].Length > 0){
				if(System.Convert.ToInt32(temp_ping[a]) <100){
					rew_list[temp_index].label[8].color = Color.green;
				}else if(System.Convert.ToInt32(temp_ping[a]) <200){
					rew_list[temp_index].label[8].color = new Color(255/255f,153/255f,0/255f);
				}else{
					rew_list[temp_index].label[8].color = Color.red;
				}
			}

			// gC and rC add each player's score rounded to a whole number. They are kept in the
			// form e returns and read back with d_int, so each addition goes d_int, add, e.
			// Example: green scores 12.6 and 4.2 add up to 13 + 4 = 17.
			if(GetInst().roomState == roomState.ReadyState || temp_team[a]==TeamSide.none){
				rew_list[temp_index].sprite[1].color = Color.white;

				if(GetInst().roomState == roomState.ReadyState){
					coinRecord.text = string.Empty;
				}
			}else if(temp_team[a] == TeamSide.green){
				if(temp_score[a].Length > 0){
					gC = DataConverter.GetInst().e(DataConverter.GetInst().d_int(gC) + System.Convert.ToInt32(DataConverter.GetInst().d_float(temp_score[a]).ToString("#0")));
				}
			}else if(temp_team[a] == TeamSide.red){
				if(temp_score[a].Length > 0){
					rC = DataConverter.GetInst().e(DataConverter.GetInst().d_int(rC) + System.Convert.ToInt32(DataConverter.GetInst().d_float(temp_score[a]).ToString("#0")));
				}
			}

			rew_list[temp_index].temp[4] = ((int)temp_team[a]).ToString();
			rew_list[temp_index].temp[2] = temp_kill[a];
			rew_list[temp_index].temp[3] = temp_death[a];

			rew_list[temp_index].label[9].text = "[00ff00]"+DataConverter.GetInst().d_string(temp_kill[a])+" KILL  [ff0000]"+DataConverter.GetInst().d_string(temp_death[a])+" Death";
		}
		// In ReadyState or Mode2 "0" rooms the coin record is hidden and entryLabel 2 and 3 are
		// shown. Otherwise the record lists the local team's coins first in green, then the other
		// team's in red.
		if(GetInst().roomState == roomState.ReadyState || PhotonNetwork.room.customProperties["Mode2"].ToString().Equals("0")){
			coinRecord.text = string.Empty;

			entryLabel[0].active = false;
			entryLabel[1].active = false;

			entryLabel[2].active = true;
			entryLabel[3].active = true;
		}else{
			string countGC = "0";
			string countRC = "0";
			if(GetInst().LocalPlayerController.team == TeamSide.green){
				countGC = DataConverter.GetInst().d_string(gC);
				countRC = DataConverter.GetInst().d_string(rC);
			}else{
				countGC = DataConverter.GetInst().d_string(rC);
				countRC = DataConverter.GetInst().d_string(gC);
			}
			coinRecord.text = "[00ff00]"+countGC+" [ffffff]: [ff0000]"+countRC;

			entryLabel[2].active = false;
			entryLabel[3].active = false;
			entryLabel[0].active = true;
			entryLabel[1].active = true;
		}

		// Green is tested first, so if both totals reach endScore in the same refresh, green is
		// reported as the winner.
		if(PhotonNetwork.room.customProperties["Mode2"].ToString().Equals("1")){
			if(DataConverter.GetInst().d_int(gC) >= DataConverter.GetInst().d_int(endScore)){
				ReportManager.GetInst().rsOpen2(TeamSide.green,gC,rC);
			}else if(DataConverter.GetInst().d_int(rC) >= DataConverter.GetInst().d_int(endScore)){
				ReportManager.GetInst().rsOpen2(TeamSide.red,gC,rC);
			}
		}
	}

	public void btn_more(){
		if(!plObj[0].active){
			plObj[0].active = true;
		}else{
			plObj[0].active = false;
		}
	}

	/// <summary>
	/// Sets the player's ReviveSwitch; nothing happens before the player exists.
	/// </summary>
	public void btn_revival(){
		if(player != null){
			player.GetComponent<PlayerController>().ReviveSwitch = true;
		}
	}

	public void btn_leave(){
		leaveGame();
	}

	/// <summary>
	/// Plays baseSound[value] at the parent of DataConverter's first cmr entry.
	/// </summary>
	public void gameSound(int value){
		AudioSource.PlayClipAtPoint(baseSound[value], DataConverter.GetInst().cmr[0].transform.parent.transform.position,1);
	}

	[PunRPC]
	void	gStart(double value,PhotonMessageInfo info){
		if(value == 0){
			if(roomState != roomState.ReadyState){
				roomState = global::roomState.Wait;

				msg_mg.GetInst().room_base("플레이어가 부족하여 시작할 수 없습니다.",Color.yellow);
			}
			
			
			PhotonNetwork.room.open = true;
			PhotonNetwork.room.visible = true;
			if(sTimer != 0){
				sTimer = 0;
			}

			for(int a=0;a<this.sTimerSW.GetLength(0);a++){
				this.sTimerSW[a] = false;
			}
		}else{
			sTimer = value;
			
		}
	}

	bool startNoticeSW;
	[PunRPC]
	void	gStartNotice(PhotonMessageInfo info){
		if(!startNoticeSW){
			this.roomState = roomState.Playing;
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
			PhotonNetwork.room.maxPlayers = PhotonNetwork.room.playerCount;
			
			initTime = PhotonNetwork.time;
			
			for(int a=0;a<this.LocalPlayerController.skill.GetLength(0);a++){
				this.LocalPlayerController.skill[a].sTImer = 0;
			}
			
			for(int a=0;a<crList.GetLength(0);a++){
				crList[a].gameObject.active = false;
			}
			
			GameObject[] obj = GameObject.FindGameObjectsWithTag("teemo_trap");
			for(int a=0;a<obj.GetLength(0);a++){
				obj[a].GetComponent<ExplosionTrap>().removeObj();
			}
			
			obj = GameObject.FindGameObjectsWithTag("nidalee_trap");
			for(int a=0;a<obj.GetLength(0);a++){
				obj[a].gameObject.active = false;
			}

			ReportManager.GetInst().rpCount = PhotonNetwork.room.playerCount;
			ReportManager.GetInst().openLock = false;
			ReportManager.GetInst().xbdTime = 0;
			for(int a=0;a<ReportManager.GetInst().rList.GetLength(0);a++){
				ReportManager.GetInst().rList[a].btnLabel[0].color = Color.red;
			}
			ReportManager.GetInst().targetR_list = null;

			photonView.RPC("Senduid",PhotonTargets.All,PhotonNetwork.playerName,UiManager.GetInst().info[6]);

			startNoticeSW = true;

			AudioSource.PlayClipAtPoint(GetInst().baseSound[15], player.transform.position,1);
		}
	}

	/// <summary>
	/// Posts the match result once. TableManager csw[20] is checked first and set after the post,
	/// so later calls return at once until something clears it.
	/// </summary>
	public void pStore(bool win){

		if(TableManager.GetInst().csw[20] == true){
			return;
		}


		Dictionary<string,string> temp = new Dictionary<string, string>();
		
		// i3 is the room cap minus one. Since the match start sets the cap to the player count, it
		// counts the other players.
		temp.Add("i1",DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
		temp.Add("i2",DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
		temp.Add("i3",(PhotonNetwork.room.maxPlayers-1).ToString());
		// The game just played: champion, in-match XP, seconds in the room, combat power, points, rank (0-based, in the
		// scoreboard's order that updateScore0 left in temp_name), ranked or not, won or not.
		temp.Add("i4",LocalPlayerController.PlayerInfo[0]);
		temp.Add("i5",DataConverter.GetInst().d_float(LocalPlayerController.GameInfo[1]).ToString("#0"));
		temp.Add("i6",((int)mg_gate.GetInst().playTimeTemp).ToString());
		temp.Add("i7",DataConverter.GetInst().d_float(LocalPlayerController.PlayerInfo[2]).ToString("#0"));
		temp.Add("i8",DataConverter.GetInst().d_float(LocalPlayerController.GameInfo[0]).ToString("#0"));
		// IndexOf gives -1 if the local name is missing from temp_name.
		temp.Add("i9",temp_name.IndexOf(PhotonNetwork.playerName).ToString());
		temp.Add("i10",PhotonNetwork.room.customProperties["Mode"].ToString().Equals("rGame") ? "1" : "0");
		temp.Add("i11",win ? "1" : "0");

		TableManager.GetInst().helper.post(20,TableManager.GetInst().uList[20],temp);
		TableManager.GetInst().csw[20] = true;
	}

	/// <summary>
	/// Going to the background while in a waiting room disconnects from Photon. On resume with no
	/// room, or after a match has ended, returnChannelState runs.
	/// </summary>
	public void OnApplicationPause (bool paused) {
		if(paused){
			if(PhotonNetwork.room != null && roomState == roomState.ReadyState){
				PhotonNetwork.Disconnect();
			}
		}else{

			if(PhotonNetwork.room == null || (PhotonNetwork.room != null && roomState == roomState.End)){
				channel.GetInst().returnChannelState();
			}
		}
	}

	public playerTemp[] PlayerTemps;
	[System.Serializable]
	public class playerTemp{
		private TeamSide pT_team;
		private string pT_name = string.Empty;
		private string pT_image = string.Empty;
		private string pT_guild = string.Empty;
	}

	/// <summary>
	/// Returns the position flattened to y = 0. The argument is a struct copy, so the caller's
	/// vector is unchanged.
	/// </summary>
	public Vector3 setPos(Vector3 pos){
		pos.y = 0;
		return pos;
	}

	/// <summary>
	/// Asks every client, this one included, to spawn particle index at pos. With poolsw true, the
	/// particle goes back to its pool after four seconds.
	/// </summary>
	public void FuncAddParticle(int index,Vector3 pos,bool poolsw = true){
		photonView.RPC("SendAddParticle",PhotonTargets.All,index,pos.x,pos.y,pos.z,poolsw);
	}

	/// <summary>
	/// Waits time seconds, then hands obj back to addPool[index].
	/// </summary>
	public IEnumerator mpFalse2(GameObject obj,float time,int index){
		yield return new WaitForSeconds(time);
		GetInst().addPool[index].particleObj.RemoveItem(obj);
	}

	public IEnumerator falseObj(GameObject obj){
		yield return new WaitForSeconds(1);
		cgpPool.RemoveItem(obj);		
	}

	[PunRPC]
	void	SendAddParticle(int index,float x,float y, float z,bool poolsw,PhotonMessageInfo info){
		// An index is used only when both addPool and addParticle have an entry for it.
		if(index < 0 || index >= GetInst().addPool.Length || index >= GetInst().addParticle.Length){
			return;
		}
		GameObject tempParticle = GetInst().addPool[index].particleObj.NewItem(GetInst().addParticle[index]);
		tempParticle.transform.position = new Vector3(x,y,z);

		if(poolsw){
			StartCoroutine(mpFalse2(tempParticle,4,index));
		}
	}

	[PunRPC]
	void	Senduid(string value1,string value2,PhotonMessageInfo info){

		bool userSw = false;
		for(int a=0;a<GetInst().uidList.Count;a++){
			string[] textTemp = Regex.Split(GetInst().uidList[a],"/");
			if(textTemp[0].Equals(value1)){
				userSw = true;
			}
		}

		if(!userSw){
			uidList.Add(value1+"/"+value2);
		}
	}

	/// <summary>
	/// Clears the room's Password property, which also makes Update stop showing this button to the
	/// master client.
	/// </summary>
	public void publicRoom(){
		if(PhotonNetwork.room != null && PhotonNetwork.room.customProperties["Password"].ToString().Length >0){
			ExitGames.Client.Photon.Hashtable temp = new ExitGames.Client.Photon.Hashtable();
			temp["Password"] = string.Empty;
			PhotonNetwork.room.SetCustomProperties(temp);

			publicRoomBtn.gameObject.active = false;
		}
	}

}
