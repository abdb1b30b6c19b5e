/*
 * On PLAY_STORYBOARD, sets the "PlayPage" bool on the Animator of the same object to true; the
 * listener is added in Start and removed in OnDestroy.
 */
using UnityEngine;

using Common.Signal;

namespace Game
{
	public class StoryboardAnimationTrigger : MonoBehaviour {
	
		
		// Use this for initialization
		void Start ()
		{
			GameSignals.PLAY_STORYBOARD.AddListener(PlayAnimator);
		}
		
		private void OnDestroy()
		{
			GameSignals.PLAY_STORYBOARD.RemoveListener(PlayAnimator);
		}
		
		private void PlayAnimator(ISignalParameters paramters)
		{
			Animator storyboardAnimator = gameObject.GetComponent<Animator>();
			storyboardAnimator.SetBool("PlayPage", true);
		}
	
	}

}
