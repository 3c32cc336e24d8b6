/*
 * Handles taps on ad and promo sprites, choosing the action by the tapped GameObject's name. Icon
 * and insert sprites open their URLs, close buttons hide tjAdsSprite panels, promo sprites open a
 * promo link and report the click, and weixin calls WXMiniController. Unmatched names do nothing.
 */
using UnityEngine;
using System.Collections;
using BelviNia.TJAndroid.TJMiniAd;
using DG.Tweening;

public class DownTjmini : MonoBehaviour
{
	//==========================android
	void OnMouseDown ()
	{
		if (this.gameObject.name == "tjminiSprite") {
			TJMain.Instance.OpenIconUrl (null);
		} else if (this.gameObject.name == "insterSprite") {
			TJMain.Instance.OpenInsertUrl (null);
		} else if (this.gameObject.name == "closeBtn") {
			// Refreshes insert ad data before hiding the insert sprite.
			TJMain.Instance.FreshAdData (ADTYPE.insert);
			tjAdsSprite.instance.insterSprite.gameObject.SetActive (false);
		} else if (this.gameObject.name == "closeBtn2") {
			tjAdsSprite.instance.parentSprite.gameObject.SetActive (false);
		} else if (this.gameObject.name == "closeBtn3") {
			
			// Under promo4 this closes the second promo panel; under any other parent it closes
			// the first.
			if (this.gameObject.transform.parent.name == "promo4") {
				tjAdsSprite.instance.promoSp2.gameObject.SetActive (false);
			} else {
				tjAdsSprite.instance.promoSp.gameObject.SetActive (false);
			}
		} else if (this.gameObject.name == "promo1" || this.gameObject.name == "promo2" || this.gameObject.name == "promo3" || this.gameObject.name == "promo4") {
			// promo1 to promo3 use promoOne's link and promo4 uses promoTwo's. All four then
			// report the click by name.
			if (this.gameObject.name == "promo1" || this.gameObject.name == "promo2" || this.gameObject.name == "promo3") {
				TJMain.Instance.OpenUrl (tjAdsSprite.instance.promoOne.promoLink);
			} else {
				TJMain.Instance.OpenUrl (tjAdsSprite.instance.promoTwo.promoLink);
			}

			TJMain.Instance.ClickPromoEvent (this.gameObject.name);
		} else if (this.gameObject.name == "weixin") {
			
			MonoSingleton<WXMiniController>.Instance.ClickPromo ();
		}
	} 



}
