/*
 * Event names, turned to strings, that key callbacks in CallbackInfo.
 */
namespace VELMENEX.DevKit
{
    public enum EventType
    {
        发放奖励,
        不发奖励,
        没有广告,
        曝光,
        关闭,
    }
}
