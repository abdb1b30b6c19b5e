/*
 * Dispatches the configured signal once, one frame after Awake, so listeners that register later
 * in that first frame still receive it.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
	public class DispatchSignalOneFrameLater : MonoBehaviour
	{
		[SerializeField]
		private string signalToDispatch;

		void Awake()
		{
			Assertion.AssertNotEmpty(signalToDispatch);

			StartCoroutine(Dispatch());
		}

		private IEnumerator Dispatch()
		{
			yield return null;

			GameSignals.Dispatch(signalToDispatch);
		}
	}
}
