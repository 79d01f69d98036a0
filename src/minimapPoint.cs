/*
 * Holds UILabel references assigned in the inspector and defines no behaviour of its own.
 */
using UnityEngine;

public class minimapPoint : MonoBehaviour
{
    public UILabel[] label;
}
