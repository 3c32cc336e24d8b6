/*
 * Spawner for a group of three monsters. The first Player contact with this trigger clones
 * monsterPre three times under birthPos. Each GameEvent.Revive moves the surviving clones back to
 * their start offsets and clears their isLimit flag.
 */
using UnityEngine;

/// <summary>
/// 肥胖子
/// </summary>
public class MonsterFat_1 : MonoBehaviour {
    const int num = 3;

    public MonsterMoveBase monsterPre;
    public Transform birthPos;

    bool hasCreate;
    float durationTime = 2f;

    /// <summary>
    /// One local x offset per clone; its length must match num.
    /// </summary>
    float[] pos = { 0, 1.4f, 2.8f };
    GameObject[] monsterTmps = new GameObject[num];
    #region 复活监听
    void OnEnable()
    {
        Singleton<GameEvent>.Instance.Revive += Revive;
    }
    void OnDisable()
    {
        Singleton<GameEvent>.Instance.Revive -= Revive;
    }
    void Revive()
    {
        for (int i = 0; i < num; i++)
        {
            // Destroyed clones compare equal to null here and are skipped.
            if(monsterTmps[i]!=null)
            {
                monsterTmps[i].transform.localPosition = Vector3.right * pos[i];
                monsterTmps[i].GetComponent<MonsterMoveBase>().isLimit = false;
            }
        }
    }
    #endregion
    //在起始点创建n个monsterPre的拷贝，pos分别为0,1.4,2.8
    void CreateMonster()
    {
        for (int i = 0; i < num; i++)
        {
            monsterTmps[i] = Instantiate(monsterPre.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            Debug.Log(monsterTmps[i]);
            Debug.Log(birthPos);
            monsterTmps[i].transform.SetParent(birthPos);
            monsterTmps[i].transform.localPosition = Vector3.right * pos[i];
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // hasCreate stops repeated Player entries from spawning another group.
            if (hasCreate == false)
            {
                hasCreate = true;
                CreateMonster();
            }
        }

    }
}
