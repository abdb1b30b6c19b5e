// Stand-in for the Unity Ads handler: counts the game's ad opportunities and logs the adverts it would show.
using UnityEngine;

public class UnityAdsHandler : MonoBehaviour
{
	public static UnityAdsHandler Instance { get; private set; }

	[SerializeField] private int m_counter;

	private void Awake()
	{
		Instance = this;
	}

	public void IncreaseCounter()
	{
		m_counter++;
		Debug.Log("UnityAds: counter " + m_counter);
	}

	public void OnShowAdvertisment()
	{
		Debug.Log("UnityAds: advertisement shown");
	}
}
