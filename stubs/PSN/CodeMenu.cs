// Stand-in for the PSN coupon code window: keeps and logs the redeemed code and its terms.
using UnityEngine;

public class CodeMenu : MonoBehaviour
{
	[SerializeField] private string m_code;
	[SerializeField] private int m_cost;
	[SerializeField] private float m_discount;
	[SerializeField] private bool m_isPercentage;
	[SerializeField] private string m_mysteryLink;
	[SerializeField] private string m_mysteryName;

	public void ChangeCode(string code, int cost, float discount, bool isPercentage, string mysteryLink, string mysteryName)
	{
		m_code = code;
		m_cost = cost;
		m_discount = discount;
		m_isPercentage = isPercentage;
		m_mysteryLink = mysteryLink;
		m_mysteryName = mysteryName;
		Debug.Log("PSN code window: " + m_code + " for " + m_cost + " coins, " + m_discount + (m_isPercentage ? "% off" : " off") + (string.IsNullOrEmpty(m_mysteryName) ? string.Empty : ", " + m_mysteryName + " " + m_mysteryLink));
	}
}
