/*
 * Keeps this object active only when the SetActiveLanguage query returns CHINA and hides it for
 * WORLD; any other value leaves it unchanged.
 */
using Common.Query;
using UnityEngine;

namespace Game
{
	public class SetChineseLanguage : MonoBehaviour
	{
		void Awake()
		{
			LocalizationState ActiveLanguage = QuerySystem.Query<LocalizationState>("SetActiveLanguage");

			switch(ActiveLanguage)
			{
			case LocalizationState.CHINA :

				gameObject.SetActive (true);

				break;

			case LocalizationState.WORLD :

				gameObject.SetActive (false);

				break;
			}
		}
	}
}
