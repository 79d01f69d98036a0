/*
 * Drives one networked mob under Photon. Each frame Update does one of three things: it parks the
 * mob outside a room, runs a death-and-revive cycle once its health bar is empty, or runs a
 * chase-and-attack routine for its mType while it is alive. Stats are kept as strings in status
 * rows, and every read goes through DataConverter; statusSync packs them into two delimited
 * strings, and other clients unpack these in Sendi0 and Sendi1. A hit goes from SendHitFunc to the
 * SendHit RPC, which is applied only on the sending client and then fans out SendDeadInfo,
 * SendHitInfo and SendTargetInfo. The player held in controller sends position and attack RPCs
 * every 0.3 s, and controller lapses 3 s after the last of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Update reads bar_hp with no null check, so Start must have run createBar before the first frame.
/// </summary>
public class MobController : Photon.MonoBehaviour {
	/// <summary>
	/// In row 0, value[0] is current health and value[1] is the cap that SendHeal clamps to and
	/// update0 divides by. Row 1's value[0] is the damage delayAttack deals, and row 2's value[0]
	/// is the defence used in SendHitFunc.
	/// </summary>
	[System.Serializable]
	public class Status {
		public string[] value;
	}

	/// <summary>
	/// Parallel lists filled by SendHit. Each applied hit adds the attacker's name and the damage
	/// string at the same index.
	/// </summary>
	[System.Serializable]
	public class Record {
		public System.Collections.Generic.List<string> AttackerNames = new System.Collections.Generic.List<string>();
		public System.Collections.Generic.List<string> AttackValues = new System.Collections.Generic.List<string>();
	}

	/// <summary>
	/// list[0] is the points reward and list[1] the XP reward. Start replaces every entry with its
	/// DataConverter e form, so they are read back through d_float or d_string.
	/// </summary>
	[System.Serializable]
	public class Reward {
		public string[] list;
	}

    public string mName;

    public MobType mType;

    /// <summary>
    /// Row 0 travels in Sendi0 and rows 1 onward travel together in Sendi1.
    /// </summary>
    public Status[] status;

    public AudioSource effectSound;
	public double esTimer;

    public Reward RewardData;

    public GameObject target;
	public double targetTimer;

    public GameObject barObj;
    public GameObject barPosition;
    public UIProgressBar bar_hp;

    public Rigidbody rigid;
    public Animator anim;
    /// <summary>
    /// state is pushed to the Animator "State" parameter: 1 while walking toward currentPos, 0 when
    /// stopped and 99 while dead. stateTemp holds the last value sent, so the parameter is set only
    /// when it changes.
    /// </summary>
    public int state, stateTemp;

    public float mSpeed = 0.8f;
	/// <summary>
	/// Counts down once play starts. Until it reaches zero, Sendi0 delays the health-bar refresh by
	/// a second.
	/// </summary>
	float uiTime = 1f;

	public PhotonView view;

	public GameObject skin;
    public GameObject shadow;

    /// <summary>
    /// Set when this client's hit drops health to zero or below; cleared on revive.
    /// </summary>
    public  bool deadsw = false;

    public CapsuleCollider colliderTemp;

    /// <summary>
    /// The PhotonNetwork.time at which the dead mob revives, set by SendDeadInfo to the kill time
    /// plus 60. Zero means no revive is pending.
    /// </summary>
    public double dTime;

    public float aTime;

	/// <summary>
	/// Spawn point captured in Start. It is the parking spot, the origin of the 7-unit leash, and
	/// where the mob is held whenever controller is null.
	/// </summary>
	public Vector3 initPos;

    public ParticleSystem deathParticle;

	public Record[] record;

	public GameObject rootObj;

	public bool CcBlocked;

	public float[] range;
	public double hcTimer;

	public bool resetsw;

	/// <summary>
	/// SendTargetInfo accepts a new controller only if its request time is earlier than this value.
	/// It is reset to +infinity outside a room.
	/// </summary>
	public double currentTargetTime = double.PositiveInfinity;
	/// <summary>
	/// Last x/z received through SendSync_pos, with y at 0. Vector3.zero means no position has
	/// arrived yet.
	/// </summary>
	public Vector3 currentPos = Vector3.zero;

	/// <summary>
	/// End times on the PhotonNetwork clock set by Sendcc. Index 0 is used by kinds 1, 4, 7 and 8,
	/// index 1 by kind 2, index 2 by kind 5 and index 3 by kind 6.
	/// </summary>
	public double[] ccTimer;

	public int CrIndex;

	public NavMeshAgent agent;

	public GameObject gObjcoin;

	/// <summary>
	/// When true, the mob is matched to a gate entry in mg_gate, shows gObjcoin while alive, is
	/// never parked at y 9999, ignores crowd control, and drops an item through SendCRCreateFunc on
	/// a kill.
	/// </summary>
	public bool GATESW = false;

	public GameObject[] addObj;

	/// <summary>
	/// Seconds the health bar stays shown; SendHitFunc sets it to 5 after each hit this client
	/// sends.
	/// </summary>
	public float hpbar_timer = 0f;

	public List<int> viewidTemp = new List<int>();
	public List<string> senderTemp = new List<string>();
	public List<double> storeTimeTemp = new List<double>();

	/// <summary>
	/// The bar is parented under the camera's UI object rather than under the mob, so it has to be
	/// hidden here explicitly.
	/// </summary>
	private void OnDestroy () {
		if (bar_hp != null) {
			bar_hp.gameObject.active = false;
		}
	}

	/// <summary>
	/// Components are cached first because createBar renames view. RewardData and status entries
	/// are then replaced by their e form.
	/// </summary>
	private void Start () {
		rigid = transform.GetComponent<Rigidbody> ();
		anim = transform.GetComponent<Animator> ();
		view = transform.GetComponent<PhotonView> ();
		initPos = transform.position;

		ccTimer = new double[4];

		for(int n=0; n<RewardData.list.GetLength(0); n++){
			RewardData.list[n] = DataConverter.GetInst().e(RewardData.list[n]);
		}

		// Faces a random point up to 9999 units away on x and z at the mob's own height, giving
		// each mob a random starting heading.
		Vector3 relativePos = new Vector3 (Random.Range (-9999, 9999), transform.position.y, Random.Range (-9999, 9999));
		transform.LookAt (relativePos);

		createBar ();

		for(int n=0; n<status.GetLength(0); n++){
			for(int m=0; m<status[n].value.GetLength(0); m++){
				status[n].value[m] = DataConverter.GetInst().e(status[n].value[m]);
			}
		}
	}

	/// <summary>
	/// Row 0's values joined by unit[0] go out through Sendi0. The remaining rows are each joined
	/// by unit[0] and separated from one another by unit[1], then go out through Sendi1. For
	/// example, rows [a,b],[c,d],[e] produce a+u0+b and c+u0+d+u1+e. The sender also receives both
	/// RPCs but skips overwriting its own values.
	/// </summary>
	public void statusSync(){
		string temp0 = status[0].value[0];
		for(int n=1; n<status[0].value.GetLength(0); n++){
			temp0 = temp0+DataConverter.GetInst().unit[0]+status[0].value[n];
		}

		photonView.RPC("Sendi0", PhotonTargets.All, temp0);

		string temp1 = string.Empty;
		for(int n=1; n<status.GetLength(0); n++){
			temp1 += status[n].value[0];
			for(int m=1; m<status[n].value.GetLength(0); m++){
				temp1 = temp1+DataConverter.GetInst().unit[0]+status[n].value[m];
			}

			// unit[1] is placed only between rows, so splitting the string yields exactly
			// status.Length-1 pieces.
			if(n+1<status.GetLength(0)){
				temp1 += DataConverter.GetInst().unit[1];
			}
		}

		photonView.RPC("Sendi1", PhotonTargets.All, temp1);
	}

	/// <summary>
	/// UIFollowTarget projects barPosition from the game camera into the UI camera so the bar
	/// tracks the mob. Child 1's label shows mName. The bar starts hidden, and Update shows it
	/// while hpbar_timer is above zero.
	/// </summary>
	private void createBar () {
		GameObject tObj = (GameObject) GameObject.Instantiate(barObj, Vector3.zero, Quaternion.identity);
		bar_hp = tObj.GetComponent<UIProgressBar>();

		tObj.transform.parent = CameraController.GetInst().testObj.transform;
		tObj.transform.localPosition = Vector3.zero;
		tObj.transform.localScale = new Vector3 (1f, 1f, 1f);

		UIFollowTarget uFT = tObj.GetComponent<UIFollowTarget>();
		uFT.target = barPosition.transform;
		uFT.gameCamera = GameManager.GetInst().cameraObj[0];
		uFT.uiCamera = GameManager.GetInst().cameraObj[1];

		tObj.transform.GetChild(1).GetComponent<UILabel>().text = mName;

		// Setting a component's name renames its GameObject, so the mob's object takes mName.
		view.name = mName;

		bar_hp.gameObject.SetActive (false);
	}

	/// <summary>
	/// Called by the owner from OnJoinedRoom to push the starting stats to every client.
	/// </summary>
	private void initi () {
		statusSync ();
	}

    private void Update () {
		if (anim != null && state != stateTemp) {
			stateTemp = state;
			if(anim != null){
				anim.SetInteger ("State", state);
			}
		}

		// Resets timers, target data, state and the bar so the mob starts fresh in the next room.
		// Non-gate mobs are lifted to y 9999 above their spawn point.
		if (PhotonNetwork.room == null){ // room에 입장하지 않은 상태 (로비, 룸 선택 등)
			resetsw = false;

			if(!GATESW){
				transform.position = new Vector3 (initPos.x, 9999f, initPos.z);
			}

			for(int n=0; n<ccTimer.GetLength(0); n++){
				ccTimer[n] = 0;
			}

			hcTimer = 0;
			dTime = 0;

			currentTargetTime = double.PositiveInfinity;
			currentPos = Vector3.zero;

			controllderTimer = 0;

			state = 0;
			bar_hp.value = 1f;

			return;
		} else if (GameManager.GetInst().roomState == roomState.joining) { // room에 입장한 상태
			if(!GATESW){
				transform.position = new Vector3 (initPos.x, 9999f, initPos.z);
			}
		} else {
			// Pulls a mob that has sunk below -0.1 back up to ground level.
			if(transform.position.y < -0.1f && !GATESW){
				transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
			}
			
			if(uiTime > 0f){
				uiTime -= Time.deltaTime;
			}

			// The dead branch runs when the bar is empty or state is already 99. The
			// colliderTemp.enabled guard makes the collider, physics and shadow teardown run only
			// once per death.
			if(bar_hp.value <= 0f || state == 99){
				if (transform.position.y > 0f) {
					transform.position = new Vector3 (transform.position.x, 0f, transform.position.z);
				}

				if(GATESW){
					gObjcoin.active = false;
				}
				controller = null;

				if(colliderTemp.enabled){
					colliderTemp.enabled = false;
					rigid.isKinematic = true;
					shadow.gameObject.active = false;

					for(int n=0; n<addObj.GetLength(0); n++){
						addObj[n].active = false;
					}
				}

				state = 99;

				// Hides the gPosObj marker at the same index as the gObj entry that is this mob's
				// parent.
				for(int n=0; n<mg_gate.GetInst().gObj.GetLength(0); n++){
					if(mg_gate.GetInst().gObj[n] == transform.parent.gameObject){
						mg_gate.GetInst().gPosObj[n].gameObject.active = false;
					}
				}

				// After dTime passes (60 s after the kill), this client broadcasts a heal of
				// e("999999"). The sender clamps it to the cap, and every other client treats it
				// as the revive signal in SendHeal.
				if(dTime > 0 && PhotonNetwork.time >= dTime){
					dTime = 0f;

					state = 0;
					SendHealFunc(view.viewID, DataConverter.GetInst().e("999999"));

					deadsw = false;
				}
			} else {
				// Re-enables the collider, physics, shadow and addObj on every frame while alive,
				// then runs the behaviour for mType. type_1 and type_2 share type_1_func.
				if(GATESW){
					gObjcoin.active = true;
				}

				colliderTemp.enabled = true;
				rigid.isKinematic = false;
				shadow.gameObject.active = true;

				for(int n=0; n<addObj.GetLength(0); n++){
					addObj[n].active = true;
				}

				if(mType == MobType.type_0){
					type_0_func ();
				} else if(mType == MobType.type_1 || mType == MobType.type_2) {
					type_1_func ();
				}

				// Keeps the bar visible for hpbar_timer seconds after a hit, then hides it.
				if(hpbar_timer > 0f){
					hpbar_timer -= Time.deltaTime;

					if(bar_hp != null && !bar_hp.gameObject.GetActive()){
						bar_hp.gameObject.SetActive (true);
					}
				} else {
					if(bar_hp != null && bar_hp.gameObject.GetActive()){
						bar_hp.gameObject.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Transform of the player steering this mob. Only that player's client sends the mob's move
	/// and attack RPCs.
	/// </summary>
	public Transform controller;

	/// <summary>
	/// Next time the controlling client may send again, giving a 0.3 s throttle.
	/// </summary>
	public double controllderTimer = 0;
	/// <summary>
	/// controller is cleared once time passes this value. SendSync_pos, SendSync_hit and a
	/// positive-id SendTargetInfo each push it 3 s ahead.
	/// </summary>
	public double resetControllerTimer = 0f;
	/// <summary>
	/// Earliest time of the next attack.
	/// </summary>
	public double attackTimer;
	
	#region type_0
	/// <summary>
	/// First, every client walks the mob toward currentPos at 1.7 units/s while it is 1.1 or more
	/// away and not in the attack state. Then the controlling client, if its player's health is
	/// above zero, either repositions or attacks. It repositions when no position has been set yet
	/// or it is 1.2 or more from currentPos: it releases the mob if that is over 7 from initPos,
	/// otherwise it sends its own position. Closer in, it attacks once per 1.0 s, with damage
	/// applied 0.3 s later. For example, a mob dragged 8 units from its spawn is released and
	/// returns home.
	/// </summary>
	public void type_0_func () {
		int st = 999; // move status

			if(st == 999 && currentPos != initPos){
				if(Vector3.Distance(new Vector3(currentPos.x, 0f, currentPos.z), new Vector3(transform.position.x, 0f, transform.position.z)) >= 1.1f){
					if(anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.attack")){
						transform.LookAt(new Vector3(currentPos.x, transform.position.y, currentPos.z));
						transform.Translate(Vector3.forward * 1.7f * Time.deltaTime);

						state = 1;
					}
				} else {
					state = 0;
				}
			}

			if(controller != null){
				if(controller == GameManager.GetInst().player.transform && PhotonNetwork.time > controllderTimer){
					controllderTimer = PhotonNetwork.time + 0.3f;

					if(DataConverter.GetInst().d_float(GameManager.GetInst().LocalPlayerController.status[0].value[0]) > 0){
						// The 1.1 stop radius lies inside the 1.2 resend radius, so a mob that has
						// stopped near currentPos drops into the attack branch instead of
						// resending.
						if(currentPos == Vector3.zero || Vector3.Distance(new Vector3(currentPos.x, 0f, currentPos.z), new Vector3(transform.position.x, 0f, transform.position.z)) >= 1.2f){
							if(Vector3.Distance(new Vector3(transform.position.x, 0f, transform.position.z), new Vector3(initPos.x, 0f, initPos.z)) > 7f){
								photonView.RPC("SendTargetInfo", PhotonTargets.All, 0, PhotonNetwork.time);
							} else {
								photonView.RPC("SendSync_pos", PhotonTargets.All, controller.position.x, controller.position.z);
							}
						} else {
							if(st == 999 && PhotonNetwork.time > attackTimer){
								attackTimer = PhotonNetwork.time+1.0;
								Invoke ("delayAttack", 0.3f);
								photonView.RPC("SendSync_hit", PhotonTargets.All);
							}

							photonView.RPC("SendSync_pos", PhotonTargets.All, controller.position.x, controller.position.z);
						}
					} else {
						photonView.RPC("SendTargetInfo", PhotonTargets.All, 0, PhotonNetwork.time);
					}
				}

				// Runs on every client, so all clients drop controller together when no RPC has
				// refreshed the timer for 3 s.
				if(PhotonNetwork.time > resetControllerTimer){
					controller = null;
				}
			} else if(controller == null){
				// With no controller, the mob is held at its spawn point and set to idle on every
				// frame.
				transform.position = initPos;
				state = 0;
			}
	}
	#endregion
	#region type_1,2
	/// <summary>
	/// Same flow as type_0_func, but attacks come every 1.5 s and damage lands 0.6 s after
	/// SendSync_hit.
	/// </summary>
	public void type_1_func () {
		int st = 999; // move status
		
		if(st == 999 && currentPos != initPos){
			if(Vector3.Distance(new Vector3(currentPos.x, 0f, currentPos.z), new Vector3(transform.position.x, 0f, transform.position.z)) >= 1.1f){
				if(anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.attack")){
					transform.LookAt(new Vector3(currentPos.x, transform.position.y, currentPos.z));
					transform.Translate(Vector3.forward * 1.7f * Time.deltaTime);
					
					state = 1;
				}
			} else {
				state = 0;
			}
		}
		
		if(controller != null){
			if(controller == GameManager.GetInst().player.transform && PhotonNetwork.time > controllderTimer){
				controllderTimer = PhotonNetwork.time+0.3f;
				
				if(DataConverter.GetInst().d_float(GameManager.GetInst().LocalPlayerController.status[0].value[0]) > 0){
					if(currentPos == Vector3.zero || Vector3.Distance(new Vector3(currentPos.x, 0f, currentPos.z), new Vector3(transform.position.x, 0f, transform.position.z)) >= 1.2f){
						if(Vector3.Distance(new Vector3(transform.position.x, 0f, transform.position.z), new Vector3(initPos.x, 0f, initPos.z)) > 7f){
							photonView.RPC("SendTargetInfo", PhotonTargets.All, 0, PhotonNetwork.time);
						} else {
							photonView.RPC("SendSync_pos", PhotonTargets.All, controller.position.x, controller.position.z);
						}
					} else {
						if(st == 999 && PhotonNetwork.time > attackTimer){
							attackTimer = PhotonNetwork.time+1.5;
							Invoke ("delayAttack", 0.6f);
							photonView.RPC("SendSync_hit", PhotonTargets.All);
						}
						
						photonView.RPC("SendSync_pos", PhotonTargets.All, controller.position.x, controller.position.z);
					}
				} else {
					photonView.RPC("SendTargetInfo", PhotonTargets.All, 0, PhotonNetwork.time);
				}
			}
			
			if(PhotonNetwork.time > resetControllerTimer){
				controller = null;
			}
		} else if(controller == null){
			transform.position = initPos;
			state = 0;
		}
	}
	#endregion

	/// <summary>
	/// Runs through Invoke on the controlling client and hits the local player for
	/// status[1].value[0]. It fires 0.3 or 0.6 s after SendSync_hit starts the attack animation.
	/// </summary>
	void delayAttack () {
		GameManager.GetInst().LocalPlayerController.SendHitFunc(GameManager.GetInst().LocalPlayerController.view.viewID, status[1].value[0], 0, false);
	}

	/// <summary>
	/// Every receiver updates currentPos with y at 0 and keeps controller alive for another 3 s.
	/// </summary>
	[PunRPC]
	void SendSync_pos (float x, float z, PhotonMessageInfo info) {
		currentPos = new Vector3(x, 0, z);
		resetControllerTimer = PhotonNetwork.time+3;
	}

	/// <summary>
	/// Starting the attack state also pauses walking, because the move step is skipped while that
	/// state is current.
	/// </summary>
	[PunRPC]
	void SendSync_hit (PhotonMessageInfo info) {
		anim.Play ("attack");
		resetControllerTimer = PhotonNetwork.time+3;
	}

	/// <summary>
	/// A positive id chooses the player whose PlayerController view has that viewID, whose owner is
	/// active, and whose request time is earlier than currentTargetTime. An id of 0 releases the
	/// mob: the timer expires at once and pooled effect 11 plays at the mob and at initPos for 1.5
	/// s each, after which the null-controller branch snaps the mob home.
	/// </summary>
	[PunRPC]
	void SendTargetInfo (int id, double time, PhotonMessageInfo info) {
		if(id>0){
			GameObject[] objTemp = GameObject.FindGameObjectsWithTag("player");
			for(int n=0; n<objTemp.GetLength(0); n++){
				if(objTemp[n].GetComponent<PhotonView>().isOwnerActive && objTemp[n].GetComponent<PlayerController>().view.viewID == id && time < currentTargetTime){
					controller = objTemp[n].transform;
				}
			}

			resetControllerTimer = PhotonNetwork.time+3;
		} else {
			controller = null;
			resetControllerTimer = PhotonNetwork.time;

			GameObject tObj = GameManager.GetInst().addPool[11].particleObj.NewItem(GameManager.GetInst().addParticle[11]);
			tObj.transform.position = transform.position;

			StartCoroutine(mpFalse2(tObj, 1.5f, 11));

			tObj = GameManager.GetInst().addPool[11].particleObj.NewItem(GameManager.GetInst().addParticle[11]);
			tObj.transform.position = initPos;

			StartCoroutine(mpFalse2(tObj, 1.5f, 11));
		}
	}

	/// <summary>
	/// Computes damage as raw × 100/(100+defence). For example, 150 against defence 50 gives 100;
	/// adding 20 when the local player's effectTemp.pObj[1] is active gives 120; a3 doubles that to
	/// 240. It returns an empty string if the room is not Playing or the board rule drops the hit;
	/// otherwise it returns the e form it broadcasts.
	/// </summary>
	public string SendHitFunc (int viewid, string value, bool a3) {
		if(GameManager.GetInst().roomState != roomState.Playing){
			return string.Empty;
		}

		float tValue = DataConverter.GetInst().d_float(value) * (100f/(100f+DataConverter.GetInst().d_float(status[2].value[0])));
		float a2 = 0f;
		if(GameManager.GetInst().LocalPlayerController.effectTemp != null && GameManager.GetInst().LocalPlayerController.effectTemp.pObj[1].active){
			a2 = 20f;
		}

		tValue += a2;

		float tTemp = 1f;
		if(a3){
			tTemp = 2f;
		}

		value = DataConverter.GetInst().e(tValue*tTemp);

		bool tBssw = false;		
		// A collider tagged p21_3_board within 0.2 of the mob rejects any hit that would leave
		// health at or below 20% of max_value0. For example, with health 300 and a max of 1000 the
		// floor is 200, so a 120 hit that would leave 180 is dropped.
		Collider[] col = Physics.OverlapSphere(transform.position, 0.2f);
		foreach(Collider tCol in col){
			if(tCol.CompareTag("p21_3_board")){
				tBssw = true;
			}
		}

		if(tBssw){
			float tpr = DataConverter.GetInst().d_float(status[0].value[0]) - tValue*tTemp;
			float crNum = DataConverter.GetInst().d_float(max_value0())*0.2f;
			if(tpr <= crNum){
				return string.Empty;
			}
		}

		photonView.RPC("SendHit", PhotonTargets.All, viewid, value, a3);

		hpbar_timer = 5f;

		return value;
	}

	/// <summary>
	/// Ignored once health is zero or below, or while a revive is pending. Only the client that
	/// sent the hit applies it. It records the hit, lowers health, announces a kill if there is
	/// one, syncs stats, shows the number, and makes the attacker the controller if there is none.
	/// </summary>
	[PunRPC]
	void SendHit (int viewid, string value, bool a3, PhotonMessageInfo info) {
		if(DataConverter.GetInst().d_float(status[0].value[0]) <= 0 || PhotonNetwork.time < dTime){
			return;
		}

		if(info.sender.name.Equals(PhotonNetwork.playerName)){
			record[0].AttackerNames.Add(info.sender.name);
			record[0].AttackValues.Add(value);

			float tValue = DataConverter.GetInst().d_float(value);
			// A single hit removes at most 500 health; an 800 hit counts as 500.
			if(tValue > 500){
				tValue = 500;
			}

			status[0].value[0] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(status[0].value[0]) - tValue);
			if(DataConverter.GetInst().d_float(status[0].value[0]) <= 0){
				photonView.RPC("SendDeadInfo", PhotonTargets.All, viewid, info.sender.name, PhotonNetwork.time+60, PhotonNetwork.time);

				state = 99;
				deadsw = true;
			}
			
			statusSync();
			
			photonView.RPC("SendHitInfo", PhotonTargets.All, viewid, DataConverter.GetInst().d_string(value), a3);

			if(controller == null){
				photonView.RPC("SendTargetInfo", PhotonTargets.All, GameManager.GetInst().LocalPlayerController.view.viewID, PhotonNetwork.time);
			}
		}
	}

	/// <summary>
	/// Acts only when viewid is this mob's view. It floats the number in red for a3 and white
	/// otherwise, and shows pooled hitParticle[0] at rootObj for 1 s.
	/// </summary>
	[PunRPC]
	void SendHitInfo (int viewid, string value, bool a3, PhotonMessageInfo info) {
		if(view.viewID == viewid){
			Color tc = Color.white;
			if(a3){
				tc = Color.red;
			}

			bar_hp.GetComponent<UIFollowTarget>().text.Add(value, tc, 0f);

			GameObject tObj = GameManager.GetInst().pool.NewItem(GameManager.GetInst().hitParticle[0].gameObject);
			tObj.transform.position = rootObj.transform.position;

			StartCoroutine(mpFalse(tObj));
		}
	}

	/// <summary>
	/// Returns a hit particle to GameManager's pool after one second.
	/// </summary>
	IEnumerator mpFalse (GameObject obj) {
		yield return new WaitForSeconds(1f);

		GameManager.GetInst().pool.RemoveItem(obj);
	}

	/// <summary>
	/// Places the addPool[index] particle at rootObj when viewid is this mob's view.
	/// </summary>
	[PunRPC]
	void SendHitParticle (int viewid, int index, float time, PhotonMessageInfo info) {
		if(view.viewID == viewid){
			GameObject tObj = GameManager.GetInst().addPool[index].particleObj.NewItem(GameManager.GetInst().addParticle[index]);
			tObj.transform.position = rootObj.transform.position;
			
			Debug.Log (rootObj.transform.position);
		}
	}

	/// <summary>
	/// Returns an addPool[index] particle to its pool after time seconds.
	/// </summary>
	IEnumerator mpFalse2 (GameObject obj, float time, int index) {
		yield return new WaitForSeconds(time);
		
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}

	/// <summary>
	/// Parallel lists of killer names and kill times from SendDeadInfo. rwFunc picks the earliest
	/// entry, and SendHeal clears both lists.
	/// </summary>
	public List<string> deathOwner = new List<string>();
	public List<double> deathTimeTemp = new List<double>();

	/// <summary>
	/// Every client records the killer. On the killer's client, a matching viewid grants the points
	/// and XP, gives same-team players within 5 units 53% each (rounded, so 100 points gives 53),
	/// applies buff 20 or 21 for 90 s to type_1 or type_2 kills, and drops an item for gate mobs.
	/// dTime then takes the revive time.
	/// </summary>
	[PunRPC]
	void SendDeadInfo (int viewid, string value, double time, double deathTime, PhotonMessageInfo info) {
		deathOwner.Add(value);
		deathTimeTemp.Add(deathTime);

		if(view.viewID == viewid){
			if(value.Equals(PhotonNetwork.playerName)){
				GameManager.GetInst().player.GetComponent<PlayerController>().SendPointFunc(RewardData.list[0]);
				GameManager.GetInst().player.GetComponent<PlayerController>().SendxpFunc(RewardData.list[1]);
				
				msg_mg.GetInst().detail_info("+"+DataConverter.GetInst().d_string(RewardData.list[1])+" XP   +"+DataConverter.GetInst().d_string(RewardData.list[0])+" P", Color.yellow);
				
				AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4], transform.position, 1f);
				
				Collider[] col = Physics.OverlapSphere(transform.position, 5f);
				foreach(Collider c in col){
					if(c.transform.tag == "player" && c.GetComponent<PlayerController>().team == GameManager.GetInst().LocalPlayerController.team && c.gameObject != GameManager.GetInst().player.gameObject){
						float temp0 = Mathf.Round (DataConverter.GetInst().d_float(RewardData.list[0])*0.53f);
						float temp1 = Mathf.Round (DataConverter.GetInst().d_float(RewardData.list[1])*0.53f);
						
						photonView.RPC("SendrwSoundFunc", PhotonTargets.All, c.GetComponent<PlayerController>().view.owner.name, temp0, temp1);
					}
				}

				if(mType == MobType.type_1){
					GameManager.GetInst().LocalPlayerController.photonView.RPC("SendMBuff", PhotonTargets.All, 20, PhotonNetwork.time+90.0);
				} else if (mType == MobType.type_2){
					GameManager.GetInst().LocalPlayerController.photonView.RPC("SendMBuff", PhotonTargets.All, 21, PhotonNetwork.time+90.0);
				}

				if(GATESW){
					SendCRCreateFunc();
				}
			}

			if(GATESW){
				for(int n=0; n<mg_gate.GetInst().gObj.GetLength(0); n++){
					if(mg_gate.GetInst().gObj[n] == transform.parent.gameObject){
						mg_gate.GetInst().gPosObj[n].gameObject.active = false;
					}
				}
			}

			dTime = time;
		}
	}

	/// <summary>
	/// After 0.7 s, picks the deathOwner entry with the smallest deathTimeTemp, so the earliest
	/// reported kill wins. If that killer is the local player, it grants the same rewards as
	/// SendDeadInfo. With no entries, nTemp stays empty and nothing happens.
	/// </summary>
	public IEnumerator rwFunc () {
		yield return new WaitForSeconds(0.7f);

		string nTemp = string.Empty;
		double tTemp = double.PositiveInfinity;
		int indexTemp = 999;

		for(int n=0; n<deathOwner.Count; n++){
			if(tTemp > deathTimeTemp[n]){
				nTemp = deathOwner[n];
				tTemp = deathTimeTemp[n];
				indexTemp = n;
			}
		}

		if(nTemp.Length > 0){
			if(nTemp.Equals(PhotonNetwork.playerName)){
				GameManager.GetInst().player.GetComponent<PlayerController>().SendPointFunc(RewardData.list[0]);
				GameManager.GetInst().player.GetComponent<PlayerController>().SendxpFunc(RewardData.list[1]);
				
				msg_mg.GetInst().detail_info("+"+DataConverter.GetInst().d_string(RewardData.list[1])+" XP   +"+DataConverter.GetInst().d_string(RewardData.list[0])+" P", Color.yellow);
				
				AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4], transform.position, 1f);
				
				Collider[] col = Physics.OverlapSphere(transform.position, 5f);
				foreach(Collider c in col){
					if(c.transform.tag == "player" && c.GetComponent<PlayerController>().team == GameManager.GetInst().LocalPlayerController.team && c.gameObject != GameManager.GetInst().player.gameObject){
						float temp0 = Mathf.Round (DataConverter.GetInst().d_float(RewardData.list[0])*0.53f);
						float temp1 = Mathf.Round (DataConverter.GetInst().d_float(RewardData.list[1])*0.53f);
						
						photonView.RPC("SendrwSoundFunc", PhotonTargets.All, c.GetComponent<PlayerController>().view.owner.name, temp0, temp1);
					}
				}

				if(mType == MobType.type_1){
					GameManager.GetInst().LocalPlayerController.photonView.RPC("SendMBuff", PhotonTargets.All, 20, PhotonNetwork.time+90.0);
				} else if (mType == MobType.type_2){
					GameManager.GetInst().LocalPlayerController.photonView.RPC("SendMBuff", PhotonTargets.All, 21, PhotonNetwork.time+90.0);
				}

				if(GATESW){
					SendCRCreateFunc();
				}
			}
		}
	}

	/// <summary>
	/// Acted on only by the named player. The plain float amounts pass through e before reaching
	/// SendPointFunc and SendxpFunc, matching the form of RewardData entries.
	/// </summary>
	[PunRPC]
	void SendrwSoundFunc (string value1, float value2, float value3, PhotonMessageInfo info) {
		if(value1.Equals(PhotonNetwork.playerName)){
			GameManager.GetInst().player.GetComponent<PlayerController>().SendPointFunc(DataConverter.GetInst().e(value2));
			GameManager.GetInst().player.GetComponent<PlayerController>().SendxpFunc(DataConverter.GetInst().e(value3));
			msg_mg.GetInst().detail_info("+"+value3+" XP   +"+value2+" P", Color.yellow);
			AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[4], GameManager.GetInst().player.transform.position, 1f);
		}
	}

	/// <summary>
	/// value1 indexes effectChar. value2 chooses the "A" list or an "S" list, value3 picks s0 to
	/// s3, and value4 is the clip index.
	/// </summary>
	public void SendHitSoundFunc (int viewid, int value1, string value2, string value3 = "", int value4 = 1) {
		if(GameManager.GetInst().roomState != roomState.Playing){
			return;
		}

		photonView.RPC("SendHitSound", PhotonTargets.All, viewid, value1, value2, value3, value4);
	}

	/// <summary>
	/// Plays the chosen clip at rootObj when viewid is this mob's view; any other value2 or value3
	/// plays nothing.
	/// </summary>
	[PunRPC]
	void SendHitSound (int viewid, int value1, string value2, string value3, int value4, PhotonMessageInfo info) {
		if(view.viewID == viewid){
			Vector3 tVec = rootObj.transform.position;

			if(value2.Equals("A")){
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].a[value4], tVec, 1f);
			} else if(value2.Equals("S")) {
				if(value3.Equals("0")){
					AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s0[value4], tVec, 1f);
				} else if(value3.Equals("1")){
					AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s1[value4], tVec, 1f);
				} else if(value3.Equals("2")){
					AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s2[value4], tVec, 1f);
				} else if(value3.Equals("3")){
					AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[value1].s3[value4], tVec, 1f);
				}
			}
		}
	}

	public void SendHealFunc (int viewid, string value) {
		photonView.RPC("SendHeal", PhotonTargets.All, viewid, value);
	}

	/// <summary>
	/// Every receiver clears the death records. The sending client adds value to health, clamps it
	/// to value[1], syncs, and shows the gate marker again. Other clients act only on the
	/// e("999999") value, which revives the mob by clearing dTime, state and deadsw; they get the
	/// new health through Sendi0.
	/// </summary>
	[PunRPC]
	void SendHeal (int viewid, string value, PhotonMessageInfo info) {
		deathOwner.Clear();
		deathTimeTemp.Clear();

		if(info.sender.name.Equals(PhotonNetwork.playerName)){
			string tValue = DataConverter.GetInst().d_string(value);
			status[0].value[0] = DataConverter.GetInst().e(DataConverter.GetInst().d_float(status[0].value[0]) + DataConverter.GetInst().d_float(value));

			// For example, a dead mob at 0 healed by 999999 with a cap of 1000 is set to exactly
			// 1000.
			if(DataConverter.GetInst().d_float(status[0].value[0]) > DataConverter.GetInst().d_float(status[0].value[1])){
				status[0].value[0] = status[0].value[1];
				tValue = DataConverter.GetInst().d_string(status[0].value[0]);
			}
			
			statusSync();

			if(GATESW){
				for(int n=0; n<mg_gate.GetInst().gObj.GetLength(0); n++){
					if(mg_gate.GetInst().gObj[n] == transform.parent.gameObject){
						mg_gate.GetInst().gPosObj[n].gameObject.active = true;
					}
				}
			}
		} else if(value.Equals(DataConverter.GetInst().e("999999"))){
			dTime = 0f;
			state = 0;
			deadsw = false;

			if(GATESW){
				for(int n=0; n<mg_gate.GetInst().gObj.GetLength(0); n++){
					if(mg_gate.GetInst().gObj[n] == transform.parent.gameObject){
						mg_gate.GetInst().gPosObj[n].gameObject.active = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Schedules resetSkin 0.1 s later when viewid is this mob's view.
	/// </summary>
	[PunRPC]
	void SendHealInfo (int viewid, string value, PhotonMessageInfo info) {
		if(view.viewID == viewid){
			Invoke("resetSkin", 0.1f);
		}
	}

	void resetSkin () {
	}

	/// <summary>
	/// Other clients split the string by unit[0] into status[0]; Regex.Split treats unit[0] as a
	/// pattern, and the piece count must not exceed the row length. The bar refreshes at once, or 1
	/// s later while uiTime is still running.
	/// </summary>
	[PunRPC]
	void Sendi0 (string value, PhotonMessageInfo info) {
		if(!info.sender.name.Equals(PhotonNetwork.playerName)){
			string[] origin = System.Text.RegularExpressions.Regex.Split(value, DataConverter.GetInst().unit[0]);
			for(int n=0; n<origin.GetLength(0); n++){
				status[0].value[n] = origin[n];
			}
		}

		if(uiTime <= 0f){
			update0();
		} else {
			Invoke ("update0", 1f);
		}
	}

	/// <summary>
	/// Reverses statusSync's second string: splitting by unit[1] gives rows, splitting each by
	/// unit[0] gives values, and piece n lands in status[n+1].
	/// </summary>
	[PunRPC]
	void Sendi1 (string value, PhotonMessageInfo info) {
		if(!info.sender.name.Equals(PhotonNetwork.playerName)){
			string[] oriTemp0 = System.Text.RegularExpressions.Regex.Split(value, DataConverter.GetInst().unit[1]);
			for(int n=0; n<oriTemp0.GetLength(0); n++){
				string[] oriTemp1 = System.Text.RegularExpressions.Regex.Split(oriTemp0[n], DataConverter.GetInst().unit[0]);
				for(int m=0; m<oriTemp1.GetLength(0); m++){
					status[n+1].value[m] = oriTemp1[m];
				}
			}
		}
	}

	/// <summary>
	/// Bar fraction is health over cap, so 250/1000 gives 0.25. A value of 0 sends Update into its
	/// dead branch on that client. The refresh is skipped while either string is empty.
	/// </summary>
	private void update0 () {
		if(status[0].value[0].Length > 0 && status[0].value[1].Length > 0){
			bar_hp.value = DataConverter.GetInst().d_float(status[0].value[0]) / DataConverter.GetInst().d_float(status[0].value[1]);
		}
	}

	/// <summary>
	/// Photon callback; only the owner pushes the initial stats.
	/// </summary>
	void OnJoinedRoom () {
		if (view.isMine) {
			initi();
		}
	}
	
	/// <summary>
	/// Dropped for CcBlocked or gate mobs, or when the room is not Playing. ccType is sent as its
	/// int value.
	/// </summary>
	public void SendccFunc (int viewid, ccType type, string value) {
		if(CcBlocked || GATESW){
			return;
		}

		if(GameManager.GetInst().roomState != roomState.Playing){
			return;
		}

		photonView.RPC("Sendcc", PhotonTargets.All, viewid, (int)type, value);
	}

	/// <summary>
	/// Physics runs only on the owning client. The caster is found by comparing PhotonView owner
	/// names with the sender's name. Kind 1 knocks back at speed value2 or 6, read as plain text.
	/// Kind 2 launches upward at speed value2 or 9 for temp×0.1+0.1 s, so 9 gives 1.0 s. Kind 4
	/// pulls toward the caster at twice the flat distance, so 3 units gives 6. Kinds 5 and 6 only
	/// set timers of value2 seconds, 1 by default. Kind 7 reads "angle/R" or "angle/L" through
	/// d_string. Kind 8 dashes forward at 4.5.
	/// </summary>
	[PunRPC]
	void Sendcc (int viewid, int value1, string value2, PhotonMessageInfo info) {
		if(view.isMine){
			if(value1 == 1){
				GameObject[] p = GameObject.FindGameObjectsWithTag("player");
				for(int n=0; n<p.GetLength(0); n++){
					if(p[n].GetComponent<PhotonView>().owner.name.Equals(info.sender.name)){
						transform.LookAt(p[n].transform);
						float temp = 6;
						if(value2.Length > 0){
							temp = System.Convert.ToSingle(value2);
						}
						rigid.velocity = -transform.forward*temp;

						ccTimer[0] = PhotonNetwork.time+1;
					}
				}
			} else if(value1 == 2){
				float temp = 9;
				if(value2.Length > 0){
					temp = DataConverter.GetInst().d_float(value2);
				}

				rigid.velocity = new Vector3(0,temp,0);
				ccTimer[1] = PhotonNetwork.time+temp*0.1f+0.1f;
			} else if(value1 == 4){
				GameObject[] p = GameObject.FindGameObjectsWithTag("player");
				for(int n=0; n<p.GetLength(0); n++){
					if(p[n].GetComponent<PhotonView>().owner.name.Equals(info.sender.name)){
						transform.LookAt(p[n].transform);
						Vector3 tVec0 = transform.position;
						tVec0.y = 0;
						Vector3 tVec1 = p[n].transform.position;
						tVec1.y = 0;

						rigid.velocity = transform.forward*(Vector3.Distance(tVec0,tVec1)*2f);

						ccTimer[0] = PhotonNetwork.time+1;
					}
				}
			} else if(value1 == 5){
				float temp = 1;
				if(value2.Length > 0){
					temp = DataConverter.GetInst().d_float(value2);
				}

				ccTimer[2] = PhotonNetwork.time+temp;
			} else if(value1 == 6){
				float temp = 1;
				if(value2.Length > 0){
					temp = DataConverter.GetInst().d_float(value2);
				}
				ccTimer[3] = PhotonNetwork.time+temp;
			} else if(value1 == 7){
				string[] temp = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(value2), "/");

				transform.rotation = Quaternion.Euler(0, System.Convert.ToSingle(temp[0]), 0);
				
				if(temp[1].Equals("R")){
					rigid.velocity = transform.right*4;
				} else if(temp[1].Equals("L")){
					rigid.velocity = -transform.right*4;
				}
				
				ccTimer[0] = PhotonNetwork.time+0.5f;
			}else if(value1 == 8){
				GameObject[] p = GameObject.FindGameObjectsWithTag("player");
				for(int n=0; n<p.GetLength(0); n++){
					if(p[n].GetComponent<PhotonView>().owner.name.Equals(info.sender.name)){
						transform.LookAt(p[n].transform);
						Vector3 tVec0 = transform.position;
						tVec0.y = 0;
						Vector3 tVec1 = p[n].transform.position;
						tVec1.y = 0;

						rigid.velocity = transform.forward*4.5f;

						ccTimer[0] = PhotonNetwork.time+1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sums status[0].value[1] onward, skipping empty strings, and returns the e form; with only a
	/// cap of 1000 the result is 1000.
	/// </summary>
	public string max_value0 () {
		float dTemp = 0f;
		for(int n=1; n<status[0].value.GetLength(0); n++){
			if(status[0].value[n].Length > 0){
				dTemp += DataConverter.GetInst().d_float(status[0].value[n]);
			}
		}
		
		return DataConverter.GetInst().e(dTemp);
	}

	/// <summary>
	/// Only gate mobs in a Playing room drop items. The drop is offset by up to ±0.25 on x and z,
	/// with a random yaw, cr of 2 and anim of 1 to 5, since the int Random.Range excludes its
	/// maximum.
	/// </summary>
	public void SendCRCreateFunc () {
		if(GameManager.GetInst().roomState != roomState.Playing || !GATESW){
			return;
		}
		
		photonView.RPC("SendCRCreate", PhotonTargets.All, transform.position.x+Random.Range(-0.25f, 0.25f), transform.position.y, transform.position.z+Random.Range(-0.25f, 0.25f), Random.Range(0f, 360f), 2, Random.Range(1,6));
	}

	/// <summary>
	/// Activates only the first inactive crList entry, 0.02 above y, clears its crOwner and starts
	/// createCR. If every entry is active, nothing is spawned.
	/// </summary>
	[PunRPC]
	void SendCRCreate (float x, float y, float z, float rot, int cr, int anim, PhotonMessageInfo info) {
		bool tBssw = false;

		for(int n=0; n<GameManager.GetInst().crList.GetLength(0); n++){
			if(!tBssw && !GameManager.GetInst().crList[n].gameObject.active){
				GameManager.GetInst().crList[n].transform.position = new Vector3(x, y+0.02f, z);
				GameManager.GetInst().crList[n].transform.rotation = Quaternion.Euler(0, rot, 0);
				GameManager.GetInst().crList[n].gameObject.active = true;

				GameManager.GetInst().crList[n].crOwner = string.Empty;

				StartCoroutine(GameManager.GetInst().crList[n].createCR(cr, anim));

				tBssw = true;
			}
		}
	}
}
