/*
 * Applies the owner's melee hit while the owner's animator is in "Base Layer.skill_0". On enable
 * it clears timer, finds the PlayerController three parents up if none was assigned, and plays two
 * clips. Update searches a 1.2 unit sphere on the owning client and hits the first enemy player or
 * "Object" it finds. Setting timer then stops further hits. Damage combines the k = 0 table
 * columns with p_ctr's status[1], plus a k = 1 bonus while p_12's sObj[1] is active.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ps_12_0 : MonoBehaviour {

	public PlayerController p_ctr;

	/// <summary>
	/// Set to 0.5 on a hit and reset to 0 only in OnEnable, so within the shown code at most one
	/// collider is hit per enable.
	/// </summary>
	private float timer;

	void OnEnable () {
		timer = 0;
		if (p_ctr == null) {
			// This lookup expects the effect to be nested exactly three levels under the object
			// that holds PlayerController.
			p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s0[0], transform.position, 1.0f );
		AudioSource.PlayClipAtPoint ( GameManager.GetInst().effectChar[12].s0[2], transform.position, 0.15f );
	}

	void Update () {

		// Only the owning client detects and sends hits; other clients just play the enable
		// sounds.
		if (p_ctr.view.isMine == false) {
			return;
		}

		if (timer > 0) {
			return;
		}

		// Hits are searched only while layer 0 is in the skill_0 state. Frames before that state
		// is entered, or after it ends, do nothing.
		if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.skill_0")) {
			
			Collider[] cols = Physics.OverlapSphere(transform.position, 1.2f );

			foreach (Collider col in cols) {

				// This stops the loop as soon as a previous collider in the same frame set timer,
				// so a single sweep hits one target.
				if (timer > 0) {
					return;
				}

				if (col.CompareTag ("player") == true) {

					if( !(col.transform.GetComponent <PhotonView> ().isMine) && GameManager.GetInst().roomState == roomState.Playing ) {
						
						// A target on team 0 is always hit; any other team is hit only when it
						// differs from the local player's team.
						if( col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team ) {

							// timer is set before any table parsing, so a parse failure below
							// still leaves this activation spent.
							timer = 0.5f;

							int k = 0;

							// A cell holds one value or a comma list indexed by the level in
							// sManager[k], one-based. For example, "10,20,30" at level 2 gives 20;
							// a single value applies at every level.
							string[] strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," );
							float d = 0;
							if( strs.GetLength (0) > 1 ) {
								d = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
							} else {
								d = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [0]);
							}

							strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," );
							float p = 0;
							if( strs.GetLength (0) > 1 ) {
								p = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
							} else {
								p = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [0]);
							}

							// mh starts as the owner's status[1] value, so that stat is always
							// added once as a flat amount, besides its percentage share below.
							float mh = DataConverter.GetInst().d_float ( p_ctr.status[1].value[0] );

							// While this object is active, the k = 1 columns add a second flat
							// part, a second percentage of status[1], and a percentage of the
							// target's missing amount.
							if (p_ctr.GetComponent <p_12> ().sObj[1].active == true) {

								k = 1;

								strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," );
								float d1 = 0;
								if( strs.GetLength (0) > 1 ) {
									d1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
								} else {
									d1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [0]);
								}

								strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," );
								float p1 = 0;
								if( strs.GetLength (0) > 1 ) {
									p1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
								} else {
									p1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [0]);
								}

								strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," );
								float s1 = 0;
								if( strs.GetLength (0) > 1 ) {
									s1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
								} else {
									s1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," ) [0]);
								}

								// The target's missing amount is max_value0() minus its status[0]
								// value. With stat 100, d1 = 10, p1 = 20, s1 = 10 and a target at
								// 600 of 1000, mh becomes 100 + 10 + 20 + 40 = 170.
								mh = mh + d1 + (DataConverter.GetInst().d_float ( p_ctr.status[1].value[0] ) * p1 * 0.01f) + ( ( DataConverter.GetInst().d_float(col.GetComponent<PlayerController>().max_value0())- DataConverter.GetInst().d_float(col.GetComponent<PlayerController>().status[0].value[0]) ) * (s1 * 0.01f ) );
							}

							// Without the bonus, stat 100, d = 20 and p = 50 give 100 + 20 + 50 =
							// 170. With the bonus example above, the total is 170 + 20 + 50 = 240.
							string sp = DataConverter.GetInst().e ( mh + d + (DataConverter.GetInst().d_float ( p_ctr.status[1].value[0] ) * p * 0.01f) );


							// The hit is addressed by the target's view ID, together with the
							// value passed through e and the owner's apply3().
							col.transform.GetComponent<PlayerController>().SendHitFunc( col.transform.GetComponent<PlayerController>().view.viewID, sp , 1, p_ctr.apply3() );

							// The hit sound is keyed by the local player's PlayerInfo[0], so it
							// follows the table row used for damage.
							col.GetComponent<PlayerController>().SendHitSoundFunc (col.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] ), "S", "0", 1 );

						}
					}
				}

				// Objects use the same formula through MobController but are hit without the team or room
				// state checks.
				if (col.CompareTag ("Object") == true) {

					// A hit on an object also ends this activation, the same as a player hit.
					timer = 0.5f;

					int k = 0;

					string[] strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," );
					float d = 0;
					if( strs.GetLength (0) > 1 ) {
						d = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
					} else {
						d = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [0]);
					}

					strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," );
					float p = 0;
					if( strs.GetLength (0) > 1 ) {
						p = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
					} else {
						p = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [0]);
					}

					// Same base as the player branch: the owner's status[1] counted once as a flat
					// amount.
					float mh = DataConverter.GetInst().d_float ( p_ctr.status[1].value[0] );

					if (p_ctr.GetComponent <p_12> ().sObj[1].active == true) {

						k = 1;

						strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," );
						float d1 = 0;
						if( strs.GetLength (0) > 1 ) {
							d1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
						} else {
							d1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv0[k]), "," ) [0]);
						}

						strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," );
						float p1 = 0;
						if( strs.GetLength (0) > 1 ) {
							p1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
						} else {
							p1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv1[k]), "," ) [0]);
						}

						strs = Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," );
						float s1 = 0;
						if( strs.GetLength (0) > 1 ) {
							s1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," ) [(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[k]) - 1)]);
						} else {
							s1 = System.Convert.ToSingle ( Regex.Split ( DataConverter.GetInst().d_string(TableManager.GetInst().ciList[ System.Convert.ToInt32 (GameManager.GetInst().LocalPlayerController.PlayerInfo[0]) ].sv2[k]), "," ) [0]);
						}

						// Here the missing amount comes from the MobController's max_value0() and
						// status[0], so the bonus grows as the object loses more.
						mh = mh + d1 + (DataConverter.GetInst().d_float ( p_ctr.status[1].value[0] ) * p1 * 0.01f) + ( ( DataConverter.GetInst().d_float(col.GetComponent<MobController>().max_value0())- DataConverter.GetInst().d_float(col.GetComponent<MobController>().status[0].value[0]) ) * (s1 * 0.01f ) );
					}

					string sp = DataConverter.GetInst().e ( mh + d + (DataConverter.GetInst().d_float ( p_ctr.status[1].value[0] ) * p * 0.01f) );

					// MobController's SendHitFunc takes the value and apply3() with no extra
					// integer, unlike the player call.
					col.transform.GetComponent<MobController>().SendHitFunc( col.transform.GetComponent<MobController>().view.viewID, sp , p_ctr.apply3() );

					col.GetComponent<MobController>().SendHitSoundFunc (col.GetComponent<MobController>().view.viewID, System.Convert.ToInt32( GameManager.GetInst().LocalPlayerController.PlayerInfo[0] ), "S", "0", 1 );
				}

			}

		}

	}

}
