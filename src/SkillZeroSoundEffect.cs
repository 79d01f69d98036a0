/*
 * Plays effectChar[15].s0[4] at quarter volume 0.05 seconds after each enable.
 */
using UnityEngine;

public class SkillZeroSoundEffect : MonoBehaviour 
{
    void OnEnable()
    {
        Invoke("sound", 0.05f);
    }

    void sound()
    {
        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[15].s0[4], transform.position, 0.25f);
    }
}
