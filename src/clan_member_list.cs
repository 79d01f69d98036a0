using UnityEngine;

/// <summary>
/// One clan member row: label[0] level and name, [1] clan rank, [2] online or last seen,
/// [3] the last field of the member's data; sprite[0] the tier icon.
/// </summary>
public class clan_member_list : MonoBehaviour {
	public UILabel[] label;
	public UISprite[] sprite;
}
