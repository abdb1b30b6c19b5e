using UnityEngine;

namespace Common
{
	public static class Utils
	{
		/// <summary>
		/// The component of the active game object with that name, or null when there is no such
		/// object.
		/// </summary>
		public static T GetComponent<T>(string objectName) where T : Component
		{
			GameObject gameObject = GameObject.Find(objectName);
			return gameObject == null ? null : gameObject.GetComponent<T>();
		}
	}
}
