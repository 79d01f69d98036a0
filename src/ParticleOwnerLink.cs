/*
 * Resets a timer when enabled and caches the PlayerController three parents up.
 */
using UnityEngine;

public class ParticleOwnerLink : MonoBehaviour {
	private PlayerController controller;
	
	private float timer;
	
	void OnEnable(){
		timer = 0;
	}
	
	void Start () {
		controller = transform.parent.parent.parent.GetComponent<PlayerController>();
	}
}
