/// <summary>
/// Central hub of parameterless game events, reached through Singleton&lt;GameEvent&gt;.Instance,
/// as FloorDrop does for Revive. ReadyRun, StartRun, FinishRun, HeroDie, Revive, OverRun, ArriveEnd
/// and RewardedForAD each have a lowercase raiser. Each raiser logs the event's name and invokes it
/// only when a handler is attached. Handlers run synchronously in subscription order.
/// </summary>
public class GameEvent: Singleton<GameEvent> {
	public delegate void GameEvents ();

	public event GameEvents ReadyRun;
	
	public void readyRun(){  //开始移动
		if (ReadyRun != null) {
			UnityEngine.Debug.Log ("ReadyRun!!!");
			ReadyRun ();
		}
	}

	public event GameEvents StartRun;
	public void startRun()                   //开启游戏
	{
		if (StartRun != null) {
			UnityEngine.Debug.Log ("StartRun!!!");
			StartRun ();
		}
	}

	public event GameEvents FinishRun;
	public event GameEvents HeroDie;

	public void heroDie(){     //角色死亡
		if (HeroDie != null) {
			UnityEngine.Debug.Log ("HeroDie!!!");
			HeroDie ();
		}
	}
	
    public event GameEvents Revive;
	public event GameEvents OverRun;
	
    public void revive(){      //重生
		if (Revive != null) {
			UnityEngine.Debug.Log ("Revive!!!");
			Revive ();
		}
		UnityEngine.Debug.Log ("HeroDie!!!");
	}
    
	public void finishRun(){      
		if (FinishRun != null) {
			UnityEngine.Debug.Log ("FinishRun!!!");
			FinishRun ();
		}
	}
	
	public void overRun(){      //完成Run
		if (OverRun != null) {
			UnityEngine.Debug.Log ("OverRun!!!");
			OverRun ();
		}
	}


	public event GameEvents ArriveEnd;
	public void arriveEnd(){    //抵达终点
		if (ArriveEnd != null) {
			UnityEngine.Debug.Log ("ArriveEnd!!!");
			ArriveEnd ();
		}
	}

	public event GameEvents RewardedForAD;
	public void rewardedForAD(){
		if (RewardedForAD != null) {
			UnityEngine.Debug.Log ("RewardedForAD!!!");
			RewardedForAD ();
		}
	}






}
