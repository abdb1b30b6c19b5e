using UnityEngine;

public class MultiTouchSample : MonoBehaviour
{
	Touch myTouch = Input.GetTouch(0);
	
	void Start()
	{
	}

	void Update()
	{
		Touch[] myTouches = Input.touches;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Debug.Log(myTouches[i].tapCount.ToString() ); 
		}
	}
}
