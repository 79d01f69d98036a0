/*
 * Buy button of one listing row: refuses the player's own item or one priced above their RP, and
 * otherwise posts request 48 with the player's info[0] and info[1] and the row's temp[0] to
 * temp[5].
 */
using UnityEngine;
using System.Collections.Generic;

public class bm_list_list : MonoBehaviour {
    public UILabel[] label;
    public UISprite[] sprite;

    public string[] temp = new string[10];
    public void Btn_buy()
    {

        if (DataConverter.GetInst().d_string(temp[1]).Equals(PhotonNetwork.playerName))
        {
            msg_mg.GetInst().room_base("본인 물품은 구매하실 수 없습니다.", Color.red);
        }
        else if (DataConverter.GetInst().d_float(UiManager.GetInst().info[7]) < DataConverter.GetInst().d_float(temp[5]))
        {
            // Both values are compared as floats: 100 RP against a temp[5] price of 150 lands
            // here, and it also opens bm's rpObj.
            msg_mg.GetInst().room_base("RP가 부족합니다.", Color.red);
            bm.GetInst().rpObj.SetActive(true);
        }
        else
        {
            // csw[48] is set after the post and never cleared here, so while it holds, taps return
            // silently.
            if (TableManager.GetInst().csw[48])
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
            dataPost.Add("i8", DataConverter.GetInst().d_string(temp[5]));

            TableManager.GetInst().helper.post(48, TableManager.GetInst().uList[48], dataPost);
            TableManager.GetInst().csw[48] = true;
        }


    }
}
