/*
 * Answers the GetLaneTransform query with the serialized lane transform at the requested Index;
 * the resolver is registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using Common.Query;

namespace Game {
	public class LanesController : MonoBehaviour {
		#region Singleton
		private static LanesController instance;
		/// <summary>
		/// Searches the scene on every call, overwriting the static field, and only builds a new
		/// holder object when no instance is found.
		/// </summary>
		public static LanesController getInstance() {
			instance = FindObjectOfType(typeof(LanesController)) as LanesController;
			if (instance == null) {
				GameObject container = new GameObject("LanesController");
				instance = container.AddComponent<LanesController>();
			}
			
			return instance;
		}
		#endregion

		[SerializeField]
		private Transform[] lanes;

		void Awake() {
			Assertion.Assert(lanes.Length > 0);

			QuerySystem.RegisterResolver("GetLaneTransform", delegate(IQueryRequest request, IMutableQueryResult result) {
				int index = (int) request.GetParameter("Index");
				result.Set(lanes[index]);
			});
		}

        void OnDestroy() {
			QuerySystem.RemoveResolver("GetLaneTransform");
		}
	}
}
