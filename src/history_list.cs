/*
 * Holds the two labels, label[0] and label[1], that one history row writes to.
 */
using UnityEngine;

public class history_list : MonoBehaviour
{
	public UILabel[] label;
}
