using UnityEngine;
using System.Collections;

using Common.Signal;

namespace Game
{

	public class StoryboardCameraController : MonoBehaviour
	{
		#region Fields
		/// <summary>
		/// The camera scene movements
		/// </summary>
		[SerializeField]
		private GameObject[] CameraScene;
		
		/// <summary>
		/// The skip sequence button
		/// </summary>
		[SerializeField]
		private GameObject SkipButton;
		
		/// <summary>
		/// The timer to play each page
		/// </summary>
		[SerializeField]
		private int PageTimer;
		#endregion
		
		
		
		#region MonoMethods
		private void Awake()
		{
			GameSignals.SKIPSTORYBOARD.AddListener(SkipStoryAnim);
		}
		
		private void OnDestroy()
		{
			GameSignals.SKIPSTORYBOARD.RemoveListener(SkipStoryAnim);
		}
		
		IEnumerator KillPage ()
		{
			yield return new WaitForSeconds(PageTimer);
			
		}
		
		/// <summary>
		/// Skipping hides camera scene 0 and shows scenes 1 and 2, so CameraScene needs at least
		/// three entries.
		/// </summary>
		private void SkipStoryAnim(ISignalParameters parameters)
		{
			// Prime Lights Off
			CameraScene[0].gameObject.SetActive(false);
			// UI App Login 
			CameraScene[1].gameObject.SetActive(true);
			// Logo Login
			CameraScene[2].gameObject.SetActive(true);
			
			SkipButton.gameObject.SetActive(false);
			
			// Hides the skip button and asks for the menu to be shown, which ends the storyboard.
			GameSignals.SHOWMENU.Dispatch();					
		}
		#endregion
	}
}
