/*
 * While the left button is held, raycasts from the main camera against `layer` and moves this
 * marker and its particle effect to the hit point, at most once every 0.1 seconds.
 */
using System;
using UnityEngine;

public class mp : MonoBehaviour {
    public LayerMask layer;
    public ParticleSystem particle;
    public GameObject player;
    public float timer;
	// Update is called once per frame
	void Update () {
        if (player == null)
        {
            // Waits until the GameManager has a player, skipping this frame.
            player = GameManager.GetInst().player;
            return;
        }

        timer -= Time.deltaTime;
        if (timer > 0)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
            {
                // Fires only when the hovered UI object is "UI Root" and the hit lies more than
                // 0.75 units from the player.
                if ( UICamera.hoveredObject.name.Equals("UI Root") &&
                    Vector3.Distance(player.transform.position, hit.point) > 0.75f)
                {
                    transform.position = hit.point;

                    particle.time = 0;
                    particle.Play();
                    timer = 0.1f;
                }
            }
        }
    }
}
