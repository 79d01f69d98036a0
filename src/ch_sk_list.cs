/*
 * Applies a skin choice: an entry whose first sprite is not tinted pure white is refused with a
 * message, otherwise its sprite name is saved and shown.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ch_sk_list : MonoBehaviour {
    public UISprite[] sprite;
    public string[] borderValue;

    public void select()
    {
        if (sprite[0].color != new Color(1, 1, 1, 1))
        {
            msg_mg.GetInst().room_base("보유 중인 스킨이 아닙니다. 구입 하셨다면 가방을 확인해 주세요.", Color.red);
        }
        else
        {
            string[] dataStr = Regex.Split(sprite[0].spriteName, @"_");

            // The key is "sk" + info[0] + the name's text before its first underscore, e.g. "a"
            // for "a_2"; the value is the full name passed through e.
            PlayerPrefs.SetString("sk" + UiManager.GetInst().info[0] + dataStr[0], DataConverter.GetInst ().e (sprite[0].spriteName));

            ch_mg.GetInst().setSkinView(dataStr[0]);

            msg_mg.GetInst().room_base("스킨 변경 완료.", Color.yellow);
        }
    }
}
