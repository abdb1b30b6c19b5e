// Stand-in for the game's analytics service: logs each event it is given.
using UnityEngine;

public class Analytics
{
	private static Analytics s_instance;

	public static Analytics GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new Analytics();
		}
		return s_instance;
	}

	public void LogEvent(string eventName)
	{
		Debug.Log("Analytics: " + eventName);
	}

	public void LogEvent(string eventName, string value)
	{
		Debug.Log("Analytics: " + eventName + " = " + value);
	}
}
