/*
 * Switches between two scene camera objects and two player cameras on game signals, with OnDestroy
 * removing each listener Awake adds. Song ready shows CameraList[0]; intro end swaps to
 * CameraList[1] and PlayerCameras[0]; restart or level select hand control back to
 * PlayerCameras[1].
 */
using Common.Query;
using Common.Signal;
using UnityEngine;


namespace Game
{
public class CameraSwitcher : MonoBehaviour 
{
	[SerializeField]private GameObject[] CameraList;

		[SerializeField]private Camera[] PlayerCameras;
		
		void Awake()
		{
			GameSignals.CAMERA_INTRO_END.AddListener(CameraTrigger);
			GameSignals.RESTART.AddListener (ResetCamera);
			GameSignals.OPEN_LEVEL_SELECT.AddListener (ResetCamera);
			GameSignals.SONG_READY_STARTED.AddListener (SetCharacterAnimation);
		}
		
		void OnDestroy()
		{
			GameSignals.CAMERA_INTRO_END.RemoveListener(CameraTrigger);
			GameSignals.RESTART.RemoveListener (ResetCamera);
			GameSignals.OPEN_LEVEL_SELECT.RemoveListener (ResetCamera);
			GameSignals.SONG_READY_STARTED.RemoveListener (SetCharacterAnimation);
		}

		void SetCharacterAnimation(ISignalParameters parameters)
		{
			CameraList[0].gameObject.SetActive(true);
		}

	void CameraTrigger(ISignalParameters parameters)
	{
		CameraList[0].gameObject.SetActive(false);
		CameraList[1].gameObject.SetActive(true);
		PlayerCameras[0].enabled = true;
		PlayerCameras[1].enabled = false;
	}

		/// <summary>
		/// CameraList[0] stays inactive here and is shown again only on the next
		/// SONG_READY_STARTED.
		/// </summary>
		void ResetCamera(ISignalParameters parameters)
		{
			CameraList[1].gameObject.SetActive(false);
			PlayerCameras[0].enabled = false;
			PlayerCameras[1].enabled = true;
		}
	}
}
