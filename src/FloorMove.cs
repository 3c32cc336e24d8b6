/*
 * Moves a platform each frame along one MoveDirection while the tracked transform is within 100
 * units in X. Start sets the signs of the two speeds from the direction. CheckMove translates the
 * platform and, in two-way and diagonal modes, flips the signs at half of moveDictanceLimit on
 * each side of the start position.
 */
using UnityEngine;

public class FloorMove : MonoBehaviour
{
	
	protected bool isAct;
	protected Transform hero;
	protected Vector3 initPos;

	[Header ("X轴移动速度 :")]
	[Range (0, 50)]
	public float moveSpeed = 2f;
	
	[Header ("Y轴移动速度 :")]
	[Range (0, 50)]
	public float moveSpeedY = 2f;

	private float actDistanceWithHero =100;
	private float stopDistanceWithHero = 100;
	[Header ("障碍移动方向 :")]
	public MoveDirection moveDirction = MoveDirection.right;
	
	[Header ("相对于自身或世界运动 :")]
	public Space space = Space.World;
	
	[Header ("移动距离上限 (斜向以X轴为准) :")]
	[Range (0, 50)]
	public float moveDictanceLimit = 3f;
	
	
	protected void Start ()
	{
		hero = HeroCtrl.instance.transform;
		
		
		hero=this.transform;
	
		initPos =transform.position;
		
		moveSpeed = Mathf.Abs (moveSpeed);
		
		// Left-going modes and down start with a negative moveSpeed. Down applies it on the Y axis
		// in CheckMove.
		if (moveDirction == MoveDirection.leftRight || moveDirction == MoveDirection.left || moveDirction == MoveDirection.down) {
			moveSpeed = -Mathf.Abs (moveSpeed);
		}
		
		// moveSpeed stays positive here, so this mode starts moving right and down.
		if (moveDirction == MoveDirection.leftUp_RightDown) {
			moveSpeedY = -Mathf.Abs (moveSpeedY);
		}
		
	}
	
	void Update ()
	{
		// The active window is strictly between x - 100 and x + 100 of this object. Outside it,
		// isAct is cleared and nothing moves.
		if (hero.position.x > transform.position.x - actDistanceWithHero) {
			if (hero.position.x < transform.position.x + actDistanceWithHero) {
				CheckMove ();
				isAct = true;
				return;
			}
		}
		
		isAct = false;
	}
	
	/// <summary> 持续运动 </summary> 
	private void CheckMove ()
	{
		if (moveDirction == MoveDirection.left || moveDirction == MoveDirection.right || moveDirction == MoveDirection.leftRight) {
			if (moveDirction == MoveDirection.leftRight) {
				// Bounce example: with a limit of 3 and a start x of 10, the platform turns right
				// below 8.5 and turns left above 11.5.
				if (transform.position.x + moveDictanceLimit / 2 < initPos.x) {
					moveSpeed = Mathf.Abs (moveSpeed);
				}
				
				if (transform.position.x - moveDictanceLimit / 2 > initPos.x) {
					moveSpeed = -Mathf.Abs (moveSpeed);
				}
			}
			
			transform.Translate (Vector3.right * moveSpeed * Time.deltaTime, space);
		}
		
		if (moveDirction == MoveDirection.up || moveDirction == MoveDirection.down || moveDirction == MoveDirection.upDown) {
			if (moveDirction == MoveDirection.upDown) {
				// Same bounce on Y, reusing moveSpeed. moveSpeedY only drives the diagonal modes.
				if (transform.position.y + moveDictanceLimit / 2 < initPos.y) {
					moveSpeed = Mathf.Abs (moveSpeed);
				}
				
				if (transform.position.y - moveDictanceLimit / 2 > initPos.y) {
					moveSpeed = -Mathf.Abs (moveSpeed);
				}
			}
			
			transform.Translate (Vector3.up * moveSpeed * Time.deltaTime, space);
		}
		
		if (moveDirction == MoveDirection.leftDown_RightUp || moveDirction == MoveDirection.leftUp_RightDown) {
			// Diagonal bounds are checked on X only. At each bound both signs flip, so
			// leftDown_RightUp alternates right-up and left-down, and leftUp_RightDown alternates
			// right-down and left-up.
			if (transform.position.x + moveDictanceLimit / 2 < initPos.x) {
				moveSpeed = Mathf.Abs (moveSpeed);
				
				if (moveDirction == MoveDirection.leftDown_RightUp) {
					moveSpeedY = Mathf.Abs (moveSpeedY);
				} else if (moveDirction == MoveDirection.leftUp_RightDown) {
					moveSpeedY = -Mathf.Abs (moveSpeedY);
				}
			}
			
			if (transform.position.x - moveDictanceLimit / 2 > initPos.x) {
				moveSpeed = -Mathf.Abs (moveSpeed);
				
				if (moveDirction == MoveDirection.leftDown_RightUp) {
					moveSpeedY = -Mathf.Abs (moveSpeedY);
				} else if (moveDirction == MoveDirection.leftUp_RightDown) {
					moveSpeedY = Mathf.Abs (moveSpeedY);
				}
			}
			
			transform.Translate (Vector3.right * moveSpeed * Time.deltaTime, space);
			transform.Translate (Vector3.up * moveSpeedY * Time.deltaTime, space);
		}
	}
	
}
