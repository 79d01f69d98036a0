/*
 * Plays effectChar[7].s1[0] at this object's position every time it is enabled; the
 * PlayerController three parents up is looked up once and cached.
 */
using UnityEngine;

public class SkillSound1 : MonoBehaviour {
    PlayerController playerController;
    void OnEnable() {
        if (playerController == null) {
            playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[7].s1[0], transform.position, 1f);
    }
}
