/*
 * Deals area damage around this object on the owning client while the parent character's Animator
 * is in Base Layer.skill_2. Every enable plays clip s2[0] and resets timer, and Start caches the
 * controller. Update gathers colliders within radius 2 and hits each qualifying player and each
 * Object through their controllers' network calls; players also get a SendccFunc call with
 * ccType.type_11. Any hit sets timer to 0.5, and since nothing in this class lowers it, later
 * Updates return early until the next OnEnable.
 */
using UnityEngine;

public class ps_4_2 : MonoBehaviour {
	private PlayerController p_ctr;
	/// <summary>
	/// Zero allows hitting; it is set to 0.5 by a hit and reset to 0 only by OnEnable.
	/// </summary>
	float timer;

	void OnEnable () {
		timer = 0;

		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[4].s2[0], transform.position, 1.0f);
	}

	void Start () {
		// Start runs after the first OnEnable, which does not touch p_ctr, so the cache is filled
		// before the first Update.
		p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
	}

	void Update () {
		if(!p_ctr.view.isMine) {
			return;
		}

		// Checked once per frame, so every collider found in one Update is still processed; a hit
		// inside the loop blocks only later frames.
		if(timer>0) {
			return;
		}


		// Compares the hash of layer 0's current state with the full path name, so hits happen
		// only while that exact state plays.
		if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_2")) {
			Collider[] hitColliders = Physics.OverlapSphere(transform.position,2f);
			foreach (Collider hit in hitColliders)  {
				if(hit.CompareTag("player")) {
				    // Skips the owner's own character, and skips every player while the room is
				    // not in roomState.Playing.
				    if(!hit.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState==roomState.Playing) {
						// Team 0 can be hit by anyone; otherwise only a team different from the
						// local player's is hit.
						if(hit.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != hit.transform.GetComponent<PlayerController>().team)
				        {
							timer = .5f;
				        	
							// Reads column 2 of the local player's ciList row, split on commas.
							// Several entries are indexed by d_int(sManager[2]) - 1, and a single
							// entry is used as is.
							int ii = 2;
							string[] pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",");
							float tap = 0;
							if(pArray.GetLength(0)>1){
								tap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
							}
							else {
								tap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",")[0]);
							}
							pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",");
							float pap = 0;
							if(pArray.GetLength(0)>1){
								pap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
							}
							else {
								pap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",")[0]);
							}

							// demage = tap + status[1] * pap / 100, with no term for the target's
							// missing health; tap 80, status[1] 100 and pap 50 give 130.
							string demage = DataConverter.GetInst().e( tap + DataConverter.GetInst().d_float(p_ctr.status[1].value[0])*pap*.01f );
							
							hit.transform.GetComponent<PlayerController>().SendHitFunc( hit.transform.GetComponent<PlayerController>().view.viewID,  demage, 1, p_ctr.apply3() );
							// Hit sound with 4, "S", "2" and 1. This branch ignores SendHitFunc's
							// return value, so no heal-back follows.
							hit.GetComponent<PlayerController>().SendHitSoundFunc( hit.GetComponent<PlayerController>().view.viewID, 4, "S", "2" , 1 );

							// sv2 and sv3 of column 2 give two numbers joined as "ccTimer/movePer"
							// for SendccFunc, so 1.5 and 30 give "1.5/30".
							pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",");
							float ccTimer = 0;
							if(pArray.GetLength(0)>1){
								ccTimer = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
							}
							else {
								ccTimer = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[ii]), ",")[0]);
							}
							pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[ii]), ",");
							float movePer = 0;
							if(pArray.GetLength(0)>1){
								movePer = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
							}
							else {
								movePer = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv3[ii]), ",")[0]);
							}
							hit.transform.GetComponent<PlayerController>().SendccFunc(hit.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, ccTimer+"/"+movePer);

				        }
					}
				}
				// A separate check, not an else. Object targets get no room-state or team test,
				// take the same demage formula through MobController, and get no SendccFunc call.
				if(hit.CompareTag("Object")) {
					timer = .5f;

					int ii = 2;
				        	
					string[] pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",");
					float tap = 0;
					if(pArray.GetLength(0)>1){
						tap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
					}
					else {
						tap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[ii]), ",")[0]);
					}
					pArray = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",");
					float pap = 0;
					if(pArray.GetLength(0)>1){
						pap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[ii])-1]);
					}
					else {
						pap = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[ii]), ",")[0]);
					}

					string demage = DataConverter.GetInst().e( tap + DataConverter.GetInst().d_float(p_ctr.status[1].value[0])*pap*.01f );
							
					hit.transform.GetComponent<MobController>().SendHitFunc( hit.transform.GetComponent<MobController>().view.viewID, demage, p_ctr.apply3() );
					hit.GetComponent<MobController>().SendHitSoundFunc( hit.GetComponent<MobController>().view.viewID, 4, "S", "2" , 1 );
				}
			}
		}
	}
}
