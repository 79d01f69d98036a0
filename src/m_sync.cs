/*
 * Keeps a networked mob's animation state and movement in step over Photon. The owner writes the
 * state and then, unless `anim` is named "GATE", its rotation, rigidbody position and velocity;
 * receivers read them back in that same order. Each received packet sets an end position
 * extrapolated by velocity over the time since the last packet. `Update` then moves the rigidbody
 * from where it stood at receipt toward that end.
 */
using System;
using UnityEngine;

public class m_sync : Photon.MonoBehaviour
{
    public Rigidbody rigid;

    public MobController anim;

    private float lastSynchronizationTime;
    private float syncDelay;
    private float syncTime;

    /// <summary>
    /// Before any packet arrives both endpoints are equal, so on a remote copy `Update` holds the
    /// body at this point.
    /// </summary>
    private Vector3 syncStartPosition = new Vector3(0, -9999, 0);
    private Vector3 syncEndPosition = new Vector3(0, -9999, 0);

    private Quaternion syncStartRotation = Quaternion.identity;
    private Quaternion syncEndRotation = Quaternion.identity;

    private Quaternion rot = Quaternion.identity;


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        Vector3 position = Vector3.zero;

        Vector3 velocity = Vector3.zero;
        if (stream.isWriting)
        {

            stream.SendNext(anim.state);

            if (!anim.name.Equals("GATE"))
            {

                stream.SendNext(transform.rotation);
                position = rigid.position;
                stream.Serialize(ref position);
                velocity = rigid.velocity;
                stream.Serialize(ref velocity);
            }
        }
        else
        {

            // Reads must follow the write order above, or values land in the wrong fields.
            anim.state = (int)stream.ReceiveNext();

            if (!anim.name.Equals("GATE"))
            {

                rigid.rotation = (Quaternion)stream.ReceiveNext();
                stream.Serialize(ref position);
                stream.Serialize(ref velocity);

                syncTime = 0f;
                // Packets at t=1.0 and t=1.1 give syncDelay 0.1; with velocity (5,0,0) the end
                // point lies 0.5 units ahead along x.
                syncDelay = Time.time - lastSynchronizationTime;
                lastSynchronizationTime = Time.time;

                syncEndPosition = position + velocity * syncDelay;
                syncStartPosition = rigid.position;
            }
        }

    }
    void Update()
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }

        if (anim.name.Equals("GATE"))
        {
            return;
        }

        if (!photonView.isMine)
        {
            syncTime += Time.deltaTime;
            // Lerp clamps its fraction to 0..1, so once syncDelay has passed the body waits at the
            // end point for the next packet.
            rigid.position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
        }
    }

}
