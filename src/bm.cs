/*
 * Runs the player market screen, which has three tabs: one for listing inventory items for sale,
 * one for browsing and buying other players' listings, and one for the player's buy and listing
 * history. Button handlers check the inputs and post numbered requests through TableManager's
 * helper. Each request number has its own csw busy flag, set right after posting, and nothing in
 * this class clears it. The func_bm_* methods read the JSON replies and fill prebuilt row
 * components. bm_list rows call back through the static GetInst accessor. Selecting a row stores
 * its data in siTemp, which the register flow then reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

//유저 거래소(BM)
public class bm : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInst returns null until this component has woken up; bm_list.select
    /// depends on it.
    /// </summary>
    private static bm inst = null;

    //아이템 오브젝트
    public GameObject listObj;

    //그리드
    public UIGrid grid;

    //패널
    public UIPanel gridScroll;

    //선택된 아이템 설명
    public UILabel[] siLabel;

    //선택된 스프라이트
    public UISprite[] siSprite;

    //보관기관 보이기
    public GameObject siObj;

    //개수 및 가격
    public UIInput[] siInput;

    //탭
    public GameObject[] tabObj;

    //열리는 오브젝트
    public GameObject[] obj;

    //탭 레이블
    public UILabel[] tabLable;

    //등록 확인
    public UILabel[] rcLabel;
    public UISprite[] rcSprite;

    //RP충전
    public GameObject rpObj;

    /// <summary>
    /// Fixed pool of market listing rows. func_bm_list fills them by reply index, and the
    /// pagination methods hide all of them before each request.
    /// </summary>
    public bm_list_list[] bll;
    
    /// <summary>
    /// History rows for the player's own listings (sold, expired or still listed), filled by
    /// func_bm_log_list with their own counter.
    /// </summary>
    public bm_log_list_reg[] bllr;
    /// <summary>
    /// History rows for purchases, filled separately from bllr so the two kinds keep their own
    /// order.
    /// </summary>
    public bm_log_list_buy[] bllb;

    /// <summary>
    /// Holds the current page number as text. It is the only page state, and page_up and page_down
    /// parse it back with Convert.ToInt32.
    /// </summary>
    public UILabel pageLabel;
    public UIPanel scollPanel;

    /// <summary>
    /// Grows in viewInven to match piv's inventory count and is never shrunk; rows that are not
    /// used are only deactivated.
    /// </summary>
    public List<bm_list> list = new List<bm_list>();

    void Awake()
    { 
        inst = this;
    }

    void Start()
    {
        init();
    }

    public static bm GetInst()
    {
        return inst;
    }

    /// <summary>
    /// Replaced by bm_list.select with the selected row's own temp array, as a shared reference and
    /// not a copy. Btn_reg reads the item key from index 3.
    /// </summary>
    public string[] siTemp = new string[10];

    /// <summary>
    /// Clears the selection: every inventory row goes back to the unselected colour that
    /// bm_list.select also uses, and the detail panel and the register confirmation are hidden.
    /// </summary>
    public void init()
    {
        //아이템 초기화
        for (int i = 0; i < list.Count; i++)
        {
            list[i].sprite[0].color = new Color(0.0f, 0.53f, 0.42f);
        }

        //UI 창 초기화
        siObj.SetActive(false);
        obj[0].SetActive(false);
    }

    //인벤토리 확인
    public void viewInven()
    {
        // Adds only the rows missing beyond the current count. Example: with 3 existing rows and 5
        // inventory items, clones are made for indexes 3 and 4.
        for (int i = list.Count; i < piv.GetInst().list.Count; i++)
        {
            GameObject clone = (GameObject)Instantiate(listObj, Vector3.zero, Quaternion.identity);
            clone.transform.parent = grid.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            list.Add(clone.GetComponent<bm_list>());
            list[i].gameObject.SetActive(false);
        }

        int j = 0;

        // Packs the matching inventory items into consecutive slots using j, so skipped items
        // leave no gaps in the grid.
        for (int i = 0; i < piv.GetInst().list.Count; i++)
        {
            // Only items whose temp[3] equals e("0") or e("2") are copied in, so the items of any
            // other category never appear in this list.
            if (piv.GetInst().list[i].temp[3].Equals(DataConverter.GetInst().e("0")) || piv.GetInst().list[i].temp[3].Equals(DataConverter.GetInst().e("2")))
            {
                list[j].label[0].text = piv.GetInst().list[i].label[0].text;
                list[j].sprite[1].atlas = piv.GetInst().list[i].sprite[1].atlas;
                list[j].sprite[1].spriteName = piv.GetInst().list[i].sprite[1].spriteName;
                
                for (int k = 0; k < piv.GetInst().list[i].temp.GetLength(0); k++)
                {
                    list[j].temp[k] = piv.GetInst().list[i].temp[k];
                }

                // Sets the icon size from the decoded category: 0 gives 70x70, 1 or 2 gives 82x82,
                // and anything else falls back to 70x70.
                if (DataConverter.GetInst().d_int(piv.GetInst().list[i].temp[3]) == 0)
                {
                    list[j].sprite[1].width = 70;
                    list[j].sprite[1].height = 70;
                }
                else if (DataConverter.GetInst().d_int(piv.GetInst().list[i].temp[3]) == 1)
                {
                    list[j].sprite[1].width = 82;
                    list[j].sprite[1].height = 82;
                }
                else if (DataConverter.GetInst().d_int(piv.GetInst().list[i].temp[3]) == 2)
                {
                    list[j].sprite[1].width = 82;
                    list[j].sprite[1].height = 82;
                }
                else
                {
                    list[j].sprite[1].width = 70;
                    list[j].sprite[1].height = 70;
                }
                list[j].gameObject.SetActive(true);
                j++;
            }
        }

        // Hides the slots left over from an earlier, longer pass. Example: 5 rows with 3 matches
        // leaves rows 3 and 4 hidden.
        for (int i = j; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(false);
        }
        // Reposition lays out only the active children. It is followed by init to drop any stale
        // selection, and then a switch back to the first tab.
        grid.Reposition();
        init();
        tabManager("0");
    }

    //패널 관리
    public void tabManager(string value)
    {
        // Each tab index is compared against the string argument, so a value that matches no index
        // hides every tab and greys every label.
        for (int i = 0; i < tabObj.GetLength(0); i++)
        {
            if (value.Equals(i.ToString()))
            {
                tabObj[i].SetActive(true);
                tabLable[i].color = new Color(0.0f, 1.0f, 0.792f);

                // Entering tab 1 requests the market list and entering tab 2 requests the history;
                // tab 0 only changes what is visible.
                if (i == 1)
                {
                    tab_bm_list();
                }
                else if (i == 2)
                {
                    logListView();
                }
            }
            else
            {
                tabObj[i].SetActive(false);
                tabLable[i].color = new Color(0.72f, 0.72f, 0.72f);
            }
        }

        init();
    }
    
    //등록 확인창
    public void regCheckOpen()
    {
        // An empty input or a literal "0" is rejected. A value such as "00" passes here, and for
        // the price it is then caught by the minimum check below.
        if (siInput[0].value.Length == 0 || siInput[0].value.Equals("0"))
        {
            msg_mg.GetInst().room_base("물품 개수를 입력해 주세요.", Color.yellow);
            return;
        }
        if (siInput[1].value.Length == 0 || siInput[1].value.Equals("0"))
        {
            msg_mg.GetInst().room_base("물품 가격를 입력해 주세요.", Color.yellow);
            return;
        }
        if(Convert.ToInt32(siInput[1].value) < 10)
        {
            msg_mg.GetInst().room_base("가격은 10 RP 이상만 등록 가능합니다.", Color.yellow);
            return;
        }
        rcLabel[0].text = siLabel[0].text;
        rcLabel[1].text = "개수 : [ffff00]" + siInput[0].value + "[-] 개";
        rcLabel[2].text = "가격 : [ffff00]" + siInput[1].value + "[-] RP";
        // The fee is 10% of the price, rounded up, and the payout is the price minus 20%, rounded
        // up. Example: price 155 gives a fee of 16 and a payout of 124; price 10 gives a fee of 1
        // and a payout of 8.
        rcLabel[3].text = "물품 등록시 지불 금액 : [ffff00]" + Mathf.Ceil(Convert.ToSingle(siInput[1].value) * 0.1f) + "[-] RP";
        rcLabel[4].text = "물품 판매실 받을 금액 : [ffff00]" + Mathf.Ceil(Convert.ToSingle(siInput[1].value) - Convert.ToSingle(siInput[1].value) * 0.2f) + "[-] RP";
        rcSprite[0].atlas = siSprite[0].atlas;
        rcSprite[0].spriteName = siSprite[0].spriteName;
        obj[0].SetActive(true);
    }


    //등록 버튼
    public void Btn_reg()
    {
        // siLabel[1] holds the owned count that bm_list.select copied from the row label, so this
        // compares the owned count with the requested count.
        if (Convert.ToInt32(siLabel[1].text) < Convert.ToInt32(siInput[0].value))
        {
            msg_mg.GetInst().room_base("소지하신 개수보다 높게 입력하였습니다.", Color.red);
            return;
        }
        // Compares the fee against the decoded balance in UiManager info[7]. When the balance is
        // short, the RP top-up prompt opens instead of the request.
        if (DataConverter.GetInst().d_float(UiManager.GetInst().info[7]) < Mathf.Ceil(Convert.ToSingle(siInput[1].value) * 0.1f))
        {
            msg_mg.GetInst().room_base("등록 수수료가 부족합니다.", Color.red);
            rpObj.SetActive(true);
            return;
        }

        // Blocks a second registration while request 47 is still marked as pending.
        if (TableManager.GetInst().csw[47]) return;

        Dictionary<string, string> parm = new Dictionary<string, string>();
        // i1 and i2 come from the player info fields, i3 is the selected item's key from
        // siTemp[3], i4 is its sprite name, and i5 and i6 are the count and price exactly as
        // typed.
        parm.Add("i1", DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        parm.Add("i2", DataConverter.GetInst().d_string(UiManager.GetInst().info[1]));
        parm.Add("i3", DataConverter.GetInst().d_string(siTemp[3]));
        parm.Add("i4", siSprite[0].spriteName);
        parm.Add("i5", siInput[0].value);
        parm.Add("i6", siInput[1].value);
        TableManager.GetInst().helper.post(47, TableManager.GetInst().uList[47], parm);
        TableManager.GetInst().csw[47] = true;
    }

    public void regCheckClose()
    {
        obj[0].SetActive(false);
        init();
    }

    //물품 판매 등록 하기 결과 출력
    public void func_bm_reg(JsonData json)
    {
        // Only the first reply entry is read. data[0] is a status word, and for "low" and "lv",
        // data[1] carries the threshold to show. An empty reply or an unknown status changes
        // nothing.
        if (json.Count > 0)
        {
            JsonData data = json[0];

            if (data[0].ToString().Equals("invalid"))
            {
                msg_mg.GetInst().room_base("유효하지 않은 물품 정보 입니다.", Color.red);
                return;
            }
            else if (data[0].ToString().Equals("max"))
            {
                msg_mg.GetInst().room_base("더 이상 등록 하실 수 없습니다.", Color.red);
                return;
            }
            else if (data[0].ToString().Equals("low"))
            {
                msg_mg.GetInst().room_base("가격은 " + data[1].ToString() + " RP 이상만 등록 가능합니다.", Color.red);
                return;
            }
            else if (data[0].ToString().Equals("rp"))
            {
                msg_mg.GetInst().room_base("등록 수수료가 부족합니다.", Color.red);
                rpObj.SetActive(true);
                return;
            }
            else if (data[0].ToString().Equals("lv"))
            {
                msg_mg.GetInst().room_base("Lv." + data[1].ToString() + " 이상부터 이용이 가능합니다.", Color.red);
                return;
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("소지하고 있지 않은 물품 입니다.", Color.red);
                return;
            }
            else if (data[0].ToString().Equals("ok"))
            {
                // On success the inventory is refreshed, the confirmation is closed with the
                // selection cleared, and the player info is synced.
                msg_mg.GetInst().room_base("물품이 등록되었습니다.", Color.yellow);
                piv.GetInst().up_inven();
                regCheckClose();
                UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
                return;
            }
        }
    }


    public void tab_bm_list()
    {
        // Skips the request if a list request is already pending. Otherwise it hides every row and
        // resets the page to 0 before asking for page "0".
        if (TableManager.GetInst().csw[46]) return;

        for (int i = 0; i < bll.GetLength(0); i++) bll[i].gameObject.SetActive(false);
        pageLabel.text = "0";

        Dictionary<string, string> parm = new Dictionary<string, string>();
        parm.Add("i1","0");
        TableManager.GetInst().helper.post(46, TableManager.GetInst().uList[46], parm);
        TableManager.GetInst().csw[46] = true;
    }


    // 물품 출력~!!
    public void func_bm_list(JsonData json)
    {
        // Each reply entry fills the row with the same index. Rows beyond the reply's length stay
        // hidden by the request methods.
        if (json.Count > 0)
        {
            for (int i = 0; i < json.Count; i++)
            {
                JsonData data = json[i];

                // data[0] to data[5] are kept raw in temp; data[1] is the seller name, data[2] the
                // category, data[3] the item key, data[4] the count and data[5] the price.
                bll[i].temp[0] = data[0].ToString(); 
                bll[i].temp[1] = data[1].ToString(); 
                bll[i].temp[2] = data[2].ToString(); 
                bll[i].temp[3] = data[3].ToString(); 
                bll[i].temp[4] = data[4].ToString();
                bll[i].temp[5] = data[5].ToString();

                bll[i].label[0].text =  "[ffff00]" + DataConverter.GetInst().d_string(data[1].ToString()) + "[-]";

                // Only categories "0" and "2" are looked up, in riList and siList, by matching
                // bi[0] against the raw item key. For any other category, label[1] and the sprite
                // keep whatever an earlier fill left in them.
                if (DataConverter.GetInst().d_string(data[2].ToString()).Equals("0"))
                {
                    for (int p = 0; p < TableManager.GetInst().riList.Count; p++)
                    {
                        if (TableManager.GetInst().riList[p].bi[0].Equals(data[3].ToString()))
                        {
                            bll[i].label[1].text = "[ffff00]" + DataConverter.GetInst().d_string(TableManager.GetInst().riList[p].bi[1]) + "[-]";
                            // The atlas is chosen by indexing piv's atlas array with the decoded
                            // category, so the category doubles as the atlas index.
                            bll[i].sprite[0].atlas = piv.GetInst().atlas[DataConverter.GetInst().d_int(data[2].ToString())];
                            bll[i].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().riList[p].bi[0]);
                        }
                    }
                }
                else if (DataConverter.GetInst().d_string(data[2].ToString()).Equals("2"))
                {
                    for (int p = 0; p < TableManager.GetInst().siList.Count; p++)
                    {
                        if (TableManager.GetInst().siList[p].bi[0].Equals(data[3].ToString()))
                        {
                            bll[i].label[1].text = "[ffff00]" + DataConverter.GetInst().d_string(TableManager.GetInst().siList[p].bi[1]) + "[-]";
                            bll[i].sprite[0].atlas = piv.GetInst().atlas[DataConverter.GetInst().d_int(data[2].ToString())];
                            bll[i].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().siList[p].bi[0]);
                        }
                    }
                }
                bll[i].label[2].text = "[ffff00]" + DataConverter.GetInst().d_string(data[4].ToString()) + "[-] 개";
                bll[i].label[3].text = "[ffff00]" + DataConverter.GetInst().d_string(data[5].ToString()) + "[-] RP";

                string time = DataConverter.GetInst().d_string(data[6].ToString());
                // data[6] is a time in seconds, shown as whole minutes. Example: 3600 shows "60"
                // and 100 shows "2".
                bll[i].label[4].text = "[ffff00]" + (Convert.ToSingle(time) / 60.0f).ToString("#0") + "[-] 분";

                bll[i].gameObject.SetActive(true);
            }
        }
        // Resets the scroll clip and panel position, even for an empty reply, so each new page
        // starts at the top.
        scollPanel.clipOffset = new Vector2(0, 0);
        scollPanel.transform.localPosition = new Vector3(272, 95, 0);
    }

    //물품 구매 결과
    public void func_bm_buy(JsonData json){
        // Only the first entry's status is read. On "ok" the list is requested again from page 0
        // and player info is synced; the list request is skipped if request 46 is still pending.
        if(json.Count > 0){
            JsonData data = json[0];
            if(data[0].ToString().Equals("rp")){
                msg_mg.GetInst().room_base("RP가 부족합니다.",Color.red);
                rpObj.SetActive(true);
            }else if(data[0].ToString().Equals("invalid")){
                msg_mg.GetInst().room_base("존재하지 않은 물품 입니다.",Color.red);
            }else if(data[0].ToString().Equals("lv")){
                msg_mg.GetInst().room_base("Lv." + data[1].ToString() + " 이상부터 이용이 가능합니다.",Color.red);
            }
            else if (data[0].ToString().Equals("noexist"))
            {
                msg_mg.GetInst().room_base("존재하지 않는 물품 입니다.", Color.red);
                return;
            }
            else if (data[0].ToString().Equals("ok")){
                msg_mg.GetInst().room_base("구매가 완료되었습니다. 가방을 확인해 주세요.",Color.yellow);
                tab_bm_list();
                UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
            }
        }
    }



    //로그 리스트 뷰
    public void logListView(){
        // Skips the request while a history request is pending. Otherwise it hides both row pools
        // first, so entries from an older reply cannot remain.
        if(TableManager.GetInst().csw[49]){
            return;
        }
        for(int j =0 ;j<bllr.GetLength(0);j++){
            bllr[j].gameObject.SetActive(false);  
        }
        for (int j = 0; j < bllb.GetLength(0); j++)
        {
            bllb[j].gameObject.SetActive(false);
        }
        Dictionary<string,string> parm = new Dictionary<string,string>();
        parm.Add("i1",DataConverter.GetInst().d_string(UiManager.GetInst().info[0]));
        parm.Add("i2",DataConverter.GetInst().d_string(UiManager.GetInst().info[1])); 
        TableManager.GetInst().helper.post(49,TableManager.GetInst().uList[49],parm);
        TableManager.GetInst().csw[49] = true;
    }
    //로그데이터 callback
    public void func_bm_log_list(JsonData json){
        // Purchases and listings are counted separately, so each kind fills its own pool from
        // index 0 in the order the reply gives.
        if(json.Count > 0){
            int bmBuyCount = 0;
            int bmRegCount = 0;
            for(int i = 0 ; i <json.Count;i++){
                JsonData data = json[i];
                // data[6] is the entry type. "buy" goes to the purchase pool and any other value
                // goes to the listing pool. Fields are data[1] category, data[2] item key, data[3]
                // count and data[4] price.
                if(data[6].ToString().Equals("buy")){//구매이력일경우!
                    bllb[bmBuyCount].temp[0] = data[0].ToString();
                    bllb[bmBuyCount].temp[1] = data[1].ToString();
                    bllb[bmBuyCount].temp[2] = data[2].ToString();
                    bllb[bmBuyCount].temp[3] = data[3].ToString();
                    bllb[bmBuyCount].temp[4] = data[4].ToString();
                    if (DataConverter.GetInst().d_string(data[1].ToString()).Equals("0"))
                    {
                        for (int p = 0; p < TableManager.GetInst().riList.Count; p++)
                        {
                            if (TableManager.GetInst().riList[p].bi[0].Equals(data[2].ToString()))
                            {
                                bllb[bmBuyCount].label[0].text = "[ffff00]" + DataConverter.GetInst().d_string(TableManager.GetInst().riList[p].bi[1]) + "[-]";
                                bllb[bmBuyCount].sprite[0].atlas = piv.GetInst().atlas[DataConverter.GetInst().d_int(data[1].ToString())];
                                bllb[bmBuyCount].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().riList[p].bi[0]);
                            }
                        }
                    }
                    else if (DataConverter.GetInst().d_string(data[1].ToString()).Equals("2"))
                    {
                        for (int p = 0; p < TableManager.GetInst().siList.Count; p++)
                        {
                            if (TableManager.GetInst().siList[p].bi[0].Equals(data[2].ToString()))
                            {
                                bllb[bmBuyCount].label[0].text = "[ffff00]" + DataConverter.GetInst().d_string(TableManager.GetInst().siList[p].bi[1]) + "[-]";
                                bllb[bmBuyCount].sprite[0].atlas = piv.GetInst().atlas[DataConverter.GetInst().d_int(data[1].ToString())];
                                bllb[bmBuyCount].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().siList[p].bi[0]);
                            }
                        }
                    }
                    bllb[bmBuyCount].label[1].text = "[ffff00]" + DataConverter.GetInst().d_string(data[3].ToString()) + "[-] 개";
                    bllb[bmBuyCount].label[2].text = "[ffff00]" + DataConverter.GetInst().d_string(data[4].ToString()) + "[-] RP";
                }else{ //등록 이력 일경우!
                    bllr[bmRegCount].temp[0] = data[0].ToString();
                    bllr[bmRegCount].temp[1] = data[1].ToString();
                    bllr[bmRegCount].temp[2] = data[2].ToString();
                    bllr[bmRegCount].temp[3] = data[3].ToString();
                    bllr[bmRegCount].temp[4] = data[4].ToString();

                    if (DataConverter.GetInst().d_string(data[1].ToString()).Equals("0"))
                    {
                        for (int p = 0; p < TableManager.GetInst().riList.Count; p++)
                        {
                            if (TableManager.GetInst().riList[p].bi[0].Equals(data[2].ToString()))
                            {
                                bllr[bmRegCount].label[0].text = "[ffff00]" + DataConverter.GetInst().d_string(TableManager.GetInst().riList[p].bi[1]) + "[-]";
                                bllr[bmRegCount].sprite[0].atlas = piv.GetInst().atlas[DataConverter.GetInst().d_int(data[1].ToString())];
                                bllr[bmRegCount].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().riList[p].bi[0]);
                            }
                        }
                    }
                    else if (DataConverter.GetInst().d_string(data[1].ToString()).Equals("2"))
                    {
                        for (int p = 0; p < TableManager.GetInst().siList.Count; p++)
                        {
                            if (TableManager.GetInst().siList[p].bi[0].Equals(data[2].ToString()))
                            {
                                bllr[bmRegCount].label[0].text = "[ffff00]" + DataConverter.GetInst().d_string(TableManager.GetInst().siList[p].bi[1]) + "[-]";
                                bllr[bmRegCount].sprite[0].atlas = piv.GetInst().atlas[DataConverter.GetInst().d_int(data[1].ToString())];
                                bllr[bmRegCount].sprite[0].spriteName = DataConverter.GetInst().d_string(TableManager.GetInst().siList[p].bi[0]);
                            }
                        }
                    }
                    bllr[bmRegCount].label[1].text = "[ffff00]" + DataConverter.GetInst().d_string(data[3].ToString()) + "[-] 개";
                    bllr[bmRegCount].label[2].text = "[ffff00]" + DataConverter.GetInst().d_string(data[4].ToString()) + "[-] RP";

                    // The status label shows the sold text for "sell". Otherwise data[5] is the
                    // remaining time in seconds, where "0" shows the ended text and any other
                    // value shows rounded minutes.
                    if (data[6].ToString().Equals("sell"))
                    {
                        bllr[bmRegCount].label[3].text = "[00ff00]판매[-]";
                    }
                    else
                    {
                        string time = DataConverter.GetInst().d_string(data[5].ToString());
                        if (time.Equals("0"))
                        {
                            bllr[bmRegCount].label[3].text = "[ff0000]종료[-]";
                        }
                        else
                        {
                            bllr[bmRegCount].label[3].text = "[ffff00]" + (Convert.ToSingle(time) / 60.0f).ToString("#0") + "[-] 분";
                        }
                    }
                }
                //==================================
                if (data[6].ToString().Equals("buy"))
                {
                    bllb[bmBuyCount].gameObject.SetActive(true);
                    bmBuyCount++;
                }else if (data[6].ToString().Equals("sell"))
                {
                    bllr[bmRegCount].gameObject.SetActive(true);
                    // label[5] is shown only for timeover and label[6] only for sell, and regist
                    // hides both.
                    bllr[bmRegCount].label[5].gameObject.SetActive(false);
                    bllr[bmRegCount].label[6].gameObject.SetActive(true);
                    bmRegCount++;
                }else if (data[6].ToString().Equals("timeover"))
                {
                    bllr[bmRegCount].gameObject.SetActive(true);
                    bllr[bmRegCount].label[5].gameObject.SetActive(true);
                    bllr[bmRegCount].label[6].gameObject.SetActive(false);
                    bmRegCount++;
                }else if (data[6].ToString().Equals("regist"))
                {
                    bllr[bmRegCount].gameObject.SetActive(true);
                    bllr[bmRegCount].label[5].gameObject.SetActive(false);
                    bllr[bmRegCount].label[6].gameObject.SetActive(false);
                    bmRegCount++;
                }
            }
        }
    }
    //물품 회수 callback
    public void func_bm_reg_result(JsonData json)
    {
        // ok1 only refreshes the history; ok2 also syncs player info before refreshing. The
        // refresh is skipped if request 49 is still pending.
        if (json.Count > 0)
        {
            JsonData data = json[0];
            if(data[0].ToString().Equals("invalid")){
                msg_mg.GetInst().room_base("유효하지 않은 물품 정보 입니다.", Color.red);
            }else if(data[0].ToString().Equals("noexist")){
                msg_mg.GetInst().room_base("찾을 수 없는 물품 입니다.",Color.red);
            }else if(data[0].ToString().Equals("ok1")){
                msg_mg.GetInst().room_base("물품을 받았습니다. 가방을 확인해 주세요.",Color.yellow);
                logListView();
            }else if(data[0].ToString().Equals("ok2")){
                msg_mg.GetInst().room_base("판매 대금을 제외한 금액을 받았습니다.",Color.yellow);
                UiManager.GetInst().syncInfo(0, 1, 0, 0, 0);
                logListView();
            }
        }
    }
    //RP충전하기 페이지로 넘기는곳
    public void rpOpen(){
        // Opens the pop-up through adpop and hides the top-up prompt so the two don't stack.
        adpop.GetInst().viewpop();
        rpObj.SetActive(false);
    }


    public void rpClose()
    {
        rpObj.SetActive(false);
    }
    //페이지를 넘기자
    public void page_down(){
        // Uses the same guard, row hiding and request 46 as tab_bm_list, but takes the page from
        // the label instead of resetting it.
        if (TableManager.GetInst().csw[46]) return;

        for (int i = 0; i < bll.GetLength(0); i++) bll[i].gameObject.SetActive(false);

        // Clamped at 0. Example: from "0" the page would be -1, so page 0 is requested again.
        int page = Convert.ToInt32(pageLabel.text) - 1;
        if(page < 0){ //파싱해온값이 0보다 작으때는 0으로 고정 -0이나오는경우 방지
            page = 0;
        }
        pageLabel.text = "" + page;
        
        Dictionary<string, string> parm = new Dictionary<string, string>();
        parm.Add("i1", "" + page);
        TableManager.GetInst().helper.post(46, TableManager.GetInst().uList[46], parm);
        TableManager.GetInst().csw[46] = true;
    }

    public void page_up()
    {
        if (TableManager.GetInst().csw[46]) return;

        for (int i = 0; i < bll.GetLength(0); i++) bll[i].gameObject.SetActive(false);

        // The page keeps counting up with each press. If the reply for a page is empty,
        // func_bm_list fills nothing and every row stays hidden.
        int page = Convert.ToInt32(pageLabel.text) + 1;
        pageLabel.text = ""+page;

        Dictionary<string, string> parm = new Dictionary<string, string>();
        parm.Add("i1", ""+page);
        TableManager.GetInst().helper.post(46, TableManager.GetInst().uList[46], parm);
        TableManager.GetInst().csw[46] = true;
    }
}
