using UnityEngine;

/// <summary>
/// Instance is the scene's component of type T, or a new game object holding one when the scene
/// has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
	{
		get
		{
			T instance = Object.FindObjectOfType(typeof(T)) as T;
			if(instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
