/*
 * Each time the object is enabled, advances the ad countdown, shows the video button only when an
 * offer is ready, and writes the debug summary if a text mesh is set.
 */
using UnityEngine;

public class TimedVisibility : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh _debugText;
	[SerializeField]
	private GameObject _vidButton;
	
	#region Monobehaviour functions
	
	private void OnEnable()
	{
		// Counting before reading ShowVideoOffer lets the enabling that reaches the threshold show
		// the button at once.
		PokktIntegration.Instance.TriggerVideoAd();
		_vidButton.SetActive(PokktIntegration.Instance.ShowVideoOffer);
		if (_debugText != null)
		{
			_debugText.text = PokktIntegration.Instance.GetDebugString();
		}
	}

	#endregion
}
