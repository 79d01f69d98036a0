/*
 * Maintains the on-screen kill log, a fixed array of kl_list rows filled top-down with the oldest
 * at index 0. setLog writes a new entry into the first hidden row. If every row is showing, it
 * shifts all rows up with updateList and writes into the last row. It then colours the row by
 * team, posts a room message, and picks and plays a clip from GameManager.battleSound by streak
 * count. Each row's newRecord sets an expiry, and kl_list.Update on row 0 calls updateList once it
 * passes.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class kl : MonoBehaviour
{
    public kl_list[] list;
    public float viewTime;
    public AudioSource audio;
    /// <summary>
    /// Stays false until the first single kill after an enable or disable, which plays
    /// battleSound[0]; later single kills play the team clip.
    /// </summary>
    public bool first;

    private static kl inst = null;
    public static kl GetInst()
    {
        return inst;
    }
    void Awake()
    {
        inst = this;
    }
    /// <summary>
    /// Resetting on both enable and disable means a reopened log starts empty, and the next single
    /// kill again plays battleSound[0].
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < GetInst().list.GetLength(0); i++)
        {
            GetInst().list[i].logTime = 0d;
            list[i].gameObject.active = false;
        }
        first = false;
    }
    void OnDisable()
    {
        for (int i = 0; i < GetInst().list.GetLength(0); i++)
        {
            GetInst().list[i].logTime = 0d;
            list[i].gameObject.active = false;
        }
        first = false;
    }

    /// <summary>
    /// Shifts every row's contents up by one. Row i inherits row i+1's expiry, and row i+1's expiry
    /// is zeroed so it counts as expired until rewritten. A row stays visible only while its
    /// inherited logTime is ahead of PhotonNetwork.time. The loop never sets the last row's
    /// visibility, and setLog refills that row after shifting.
    /// </summary>
    public void updateList()
    {
        for(int i = 0; i < (list.GetLength(0) - 1); i++)
        {
            list[i].label[0].text = list[i+1].label[0].text;
            list[i].label[1].text = list[i+1].label[1].text;
            list[i].label[2].text = list[i+1].label[2].text;
            list[i].sprite[0].spriteName = list[i+1].sprite[0].spriteName;
            list[i].sprite[1].spriteName = list[i+1].sprite[1].spriteName;
            list[i].sprite[2].color = list[i+1].sprite[2].color;
            list[i].logTime = list[i + 1].logTime;
            list[i + 1].logTime = 0d;
            
            if (PhotonNetwork.time < list[i].logTime)
            {
                list[i].gameObject.active = true;
            }
            else
            {
                list[i].gameObject.active = false;
            }
        }
    }

    public void setLog(string value1, string value2, string value3, string value4, TeamSide team, string count)
    {
        // Clip index bases: same-team streaks start at 13, other-team streaks at 1, and index 0 is
        // the clip for the first single kill.
        int redSound = 1;
        int blueSound = 13;
        int none = 0;

        audio.clip = null;

        // 999 marks that no row is hidden. Only the first inactive row is chosen, so rows fill in
        // order and row 0 stays the oldest.
        int index = 999;

        for (int i = 0; i < list.GetLength(0); i++)
        {
            if (!list[i].gameObject.active && index == 999)
            {
                index = i;
            }
        }

        if(index != 999)
        {
            list[index].label[0].text = value1;
            list[index].label[1].text = value3;
            list[index].sprite[0].spriteName = value2;
            list[index].sprite[1].spriteName = value4;

            // A team equal to the local player's gets a translucent green background, and any
            // other team translucent red; the else-if is simply the complement.
            if (team == GameManager.GetInst().LocalPlayerController.team)
            {
                list[index].sprite[2].color = new Color(0, 1, 0, 0.2f);
            }
            else if (team != GameManager.GetInst().LocalPlayerController.team)
            {
                list[index].sprite[2].color = new Color(1, 0, 0, 0.2f);
            }

            if (team == GameManager.GetInst().LocalPlayerController.team)
            {
                // count goes through d_int, and anything above 1 is treated as a streak. Below 13
                // the clip is base + count - 1: a same-team streak of 3 plays battleSound[15], and
                // an other-team streak of 3 plays battleSound[3]. From 13 up the clip is capped at
                // 24 or 12.
                if (DataConverter.GetInst().d_int(count) > 1)
                {
                    msg_mg.GetInst().room_base(value1 + " " + DataConverter.GetInst().d_int(count) + " 연킬!", Color.green);
                    list[index].label[2].text = DataConverter.GetInst().d_string(count) + " 연킬!";
                    if (DataConverter.GetInst().d_int(count) < 13)
                    {
                        audio.clip = GameManager.GetInst().battleSound[blueSound + (DataConverter.GetInst().d_int(count) - 1)];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[24];
                    }
                }
                else
                {
                    // A single kill names value1 in the local-team message; the other-team branch
                    // below names value3.
                    msg_mg.GetInst().room_base(value1 + "님이 적을 처치하였습니다.", Color.green);
                    list[index].label[2].text = string.Empty;
                    if (!first)
                    {
                        audio.clip = GameManager.GetInst().battleSound[none];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[blueSound];
                    }
                    first = true;
                }
            }
            else if (team != GameManager.GetInst().LocalPlayerController.team)
            {
                if (DataConverter.GetInst().d_int(count) > 1)
                {
                    msg_mg.GetInst().room_base(value1 + " " + DataConverter.GetInst().d_int(count) + " 연킬!", Color.red);
                    list[index].label[2].text = DataConverter.GetInst().d_string(count) + " 연킬!";
                    if (DataConverter.GetInst().d_int(count) < 13)
                    {
                        audio.clip = GameManager.GetInst().battleSound[redSound + (DataConverter.GetInst().d_int(count) - 1)];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[12];
                    }
                }
                else
                {
                    msg_mg.GetInst().room_base(value3 + "님이 죽었습니다.", Color.red);
                    list[index].label[2].text = string.Empty;
                    if (!first)
                    {
                        audio.clip = GameManager.GetInst().battleSound[none];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[redSound];
                    }
                    first = true;
                }
            }
        }
        else
        {
            // With the log full, the shift comes first so the freed last row can take the new
            // entry. label[2] gets the streak text here and is then overwritten by the same
            // branches as above, which clear it for single kills.
            index = list.GetLength(0) - 1;

            updateList();

            list[index].label[0].text = value1;
            list[index].label[1].text = value3;
            list[index].label[2].text = DataConverter.GetInst().d_string(count) + " 연킬!";
            list[index].sprite[0].spriteName = value2;
            list[index].sprite[1].spriteName = value4;

            if (team == GameManager.GetInst().LocalPlayerController.team)
            {
                list[index].sprite[2].color = new Color(0, 1, 0, 0.2f);
            }
            else if (team != GameManager.GetInst().LocalPlayerController.team)
            {
                list[index].sprite[2].color = new Color(1, 0, 0, 0.2f);
            }

            if (team == GameManager.GetInst().LocalPlayerController.team)
            {
                if (DataConverter.GetInst().d_int(count) > 1)
                {
                    msg_mg.GetInst().room_base(value1 + " " + DataConverter.GetInst().d_int(count) + " 연킬!", Color.green);
                    list[index].label[2].text = DataConverter.GetInst().d_string(count) + " 연킬!";
                    if (DataConverter.GetInst().d_int(count) < 13)
                    {
                        audio.clip = GameManager.GetInst().battleSound[blueSound + (DataConverter.GetInst().d_int(count) - 1)];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[24];
                    }
                }
                else
                {
                    msg_mg.GetInst().room_base(value1 + "님이 적을 처치하였습니다.", Color.green);
                    list[index].label[2].text = string.Empty;
                    if (!first)
                    {
                        audio.clip = GameManager.GetInst().battleSound[none];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[blueSound];
                    }
                    first = true;
                }
            }
            else if (team != GameManager.GetInst().LocalPlayerController.team)
            {
                if (DataConverter.GetInst().d_int(count) > 1)
                {
                    msg_mg.GetInst().room_base(value1 + " " + DataConverter.GetInst().d_int(count) + " 연킬!", Color.red);
                    list[index].label[2].text = DataConverter.GetInst().d_string(count) + " 연킬!";
                    if (DataConverter.GetInst().d_int(count) < 13)
                    {
                        audio.clip = GameManager.GetInst().battleSound[redSound + (DataConverter.GetInst().d_int(count) - 1)];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[12];
                    }
                }
                else
                {
                    msg_mg.GetInst().room_base(value3 + "님이 죽었습니다.", Color.red);
                    list[index].label[2].text = string.Empty;
                    if (!first)
                    {
                        audio.clip = GameManager.GetInst().battleSound[none];
                    }
                    else
                    {
                        audio.clip = GameManager.GetInst().battleSound[redSound];
                    }
                    first = true;
                }
            }
        }
        // Both paths reach here with a valid index. newRecord starts the row's tween, sets its
        // expiry from duration and shows it before the clip plays.
        list[index].newRecord();

        // audio.clip was nulled at the start, and every team and count path assigns one, so Play
        // uses the clip chosen for this entry.
        audio.Play();
    }
}
