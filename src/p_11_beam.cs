/*
 * Mirrors this object's active state onto beamObj, turning it on with each enable and off with
 * each disable.
 */
using UnityEngine;
using UnityEngine.Networking;

public class p_11_beam : MonoBehaviour {

    /// <summary>
    /// Must be assigned, since both handlers set its active flag directly.
    /// </summary>
    public GameObject beamObj;

    //--------------------------------------------------------------------------------------------------
    //			등      록     시
    //--------------------------------------------------------------------------------------------------
    void OnEnable()
    {
        beamObj.active = true;
    }
    //--------------------------------------------------------------------------------------------------
    //			OBJECT   SETACTIVE   FALSE     시
    //--------------------------------------------------------------------------------------------------
    void OnDisable()
    {
        beamObj.active = false;
    }
}
