/*
 * Forwards the base class's trigger signal dispatch only for colliders that carry a SoundNode
 * component.
 */
using UnityEngine;

using Common.Signal;

namespace Game
{
	public class MissedSoundNodeDetector : DispatchSignalOnTriggerEnter
	{
		protected override void Dispatch(Collider collider)
		{
			SoundNode node = collider.GetComponent<SoundNode>();
			if(node != null)
			{
				base.Dispatch(collider);
			}
		}
	}
}
