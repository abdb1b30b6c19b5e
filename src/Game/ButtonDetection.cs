/*
 * Mirrors the application's pause state into the public paused field whenever Unity reports a
 * pause change through OnApplicationPause.
 */
using UnityEngine;

namespace Game
{
	public class ButtonDetection : MonoBehaviour
	{
	#region Fields
		public bool paused = false;
	#endregion
	
	#region Methods
		private void OnGUI()
		{
			if(paused)
			{
			}
			
			else if(!paused)
			{
			}				 
		}
		
		void OnApplicationPause(bool pauseStatus)
		{
			paused = pauseStatus;
		}
	
	#endregion
	
	}
}
