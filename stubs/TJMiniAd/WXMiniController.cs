// Stand-in for the WeChat promo of the TJ mini-ad SDK: a blank promo whose click and exposure are logged.
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public class WXMiniPromo
    {
        public Texture2D texture2D;
    }

    public class WXMiniController : MonoSingleton<WXMiniController>
    {
        public WXMiniPromo GetPromoData()
        {
            return new WXMiniPromo { texture2D = new Texture2D(1, 1) };
        }

        public void ClickPromo()
        {
            Debug.Log("WXMini click promo");
        }

        public void ReportExposeEvent()
        {
            Debug.Log("WXMini expose promo");
        }
    }
}
