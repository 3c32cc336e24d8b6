/*
 * Collects revive point transforms from level or endless layouts and chooses where the hero
 * respawns, falling back to the hero's start position.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReviveMgr : MonoBehaviour
{
    public static ReviveMgr instance;

    private Vector3 heroInitPos;
    private List<Transform> revivePoints = new List<Transform>();
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Read in Start, after all Awake calls, so it records the hero's starting position.
        heroInitPos = HeroCtrl.instance.transform.position;
    }
	
    public void AddLevelRevivePoints(Transform revivePointParent)
    {
        Debug.Log("AddLevelRevivePoints:" + revivePointParent.childCount);
        for (int i = 0; i < revivePointParent.childCount; i++)
        {
            revivePoints.Add(revivePointParent.GetChild(i));
        }
    }
    public void AddEndlessRevivePoints(Transform revivePointParent)
    {
        for (int i = 0; i < revivePointParent.childCount; i++)
        {
            revivePoints.Add(revivePointParent.GetChild(i));
        }
    }

    public Vector3 GetRevivePoints(Vector3 pos)
    {
        Vector3 reviveP = heroInitPos;
        Debug.Log("revivePoints.Count:" + revivePoints.Count);
        // Returns the last point in list order whose x is below pos.x: with points at x 10, 30 and
        // 50 and pos.x 35 it returns 30. Points are never removed, so repeated adds accumulate.
        for (int i = 0; i < revivePoints.Count; i++)
        {
            Debug.Log("revivePoints.position:" + i + "," + revivePoints[i].position);
            if (pos.x > revivePoints[i].position.x)
            {
                reviveP = revivePoints[i].position;
            }
        }
        return reviveP;
    }
}
