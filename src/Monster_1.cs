/*
 * Animated variant of the moving obstacle that flips between two sprite frames forever and moves
 * slowly in x. On each revive event it returns to its start unless the hero is close. Monster_1_1
 * also falls under gravity once it becomes active.
 */
using UnityEngine;
using System.Collections;

public class Monster_1 : MonsterMoveBase
{
    private tk2dSprite monsterSprite;
    private Vector3 InitPos;

    //动画
    private string monsterStr_0 = "monster_0";
    private string monsterStr_1 = "monster_1";

    void Awake()
    {
        InitSprite();
    }
    void InitSprite()
    {
        // Expects a child named Sprite; Awake runs this before Start, so ShowAni has a sprite when
        // it begins.
        monsterSprite = transform.Find("Sprite").GetComponent<tk2dSprite>();
        monsterSprite.scale = new Vector3(6.8f, 6.8f, 1.0f);
        monsterSprite.transform.localPosition = Vector3.zero;
        monsterSprite.SetSprite(monsterStr_0);
    }

	// Use this for initialization
	new protected void Start ()
	{
        InitPos = transform.position;
        // Set before base.Start so the base applies the direction sign to this value.
        moveSpeed = 0.7f;
        base.Start();

        StartCoroutine("ShowAni");

        if (transform.Find("Trigger"))
        {
            transform.Find("Trigger").GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.65f, 1.0f);
        }
    }

    void OnEnable()
    {
        GameEvent.Instance.Revive += Revive;
    }
    void OnDisable()
    {
        GameEvent.Instance.Revive -= Revive;
    }
    protected virtual void Revive()
    {
        Debug.Log("monster revive!!!");
        // Only resets when the hero is more than 2 units away in x, so a monster right next to the
        // hero stays where it is.
        if (Mathf.Abs(transform.position.x - hero.position.x) > 2)
        {
            transform.position = InitPos;
            isLimit = false;
            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }
    }

    IEnumerator ShowAni()
    {
        while (true)
        {
            // Each cycle waits a random 0 to 0.2 seconds and then shows four frames of 0.08
            // seconds, so one cycle takes about 0.32 to 0.52 seconds.
            yield return new WaitForSeconds(Random.Range(0, 0.2f));
            monsterSprite.SetSprite(monsterStr_0);
            yield return new WaitForSeconds(0.08f);
            monsterSprite.SetSprite(monsterStr_1);
            yield return new WaitForSeconds(0.08f);
            monsterSprite.SetSprite(monsterStr_0);
            yield return new WaitForSeconds(0.08f);
            monsterSprite.SetSprite(monsterStr_1);
            yield return new WaitForSeconds(0.08f);
        }
    }
}

public class Monster_1_1 : Monster_1
{
    //重写 启动动作函数
    protected override void StartMove()
    {
        base.StartMove();
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<BoxCollider>().isTrigger = false;
        // Physics.gravity is global, so this changes gravity for every rigidbody in the scene, not
        // just this one.
        Physics.gravity = new Vector3(0, -2, 0);
    }
}
