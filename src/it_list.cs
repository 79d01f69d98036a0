/*
 * A store row. select highlights this row alone, copies its name, price and icon into the shared
 * detail panel on it, lists its non-empty op values and joins its uop values, then opens the panel
 * with obj[2] shown and obj[3] hidden.
 */
using UnityEngine;

public class it_list : MonoBehaviour
{
    public UILabel[] label;
    public UISprite[] sprite;
    public string[] op;
    public string[] uop;

    public void select()
    {
        for (int i = 0; i < it.GetInst().list.GetLength(0); i++)
        {
            it.GetInst().list[i].sprite[1].gameObject.active = false;
        }
        sprite[1].gameObject.active = true;
        it.GetInst().iiLabel[0].text = label[0].text;
        it.GetInst().iiLabel[1].text = label[1].text;
        it.GetInst().iiSprite[0].spriteName = sprite[0].spriteName;
        int l = 0;
        // Non-empty op values are packed to the front: op {"", "5", "", "3"} gives detail label 0
        // iiopString[1]+"5" and label 1 iiopString[3]+"3". Clearing label i never erases a packed
        // label, because l never exceeds i.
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
        it.GetInst().obj[2].active = true;
        it.GetInst().obj[3].active = false;
    }
}
