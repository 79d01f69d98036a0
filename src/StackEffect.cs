/*
 * Shows a stack level on a target with up to three child objects and destroys itself once network
 * time passes its expiry, first removing itself from the owner's stackList.
 */
using UnityEngine;

public class StackEffect : MonoBehaviour {
    public SkillController6 Owner;
    public Transform target;
    public int code;
    public double time;
    public int stack;
    public GameObject[] obj;

    public void UpdateStackVisuals()
    {
        // Shows obj[0] through obj[stack] for stacks 0 to 2; any other value hides all three.
        if (this.stack == 0)
        {
            this.obj[0].active = true;
            this.obj[1].active = false;
            this.obj[2].active = false;
        }
        else if (this.stack == 1)
        {
            this.obj[0].active = true;
            this.obj[1].active = true;
            this.obj[2].active = false;
        }
        else if (this.stack == 2)
        {
            this.obj[0].active = true;
            this.obj[1].active = true;
            this.obj[2].active = true;
        }
        else
        {
            this.obj[0].active = false;
            this.obj[1].active = false;
            this.obj[2].active = false;
        }
    }

	// Update is called once per frame
	void Update () {

        // Expiry is checked only inside a room. Removal from Owner.stackList comes before Destroy,
        // so UseBasicAttack no longer sees an expired marker.
        if (PhotonNetwork.room != null)
        {
            if (PhotonNetwork.time > this.time)
            {
                if (this.Owner != null)
                {
                    for (int i = 0; i < this.Owner.stackList.Count; i++)
                    {
                        if (this.Owner.stackList[i] == this)
                        {
                            this.Owner.stackList.RemoveAt(i);
                        }
                    }
                }
                Destroy(this.gameObject);
            }
        }
    }
}
