/*
 * Sets the scene's render skybox to the assigned material once, when the component wakes.
 */
using UnityEngine;

namespace Game
{
	public class SkyboxScript : MonoBehaviour
	{
		[SerializeField]
		private Material Skybox;
		[SerializeField]
		private string signalToListen;
		
		private void Awake()
		{
			RenderSettings.skybox = Skybox;
		}
	}
}
