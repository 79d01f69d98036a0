/*
 * Keeps the last-awoken instance in a static field and lets a UI button toggle whether the first
 * object in obj is active.
 */
using UnityEngine;

public class entry : MonoBehaviour
{
    public GameObject[] obj;
    public UILabel[] label;

    private static entry inst = null;
    public static entry GetInst()
    {
        return inst;
    }
    void Awake()
    {
        inst = this;
    }

    public void btn_entry()
    {
        if (obj[0].active)
        {
            obj[0].active = false;
        }
        else
        {
            obj[0].active = true;
        }
    }
}
