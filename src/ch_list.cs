/*
 * Holds inspector-set label, sprite, string and centering references for a list entry.
 */
using UnityEngine;

public class ch_list : MonoBehaviour {
    public UILabel[] label;
    public UISprite[] sprite;
    public string[] borderValue;
    public UICenterOnClick center;
}
