/*
 * Holds one purchase log row's labels, sprites and ten text fields.
 */
using UnityEngine;

public class bm_log_list_buy : MonoBehaviour {
    public UILabel[] label;
    public UISprite[] sprite;

    
    public string[] temp = new string[10];
}
