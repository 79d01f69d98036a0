/*
 * Shows frame rate and Photon ping in fpsLabel while in a room, refreshing every two seconds of
 * PhotonNetwork.time and adding each shown fps to fpsList; outside a room the label, the list and
 * the refresh timer are cleared.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class fps : MonoBehaviour
{
    public UILabel fpsLabel;
    public List<float> fpsList = new List<float>();
    private float deltaTime = 0.0f;
    private double gapTime = 0d;

    void Update()
    {
        if (PhotonNetwork.room == null)
        {
            gapTime = 0d;
            if (fpsLabel.text.Length > 0)
            {
                fpsLabel.text = string.Empty;
            }
            if (fpsList.Count > 0)
            {
                fpsList.Clear();
            }
            return;
        }

        // Exponential moving average where each frame moves a tenth of the way toward the new
        // frame time: a steady 0.0167 s gives fps 60, shown as "60", and "#00" pads 7 to "07".
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        
        if (PhotonNetwork.time < gapTime)
        {
            return;
        }
        gapTime = PhotonNetwork.time + 2d;

        float fps = 1.0f / deltaTime;
        string ping = string.Empty;
        if (PhotonNetwork.room != null)
        {
            ping = PhotonNetwork.GetPing() + " ms";
        }
        fpsLabel.text = "fps " + fps.ToString("#00") + "   " + ping;
        if (PhotonNetwork.room != null)
        {
            fpsList.Add(Convert.ToSingle(fps));
        }
    }
}
