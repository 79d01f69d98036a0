/*
 * Synchronises a networked player over Photon. On each serialize tick the owner writes the state,
 * an optional skill_0_count animator float, the position and the yaw. Other clients read them in
 * the same order into PlayerController and the target pose fields, and Update moves remote copies
 * toward that pose.
 */
using UnityEngine;

public class p_sync : Photon.MonoBehaviour
{
    public Rigidbody rigidbody;
    public PlayerController anim;

    private float lastSynchronizationTime = 0f;
    private float syncDelay = 0f;
    private float syncTime = 0f;
    private Vector3 correctPlayerPos = new Vector3(0f, 9999f, 0f);
    private Quaternion correctPlayerRot = Quaternion.identity;
    private Vector3 syncStartPosition = new Vector3(0f, 9999f, 0f);
    private Vector3 syncEndPosition = new Vector3(0f, 9999f, 0f);
    private Quaternion syncStartRotation = Quaternion.identity;
    private Quaternion syncEndRotation = Quaternion.identity;
    private Quaternion rot = Quaternion.identity;

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        if (stream.isWriting)
        {
            stream.SendNext(anim.state);
            // The extra float is sent only for this fixed set of PlayerInfo[0] values, and the
            // reader applies the same test. Both sides must agree on PlayerInfo[0], or every later
            // ReceiveNext reads the wrong value. A missing or inactive animator still sends 0, so
            // the number of values stays fixed.
            if (anim.PlayerInfo[0].Equals("10") || anim.PlayerInfo[0].Equals("11") || anim.PlayerInfo[0].Equals("13") || anim.PlayerInfo[0].Equals("15") || anim.PlayerInfo[0].Equals("18") || anim.PlayerInfo[0].Equals("22") || anim.PlayerInfo[0].Equals("23") || anim.PlayerInfo[0].Equals("24") || anim.PlayerInfo[0].Equals("25"))
            {
                if (anim.anim != null && anim.anim.gameObject.GetActive())
                {
                    stream.SendNext(anim.anim.GetFloat("skill_0_count"));
                }
                else
                {
                    stream.SendNext(0f);
                }
            }
            stream.SendNext(transform.position);
            // Only the yaw is sent; pitch and roll are rebuilt as zero on receive.
            stream.SendNext(transform.eulerAngles.y);
        }
        else
        {
            anim.state = (int)stream.ReceiveNext();
            if (anim.PlayerInfo[0].Equals("10") || anim.PlayerInfo[0].Equals("11") || anim.PlayerInfo[0].Equals("13") || anim.PlayerInfo[0].Equals("15") || anim.PlayerInfo[0].Equals("18") || anim.PlayerInfo[0].Equals("22") || anim.PlayerInfo[0].Equals("23") || anim.PlayerInfo[0].Equals("24") || anim.PlayerInfo[0].Equals("25"))
            {
                float first = (float)stream.ReceiveNext();
                if (anim.anim != null && anim.anim.gameObject.GetActive())
                {
                    anim.anim.SetFloat("skill_0_count", first);
                }
                if (anim.anim2 != null && anim.anim2.gameObject.GetActive())
                {
                    anim.anim2.SetFloat("skill_0_count", first);
                }
            }
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = Quaternion.Euler(0, (float)stream.ReceiveNext(), 0);
        }
    }

    void Update()
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        if (!photonView.isMine)
        {
            // Gaps over 15 units snap. Smaller gaps close by 5 * deltaTime of the remaining
            // distance per frame, about 8% at 60 fps (0.0167 s). Until the first packet arrives
            // the target is (0, 9999, 0), so a remote copy snaps there.
            if (Vector3.Distance(transform.position, correctPlayerPos) > 15f)
            {
                transform.position = correctPlayerPos;
                transform.rotation = correctPlayerRot;
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, correctPlayerPos, 5 * Time.deltaTime);
                transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, 5 * Time.deltaTime);
            }
        }
    }
}
