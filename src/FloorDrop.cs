/*
 * Makes a floor piece fall after the player touches it: after 2.5 seconds, gravity is on for 5
 * seconds. The Revive event puts it back, motionless, at its start position.
 */
using UnityEngine;
using System.Collections;

public class FloorDrop : MonoBehaviour {

	private bool hasEnter;
	private Vector3 InitPos;
	private float waitDropTime = 2.5f;

	void Start () {

		InitPos = transform.position;
	}	


	void OnEnable()
	{
		// Subscribing here pairs with the unsubscribe in OnDisable.
		Singleton<GameEvent>.Instance.Revive += Revive;
	}
	void OnDisable()
	{
		Singleton<GameEvent>.Instance.Revive -= Revive;

	}

	void Revive ()
	{
		hasEnter = false;
		transform.position =InitPos;

		GetComponent<Rigidbody>().useGravity =false;
		GetComponent<Rigidbody>().velocity =Vector3.zero;
		// The string-based stop matches the string-based start, which cancels a pending drop.
		StopCoroutine("DropFloor");
	}

	void OnTriggerEnter (Collider other)
	{
		Debug.Log("~~~~~~~~~~~~OnTriggerEnter   FloorDrop");
		if (other.gameObject.CompareTag ("Player") && !hasEnter) {
			// hasEnter stops repeated contacts from restarting the drop until Revive clears it.
			hasEnter = true;
			StartCoroutine("DropFloor");
		}	
	}
	IEnumerator DropFloor()
	{
		yield return new WaitForSeconds (waitDropTime);
		GetComponent<Rigidbody>().useGravity =true;
		yield return new WaitForSeconds (5f );
		GetComponent<Rigidbody>().useGravity =false;
	}

}
