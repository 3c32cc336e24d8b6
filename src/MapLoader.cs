/*
 * Builds the level geometry at scene start according to the game mode. Level mode instantiates one
 * prefab from Resources for GlobalData.curLevel. Endless mode chains chunk prefabs end to end,
 * placing each one at the previous chunk's End marker. Every map is parented under a "Map" object
 * created in Awake, and its RevivePoints child is handed to ReviveMgr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapLoader : MonoBehaviour {
    string MapPath = "GameMap";
    List<string> ChunkList;
    GameObject tempChunkObj;
    Vector3 CreatePos = Vector3.zero;
    public static MapLoader instance;
    Transform MapContent;
    /// <summary>
    /// End position of the last endless chunk; zero means no chunk exists yet. mapEndPos exposes
    /// its x.
    /// </summary>
    Vector3 endlessPreChunkEndPos = Vector3.zero;
    const int endlessInitChunkNum = 3;
    const int endlessChunkNum = 7;
    public float mapEndPos
    {
        get { return endlessPreChunkEndPos.x; }
    }
    List<int> endlessChunkList = new List<int>();
    List<Transform> endlessTrans = new List<Transform>();
    void Awake()
    {
        instance = this;
        GameObject content = new GameObject();
        content.name = "Map";
        MapContent = content.transform;
    }
	// Use this for initialization
	void Start () {
        LoadMap();
    }
    /// <summary>
    /// 加载地图
    /// </summary>
    void LoadMap()
    {
        Debug.Log("UISceneMgr.gameMode:" + GlobalData.gameMode);
        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            //加载关卡模式地图
            CreateLevelMap();
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            //加载无尽模式地图
            CreateEndlessMap();
        }
    }
    /// <summary>
    /// 创建关卡地图
    /// </summary>
    void CreateLevelMap()
    {
        Debug.Log("endlessChunkList:" + endlessChunkList.Count);
        if (endlessChunkList.Count == 0)
        {
            UnityEngine.Object obj = Resources.Load(string.Format("{0}/Level/Level_{1}", MapPath, GlobalData.curLevel));
            tempChunkObj = Instantiate(obj, CreatePos, Quaternion.identity) as GameObject;
            tempChunkObj.transform.parent = MapContent;
            // Total progress is the x of the Finish-tagged object minus 0.5, so a finish object
            // must exist once the level is instantiated.
            TimeCtrl.instance.totalProgress = GameObject.FindGameObjectWithTag("Finish").transform.position.x-0.5f;
            ReviveMgr.instance.AddLevelRevivePoints(tempChunkObj.transform.Find("RevivePoints"));
        }
    }
    /// <summary>
    /// 构造无尽地图
    /// </summary>
    public void CreateEndlessMap()
    {
        if (endlessChunkList.Count == 0)
        {
            //第一次加载
            for (int i = 0; i < endlessInitChunkNum; i++)
            {
                int ran = 0;

                // ran starts at 0 and the list is empty, so chunk 0 is always first. Later picks
                // are redrawn from 0 to 6 until unused, giving three different chunks.
                while (endlessChunkList.Contains(ran))
                {
                    ran = UnityEngine.Random.Range(0, endlessChunkNum);
                }
                endlessChunkList.Add(ran);
                if (endlessChunkList.Count == 0)
                {
                    CreateEndlessChunk(ran, true);
                }
                else
                {
                    CreateEndlessChunk(ran);
                }
            }
        }
        else
        {
            // Appends one chunk whose index differs from the last two; after 0, 4, 2, for example,
            // the draw repeats until it is neither 4 nor 2. This needs two earlier chunks, which
            // the first call provides.
            int ran = UnityEngine.Random.Range(0, endlessChunkNum);

            while (ran == endlessChunkList[endlessChunkList.Count - 1] || ran == endlessChunkList[endlessChunkList.Count - 2])
            {
                ran = UnityEngine.Random.Range(0, endlessChunkNum);
            }
            endlessChunkList.Add(ran);
            CreateEndlessChunk(ran);
        }
    }

    /// <summary>
    /// 生成chunk
    /// </summary>
    /// <param name="index">chunk块编号</param>
    /// <param name="isFirst">是否第一次生成</param>
    void CreateEndlessChunk(int index, bool isFirst=false)
    {
        UnityEngine.Object obj = Resources.Load(string.Format("{0}/Endless/Chunk_{1}", MapPath, index));
        tempChunkObj = Instantiate(obj, CreatePos, Quaternion.identity) as GameObject;
        tempChunkObj.transform.parent = MapContent;
        // The first chunk starts at x = -2.5; each later chunk starts where the previous chunk's
        // End child sits.
        if (endlessPreChunkEndPos == Vector3.zero)
        {
            tempChunkObj.transform.position = Vector3.left * 2.5f;
        }
        else
        {
            tempChunkObj.transform.position = endlessPreChunkEndPos;
        }
        endlessPreChunkEndPos = tempChunkObj.transform.Find("End").position;
        endlessTrans.Add(tempChunkObj.transform.Find("End"));
        ReviveMgr.instance.AddEndlessRevivePoints(tempChunkObj.transform.Find("RevivePoints"));
    }
}
