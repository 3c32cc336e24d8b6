// Stand-in for the ad networks behind TJAds: every ad is ready, shown at once and logged.
using UnityEngine;

public class StandInAdNetwork : TJAds.Api
{
    public override bool ADReady(TJAds.Param param, TJAds.Type type)
    {
        return true;
    }

    /// <summary>
    /// Exposure, a reward for the reward types, then closing; a banner stays until RemoveAD.
    /// </summary>
    public override void ShowAD(TJAds.Param param, TJAds.Type type)
    {
        Debug.Log("Ad shown: " + type);
        param.cbi.Run(VELMENEX.DevKit.EventType.曝光);
        if (type >= TJAds.Type.reward1)
        {
            param.cbi.Run(VELMENEX.DevKit.EventType.发放奖励);
        }
        if (type != TJAds.Type.banner)
        {
            param.cbi.Run(VELMENEX.DevKit.EventType.关闭);
        }
    }

    public override void RemoveAD(TJAds.Param param, TJAds.Type type)
    {
        Debug.Log("Ad removed: " + type);
    }
}
