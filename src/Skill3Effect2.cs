/*
 * On each enable, shows pObj, plays skill 3's clip after 0.05 s and asks the character's
 * CharacterSkills to spawn its particle; SendSkill_3_off later hides pObj.
 */
using UnityEngine;

public class Skill3Effect2 : MonoBehaviour
{
	private PlayerController controller;
	public GameObject pObj;
	void OnEnable()
	{
		if(controller == null) controller = transform.parent.parent.parent.GetComponent<PlayerController>();
		Invoke("sound",0.05F);
		pObj.SetActive(true);
		controller.GetComponent<CharacterSkills>().s_3_create();
	}
	void sound()
	{
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[16].s3[0],transform.position,1F);
	}
}
