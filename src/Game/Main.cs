/*
 * Boots the game by loading one scene asynchronously, then adding every other game scene on top
 * additively, and finally answering "SetActiveLanguage" queries with the serialized localization
 * value. All scene names are fixed strings except the level data scene, which comes from the
 * inspector.
 */
using UnityEngine;
using System.Collections;

using Stats.Score;

using Common.Query;

namespace Game
{
	public class Main : MonoBehaviour
	{
		#region Fields
		
		private AsyncOperation _asyncOperation;
		
		[SerializeField] private LocalizationState BuildLocalization;
		
		[SerializeField] private string levelDataScene = "LevelData";
		
		#endregion
		
		//Accessor Methods
		public LocalizationState GetLanguage
		{
			get
			{
				return BuildLocalization;
			}
		}

		#region MonoBehaviour methods
		private void Awake()
		{
			// The level data scene name is asserted here because it is passed straight to
			// LoadLevelAdditive in the coroutine.
			Assertion.AssertNotNull(levelDataScene);
			StartCoroutine(LoadAsync());
		}
		
		private IEnumerator LoadAsync()
		{
			
			_asyncOperation = Application.LoadLevelAdditiveAsync("Pokkt");
			// The coroutine resumes only after the asynchronous load finishes, so every scene
			// below is added after that first one.
			yield return _asyncOperation;

			Application.LoadLevelAdditive("System");
			Application.LoadLevelAdditive("EnvironmentGenerator");
			Application.LoadLevelAdditive("Player");
			Application.LoadLevelAdditive("Audio");
			Application.LoadLevelAdditive("SpawnObjects");
			Application.LoadLevelAdditive(levelDataScene);
			Application.LoadLevelAdditive("LevelManager");
			Application.LoadLevelAdditive("CharacterPopup");
			Application.LoadLevelAdditive("TitleScreen");
			Application.LoadLevelAdditive("LevelSelect");
			Application.LoadLevelAdditive("GameMenu");
			Application.LoadLevelAdditive("LevelFailed");
			Application.LoadLevelAdditive("LevelCompleted");
			Application.LoadLevelAdditive("InitialSplash");
			Application.LoadLevelAdditive("Storyboard");
			Application.LoadLevelAdditive("GameStore");
			Application.LoadLevelAdditive("ButtonDetection");
			Application.LoadLevelAdditive("RateUs");
			
			// This resolver exists only once the coroutine reaches this point, after all the loads
			// above.
			QuerySystem.RegisterResolver("SetActiveLanguage", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				result.Set(BuildLocalization);
			});

		}		
		#endregion
	}
}
