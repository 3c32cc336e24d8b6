/// <summary>
/// Tj sdk.
/// 计费SDK
/// </summary>
using UnityEngine;

public class TjSdk : MonoSingleton<TjSdk>
{
    /// <summary>
    /// 回调函数  0成功 1失败
    /// </summary>
    /// <param name="result">Result.</param>
    public void OnPayResult(string result)
    {
        // "0" means success and "1" failure. Any other string is ignored and ShopMgr gets no
        // callback.
        if ("0" == result) {
            ShopMgr.PayCallBack(0);
            Debug.Log("TJSDK  支付成功");
        }
        else if ("1" == result) {
            Debug.Log("TJSDK  支付失败");
            ShopMgr.PayCallBack(1);
        }
    }
}
