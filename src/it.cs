/*
 * Drives the item store panel. It fills one it_list row per TableManager.iiList entry, shows or
 * hides the store panel (obj[0]) and the item-detail panel (obj[1]), and handles buying into and
 * selling out of UiManager.ivList. it_list and iv_list rows reach the panel through the static
 * instance set in Awake, so Awake must run before any row is clicked. Buying and selling change an
 * inventory slot, send the point change through SendPointFunc, redraw with iv.receive_inven and
 * call statusSync on the local player controller.
 */
using UnityEngine;

public class it : MonoBehaviour
{
    public GameObject[] obj;
    public UILabel[] Label;

    public it_list[] list;
    public UIGrid ilgrid;

    public UILabel[] iiLabel;
    public UILabel[] iiDetailLabel;
    public UILabel iiuopLabel;
    public UISprite[] iiSprite;
    public UIGrid iigrid;

    private static it inst = null;
    public static it GetInst()
    {
        return inst;
    }

    void Awake()
    {
        inst = this;
    }
    /// <summary>
    /// Every object in obj starts hidden, including the store and detail panels that open_store and
    /// open_itinfo show later.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < obj.GetLength(0); i++)
        {
            obj[i].active = false;
        }
    }

    /// <summary>
    /// All rows are hidden first, so rows past the table's length stay hidden; the table must not
    /// have more entries than list has rows, or list[i] goes out of range.
    /// </summary>
    public void receive_store()
    {
        for (int i = 0; i < list.GetLength(0); i++)
        {
            list[i].gameObject.active = false;
        }
        for (int i = 0; i < TableManager.GetInst().iiList.Count; i++)
        {
            list[i].label[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[i].bi[1]);
            // The price from bi[2] is shown with the " [sub]P" suffix; iv_list.select uses the
            // same suffix when it shows a fifth of a price.
            list[i].label[1].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[i].bi[2]) + " [sub]P";
            list[i].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[i].bi[0]);

            for (int l = 0; l < TableManager.GetInst().iiList[i].op.GetLength(0); l++)
            {
                // Empty entries stay empty rather than going through d_string, so the select
                // methods can skip them by length.
                if (TableManager.GetInst().iiList[i].op[l].Length > 0)
                {
                    list[i].op[l] = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[i].op[l]);
                }
                else
                {
                    list[i].op[l] = string.Empty;
                }
            }
            for (int l = 0; l < TableManager.GetInst().iiList[i].uop.GetLength(0); l++)
            {
                if (TableManager.GetInst().iiList[i].uop[l].Length > 0)
                {
                    list[i].uop[l] = DataConverter.GetInst().d_string(TableManager.GetInst().iiList[i].uop[l]);
                }
                else
                {
                    list[i].uop[l] = string.Empty;
                }
            }
            list[i].gameObject.active = true;
        }
    }

    /// <summary>
    /// Acts as a toggle. A closed store clears every row's highlight (sprite[1]), refreshes its
    /// rows, opens, and hides the detail panel; an open store is closed together with the detail
    /// panel.
    /// </summary>
    public void open_store()
    {
        if (!obj[0].active)
        {
            for(int i = 0; i < list.GetLength(0); i++)
            {
                list[i].sprite[1].gameObject.active = false;
            }
            receive_store();
            obj[0].active = true;
            obj[1].active = false;
        }
        else
        {
            close_store();
        }
    }
    public void close_store()
    {
        obj[0].active = false;
        obj[1].active = false;
    }
    public void open_itinfo()
    {
        obj[1].active = true;
    }
    public void close_itinfo()
    {
        for (int i = 0; i < list.GetLength(0); i++)
        {
            list[i].sprite[1].gameObject.active = false;
        }
        obj[1].active = false;
    }

    /// <summary>
    /// value is an item id in plain form; it is compared with table and slot entries only in the
    /// form returned by DataConverter.e or d_string.
    /// </summary>
    public void btn_buy(string value)
    {
        // For this fixed set of ids, the purchase is refused with a red room message if any
        // inventory slot already holds an id from the same set, e.g. owning 70 blocks buying 9.
        if (value.Equals("9") || value.Equals("73") || value.Equals("70") || value.Equals("75") || value.Equals("72"))
        {
            bool shoesCheck = false;
            for (int i = 0; i < UiManager.GetInst().ivList.GetLength(0); i++)
            {
                if (DataConverter.GetInst().d_string(UiManager.GetInst().ivList[i].info[0]).Equals("9") || DataConverter.GetInst().d_string(UiManager.GetInst().ivList[i].info[0]).Equals("70") || DataConverter.GetInst().d_string(UiManager.GetInst().ivList[i].info[0]).Equals("72") || DataConverter.GetInst().d_string(UiManager.GetInst().ivList[i].info[0]).Equals("73") || DataConverter.GetInst().d_string(UiManager.GetInst().ivList[i].info[0]).Equals("75"))
                {
                    shoesCheck = true;
                }
            }
            if (shoesCheck)
            {
                msg_mg.GetInst().room_base("신발 중복 구매 불가!", Color.red);
                return;
            }
        }

        for (int i = 0; i < GetInst().list.GetLength(0); i++)
        {
            GetInst().list[i].sprite[1].gameObject.active = false;
        }
        // 999 marks that no slot is free, and only the first slot with an empty info[0] is taken.
        // With fewer than 999 slots, a missing free slot leaves 999 and the check below returns
        // before any charge.
        int index = 999;
        for (int i = 0; i < UiManager.GetInst().ivList.GetLength(0); i++)
        {
            if (index == 999 && UiManager.GetInst().ivList[i].info[0].Length == 0)
            {
                index = i;
            }
        }
        if (index > UiManager.GetInst().ivList.GetLength(0))
        {
            return;
        }
        // Every table entry whose bi[0] matches is handled. GameInfo[0] must be at least the price
        // bi[2], and the charge is the price formatted "#0" with a minus sign, e.g. price 300
        // sends e("-300"). The slot then gets the id and an info[1] of e("1") before the inventory
        // is redrawn.
        for (int i = 0; i < TableManager.GetInst().iiList.Count; i++)
        {
            if (TableManager.GetInst().iiList[i].bi[0].Equals(DataConverter.GetInst().e(value)))
            {
                if (DataConverter.GetInst().d_float(GameManager.GetInst().LocalPlayerController.GameInfo[0]) >= DataConverter.GetInst().d_float(TableManager.GetInst().iiList[i].bi[2]))
                {
                    GameManager.GetInst().LocalPlayerController.SendPointFunc(DataConverter.GetInst().e("-" + DataConverter.GetInst().d_float(TableManager.GetInst().iiList[i].bi[2]).ToString("#0")));
                    UiManager.GetInst().ivList[index].info[0] = DataConverter.GetInst().e(value);
                    UiManager.GetInst().ivList[index].info[1] = DataConverter.GetInst().e("1");
                    GetInst().obj[1].active = false;
                    iv.GetInst().receive_inven();
                    GameManager.GetInst().LocalPlayerController.statusSync();
                    msg_mg.GetInst().detail_info("구입 완료.", Color.white);
                    AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[5], GameManager.GetInst().player.transform.position, 1f);
                }
                else
                {
                    msg_mg.GetInst().detail_info("포인트 부족.", Color.red);
                }
            }
        }
    }

    /// <summary>
    /// Only the first slot holding the id is cleared. A fifth of the table price is then refunded
    /// for each matching table entry, formatted "#0": price 500 refunds 100, and price 123 refunds
    /// 25 (24.6 rounded).
    /// </summary>
    public void btn_sell(string value)
    {
        for (int i = 0; i < GetInst().list.GetLength(0); i++)
        {
            GetInst().list[i].sprite[1].gameObject.active = false;
        }
        bool sell = false;
        for (int i = 0; i < UiManager.GetInst().ivList.GetLength(0); i++)
        {
            if (!sell && UiManager.GetInst().ivList[i].info[0].Equals(DataConverter.GetInst().e(value)))
            {
                sell = true;
                // The slot is emptied before receive_inven runs, so the redraw shows it blank.
                UiManager.GetInst().ivList[i].info[0] = string.Empty;
                UiManager.GetInst().ivList[i].info[1] = string.Empty;
                GetInst().obj[1].active = false;
                iv.GetInst().receive_inven();

                for (int j = 0; j < TableManager.GetInst().iiList.Count; j++)
                {
                    if (TableManager.GetInst().iiList[j].bi[0].Equals(DataConverter.GetInst().e(value)))
                    {
                        GameManager.GetInst().LocalPlayerController.SendPointFunc(DataConverter.GetInst().e((DataConverter.GetInst().d_float(TableManager.GetInst().iiList[j].bi[2]) / 5f).ToString("#0")));
                        GameManager.GetInst().LocalPlayerController.statusSync();
                        msg_mg.GetInst().detail_info("판매 완료.", Color.white);
                        AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[6], GameManager.GetInst().player.transform.position, 1f);
                    }
                }
            }
        }
    }
}
