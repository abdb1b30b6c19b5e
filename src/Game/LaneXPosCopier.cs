/*
 * One frame after Awake, copies the x position of the lane at laneIndex onto this object, leaving
 * y and z unchanged.
 */
using System.Collections;
using UnityEngine;

using Common.Query;

namespace Game {
	public class LaneXPosCopier : MonoBehaviour {
		[SerializeField]
		private int laneIndex;

		void Awake() {
			StartCoroutine(Prepare());
		}

		private IEnumerator Prepare() {
			// Waiting a frame lets resolvers registered in other objects' Awake, such as
			// GetLaneTransform, exist before the query runs.
			yield return null;

			IQueryRequest request = QuerySystem.Start("GetLaneTransform");
			request.AddParameter("Index", laneIndex);
			Transform laneTransform = QuerySystem.Complete<Transform>();
			
			Vector3 newPosition = transform.position;
			newPosition.x = laneTransform.position.x;
			transform.position = newPosition;
		}
	}
}
