/*
 * Plays a skill sound clip at this object's position 0.05 seconds after each enable, caching the
 * PlayerController three parents up.
 */
using UnityEngine;

public class Skill2SoundPlayer : MonoBehaviour {
    private PlayerController playerController;
    void OnEnable() {
        if (playerController == null) {
            playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        Invoke("sound", 0.05f);
    }

    private void sound() {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[2].s2[0], transform.position, 1f);
    }
}
