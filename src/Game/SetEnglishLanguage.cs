/*
 * Keeps this object active only when the SetActiveLanguage query returns WORLD and hides it for
 * CHINA; any other value leaves it unchanged.
 */
using Common.Query;
using UnityEngine;

namespace Game
{
	public class SetEnglishLanguage : MonoBehaviour
	{
		void Awake()
		{
			LocalizationState ActiveLanguage = QuerySystem.Query<LocalizationState>("SetActiveLanguage");
			
			
			switch(ActiveLanguage)
			{
			case LocalizationState.WORLD :
				
				gameObject.SetActive (true);
				
				break;
				
			case LocalizationState.CHINA :
				
				gameObject.SetActive (false);
				
				break;
			}
		}
	}
}
