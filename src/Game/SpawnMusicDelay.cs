/*
 * Plays Timed_Music's AudioSource once, PlayAfterSeconds seconds after this component wakes,
 * logging before and after the wait.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
	
public class SpawnMusicDelay : MonoBehaviour {

	public GameObject Timed_Music;
	
	public float PlayAfterSeconds;	
	
	void Awake () {

		StartCoroutine(WaitTime());				
	
	}
	
	IEnumerator WaitTime(){
		
		Debug.Log("Trigger Timer Method");
		
		yield return new WaitForSeconds(PlayAfterSeconds);

		PlayMusic();
		Debug.Log("Play Music");
	}
	
	void PlayMusic(){
		
		Timed_Music.GetComponent<AudioSource>().Play();
		
	}
	
}
}
