/*
 * Holds a passive marker's target, uid and stack. Enabling resets stack to 1 and shows only
 * pObj[0]; disabling clears target.
 */
using UnityEngine;

public class pp_23_passive : MonoBehaviour
{

    public Transform target;
    public GameObject[] pObj;
    public string uid = string.Empty;
    public int stack = 1;

    private void OnEnable()
    {
        stack = 1;
        pObj[0].SetActive(true);
        pObj[1].SetActive(false);
    }

    private void OnDisable()
    {
        target = null;
    }
}
