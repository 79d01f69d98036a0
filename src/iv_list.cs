/*
 * An inventory row. select works only while the store panel it.obj[0] is open and the row holds an
 * item. It fills the shared detail panel the way it_list.select does, but shows a fifth of the
 * price and shows obj[3] instead of obj[2].
 */
using System;
using UnityEngine;

public class iv_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;
    public string[] op;
    public string[] uop;

    public void select()
    {
        if(!it.GetInst().obj[0].active)
        {
            return;
        }

        if(sprite[0].spriteName.Length == 0 || sprite[0].spriteName.Equals("0"))
        {
            return;
        }
        it.GetInst().iiLabel[0].text = label[0].text;
        // The price text is read back as a number and divided by 5 to match the refund in
        // it.btn_sell: "250" shows "50 [sub]P". A non-numeric label makes Convert.ToSingle throw.
        it.GetInst().iiLabel[1].text = (Convert.ToSingle(label[1].text) / 5f).ToString("#0") + " [sub]P";
        it.GetInst().iiSprite[0].spriteName = sprite[0].spriteName;
        int l = 0;
        for (int i = 0; i < op.GetLength(0); i++)
        {
            it.GetInst().iiDetailLabel[i].text = string.Empty;
            if (op[i].Length > 0)
            {
                it.GetInst().iiDetailLabel[l].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[i]) + op[i];
                l++;
            }
        }
        l = 0;
        it.GetInst().iiuopLabel.text = string.Empty;
        for (int i = 0; i < uop.GetLength(0); i++)
        {
            if (uop[i].Length > 0)
            {
                if (l > 0)
                {
                    it.GetInst().iiuopLabel.text += "\n" + uop[i];
                }
                else
                {
                    it.GetInst().iiuopLabel.text = uop[i];
                }
                l++;
            }
        }
        it.GetInst().iigrid.Reposition();
        it.GetInst().open_itinfo();
        it.GetInst().obj[2].active = false;
        it.GetInst().obj[3].active = true;
    }
}
