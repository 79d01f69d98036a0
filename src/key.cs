/*
 * Drives the in-room skill bar and keyboard input. Each frame, Update draws the attack, skill and
 * recovery cooldown overlays from the local player's timers and turns held keys into keyValue or a
 * joystick offset. spCheck recomputes skill icons, the unspent-point panel and the per-skill
 * cooldown lengths in kTime that Update divides by, and btn_sp spends a point and then calls
 * spCheck. inputValue and the keyboard path both write keyValue only while keyLock and keyCoolLock
 * are clear, and kclFalus, scheduled by name through Invoke, reopens the cool lock. hBtn trades
 * 250 points for a recovery with a 30-second cooldown tracked in hTimer.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public class key : MonoBehaviour
{
    public Transform[] rotObj;
    public UIPanel[] panel;
    public UILabel[] label;
    public GameObject[] playerui;
    public bool keyLock;
    public UISprite[] cSprite;
    public UISprite[] cSprite2;
    public UILabel[] cLabel;
    public UIProgressBar[] cBar;
    public bool keyCoolLock;
    public UISprite[] cSpriteImage;
    public UILabel[] spLabel;
    public UISprite hSprite;
    public UISprite hSprite2;

    public UILabel hLabel;
    public UIProgressBar hBar;
    public double hTimer;

    public GameObject[] joystickObj;
    public UISprite joystickSprite;
    public GameObject smObj;
    public UISprite[] smSprite;
    public UILabel smLabel;

    public UISprite[] nsSprite;

    /// <summary>
    /// Serializable so each spList entry's sprite array can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public class spSprite
    {
        public UISprite[] sprite;
    }

    public spSprite[] spList;

    public GameObject[] secondSkillObj;
    public UISprite[] secondSkillSprite;
    public UILabel stackLabel;
    public TweenAlpha p_17_3;
    public double shortlockTime;



    /// <summary>
    /// Last accepted input, set from keys or inputValue: "0" to "3" for skills, "A", or any other
    /// value passed to inputValue; inputValue clears it when the local player is absent or dead.
    /// </summary>
    public string keyValue = string.Empty;


    public StringBuilder sb = new StringBuilder();



    /// <summary>
    /// Both entries are zeroed each frame while not in a room; btn_sp sets entry 1 to the Photon
    /// time plus 0.05 seconds.
    /// </summary>
    public double[] syncTime = new double[2];

    /// <summary>
    /// Cooldown lengths in seconds used as divisors for the overlay bars: index 0 for the basic
    /// attack and indices 1 to 4 for skills 0 to 3, which spCheck writes, with 99 for an unlearned
    /// skill.
    /// </summary>
    public double[] kTime = new double[5];

    /// <summary>
    /// Set by Awake, so GetInst returns null before any instance has awoken and the most recently
    /// awoken instance afterwards.
    /// </summary>
    static key inst = null;
    public static key GetInst()
    {
        return inst;
    }
    void Awake()
    {
        inst = this;
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < joystickObj.GetLength(0); i++)
        {

           joystickObj[i].SetActive(true);
        }
    }
    void OnEnable()
    {
        // The unspent-point panel starts hidden each time this component is enabled; spCheck is
        // what shows it again.
        smObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Outside a room the sync times and shortlockTime are reset and no input is read at all,
        // so keys do nothing there.
        if (PhotonNetwork.room == null)
        {
            for (int i = 0; i < syncTime.GetLength(0); i++)
            {
                syncTime[i] = 0;
            }
            shortlockTime = 0;
            return;
        }

        if (GameManager.GetInst().player != null)
        {
            //공격시간
            double tempTimer = GameManager.GetInst().LocalPlayerController.attack.sTImer - PhotonNetwork.time;
            // The overlay fill is the remaining fraction: with sTImer 3 seconds ahead and kTime[0]
            // of 6, the bar shows 0.5 and the icon dims to alpha 0.2.
            if (tempTimer > 0)
            {
                double ratio = tempTimer / kTime[0];
                cBar[0].value = Convert.ToSingle(ratio);
                cBar[0].gameObject.SetActive(true);
                cSprite[0].alpha = 0.2f;
            }
            else
            {
                cBar[0].gameObject.SetActive(false);
                cSprite[0].alpha = 1f;
            }

            // Skill i uses bar, sprites and kTime slot i + 1 because slot 0 belongs to the basic
            // attack, but its nsSprite marker sits at index i.
            for (int i = 0; i < GameManager.GetInst().LocalPlayerController.skill.GetLength(0); i++)
            {
                tempTimer = GameManager.GetInst().LocalPlayerController.skill[i].sTImer - PhotonNetwork.time;
                // The bar shows only for a learned skill (level above 0) still cooling down. A
                // ready learned skill turns cyan, while an unlearned one is dimmed and its
                // nsSprite marker is shown, which the keyboard block below reads to ignore that
                // skill's key.
                if (tempTimer > 0 && GameManager.GetInst().LocalPlayerController.sManager[i].Length > 0 && DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) > 0)
                {
                    double tempRatio = tempTimer / kTime[i + 1];
                    cBar[i + 1].value = Convert.ToSingle(tempRatio);
                    cBar[i + 1].gameObject.SetActive(true);
                    cSprite[i + 1].color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
                    cSprite2[i + 1].color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
                }
                else
                {
                    cBar[i + 1].gameObject.SetActive(false);
                    if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) > 0)
                    {
                        cSprite[i + 1].color = new Color(0f, 1f, 1f, 1f);
                        cSprite2[i + 1].color = new Color(0f, 1f, 1f, 1f);
                        nsSprite[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        cSprite[i + 1].color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
                        cSprite2[i + 1].color = new Color(0.2f, 0.2f, 0.2f, 0.4f);
                        nsSprite[i].gameObject.SetActive(true);
                    }
                }
            }

            //회복
            tempTimer = hTimer - PhotonNetwork.time;
            if (tempTimer > 0)
            {
                // hBtn sets hTimer 30 seconds ahead, so 12 seconds left gives a fill of 0.4.
                double tempRatio = tempTimer / 30;
                hBar.value = Convert.ToSingle(tempRatio);
                hBar.gameObject.SetActive(true);
                hSprite.alpha = 0.2f;
            }
            else
            {
                hBar.gameObject.SetActive(false);
                hSprite.alpha = 1f;
            }
        }















        string tempString = string.Empty;
        // The else-if chain takes only the first held key in the order Q, W, A, S, E, R; holding
        // S, which sets nothing, also hides E and R.
        if (Input.GetKey(KeyCode.Q))
        {
            if (!nsSprite[0].gameObject.active)
                tempString = "0";
        }
        else if (Input.GetKey(KeyCode.W))
        {
            if (!nsSprite[1].gameObject.active)
                tempString = "1";
        }
        else if (Input.GetKey(KeyCode.A))
        {

            tempString = "A";
        }
        else if (Input.GetKey(KeyCode.S))
        {

        }
        else if (Input.GetKey(KeyCode.E))
        {
            if (!nsSprite[2].gameObject.active)
                tempString = "2";
        }
        else if (Input.GetKey(KeyCode.R))
        {
            if (!nsSprite[3].gameObject.active)
                tempString = "3";
        }




        // A key is accepted only when both locks are clear; keyCoolLock then blocks further input
        // for 0.2 seconds until kclFalus runs.
        if (tempString.Length > 0 && !keyLock && !keyCoolLock)
        {

            keyValue = tempString;
            keyCoolLock = true;
            Invoke("kclFalus", 0.2f);
        }

        Vector3 tempV3 = Vector3.zero;
        // Vertical and horizontal offsets combine, e.g. Up and Right give (35, 35); when opposite
        // keys are both held, the later check, Down or Right, wins.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            tempV3.y = 35;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            tempV3.y = -35;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            tempV3.x = -35;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            tempV3.x = 35;
        }

        // With no arrow key held nothing is written, and nothing here resets the joystick's
        // pressed state.
        if (tempV3 != Vector3.zero)
        {

            UIJoystick.GetInst().tapCount = 1;
            UIJoystick.GetInst().mPressed = true;
            UIJoystick.GetInst().target.transform.localPosition = tempV3;
        }




    }



    public void spCheck()
    {
        if (GameManager.GetInst().player != null)
        {
            // total is the number of spent points across all skills; character "19" has one
            // subtracted, so its remaining count is one higher than its levels alone give.
            int total = 0;
            for (int j = 0; j < GameManager.GetInst().LocalPlayerController.sManager.GetLength(0); j++)
            {
                total = total + DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]);
            }
            if (GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("19"))
            {
                total--;
            }
            // gi is the point allowance lvFunc returns for GameInfo[1], as an integer; the label
            // shows gi - total, e.g. 7 allowed with 5 spent shows 2.
            int gi = Convert.ToInt32(DataConverter.GetInst().lvFunc(GameManager.GetInst().LocalPlayerController.GameInfo[1]));
            if (total < gi)
            {
                smLabel.text = "남은 스킬 포인트 : " + (gi - total);
                int tempTotal = 0;
                // Skills 0 to 2 cap at level 5, so their plus sprite shows only below that.
                for (int j = 0; j < 3; j++)
                {
                    if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]) < 5)
                    {
                        smSprite[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        smSprite[j].gameObject.SetActive(false);
                    }
                    tempTotal += DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]);
                }
                tempTotal += DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]);
                // Skill 3 unlocks levels by allowance: level 1 at gi 6, 2 at 11, 3 at 16, 4 at 17
                // and 5 at 18. With gi 11 and skill 3 at level 1, the second clause holds and its
                // sprite shows.
                if ((gi >= 6 && DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) < 1) || (gi >= 11 && DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) < 2) || (gi >= 16 && DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) < 3) || (gi >= 17 && DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) < 4) || (gi >= 18 && DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) < 5))
                {
                    smSprite[3].gameObject.SetActive(true);
                }
                else
                {
                    smSprite[3].gameObject.SetActive(false);
                }

                // tempTotal is the raw sum of all four levels without the character 19 adjustment;
                // at 20 every skill sits at 5, and the panel hides even with points left.
                if (tempTotal < 20)
                {
                    smObj.SetActive(true);
                }
                else
                {
                    smObj.SetActive(false);
                }

            }
            else
            {
                smObj.SetActive(false);
            }

            for (int i = 0; i < GameManager.GetInst().LocalPlayerController.skill.GetLength(0); i++)
            {
                // Icon names are built as character id, underscore and skill index, e.g. "22_0",
                // with "_1" appended for character 19 with skin3Active, or for character 22 with
                // testsw on every skill but 1.
                sb.Length = 0;
                sb.Append(GameManager.GetInst().LocalPlayerController.PlayerInfo[0]);
                sb.Append("_");
                sb.Append(i);
                if (GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("19") && GameManager.GetInst().LocalPlayerController.GetComponent<p_19>().skin3Active)
                {
                    sb.Append("_1");
                }
                else if (GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("22") && GameManager.GetInst().LocalPlayerController.GetComponent<p_22>().testsw && i != 1)
                {
                    sb.Append("_1");
                }
                cSpriteImage[i + 1].spriteName = sb.ToString();
                smSprite[i].spriteName = sb.ToString();
                spLabel[i].text = "Lv." + DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]);
            }

            // The count is fixed at four skills, matching the sManager[3] reads above, so sManager
            // must hold at least four entries.
            for (int j = 0; j < 4; j++)
            {
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]) > 0)
                {
                    int tempInt = j;
                    // sc[j] is either a comma list of cooldowns per level or a single value for
                    // all levels: "8,7,6,5,4" at level 3 gives 6.
                    string[] tempString = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[j]), ",");

                    double tempDouble = 0;
                    if (tempString.GetLength(0) > 1)
                    {
                        tempDouble = Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[j]), ",")[(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]) - 1)]);
                    }
                    else
                    {
                        tempDouble = Convert.ToDouble(Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sc[j]), ",")[0]);
                    }

                    double ks_d = 1;
                    // status[7].value[0] is a percentage reduction, floored at 0.6 of the base: 25
                    // gives 0.75, so 6 becomes 4.5, while anything above 40 stays at 0.6.
                    if (DataConverter.GetInst().d_double(GameManager.GetInst().LocalPlayerController.status[7].value[0]) > 0)
                    {
                        ks_d = 1 - (DataConverter.GetInst().d_double(GameManager.GetInst().LocalPlayerController.status[7].value[0]) / 100);

                        if (ks_d < 0.6f)
                        {
                            ks_d = 0.6f;
                        }

                    }

                    GetInst().kTime[(tempInt + 1)] = tempDouble * ks_d;
                }
                else
                {
                    // Unlearned skills get a length of 99.
                    GetInst().kTime[(j + 1)] = 99f;
                }
            }
        }

    }

    public void btn_sp(string value)
    {
        // Uses the same spent-point count as spCheck, including the character 19 adjustment.
        int total = 0;
        for (int j = 0; j < GameManager.GetInst().LocalPlayerController.sManager.GetLength(0); j++)
        {
            total = total + DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[j]);
        }
        if (GameManager.GetInst().LocalPlayerController.PlayerInfo[0].Equals("19"))
        {
            total--;
        }
        int gi = Convert.ToInt32(DataConverter.GetInst().lvFunc(GameManager.GetInst().LocalPlayerController.GameInfo[1]));
        // When no points remain nothing is learned and no message is shown, but the sync time and
        // refresh below still run.
        if (total < gi)
        {
            if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[Convert.ToInt32(value)]) < 5)
            {
                // value is the skill index as text; the level is read, raised by one and stored
                // back through DataConverter.e.
                GameManager.GetInst().LocalPlayerController.sManager[Convert.ToInt32(value)] = DataConverter.GetInst().e(DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[Convert.ToInt32(value)]) + 1);
                GameManager.GetInst().gameSound(7);
            }
            else
            {
                msg_mg.GetInst().detail_info("더 배울 수 없습니다.", Color.red);
            }
        }
        // After any tap, syncTime[1] is set 0.05 seconds ahead, and spCheck redraws the icons and
        // recomputes kTime for the new level.
        syncTime[1] = PhotonNetwork.time + 0.05f;
        spCheck();
    }





    public void inputValue(string value)
    {
        if (GameManager.GetInst().LocalPlayerController != null)
        {
            // Skill values "0" to "3" are dropped while that skill is unlearned; any other value,
            // such as "A", skips this check.
            if (value.Equals("0"))
            {
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[0]) <= 0)
                {
                    return;
                }
            }
            else if (value.Equals("1"))
            {
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[1]) <= 0)
                {
                    return;
                }
            }
            else if (value.Equals("2"))
            {
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[2]) <= 0)
                {
                    return;
                }
            }
            else if (value.Equals("3"))
            {
                if (DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[3]) <= 0)
                {
                    return;
                }
            }

        }




        // If either lock is held the call is ignored and keyValue keeps its old value. Otherwise
        // it is set only for a living player (HP bar above 0) and cleared in every other case, and
        // the cool lock here lasts 0.05 seconds, shorter than the keyboard's 0.2.
        if (!keyLock && !keyCoolLock)
        {
            if (GameManager.GetInst().LocalPlayerController != null)
            {
                if (GameManager.GetInst().LocalPlayerController.bar_hp != null)
                {
                    if (GameManager.GetInst().LocalPlayerController.bar_hp.value > 0f)
                    {
                        keyValue = value;
                        keyCoolLock = true;
                        Invoke("kclFalus", 0.05f);
                    }
                    else
                    {

                        keyValue = string.Empty;
                    }
                }
                else
                {

                    keyValue = string.Empty;
                }
            }
            else
            {

                keyValue = string.Empty;
            }    
        }



    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it stops keyCoolLock from ever clearing.
    /// </summary>
    void kclFalus()
    {
        keyCoolLock = false;

    }

    public void createPlayer()
    {
        GameManager.GetInst().createPlayer();
    }



    public void exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// A press acts only during Playing: with the 30-second cooldown over, a living player and at
    /// least 250 points in GameInfo[0], it charges 250, runs position_excute and plays sound 17.
    /// Presses during cooldown or while dead do nothing, with no message.
    /// </summary>
    public void hBtn()
    {
        if (GameManager.GetInst().LocalPlayerController == null)
        {
            return;
        }

        if (GameManager.GetInst().roomState == roomState.Playing)
        {
            if (hTimer < PhotonNetwork.time)
            {
                if (GameManager.GetInst().LocalPlayerController.bar_hp.value > 0f)
                {
                    if (DataConverter.GetInst().d_float(GameManager.GetInst().LocalPlayerController.GameInfo[0]) >= 250)
                    {
                        hTimer = PhotonNetwork.time + 30;
                        GameManager.GetInst().LocalPlayerController.SendPointFunc(DataConverter.GetInst().e("-250"));
                        GameManager.GetInst().LocalPlayerController.position_excute();
                        AudioSource.PlayClipAtPoint(GameManager.GetInst().baseSound[17], GameManager.GetInst().LocalPlayerController.transform.position, 1f);
                    }
                    else
                    {
                        msg_mg.GetInst().detail_info("포인트가 부족합니다.", Color.red);
                    }
                }
            }
        }
        else
        {
            msg_mg.GetInst().detail_info("게임시작시 사용 가능", Color.red);
        }
    }

    public void p_17_3_reset()
    {
        this.p_17_3.ResetToBeginning();
        this.p_17_3.ResetToBeginning();
    }


}
