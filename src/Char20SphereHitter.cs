/*
 * Runs a timed area hit for the owner's skill. Each enable resets the hit count and matches bgm
 * volume to the owner's effect sound. Then, on the owning client only, every 0.2 seconds a
 * 2.8-unit sphere passes each enemy player or Object to SkillController5.s_3_hit. After 14 scans,
 * or while ccBorder is visible, the owner returns to idle and this object deactivates.
 */
using UnityEngine;

public class Char20SphereHitter : MonoBehaviour {
	private PlayerController playerController;
	private SkillController5 skillController;
	public AudioSource bgm;
	public float timer;
	public int hitCount;

	void OnEnable () {
		if(playerController==null){
			playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
		}
		if(skillController==null){
			skillController = playerController.GetComponent<SkillController5>();
		}
		Invoke("sound", 0.05f);
		hitCount = 0;
		bgm.volume=playerController.effectSound.volume;
	}

	private void sound(){
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[20].s3[0], transform.position, 1f);
	}
	
	void Update () {
		if(!playerController.view.isMine){
			return;
		}
		// hitCount counts scans rather than targets, so a scan that finds nothing still uses one
		// of the 14.
		if(hitCount>=14 || GameManager.GetInst().ccBorder.alpha>0){
			playerController.anim.Play("idle");
			playerController.state = 0;
			gameObject.active=false;
			return;
		}
		if(timer>0){
			timer-=Time.deltaTime;
		}

		if(timer>0){
			return;
		}

		Collider[] hitObj = Physics.OverlapSphere(transform.position,2.8f);
		foreach (var col in hitObj) {
			if(col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine
				&& GameManager.GetInst().roomState == roomState.Playing){
				if(col.transform.GetComponent<PlayerController>().team==0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team){
					skillController.s_3_hit(col.transform);
				}
			}else if(col.CompareTag("Object")){
				skillController.s_3_hit(col.transform);
			}
		}
		timer=0.2f;
		hitCount++;
	}
}
