// Stand-in for the platform leaderboard: the best time of each level kept and logged.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterMgr : MonoSingleton<GameCenterMgr>
{
    Dictionary<int, float> bestTimes = new Dictionary<int, float>();

    public void UploadLevelRanks(int level, float seconds)
    {
        if (!bestTimes.ContainsKey(level) || seconds < bestTimes[level])
        {
            bestTimes[level] = seconds;
        }
        Debug.Log("Leaderboard level " + level + ": " + seconds + ", best " + bestTimes[level]);
    }

    public void ShowLeaderboardUI()
    {
        Debug.Log("Leaderboard: " + string.Join(", ", bestTimes));
    }
}
