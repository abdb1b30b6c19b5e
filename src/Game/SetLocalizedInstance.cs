using UnityEngine;
using Common.Query;
using Common.Signal;
using Common;

namespace Game
{	
	/// <summary>
	/// Active only while the build language is WORLD.
	/// </summary>
	public class SetLocalizedInstance : MonoBehaviour
	{		
		LocalizationState ActiveLanguage;

		void  Start()
		{	
			ActiveLanguage = QuerySystem.Query<LocalizationState>("SetActiveLanguage");
			
			if (ActiveLanguage == LocalizationState.WORLD )
			{				
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
