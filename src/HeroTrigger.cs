/*
 * Child trigger that forwards contacts to the parent's HeroCtrl: a head trigger overlapping a
 * floor calls TouchFloor while the volume exceeds the hero's moveMinStep.
 */
using UnityEngine;

public class HeroTrigger : MonoBehaviour {
    public HeroTriggerType triggerType;
    HeroCtrl hero;
	// Use this for initialization
	void Start () {
        hero = transform.parent.GetComponent<HeroCtrl>();
	}
    void OnTriggerStay(Collider other)
    {
        if (triggerType == HeroTriggerType.head)
        {
            if (other.gameObject.CompareTag("floor") && hero.volume > hero.GetMoveMinStep())
            {
                hero.TouchFloor();
            }
        }
        else if (triggerType == HeroTriggerType.foot)
        {
        }
    }

    void OnTriggerEnter(Collider other)
    {
       
    }
}
