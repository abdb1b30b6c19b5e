/*
 * Marks a collectible sound node: it exposes the node's world position and forwards Kill to the
 * SwarmItem component it requires on the same object.
 */
using UnityEngine;

using Common.Signal;
using Common.Query;

namespace Game
{
	[RequireComponent(typeof(SwarmItem))]
	public class SoundNode : MonoBehaviour
	{
		private SwarmItem swarm;
		private Transform cachedTransform;

		private void Awake()
		{
			swarm = GetComponent<SwarmItem>();
			Assertion.AssertNotNull(swarm);
			cachedTransform = transform;
		}
		
		public void Kill()
		{
			swarm.Kill();
		}
		
		public Vector3 Position { get { return cachedTransform.position; } }
	}

}
