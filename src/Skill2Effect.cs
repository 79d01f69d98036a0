/*
 * Caches the PlayerController three parents up and, 0.05 s after each enable, plays skill 2's two
 * clips from effectChar entry 16 at volumes 0.5 and 0.8.
 */
using UnityEngine;

public class Skill2Effect : MonoBehaviour
{
	private PlayerController controller;

	void OnEnable()
	{
		if(controller == null) controller = transform.parent.parent.parent.GetComponent<PlayerController>();
		Invoke("sound",0.05F);
	}
	void sound()
	{
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[16].s2[0],transform.position,0.5F);
		AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[16].s2[1],transform.position,0.8F);
	}
}
