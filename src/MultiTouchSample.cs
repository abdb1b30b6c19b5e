using UnityEngine;

public class MultiTouchSample : MonoBehaviour
{
	/// <summary>
	/// This field initializer runs when the component is constructed, not once per frame.
	/// </summary>
	Touch myTouch = Input.GetTouch(0);
	
	void Start()
	{
	}

	void Update()
	{
		Touch[] myTouches = Input.touches;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Debug.Log(myTouch.tapCount.ToString() ); 
		}
	}
}
