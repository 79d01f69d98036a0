/*
 * Shows a panel of rows filled from a server list: ar hides every row, opens obj[0] and sends GET
 * request 34 unless csw[34] is already set, and func_a_inven then fills one row per JSON entry.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class swad : MonoBehaviour {
    public swadlist[] list;
    public GameObject[] obj;

    static swad inst = null;
    public static swad GetInst()
    {
        return inst;
    }
    void Awake()
    {
        inst = this;
    }

    public void ar () {
        for (int i = 0; i < list.GetLength(0); i++)
        {
            list[i].gameObject.SetActive(false);
        }
        obj[0].SetActive(true);


        // csw[34] is set after the request and never cleared here, so later calls only reopen the
        // emptied panel.
        if (TableManager.GetInst().csw[34])
        {
            return;
        }

        Dictionary<string, string> dataPost = new Dictionary<string, string>();
        TableManager.GetInst().helper.get(34, TableManager.GetInst().uList[34]);
        TableManager.GetInst().csw[34] = true;
    }
	
    public void close()
    {
        obj[0].SetActive(false);
    }
	public void func_a_inven(JsonData json)
    {
        // Entry i fills row i, with fields 0 and 1 as labels and field 2 as its url; json must not
        // hold more entries than list, and rows past json.Count stay hidden from ar.
        for (int i = 0; i < json.Count; i++)
        {
            JsonData tempJd = json[i];
            list[i].label[0].text = DataConverter.GetInst().d_string(tempJd[0].ToString());
            list[i].label[1].text = DataConverter.GetInst().d_string(tempJd[1].ToString());
            list[i].url = DataConverter.GetInst().d_string(tempJd[2].ToString());
            list[i].gameObject.SetActive(true);
        }
    }
}
