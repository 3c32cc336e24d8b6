/*
 * Makes the camera follow the character forward only. Each frame it sets its X to the character's
 * X unless the character is behind it, and in endless mode it asks MapLoader for more map when
 * nearing the map's end. Trigger tags set state such as IsFar, CenterOffset, IsFinish and the
 * arrival flag that IsEnd reports. ShakeCamera and StopShake share isShaking and
 * startShakePosition. A mask is faded at start and again before the game or UI scene is loaded.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class CameraMove_zh : MonoSingleton<CameraMove_zh>
{

	public tk2dCamera mainCamera;
	public Transform character;

    public Vector3 CameraOffset = new Vector3 (3.5f, 0f, -10f);  //相机偏移量

	public Vector3 UpDownloadOffset = new Vector3 (0f, 1.5f, 0);   //上下场景切换时角色相机偏移量
	public Vector3 CenterOffset = new Vector3 (0f, 0f, 0f);   

	private Vector3 cameraVelocity = Vector3.zero;  //摄像机当前速度

	private float CameraSpeed_X = 0.1f;     //摄像机X轴速度
	private float CameraSpeed_Y = 0.5f;     //摄像机Y轴速度
	private float CameraSpeed_ArriveEnd = 0.5f;
	private float FarZoomFactor = 0.75f;   //缩放倍数约快，画面越大
	private float CloseZoomFactor = 0.9f;
	private float FinishZoomFactor = 1.4f;

	private float FarZoomFactorSpeed = 0.04f;   //缩放速度
	private float CloseZoomFactorSpeed = 0.02f;

	private Vector3 cameraDelta = Vector3.zero;
	private Vector3 CameraTargetPos = Vector3.zero;

	private bool IsFar;
	private bool IsReadyState;
	public  bool IsStart;
	private bool IsFinish;
	private bool IsArrive;

	private Vector3 CameraStopPos;

	private Vector3 LastCameraPos;
	private Vector3 CameraTargetPosX;
	private Vector3 CameraTargetPosXY;

	public GameObject Mask;

	//震动
	private float shakeDecay;
	private float shakeIntensity; //幅度

	private Vector3 startShakePosition;

	private bool isShaking = false;

	//吃星星震动
	public int GetStarsNumForKill = 10;

    void Awake()
    {
		base.Awake ();
		// Gives the XY target the same camera depth of -10 that Update and ForceToEnd use.
		CameraTargetPosXY.z = -10;
	}

	void Start ()
	{
		IsReadyState = false;
		IsStart = true;
		IsArrive = false;
		Util.AlphaTo (Mask.gameObject, 1f, 0, 1, null);
	}

	void Update ()
	{
		
		//开始前摄像机移动
		if (IsReadyState) {
			// After ReadyRun sets the ready state, the camera drifts right at 0.8 units per second
			// before the follow step below.
			transform.Translate (Vector3.right * 0.8f * Time.deltaTime);
		}
		
		// If the character is left of the camera, the camera keeps its X, so this step does not
		// scroll back.
		if(character.position.x<transform.position.x)
			return;
		// Y is kept and Z is pinned to -10. For example, a character at x 12.4 with the camera at
		// 12 moves the camera to 12.4.
		transform.position=new Vector3(character.position.x,transform.position.y,-10f);
		
		if(GlobalData.gameMode ==GameModel.ENDLESS)
		
		{
			
			// More endless map is built once the camera is within 10 units of mapEndPos. For
			// example, camera x 95 with an end of 104 gives 105 > 104.
			if(transform.position.x+10>MapLoader.instance.mapEndPos)
			{
				
				MapLoader.instance.CreateEndlessMap();
				
			}
			
		}
		
	}//Update

	public void ShakeCamera(float iShakeIntensity, float iShakeDecay)
	{
		// The rest position is recorded only on the first shake, so a shake started during another
		// still returns StopShake to where shaking began.
		if (!isShaking)
			startShakePosition = transform.position;
		shakeIntensity = iShakeIntensity;
		shakeDecay = iShakeDecay;
		isShaking = true;
	}

	public Transform GetCharacter()
	{
		return character;
	}

    public void SetCharacter(Transform trans)
    {
        character = trans;
    }
	
	public void StopShake()
	{
		isShaking = false;
		// Returns to the position saved by the first ShakeCamera call, then resets intensity to 0
		// and decay to 1.
		transform.position = startShakePosition;
		shakeIntensity = 0;
		shakeDecay = 1;
	}


	//-------------------------------------------------碰撞函数---------------------------------
	void ReadyRun ()
	{
		// Turns on the pre-start drift in Update.
		IsReadyState = true;
	}


	void StartRun ()
	{
	}


	void OnTriggerEnter (Collider collider)
	{
        if (collider.CompareTag ("Far")) {
			IsFar = true;
		} else if (collider.CompareTag ("Close")) {
			IsFar = false;
		} else if (collider.CompareTag ("Center")) {
			CenterOffset = new Vector3 (0, collider.transform.position.y, 0);
		} else if (collider.CompareTag ("Start")) {
		} else if (collider.CompareTag ("Finish") && !IsFinish) {
			// The Finish tag is acted on only while IsFinish is still false.
			IsFinish = true;
		} else if (collider.CompareTag ("FinishJump")) {
			IsArrive = true;
			// Records a stop point 2.5 units past the FinishJump trigger, at the camera's current
			// height and depth, and marks arrival for IsEnd.
			CameraStopPos = new Vector3 (collider.transform.position.x + 2.5f, transform.position.y, transform.position.z);
		}
			
	}
    
	
	public void BackToUI()
	{
   
		StartCoroutine(WaitForBack());
	}
	

	IEnumerator WaitForBack()
	{

		yield return new WaitForSeconds(0.5f);
		GameSoundMgr.Instance.StopBGSound();
		// Back is passed to Util.AlphaTo, so loading UIScene depends on that call invoking it
		// after the half-second delay and music stop.
		Util.AlphaTo(Mask.gameObject, 0,1, 0.5f, Back);
	}
	
	public void BackToReStart()
	{

		StartCoroutine(WaitForRestart());
	}
	
	IEnumerator WaitForRestart()
	{
		
		yield return new WaitForSeconds(0.5f);

		GameSoundMgr.Instance.StopBGSound();
		// Same sequence as WaitForBack, but with Restart, which reloads GameScene.
		Util.AlphaTo(Mask.gameObject, 0,1, 0.5f, Restart);
	}
	
	void Restart()
	{
		
			Application.LoadLevel("GameScene");
	}
	
	void Back()
	{
		Application.LoadLevel("UIScene");
	}
	
	
	public bool IsEnd()
	{
		return IsArrive;
	}


	public void ForceToEnd()
	{
		IsFinish = true;

		// For example, a character at (40, 2) puts the camera at (41, 3.5, -10) and CenterOffset
		// at (0, 3.5, 0).
		CameraTargetPos=new Vector3(character.position.x+1,character.position.y+1.5f,-10);

		transform.position=CameraTargetPos;
		CenterOffset = Vector3.up*transform.position.y;
	}

	//检查重生点是否超过10M，进行位置纠正
	public void CheckReviveMgr(Vector3  revivePos)
	{
		// Revive points below x 10 put the camera at x 0. For example, 7.3 gives 0, while 25 gives
		// 25.
		if(revivePos.x<10)
		{
			Util.SetX(transform,0);
		}
		else
		{
			Util.SetX(transform,revivePos.x);
		}
	}

}
