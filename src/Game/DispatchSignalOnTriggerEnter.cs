/*
 * Dispatches the configured signal whenever another collider enters this object's trigger;
 * subclasses can override Dispatch to change this.
 */
using UnityEngine;

namespace Game
{
	public class DispatchSignalOnTriggerEnter : MonoBehaviour
	{
		[SerializeField]
		private string signalToDispatch;

		void Awake()
		{
			Assertion.AssertNotEmpty(signalToDispatch);
		}

		void OnTriggerEnter(Collider collider)
		{
			Dispatch(collider);
		}

		protected virtual void Dispatch(Collider collider)
		{
			GameSignals.Dispatch(signalToDispatch);
		}
	}
}
