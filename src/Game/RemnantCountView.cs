/*
 * Shows one count label per remnant slot, set from REMNANT_COUNT_UPDATED and reset to zero on
 * LOAD_LEVEL.
 */
using UnityEngine;
using Common;

namespace Game
{
    public class RemnantCountView : MonoBehaviour
    {
        private const string ZERO = "0";
        
        [SerializeField]
        tk2dTextMesh[] countLabels = null;
    
        void Awake()
        {
            Assertion.Assert(countLabels.Length > 0);

            GameSignals.REMNANT_COUNT_UPDATED.AddListener(UpdateView);
            GameSignals.LOAD_LEVEL.AddListener(ResetView);
        }

        void OnDestroy()
        {
            GameSignals.REMNANT_COUNT_UPDATED.RemoveListener(UpdateView);
            GameSignals.LOAD_LEVEL.RemoveListener(ResetView);
        }

        void UpdateView(Common.Signal.ISignalParameters parameters)
        {
            // Index selects the label and must be within countLabels, and both parameters must be
            // boxed ints for these casts to succeed. For example, Index 2 with Count 7 sets the
            // third label to "7".
            int index = (int)parameters.GetParameter("Index");
            int count = (int)parameters.GetParameter("Count");

            countLabels[index].SetText(count.ToString());
        }

        void ResetView(Common.Signal.ISignalParameters parameters)
        {
            for (int labelIndex = 0; labelIndex < countLabels.Length; ++labelIndex)
            {
                countLabels[labelIndex].SetText(ZERO);
            }
        }
    }
}
