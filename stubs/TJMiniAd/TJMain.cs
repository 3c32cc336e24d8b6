// Stand-in for the TJ mini-ad SDK: icon, insert and promo ads always ready, with blank art and made-up links.
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE
    {
        insert,
        icon,
    }

    [System.Serializable]
    public class TJPromoDataItem
    {
        public string promoLink;
        public Sprite sprite;
    }

    public class TJInsertData
    {
        public Sprite insertSprite_portrait;
    }

    public class TJIconData
    {
        public Sprite iconSprite;
    }

    public class TJMain
    {
        public static readonly TJMain Instance = new TJMain();

        // Placeholder art.
        static Sprite Blank()
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        public bool GetAdOpenState(ADTYPE type)
        {
            return true;
        }

        public bool isInsertReady()
        {
            return true;
        }

        public bool isIconReady()
        {
            return true;
        }

        public bool isPromoReady(string id)
        {
            return true;
        }

        public TJInsertData GetInsertData()
        {
            return new TJInsertData { insertSprite_portrait = Blank() };
        }

        public TJIconData GetIconData()
        {
            return new TJIconData { iconSprite = Blank() };
        }

        public TJPromoDataItem GetPromoData(string id)
        {
            return new TJPromoDataItem { promoLink = "tjmini:promo/" + id, sprite = Blank() };
        }

        public void ShowInsertEvent()
        {
            Debug.Log("TJMini show insert");
        }

        public void ShowIconEvent()
        {
            Debug.Log("TJMini show icon");
        }

        public void ShowPromoEvent(string id)
        {
            Debug.Log("TJMini show promo " + id);
        }

        public void ClickPromoEvent(string name)
        {
            Debug.Log("TJMini click promo " + name);
        }

        public void FreshAdData(ADTYPE type)
        {
            Debug.Log("TJMini fresh " + type);
        }

        public void OpenIconUrl(System.Action<bool> done)
        {
            OpenUrl("tjmini:icon");
        }

        public void OpenInsertUrl(System.Action<bool> done)
        {
            OpenUrl("tjmini:insert");
        }

        public void OpenUrl(string link)
        {
            Application.OpenURL(link);
        }
    }
}
