/*
 * Shows one stored-remnant count in a text label. The label refreshes one frame after waking and
 * on every STORED_REMNANTS_CHANGED signal by querying the count for its remnant index.
 */
using UnityEngine;
using System.Collections;

using Common;
using Common.Signal;
using Common.Query;

namespace Game
{
	public class StoredRemnantView : MonoBehaviour
	{
		[SerializeField] private tk2dTextMesh countLabel;
		[SerializeField] private int remnantIndex;

		private void Awake()
		{
			Assertion.AssertNotNull(countLabel);
			Assertion.Assert(remnantIndex >= 0);
			
			GameSignals.STORED_REMNANTS_CHANGED.AddListener(UpdateView);
			StartCoroutine(Prepare());
		}
		
		private void OnDestroy()
		{
			GameSignals.STORED_REMNANTS_CHANGED.RemoveListener(UpdateView);
		}
		
		private IEnumerator Prepare()
		{
			yield return null;
			
			UpdateView(null);
		}
		
		private void UpdateView(ISignalParameters parameters)
		{
			IQueryRequest request = QuerySystem.Start("GetStoredRemnantCount");
			request.AddParameter("Index", remnantIndex);
			int count = QuerySystem.Complete<int>();
			countLabel.SetText(ConvertNumericToSI(count));
		}
		
		private string ConvertNumericToSI(int number)
		{
			// Values above 999 become rounded thousands with a "k": for example, 12600 gives 12.6,
			// shown as "13k", and 1499 gives "1k"; smaller and negative values print as they are.
			if(number > 999)
			{
				return Mathf.RoundToInt ((float)number / 1000).ToString () + "k";
			}
			else
			{
				return number.ToString();
			}
		}
	}
}
