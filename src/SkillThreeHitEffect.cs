using UnityEngine;

/// <summary>
/// Character 15's skill 3 follow-up strike. Character15Controller.SendSkill_3_hit
/// takes it from GameManager.addPool[16] with the caster's yaw and returns it after 2 s. Its
/// pp_15_3_piece children fly out from their starting places and do the hitting; this hands them
/// p_ctr and itself, and close() puts them all away when one runs into an enemy remover.
/// </summary>
public class SkillThreeHitEffect : MonoBehaviour {
	public PlayerController p_ctr;
	public pp_15_3_piece[] pieces;
	private Vector3[] startPosition;
	private Quaternion[] startRotation;

	void Awake() {
		// The pieces move away every use, so their starting places are kept for the next one.
		startPosition = new Vector3[pieces.Length];
		startRotation = new Quaternion[pieces.Length];
		for(int i = 0; i < pieces.Length; i++) {
			startPosition[i] = pieces[i].transform.localPosition;
			startRotation[i] = pieces[i].transform.localRotation;
		}
	}

	void OnEnable() {
		// The pieces wait until p_ctr, set by SendSkill_3_hit after the pool hands this out, is in
		// place, so that none of them hits for a caster of an earlier use.
		for(int i = 0; i < pieces.Length; i++) {
			pieces[i].gameObject.SetActive(false);
			pieces[i].transform.localPosition = startPosition[i];
			pieces[i].transform.localRotation = startRotation[i];
		}
		Invoke("shot", 0.05f);
	}

	void shot() {
		for(int i = 0; i < pieces.Length; i++) {
			pieces[i].p_ctr = p_ctr;
			pieces[i].pp_15_3 = this;
			pieces[i].gameObject.SetActive(true);
		}
	}

	public void close() {
		CancelInvoke("shot");
		for(int i = 0; i < pieces.Length; i++) {
			pieces[i].gameObject.SetActive(false);
		}
	}
}
