// Stand-in for the PSN voucher screen's UI manager: logs and counts what it is asked to do.
using UnityEngine;

public class UI : MonoBehaviour
{
	[SerializeField] private int m_vouchersOpened;
	[SerializeField] private int m_couponsClicked;
	[SerializeField] private int m_emailsSent;

	public void OnOpenVoucher()
	{
		m_vouchersOpened++;
		Debug.Log("PSN UI: voucher window opened (" + m_vouchersOpened + ")");
	}

	public void couponClicked()
	{
		m_couponsClicked++;
		Debug.Log("PSN UI: coupon clicked (" + m_couponsClicked + ")");
	}

	public void autoSendEmailToFB()
	{
		m_emailsSent++;
		Debug.Log("PSN UI: coupon email sent (" + m_emailsSent + ")");
	}
}
