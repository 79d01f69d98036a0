/*
 * One kill-log row with an expiry time. newRecord restarts its tween and sets logTime to
 * PhotonNetwork.time plus duration, e.g. 100 + 30 = 130. Only the row at kl.list[0] checks its
 * expiry, and it shifts the log once that time passes.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class kl_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;
    public TweenPosition TP;
    public double logTime;
    public double duration = 30d;

    public void newRecord()
    {
        TP.ResetToBeginning();
        TP.ResetToBeginning();
        TP.enabled = true;
        logTime = PhotonNetwork.time + duration;
        gameObject.active = true;
    }

    void Update()
    {
        if (PhotonNetwork.room == null || kl.GetInst().list[0] != this)
        {
            return;
        }
        if (PhotonNetwork.time > logTime)
        {
            logTime = 0d;
            kl.GetInst().updateList();
        }
    }
}
