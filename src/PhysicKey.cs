/*
 * On Android, pressing the Escape (back) key calls TJSDKBase.Instance.QuitGame.
 */
using UnityEngine;


public class PhysicKey : MonoBehaviour
{

	void Update ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			//判断是否按下返回键
			if (UnityEngine.Input.GetKeyDown (KeyCode.Escape)) {
				TJSDKBase.Instance.QuitGame ();

			}

		}

	}
}
