/*
 * Runs skill 1's orbiting orbs: on enable it shows every orb with a sound after 0.05 s and spins
 * root each frame while keeping itself unrotated. After a 0.5 s delay, only the owning client
 * checks each active orb for a hostile player or an Object within 2.5 units, then hides the orb
 * and calls s_1_bullet with its index.
 */
using UnityEngine;

public class Skill1Effect : MonoBehaviour
{
	private PlayerController controller;
	public Transform root;
	public Vector3 speed;
	public Transform[] pObj;

	public double startTime;

	void OnEnable()
	{
		if(controller == null) controller = transform.parent.parent.parent.GetComponent<PlayerController>();
		startTime = PhotonNetwork.time + 0.5;
		Invoke("sound",0.05F);
	}
	void OnDisable()
	{
		root.rotation = Quaternion.Euler(0,0,0);
		// Reset so the next enable starts from an upright root and a fresh start time.
		startTime = 0F;
	}
	void sound()
	{
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[16].s1[0],transform.position,1F);
		int max = pObj.GetLength(0);
		for(int i=0;i<max;i++)
		{
			pObj[i].gameObject.SetActive(true);
		}
	}

	void Update ()
	{
		//부모회전 방지
		transform.rotation = Quaternion.Euler(0,0,0);
		//빙글빙글
		root.Rotate(speed);

		//마스터권한
		if(!controller.view.isMine) return;
		if(PhotonNetwork.time < startTime) return;
		
		int inactive = 0;
		int max = pObj.GetLength(0);
		for(int i=0;i<max;i++)
		{
			if(pObj[i].gameObject.activeSelf == true)
			{
				Collider[] cols = Physics.OverlapSphere(pObj[i].transform.position, 2.5F);
				foreach(Collider col in cols)
				{
					if(col.CompareTag("player") && !col.transform.GetComponent<PhotonView>().isMine && GameManager.GetInst().roomState == roomState.Playing )
					{
						if(col.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != col.transform.GetComponent<PlayerController>().team)
						{
							pObj[i].gameObject.SetActive(false);
							controller.GetComponent<CharacterSkills>().s_1_bullet(col.transform,i);
							break;
						}
					}
					else if(col.CompareTag("Object"))
					{
						pObj[i].gameObject.SetActive(false);
						controller.GetComponent<CharacterSkills>().s_1_bullet(col.transform,i);
						break;
					}
				}
			}
			else
			{
				inactive += 1;
			}
		}
		// The count is fixed at 3 rather than pObj's length; once reached, sTimer[1] is zeroed
		// locally and by RPC so animFuncManager turns the effect off.
		if(inactive >= 3)
		{
			controller.GetComponent<CharacterSkills>().sTimer[1] = 0F;
			controller.GetComponent<CharacterSkills>().photonView.RPC("SendSkill_1",PhotonTargets.All,new object[]{System.Convert.ToDouble(0F)});
		}
	}
}
