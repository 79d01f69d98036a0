/*
 * Moves a pooled effect along an arc from startPos to destPos and keeps a ground marker at
 * destPos. On landing, the client that owns the SkillController4 checks whether the owner's own
 * player is standing there, and if so gives back an axe stack.
 */
using UnityEngine;

public class ArcParticle : MonoBehaviour {
	public SkillController4 owner;

	public Vector3 startPos;
	public Vector3 destPos;
	public float timer;
	
	public float velocityX;
	public float velocityY;
	public float velocityZ;
	
	public float[] value;

	public GameObject destObj;

	public GameObject[] destParticle;
	
	void Update()
	{
		timer += Time.deltaTime;
		
		// Horizontal motion is linear and vertical motion is a parabola. value[2] scales time on x
		// and z and also scales the fall term. With the velocities from SendAttack_s0_hit and
		// value {0.5, 4, 1}, y = 0.05 + 4t − 2t², which peaks at 2.05 when t = 1 and returns to
		// 0.05 when t = 2, just as x and z reach destPos.
		float tempx = startPos.x + velocityX * timer * value[2];
		float tempy = startPos.y + velocityY * timer - value[0] * value[1] * timer * timer * value[2];
		float tempz = startPos.z + velocityZ * timer * value[2];
		
		transform.position = new Vector3(tempx, tempy, tempz);

		destObj.transform.position = destPos;
		destObj.transform.rotation = Quaternion.Euler(90f, 0, 0);



		// The owner sees destParticle[0] as the marker and every other client sees
		// destParticle[1].
		if(owner.playerController.view.isMine){
			destParticle[0].SetActive(true);
			destParticle[1].SetActive(false);
		}
		else{
			destParticle[0].SetActive(false);
			destParticle[1].SetActive(true);
		}

		// hasLanded turns true only after the arc rises above 0.5, so the start height of 0.05
		// does not count as a landing. Once the arc falls to 0.2 the object is disabled, whether
		// or not anything was picked up.
		if(hasLanded && tempy <= 0.2f){
			if(owner.playerController.view.isMine){
				// Only the owning client tests for pickup, within a radius of 0.7. It then
				// broadcasts SendSkill_0 with sw=true so that every client plays the pickup effect
				// at destPos.
				Collider[]  mCollider = Physics.OverlapSphere(transform.position, 0.7f);
				for(int i=0; i<mCollider.GetLength(0); i++){
					if(mCollider[i].transform.tag == "player" && 
					   mCollider[i].transform.GetComponent<PlayerController>() == owner.playerController){

						owner.downTimer = PhotonNetwork.time + 5;
						owner.axeCount = owner.axeCount + 1;
						if(owner.axeCount > 2){
							owner.axeCount = 2;
						}
						owner.sTimer[0] = PhotonNetwork.time + 1;
						                
						owner.photonView.RPC("SendSkill_0", PhotonTargets.All, PhotonNetwork.time + 1, owner.axeCount, true, destPos.x, destPos.z);
						hasLanded = false;
						gameObject.SetActive(false);
					}
				}
			}
			hasLanded = false;
			gameObject.SetActive(false);
		}
		else if(tempy > 0.5f){
			hasLanded = true;
		}
		
	}
	public bool hasLanded;
}
