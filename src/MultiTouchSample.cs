/*
 * Each frame, logs the tapCount of every current touch from Input.touches.
 */
using UnityEngine;

public class MultiTouchSample : MonoBehaviour
{
	Touch myTouch;
	
	void Start()
	{
	}

	void Update()
	{
		Touch[] myTouches = Input.touches;
		for (int i = 0; i < Input.touchCount; i++)
		{
			myTouch = myTouches[i];
			Debug.Log(myTouch.tapCount.ToString() ); 
		}
	}
}
