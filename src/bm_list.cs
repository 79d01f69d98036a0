/*
 * A single inventory row on the register tab, filled by bm.viewInven. Its select method finds the
 * row's item in a TableManager table chosen by the category in temp[3]. It then fills bm's detail
 * labels and sprite, shares its temp array with bm.siTemp, highlights itself after returning every
 * row to the unselected colour, and zeroes the count and price inputs. The three category branches
 * differ only in the table they search and how they build the description line.
 */
using UnityEngine;

public class bm_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;

    /// <summary>
    /// Filled element by element by bm.viewInven. Because select assigns this array by reference,
    /// later refills of this row also change bm.siTemp.
    /// </summary>
    public string[] temp = new string[10];

    public void select()
    {
        // The category decides the table: "0" searches riList, "1" searches chestiList, and "2"
        // searches siList. Any other value leaves the detail panel as it was.
        if (DataConverter.GetInst().d_string(temp[3]).Equals("0"))
        {
            for (int i = 0; i < TableManager.GetInst().riList.Count; i++)
            {
                // Matches bi[0] against e applied to this row's sprite name. If no entry matches,
                // nothing is selected.
                if (TableManager.GetInst().riList[i].bi[0].Equals(DataConverter.GetInst().e(sprite[1].spriteName)))
                {
                    bm.GetInst().siLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[1]);
                    bm.GetInst().siLabel[1].text = label[0].text;
                    // The description joins an iiopString entry, indexed by the decoded bi[4],
                    // with the decoded bi[3].
                    bm.GetInst().siLabel[2].text = DataConverter.GetInst().d_string(TableManager.GetInst().iiopString[DataConverter.GetInst().d_int(TableManager.GetInst().riList[i].bi[4])]) +DataConverter.GetInst().d_string(TableManager.GetInst().riList[i].bi[3]);

                    bm.GetInst().siSprite[0].spriteName = sprite[1].spriteName;
                    bm.GetInst().siSprite[0].atlas = sprite[1].atlas;
                    bm.GetInst().siObj.SetActive(true);
                    bm.GetInst().siTemp = temp;

                    for (int j = 0; j < bm.GetInst().list.Count; j++)
                    {
                        // Unity's bool conversion skips rows whose objects have been destroyed,
                        // then every other row is set back to the unselected colour before this
                        // one is highlighted.
                        if (bm.GetInst().list[j])
                        {
                            bm.GetInst().list[j].sprite[0].color = new Color(0.0f, 0.53f, 0.42f);
                        }
                    }

                    sprite[0].color = new Color(0.0f, 1.0f, 0.8f);
                    // Both inputs restart at "0", so the register confirmation rejects them until
                    // the player types new values.
                    bm.GetInst().siInput[0].value = "0";
                    bm.GetInst().siInput[1].value = "0";
                }
            }
        }
        else if (DataConverter.GetInst().d_string(temp[3]).Equals("1"))
        {
            for (int i = 0; i < TableManager.GetInst().chestiList.Count; i++)
            {
                if (TableManager.GetInst().chestiList[i].bi[0].Equals(DataConverter.GetInst().e(sprite[1].spriteName)))
                {
                    bm.GetInst().siLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[1]);
                    bm.GetInst().siLabel[1].text = label[0].text;
                    // Chest items use bi[2] directly as the description instead of combining two
                    // fields.
                    bm.GetInst().siLabel[2].text = DataConverter.GetInst().d_string(TableManager.GetInst().chestiList[i].bi[2]);

                    bm.GetInst().siSprite[0].spriteName = sprite[1].spriteName;
                    bm.GetInst().siSprite[0].atlas = sprite[1].atlas;
                    bm.GetInst().siObj.SetActive(true);
                    bm.GetInst().siTemp = temp;

                    for (int j = 0; j < bm.GetInst().list.Count; j++)
                    {
                        if (bm.GetInst().list[j])
                        {
                            bm.GetInst().list[j].sprite[0].color = new Color(0.0f, 0.53f, 0.42f);
                        }
                    }

                    sprite[0].color = new Color(0.0f, 1.0f, 0.8f);
                    bm.GetInst().siInput[0].value = "0";
                    bm.GetInst().siInput[1].value = "0";
                }
            }
        }
        else if (DataConverter.GetInst().d_string(temp[3]).Equals("2"))
        {
            for (int i = 0; i < TableManager.GetInst().siList.Count; i++)
            {
                if (TableManager.GetInst().siList[i].bi[0].Equals(DataConverter.GetInst().e(sprite[1].spriteName)))
                {
                    bm.GetInst().siLabel[0].text = DataConverter.GetInst().d_string(TableManager.GetInst().siList[i].bi[1]);
                    bm.GetInst().siLabel[1].text = label[0].text;
                    bm.GetInst().siLabel[2].text = "챔피언 스킨";

                    bm.GetInst().siSprite[0].spriteName = sprite[1].spriteName;
                    bm.GetInst().siSprite[0].atlas = sprite[1].atlas;
                    bm.GetInst().siObj.SetActive(true);
                    bm.GetInst().siTemp = temp;

                    for (int j = 0; j < bm.GetInst().list.Count; j++)
                    {
                        if (bm.GetInst().list[j])
                        {
                            bm.GetInst().list[j].sprite[0].color = new Color(0.0f, 0.53f, 0.42f);
                        }
                    }

                    sprite[0].color = new Color(0.0f, 1.0f, 0.8f);
                    bm.GetInst().siInput[0].value = "0";
                    bm.GetInst().siInput[1].value = "0";
                }
            }
        }
    }


    
}
