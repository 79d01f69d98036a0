/*
 * Runs one networked character's basic attack, jump and four skills. On the owning client, Update
 * reads the single pending key from KeyInput each frame, plays the animation, sets
 * Controller.state and starts cooldowns. Photon RPCs then make every client spawn the same pooled
 * bullets and shadow units. On all clients, once the skin from PlayerInfo[4] has been applied,
 * animFuncManager shows each skill's effect object from the animator state or sTimer and plays the
 * attack sound. Pressing skill 1 or 3 while one of their shadows has posChangeSW set swaps the
 * player with that shadow instead of casting. When the SendSkill_3_hit RPC arrives, s_3_hit
 * attaches a ShadowDamageTracker, and later basic-attack hits on that target add to it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xft;

public class SkillController3 : Photon.MonoBehaviour {
	public PlayerController Controller;
	/// <summary>
	/// Effect object per skill index, reparented to skin mount points by setSkin. While sObj[3] is
	/// active, every cast method returns at once. Its length sizes sObjsw and sTimer, and
	/// animFuncManager reads indices 0 to 3, so it needs at least four entries.
	/// </summary>
	public GameObject[] sObj;
	/// <summary>
	/// Photon time until which the matching sObj entry stays visible even outside its animation;
	/// only index 3 is written here, by the skill 3 RPCs.
	/// </summary>
	public double[] sTimer;
	/// <summary>
	/// Only index 3 is read: it makes animFuncManager set the animator float "skill_3" to 0.1
	/// instead of 0, and Update treats that value as a movement lock.
	/// </summary>
	bool[] sObjsw;
	bool[] btnsw;
	/// <summary>
	/// Shadows created by SendSkill_1 on every client; an entry with posChangeSW set can be swapped
	/// with the player via skill key 1.
	/// </summary>
	public List<ShadowUnitOne> SkillOneShadows = new List<ShadowUnitOne>();
	public List<ShadowUnitThree> SkillThreeShadows = new List<ShadowUnitThree>();
	/// <summary>
	/// Damage-tracker particles attached by s_3_hit; s_A_excute adds each basic-attack hit to the
	/// dmgTemp of every tracker whose target matches.
	/// </summary>
	public List<Transform> exObj = new List<Transform>();
	/// <summary>
	/// Index 0 holds skill 0 bullets, index 1 skill 1 shadows, index 2 skill 3 shadows; each RPC
	/// recreates its MemoryPool if it is null.
	/// </summary>
	public Pool[] pool;
	public GameObject[] bullet;
	public Transform[] bulletPosition;
	
	public XWeaponTrail sword;
	/// <summary>
	/// One entry per skin; position[ii] is the mount point that sObj[ii] is parented to when that
	/// skin is chosen.
	/// </summary>
	public skillPosition[] positionList;
	public GameObject[] swordList;
	public GameObject[] skinList;
	public Animator[] anim;
	public bool skinSW;
	public GameObject[] rootObj;
	public GameObject[] meshObj;
	public bool coolLock_a;
	/// <summary>
	/// Attack-sound latch: 999 means armed (set in idle or run), 0 means armed inside an attack,
	/// and 1000 means already played for this swing.
	/// </summary>
	public int essw=0;
	
	public Transform target;
	/// <summary>
	/// Written to the animator as "skill_0_count" before each attack, then stepped by 0.1 and
	/// wrapped at 0.2, so swings alternate 0, 0.1, 0, 0.1.
	/// </summary>
	public float attackCount;
	public int s0Count;
	public GameObject Skill0Particle;
	void Start () {
		// PlayerController must sit on the same GameObject; the three arrays are created here, so
		// nothing may read them before Start.
		Controller = transform.GetComponent<PlayerController>();
		sObjsw = new bool[sObj.GetLength(0)];
		btnsw = new bool[3];
		sTimer = new double[sObj.GetLength(0)];
	}
	
	/// <summary>
	/// Enables only skin[value] and disables the rest. It then rebinds the chosen skin's animator,
	/// sword trail parent, mesh and root transform on Controller, and the animator on p_sync. The
	/// inner loop runs over positionList[value].position, four slots by default, and indexes sObj
	/// with the same number.
	/// </summary>
	void setSkin(int value){
		for(int i=0;i<skinList.GetLength(0);i++){
			if(i==value){
				skinList[i].gameObject.active = true;
				for(int ii=0;ii<positionList[i].position.GetLength(0);ii++){
					if(sObj[ii]!=null && positionList[i].position[ii]!=null){sObj[ii].transform.parent = positionList[i].position[ii].transform;}
				}
				
				Controller.anim = anim[i];
				transform.GetComponent<p_sync>().anim = Controller;
				if(swordList[i]!=null){sword.transform.parent = swordList[i].transform;}
				
				Controller.skin = meshObj[i];
				Controller.rootObj = rootObj[i].transform;
			}else{
				skinList[i].gameObject.active = false;
			}
		}
		// Marks the skin as applied, so Update calls setSkin only once and starts animFuncManager
		// from the next frame.
		skinSW=true;
	}
	void Update(){
		// Runs on every client, not just the owner, so effect objects and sounds follow the synced
		// animation everywhere.
		if(Controller.anim!=null && skinSW){
			animFuncManager(Convert.ToInt32(Controller.PlayerInfo[0]));
		}	
		// Waits until PlayerInfo[4] holds a value; an empty string leaves skinSW false and input
		// is still processed below.
		if(!skinSW && Controller.PlayerInfo[4].Length>0){setSkin(Convert.ToInt32(Controller.PlayerInfo[4]));}
		
		// Everything after this point is owner-only input and locking; dead owners also stop here.
		if(!Controller.view.isMine){return;}
		if(Controller.deadsw){return;}
		
		// At most one action per frame. Attack and skills 0 and 2 check their cooldown here.
		// Skills 1 and 3 check it inside their methods, because a re-press swaps with a shadow
		// even during cooldown.
		if(KeyInput.GetInst().keyValue.Equals("A") && PhotonNetwork.time>=Controller.attack.sTImer){
			CastAttack();
		}else if(KeyInput.GetInst().keyValue.Equals("J")){
			Jump();
		}else if(KeyInput.GetInst().keyValue.Equals("0") && PhotonNetwork.time>=Controller.skill[0].sTImer){
			CastSkill0();
		}else if(KeyInput.GetInst().keyValue.Equals("1")){
			CastSkill1();
		}else if(KeyInput.GetInst().keyValue.Equals("2") && PhotonNetwork.time>=Controller.skill[2].sTImer){
			CastSkill2();
		}else if(KeyInput.GetInst().keyValue.Equals("3")){
			CastSkill3();
		}
		// Cleared every frame whether or not the action ran, so a key pressed during cooldown is
		// dropped rather than buffered.
		KeyInput.GetInst().keyValue = string.Empty;
		bool bLock_0 = false; bool bLock_1 = false;
		// While an attack or skill state plays, bLock[0] is raised unless PendingSwitch is set.
		// Attack, skill_0 and skill_3 also keep turning the character toward target on the
		// horizontal plane only.
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.attack")) {
			if(!Controller.PendingSwitch){bLock_0 = true;}
			if(target!=null){transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));}
		}else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_0")) {
			if(!Controller.PendingSwitch){bLock_0 = true;}
			if(target!=null){transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));}
		}else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_1")) {
			if(!Controller.PendingSwitch){bLock_0 = true;}
		}else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_2")) {
			if(!Controller.PendingSwitch){bLock_0 = true;}
		}else if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_3")) {
			if(!Controller.PendingSwitch){bLock_0 = true;}
			if(target!=null){transform.LookAt(new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z));}
		}
		
		// An exact comparison works because animFuncManager writes exactly 0.1f while sObjsw[3] is
		// set.
		if(Controller.anim.GetFloat("skill_3")==0.1f){bLock_0 = true;}
		// bLock[1] is always written false here.
		Controller.bLock[0] = bLock_0; Controller.bLock[1] = bLock_1;
		
		// Each swap button and its sprite is shown while at least one shadow of that skill is
		// swappable.
		bool s1 = false; bool s3 = false;
		for(int sss=0;sss<SkillOneShadows.Count;sss++){
			if(SkillOneShadows[sss].posChangeSW){s1 = true;}
		}
		for(int sss=0;sss<SkillThreeShadows.Count;sss++){
			if(SkillThreeShadows[sss].posChangeSW){s3 = true;}
		}
		KeyInput.GetInst().secondSkillObj[1].active = s1; KeyInput.GetInst().secondSkillSprite[1].spriteName = "13_1_1";
		KeyInput.GetInst().secondSkillObj[3].active = s3; KeyInput.GetInst().secondSkillSprite[3].spriteName = "13_3";
	}
	
	/// <summary>
	/// index comes from PlayerInfo[0] and selects the effectChar entry whose first attack clip is
	/// played.
	/// </summary>
	void animFuncManager(int index) {
		AudioClip ac = null;
		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.attack")) {
			// Trace: idle sets essw to 999; entering attack resets it to 0 and sets ac. The check
			// below then plays the clip and sets essw to 1000, so later attack frames skip it
			// until idle or run re-arms it.
			if(essw == 999){essw = 0;}
			ac = GameManager.GetInst().effectChar[index].a[0];
		}
		
		// Each effect object is active while its animation state plays or while Photon time is
		// before its sTimer entry; it is written only when the value changes.
		bool skill_0 = false; if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_0") || PhotonNetwork.time<sTimer[0]) {skill_0 = true;}
		if(sObj[0].active!=skill_0){sObj[0].active = skill_0;}
		
		bool skill_1 = false; if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_1") || PhotonNetwork.time<sTimer[1]) {skill_1 = true;}
		if(sObj[1].active!=skill_1){sObj[1].active = skill_1;}
		
		bool skill_2 = false; if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_2") || PhotonNetwork.time<sTimer[2]) {skill_2 = true;}
		if(sObj[2].active!=skill_2){sObj[2].active = skill_2;}
		
		bool skill_3 = false; if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.skill_3") || PhotonNetwork.time<sTimer[3]) {skill_3 = true;}
		if(sObjsw[3]) {Controller.anim.SetFloat("skill_3",0.1f);}else{Controller.anim.SetFloat("skill_3",0f);}
		if(sObj[3].active!=skill_3){sObj[3].active = skill_3;}

		if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.run")) {
			essw = 999;
			Controller.effectSound.clip = null;
			coolLock_a = false;
		}
		if(ac!=null){
			if(essw<999 ){
				essw = 1000;
				Controller.effectSound.clip = ac; Controller.effectSound.time = 0f; Controller.effectSound.Play();}}
	}
	
	/// <summary>
	/// Picks the nearest target within 1.4, plays the swing and sets state 2. Damage is applied 0.2
	/// seconds later by s_A_excute, and the cooldown becomes now plus attack.sTime as converted by
	/// DataConverter.
	/// </summary>
	public void CastAttack() {
		if(sObj[3].active){return;}
		target = Controller.targetSearch(1.4f);
		
		Controller.anim.SetFloat("skill_0_count",attackCount);
		attackCount += 0.1f;
		if(attackCount>=0.2f){attackCount = 0;}
		Controller.anim.Play("attack");
		Controller.state = 2;
		
		Invoke("s_A_excute",0.2f);
		Controller.attack.sTImer = PhotonNetwork.time+DataConverter.GetInst().d_double(Controller.attack.sTime);
	}
	/// <summary>
	/// Hits the stored target only if it is a remote player or an "Object" mob, through that
	/// controller's send functions. Lifesteal is the hit value times status[6] divided by 100, for
	/// example 200 × 10 / 100 = 20 healed. Then state 2 returns to 0 only if no other action
	/// changed it meanwhile.
	/// </summary>
	void s_A_excute() {
		if(target!=null){
			if(target.transform.tag=="player" && !target.transform.GetComponent<PlayerController>().view.isMine){
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));	
				string dmg = Controller.status[1].value[0];
				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "A", string.Empty, 1);
				string hitValue = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, dmg, 1, Controller.apply3());
				if(hitValue.Length>0){
					float vampire_value = (DataConverter.GetInst().d_float(hitValue)*DataConverter.GetInst().d_float(Controller.status[6].value[0]))/100f;
					if(vampire_value>0){Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(vampire_value));}
				}
				for(int i=0;i<exObj.Count;i++){
					if(exObj[i].transform.GetComponent<ShadowDamageTracker>().target==target){
						exObj[i].transform.GetComponent<ShadowDamageTracker>().dmgTemp+=DataConverter.GetInst().d_float(hitValue);
					}
				}
			}else if(target.transform.tag=="Object" ){
				transform.LookAt(new Vector3(target.transform.position.x,transform.position.y,target.transform.position.z));
				string dmg = Controller.status[1].value[0];
				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, Convert.ToInt32(Controller.PlayerInfo[0]), "A", string.Empty, 1);
				string hitValue = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID, dmg, Controller.apply3());
				if(hitValue.Length>0){
					float vampire_value = (DataConverter.GetInst().d_float(hitValue)*DataConverter.GetInst().d_float(Controller.status[6].value[0]))/100f;
					if(vampire_value>0){Controller.SendHealFunc(Controller.view.viewID, DataConverter.GetInst().e(vampire_value));}
				}
				for(int i=0;i<exObj.Count;i++){
					if(exObj[i].transform.GetComponent<ShadowDamageTracker>().target==target){
						exObj[i].transform.GetComponent<ShadowDamageTracker>().dmgTemp+=DataConverter.GetInst().d_float(hitValue);
					}
				}
			}
		}
		if(Controller.state==2) {Controller.state = 0; }
		if(!Controller.PendingSwitch){Controller.bLock[2]=false;}
	}
	public void Jump() {
		// Only from idle or run: keeps horizontal velocity and sets vertical velocity to 7.
		if(!Controller.PendingSwitch){
			if(Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.idle") || Controller.anim.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.run")) {
				Controller.rigid.velocity = new Vector3(Controller.rigid.velocity.x, 7f, Controller.rigid.velocity.z);
			}
		}
	}
	
	public void CastSkill0() {
		if(sObj[3].active){return;}
		// The x and y of KeyInput's rotObj[1] local position are used as a world x/z offset from
		// the character, giving the aim direction.
		Vector3 pos = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z+ KeyInput.GetInst().rotObj[1].localPosition.y);
		transform.LookAt(pos);
		target = Controller.targetSearch(3f);
		if(target!=null){transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));}
		// Target point of the shadows' skill 0: the found target's position, or else 3 units
		// straight ahead.
		Vector3 threeposition = transform.position+(transform.forward*3f);
		if(target!=null){threeposition = target.transform.position;}
		
		Controller.anim.Play("skill_0");
		Controller.state = 10;
		Invoke("s_0_excute",0.19f);

		// Sent to all clients including this one, so the bullet is spawned through the RPC path on
		// every client alike.
		photonView.RPC("SendSkill_0", PhotonTargets.All, transform.eulerAngles.y, threeposition.x, threeposition.z);
		Controller.skillCool(0);
	}
	void s_0_excute() {
		if(Controller.state==10) { Controller.state = 0; }
	}
	[PunRPC]
	void SendSkill_0(float y, float posx, float posz, PhotonMessageInfo info) {
		if(pool[0].bulletPool==null){pool[0].bulletPool = new MemoryPool();}
		GameObject go = pool[0].bulletPool.NewItem(bullet[0]);
		go.transform.position = new Vector3(transform.position.x,0f,transform.position.z);
		go.transform.rotation = Quaternion.Euler(0f, y, 0f);
		go.GetComponent<ShadowBullet>().Controller = this;
		
		for(int i=0;i<SkillOneShadows.Count;i++){
			SkillOneShadows[i].s0Pos = new Vector3(posx,0f,posz);
			SkillOneShadows[i].CastSkill0();
		}
		for(int i=0;i<SkillThreeShadows.Count;i++){
			SkillThreeShadows[i].s0Pos = new Vector3(posx,0f,posz);
			SkillThreeShadows[i].CastSkill0();
		}
	}
	/// <summary>
	/// targetType 1 searches "player" objects whose owner is active, and 2 searches "Object" mobs,
	/// both by viewID. The last match wins, and any other type or no match returns null.
	/// </summary>
	Transform findTarget(int targetType, int target){
		Transform result = null;
		if(targetType==1) {
			GameObject[] points = GameObject.FindGameObjectsWithTag("player");
			for(int i=0;i<points.GetLength(0);i++) {
				PlayerController player = points[i].GetComponent<PlayerController>();
				if(player.view.isOwnerActive && player.view.viewID==target){
					result = points[i].transform;
				}
			}
		}else if(targetType==2){
			GameObject[] points = GameObject.FindGameObjectsWithTag("Object");
			for(int i=0;i<points.GetLength(0);i++) {
				MobController mob = points[i].GetComponent<MobController>();
				if(mob.view.viewID==target){
					result = points[i].transform;
				}
			}
		}
		return result;
	}
	public void CastSkill1() {
		if(sObj[3].active){return;}
		bool change = false;
		int uid = 0;
		// Consumes the first swappable shadow: its flag is cleared locally before the RPC, so a
		// second press picks the next one.
		for(int i=0;i<SkillOneShadows.Count;i++){
			if(!change && SkillOneShadows[i].posChangeSW){
				SkillOneShadows[i].posChangeSW = false;
				change = true;
				uid = SkillOneShadows[i].uid;
			}
		}
		if(change) {
			// Uids come from Random.Range(100000, 999999), so a real shadow is never 0.
			if(uid!=0){
				photonView.RPC("SendSkill_1_change", PhotonTargets.All, uid);
			}
		} else {
			if(PhotonNetwork.time<Controller.skill[1].sTImer){return;}
			Vector3 pos = new Vector3(transform.position.x + KeyInput.GetInst().rotObj[1].localPosition.x,transform.position.y,transform.position.z+ KeyInput.GetInst().rotObj[1].localPosition.y);
			transform.LookAt(pos);
			
			Controller.anim.Play("skill_1");
			Controller.state = 11;
			Invoke("s_1_excute",0.19f);
			
			Vector3 threeposition = transform.position+(transform.forward*3.5f);
			bool threeSW = false;
			int count = 0;
			// Walls are probed with a tiny sphere, stepping the point back 0.1 per try. If the
			// first probe at 3.5 hits a wall, the next is at 3.4. After 35 tries the point is 3.5
			// − 0.1 × 35 = 0, the caster's own position, and it is used without a further probe.
			while(!threeSW && count<35){
				bool isExcute = false;
				Collider[] wallList = Physics.OverlapSphere(threeposition,0.001f);
				for(int wi=0;wi<wallList.GetLength(0);wi++){
					
					if(wallList[wi].transform.tag=="wall"){isExcute = true;}
				}
				if(!isExcute){threeSW=true;}else{threeposition = transform.position+(transform.forward*(3.5f-(0.1f*(count+1))));}
				count++;
			}
			// The shadow's life ends 4 seconds after the current Photon time; the random uid lets
			// every client find the same shadow for a swap.
			photonView.RPC("SendSkill_1", PhotonTargets.All, transform.eulerAngles.y, threeposition.x, threeposition.z, PhotonNetwork.time+4d, UnityEngine.Random.Range(100000,999999));
			Controller.skillCool(1);
		}
	}
	void s_1_excute() {
		if(Controller.state==11) { Controller.state = 0; }
	}
	[PunRPC]
	void SendSkill_1(float y, float posx, float posz, double dtime, int uid, PhotonMessageInfo info) {
		if(pool[1].bulletPool==null){pool[1].bulletPool = new MemoryPool();}
		GameObject go = pool[1].bulletPool.NewItem(bullet[1]);
		go.transform.position = new Vector3(transform.position.x,0f,transform.position.z);
		go.GetComponent<ShadowUnitOne>().Controller = this;
		go.GetComponent<ShadowUnitOne>().Destination = new Vector3(posx,0f,posz);
		go.GetComponent<ShadowUnitOne>().durationTime = dtime;
		go.GetComponent<ShadowUnitOne>().uid = uid;
		SkillOneShadows.Add(go.GetComponent<ShadowUnitOne>());
	}
	[PunRPC]
	void SendSkill_1_change(int uid, PhotonMessageInfo info) {
		for(int i=0;i<SkillOneShadows.Count;i++){
			if(SkillOneShadows[i].uid==uid){
				Vector3 pos = transform.position;
				transform.position = SkillOneShadows[i].transform.position;
				SkillOneShadows[i].transform.position = pos;
				SkillOneShadows[i].obj[0].active = false;
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[2], transform.position, 0.35f);
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[2], SkillOneShadows[i].transform.position, 0.35f);
				GameObject mParticleObject = GameManager.GetInst().addPool[8].particleObj.NewItem(GameManager.GetInst().addParticle[8]);
				mParticleObject.transform.position = transform.position;
				StartCoroutine(mpFalse2(mParticleObject, 1f, 8));
				mParticleObject = GameManager.GetInst().addPool[8].particleObj.NewItem(GameManager.GetInst().addParticle[8]);
				mParticleObject.transform.position = SkillOneShadows[i].transform.position;
				StartCoroutine(mpFalse2(mParticleObject, 1f ,8));
			}
		}
	}
	/// <summary>
	/// index must be the addPool slot the object was taken from, or it is returned to the wrong
	/// pool.
	/// </summary>
	IEnumerator mpFalse2(GameObject obj, float time, int index){
		yield return new WaitForSeconds(time);
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
	/// <summary>
	/// No RPC is sent: the effect of skill 2 on other clients comes only from animFuncManager
	/// seeing the skill_2 state.
	/// </summary>
	public void CastSkill2() {
		if(sObj[3].active){return;}
		Controller.anim.Play("skill_2");
		Controller.state = 12;
		Invoke("s_2_excute",0.3f);
		
		Controller.skillCool(2);
	}
	void s_2_excute() {
		if(Controller.state==12) { Controller.state = 0; }
	}
	
	public void CastSkill3() {
		if(sObj[3].active){return;}
		bool change = false;
		int uid = 0;
		for(int i=0;i<SkillThreeShadows.Count;i++){
			if(!change && SkillThreeShadows[i].posChangeSW){
				SkillThreeShadows[i].posChangeSW = false;
				change = true;
				uid = SkillThreeShadows[i].uid;
			}
		}
		if(change) {
			if(uid!=0){
				photonView.RPC("SendSkill_3_change", PhotonTargets.All, uid);
			}
		} else {
			// With no target within 4, nothing is cast and no cooldown starts. A locally owned
			// player as target gets the animation and cooldown but no RPC.
			if(PhotonNetwork.time<Controller.skill[3].sTImer){return;}
			target = Controller.targetSearch(4f);
			if(target!=null){
				transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
				Controller.anim.Play("skill_3");
				Controller.state = 13;
				Invoke("s_3_excute",0.19f);
				Vector3 threeposition = transform.position;
				if(target.transform.tag=="player" && !target.transform.GetComponent<PlayerController>().view.isMine){
					// The shadow lasts 6 seconds and the effect object stays up for 10; targetType
					// 1 or 2 tells findTarget which tag to search.
					photonView.RPC("SendSkill_3", PhotonTargets.All, transform.eulerAngles.y, threeposition.x, threeposition.z, PhotonNetwork.time+6d, UnityEngine.Random.Range(100000,999999), PhotonNetwork.time+10d, 1, target.transform.GetComponent<PlayerController>().view.viewID);
				}else if(target.transform.tag=="Object"){
					photonView.RPC("SendSkill_3", PhotonTargets.All, transform.eulerAngles.y, threeposition.x, threeposition.z, PhotonNetwork.time+6d, UnityEngine.Random.Range(100000,999999), PhotonNetwork.time+10d, 2, target.transform.GetComponent<MobController>().view.viewID);
				}
				Controller.skillCool(3);
			}
		}
	}
	void s_3_excute() {
		if(Controller.state==13) { Controller.state = 0; }
	}
	
	[PunRPC]
	void SendSkill_3(float y, float posx, float posz, double dtime, int uid, double time, int targetType, int target, PhotonMessageInfo info) {
		Transform tTarget = findTarget(targetType, target);
		if(tTarget!=null){
			if(pool[2].bulletPool==null){pool[2].bulletPool = new MemoryPool();}
			GameObject go = pool[2].bulletPool.NewItem(bullet[2]);
			go.transform.position = new Vector3(transform.position.x,0f,transform.position.z);
			go.GetComponent<ShadowUnitThree>().Controller = this;
			go.GetComponent<ShadowUnitThree>().Destination = new Vector3(posx,0f,posz);
			go.GetComponent<ShadowUnitThree>().durationTime = dtime;
			go.GetComponent<ShadowUnitThree>().uid = uid;
			SkillThreeShadows.Add(go.GetComponent<ShadowUnitThree>());
			sTimer[3] = time;
			sObj[3].GetComponent<Skill3Projectile>().target = tTarget;
		}
		Controller.bfList.Add(bf_type.type_c5_s1); Controller.bfTimeList.Add(PhotonNetwork.time+2d); Controller.bfValueList.Add("0");
	}
	[PunRPC]
	void SendSkill_3_change(int uid, PhotonMessageInfo info) {
		for(int i=0;i<SkillThreeShadows.Count;i++){
			if(SkillThreeShadows[i].uid==uid){
				Vector3 pos = transform.position;
				transform.position = SkillThreeShadows[i].transform.position;
				SkillThreeShadows[i].transform.position = pos;
				SkillThreeShadows[i].obj[0].active = false;
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[2], transform.position, 0.35f);
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[2], SkillThreeShadows[i].transform.position, 0.35f);
				GameObject mParticleObject = GameManager.GetInst().addPool[8].particleObj.NewItem(GameManager.GetInst().addParticle[8]);
				mParticleObject.transform.position = transform.position;
				StartCoroutine(mpFalse2(mParticleObject, 1f, 8));
				mParticleObject = GameManager.GetInst().addPool[8].particleObj.NewItem(GameManager.GetInst().addParticle[8]);
				mParticleObject.transform.position = SkillThreeShadows[i].transform.position;
				StartCoroutine(mpFalse2(mParticleObject, 1f ,8));
			}
		}
	}
	
	/// <summary>
	/// Plays the second swing variant (skill_0_count 0.1) and a sound, and places a one-second hit
	/// particle at the target's root. A damage tracker is parented to that root for 5 seconds and
	/// added to exObj, so s_A_excute feeds it.
	/// </summary>
	public void s_3_hit(Transform targetObj) {
		Transform root = null;
		switch(targetObj.transform.tag) {
			case "player": root = targetObj.transform.GetComponent<PlayerController>().rootObj; break;
			case "Object": root = targetObj.transform.GetComponent<MobController>().rootObj.transform; break;
		}
		
		Debug.Log(targetObj);
		Debug.Log(root);
		
		Controller.anim.SetFloat("skill_0_count",0.1f);
		Controller.anim.Play("attack");
		Controller.state = 2;

		Invoke("s_3_hit_excute",0.2f);
		
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s3[1], transform.position, 1f);

		GameObject mParticleObject = GameManager.GetInst().addPool[9].particleObj.NewItem(GameManager.GetInst().addParticle[9]);
		mParticleObject.transform.position = root.transform.position;
		StartCoroutine(mpFalse2(mParticleObject, 1f, 9));

		mParticleObject = GameManager.GetInst().addPool[10].particleObj.NewItem(GameManager.GetInst().addParticle[10]);
		mParticleObject.transform.position = root.transform.position;
		mParticleObject.transform.parent = root.transform;
		mParticleObject.transform.GetComponent<ShadowDamageTracker>().p_13 = this;
		mParticleObject.transform.GetComponent<ShadowDamageTracker>().target = targetObj;
		StartCoroutine(mpFalse2(mParticleObject, 5f ,10));
		exObj.Add(mParticleObject.transform);
	}
	void s_3_hit_excute() {
		if(Controller.state==2) {Controller.state = 0; }
	}
	[PunRPC]
	void SendSkill_3_hit(int targetType, int target, PhotonMessageInfo info) {
		Transform tTarget = findTarget(targetType, target);
		if(tTarget!=null){
			sTimer[3] = 0;
			s_3_hit(tTarget);
		}
		if(Controller.view.isMine){
			for(int bff=0;bff<Controller.bfList.Count;bff++){
				if(Controller.bfList[bff]==bf_type.type_c5_s1){ Controller.bfTimeList[bff] = 0;}
			}
		}
	}
	[System.Serializable]
	public class Pool {
		public MemoryPool bulletPool = new MemoryPool();
	}
	[System.Serializable]
	public class skillPosition {
		public GameObject[] position = new GameObject[4];
	}
}
