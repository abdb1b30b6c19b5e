/*
 * Plays or stops this object's AudioSource in answer to the PLAY_BGM and STOP_BGM signals. It
 * subscribes in Awake and unsubscribes in OnDestroy, so a destroyed source is no longer called.
 */
using UnityEngine;

using Common.Signal;

namespace Game
{
	/// <summary>
	/// Plays the background music (the song previews) on its AudioSource.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class BgmSource : MonoBehaviour
	{
		private AudioSource source;

		private void Awake()
		{
			source = GetComponent<AudioSource>();

			GameSignals.PLAY_BGM.AddListener(PlayBgm);
			GameSignals.STOP_BGM.AddListener(StopBgm);
		}

		private void OnDestroy()
		{
			GameSignals.PLAY_BGM.RemoveListener(PlayBgm);
			GameSignals.STOP_BGM.RemoveListener(StopBgm);
		}

		private void PlayBgm(ISignalParameters parameters)
		{
			// The dispatcher must set the "AudioClip" parameter before dispatching; a missing one
			// fails the assertion, and a value of another type throws on the cast.
			AudioClip clip = (AudioClip)parameters.GetParameter("AudioClip");
			Assertion.AssertNotNull(clip);

			// Stopping first makes a new request start the clip from its beginning, even when it
			// is the same clip.
			source.Stop();
			source.clip = clip;
			source.Play();
		}

		private void StopBgm(ISignalParameters parameters)
		{
			source.Stop();
		}
	}
}
