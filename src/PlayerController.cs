/*
 * Drives one networked player character in a Photon room. Every client holds a copy of this
 * component for every player: the copy whose view.isMine is true acts for that player, and the
 * other copies mostly mirror what arrives by RPC. Stats, points, XP, kills and deaths are kept as
 * strings that pass through DataConverter e and are read back with d_float, d_int or d_string. A
 * change is computed locally and then broadcast to PhotonTargets.All, so each copy overwrites its
 * own fields. Start and initi set up state, Update and FixedUpdate run timers, buff expiry, death,
 * respawn, visibility and movement, and the Send...Func wrappers raise the [PunRPC] handlers that
 * apply hits, heals, crowd control, rewards and pickups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // 리스트
using System;
using System.Text.RegularExpressions;
using System.Text;



public class PlayerController : Photon.MonoBehaviour {
    /// <summary>
    /// Starts as none for a new player and is set by the balancing step at the end of Update; the
    /// int sent with SendTeam is cast straight back, with 1 used for green and 2 for red.
    /// </summary>
    public TeamSide team;
    /// <summary>
    /// One row per stat. In each row value[0] is the current or total figure, value[1] the base
    /// from the level table, value[2] the item sum from SendivFunc and value[3] a value taken from
    /// UiManager.rop. Row 0 is health: its value[0] is current health, and its maximum is the sum
    /// of value[1] onward, as computed by max_value0.
    /// </summary>
    public Status[] status;
    /// <summary>
    /// sTime holds the basic attack interval, recomputed in statusSync as one over the attack speed
    /// in status[4].
    /// </summary>
    public Skill attack;
    /// <summary>
    /// Per-skill data; sTImer is the PhotonNetwork.time at which the skill becomes ready again, and
    /// cooldown code compares it with the clock.
    /// </summary>
    public Skill[] skill;
    /// <summary>
    /// Index 0 is the character id, compared with strings such as "11" or "17"; 1 and 2 are filled
    /// by SendpiFunc, 3 comes from UiManager.info[6], 4 is the skin from SendSkin and 5 the last
    /// ping from SendPing.
    /// </summary>
    public string[] PlayerInfo;
    /// <summary>
    /// Index 0 is points (reset to 1000), 1 experience, 2 the count that SendCRFunc adds to and
    /// SendCRCreateFunc spends, 3 the value from SendLP, 4 kills and 5 deaths.
    /// </summary>
    public string[] GameInfo;
    /// <summary>
    /// list[0] is the points and list[1] the XP paid to whoever kills this character; teammates
    /// near the kill get a rounded 53 percent share.
    /// </summary>
    public Reward Rewards;

    public AudioSource effectSound;
    /// <summary>
    /// Next PhotonNetwork.time at which manager_shadow recomputes effectSound's distance-based
    /// volume.
    /// </summary>
    public double esTimer;

    public Rigidbody rigid;
    public Animator anim;
    public Animator anim2;
    /// <summary>
    /// Integer pushed to the animators' State parameter. The movement code uses 0 for idle and 1
    /// for walk, and 99 marks a dead character throughout this class.
    /// </summary>
    public int state;
    /// <summary>
    /// Last state sent to the animators, so SetInteger runs only on a change.
    /// </summary>
    int stateTemp;

    public PhotonView view;
    public GameObject barObj;
    public GameObject barPosition;
    public UIProgressBar bar_hp;
    public minimapPoint mapPoint;
    /// <summary>
    /// Movement gates read in FixedUpdate: index 0 or 2 set skips all joystick handling, and index
    /// 1 set keeps moving but stops turning toward the stick.
    /// </summary>
    public bool[] bLock;
    public GameObject skin;
    public GameObject shadowObj;
    public bool deadsw;//죽었는지 체크
    public CapsuleCollider collider;
    /// <summary>
    /// Respawn moment in PhotonNetwork.time; 0 means no countdown is running, and SendHeal refuses
    /// heals while health is zero and the clock is still before it.
    /// </summary>
    public double dTime;
    public Vector3 initPos;//초기위치	

    //죽을때 파티클 작동시키고 시작시 파티클의 게임오브젝트를 꺼준다.
    public GameObject obj;
    public ParticleSystem deathParticle;
    public Record[] record;
    /// <summary>
    /// pointTime and xpTime are the next payout moments; each payout moves them forward by pointGap
    /// or xpGap.
    /// </summary>
    public double pointTime;
    public double pointGap;
    /// <summary>
    /// Per-payout point amount; Start passes the inspector value through e once, so it is in the
    /// same form as the GameInfo values it is added to.
    /// </summary>
    public string tPoint;
    public double xpTime;
    public double xpGap;
    public string xPoint;
    public bool ready;//레디했니 ?
    /// <summary>
    /// Start replaces this with four slots, and slot 3 holds the charm end time used in
    /// FixedUpdate. Each slot is an absolute PhotonNetwork.time and counts as active while the
    /// clock is below it.
    /// </summary>
    public double[] ccTimer;// 0 : 밀거나 당기기 1: Q , W 상태이상 , 2 : 기절

    public Transform rootObj;

    public bool ReviveSwitch;
    public UISprite positionSprite;
    public double positionTimer;
    public bool PendingSwitch;
    public int CrWindow;

    /// <summary>
    /// Skill levels, one per skill slot, reset to zero by Start, initi and resetInfo; table lookups
    /// use level minus one as the index into comma-separated values, and skillCool does nothing at
    /// level zero.
    /// </summary>
    public string[] sManager;
    public double syncPingTime;//핑 갱신 타임

    public double syncTimer2;
    public double tcTimeTemp;


    public double potionTimer;
    public double mapPointViewTimer;
    /// <summary>
    /// bfList, bfTimeList and bfValueList are parallel: entry i of each holds one buff's type,
    /// absolute expiry time and value, so every add and remove must touch all three at the same
    /// index.
    /// </summary>
    public List<bf_type> bfList = new List<bf_type>();
    public List<double> bfTimeList = new List<double>();
    public List<string> bfValueList = new List<string>();
    public double p_17_3Timer;
    public string fogValue = string.Empty;
    public string recordPoint = string.Empty;
    public string XbdValue=string.Empty;//연속 처지 카운트
    public string ckCount=string.Empty;//연속 처치 카운트
    public bool[] p_21_board= new bool[2];
    public bool deathSoundSW;
    /// <summary>
    /// Counts down the first second after spawn; while it is still positive, Sendi0 and Sendi1
    /// defer their UI refresh by one second through Invoke.
    /// </summary>
    float uiTime=1;
    public double deathSoundTimer;
    public double portalTime;

    /// <summary>
    /// Seconds of wall contact summed in OnCollisionStay; wallResetTimer counts time since the last
    /// contact, and Update clears the stack after ten seconds without one.
    /// </summary>
    public double wallStack;
    public double wallResetTimer;
    public bool wallHitSW;
    LayerMask mask= (1<<8);
    RaycastHit hit;
    public bool ground;
    public float gTimer;
    Transform transTemp;
    public float mWalkingSpeed = 2.4f;
    public float mWalkingSpeedTemp = 2.4f;
    /// <summary>
    /// Cutoff hit time for reporting a death in SendHit; SendHeal and Start set it back to positive
    /// infinity.
    /// </summary>
    public double deathTime = double.PositiveInfinity;
    /// <summary>
    /// Only the owning client reacts to triggers, so each buff pickup, store visit, pickup claim or
    /// portal jump is raised once per player rather than by every copy.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if(!view.isMine)
            return;

        if(coll.CompareTag("Buff")) {
            coll.transform.GetComponent<Buff>().excute(this.gameObject);            
        }
        else if(coll.CompareTag("Store")) {
            if(!StoreManager.GetInst().obj[0].active)
                StoreManager.GetInst().open_store();
        }
        else if(coll.CompareTag("Core")) {
            // Pickups need the player alive. A pickup matches when its pool entry is the trigger's
            // parent and nobody owns it yet; the player whose view id was stored as getid may take
            // it at once, anyone else only after getTime, which SendCRCreate sets five seconds
            // past the drop.
            if(bar_hp.value>0) {
                for(int a = 0 ; a<GameManager.GetInst().crList.GetLength(0); a++) {
                    if(GameManager.GetInst().crList[a].gameObject==coll.transform.parent.gameObject && GameManager.GetInst().crList[a].crOwner.Length==0) {
                            if(view.viewID==GameManager.GetInst().crList[a].getid || PhotonNetwork.time>GameManager.GetInst().crList[a].getTime) {
                                // Sends both the pickup's root position, which SendCRGet uses to
                                // find the pool entry, and the trigger's own position, used for
                                // the particle.
                                photonView.RPC("SendCRGet",PhotonTargets.All,PhotonNetwork.playerName,coll.transform.parent.position.x,coll.transform.parent.position.y,coll.transform.parent.position.z,coll.transform.position.x,coll.transform.position.y,coll.transform.position.z);
                            }
                    }
                }
            }
        }
        else if(coll.CompareTag("portal")) {
            // Each of the two portals sends the player to the other one.
            if(coll.gameObject==GameManager.GetInst().portalObj[0]) {
                portalMove(1);
            }
            else if(coll.gameObject==GameManager.GetInst().portalObj[1]) {
                portalMove(0);
            }
        }
    }
    /// <summary>
    /// Portals work only while the room is Playing and at most once every 30 seconds: a jump at
    /// time 100 sets portalTime to 130, and a try at 112 shows a red message with 18 seconds left.
    /// </summary>
    public void portalMove(int i) {
        if(GameManager.GetInst().roomState!=roomState.Playing) {
            msg_mg.GetInst().detail_info("전투중 이용 가능",Color.red);
        }else{
            if(PhotonNetwork.time>=portalTime) {
                portalTime = PhotonNetwork.time+30;
                photonView.RPC("SendPortal",PhotonTargets.All,GameManager.GetInst().portalObj[i].transform.position.x,GameManager.GetInst().portalObj[i].transform.position.y,GameManager.GetInst().portalObj[i].transform.position.z,
                this.transform.position.x,this.transform.position.y,this.transform.position.z
                );
            }else{
                msg_mg.GetInst().detail_info((portalTime-PhotonNetwork.time).ToString("#0")+ "초 후 워프 이용 가능",Color.red);
            }
        }
    }

    //파티클 실행후 위치를 보낸다.
    [PunRPC]
    void SendPortal(float x,float y,float z,float x2,float y2,float z2, PhotonMessageInfo info) {
        //시작 위치
        GameObject obj = GameManager.GetInst().addPool[11].particleObj.NewItem(GameManager.GetInst().addParticle[40]);
        // SendPortal runs on every client: x, y, z is the destination and x2, y2, z2 the starting
        // point. It spawns a pooled particle at each end, released after 0.5 seconds, moves this
        // copy of the character, snaps the camera only on the owner and plays the teleport sound
        // at both points.
        obj.transform.position = new Vector3(x2,y2,z2);
        StartCoroutine(GameManager.GetInst().mpFalse2(obj,0.5f,40));
        //이동 위치
        obj = GameManager.GetInst().addPool[11].particleObj.NewItem(GameManager.GetInst().addParticle[41]);
        obj.transform.position =new Vector3(x,y,z);
        StartCoroutine(GameManager.GetInst().mpFalse2(obj,0.5f,41));

        this.transform.position = new Vector3(x,y,z);
        if(view.isMine) {
            CameraController.GetInst().gameObject.transform.position = new Vector3(x,y,z);
        }

        //텔레포트 소리
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s2[0],new Vector3(x,y,z),1);
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[14].s2[0],new Vector3(x2,y2,z2),1);
    }
    /// <summary>
    /// On the owner during play, each physics step touching a wall-tagged object adds
    /// Time.deltaTime to wallStack and zeroes wallResetTimer. Once contact adds up past ten seconds
    /// the player takes a self-hit through SendHitFunc with e("2000") as raw damage and objType 1,
    /// and the stack starts over.
    /// </summary>
    void OnCollisionStay(Collision coll) {
        if(!view.isMine)
            return;

        if(coll.transform.tag=="wall") {
            if(GameManager.GetInst().roomState==roomState.Playing) {
                wallStack+= Time.deltaTime;
                wallResetTimer = 0;
                wallHitSW =true;
                if(wallStack>10) {
                    wallStack = 0;
                    wallHitSW =false;
                    wallResetTimer = 0;
                    SendHitFunc(view.viewID,DataConverter.GetInst().e("2000"),1,false);
                }
            }
        }
    }
    //트리거에서 떠날 때
    void OnTriggerExit(Collider coll) {
        // Leaving the store trigger closes the store if its first panel is showing.
        if(!view.isMine)
            return;
        
        if(coll.CompareTag("Store")) { //상점
            if(StoreManager.GetInst().obj[0].active)
                StoreManager.GetInst().close_store();
        }
    }
    //파괴 되기 직전에 
    void OnDestroy() {
        // The health bar and minimap dot are parented under UI objects, not under this character,
        // so they are hidden here instead of going away with it; the owner also turns off the
        // camera's dark effect.
        if(bar_hp!=null) {
            bar_hp.gameObject.active = false;
        }
        if(positionSprite!=null) {
            positionSprite.gameObject.active = false;
        }
        if(view.isMine) {
            CameraController.GetInst().darkOff();
        }
    }
    /// <summary>
    /// Setup order matters. createBar runs before initi because initi's heal and stat RPCs end in
    /// update0, which reads bar_hp. The inspector values for attack time, tPoint, xPoint, rewards
    /// and skill times are each passed through e exactly once here.
    /// </summary>
    void Start()    {
        GameManager.GetInst().pObjList.Add(this);
        // Random 3 to 7 second delay before this player tries to pick a team in Update.
        tcTimeTemp = UnityEngine.Random.Range(3f,7f);

        for(int a = 0 ; a<sManager.GetLength(0); a++) {
            sManager[a] = DataConverter.GetInst().e("0");
        }

        createBar();         //체력 프리팹 생성
        //쿨타임 배열
        ccTimer = new double[4];
        attack.sTime = DataConverter.GetInst().e(attack.sTime);
        // The owner builds its own starting stats; remote copies only refresh the score board, two
        // seconds later through entrySync.
        if(view.isMine) {
            initi();//초기 설정
        } else {
            Invoke("entrySync",2);
        }
        initPos = this.transform.position;//초기 위치값 저장
        tPoint = DataConverter.GetInst().e(tPoint);
        xPoint = DataConverter.GetInst().e(xPoint);
        for(int a = 0 ; a<Rewards.list.GetLength(0); a++) {
            Rewards.list[a] = DataConverter.GetInst().e(Rewards.list[a]);
        }

        for(int a = 0; a < skill.GetLength(0); a++) {
            skill[a].sTime = DataConverter.GetInst().e(skill[a].sTime);
        }

        // Only the owner loads its inventory; remote copies have gravity turned off and move to
        // the passPlayer layer.
        if(view.isMine) {
            InventoryManager.GetInst().receive_inven();
        } else {
            rigid.useGravity = false;
        }
        syncTimer2 =0;
        //네임테그와 xp바, 체력바는 플레이어들에게 숨긴다.
        if(view.isMine) {
            GameObject.Find("UserInfo").SendMessage("hide");
        } else {
            this.gameObject.layer = LayerMask.NameToLayer("passPlayer");
        }
        deathTime= double.PositiveInfinity;

        // Counts players in the room whose name equals the local player's name. The local player
        // counts once, so two or more means another client shares the name, and the application
        // quits.
        PhotonPlayer[] list = PhotonNetwork.playerList;
        int sameNameCount =0;
        for(int a = 0 ; a <list.GetLength(0); a++) {
            if(list[a].name.Equals(PhotonNetwork.playerName)) {
                sameNameCount++;
            }
        }
        if(sameNameCount>=2) {
            Application.Quit();
            //게임 종료
        }
    }
    void entrySync() {
        GameManager.GetInst().updateScore0();
    }
    /// <summary>
    /// Owner-only reset to a fresh match state. GameInfo gets 1000 points and zeros, every status
    /// value is passed through e and value[3] is taken from UiManager.rop. statusSync then
    /// recomputes the totals before the 9999 heal, so max_value0 is current when SendHeal clamps
    /// the heal to full health.
    /// </summary>
    void initi()    {
        KeyInput.GetInst().hTimer = 0;
        //초기값
        GameInfo[0] = DataConverter.GetInst().e("1000");
        GameInfo[1] = DataConverter.GetInst().e("0");
        GameInfo[2] = DataConverter.GetInst().e("0");
        GameInfo[3] = DataConverter.GetInst().e("0");
        GameInfo[4] = DataConverter.GetInst().e("0");
        GameInfo[5] = DataConverter.GetInst().e("0");
        ckCount = DataConverter.GetInst().e("0");
        if(view.isMine) {
            // Shows the point total in the HUD and the store, e.g. 1000 becomes "1000 [sub]P".
            sb = new StringBuilder();
            sb.Append(DataConverter.GetInst().d_float(GameInfo[0]).ToString("#0"));
            sb.Append(" [sub]P");
            GameManager.GetInst().mpLabel[3].text =sb.ToString();
            StoreManager.GetInst().Label[1].text = sb.ToString();
        }
        //스테이터스 리셋
        for(int a = 0 ; a<status.GetLength(0); a++) {
            for(int b = 0; b < status[a].value.GetLength(0); b++) {
                status[a].value[b] = DataConverter.GetInst().e(status[a].value[b]);
            }
        }
        for(int a = 0 ; a<status.GetLength(0); a++) {
            status[a].value[3] = UiManager.GetInst().rop[a];
        }
        statusSync();
        SendHealFunc(view.viewID,DataConverter.GetInst().e("9999"));

        //쿨타임 초기화
        for(int a = 0 ; a<skill.GetLength(0); a++) {
            skill[a].sTImer = 0;
        }
        //장판 끄기
        for(int a = 0 ; a<GameManager.GetInst().crList.GetLength(0); a++) {
            GameManager.GetInst().crList[a].gameObject.active = false;
        }

        //스킬 레벨 리셋
        for(int a = 0 ; a<sManager.GetLength(0); a++) {
            sManager[a] = DataConverter.GetInst().e("0");
        }
        if(view.isMine) {
            KeyInput.GetInst().spCheck();
        }
        PlayerInfo[3] = UiManager.GetInst().info[6];
        skinSync();
        // Broadcasts the starting LP value and the count in GameInfo[2]. SendCRFunc adds its
        // argument to GameInfo[2], so with both at zero the result stays zero and the call only
        // broadcasts it.
        SendLPFunc();
        SendCRFunc(GameInfo[2]);

        // Second skill buttons are hidden, key input is re-enabled, and the kill and death counts
        // are broadcast before the stack and reward labels are cleared.
        for(int a = 0 ; a <KeyInput.GetInst().secondSkillObj.GetLength(0); a++) {
            KeyInput.GetInst().secondSkillObj[a].active = false;
        }
        GameManager.GetInst().keyScript.enabled = true;
        kdSync();
        GameManager.GetInst().keyScript.stackLabel.text = string.Empty;
        GameManager.GetInst().keyScript.p_17_3.gameObject.active = false;
        for(int a = 0 ; a <GameManager.GetInst().rew_list.GetLength(0); a++) {
            GameManager.GetInst().rew_list[a].label[2].text = string.Empty;
        }
        GameManager.GetInst().initTime = 0;
        XbdValue = string.Empty;
        KeyInput.GetInst().spCheck();
    }

    /// <summary>
    /// Broadcasts this player's kills and deaths so every copy of this character holds the same
    /// GameInfo[4] and GameInfo[5].
    /// </summary>
    public void kdSync() {
        photonView.RPC("SendK",PhotonTargets.All,GameInfo[4]);
        photonView.RPC("SendD",PhotonTargets.All,GameInfo[5]);
    }

    /// <summary>
    /// Recomputes and broadcasts all stats. value[1] of each row comes from the level table row for
    /// the current level (level 3 reads liList[2]), and SendivFunc sums items and totals. Row 0 is
    /// then joined with unit[0] for Sendi0, and rows from 1 are joined with unit[0] inside a row
    /// and unit[1] between rows for Sendi1, the layout Sendi1 splits back.
    /// </summary>
    public void statusSync() {
        for(int a = 0 ; a <status.GetLength(0); a++) {
            status[a].value[1] = TableManager.GetInst().liList[Convert.ToInt32(DataConverter.GetInst().lvFunc(GameInfo[1]))-1].bs[a];
        }
        SendivFunc();
        string sentStatus0 = status[0].value[0];
        for(int a = 1 ; a <status[0].value.GetLength(0); a++) {
            sentStatus0 = sentStatus0+DataConverter.GetInst().unit[0]+status[0].value[a];
        }
        photonView.RPC("Sendi0",PhotonTargets.All,sentStatus0);
        string sentStatus1 =string.Empty;
        for(int a = 1 ; a < status.GetLength(0); a++) {
            sentStatus1 = sentStatus1+status[a].value[0];
            for(int b = 1; b<status[a].value.GetLength(0); b++) {
                sentStatus1 = sentStatus1+DataConverter.GetInst().unit[0]+status[a].value[b];
            }
            if(a+1<status.GetLength(0)) {
                sentStatus1 = sentStatus1+DataConverter.GetInst().unit[1];
            }
        }
        photonView.RPC("Sendi1",PhotonTargets.All,sentStatus1);
        GameManager.GetInst().mpLabel2[1].text = DataConverter.GetInst().d_float(status[1].value[0]).ToString("#0");
        GameManager.GetInst().mpLabel2[2].text = DataConverter.GetInst().d_float(status[2].value[0]).ToString("#0");
        GameManager.GetInst().mpLabel2[3].text = DataConverter.GetInst().d_float(status[3].value[0]).ToString("#0");
        // Attack speed is shown with two decimals, the other stats as whole numbers.
        GameManager.GetInst().mpLabel2[4].text = DataConverter.GetInst().d_float(status[4].value[0]).ToString("#0.00");
        GameManager.GetInst().mpLabel2[5].text = DataConverter.GetInst().d_float(status[5].value[0]).ToString("#0");
        GameManager.GetInst().mpLabel2[6].text = DataConverter.GetInst().d_float(status[6].value[0]).ToString("#0");
        string tempstatus = DataConverter.GetInst().d_float(status[7].value[0]).ToString("#0");
        // The cooldown stat is displayed capped at 40, which matches the 0.6 floor that skillCool
        // puts on its cooldown factor (1 - 40/100).
        if(DataConverter.GetInst().d_float(status[7].value[0])>40) {
            tempstatus = "40";
        }
        GameManager.GetInst().mpLabel2[7].text = tempstatus;
        // Attack interval is one over attack speed, so a speed of 2 gives 0.5 seconds. Walking
        // speed is status[5] divided by 100, so 240 gives 2.4.
        attack.sTime = DataConverter.GetInst().e(1/DataConverter.GetInst().d_float(status[4].value[0]));
        mWalkingSpeed= DataConverter.GetInst().d_float(status[5].value[0])/100;
    }
    /// <summary>
    /// Creates the floating health bar under UI Root, following barPosition through the game and UI
    /// cameras and labelled with the owner's name, then creates the minimap dot under
    /// GameManager.positionParent.
    /// </summary>
    void createBar() {
        //체력바 프리팹은 패널에 소속시키므로 
        GameObject tempbar = (GameObject)Instantiate(barObj,Vector3.zero,Quaternion.identity);
        bar_hp =  tempbar.GetComponent<UIProgressBar>();
        //UI Root안에 넣기
        tempbar.transform.parent = GameObject.Find("UI Root").transform;
        //스케일 초기화
        tempbar.transform.localPosition = Vector3.zero;
        tempbar.transform.localScale = new Vector3(1,1,1);
        //어떤 현재 카메라를 따라 다니는가.
        UIFollowTarget tempFT = tempbar.GetComponent<UIFollowTarget>();
        tempFT.target = barPosition.transform;
        tempFT.gameCamera = GameManager.GetInst().cameraObj[0];
        tempFT.uiCamera = GameManager.GetInst().cameraObj[1];

        //체력바의 텍스트는 현재 닉네임으로 설정
        tempFT.nameLabel.text = view.owner.name;
        // view.name is set to the owner's name here; SendDeadInfo compares it with player names to
        // tell whose character died.
        view.name = view.owner.name;


        //미니맵 포지션 점 포지션 생성
        GameObject tempPosition = (GameObject)Instantiate(GameManager.GetInst().positionObj.gameObject,Vector3.zero,Quaternion.identity);
        positionSprite = tempPosition.GetComponent<UISprite>();
        tempPosition.transform.parent = GameManager.GetInst().positionParent.transform;
        tempPosition.transform.localPosition = Vector3.zero;
        tempPosition.transform.localScale = new Vector3(1,1,1);

        mapPoint = tempPosition.GetComponent<minimapPoint>();

        // setBarState needs both bar_hp and positionSprite, which are created just above.
        setBarState();
    }
    /// <summary>
    /// Colours the bar and minimap dot relative to the local player: white before play or when this
    /// character has no team, green for teammates with the local player's own dot yellow, and red
    /// for enemies. It returns early until both the bar and the local controller exist.
    /// </summary>
    public void setBarState() {
        if(bar_hp==null || GameManager.GetInst().LocalPlayerController==null)
            return;
        
        UIFollowTarget tFollow = bar_hp.GetComponent<UIFollowTarget>();
        if(GameManager.GetInst().roomState==roomState.ReadyState || this.team==TeamSide.none) {
            positionSprite.color = Color.white;
            tFollow.hpbarSprite.color = Color.white;
        }else{
            if(this.team ==GameManager.GetInst().LocalPlayerController.team) {
                if(view.isMine) {
                    positionSprite.color = Color.yellow;
                }else{
                    positionSprite.color = Color.green;
                }
                tFollow.hpbarSprite.color = Color.green;
            }else{
                positionSprite.color = Color.red;
                tFollow.hpbarSprite.color = Color.red;

            }
        }
    }

    /// <summary>
    /// Runs on every copy. The first part handles animation, death detection and buff expiry for
    /// all copies; remote copies return before the owner-only timers, respawn and team choice.
    /// </summary>
    void Update() {
        if(PhotonNetwork.room == null)
            return;

        if(uiTime>0) {
            uiTime-= Time.deltaTime;
        }
        // Animator parameters are written only on a change of state, and anim2 is updated only
        // when anim exists and anim2 is active.
        if(state!=stateTemp) {
            stateTemp= state;

            if(anim!=null) {
                if(anim.gameObject.GetActive()) {
                    anim.SetInteger("State",state);
                }
                if(anim2!=null) {
                    if(anim2.gameObject.active)
                        anim2.SetInteger("State",state);
                }
            }
            // Entering state 99 plays the character's death clip, at most once every five seconds.
            if(state==99) {
                //둠 사망 소리
                if(PhotonNetwork.time>deathSoundTimer) {
                    deathSoundTimer = PhotonNetwork.time+5;
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[Convert.ToInt32(PlayerInfo[0])].s_die[0],transform.position,0.7f);
                }
            }
        }

        // Death is detected on every copy, so remote characters also switch to state 99 and stop
        // buff handling; the owner's blur is enabled once per death.
        if(bar_hp.value<=0 || state == 99) {
            if(!deadsw || state!=99) {
                state = 99;
                //컬러 보정 효과 이미지 사용
                if(view.isMine)
                    CameraController.GetInst().blur.enabled = true;

                deadsw = true;
            }
        }else{
            //상태이상 버프 초기화
            for(int a = 0 ; a<bfList.Count; a++) {
                if(PhotonNetwork.time>=bfTimeList[a]) {
                    if(PlayerInfo[0].Equals("15")&& bfList[a] == bf_type.type_c15_s3) {
                        for(int s = 0 ; s<transform.GetComponent<Character15Controller>().s0Obj.GetLength(0); s++) {
                            transform.GetComponent<Character15Controller>().s0Obj[s].active = false;
                            transform.GetComponent<Character15Controller>().s0Obj2[s].active = false;
                            transform.GetComponent<Character15Controller>().s0Obj3[s].active = false;
                        } 
                    }
                    if(bfList[a] == bf_type.type_m_0) {
                        if(effectTemp!=null) {
                            effectTemp.pObj[0].active = false;
                        }
                    }else if(bfList[a] == bf_type.type_m_1) {
                        if(effectTemp!=null) {
                            effectTemp.pObj[1].active = false;
                        }
                    }

                    bfList.RemoveAt(a);
                    bfTimeList.RemoveAt(a);
                    bfValueList.RemoveAt(a);
                    if(view.isMine && PlayerInfo[0].Equals("22")) {
                        transform.GetComponent<CharacterSkills2>().s1Count = DataConverter.GetInst().e("0");
                    }
                }else{
                    // Buffs that are still running can act on a timer: the potion buff heals 50
                    // once a second, and type_c17_s3 raises wildCount by 0.1 every 1.1 seconds
                    // while it is below 0.5.
                    if(view.isMine && bfList[a] == bf_type.type_hp_0) {
                        if(PhotonNetwork.time>=potionTimer) {
                            potionTimer = PhotonNetwork.time+1;
                            string value =DataConverter.GetInst().e("50");
                            SendHealFunc(view.viewID,value);                
                        }
                    }else if(view.isMine && bfList[a] == bf_type.type_c17_s3) {
                        if(PhotonNetwork.time>=p_17_3Timer) {
                            p_17_3Timer = PhotonNetwork.time+1.1f;
                            if(transform.GetComponent<CharacterSkillController>().wildCount<0.5f)
                                transform.GetComponent<CharacterSkillController>().wildCount+=0.1f;
                        }
                    }                        
                }
            }
        }

        // Remote copies stop here; everything below applies to the owner's own character.
        if(!view.isMine)
            return;

        // Ten seconds without wall contact, counted here, clears the wall stack.
        if(wallHitSW) {
            wallResetTimer += Time.deltaTime;
            if(wallResetTimer>10) {
                    wallResetTimer = 0;
                wallStack = 0;
                wallHitSW =false;
            }
        }

        // Falling to y -30 or below puts the player at a random spawn point from GameManager.
        if(transform.position.y <=-30) { //강제 위치 초기화 방어 코드
            transform.position = GameManager.GetInst().randPos();
        }

        // During play, points and XP are paid each time their timers pass; with pointGap 1 the
        // player gets tPoint once a second.
        if(GameManager.GetInst().roomState ==roomState.Playing) {
            if(PhotonNetwork.time>pointTime) {
                pointTime = PhotonNetwork.time+pointGap;
                //1초마다 포인트 지급
                SendPointFunc(tPoint);
            }
            if(PhotonNetwork.time>xpTime) {
                xpTime = PhotonNetwork.time+xpGap;
                //1초마다 경험치 지급
                SendxpFunc(xPoint);
            }
        }

        // Ping is broadcast every three seconds and stored by SendPing in PlayerInfo[5] on every
        // copy.
        if(PhotonNetwork.time>syncPingTime) {
            syncPingTime = PhotonNetwork.time+3;
            photonView.RPC("SendPing",PhotonTargets.All,PhotonNetwork.GetPing().ToString());
        }
        // A dead owner is pushed down to y 0 if above it.
        if(bar_hp.value<=0 || state == 99) {
            if(transform.position.y>0) {
                this.transform.position = new Vector3(this.transform.position.x,0,this.transform.position.z);
            }
            if(!deadsw || state!=99) {
                state = 99;
                //컬러 보정 효과 이미지 사용
                CameraController.GetInst().blur.enabled = true;
                deadsw = true;
            }
        }
        // Respawn countdown: the first dead frame sets dTime ten seconds ahead, and the label
        // shows the whole seconds left. When time is up, dTime goes back to 0 before the 9999 heal
        // is sent, because SendHeal rejects heals while health is zero and the clock is still
        // before dTime.
        if(bar_hp.value<=0 || state == 99) {
            if(dTime<=0) {
                dTime = PhotonNetwork.time+10;
            }else if(PhotonNetwork.time>=dTime) {
                //리스폰 후 위치 초기화
                dTime = 0;
                state = 0;
                SendHealFunc(view.viewID,DataConverter.GetInst().e("9999"));
                deadsw = false;
                CameraController.GetInst().blur.enabled = false;
                this.transform.position = GameManager.GetInst().randPos();
                ReviveSwitch = false;
                CameraController.GetInst().posLock = false;


                GameManager.GetInst().dCountLabel.enabled = false;
                // Clears the killer lists on every client after the respawn; character 22 also
                // runs its passive check.
                photonView.RPC("SendDeathTempClear",PhotonTargets.All);
                if(PlayerInfo[0].Equals("22")) {
                    transform.GetComponent<CharacterSkills2>().passiveCheck(DataConverter.GetInst().e("100"));
                }
            }else{
                GameManager.GetInst().dCountLabel.enabled = true;
                GameManager.GetInst().dCountLabel.text = (dTime-PhotonNetwork.time).ToString("#0");
            }
        }else{
            if(CameraController.GetInst().blur.enabled) {
                CameraController.GetInst().blur.enabled = false;
            }
            GameManager.GetInst().dCountLabel.enabled = false;
        }

        // Team balancing for a teamless owner once playTimeTemp passes tcTimeTemp. It counts teams
        // among players whose owners are still active and joins the smaller one, so 3 green and 2
        // red puts this player on red. On a tie it moves the check 0.8 to 1.5 seconds later and
        // tries again.
        if(this.team == TeamSide.none && mg_gate.GetInst().playTimeTemp > tcTimeTemp) {
            //0팀이면 3초 후 팀 배정
            int greenCount = 0;
            int redCount = 0;
            GameObject[] players = GameObject.FindGameObjectsWithTag("player");
            for(int a = 0 ; a <players.GetLength(0); a++) {
                if(players[a].GetComponent<PhotonView>().isOwnerActive) {
                    PlayerController temp = players[a].GetComponent<PlayerController>();
                    if(temp.team == TeamSide.green) {
                        greenCount++;
                    }else if(temp.team == TeamSide.red) {
                        redCount++;
                    }
                }
            }
            if(greenCount>redCount) {
                this.team = TeamSide.red;
                photonView.RPC("SendTeam",PhotonTargets.All,2);
            } else if(greenCount<redCount) {
                this.team = TeamSide.green;
                photonView.RPC("SendTeam",PhotonTargets.All,1);
            }else{
                tcTimeTemp += UnityEngine.Random.Range(0.8f,1.5f);
            }
        }
    }

    //모든 정보 초기화 객체
    public void resetInfo() {
        // Returns the owner to starting values by sending opposite amounts: XP minus its current
        // value, points minus current plus 1000 (1350 sends -350, leaving 1000), and GameInfo[2]
        // minus itself. Inventory slots are emptied and reloaded before statusSync, so item
        // bonuses drop out of the totals.
        KeyInput.GetInst().hTimer = 0;
        SendxpFunc(DataConverter.GetInst().e(DataConverter.GetInst().d_float(GameInfo[1])* -1));
        for(int a = 0; a < UiManager.GetInst().ivList.GetLength(0); a++) {
            UiManager.GetInst().ivList[a].info[0] =string.Empty;
        }
        InventoryManager.GetInst().receive_inven();
        statusSync();

        SendPointFunc(DataConverter.GetInst().e(DataConverter.GetInst().d_float(GameInfo[0])* -1+1000));
        SendCRFunc(DataConverter.GetInst().e(DataConverter.GetInst().d_float(GameInfo[2])* -1));
        recordPoint=DataConverter.GetInst().e("0");
        SendHealFunc(view.viewID,DataConverter.GetInst().e("9999"));
              
        

        // The direct assignments after the Send calls put the same starting values into this
        // copy's GameInfo without another broadcast.
        GameInfo[0] = DataConverter.GetInst().e("1000");
        GameInfo[1] = DataConverter.GetInst().e("0");
        GameInfo[2] = DataConverter.GetInst().e("0");

        //쿨타임 초기화
        for(int a = 0 ; a<skill.GetLength(0); a++) {
            skill[a].sTImer = 0;
        }
        //장판 끄기
        for(int a = 0 ; a<GameManager.GetInst().crList.GetLength(0); a++) {
            GameManager.GetInst().crList[a].gameObject.active = false;
        }

        //스킬 레벨 리셋
        for(int a = 0 ; a<sManager.GetLength(0); a++) {
            sManager[a] = DataConverter.GetInst().e("0");
        }
        if(view.isMine) {
            KeyInput.GetInst().spCheck();
        }

        // A dead player is revived on the spot instead of waiting out the countdown, and the
        // result panel's tween is reset.
        if(state==99) {
            dTime = 0;
            state = 0;
            SendHealFunc(view.viewID,DataConverter.GetInst().e("9999"));
            deadsw = false;
            CameraController.GetInst().blur.enabled = false;
            this.transform.position = GameManager.GetInst().randPos();
            //상점
            GameManager.GetInst().rew_obj[2].active = true;
            GameManager.GetInst().GoTween.gameObject.active = false;
            GameManager.GetInst().GoTween.ResetToBeginning();
            GameManager.GetInst().GoTween.ResetToBeginning();
            GameManager.GetInst().GoTween.enabled = true;
            ReviveSwitch = false;

            GameManager.GetInst().dCountLabel.enabled = false;

        }
        GameManager.GetInst().updateScore0();
    }
    //장막 판정
    void manager_shadow() {
        //장막 판정
        bool fogCheck = false;
        // Runs every physics step on every copy. Colliders within 0.2 of the character decide two
        // things: anything on layer 8 counts as ground and shows the blob shadow, and a Fog-tagged
        // collider records its parent's name in fogValue, which is how two players are judged to
        // be in the same fog.
        string ftemp = string.Empty;
        bool ground = false;
        Collider[] overlapChecker = Physics.OverlapSphere(this.transform.position,0.2f);
        foreach(var overlapColl in overlapChecker) {
            if(overlapColl.gameObject.layer == 8) {
                ground =true;
            }
            if(overlapColl.CompareTag("Fog")) {
                fogCheck = true;
                ftemp = overlapColl.transform.parent.name;
            }
        }
        this.ground = ground;
        shadowObj.active = ground;//땅에 닿아있는지 체크함.
        // While any ccTimer slot is running, the owner's keys stay locked. Once all slots have run
        // out, the lock is lifted only when the player is on ground, so a knocked-up player gets
        // control back after landing.
        if(view.isMine) {
            bool ctemp = false;
            for(int a = 0 ; a <ccTimer.GetLength(0); a++) {
                if(PhotonNetwork.time< ccTimer[a]) {
                    ctemp = true;
                }
            }
            if(ctemp) {
                if(!KeyInput.GetInst().keyLock)
                    KeyInput.GetInst().keyLock = true;
            }else{
                if(KeyInput.GetInst().keyLock) {
                    if(ground)
                        KeyInput.GetInst().keyLock = false;
                }
            }
        }

        // Visibility is decided in priority order: character 11 in state 10 is hidden, character
        // 17 with type_hide is hidden from everyone but its owner, a dead character 13 vanishes
        // once with a pooled particle, and only after that does fog apply.
        fogValue = ftemp;
        //11번은 안보이는거
        if(PlayerInfo[0].Equals("11")&&state==10) {
            //장막 안에 있고 안보이는 11번 모델
            skin.gameObject.active = false; // 모델링 감추기
            bar_hp.gameObject.active = false;
            shadowObj.gameObject.active = false;
        }else if(PlayerInfo[0].Equals("17")&& !view.isMine && bfCheck(bf_type.type_hide).Length>0) {
            skin.gameObject.active = false; // 모델링 감추기
            bar_hp.gameObject.active = false;
            shadowObj.gameObject.active = false;
        }else if(PlayerInfo[0].Equals("13") && state == 99) {
             if(skin.gameObject.active) {
                skin.gameObject.active = false;
                bar_hp.gameObject.active = false;
                shadowObj.gameObject.active = false;
                GameObject tempObj = GameManager.GetInst().addPool[11].particleObj.NewItem(GameManager.GetInst().addParticle[11]);
                tempObj.transform.position = rootObj.transform.position;
                StartCoroutine(GameManager.GetInst().mpFalse2(tempObj,2,9));
            }
        }else if(fogCheck && GameManager.GetInst().LocalPlayerController!=null)//장막-보이지않음 판정
        {

            // In fog, the owner gets the dark camera effect. A remote character is shown only if
            // the local player is in fog with the same parent name and hidden otherwise, and a
            // dead one keeps its shadow and bar off.
            if(view.isMine) {
                CameraController.GetInst().darkOn();
            }else{
                if(GameManager.GetInst().LocalPlayerController.fogValue.Equals(fogValue)) {
                    if(state==99) {
                        bar_hp.enabled = false;
                        shadowObj.gameObject.active = false;
                    }else{
                        skin.gameObject.active = true;
                        bar_hp.gameObject.active = true;
                        shadowObj.gameObject.active = true;
                    }
                }else{
                    skin.gameObject.active = false; // 모델링 감추기
                    bar_hp.gameObject.active = false;
                    shadowObj.gameObject.active = false;
                }
            }
        } else {
            if(view.isMine) {
                CameraController.GetInst().darkOff();
            }
        }

        // Dead characters lose their collider, shadow and bar and become kinematic, so physics
        // stops moving them; living ones get their collider and physics back.
        if(state==99) {
            collider.enabled = false;
            shadowObj.active = false;
            bar_hp.enabled = false;
            shadowObj.gameObject.active = false;
            bar_hp.gameObject.active = false;
            
            if(view.isMine) {
                if(ground) {
                    rigid.isKinematic = true;
                }else{
                    rigid.isKinematic = true;
                }
            }else{
                rigid.isKinematic = true;
            }
        }else{
            collider.enabled = true;
            if(rigid.isKinematic)
                rigid.isKinematic = false;
            
            // A hidden character 17 also hides its buff effect, and shows it again together with
            // its model once type_hide is gone.
            if(PlayerInfo[0].Equals("17")&& !view.isMine && bfCheck(bf_type.type_hide).Length>0) {
                if(effectTemp!=null && effectTemp.gameObject.active) {
                    effectTemp.gameObject.active = false;
                }
            }else if(PlayerInfo[0].Equals("17")&& !view.isMine && bfCheck(bf_type.type_hide).Length==0) {
                skin.gameObject.active = true;
                bar_hp.gameObject.active = true;
                shadowObj.gameObject.active = true;
                if(effectTemp!=null && !effectTemp.gameObject.active) {
                    effectTemp.gameObject.active = true;
                }
            }else{
                bar_hp.gameObject.active = true;
            }
            if(PlayerInfo[0].Equals("13") && state != 99) {
                if(!skin.gameObject.active)
                    skin.gameObject.active = true;
            }
        }


        // Remote effect sounds fade linearly within 10 units of the local player, updated once a
        // second: at distance 4 the volume is 0.6, and at 10 or more it is 0.
        if(GameManager.GetInst().player!=null && !view.isMine) {
            if(PhotonNetwork.time> esTimer) {
                esTimer = PhotonNetwork.time+1;
                float distance = Vector3.Distance(GameManager.GetInst().player.transform.position,transform.position);
                if(distance<10) {
                    effectSound.volume = (10.0f -distance)/10;
                }else{
                    effectSound.volume = 0;
                }
            }
        }

        //미니맵 점 세팅
        if(positionSprite!=null && GameManager.GetInst().LocalPlayerController!=null) {
            // The minimap dot is placed every 0.1 seconds at world x and z times 2.4. An enemy's
            // dot is hidden while its mapPointViewTimer runs or while an enemy character 17 is
            // hidden by type_hide.
            if(PhotonNetwork.time>positionTimer) {
                positionTimer =  PhotonNetwork.time+0.1f;
                    float x =  this.transform.position.x*2.4f;
                    float y =  this.transform.position.z*2.4f;
                    positionSprite.transform.localPosition  = new Vector3(x,y,0);
                    if(PhotonNetwork.time<= mapPointViewTimer && GameManager.GetInst().LocalPlayerController.team != team) {
                        positionSprite.enabled = false;
                        mapPoint.label[0].enabled = false;
                    }else if(PlayerInfo[0].Equals("17")&& !view.isMine &&
                    GameManager.GetInst().LocalPlayerController.team != team && 
                    bfCheck(bf_type.type_hide).Length>0) {
                        positionSprite.enabled = false;
                        mapPoint.label[0].enabled = false;
                    }else{
                        positionSprite.enabled = true;
                        mapPoint.label[0].enabled = true;
                    }
            }
        }
    }
    /// <summary>
    /// frontDoor is the door currently lowered by doorCheck, and closeTime counts how long the
    /// player has been away from it.
    /// </summary>
    public GameObject frontDoor;
    public GameObject doorTemp;
    public float closeTime;
    /// <summary>
    /// Set by charm crowd control; FixedUpdate walks the player toward it until ccTimer[3] ends.
    /// </summary>
    public Transform CharmTarget;
    /// <summary>
    /// Lowers the parent of an object named Walls_wall_geom within 0.45 to y -1.05. Once none is
    /// near for more than 0.02 seconds, it raises the last lowered one back to y 0 and forgets it.
    /// </summary>
    void doorCheck() {
        doorTemp= null;
        Collider[] obs = Physics.OverlapSphere(this.transform.position,0.45f);
        for(int a = 0 ; a <obs.GetLength(0); a++) {
            if(obs[a].gameObject.name.Equals("Walls_wall_geom")) {
                doorTemp = obs[a].transform.parent.gameObject;
            }
        }
        if(doorTemp!=null) {
            frontDoor = doorTemp;
            frontDoor.transform.localPosition = new Vector3(frontDoor.transform.position.x,-1.05f,frontDoor.transform.position.z);
        }else if(frontDoor!=null) {
            if(closeTime>0.02f) {
                frontDoor.transform.localPosition = new Vector3(frontDoor.transform.position.x,0,frontDoor.transform.position.z);
                frontDoor = null;
                closeTime =0;
            }else{
                closeTime+= Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// manager_shadow runs on every copy; the rest is for the owner only, and a dead owner stops
    /// after the camera update.
    /// </summary>
    void FixedUpdate()
    {
        if(PhotonNetwork.room == null)
            return;

        manager_shadow();//그림자 판정

        if(!view.isMine)
            return;
        
        // The camera moves toward its target by five times the step delta, about a tenth of the
        // gap per step at the default 0.02 second fixed step.
        if(CameraController.GetInst().trans[1]!=null) {
            CameraController.GetInst().trans[0].position =
            Vector3.Lerp(CameraController.GetInst().trans[0].position,
            CameraController.GetInst().trans[1].position,Time.deltaTime*5);
        }

        if(deadsw) {
            return;
        }

        // While any crowd control runs, the border fades in to 0.3 alpha once, and all other
        // movement is skipped. Charm steers the player toward CharmTarget at speed 1 in the walk
        // state; when charm expires the target is dropped and the state goes back to idle.
        bool ctemp = false;
        for(int a = 0 ; a <ccTimer.GetLength(0); a++) {
            if(PhotonNetwork.time< ccTimer[a]) {
                ctemp = true;
                if(!GameManager.GetInst().ccBorderTA.enabled &&GameManager.GetInst().ccBorder.alpha==0) {
                    GameManager.GetInst().ccBorderTA.ResetToBeginning();
                    GameManager.GetInst().ccBorderTA.ResetToBeginning();
                    GameManager.GetInst().ccBorderTA.from = 0;
                    GameManager.GetInst().ccBorderTA.to = 0.3f;
                    GameManager.GetInst().ccBorderTA.enabled = true;
                }

                if(a==3&& CharmTarget!=null) {
                    transform.LookAt(new Vector3(CharmTarget.position.x,transform.position.y,CharmTarget.position.z));
                    rigid.velocity =new Vector3(transform.forward.x *1,rigid.velocity.y,transform.forward.z *1);
                    state = 1;
                }
            }else{
                if(a==3 && CharmTarget!=null) {
                    CharmTarget = null;
                    state = 0;
                }
            }
        }
        if(ctemp)
            return;
        // After crowd control ends, the border fades back from 0.3 to 0.
        if(!GameManager.GetInst().ccBorderTA.enabled &&GameManager.GetInst().ccBorder.alpha!=0) {
            GameManager.GetInst().ccBorderTA.ResetToBeginning();
            GameManager.GetInst().ccBorderTA.ResetToBeginning();
            GameManager.GetInst().ccBorderTA.from = 0.3f;
            GameManager.GetInst().ccBorderTA.to = 0;
            GameManager.GetInst().ccBorderTA.enabled = true;
        }

        //잠금 상태에서는 MobController의 w가 작동하지 않는다.
        if(bLock[0])
            return;

        if(bLock[2])
            return;



        //캐릭터 이동

        //keyLock이 true일 경우는 floating 상태로 강제 모션 중이므로 이동 할 수 없다.
        //그리고 그 상태에서 자신의 캐릭터 setValue값이 1이 아닌 경우는 스킬 사용 중으로 킬 수없다.
        if(UIJoystick.GetInst().mPressed) {
            //리지드바디를 이용한 이동 .

            //캐릭터 회전
            Vector3 t = new Vector3(transform.position.x+KeyInput.GetInst().rotObj[1].localPosition.x, transform.position.y , transform.position.z+KeyInput.GetInst().rotObj[1].localPosition.y);
            // The stick's offset in rotObj[1] local x and y becomes a point in world x and z
            // around the player. The normalized direction to that point times the walking speed
            // becomes the horizontal velocity, and vertical velocity is kept.
            if(!bLock[1])
                transform.LookAt(t);
            
            Vector3 relativePos = t - gameObject.transform.position;
            relativePos.Normalize();
            //맞으면 스피드를 느리게 그리고 다시 회복시키는 방식을 사용해야한다.
            mWalkingSpeedTemp =mWalkingSpeed;
            string temp = bfCheck(bf_type.TimedBuff);
            if(temp.Length>0) {
                mWalkingSpeedTemp =  mWalkingSpeed*(1+DataConverter.GetInst().d_float(temp)*0.01f);
            }

            // Stick movement applies only in idle or walk, or in state 11 for character 6, so
            // other states keep their own motion.
            if(state<=1
                || (PlayerInfo[0].Equals("6") && state==11)
            ) { //Ilde상태 혹은 walk 상태
                rigid.velocity = new Vector3(relativePos.x *mWalkingSpeedTemp,rigid.velocity.y,relativePos.z *mWalkingSpeedTemp);
                if(state==0) {
                    state =1; //Ilde상태이면 walk로 바꾸어준다.
                }
            }
        } else {
            // With no input, a grounded player goes idle; in the air, walk is kept while rising
            // and idle while falling.
            if(ground) {
                //Walk or Fly => Ilde 상태로 바꾸어 주어야 한다.
                if(state==1)
                state = 0;
            }else{
                if (rigid.velocity.y>0 ) {
                    if(state==0)
                        state = 1;
                }else{
                    if(state==1)
                    state = 0;
                }
            }
        }
    }
    //피격 판정 함수
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Called on the target's controller to work out a hit before sending it; it returns empty and
    /// sends nothing outside Playing or while the target has type_c5_s1. Damage is raw times 100
    /// over (100 + defense from status[2] + any type_c17_s1 value), plus 20 when the effect's
    /// second part is on, doubled when a3 is true. Raw 200 against defense 100 gives 100, or 200
    /// when doubled.
    /// </summary>
    public string SendHitFunc(int viewid, string value, int objType,bool a3) {
        if(GameManager.GetInst().roomState!=roomState.Playing)
            return string.Empty;
       
        //치명타 적용 판단
        //피해량=100/(100+방어력+침투력)==> 저방적 값
        if(bfCheck(bf_type.type_c5_s1).Length>0)
            return string.Empty;

        string temp  = bfCheck(bf_type.type_c17_s1);
        float tempValue =0;
        if(temp.Length>0) {
            tempValue =DataConverter.GetInst().d_float(temp);
        }
        
        float damage = DataConverter.GetInst().d_float(value)*(100/(100+DataConverter.GetInst().d_float(status[2].value[0])+tempValue));
        float magicTemp=0;
        if(effectTemp!=null && effectTemp.pObj[1].active) {
            magicTemp =20;
        }
        damage += magicTemp;

        float damageTemp=1;
        if(a3) {
            damageTemp=2;
        }
        value = DataConverter.GetInst().e(damage*damageTemp);

        //흡수량
        string tempV = bfCheck(bf_type.type_dr);
        // type_dr lowers the amount sent by its percent, so 25 turns 200 into 150; the lethal and
        // barrier checks below use the amount before this cut.
        float tD = damage*damageTemp;
        if(tempV.Length>0) {
            value = DataConverter.GetInst().e(tD*(1-DataConverter.GetInst().d_float(tempV)/100));
        }

        //회복 상태이상 제거 판정
        bool hpTemp =false;
        // hpTemp marks a hit that would take the target to zero or less while it has a potion
        // buff, so SendHit strips those buffs.
        for(int a = 0 ; a< bfList.Count; a++) {
            if(bfList[a] == bf_type.type_hp_0) {
                if(DataConverter.GetInst().d_float(status[0].value[0])-tD<=0) {//죽음을 맞이하면
                    hpTemp = true;
                }
            }
        }

        //방벽 판정
        bool p21_3Temp = false;
        // Standing on a p21_3_board collider blocks any hit that would leave 20 percent of maximum
        // health or less. With 1000 maximum and 250 left, a 100 hit would leave 150, at or below
        // 200, so it is dropped and empty is returned.
        Collider[] colliders = Physics.OverlapSphere(transform.position,0.2f);
        foreach(var col in colliders) {
            if(col.CompareTag("p21_3_board")) {
                p21_3Temp = true;
            }
        }
        if(p21_3Temp) {
            float hp1 = DataConverter.GetInst().d_float(status[0].value[0])-tD;
            float hp2 = DataConverter.GetInst().d_float(max_value0())*0.2f;
            if(hp1<=hp2)
                return string.Empty;
        }        

        // The hit time sent is PhotonNetwork.time, which SendHit compares with deathTime.
        photonView.RPC("SendHit",PhotonTargets.All,viewid,value,objType,a3,hpTemp,PhotonNetwork.time);
        return value;
    }
    /// <summary>
    /// Every client runs this. On the target's owner it drops potion buffs when hpTemp is set and
    /// ends character 24's skill 3 if it is still running. The health change itself happens only on
    /// the client that called SendHitFunc: it lowers its copy of status[0], logs the hit, reports a
    /// death at zero health and broadcasts the new health with Sendi0, which skips the sender since
    /// it already holds the value.
    /// </summary>
    [PunRPC]
    void SendHit(int viewid, string value, int objType,bool a3,bool hpTemp,double hitTime ,PhotonMessageInfo info) {
        if(view.isMine) {
            if(hpTemp) {
                for(int a = 0 ; a<bfList.Count; a++) {
                    if(bfList[a] == bf_type.type_hp_0) {
                        bfList.RemoveAt(a);
                        bfTimeList.RemoveAt(a);
                        bfValueList.RemoveAt(a);
                        //상태이상 제거
                    }
                }
            }
            if(PlayerInfo[0].Equals("24") && PhotonNetwork.time < transform.GetComponent<PlayerSkills3>().sTimer[3]) {
                transform.GetComponent<PlayerSkills3>().sTimer[3] =0;
                transform.GetComponent<PlayerSkills3>().photonView.RPC("SendSkill_3_end",PhotonTargets.All,this.transform.position.x,this.transform.position.z);
            }
        }       
        if(info.sender.name.Equals(PhotonNetwork.playerName)) {
            if(bar_hp.value<=0)
                return;
            
            float damage = DataConverter.GetInst().d_float(value);
            record[0].Names.Add(info.sender.name);
            record[0].Amounts.Add(damage.ToString("#0"));
            status[0].value[0] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(status[0].value[0])-damage);
            if(DataConverter.GetInst().d_float(status[0].value[0])<=0) {
                if(hitTime<=deathTime) { //이전 가해 시간보다 현재 가해시간이 높을 때 나온 죽음만 판정
                    if(transform.position.y>0) {
                        transform.position = new Vector3(transform.position.x,0,transform.position.z);
                    }
                    //마지막에 맞은 적의 정보를 전송함.
                    photonView.RPC("SendDeadInfo",PhotonTargets.All,viewid,record[0].Names[record[0].Names.Count-1],objType,hitTime);
                }
                
            }            
            
            // Only current and base health are sent here; receivers overwrite value[0] and
            // value[1] and keep the rest of the row.
            string sentStatus0 = status[0].value[0];
            sentStatus0 = sentStatus0+DataConverter.GetInst().unit[0]+status[0].value[1];
            photonView.RPC("Sendi0",PhotonTargets.All,sentStatus0);

            photonView.RPC("SendHitInfo",PhotonTargets.All,viewid,damage.ToString("#0"),a3);
        }
    }
    /// <summary>
    /// Shows the damage number over the target, red when a3 marks a doubled hit, plus a pooled hit
    /// particle that mpFalse releases after one second.
    /// </summary>
    [PunRPC]
    void SendHitInfo(int viewid,string value,bool a3, PhotonMessageInfo info) {
        if(view.viewID == viewid) {
            Color tempCol = Color.white;
            if(a3) {
                tempCol = Color.red;
            }
            if(bar_hp!=null) {
                bar_hp.GetComponent<UIFollowTarget>().text.Add(value,tempCol,0);
            }
            GameObject obj = GameManager.GetInst().pool.NewItem(GameManager.GetInst().hitParticle[0].gameObject);
            obj.transform.position = rootObj.transform.position;
            StartCoroutine(mpFalse(obj));
        }
    }
    IEnumerator mpFalse(GameObject obj) {
        yield return new WaitForSeconds(1);
        GameManager.GetInst().pool.RemoveItem(obj);
    }
    /// <summary>
    /// Spawns the pooled particle for index at the root of the character whose view id matches.
    /// </summary>
    [PunRPC]
    void SendHitParticle(int viewid,int index, float time, PhotonMessageInfo info) {
        if(view.viewID == viewid) {
            GameObject obj = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
            obj.transform.position = rootObj.transform.position;
        }
    }
    /// <summary>
    /// Returns a particle to addPool[index] after time seconds.
    /// </summary>
    IEnumerator mpFalse2(GameObject obj, float time,int index) {
        yield return new WaitForSeconds(time);
        GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
    }
    /// <summary>
    /// Stores the time until which enemies do not see this character's minimap dot.
    /// </summary>
    [PunRPC]
    void SendMapPointHideTime(double time, PhotonMessageInfo info) {
        mapPointViewTimer = time;
    }
    /// <summary>
    /// Empties the killer lists on every client after a respawn.
    /// </summary>
    [PunRPC]
    void SendDeathTempClear(PhotonMessageInfo info) {
        deathOwner.Clear();
        deathTimeTemp.Clear();
    }
    /// <summary>
    /// Names and hit times of reported killers, one entry per SendDeadInfo; rwFunc reads them to
    /// find the earliest hit.
    /// </summary>
    public List<String> deathOwner = new List<string>();
    public List<double> deathTimeTemp = new List<double>();
    //실제 죽었을 때의 판정
    [PunRPC]
    void SendDeadInfo(int viewid, string value, int objType, double dTime,PhotonMessageInfo info) {
        // Every client logs the reported killer and hit time. When viewid is this character's, the
        // victim's own client clears its kill streak and, for objType 1, hides its minimap dot
        // from enemies for 45 seconds.
        deathOwner.Add(value);
        deathTimeTemp.Add(dTime);

        if(view.viewID ==viewid) {
            if(view.name.Equals(PhotonNetwork.playerName)) {
                ckCount = string.Empty;
                if(objType == 1) {
                    photonView.RPC("SendMapPointHideTime",PhotonTargets.All,PhotonNetwork.time+45);
                }
            }
            //처치 보상 지급  value ==존 식별자라고 간주
            if(objType ==1) {
                //죽은 캐릭터의 닉네임이 내 닉네임이고 현재 캐릭터가 내 캐릭터가 아닐때
                if(value.Equals(PhotonNetwork.playerName)&& !value.Equals(view.name)) {
                    // For objType 1, rewards are granted only on the killer's client, where value
                    // equals the local name and differs from the victim's view.name. There it
                    // drops this victim's pickups, pays Rewards to the local player, shows the
                    // totals and plays the reward sound.
                    SendCRCreateFunc(); //골드 장판 생성
                    //나는 그 적을 죽였다. 이 캐릭터 실제 소유자 입장에서는 보상 계산을 해주어야 한다.
                    GameManager.GetInst().player.GetComponent<PlayerController>().SendPointFunc(Rewards.list[0]);
                    GameManager.GetInst().player.GetComponent<PlayerController>().SendxpFunc(Rewards.list[1]);
                    msg_mg.GetInst().detail_info("+"+DataConverter.GetInst().d_string(Rewards.list[1])+" XP   +"+DataConverter.GetInst().d_string(Rewards.list[0])+" P",Color.yellow);
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4],transform.position,1);

                    //보상은 나만 받는게 아니라...내 주변에 있는 팀원도 보상을 받습니다.
                    Collider[] cList = Physics.OverlapSphere(transform.position,5);
                    // Teammates of the killer within 5 units, other than the killer, get each
                    // reward times 0.53 rounded through SendrwSoundFunc, so a reward of 100 gives
                    // them 53.
                    foreach(var col in cList) {
                        if(col.transform.tag=="player" && col.GetComponent<PlayerController>().team ==GameManager.GetInst().LocalPlayerController.team
                        && col.gameObject != GameManager.GetInst().player.gameObject
                        ) {
                        {
                            float tRw_0 = Mathf.Round(DataConverter.GetInst().d_float(Rewards.list[0])*0.53f);
                            float tRw_1 = Mathf.Round(DataConverter.GetInst().d_float(Rewards.list[1])*0.53f);
                            photonView.RPC("SendrwSoundFunc",PhotonTargets.All,col.GetComponent<PlayerController>().view.owner.name,tRw_0,tRw_1);
                        }
                        }
                    }

                    // Empty kill or death counts are treated as zero before one is added; the kill
                    // goes out through the killer's own view and the death through this victim's
                    // view.
                    string tempK = GameManager.GetInst().LocalPlayerController.GameInfo[4];
                    if(tempK.Length==0) {
                        tempK = DataConverter.GetInst().e("0") ;
                    }
                    //디바이스간 시간차
                    //해당 디바이스 k d, 처치 정보 전환을 더해준다.
                    string tempD =GameInfo[5];
                    if(tempD.Length==0) {
                        tempD = DataConverter.GetInst().e("0") ;
                    }
                    GameManager.GetInst().LocalPlayerController.photonView.RPC("SendK",PhotonTargets.All,DataConverter.GetInst().e(DataConverter.GetInst().d_int(tempK)+1));
                    photonView.RPC("SendD",PhotonTargets.All,DataConverter.GetInst().e(DataConverter.GetInst().d_int(tempD)+1));
                    // ckCount is the killer's streak, sent with the kill log and cleared by the
                    // victim's client on death.
                    if(GameManager.GetInst().LocalPlayerController.ckCount.Length==0) {
                        GameManager.GetInst().LocalPlayerController.ckCount = DataConverter.GetInst().e("0") ;
                    }
                    GameManager.GetInst().LocalPlayerController.ckCount = DataConverter.GetInst().e(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.ckCount)+1);
                    //처치로그 전송                                      
                    photonView.RPC("Sendkl",PhotonTargets.All,
                    PhotonNetwork.playerName,GameManager.GetInst().LocalPlayerController.PlayerInfo[0]+"_0",
                    view.owner.name,PlayerInfo[0]+"_0",(int)GameManager.GetInst().LocalPlayerController.team,GameManager.GetInst().LocalPlayerController.ckCount);

                    //나이트메어
                    if(GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("11")) {
                        // Character 11 with skill 3 active: table value sv3 for skill 3 extends
                        // that skill's timer, and sv0 is a percent cut of the remaining cooldown
                        // of skills 0 to 2. A table string with commas is indexed by skill level
                        // minus one, so "10,20,30" at level 2 gives 20; with 8 seconds left and 25
                        // percent, 2 seconds are cut.
                        if(GameManager.GetInst().LocalPlayerController.transform.GetComponent<SkillController2>().sObj[3].active) {
                            int sIndex =3;//스킬시간 감소 개량
                            string[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]) , ",");
                            double sInfo0 = 0;
                            if(sTemp.GetLength(0)>1) {
                                sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]) , ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex])-1]);
                            }else{
                                sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]) , ",")[0]);
                            }
                            GameManager.GetInst().LocalPlayerController.transform.GetComponent<SkillController2>().photonView.RPC("SendSkill_3",PhotonTargets.All,
                            GameManager.GetInst().LocalPlayerController.transform.GetComponent<SkillController2>().sTimer[3]+sInfo0
                            );
                            sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]) , ",");
                            sInfo0 = 0;
                            if(sTemp.GetLength(0)>1) {
                                sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]) , ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex])-1]);
                            }else{
                                sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]) , ",")[0]);
                            }
                            for(int a = 0 ; a < 3; a++) {
                                if(GameManager.GetInst().LocalPlayerController.skill[a].sTImer- PhotonNetwork.time>0) {
                                    GameManager.GetInst().LocalPlayerController.skill[a].sTImer = GameManager.GetInst().LocalPlayerController.skill[a].sTImer - (
                                    (GameManager.GetInst().LocalPlayerController.skill[a].sTImer- PhotonNetwork.time)
                                    *sInfo0*0.01f);
                                }
                            }
                            
                        }
                    }
                    //콩세트 로제
                    else if(GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("20")) {
                        // Character 20 takes 15 seconds off each of its four skill timers per
                        // kill.
                        GameManager.GetInst().LocalPlayerController.skill[0].sTImer = GameManager.GetInst().LocalPlayerController.skill[0].sTImer-15;
                        GameManager.GetInst().LocalPlayerController.skill[1].sTImer = GameManager.GetInst().LocalPlayerController.skill[1].sTImer-15;
                        GameManager.GetInst().LocalPlayerController.skill[2].sTImer = GameManager.GetInst().LocalPlayerController.skill[2].sTImer-15;
                        GameManager.GetInst().LocalPlayerController.skill[3].sTImer = GameManager.GetInst().LocalPlayerController.skill[3].sTImer-15;
                    }
                }
            }
        }
    }
    /// <summary>
    /// After a 0.7 second wait it scans deathOwner and deathTimeTemp and credits the kill to the
    /// entry with the smallest hit time; on equal times the first logged entry wins, and with no
    /// entries nothing happens.
    /// </summary>
    public IEnumerator rwFunc(int objType) {
        yield return new WaitForSeconds(0.7f);
        string nTemp = string.Empty; 
        double tTemp = double.PositiveInfinity;
        int indexTemp = 999;

        for(int a = 0 ; a<deathOwner.Count; a++) {
            if(tTemp> deathTimeTemp[a]) {
                nTemp = deathOwner[a];
                tTemp= deathTimeTemp[a];
                indexTemp = a;
            }
        }

        //처치 보상 지급  value ==존 식별자라고 간주
        if(nTemp.Length>0 && objType ==1) {
            //죽은 캐릭터의 닉네임이 내 닉네임이고 현재 캐릭터가 내 캐릭터가 아닐때
            if(nTemp.Equals(PhotonNetwork.playerName)&& !nTemp.Equals(view.name)) {
                // Rewards apply only when that earliest killer is the local player and not this
                // character's owner; the steps below repeat the SendDeadInfo reward path.
                SendCRCreateFunc(); //골드 장판 생성
                //나는 그 적을 죽였다. 이 캐릭터 실제 소유자 입장에서는 보상 계산을 해주어야 한다.
                GameManager.GetInst().player.GetComponent<PlayerController>().SendPointFunc(Rewards.list[0]);
                GameManager.GetInst().player.GetComponent<PlayerController>().SendxpFunc(Rewards.list[1]);
                msg_mg.GetInst().detail_info("+"+DataConverter.GetInst().d_string(Rewards.list[1])+" XP   +"+DataConverter.GetInst().d_string(Rewards.list[0])+" P",Color.yellow);
                AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4],transform.position,1);

                //보상은 나만 받는게 아니라...내 주변에 있는 팀원도 보상을 받습니다.
                Collider[] colliders = Physics.OverlapSphere(this.transform.position,5);
                foreach(var col in colliders) {
                    if(col.transform.tag=="player" && col.GetComponent<PlayerController>().team ==GameManager.GetInst().LocalPlayerController.team
                    && col.gameObject != GameManager.GetInst().player.gameObject
                    ) {
                        float rlTemp0 = Mathf.Round(DataConverter.GetInst().d_float(Rewards.list[0])*0.53f);
                        float rlTemp1 = Mathf.Round(DataConverter.GetInst().d_float(Rewards.list[1])*0.53f);
                        photonView.RPC("SendrwSoundFunc",PhotonTargets.All,col.GetComponent<PlayerController>().view.owner.name,rlTemp0,rlTemp1);
                    }
                }

                string kTemp = GameManager.GetInst().LocalPlayerController.GameInfo[4];
                if(kTemp.Length==0) {
                    kTemp = DataConverter.GetInst().e("0") ;
                }
                //디바이스간 시간차
                //해당 디바이스 k d, 처치 정보 전환을 더해준다.
                string dTemp =GameInfo[5];
                if(dTemp.Length==0) {
                    dTemp = DataConverter.GetInst().e("0") ;
                }
                GameManager.GetInst().LocalPlayerController.photonView.RPC("SendK",PhotonTargets.All,DataConverter.GetInst().e(DataConverter.GetInst().d_int(kTemp)+1));
                photonView.RPC("SendD",PhotonTargets.All,DataConverter.GetInst().e(DataConverter.GetInst().d_int(dTemp)+1));
                if(GameManager.GetInst().LocalPlayerController.ckCount.Length==0) {
                    GameManager.GetInst().LocalPlayerController.ckCount = DataConverter.GetInst().e("0") ;
                }
                GameManager.GetInst().LocalPlayerController.ckCount = DataConverter.GetInst().e(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.ckCount)+1);
                //처치로그 전송                                      
                photonView.RPC("Sendkl",PhotonTargets.All,
                PhotonNetwork.playerName,GameManager.GetInst().LocalPlayerController.PlayerInfo[0]+"_0",
                view.owner.name,PlayerInfo[0]+"_0",(int)GameManager.GetInst().LocalPlayerController.team,GameManager.GetInst().LocalPlayerController.ckCount);

                //나이트메어
                if(GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("11")) {
                    if(GameManager.GetInst().LocalPlayerController.transform.GetComponent<SkillController2>().sObj[3].active) {
                        int sIndex =3;//스킬시간 감소 개량
                        string[] sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]) , ",");
                        double sInfo0 = 0;
                        if(sTemp.GetLength(0)>1) {
                            sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]) , ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex])-1]);
                        }else{
                            sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[sIndex]) , ",")[0]);
                        }
                        GameManager.GetInst().LocalPlayerController.transform.GetComponent<SkillController2>().photonView.RPC("SendSkill_3",PhotonTargets.All,
                        GameManager.GetInst().LocalPlayerController.transform.GetComponent<SkillController2>().sTimer[3]+sInfo0
                        );
                        sTemp = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]) , ",");
                        sInfo0 = 0;
                        if(sTemp.GetLength(0)>1) {
                            sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]) , ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[sIndex])-1]);
                        }else{
                            sInfo0 = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[sIndex]) , ",")[0]);
                        }
                        for(int a = 0 ; a < 3; a++) {
                            if(GameManager.GetInst().LocalPlayerController.skill[a].sTImer- PhotonNetwork.time>0) {
                                GameManager.GetInst().LocalPlayerController.skill[a].sTImer = GameManager.GetInst().LocalPlayerController.skill[a].sTImer - (
                                (GameManager.GetInst().LocalPlayerController.skill[a].sTImer- PhotonNetwork.time)
                                *sInfo0*0.01f);
                            }
                        }
                        
                    }
                }
                //콩세트 로제
                else if(GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("20")) {
                    GameManager.GetInst().LocalPlayerController.skill[0].sTImer = GameManager.GetInst().LocalPlayerController.skill[0].sTImer-15;
                    GameManager.GetInst().LocalPlayerController.skill[1].sTImer = GameManager.GetInst().LocalPlayerController.skill[1].sTImer-15;
                    GameManager.GetInst().LocalPlayerController.skill[2].sTImer = GameManager.GetInst().LocalPlayerController.skill[2].sTImer-15;
                    GameManager.GetInst().LocalPlayerController.skill[3].sTImer = GameManager.GetInst().LocalPlayerController.skill[3].sTImer-15;
                }
            }
        }
    }

    /// <summary>
    /// Runs on every client, but only the named teammate's client adds the share to its own points
    /// and XP and plays the reward sound.
    /// </summary>
    [PunRPC]
    void SendrwSoundFunc(string value1,float value2, float value3) {
        
        if(value1.Equals(PhotonNetwork.playerName)) {
            GameManager.GetInst().player.GetComponent<PlayerController>().SendPointFunc(DataConverter.GetInst().e(value2));
            GameManager.GetInst().player.GetComponent<PlayerController>().SendxpFunc(DataConverter.GetInst().e(value3));
            msg_mg.GetInst().detail_info("+"+value3+" XP   +"+value2+" P",Color.yellow);
            AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4],GameManager.GetInst().player.transform.position,1);
        }
    }
    //맞는 소리 메소드
    public void SendHitSoundFunc(int viewid, int value1, string value2,string value3 = "",int value4 = 1) {
        // Hit sounds are only sent while the room is Playing.
        if(GameManager.GetInst().roomState!=roomState.Playing)
            return;
        
        photonView.RPC("SendHitSound",PhotonTargets.All,viewid,value1,value2,value3,value4);
    }
    /// <summary>
    /// Plays on the matching character: "A" picks attack clip value4 of character value1, "S" picks
    /// skill clip list value3 from "0" to "3"; any other value2 plays nothing.
    /// </summary>
    [PunRPC]
    void SendHitSound(int viewid, int value1,string value2, string value3,int value4,PhotonMessageInfo info) {
        if(view.viewID==viewid) {
            //Attack 때리는 소리
            if(value2.Equals("A")) {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].a[value4],transform.position,1);
            }
            //Skill 스킬 소리
            else if(value2.Equals("S")) {
                if(value3.Equals("0")) {
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s0[value4],transform.position,1);
                }else if(value3.Equals("1")) {
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s1[value4],transform.position,1);
                }else if(value3.Equals("2")) {
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s2[value4],transform.position,1);
                }else if(value3.Equals("3")) {
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s3[value4],transform.position,1);
                }
            }

        }
    }
    public void SendObjectHitSoundFunc(int viewid, int value1, string value2,string value3,int value4) {
        if(GameManager.GetInst().roomState!=roomState.Playing)
            return;
        
        photonView.RPC("SendObjectHitSound",PhotonTargets.All,viewid,value1,value2,value3,value4);
    }
    /// <summary>
    /// Same lookup for object sounds, with skill lists "0" and "1" only.
    /// </summary>
    [PunRPC]
    void SendObjectHitSound(int viewid, int value1,string value2, string value3,int value4,PhotonMessageInfo info) {
        if(view.viewID==viewid) {
            //Attack 때리는 소리
            if(value2.Equals("A")) {
                AudioSource.PlayClipAtPoint(GameManager.GetInst().effectObject[value1].a[value4],transform.position,1);
            }
            //Skill 스킬 소리
            else if(value2.Equals("S")) {
                if(value3.Equals("0")) {
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectObject[value1].s0[value4],transform.position,1);
                }else if(value3.Equals("1")) {
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().effectObject[value1].s1[value4],transform.position,1);
                }
            }

        }
    }


    /// <summary>
    /// Heals go out by RPC, so the owner applies them no matter which client asked.
    /// </summary>
    public void SendHealFunc(int viewid, string value) {
        photonView.RPC("SendHeal",PhotonTargets.All,viewid,value);
    }

    /// <summary>
    /// Only the owner changes health. Heals are ignored while dead before the respawn time; the
    /// amount is added and clamped to max_value0, and the full row is broadcast. The number shown
    /// is the heal capped at maximum, so a 9999 heal with 800 maximum shows 800 and restores full
    /// health.
    /// </summary>
    [PunRPC]
    void SendHeal(int viewid, string value, PhotonMessageInfo info) {
        if(view.isMine) {
            //죽은 상태이고 리스폰 전일때는 회복할 수 없다.
            if(bar_hp.value<=0 && PhotonNetwork.time<dTime)
                return;
        
            string temp = DataConverter.GetInst().d_string(value);
            if(DataConverter.GetInst().d_float(value)>+DataConverter.GetInst().d_float(max_value0())) {
                temp = DataConverter.GetInst().d_float(max_value0()).ToString("#0");
            }

            //회복량은 최대 체력을 넘을수 없다.
            status[0].value[0] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(status[0].value[0])+DataConverter.GetInst().d_float(value));
            if(DataConverter.GetInst().d_float(status[0].value[0])>DataConverter.GetInst().d_float(max_value0())) {
                status[0].value[0] = max_value0();
            }


            string sentStatus0 = status[0].value[0];
            for(int a = 1 ; a<status[0].value.GetLength(0); a++) {
                sentStatus0 = sentStatus0+DataConverter.GetInst().unit[0]+status[0].value[a];
            }
            photonView.RPC("Sendi0",PhotonTargets.All,sentStatus0);
            photonView.RPC("SendHealInfo",PhotonTargets.All,viewid,temp);
        }
        // Every copy, owner or not, resets the death-report cutoff on a heal.
        deathTime= double.PositiveInfinity;
    }
    [PunRPC]
    void SendHealInfo(int viewid, string value,PhotonMessageInfo info) {
        if(view.viewID == viewid) {
            if(bar_hp!=null) {
                bar_hp.GetComponent<UIFollowTarget>().text.Add(value,Color.green,0);
            }
        }
    }
    void resetSkin() {
    }
    /// <summary>
    /// The sender already holds these values, so only other clients copy the pieces split by
    /// unit[0] into status[0]; the bar refresh waits one second while uiTime is still running.
    /// </summary>
    [PunRPC]
    void Sendi0(string value, PhotonMessageInfo info) {
        //체력 레벨 세팅
        if(!info.sender.name.Equals(PhotonNetwork.playerName)) {
            string[] temp = Regex.Split(value,DataConverter.GetInst().unit[0]);
            for(int a = 0 ; a<temp.GetLength(0); a++) {
                status[0].value[a] = temp[a];
            }
        }
        if(uiTime<=0) {
            update0();            
        }else{
            Invoke("update0",1);
        }
    }
    /// <summary>
    /// Non-owners rebuild rows from 1: the pieces split by unit[1] are rows starting at status[1],
    /// and each is split by unit[0] into values. Only the owner refreshes its labels.
    /// </summary>
    [PunRPC]
    void Sendi1(string value, PhotonMessageInfo info) {
        //공격력 세팅~
        if(!view.isMine) {
            string[] temp = Regex.Split(value,DataConverter.GetInst().unit[1]);
            for(int a = 0 ; a<temp.GetLength(0); a++) {
                string[] temp1 = Regex.Split(temp[a],DataConverter.GetInst().unit[0]);
                for(int b = 0; b<temp1.GetLength(0); b++) {
                    status[a+1].value[b] = temp1[b];
                }
            }
        }
        if(view.isMine) {
            if(uiTime<=0) {
                update1();            
            }else{
                Invoke("update1",1);
            }
        }
    }
    /// <summary>
    /// Bar fill is current health over max_value0, so 450 of 900 fills half; it waits until both
    /// current and base health are present.
    /// </summary>
    void update0() {
        if(status[0].value[0].Length>0 && status[0].value[1].Length>0) {
            bar_hp.value = DataConverter.GetInst().d_float(status[0].value[0])/DataConverter.GetInst().d_float(max_value0());
            if(view.isMine) {
                GameManager.GetInst().mpLabel2[0].text = DataConverter.GetInst().d_float(max_value0()).ToString("#0");
            }
        }
    }
    /// <summary>
    /// Owner-side label refresh; it also rebroadcasts the power summary through SendpiFunc and
    /// copies the local player's attack interval into keyScript.kTime[0].
    /// </summary>
    void update1() {
        for(int a = 0 ; a <status.GetLength(0); a++) {
            if(status[a].value[0].Length>0&&status[a].value[1].Length>0 && view.isMine) {
                KeyInput.GetInst().label[a].text = DataConverter.GetInst().d_float(status[a].value[0]).ToString("#0");
            }
        }
        SendpiFunc();
        if(GameManager.GetInst().LocalPlayerController!=null) { 
            GameManager.GetInst().keyScript.kTime[0] =DataConverter.GetInst().d_double(GameManager.GetInst().LocalPlayerController.attack.sTime);
        }
    }

    //0-돈 1-경험치 2-처치 
    public void SendPointFunc(string value) {
        // Adds value to points and broadcasts the total. An empty value is ignored, and empty
        // points become zero without value being added in that call.
        if(value.Length==0)
            return;

        if(GameInfo[0].Length==0) {
            GameInfo[0] =DataConverter.GetInst().e("0");
        }else{
            GameInfo[0] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(GameInfo[0])+DataConverter.GetInst().d_float(value));
        }
        photonView.RPC("SendPoint",PhotonTargets.All,GameInfo[0]);
        if(view.isMine) {
            sb = new StringBuilder();
            sb.Append(DataConverter.GetInst().d_float(GameInfo[0]).ToString("#0"));
            sb.Append(" [sub]P");
            GameManager.GetInst().mpLabel[3].text =sb.ToString();
            StoreManager.GetInst().Label[1].text = sb.ToString();
        }
    }
    /// <summary>
    /// Receivers store the broadcast total, falling back to e("1000") when it is empty.
    /// </summary>
    [PunRPC]
    void SendPoint(string value, PhotonMessageInfo info) {
        if(value.Length!=0) {
            GameInfo[0] =value;
        }else{
            GameInfo[0] =DataConverter.GetInst().e("1000");
        }
    }
    /// <summary>
    /// Adds XP and compares the lvFunc levels before and after. A rise shows LEVEL UP, loads the
    /// new level's base stats and runs statusSync. A negative value, as resetInfo sends, lowers XP
    /// without this message.
    /// </summary>
    public void SendxpFunc(string value) {
        if(value.Length==0)
            return;

        if(GameInfo[1].Length==0) {
            GameInfo[1] =DataConverter.GetInst().e("0");
        }
        string sString = DataConverter.GetInst().lvFunc(GameInfo[1]);
        GameInfo[1] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(GameInfo[1])+DataConverter.GetInst().d_float(value));
        string fString = DataConverter.GetInst().lvFunc(GameInfo[1]);

        if(Convert.ToInt32(sString)<Convert.ToInt32(fString)) {
            msg_mg.GetInst().detail_info("LEVEL UP!",Color.yellow);
            GameManager.GetInst().gameSound(1);
            for(int a = 0 ; a <status.GetLength(0); a++) {
                status[a].value[1] = TableManager.GetInst().liList[Convert.ToInt32(fString)-1].bs[a];
            }
            statusSync();
        }
        photonView.RPC("Sendxp",PhotonTargets.All,GameInfo[1]);

        //live 캐릭 경험치 바
        if(view.isMine && GameInfo[1].Length>0) {
            float temp = DataConverter.GetInst().d_float(GameInfo[1]);
            string lv = DataConverter.GetInst().lvFunc(GameInfo[1]);
            string nextValue = TableManager.GetInst().liList[Convert.ToInt32(lv)-1].nx;
            float value1 = DataConverter.GetInst().d_float(nextValue);
            float value2 = temp -value1;
            float value3 = DataConverter.GetInst().d_float(TableManager.GetInst().liList[Convert.ToInt32(DataConverter.GetInst().lvFunc(GameInfo[1]))].nx)-DataConverter.GetInst().d_float(TableManager.GetInst().liList[Convert.ToInt32(DataConverter.GetInst().lvFunc(GameInfo[1]))-1].nx);
            GameManager.GetInst().mpBar[0].value= value2/value3;
        }
    }
    /// <summary>
    /// Stores the total (zero when empty), shows the level on the floating bar and refreshes the
    /// score board; the owner also rechecks skill points.
    /// </summary>
    [PunRPC]
    void Sendxp(string value, PhotonMessageInfo info) {
        if(value.Length!=0) {
            GameInfo[1] =value;
        }else{
            GameInfo[1] =DataConverter.GetInst().e("0");
        }
        if(bar_hp!=null) {
            bar_hp.GetComponent<UIFollowTarget>().levelLabel.text = DataConverter.GetInst().lvFunc(GameInfo[1]);
        }

        GameManager.GetInst().updateScore0();
        if(view.isMine) {
            KeyInput.GetInst().spCheck();
        }
    }
    /// <summary>
    /// Ready flag set by whichever client sends it.
    /// </summary>
    [PunRPC]
    void SendReady(bool value, PhotonMessageInfo info) {
        ready = value;
    }


    //value1: 판단 숫자 0 ==아무 액션 없음 1 === 밀기, 2 === 높이 띄우기 3==침묵 4--당기기 5--기절 6-매혹
    //value2: 파라미터
    public void SendccFunc(int viewid,ccType type,string value) {
        // Crowd control is sent only during play, with the type as its int value for Sendcc.
        if(GameManager.GetInst().roomState!=roomState.Playing)
            return;
        photonView.RPC("Sendcc",PhotonTargets.All,viewid,(int)type,value);
    }
    /// <summary>
    /// Only the owner of the affected character applies effects, and type_c5_s1 blocks them all.
    /// value2 is an optional parameter whose form depends on the type; when it is empty each type
    /// uses its default.
    /// </summary>
    [PunRPC]
    void Sendcc(int viewid,int value1, string value2, PhotonMessageInfo info) {
        //origin 을 보낸 사람이라고 판단하면 된다.
        //본인이 보낸게 아니라고 판단되면.. 이 캐릭터를 원점으로 방향을 설정해 주어야 한다.

        if(view.isMine) {
            //버프-CC멈춤 이 그 때 발생한다면
            if(bfCheck(bf_type.type_c5_s1).Length>0)
                return;

            // Push: the player faces the sender's character and is thrown backward at value2, read
            // with Convert.ToSingle and defaulting to 6, with keys locked and ccTimer[0] set for
            // one second.
            if(value1==1) {//밀기
                msg_mg.GetInst().detail_info("밀려남",Color.red);//푸시되었다.
                GameObject[] tempPlayer = GameObject.FindGameObjectsWithTag("player");
                for(int a = 0 ; a < tempPlayer.GetLength(0); a++) {
                    if(tempPlayer[a].GetComponent<PhotonView>().owner.name.Equals(info.sender.name)) {
                        transform.LookAt(new Vector3(tempPlayer[a].transform.position.x,transform.position.y,tempPlayer[a].transform.position.z));

                        float power1 =6;
                        if(value2.Length>0) {
                            power1 = Convert.ToSingle(value2);
                        }
                        rigid.velocity= -transform.forward*power1;
                        ccTimer[0] = PhotonNetwork.time+1;
                        KeyInput.GetInst().keyLock = true;
                    }
                }
            }else if(value1==2) {//높이 띄우기
                // Knock-up: upward speed from value2 through d_float, default 9; the lock lasts
                // power times 0.1 plus 0.1 seconds, so 9 gives one second.
                float power1 =9;
                if(value2.Length>0) {
                    power1 =DataConverter.GetInst().d_float(value2);
                }
                msg_mg.GetInst().detail_info("띄어짐",Color.red);
                rigid.velocity  = new Vector3(0,power1,0);
                ccTimer[1]= PhotonNetwork.time+power1*0.1f+0.1f;
                KeyInput.GetInst().keyLock = true;
            }else if(value1==3) {//침묵
                // Silence: every skill timer earlier than now plus coolTime is moved to that
                // moment, and longer cooldowns stay as they are.
                float coolTime = 3;
                if(value2.Length>0) {
                    coolTime = DataConverter.GetInst().d_float(value2);
                }
                msg_mg.GetInst().detail_info("침묵",Color.red);
                for(int a = 0 ; a<skill.GetLength(0); a++) {
                    if(skill[a].sTImer < PhotonNetwork.time + coolTime) {
                        skill[a].sTImer = PhotonNetwork.time + coolTime;
                    }
                }
            } else if(value1==4) {//당기기(장신구)
                // Pull toward the sender at twice the distance per second, so 3 units away gives
                // speed 6, locking keys for one second.
                msg_mg.GetInst().detail_info("당겨짐",Color.red);
                GameObject[] tempPlayer = GameObject.FindGameObjectsWithTag("player");
                for(int a = 0 ; a < tempPlayer.GetLength(0); a++) {
                    if(tempPlayer[a].GetComponent<PhotonView>().owner.name.Equals(info.sender.name)) {
                        transform.LookAt(tempPlayer[a].transform);
                        rigid.velocity =transform.forward*(Vector3.Distance(transform.position,tempPlayer[a].transform.position)*2);
                        ccTimer[0] = PhotonNetwork.time+1;
                        KeyInput.GetInst().keyLock = true;
                    }
                }
            }else if(value1==5) {//기절
                // Stun only sets ccTimer[2] and locks keys; FixedUpdate and manager_shadow do the
                // rest.
                float coolTime =1;
                if(value2.Length>0) {
                    coolTime =DataConverter.GetInst().d_float(value2);
                }
                msg_mg.GetInst().detail_info("기절",Color.red);
                ccTimer[2]= PhotonNetwork.time+coolTime;
                KeyInput.GetInst().keyLock = true;
            }
            else if(value1==6) {//매혹
                // Charm also looks up the sender's character so FixedUpdate can walk the player
                // toward it.
                float coolTime =1;
                if(value2.Length>0) {
                    coolTime =DataConverter.GetInst().d_float(value2);
                }
                msg_mg.GetInst().detail_info("매혹",Color.red);
                ccTimer[3]= PhotonNetwork.time+coolTime;
                KeyInput.GetInst().keyLock = true;
                CharmTarget = findCCSender(info.sender.name);
            }
            else if(value1==7) {//밀기(스킬)
                // Skill push: value2 is read through d_string and split on "/" into angle, side,
                // expiry and value. The player turns to the angle and slides at 4 to the right for
                // R or to the left for L, and a TimedBuff is added to the local player with that
                // absolute expiry and value.
                msg_mg.GetInst().detail_info("밀려남",Color.red);
                string[] tempStr =  Regex.Split(DataConverter.GetInst().d_string(value2),"/");
                transform.rotation = Quaternion.Euler(0,Convert.ToSingle(tempStr[0]),0);
                if(tempStr[1].Equals("R")) {
                    rigid.velocity = transform.right*4;
                }else if(tempStr[1].Equals("L")) {
                    rigid.velocity = transform.right*-4;
                }
                ccTimer[0] = PhotonNetwork.time+0.5f;
                GameManager.GetInst().LocalPlayerController.bfList.Add(bf_type.TimedBuff);
                GameManager.GetInst().LocalPlayerController.bfTimeList.Add(Convert.ToDouble(tempStr[2]));
                string tempStr2 = DataConverter.GetInst().e( Convert.ToSingle(tempStr[3]));
                GameManager.GetInst().LocalPlayerController.bfValueList.Add(tempStr2);
            }
            else if(value1==8) {//당기기(스킬)
                // Skill pull uses a fixed speed of 4.5 instead of one based on distance.
                msg_mg.GetInst().detail_info("당겨짐",Color.red);
                GameObject[] tempPlayer = GameObject.FindGameObjectsWithTag("player");
                for(int a = 0 ; a < tempPlayer.GetLength(0); a++) {
                    if(tempPlayer[a].GetComponent<PhotonView>().owner.name.Equals(info.sender.name)) {
                        transform.LookAt(tempPlayer[a].transform);
                        rigid.velocity =transform.forward*4.5f;
                        ccTimer[0] = PhotonNetwork.time+1;
                        KeyInput.GetInst().keyLock = true;
                    }
                }
            }
            else if(value1 == 9) {//이동감소
                // Slow: a TimedBuff lasting two seconds with value2 as the percent, default 1; a
                // value of -30 gives 0.7 times speed in FixedUpdate.
                float tempv =1;
                if(value2.Length>0) {
                    tempv = DataConverter.GetInst().d_float(value2);
                }
                bfList.Add(bf_type.TimedBuff);
                bfTimeList.Add(PhotonNetwork.time+Convert.ToDouble(2));
                string valueTemp = DataConverter.GetInst().e(Convert.ToSingle(tempv));
                bfValueList.Add(valueTemp);
            }            
            //실명. p_1skill2에서 작동
            else if(value1 == 11) {//all blind
                // Blind: the camera is blinded and blindOff is given the duration, two seconds
                // unless value2 says otherwise.
                float blindTime = 2;
                if(value2.Length>0) {
                    blindTime =DataConverter.GetInst().d_float(value2);
                }                    
                msg_mg.GetInst().detail_info("시야 차단",Color.red);
                CameraController.GetInst().blind = true;
                CameraController.GetInst().blindOff(blindTime);
            }//only me punish dash
            else if(value1 == 12) {
                // Dash penalty: value2 is "time/amount" as plain numbers, default one second and
                // 20; the amount is stored negated, so 20 becomes -20 and 0.8 times speed.
                float moveSpeedDownTime=1;
                float moveSpeedDownValue = 20;
                if(value2.Length>0) {
                    string[] tempStr =Regex.Split(value2,"/");
                    moveSpeedDownTime = Convert.ToSingle(tempStr[0]);
                    moveSpeedDownValue=Convert.ToSingle(tempStr[1]);
                }
                bfList.Add(bf_type.TimedBuff);
                bfTimeList.Add(PhotonNetwork.time+moveSpeedDownTime);
                string valueTemp = DataConverter.GetInst().e(-moveSpeedDownValue);
                bfValueList.Add(valueTemp);
            }
        }
    }
    /// <summary>
    /// Returns the transform of the last active player whose owner has the given name, or null when
    /// none matches.
    /// </summary>
    Transform findCCSender(string name) {
        Transform ctemp = null;
        GameObject[] tempPlayer = GameObject.FindGameObjectsWithTag("player");
        for(int a = 0 ; a <tempPlayer.GetLength(0); a++) {
            PlayerController temp = tempPlayer[a].GetComponent<PlayerController>();
            if(temp.view.isOwnerActive) {
                if(temp.view.owner.name.Equals(name))
                    ctemp = tempPlayer[a].transform;
            }
        }
        return ctemp;
    }
    /// <summary>
    /// Power value: for each stat row, the values from index 1 onward times that row's weight in
    /// iiopValue, summed; a row with base 100 and items 20 at weight 2 adds 240.
    /// </summary>
    public void SendpiFunc() {
        //스테이터스 전투력과 닉네님, 레벨을 조합해서 문장으로 뿜는다
        float pivalue = 0;
        for(int a = 0 ; a <status.GetLength(0); a++) {
            for(int b = 1 ; b <status[a].value.GetLength(0); b++) {
                if(status[a].value[b].Length>0 && TableManager.GetInst().iiopValue[a].Length>0) {
                    pivalue += DataConverter.GetInst().d_float(status[a].value[b])*DataConverter.GetInst().d_float(TableManager.GetInst().iiopValue[a]);
                }
            }
        }

        //별명
        if(ClanManager.GetInst().mainLabel[0].text.Length>0) {
            // PlayerInfo[1] takes the clan label text when there is one and is empty otherwise.
            PlayerInfo[1] = DataConverter.GetInst().e(ClanManager.GetInst().mainLabel[0].text);
        }else{
            PlayerInfo[1] = string.Empty;//별명 없는 문장일 경우는 여기에 문장을 출력해준다.
        }
        PlayerInfo[2] = DataConverter.GetInst().e(pivalue.ToString("#0"));

        //3종의 값을 문장으로 조합
        string tempStr = PlayerInfo[0]+DataConverter.GetInst().unit[0]+PlayerInfo[1]+DataConverter.GetInst().unit[0]+PlayerInfo[2];
        //RPC전송
        photonView.RPC("Sendpi",PhotonTargets.All,tempStr);
    }
    /// <summary>
    /// Every copy overwrites PlayerInfo from index 0 with the pieces; an empty PlayerInfo[1] still
    /// yields an empty piece, so the pieces after it keep their positions.
    /// </summary>
    [PunRPC]
    void Sendpi(string value, PhotonMessageInfo info) {
        string[] tempValue = Regex.Split(value,DataConverter.GetInst().unit[0]);                    
        for(int a = 0 ; a<tempValue.GetLength(0); a++) {
            PlayerInfo[a] = tempValue[a];
        }
        GameManager.GetInst().updateScore0();
    }


    //모든 체력값 계산
    //value1 가슴,어깨,팔,무릎,신발
    //value2 체력/공격력/방어력/관통력/공격속도/이동속도/피격약점/불꽃이동속도
    //바뀌는 시점 -레벨, 장비구매판매, 강화달성, 경험치변경, 클랜버프
    public void SendivFunc() {
        //장비들의 체력값을 한번 다 모아본다.
        float[] tempValue = new float[status.GetLength(0)];
        //중복 갯수 파악 실행
        int[] ccount =new int[UiManager.GetInst().ivList.GetLength(0)];
        // ccount[a] is how many equipped slots share slot a's item id, itself included, so it is
        // at least 1. Each stat c then adds the item table's op[c] times
        // GameManager.dupPanelty[ccount[a]], so two copies of one item each use dupPanelty[2].
        for(int a = 0 ; a<UiManager.GetInst().ivList.GetLength(0); a++) {
            for(int b = 0; b<UiManager.GetInst().ivList.GetLength(0); b++) {
                if(UiManager.GetInst().ivList[a].info[0].Equals(UiManager.GetInst().ivList[b].info[0])) {
                    ccount[a]++;
                }
            }
        }
        for(int a = 0 ; a<UiManager.GetInst().ivList.GetLength(0); a++) {
            for(int b = 0 ; b<TableManager.GetInst().iiList.Count; b++) {
                if(TableManager.GetInst().iiList[b].bi[0].Equals(UiManager.GetInst().ivList[a].info[0])) {
                    for(int c = 0 ; c <TableManager.GetInst().iiList[b].op.GetLength(0); c++) {
                        //중첩할 경우 최소 10퍼는 깎이도록 만든다.
                        if(TableManager.GetInst().iiList[b].op[c].Length>0) {
                            tempValue[c] += DataConverter.GetInst().d_float(TableManager.GetInst().iiList[b].op[c])*GameManager.GetInst().dupPanelty[ccount[a]];
                        }
                    }
                }
            }
        }
        // Item sums go into value[2] of every row. Rows from 1 get value[0] as the sum of their
        // non-empty values from index 1, while row 0 keeps value[0] as current health.
        for(int a = 0 ; a <tempValue.GetLength(0); a++) {
            status[a].value[2] = DataConverter.GetInst().e(tempValue[a]);
            if(a>0) {
                float tempf = 0.0f;
                for(int b = 1 ; b <status[a].value.GetLength(0); b++) {
                    if(status[a].value[b].Length>0) {
                        tempf+= DataConverter.GetInst().d_float(status[a].value[b]);
                    }
                }
                status[a].value[0] =DataConverter.GetInst().e(tempf);
            }
        }
    }
    /// <summary>
    /// Maximum health is the sum of health's non-empty values from index 1, so a base of 800, items
    /// of 200 and 50 from UiManager give 1050.
    /// </summary>
    public string max_value0() {
        float temp0 = 0f;
        for(int a = 1 ; a<status[0].value.GetLength(0); a++) {
            if(status[0].value[a].Length>0) {
                temp0 += DataConverter.GetInst().d_float(status[0].value[a]);
            }
        }
        return DataConverter.GetInst().e(temp0);
    }

    //명중 수치 확인
    public bool apply3() {
        // Rolls a random float from 0 to 100 and succeeds when status[3] is above it: 25 succeeds
        // about a quarter of the time, and 0 never does.
        bool temp = false;
        float ftemp = UnityEngine.Random.Range(0,100f); //0.0~99.9
        if(DataConverter.GetInst().d_float(status[3].value[0])>ftemp) {
            temp = true;
        }
        return temp;
    }
    //상태이상 체크
    public string bfCheck(bf_type value) {
        // Returns the value of the last entry of the given type, or empty when there is none;
        // callers test Length to know whether the buff is present.
        string temp = string.Empty;
        for(int a = 0 ; a <bfList.Count; a++) {
            if(bfList[a]==value) {
                temp= bfValueList[a];
            }
        }
        return temp;
    }
    /// <summary>
    /// Walks backward so that removing an entry does not shift entries not yet checked; all three
    /// lists lose the same index.
    /// </summary>
    public void bfRemove(bf_type value) {
        for(int a = bfList.Count-1 ; a >= 0; a--) {
            if(bfList[a]==value) {
                bfList.RemoveAt(a);
                bfTimeList.RemoveAt(a);
                bfValueList.RemoveAt(a);
            }
        }
    }
    /// <summary>
    /// Attack plus any type_ai value as a flat bonus.
    /// </summary>
    public string cur_d() {
        string sTemp = status[1].value[0];
        string temp = bfCheck(bf_type.type_ai);
        if(temp.Length>0) {
            sTemp = DataConverter.GetInst().e(DataConverter.GetInst().d_float(sTemp)+DataConverter.GetInst().d_float(temp));
        }
        return sTemp;
    }
    /// <summary>
    /// Attack raised by any type_c15_s3 value as a percent, so 100 with 30 gives 130.
    /// </summary>
    public string cur_d2() {
        string sTemp = status[1].value[0];
        string temp = bfCheck(bf_type.type_c15_s3);
        if(temp.Length>0) {
            sTemp = DataConverter.GetInst().e(DataConverter.GetInst().d_float(sTemp)*(1+ DataConverter.GetInst().d_float(temp)*0.01f));
        }
        return sTemp;
    }
    

    /// <summary>
    /// Finds the pickup by its exact root position; the first claim to arrive sets crOwner, so a
    /// later claim for the same pickup finds it owned and does nothing. Only the claimer's client
    /// adds crValue to its count.
    /// </summary>
    [PunRPC]
    void SendCRGet(string value,float x,float y ,float z ,float x2,float y2,float z2,PhotonMessageInfo info) {
        for(int a = 0 ; a<GameManager.GetInst().crList.GetLength(0); a++) {
            if(GameManager.GetInst().crList[a].transform.position==new Vector3(x,y,z) && GameManager.GetInst().crList[a].crOwner.Length==0) {
                GameManager.GetInst().crList[a].crOwner = value;
                GameManager.GetInst().crList[a].gameObject.active = false;
                
                GameObject tempObj = GameManager.GetInst().cgpPool.NewItem(GameManager.GetInst().crGetParticle);
                tempObj.transform.position = new Vector3(x2,y2+2.2f,z);
                StartCoroutine(GameManager.GetInst().falseObj(tempObj));

                //자신비교
                if(value.Equals(PhotonNetwork.playerName)) {
                    SendCRFunc(GameManager.GetInst().crList[a].crValue);
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4],transform.position,1);
                }
            }
        }
    }

    /// <summary>
    /// Adds value to GameInfo[2] and broadcasts the new total; an empty value is ignored.
    /// </summary>
    public void SendCRFunc(string value) {
        if(value.Length==0)
            return;

        GameInfo[2] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(GameInfo[2])+DataConverter.GetInst().d_float(value));
        photonView.RPC("SendCR",PhotonTargets.All,GameInfo[2]);
    }
    /// <summary>
    /// Receivers store the total, zero when empty, then zero updateScore0Time and refresh the
    /// scores.
    /// </summary>
    [PunRPC]
    void SendCR(string value, PhotonMessageInfo info) {
        if(value.Length!=0) {
            GameInfo[2] =value;
        }else{
            GameInfo[2] =DataConverter.GetInst().e("0");
        }
        GameManager.GetInst().updateScore0Time =0;
        GameManager.GetInst().updateScore0();
    }
    /// <summary>
    /// Only during play. From the reward path this runs on the victim's copy, so drops use the
    /// victim's count: a count of 3 sends three SendCRCreate calls within 0.25 units of the victim,
    /// then subtracts 3 through SendCRFunc. The local player's view id is stored so it can pick up
    /// at once, while others wait five seconds.
    /// </summary>
    public void SendCRCreateFunc() {
        if(GameManager.GetInst().roomState!=roomState.Playing)
            return;
        
        int CR = DataConverter.GetInst().d_int(GameInfo[2]);
        if(CR>0) {
            for(int a = 0 ; a < CR; a++) {
                photonView.RPC("SendCRCreate",PhotonTargets.All,
                transform.position.x+UnityEngine.Random.Range(-0.25f,0.25f)
                ,transform.position.y
                ,transform.position.z+UnityEngine.Random.Range(-0.25f,0.25f)
                ,UnityEngine.Random.Range(0f,360f)
                ,2
                ,UnityEngine.Random.Range(1,6)
                ,PhotonNetwork.time+5,  
                GameManager.GetInst().LocalPlayerController.view.viewID
                );
            }
            SendCRFunc(DataConverter.GetInst().e( Convert.ToSingle(CR)*-1));
        }
    }
    /// <summary>
    /// Reuses the first inactive pool slot, lifted 0.02 above the given height; if every slot is
    /// active the drop is not shown.
    /// </summary>
    [PunRPC]
    void SendCRCreate(float x, float y , float z, float rot,int cr,int anim, double time ,int owner,PhotonMessageInfo info) {
        bool temp = false;
        for(int a = 0 ; a<GameManager.GetInst().crList.GetLength(0); a++) {
            if(!temp && !GameManager.GetInst().crList[a].gameObject.active) {
                GameManager.GetInst().crList[a].transform.position = new Vector3(x,y+0.02f,z);
                GameManager.GetInst().crList[a].transform.rotation =Quaternion.Euler(0,rot,0);
                GameManager.GetInst().crList[a].gameObject.active = true;
                GameManager.GetInst().crList[a].crOwner = string.Empty;
                GameManager.GetInst().crList[a].getTime = time;
                GameManager.GetInst().crList[a].getid = owner;
                StartCoroutine(GameManager.GetInst().crList[a].createCR(cr,anim));
                temp = true;
            }
        }
    }


    /// <summary>
    /// Broadcasts UiManager.info[5] as this player's LP value.
    /// </summary>
    public void SendLPFunc() {
        photonView.RPC("SendLP",PhotonTargets.All,UiManager.GetInst().info[5]);
    }

    /// <summary>
    /// An empty value leaves GameInfo[3] as it was.
    /// </summary>
    [PunRPC]
    void SendLP(string value,  PhotonMessageInfo info) {
        if(value.Length!=0) {
            GameInfo[3] =value;
        }
        GameManager.GetInst().updateScore0();
    }


    //해당 pos 근접 타겟 탐색 메소드
    public Transform targetSearch(float value) {
        // Finds the nearest target within reach plus 0.4, searching colliders within three more
        // units and measuring horizontal distance. During play, enemy players (team none or a
        // different team, not the local owner's own) are preferred; objects are picked only while
        // no player is chosen. A wall hit by a ray at y 0 rules a target out, and reach 1.6 gives
        // 2.0 with a search radius of 5.
        value += 0.4f; //공격시 도달하는 곳까지 더해 준다.
        Transform ctemp = null;
        float lengthTemp = Mathf.Infinity;
        Collider[] mySphere = Physics.OverlapSphere(this.transform.position,value+3);
        foreach(var col in mySphere) {
            if(col.transform.tag=="player" || col.transform.tag=="Object") {
                float tempDistance = Vector3.Distance(new Vector3(transform.position.x,0,transform.position.z),new Vector3(col.transform.position.x,0,col.transform.position.z));
                if(tempDistance <=value && tempDistance<lengthTemp) {
                    if(col.transform.tag=="player" && !col.transform.GetComponent<PlayerController>().view.isMine && GameManager.GetInst().roomState ==roomState.Playing) {
                        if(col.transform.GetComponent<PlayerController>().team==TeamSide.none || team !=col.transform.GetComponent<PlayerController>().team ) {
                            bool raCheck = false;
                            Vector3 rStart = transform.position;
                            rStart.y = 0;
                            Vector3 rEnd = col.transform.position;
                            rEnd.y = 0;
                            if(Physics.Raycast(rStart,rEnd-rStart, out hit,Vector3.Distance(rStart,rEnd))) {
                                if(hit.transform.CompareTag("wall")) {
                                    raCheck=true;//이 경우는 벽이 가로 막힘.
                                }
                            }
                            if(!raCheck){
                                lengthTemp = Vector3.Distance(transform.position,col.transform.position);
                                ctemp = col.transform; 
                            }                        
                            continue;
                        }
                    }
                    //몹들 탐색
                    if(col.transform.tag=="Object") {
                        if(ctemp==null || ctemp !=null && ctemp.tag !="player") {
                            bool raCheck = false;
                            Vector3 rStart = transform.position;
                            rStart.y = 0;
                            Vector3 rEnd = col.transform.position;
                            rEnd.y = 0;
                            if(Physics.Raycast(rStart,rEnd-rStart, out hit,Vector3.Distance(rStart,rEnd))) {
                                if(hit.transform.CompareTag("wall")) {
                                    raCheck=true;//이 경우는 벽이 가로 막힘.
                                }
                            }
                            if(!raCheck){
                                lengthTemp = Vector3.Distance(transform.position,col.transform.position);
                                ctemp = col.transform; 
                            }
                        }
                    }
                }
            }
        }
        return ctemp;
    }

    //n번째 스킬 쿨타임 갱신
    public void skillCool(int i) {
        // Does nothing without a local controller or at skill level 0. The factor is 1 minus
        // cooldown stat over 100, floored at 0.6, so 25 gives 0.75 and 50 gives 0.6; effect part 0
        // subtracts another 0.15. A table time of 10 with 0.75 and that effect gives 10 times 0.6,
        // a 6 second cooldown.
        if(GameManager.GetInst().LocalPlayerController==null || DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i])<=0)
            return;
        
        double cd = 1;
        if(DataConverter.GetInst().d_double(status[7].value[0])>0) {
            cd = 1- DataConverter.GetInst().d_double(status[7].value[0])/100;
            if(cd<0.6f)
                cd=0.6;
        }

        int skillTempIndex = i;
        string[] sTemp =  Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[skillTempIndex]),",");
        double timeTemp = 0;
        if(sTemp.GetLength(0)>1) {
            timeTemp = Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[skillTempIndex]),",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[skillTempIndex])-1]);
        }else{
            timeTemp = Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[skillTempIndex]),",")[0]);
        }
        float buffReduction = 0;
        if(effectTemp!=null && effectTemp.pObj[0].active) {
            buffReduction = 0.15f;
        }
        skill[skillTempIndex].sTImer = PhotonNetwork.time + timeTemp*(cd-buffReduction);
    }
    /// <summary>
    /// Sends the second "_"-separated piece of the value UiManager.csTemp reads as through
    /// d_string.
    /// </summary>
    public void skinSync() {
        string[] tempValue = Regex.Split(DataConverter.GetInst().d_string(UiManager.GetInst().csTemp),"_");
        photonView.RPC("SendSkin",PhotonTargets.All,tempValue[1]);
    }
    [PunRPC]
    void SendSkin(string value,PhotonMessageInfo info) {
        PlayerInfo[4] = value;
    }

    /// <summary>
    /// Stores the owner's ping and refreshes the scores on every copy.
    /// </summary>
    [PunRPC]
    void SendPing(string ping, PhotonMessageInfo info) {
        PlayerInfo[5] = ping;
        GameManager.GetInst().updateScore0();
    }
    /// <summary>
    /// Casts the int back to TeamSide, 1 for green and 2 for red as Update sends them.
    /// </summary>
    [PunRPC]
    void SendTeam(int teamIndex,PhotonMessageInfo info) {
        this.team = (TeamSide)teamIndex;
    }
    [PunRPC]
    void SendK(string value,PhotonMessageInfo info) {
        GameInfo[4] = value;
    }
    [PunRPC]
    void SendD(string value,PhotonMessageInfo info) {
        GameInfo[5] = value;
    }
    /// <summary>
    /// Passes killer name and character, victim name and character, killer team and streak to the
    /// kill log on every client.
    /// </summary>
    [PunRPC]
    void Sendkl(string value1, string value2, string value3,string value4, int team,string count, PhotonMessageInfo info) {
        KillLog.GetInst().setLog(value1,value2,value3,value4,(TeamSide)team,count);
    }

    /// <summary>
    /// Starts a potion buff lasting ten seconds, during which Update heals 50 once a second.
    /// </summary>
    public void position_excute() {
        photonView.RPC("postion",PhotonTargets.All,PhotonNetwork.time+10);
    }
    /// <summary>
    /// Only the owner keeps the buff entry, since only the owner's Update acts on it.
    /// </summary>
    [PunRPC]
    void postion(double value, PhotonMessageInfo info) {
        if(view.isMine) {
            bfList.Add(bf_type.type_hp_0);
            bfTimeList.Add(value);
            bfValueList.Add("0");
        }
    }
    /// <summary>
    /// Adds a buff entry when bfCheck finds none of that type, and otherwise moves the expiry of
    /// the matching entries to time. The effect object comes from mbPool once and is parented to
    /// this character; type 20 turns on its first part and type 21 its second.
    /// </summary>
    [PunRPC]
    void SendMBuff(int type, double time,PhotonMessageInfo info) {
        if(bfCheck((bf_type)type).Length==0) {
            bfList.Add((bf_type)type);
            bfTimeList.Add(time);
            bfValueList.Add(DataConverter.GetInst().e("0"));
            //이펙트 생성
            if(effectTemp==null) {
                GameObject tempMbObj = mbPool.NewItem(mbObj);
                tempMbObj.transform.parent = this.transform;
                tempMbObj.transform.localPosition = Vector3.zero;
                effectTemp = tempMbObj.GetComponent<bf_effect>();
                effectTemp.pObj[0].active = false;
                effectTemp.pObj[1].active = false;
                effectTemp.pObj[2].active = false;
                if(type==20) {
                    effectTemp.pObj[0].active = true;
                }else if(type == 21) {
                    effectTemp.pObj[1].active = true;
                }
            }else{
                if(type==20){
                    effectTemp.pObj[0].active = true;
                }else if(type == 21) {
                    effectTemp.pObj[1].active = true;
                }
            }
        }else{
            for(int a = 0 ; a<bfList.Count; a++) {
                if((int)bfList[a]==type) {
                    bfTimeList[a] = time;
                }
            }
        }
    }


    /// <summary>
    /// Pool and prefab for the buff effect object that SendMBuff attaches to this character.
    /// </summary>
    public MemoryPool mbPool = new MemoryPool();
    public GameObject mbObj;
    /// <summary>
    /// Set by SendMBuff; its parts are read by SendHitFunc for the extra 20 damage and by skillCool
    /// for the 0.15 cut.
    /// </summary>
    public bf_effect effectTemp;

    /// <summary>
    /// One stat row; the index meanings are described at the status field.
    /// </summary>
    [Serializable]
    public class Status {
        public string[] value;
    }
    /// <summary>
    /// Names and amounts of hits taken, appended in SendHit in the same order.
    /// </summary>
    [Serializable]
    public class Record {
        public List<string> Names = new List<string>();
        public List<string> Amounts = new List<string>();
    }
    /// <summary>
    /// sTime is stored through e and read with d_double; sTImer is an absolute PhotonNetwork.time.
    /// </summary>
    [Serializable]
    public class Skill {
        public string sTime;
        public double sTImer;
    }
    /// <summary>
    /// Reward amounts stored through e by Start: list[0] points and list[1] XP.
    /// </summary>
    [Serializable]
    public class Reward {
        public string[] list;
    }
}
