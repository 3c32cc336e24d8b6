/*
 * Runs the shop panel, which sells four items: unlocking level 2, unlocking level 3, ten revives
 * and unlimited revives. Awake caches each item's "Unit" sprite and "NumText" label and marks
 * items already owned. Clicking an item not yet owned calls PayCall, which stores the item index
 * in the static buyIndex, shows a waiting result panel and passes the payment to the SDK with
 * BuyCallBack. BuyCallBack saves the purchase, updates the panel and asks UISceneMgr to store the
 * new unlock level or revive count.
 */
using UnityEngine;
using VELMENEX.DevKit;

public class ShopMgr : MonoBehaviour
{
    public Transform shopPanel;
    public tk2dUIItem backBtn;
    public tk2dUIItem[] shopItems;
    public tk2dSprite buyResultSprite;
    public Transform buyResultPanel;
    public tk2dUIItem buyResultConfirmBtn;
    public TextMesh ReviveTimesText;

    /// <summary>
    /// Set in Awake; the static BuyPay and the payment callback reach the panel objects through it.
    /// </summary>
    public static ShopMgr instance;
    public GameObject mask;

    /// <summary>
    /// These arrays line up by index with shopItems, so shopItems needs at least four entries or
    /// InitBtn throws.
    /// </summary>
    string[] shopNames = new string[] { "解锁第二关", "解锁第三关", "10次复活", "无限复活" };
    int[] shopNum = new int[] { 1, 2, 3, 6 };
    bool[] hasBuys = new bool[4];
    tk2dSprite[] unitSprites = new tk2dSprite[4];
    TextMesh[] priceTexts = new TextMesh[4];
    /// <summary>
    /// -1 means no purchase is pending. PayCall sets it before paying and BuyCallBack resets it, so
    /// only one purchase can be tracked at a time.
    /// </summary>
    static int buyIndex = -1;

    void Awake()
    {
        instance = this;
        InitBtn();
    }

    void OnEnable()
    {
        for (int i = 0; i < shopItems.Length; i++)
        {
            shopItems[i].OnClickUIItem += ShopItemsBtnClick;
        }
        backBtn.OnClick += ClosePanel;
        buyResultConfirmBtn.OnClick += CloseBuyResultPanel;
    }

    void OnDisable()
    {
        if (ReviveTimesText != null)
        {
            // Buying unlimited revives stores int.MaxValue, so any value above 900 is shown as
            // unlimited; for example, 10 is shown as "10".
            if (GlobalData.reviveTimes > 900)
            {
                ReviveTimesText.text = "无限";
            }
            else
            {
                ReviveTimesText.text = GlobalData.reviveTimes.ToString();
            }
        }
        for (int i = 0; i < shopItems.Length; i++)
        {
            shopItems[i].OnClickUIItem -= ShopItemsBtnClick;
        }
        backBtn.OnClick -= ClosePanel;
        buyResultConfirmBtn.OnClick -= CloseBuyResultPanel;
    }
    
    /// <summary>
    /// An item is shown as bought only when its "hasBuyN" flag is 1 and GlobalData already holds
    /// the benefit. For example, hasBuy2 = 1 with reviveTimes 5 leaves item 2 priced.
    /// </summary>
    void InitBtn()
    {
        for (int i = 0; i < hasBuys.Length; i++)
        {
            hasBuys[i] = (PlayerPrefs.GetInt("hasBuy" + i, 0) == 1);
            unitSprites[i] = shopItems[i].transform.Find("Unit").GetComponent<tk2dSprite>();
            priceTexts[i] = shopItems[i].transform.Find("NumText").GetComponent<TextMesh>();
        }
        if (GlobalData.unLockNum >= 2)
        {
            CheckBuy(0);
        }
        if (GlobalData.unLockNum >= 3)
        {
            CheckBuy(1);
        }
        if (GlobalData.reviveTimes >= 10)
        {
            CheckBuy(2);
        }
        if (GlobalData.reviveTimes >= 999)
        {
            CheckBuy(3);
        }
    }

    /// <summary>
    /// Does nothing when the flag is unset; otherwise shows the "HasBuy" sprite at local x 0 and
    /// clears the price.
    /// </summary>
    void CheckBuy(int index)
    {
        if (hasBuys[index])
        {
            unitSprites[index].SetSprite("HasBuy");
            unitSprites[index].transform.SetLocalX(0);
            priceTexts[index].text = string.Empty;
        }
    }

    /// <summary>
    /// Each branch uses the same threshold as InitBtn, so an item already held is logged and never
    /// charged again.
    /// </summary>
    void ShopItemsBtnClick(tk2dUIItem btn)
    {
        if (btn == shopItems[0])
        {
            if (GlobalData.unLockNum >= 2)
            {
                Debug.Log("level 2 has unlocked!");
            }
            else
            {
                PayCall(0, shopNum[0], shopNames[0]);
            }
        }
        else if (btn == shopItems[1])
        {
            if (GlobalData.unLockNum >= 3)
            {
                Debug.Log("level 3 has unlocked!");
            }
            else
            {
                PayCall(1, shopNum[1], shopNames[1]);
            }
        }
        else if (btn == shopItems[2])
        {
            if (GlobalData.reviveTimes >= 10)
            {
                Debug.Log("reviveTimes has been reach 10!");
            }
            else
            {
                PayCall(2, shopNum[2], shopNames[2]);
            }
        }
        else if (btn == shopItems[3])
        {
            if (GlobalData.reviveTimes >= 999)
            {
                Debug.Log("reviveTimes has been reach 999!");
            }
            else
            {
                PayCall(3, shopNum[3], shopNames[3]);
            }
        }
    }

    /// <summary>
    /// buyIndex must be set before the SDK call, because BuyCallBack reads it to know which item
    /// was paid for.
    /// </summary>
    public void PayCall(int index, int num, string info)
    {
        buyIndex = index;
        BuyPay();
        TJSDKBase.Instance.PayAndroid(num.ToString(), shopNames[index], "道具购买", BuyCallBack);
    }

    System.Collections.IEnumerator WaitFor()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 8));
    }

    public static void PayCallBack(int result)
    {
    }

    public void ShowPanel()
    {
        shopPanel.gameObject.SetActive(true);
    }

    void ClosePanel()
    {
        shopPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disables the confirm button while payment is pending, so the result panel cannot be closed
    /// before a result arrives.
    /// </summary>
    static void BuyPay()
    {
        if (instance != null)
        {
            instance.mask.SetActive(true);
            instance.buyResultPanel.gameObject.SetActive(true);
            instance.buyResultSprite.SetSprite("BuyPay");
            instance.buyResultConfirmBtn.enabled = false;
            instance.buyResultConfirmBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn3");
        }
    }

    /// <summary>
    /// On success the flag is saved first, then the benefit is applied through UISceneMgr, which
    /// only ever raises the stored values.
    /// </summary>
    void BuyCallBack(bool isSuccess)
    {
        if (isSuccess)//成功
        {
            PlayerPrefs.SetInt("hasBuy" + buyIndex, 1);
            if (instance != null)
            {
                instance.mask.SetActive(false);
                instance.buyResultPanel.gameObject.SetActive(true);
                instance.buyResultSprite.SetSprite("BuySuccess");
                instance.buyResultConfirmBtn.enabled = true;
                instance.buyResultConfirmBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn2");
                instance.unitSprites[buyIndex].SetSprite("HasBuy");
                instance.unitSprites[buyIndex].transform.SetLocalX(0);
                instance.priceTexts[buyIndex].text = string.Empty;
            }
            if (buyIndex == 0)
            {
                UISceneMgr.SetUnlock(2);
            }
            else if (buyIndex == 1)
            {
                UISceneMgr.SetUnlock(3);
            }
            else if (buyIndex == 2)
            {
                UISceneMgr.SetReviveTimes(10);
            }
            else if (buyIndex == 3)
            {
                // int.MaxValue is the value that the checks against 900 and 999 treat as
                // unlimited.
                UISceneMgr.SetReviveTimes(int.MaxValue);
            }
            buyIndex = -1;
        }
        else//失败
        {
            buyIndex = -1;
            instance.mask.SetActive(false);
            instance.buyResultSprite.SetSprite("BuyFail");
            instance.buyResultConfirmBtn.enabled = true;
            instance.buyResultConfirmBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn2");
        }
    }

    void CloseBuyResultPanel()
    {
        buyResultPanel.gameObject.SetActive(false);
    }
}
