/*
 * Pooled shadow unit for the first skill set. After spawning it walks toward Destination; on
 * arrival it switches obj[1] on and raises posChangeSW. When PhotonNetwork.time passes
 * durationTime it switches obj[2] on, leaves the controller's SkillOneShadows list and returns to
 * pool 1 two seconds later. CastSkill0 launches a ShadowBullet from the unit's position.
 * CastSkill2 plays a burst that, on the caster's client, damages enemy players and objects within
 * 1.8 units and applies a crowd-control effect to players. OnDisable resets the per-use fields so
 * a reused instance starts from its initial layout.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ShadowUnitOne : MonoBehaviour {
	public SkillController3 Controller;
	/// <summary>
	/// Vector3.zero means no destination: the unit stays put until a nonzero point is set, so the
	/// exact world origin cannot serve as a target.
	/// </summary>
	public Vector3 Destination;
	public GameObject[] obj;
	/// <summary>
	/// Network time at which the unit expires. It must be set before the first Update after
	/// enabling, because the reset value 0 is already past and would end the unit at once.
	/// </summary>
	public double durationTime;
	public Animator shadowAnim;
	public GameObject[] sObj;
	public bool posChangeSW;
	public int uid;
	/// <summary>
	/// Point CastSkill0 turns to face before firing.
	/// </summary>
	public Vector3 s0Pos;
	public float speed = 10f;
	
	public ShadowUnitOne() {
		
	}
	
	void OnDisable() {
		Destination = Vector3.zero;
		durationTime = 0;
		// Restores the layout a fresh unit starts with: obj[0] on, obj[1] and obj[2] off.
		obj[0].active = true;
		obj[1].active = false;
		obj[2].active = false;
		posChangeSW = false;
		sObj[0].active = false;
	}
	
	void Update () {
		if (PhotonNetwork.time > durationTime) {
			// obj[2] stays active until OnDisable, so the expiry steps run once instead of every
			// frame after expiry.
			if (!obj[2].active) {
				obj[1].active = false;
				obj[2].active = true;
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[3], transform.position, 0.6f);
				Controller.SkillOneShadows.Remove(this);
				posChangeSW = false;
				Invoke("removeObj", 2f);
			}
		} else {
			// Movement stops once obj[1] is on, which happens on arrival.
			if (Destination != Vector3.zero && !obj[1].active) {
				// Arrival is within 0.3 units. LookAt followed by a forward Translate moves the
				// unit straight at the point at speed units per second.
				if (Vector3.Distance(transform.position, Destination) > 0.3f) {
					transform.LookAt(Destination);
					transform.Translate(Vector3.forward*speed*Time.deltaTime);
				} else {
					obj[1].active = true;
					sObj[0].active = false;
					AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[1], transform.position, 1.0f);
					posChangeSW = true;
				}
			}
		}
	}
	
	void removeObj () {
		// obj[0] is turned back on before pooling; OnDisable does the same.
		obj[0].active = true;
		Controller.pool[1].bulletPool.RemoveItem(gameObject);
	}
	
	//atk dmg
	public void CastSkill0 () {
		transform.LookAt(s0Pos);
		// The shared bullet pool is created on first use.
		if (Controller.pool[0].bulletPool == null) {
			Controller.pool[0].bulletPool = new MemoryPool();
		}
		GameObject bullet = Controller.pool[0].bulletPool.NewItem(Controller.bullet[0]);
		// y is forced to 0 and the rotation keeps only yaw, so the bolt's forward movement stays
		// on the ground plane.
		bullet.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		bullet.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
		// The bolt reads Controller in its trigger and removal code, so this must be set before it
		// can collide or time out.
		bullet.GetComponent<ShadowBullet>().Controller = Controller;
		shadowAnim.Play("skill_0");
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s0[0], transform.position, 0.5f);
	}
	
	//dmg bomb
	public void CastSkill2 () {
		shadowAnim.Play("skill_2");
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s2[0], transform.position, 0.5f);
		sObj[0].active = true;
		// The animation, sound and sObj[0] show on every client; damage is sent only from the
		// caster's.
		if (Controller.Controller.view.isMine) {
			Collider[] cols = Physics.OverlapSphere(transform.position, 1.8f);
			foreach (Collider col in cols) {
				if(col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing){
					if(col.transform.GetComponent<PlayerController>().team == TeamSide.none || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team) {
						// Uses slot 2's table rows, and damage scales with the caster's cur_d()
						// rather than the status[1] the bolt uses.
						int selectNum = 2;
						string[] splitStingArray;
						splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",");
						float inputA = 0f;
						if (splitStingArray.GetLength(0) > 1) {
							inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
						} else {
							inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[0]);
						}
						splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",");
						float inputB = 0f;
						if (splitStingArray.GetLength(0) > 1) {
							inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
						} else {
							inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[0]);
						}
						string damageFinal = DataConverter.GetInst().e(inputA+DataConverter.GetInst().d_float(Controller.Controller.cur_d())*inputB*0.01f);
						// The hit result is not used here, so this burst gives no heal or tracker
						// update as ShadowBullet does.
						col.GetComponent<PlayerController>().SendHitFunc(col.GetComponent<PlayerController>().view.viewID, damageFinal, 1, Controller.Controller.apply3());
						// sv2 and sv3 give the two parameters of the type_11 effect, each picked
						// by level as above and sent as "A/B": 1.5 and 20 give "1.5/20".
						splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[selectNum]), ",");
						float valueA = 0f;
						if (splitStingArray.GetLength(0) > 1) {
							valueA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
						} else {
							valueA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[selectNum]), ",")[0]);
						}
						splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[selectNum]), ",");
						float valueB = 0f;
						if (splitStingArray.GetLength(0) > 1) {
							valueB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
						} else {
							valueB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[selectNum]), ",")[0]);
						}
						col.GetComponent<PlayerController>().SendccFunc(col.GetComponent<PlayerController>().view.viewID, ccType.type_11, valueA.ToString()+"/"+valueB.ToString());
					}
				}
				// This is checked separately from the player test. Objects take damage with no
				// room-state or team check and get no crowd-control effect.
				if(col.CompareTag("Object")){
					int selectNum = 2;
					string[] splitStingArray;
					splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",");
					float inputA = 0f;
					if (splitStingArray.GetLength(0) > 1) {
						inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
					} else {
						inputA = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[selectNum]), ",")[0]);
					}
					splitStingArray = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",");
					float inputB = 0f;
					if (splitStingArray.GetLength(0) > 1) {
						inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[selectNum])-1]);
					} else {
						inputB = Convert.ToSingle(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[selectNum]), ",")[0]);
					}
					string damageFinal = DataConverter.GetInst().e(inputA+DataConverter.GetInst().d_float(Controller.Controller.cur_d())*inputB*0.01f);
					col.GetComponent<MobController>().SendHitFunc(col.GetComponent<MobController>().view.viewID, damageFinal, Controller.Controller.apply3());
				}
			}
		}
	}
}
