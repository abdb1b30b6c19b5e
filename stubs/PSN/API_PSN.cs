// Stand-in for the PSN play-points account API: keeps a balance of play points and a points multiplier.
using UnityEngine;

public class API_PSN : MonoBehaviour
{
	public static API_PSN Instance { get; private set; }

	[SerializeField] private int m_balance;
	[SerializeField] private float m_multiplier = 1f;

	private void Awake()
	{
		Instance = this;
	}

	public float GetMultiplier()
	{
		return m_multiplier;
	}

	/// <summary>
	/// Earned points are added to the account, spent ones taken from it.
	/// </summary>
	public void Transaction(int points, bool earned)
	{
		m_balance += earned ? points : -points;
		Debug.Log("PSN: " + (earned ? "earned " : "spent ") + points + " points, balance " + m_balance);
	}

	/// <summary>
	/// Signing in brings the account's balance into the saved coins.
	/// </summary>
	public void OnPSNLogin()
	{
		PlayerPrefs.SetInt("PSN_Coins", m_balance);
		PlayerPrefs.Save();
		Debug.Log("PSN: logged in, balance " + m_balance);
	}
}
