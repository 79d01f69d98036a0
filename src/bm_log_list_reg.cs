/*
 * Sends request 50 for one log row, guarded by csw[50], with the player's info[0] and info[1], the
 * row's temp[0] to temp[4] and the button's value.
 */
using UnityEngine;
using System.Collections.Generic;


public class bm_log_list_reg : MonoBehaviour {
    public UILabel[] label;
    public UISprite[] sprite;


    public string[] temp = new string[10];

    public void btn_excute(string value)
    {
        // After the post, csw[50] stays set and this method never clears it, so further presses
        // return here.
        if (TableManager.GetInst().csw[50])
        {
            return;
        }
        Dictionary<string, string> dataPost = new Dictionary<string, string>();
        dataPost.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        dataPost.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        dataPost.Add("i3", DataConverter.GetInst().d_string(temp[0]));
        dataPost.Add("i4", DataConverter.GetInst().d_string(temp[1]));
        dataPost.Add("i5", DataConverter.GetInst().d_string(temp[2]));
        dataPost.Add("i6", DataConverter.GetInst().d_string(temp[3]));
        dataPost.Add("i7", DataConverter.GetInst().d_string(temp[4]));
        // Unlike the row fields, value goes into i8 as passed, without DataConverter.d_string.
        dataPost.Add("i8", value);

        TableManager.GetInst().helper.post(50, TableManager.GetInst().uList[50], dataPost);
        TableManager.GetInst().csw[50] = true;
    }
}
