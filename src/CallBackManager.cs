using UnityEngine;
using System.Collections;

/** 回调管理器
 **/

public class CallBackManager : MonoBehaviour
{
	/// <summary>
	/// 广告结果
	/// </summary>
	public enum ADResult
	{
		/** 点击
		 **/
		点击	,

		/** 关闭
		 **/
		关闭	,

		/** 开始展示
		 **/
		开始展示,

		/** 展示结束
		 **/
		展示结束,

		/** 没有广告
		 **/
		没有广告
	}


	/// <summary>
	/// 分享结果
	/// </summary>
	public enum ShareResult
	{
		成功,
		失败
	}

	/// <summary>
	/// 支付结果
	/// </summary>
	public enum PayResult
	{
		成功,
		失败,
		错误,
	}


	/// <summary>
	/// 恢复购买结果
	/// </summary>
	public enum RestoreResult
	{
		成功,
		失败,
	}

	private static Hashtable CallBacks = new Hashtable ();

	
	/// <summary>
	/// 设置一个操作回调   返回key，用于传给native，获取返回结果时用。
	/// </summary>
	/// <returns>The set.</returns>
	/// <param name="cbi">Cbi.</param>
	public static string Set (CallBackInfo cbi)
	{
		if (cbi == null) {
			cbi = new CallBackInfo ();
		}
		// The key comes from the object's hash code, so two live infos with equal hashes would
		// overwrite each other's entry.
		var key = "id" + cbi.GetHashCode ();
		CallBacks [key] = cbi;
		return key;
	}
	
	public static CallBackInfo Get (string key, bool clear = true)
	{
		// A missing key gives a null cast rather than an exception, and callers then get an empty
		// info, so Run on it does nothing.
		CallBackInfo cbi = (CallBackInfo)CallBacks [key];
		// By default an entry is read once; pass clear as false to keep it for later callbacks.
		if (clear) {
			CallBacks.Remove (key);
		}
		if (cbi == null) {
			cbi = new CallBackInfo ();
		}
		return cbi;
	}
	

}
