/*
 * Each frame, this turns pObj toward this object and moves it forward at 20 units per second until
 * it is within 0.1 units.
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour {

	public GameObject pObj;

	void Update() {
		if (Vector3.Distance(transform.position, pObj.transform.position) > 0.1f) {
			pObj.transform.LookAt (transform.position);
			pObj.transform.Translate(Vector3.forward * 20.0F * Time.deltaTime);
		}
	}
}
