/*
 * Returns a pooled particle object to GameManager's addPool[index]. First, if a SkillController5
 * is set, it is told to drop this component's own GameObject. mpFalse2 is a coroutine that waits
 * time seconds; mpFalse3 acts at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleRemover : MonoBehaviour {
	public GameObject target;
	public SkillController5 particleSkill;

	public IEnumerator mpFalse2(GameObject obj, float time, int index){
		yield return new WaitForSeconds(time);
		if(particleSkill!=null){
			particleSkill.particleRemove(gameObject);
		}
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}

	public void mpFalse3(GameObject obj, float time, int index){
		if(particleSkill!=null){
			particleSkill.particleRemove(gameObject);
		}
		GameManager.GetInst().addPool[index].particleObj.RemoveItem(obj);
	}
}
