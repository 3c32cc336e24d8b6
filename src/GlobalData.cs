/*
 * Static game state shared by scripts; reviveTimes starts from the saved ReviveTimes preference,
 * or 1 when none is saved.
 */
using UnityEngine;

public static class GlobalData
{
    public static GameModel gameMode;
    public static int curLevel = 1;
    public static int unLockNum = 1;
    public static int reviveTimes = PlayerPrefs.GetInt("ReviveTimes", 1);
    public static int watchAdM4399;
}
