// Stand-in for the AdMob banner script: shows and hides its banner in the log only.
using UnityEngine;

public class AdMobScript : MonoBehaviour
{
	public static AdMobScript Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	public void ShowBanner()
	{
		Debug.Log("AdMob: banner shown");
	}

	public void HideBanner()
	{
		Debug.Log("AdMob: banner hidden");
	}
}
