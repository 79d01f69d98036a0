/*
 * Component whose Start and Update are empty, so attaching it adds no behavior.
 */
using UnityEngine;

public class SkillEffect2 : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }
}
