/*
 * Plays a camera intro animation when a level loads and announces its end after a fixed delay.
 * LOAD_LEVEL sets the Animator's Start flag and starts DisableCamera, which dispatches
 * CAMERA_INTRO_END after AnimationTime seconds. Restart, completion, failure or level select clear
 * the flag and stop that coroutine.
 */
using UnityEngine;
using System.Collections;
using Common.Signal;
	
namespace Game
{

	public class StartCameraController : MonoBehaviour
	{
		[SerializeField]
		private int AnimationTime = 4;
		
		void Awake()
		{
			GameSignals.LOAD_LEVEL.AddListener(CameraControl);
			GameSignals.RESTART.AddListener(ResetCamera);
			GameSignals.LEVEL_COMPLETED.AddListener(ResetCamera);
			GameSignals.LEVEL_FAILED.AddListener(ResetCamera);
			GameSignals.OPEN_LEVEL_SELECT.AddListener(ResetCamera);
		}
	
		void OnDestroy()
		{
			GameSignals.LOAD_LEVEL.RemoveListener(CameraControl);
			GameSignals.RESTART.RemoveListener(ResetCamera);
			GameSignals.LEVEL_COMPLETED.RemoveListener(ResetCamera);
			GameSignals.LEVEL_FAILED.RemoveListener(ResetCamera);
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener(ResetCamera);
		}
	
		IEnumerator DisableCamera()
		{
			yield return new WaitForSeconds(AnimationTime);
			GameSignals.CAMERA_INTRO_END.Dispatch();
		}
		
		public void CameraControl (ISignalParameters parameters)
		{
			Animator anim = GetComponent<Animator>();
			anim.SetBool("Start", true);
			// The coroutine is started by name so ResetCamera can stop it by the same name. A
			// reset before the delay ends means CAMERA_INTRO_END is never sent.
			StartCoroutine("DisableCamera");
		}

		private void ResetCamera(ISignalParameters parameters)
		{
			Animator thisAnim = GetComponent<Animator>();
			thisAnim.SetBool("Start", false);
			StopCoroutine("DisableCamera");
		}

	}
}
