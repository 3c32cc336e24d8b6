/*
 * Holds string constants for channel, analytics, advertising, social login and sharing settings in
 * one static class, so other code reads each value by name without creating an instance.
 */
using System.Xml.Serialization;
using UnityEngine;
using LitJson;

namespace TJSdk.Data{
public static class SDKData{
		/// <summary>
		/// Because these fields are const, each value is copied into calling code at compile time,
		/// so changing one takes effect only after those callers are rebuilt.
		/// </summary>
		public const string ChannelId="4399";
		public const string TjAppKey="YOUR_TJ_APP_KEY";

		// Unity端需要设置的App Key
		public const string UMENG_APPKEY = "YOUR_UMENG_APPKEY";

		public const string TalkingDataKey="YOUR_TALKINGDATA_KEY";//TalkingData

		public const string GdtAppId="YOUR_GDT_APP_ID";

		public const string GdtBannerKey="YOUR_GDT_BANNER_KEY";
		public const string GdtInsertKey="YOUR_GDT_INSERT_KEY";
		public const string GdtIncentInsertKey="YOUR_GDT_INCENT_INSERT_KEY";

		public const string GdtNativeKey="YOUR_GDT_NATIVE_KEY";
		public const string GdtSplashKey="YOUR_GDT_SPLASH_KEY";
		public const string GdtIncentSplashKey="YOUR_GDT_INCENT_SPLASH_KEY";
	    /// <summary>
	    /// Kept as a string even though it holds digits, so any caller needing a number must parse
	    /// it.
	    /// </summary>
	    public const string AwakeTime="20";
		public const string WeixinKey="YOUR_WEIXIN_APP_ID";
		public const string WeixinSecret="YOUR_WEIXIN_SECRET";
		public const string QqKey="YOUR_QQ_APP_ID";
		public const string QqSecret="YOUR_QQ_SECRET";
		public const string SinaKey="YOUR_SINA_APP_KEY";
		public const string SinaSecret="YOUR_SINA_SECRET";
		public const string SharePath="http://a.4399.cn/game-id-104888.html";

		public const string M4399Key="YOUR_4399_KEY";
        /// <summary>
        /// Contains non-ASCII text, so the source file's encoding must keep these characters
        /// intact.
        /// </summary>
        public const string AppName="八分音符酱";

		public const string DtseaAppKey="YOUR_DTSEA_APP_KEY";
		public const string TJAPAppKey="YOUR_TJAP_APP_KEY";
}
}
