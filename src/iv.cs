/*
 * Redraws the inventory from UiManager.ivList. Each slot is reset to blank labels and sprite "0",
 * then filled from the TableManager.iiList entry whose bi[0] equals the slot's info[0], and
 * finally copied into the matching store_list row. Both list and store_list need at least as many
 * rows as ivList has slots. it.btn_buy and it.btn_sell call receive_inven after changing a slot,
 * and iv_list.select relies on the "0" sprite name to skip empty slots.
 */
using UnityEngine;

public class iv : MonoBehaviour
{
    public iv_list[] list;
    public iv_list[] store_list;

    private static iv inst = null;
    public static iv GetInst()
    {
        return inst;
    }
    void Awake()
    {
        inst = this;
    }

    public void receive_inven()
    {
        for (int i = 0; i < UiManager.GetInst().ivList.GetLength(0); i++)
        {
            list[i].label[0].text = string.Empty;
            list[i].label[1].text = string.Empty;
            list[i].label[2].text = string.Empty;
            list[i].sprite[0].spriteName = "0";
            for (int l = 0; l < list[i].op.GetLength(0); l++)
            {
                list[i].op[l] = string.Empty;
            }
            for (int j = 0; j < TableManager.GetInst().iiList.Count; j++)
            {
                // Empty slots never match, so they keep the blank labels and the "0" sprite set
                // above. label[1] gets the table price and label[2] the slot's info[1], which
                // it.btn_buy sets to e("1").
                if (UiManager.GetInst().ivList[i].info[0].Length > 0 && UiManager.GetInst().ivList[i].info[0].Equals(TableManager.GetInst().iiList[j].bi[0]))
                {

                    list[i].label[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[j].bi[1]);
                    list[i].label[1].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[j].bi[2]);
                    list[i].label[2].text = DataConverter.GetInst().d_string(UiManager.GetInst().ivList[i].info[1]);
                    list[i].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[j].bi[0]);
                    for (int l = 0; l < TableManager.GetInst().iiList[j].op.GetLength(0); l++)
                    {
                        if (TableManager.GetInst().iiList[j].op[l].Length > 0)
                        {
                            list[i].op[l] = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[j].op[l]);
                        }
                        else
                        {
                            list[i].op[l] = string.Empty;
                        }
                    }
                    for (int l = 0; l < TableManager.GetInst().iiList[j].uop.GetLength(0); l++)
                    {
                        if (TableManager.GetInst().iiList[j].uop[l].Length > 0)
                        {
                            list[i].uop[l] = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[j].uop[l]);
                        }
                        else
                        {
                            list[i].uop[l] = string.Empty;
                        }
                    }
                }
            }
            // The store copy takes the finished text, so it matches the inventory row whether or
            // not a table entry was found. The op and uop copies run once per table entry, each
            // over that entry's array length.
            store_list[i].label[0].text = list[i].label[0].text;
            store_list[i].label[1].text = list[i].label[1].text;
            store_list[i].label[2].text = list[i].label[2].text;
            store_list[i].sprite[0].spriteName = list[i].sprite[0].spriteName;
            for (int j = 0; j < TableManager.GetInst().iiList.Count; j++)
            {
                for (int l = 0; l < TableManager.GetInst().iiList[j].op.GetLength(0); l++)
                {
                    store_list[i].op[l] = list[i].op[l];
                }
            }
            for (int j = 0; j < TableManager.GetInst().iiList.Count; j++)
            {
                for (int l = 0; l < TableManager.GetInst().iiList[j].uop.GetLength(0); l++)
                {
                    store_list[i].uop[l] = list[i].uop[l];
                }
            }
        }
    }
}
