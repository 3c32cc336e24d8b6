/*
 * Pauses time, then tweens X to 50 over five seconds regardless of timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class test : MonoBehaviour
{

	void Start ()
	{
		Time.timeScale = 0f;
		transform.DOMoveX (50f, 5f, true).SetUpdate (true);
	}

	void Update ()
	{
	}
}
