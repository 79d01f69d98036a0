/*
 * Drives a delayed area strike around a moving point. On enable it sets the animator's "State" to
 * 0 and schedules two sounds. At 1.3 seconds the second sound plays, "State" becomes 1 and, on the
 * owning client only, every enemy player and "Object" collider within 2 units is hit. Damage and
 * effect values are read from table rows chosen by the local player's PlayerInfo[0] and sManager.
 * Update keeps the object over target at ground height, so the sphere is centred wherever the
 * target stood at that moment.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class pp_12_3 : MonoBehaviour {

	public Animator anim;
	public PlayerController p_ctr;
	/// <summary>
	/// Update copies this transform's x and z every frame; while it is null the object stays where
	/// it was placed.
	/// </summary>
	public Transform target;

	/// <summary>
	/// Each enable schedules both calls again, so the strike runs once per activation.
	/// </summary>
	void OnEnable () {
		anim.SetInteger ("State",0);
		Invoke ("sound2",0.1f);
		Invoke ("sound",1.3f);
	}

	void sound2 () {

		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s3[1], transform.position, 1.0f );

	}

	void sound () {

		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s3[2], transform.position, 1.0f );
		anim.SetInteger ("State",1);
		// Remote copies of this object still play the sounds and animation, but only the owner
		// searches for targets and sends hits, so each hit is sent once.
		if (p_ctr.view.isMine == true) {
			Collider[] cols = Physics.OverlapSphere(transform.position, 2.0f );

			foreach (Collider col in cols) {


				if (col.CompareTag ("player") == true) {

					// Colliders owned by this client are skipped, and nothing is hit unless the
					// room is in the Playing state.
					if( !(col.transform.GetComponent <PhotonView> ().isMine) && GameManager.GetInst().roomState == roomState.Playing ) {
						
						// A target on team 0 is always hit; any other team is hit only if it
						// differs from the local player's team.
						if( col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team ) {

							// k = 3 selects the fourth entry of each of the sv0 to sv3 rows for
							// this character.
							int k = 3;

							// A cell holds one value or a comma list with one value per level. A
							// list is indexed with sManager[k] minus one, so "10,20,30" at level 2
							// gives 20; a single value applies at every level.
							string[] strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," );
							float dd = 0;
							if( strs.GetLength (0) > 1 ) {
								dd = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
							} else {
								dd = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [0]);
							}

							strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," );
							float pp = 0;
							if( strs.GetLength (0) > 1 ) {
								pp = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
							} else {
								pp = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [0]);
							}

							// The final value is flat sv0 plus sv1 as a percentage of
							// p_ctr.cur_d(). With dd = 50, cur_d = 200 and pp = 30 this gives 50 +
							// 60 = 110, which is passed through e before sending.
							string sp = DataConverter.GetInst().e ( dd + (DataConverter.GetInst().d_float(p_ctr.cur_d()) * pp * 0.01f) );
							col.transform.GetComponent<PlayerController>().SendHitFunc( col.transform.GetComponent<PlayerController>().view.viewID, sp , 1, p_ctr.apply3() );

							// The type_1 effect is sent with an empty payload right after the hit
							// and before sv2 and sv3 are read.
							col.transform.GetComponent<PlayerController>().SendccFunc( col.transform.GetComponent<PlayerController>().view.viewID, ccType.type_1, "" );


							strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," );
							float ss = 0;
							if( strs.GetLength (0) > 1 ) {
								ss = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
							} else {
								ss = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," ) [0]);
							}

							strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv3[k]), "," );
							float dt = 0;
							if( strs.GetLength (0) > 1 ) {
								dt = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv3[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
							} else {
								dt = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv3[k]), "," ) [0]);
							}

							// The type_11 payload packs the sv2 and sv3 values as "ss/dt", for
							// example "1.5/3" from ss = 1.5 and dt = 3.
							col.transform.GetComponent<PlayerController>().SendccFunc( col.transform.GetComponent<PlayerController>().view.viewID, ccType.type_11, ss+"/"+dt );
						}
					}
				}



				// Objects skip the ownership, room and team checks. They get the same damage
				// through MobController and a type_1 effect, but no type_11 effect.
				if (col.CompareTag ("Object") == true) {

					int k = 3;

					string[] strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," );
					float dd = 0;
					if( strs.GetLength (0) > 1 ) {
						dd = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
					} else {
						dd = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [0]);
					}

					strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," );
					float pp = 0;
					if( strs.GetLength (0) > 1 ) {
						pp = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
					} else {
						pp = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [0]);
					}

					string sp = DataConverter.GetInst().e ( dd + (DataConverter.GetInst().d_float(p_ctr.cur_d()) * pp * 0.01f) );
					// Unlike the player call, MobController's SendHitFunc takes no extra integer
					// argument between the value and apply3().
					col.transform.GetComponent<MobController>().SendHitFunc( col.transform.GetComponent<MobController>().view.viewID, sp , p_ctr.apply3() );

					col.transform.GetComponent<MobController>().SendccFunc( col.transform.GetComponent<MobController>().view.viewID, ccType.type_1, "" );


				}

			}

		}

	}

	/// <summary>
	/// The object's y is forced to 0, so the strike sphere sits at ground level under the target.
	/// </summary>
	void Update () {

		if (target != null) {

			transform.position = new Vector3 ( target.transform.position.x, 0, target.transform.position.z );

		}

	}

}
