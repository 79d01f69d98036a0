/*
 * Returns this pooled object to the owner's third pool 10 seconds after each enable.
 */
using UnityEngine;

public class pb_23_3 : MonoBehaviour {
	public p_23 p_23;

	public GameObject[] pObj;

	private void OnEnable(){
		Invoke ("removeObj", 10f);
	}

	private void removeObj(){
		p_23.pool[2].bulletPool.RemoveItem (gameObject);
	}
}
