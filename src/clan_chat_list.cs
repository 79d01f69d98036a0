/*
 * Holds the label and tier sprite references for one chat row.
 */
using UnityEngine;

public class clan_chat_list : MonoBehaviour
{
	public UILabel[] label;
	public UISprite[] sprite;
}
