using UnityEngine;
using Common.Query;
using Common.Signal;
using Common;

namespace Game
{	
	/// <summary>
	/// ActiveLanguage is never assigned, so it keeps its default enum value.
	/// </summary>
	public class SetLocalizedInstance : MonoBehaviour
	{		
		LocalizationState ActiveLanguage;

		void  Start()
		{	
			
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
