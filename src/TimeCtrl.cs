/*
 * Shows elapsed time in level mode or distance run in endless mode until a finish or game-over
 * event stops the updates. Also exposes progress as a percentage of totalProgress.
 */
using UnityEngine;

public class TimeCtrl : MonoBehaviour
{
    public static TimeCtrl instance;
    public TextMesh timeText;
    public float time;//用来计算时间

    private bool isFinish;
    public float totalProgress;//总共要走的距离

    public float progress//返回进度的值
    {
        get
        {
            // Hero x as a percentage, capped at 100 and truncated: totalProgress 200 and hero x 57
            // gives 28.5, returned as 28.
            float curProgress = HeroCtrl.instance.transform.position.x / totalProgress * 100;
            if (curProgress > 100)
            {
                return 100;
            }
            return (int)curProgress;
        }
    }

    /// <summary>
    /// 无尽模式记录玩家走过的距离
    /// </summary>
    /// <value>The distance.</value>
    public float distance
    {
        get 
        {
            float dis = HeroCtrl.instance.transform.position.x;
            // Clamped so positions left of the origin read as zero.
            if (dis < 0)
                return 0;
            return dis;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEvent.Instance.FinishRun += FinishRun;
        GameEvent.Instance.OverRun += OverRun;
    }

    void OnDisable()
    {
        GameEvent.Instance.FinishRun -= FinishRun;
        GameEvent.Instance.OverRun -= OverRun;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isFinish)
        {
            if (GlobalData.gameMode == GameModel.LEVEL)
            {
                // Uses scaled delta time, so the timer stops while Time.timeScale is 0.
                time += Time.deltaTime;
                timeText.text = ": " + time.ToString("0.000");
            }
            else if (GlobalData.gameMode == GameModel.ENDLESS)
            {
                timeText.text = ": " + distance.ToString("0.00");
            }
        }
    }

    void OverRun()
    {
        isFinish = true;
    }
    void FinishRun()
    {
        isFinish = true;
    }
}
