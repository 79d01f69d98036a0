/*
 * When enabled on the local player's object, sets KeyInput's shortlockTime 0.04 s past network
 * time, then after 0.25 s clears it and sets the joystick's mPressed.
 */
using UnityEngine;

public class AttackLockTrigger : MonoBehaviour
{
    PlayerController p_ctr;

    void OnEnable()
    {
        if (p_ctr == null)
        {
            p_ctr = transform.parent.parent.parent.GetComponent<PlayerController>();
        }
        if (p_ctr.view.isMine)
        {
            KeyInput.GetInst().shortlockTime = PhotonNetwork.time + 0.04f;
            Invoke("resetPress", 0.25f);
        }
    }

    void resetPress()
    {
        KeyInput.GetInst().shortlockTime = 0;
        UIJoystick.GetInst().mPressed = true;
    }
}
