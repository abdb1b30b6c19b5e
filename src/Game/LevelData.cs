/*
 * Holds the serialized world list, indexes it by world name, and exposes itself and name lookups
 * through the GetLevelData and GetWorldDataByName queries, registered in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.Query;

namespace Game {
	public class LevelData : MonoBehaviour {
		[SerializeField]
		private WorldData[] worlds;
		
		private Dictionary<string, WorldData> nameWorldMapping;

		void Awake() {
			Assertion.Assert(worlds.Length > 0);
			
			// The mapping is filled before the resolvers are registered, so any lookup they serve
			// sees every world.
			nameWorldMapping = new Dictionary<string, WorldData>();
			PopulateNameWorldMapping();
			
			QuerySystem.RegisterResolver("GetLevelData", delegate(IQueryRequest request, IMutableQueryResult result) {
				result.Set(this);
				});
			
			QuerySystem.RegisterResolver("GetWorldDataByName", delegate(IQueryRequest request, IMutableQueryResult result) {
				string name = (string) request.GetParameter("Name");
				result.Set(GetWorldDataByName(name));
			});
		}

		void OnDestroy() {
			QuerySystem.RemoveResolver("GetLevelData");
			QuerySystem.RemoveResolver("GetWorldDataByName");
		}

		private void PopulateNameWorldMapping() {
			for(int i = 0; i < worlds.Length; i++) {
				// Indexer assignment means a duplicate name keeps the later world rather than
				// throwing.
				nameWorldMapping[worlds[i].Name] = worlds[i];
			}
		}

        public WorldData Get(int index) {
			return worlds[index];
		}

		/// <summary>
		/// Serves both direct callers and the GetWorldDataByName resolver; the name must match one
		/// of the worlds' names.
		/// </summary>
		public WorldData GetWorldDataByName(string worldName) {
			Assertion.Assert(nameWorldMapping.ContainsKey(worldName));

			return nameWorldMapping[worldName];
		}
	}
}
