/*
 * When SHOWMENU is signalled, switches the scene from storyboard to title. It activates every
 * TitleObjects entry and deactivates every StoryboardObjects entry. The listener lives from Awake
 * to OnDestroy.
 */
namespace Game
{
	using UnityEngine;
	public class StoryboardObjectSetter : MonoBehaviour 
	{
		[SerializeField]
		private GameObject[] TitleObjects;
		[SerializeField]
		private GameObject[] StoryboardObjects;
		
		
		void Awake()
		{
			GameSignals.SHOWMENU.AddListener(SetObjectsOnStorySkip);
		}
		
		void OnDestroy()
		{
			GameSignals.SHOWMENU.RemoveListener(SetObjectsOnStorySkip);
		}
		/// <summary>
		/// Each element's own GameObject is toggled, so every array slot needs an assigned object.
		/// </summary>
		private void SetObjectsOnStorySkip(Common.Signal.ISignalParameters parameters)
		{
			for ( int i = 0; i < TitleObjects.Length; i++)
			{
			  TitleObjects[i].gameObject.SetActive(true); 
			}

			for ( int j = 0; j < StoryboardObjects.Length; j++)
			{
			  StoryboardObjects[j].gameObject.SetActive(false); 
			}
		}
		
		
	}
	

}
