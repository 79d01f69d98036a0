/*
 * Pooled shadow unit for the third skill set. It follows the same walk, expiry and casting flow as
 * ShadowUnitOne: it walks toward Destination and raises posChangeSW on arrival, then at
 * durationTime leaves SkillThreeShadows and returns to pool 2 after two seconds. Its arrival plays
 * no sound, and neither removal nor OnDisable touches obj[0]. Its CastSkill2 applies only damage,
 * with no crowd-control effect and no team check.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ShadowUnitThree : MonoBehaviour {
	public SkillController3 Controller;
	/// <summary>
	/// Vector3.zero means no destination, so the unit does not move until a nonzero point is set.
	/// </summary>
	public Vector3 Destination;
	public GameObject[] obj;
	/// <summary>
	/// Expiry time in network time. It must be set before the first Update after enabling, since
	/// the reset value 0 ends the unit immediately.
	/// </summary>
	public double durationTime;
	public Animator shadowAnim;
	public GameObject[] sObj;
	public bool posChangeSW;
	public int uid;
	public Vector3 s0Pos;
	public float speed = 10f;
	
	public ShadowUnitThree() {
		
	}
	
	void OnDisable() {
		Destination = Vector3.zero;
		durationTime = 0;
		// Unlike ShadowUnitOne, obj[0] is left as it is.
		obj[1].active = false;
		obj[2].active = false;
		posChangeSW = false;
		sObj[0].active = false;
	}
	
	void Update () {
		if (PhotonNetwork.time > durationTime) {
			// obj[2] stays active until OnDisable, so the expiry steps run only once.
			if (!obj[2].active) {
				obj[1].active = false;
				obj[2].active = true;
				AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s1[3], transform.position, 0.6f);
				// The unit leaves the controller's list at expiry but stays in the scene for 2 s
				// more before pooling.
				Controller.SkillThreeShadows.Remove(this);
				posChangeSW = false;
				Invoke("removeObj", 2f);
			}
		} else {
			// Movement stops after arrival, once obj[1] is on.
			if (Destination != Vector3.zero && !obj[1].active) {
				// Within 0.3 units counts as arrived; otherwise the unit faces the point and steps
				// toward it at speed units per second.
				if (Vector3.Distance(transform.position, Destination) > 0.3f) {
					transform.LookAt(Destination);
					transform.Translate(Vector3.forward*speed*Time.deltaTime);
				} else {
					obj[1].active = true;
					sObj[0].active = false;
					posChangeSW = true;
				}
			}
		}
	}
	
	void removeObj () {
		// The unit returns to pool 2, while the bolts it fires go to pool 0.
		Controller.pool[2].bulletPool.RemoveItem(gameObject);
	}
	
	//atk dmg
	public void CastSkill0 () {
		transform.LookAt(s0Pos);
		// The shared bullet pool is created on first use.
		if (Controller.pool[0].bulletPool == null) {
			Controller.pool[0].bulletPool = new MemoryPool();
		}
		GameObject bullet = Controller.pool[0].bulletPool.NewItem(Controller.bullet[0]);
		// The bolt starts at ground level with yaw only, so it flies flat in the direction the
		// unit faces s0Pos.
		bullet.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		bullet.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
		// The bolt needs Controller for hits and removal, so it is set before the bolt can
		// collide.
		bullet.GetComponent<ShadowBullet>().Controller = Controller;
		shadowAnim.Play("skill_0");
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s0[0], transform.position, 0.5f);
	}
	
	//dmg bomb
	public void CastSkill2 () {
		shadowAnim.Play("skill_2");
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[13].s2[0], transform.position, 0.5f);
		sObj[0].active = true;
		// Effects show on every client; damage is sent only from the caster's client.
		if (Controller.Controller.view.isMine) {
			Collider[] cols = Physics.OverlapSphere(transform.position, 1.8f);
			foreach (Collider col in cols) {
				// Any player whose view is not local is hit here, with no team or room-state
				// check.
				if(col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine){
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
					// Damage is inputA plus inputB percent of cur_d(): inputA 40, cur_d 100 and
					// inputB 50 give 40 + 50 = 90.
					string damageFinal = DataConverter.GetInst().e(inputA+DataConverter.GetInst().d_float(Controller.Controller.cur_d())*inputB*0.01f);
					col.GetComponent<PlayerController>().SendHitFunc(col.GetComponent<PlayerController>().view.viewID, damageFinal, 1, Controller.Controller.apply3());
				}
				// Objects in range take the same slot-2 damage, checked separately from the player
				// test.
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
