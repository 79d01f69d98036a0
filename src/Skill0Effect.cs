/*
 * Plays skill 0's clip from effectChar entry 16 at the effect's position 0.05 s after each enable,
 * caching the PlayerController three parents up.
 */
using UnityEngine;

public class Skill0Effect : MonoBehaviour
{
	private PlayerController controller;

	void OnEnable()
	{
		if(controller == null) controller = transform.parent.parent.parent.GetComponent<PlayerController>();



		
		Invoke("sound",0.05F);
	}
	void sound()
	{
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[16].s0[0],transform.position,1F);
	}
}
