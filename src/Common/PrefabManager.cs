/*
 * Pools game objects by prefab name. Request first reuses an inactive instance of that name and
 * instantiates a new one from the matching prefab only when none is free. It then places and
 * activates the instance. KillAllActiveItems calls Kill on the SwarmItem of every active instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of instances of its prefabs, which are inactive templates. Killing an instance's
/// SwarmItem deactivates it, and Request reuses it.
/// </summary>
public class PrefabManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] prefabs;

	/// <summary>
	/// Each prefab name maps to every instance ever made for it, active or not.
	/// </summary>
	private readonly Dictionary<string, List<GameObject>> instances = new Dictionary<string, List<GameObject>>();

	public GameObject Request(string prefabName)
	{
		GameObject item = GetInactiveItem(prefabName);
		item.SetActive(true);
		return item;
	}

	public GameObject Request(string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject item = GetInactiveItem(prefabName);
		// Position and rotation are set before activation, so components enabled by SetActive see
		// the new pose.
		item.transform.position = position;
		item.transform.rotation = rotation;
		item.SetActive(true);
		return item;
	}

	public void KillAllActiveItems()
	{
		foreach(List<GameObject> items in instances.Values)
		{
			foreach(GameObject item in items)
			{
				if(item.activeSelf)
				{
					// Every active instance must carry a SwarmItem component, or this line throws
					// a null reference.
					item.GetComponent<SwarmItem>().Kill();
				}
			}
		}
	}

	private GameObject GetInactiveItem(string prefabName)
	{
		List<GameObject> items;
		if(!instances.TryGetValue(prefabName, out items))
		{
			items = new List<GameObject>();
			instances[prefabName] = items;
		}

		foreach(GameObject item in items)
		{
			// The first inactive instance, in creation order, is reused.
			if(!item.activeSelf)
			{
				return item;
			}
		}

		GameObject prefab = System.Array.Find(prefabs, candidate => candidate != null && candidate.name == prefabName);
		Assertion.AssertNotNull(prefab, "Unknown prefab " + prefabName);
		// The copy of an inactive prefab starts inactive; Request activates it.
		GameObject instance = (GameObject)Instantiate(prefab);
		items.Add(instance);
		return instance;
	}
}
