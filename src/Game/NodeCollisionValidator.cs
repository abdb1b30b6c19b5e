/*
 * Checks one lane for sound nodes when asked by finding every collider inside a sphere at its own
 * position. For each SoundNode found, it sends combo and acquisition signals carrying its lane
 * index, then kills the node. If none is found, it sends combo-end and missed signals instead.
 */
using UnityEngine;

using Common.Signal;
using Common.Query;

namespace Game
{
	public class NodeCollisionValidator : MonoBehaviour
	{
		// The validator actually list the items around but a trigger will inform it to do so
		[SerializeField]
		private SphereCollider sphere;
		[SerializeField]
		private int index;

		private Transform cachedTransform;
		private float radius;
		
		private void Awake()
		{
			Assertion.AssertNotNull(sphere);
			// Only the collider's radius value is used; the sphere is centred on this transform,
			// not on the collider's centre offset, and is not scaled.
			radius = sphere.radius;
			cachedTransform = transform;
		}
		
		public void CheckNode()
		{
			Collider[] collides = Physics.OverlapSphere(cachedTransform.position, radius);
			bool collided = false;
			for(int i = 0; i < collides.Length; i++)
			{
				SoundNode node = collides[i].GetComponent<SoundNode>();
				if(node != null)
				{
					GameSignals.COMBO_COUNTER.ClearParameters();
					GameSignals.COMBO_COUNTER.AddParameter("Index", index);
					GameSignals.COMBO_COUNTER.Dispatch();
					
					GameSignals.SOUND_NODE_ACQUIRED.ClearParameters();
					GameSignals.SOUND_NODE_ACQUIRED.AddParameter("Index", index);
					GameSignals.SOUND_NODE_ACQUIRED.AddParameter("Position", node.Position);
					GameSignals.SOUND_NODE_ACQUIRED.Dispatch();
					
					node.Kill();
					collided = true;
				}
			}
			
			if(!collided)
			{
				GameSignals.COMBO_END.Dispatch();
				GameSignals.SOUND_NODE_MISSED.Dispatch();
			}
		}
	}
}
