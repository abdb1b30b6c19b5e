/*
 * Displays the collected-remnant count for one remnant index. Both handlers query
 * GetCollectedRemnantCount with that index. The level-completed handler also adds the count to the
 * shared PSNScore total and sets one flag chosen by the GameObject's name.
 */
using UnityEngine;

using Common;
using Common.Signal;
using Common.Query;

namespace Game
{
    /// <summary>
    /// Shows remnants collected on goal reached
    /// (Signal Listener)
    /// </summary>
    public class CollectedRemnantCountView : MonoBehaviour
    {
        [SerializeField]
        private tk2dTextMesh countView;

        /// <summary>
        /// Sent as the Index parameter of every count query, so each view shows its own remnant.
        /// </summary>
        [SerializeField]
        private int remnantIndex;

        void Awake ()
        {
            Assertion.AssertNotNull(countView);

            GameSignals.LEVEL_COMPLETED.AddListener(UpdateView);
            GameSignals.ON_POKKET_DONE.AddListener(AddPokktRemnant);
        }

        void OnDestroy ()
        {
            GameSignals.LEVEL_COMPLETED.RemoveListener(UpdateView);
            GameSignals.ON_POKKET_DONE.RemoveListener(AddPokktRemnant);
        }

        void AddPokktRemnant (ISignalParameters parameters)
        {
            IQueryRequest request = QuerySystem.Start("GetCollectedRemnantCount");
            request.AddParameter("Index", remnantIndex);
            // Shows the queried count plus 20: with 3 collected the text reads 23. Nothing is
            // added to PSNScore here.
            int count = ( QuerySystem.Complete<int>() + 20 );

            countView.SetText(count.ToString());
        }



        void UpdateView (ISignalParameters parameters)
        {
            IQueryRequest request = QuerySystem.Start("GetCollectedRemnantCount");
            request.AddParameter("Index", remnantIndex);
            int count = QuerySystem.Complete<int>();
            Debug.LogError(gameObject.name + " Score " + count);

            // Each LEVEL_COMPLETED received adds the count again. Only the names Blue, Green,
            // Yellow and Red set a flag; any other name sets none.
            PSNScore.Instance.PSN_SCore += count;
            if (gameObject.name == "Blue")
            PSNScore.Instance.skor1 = true;

            if (gameObject.name == "Green")
            PSNScore.Instance.skor2 = true;

            if (gameObject.name == "Yellow")
            PSNScore.Instance.skor3 = true;

            if (gameObject.name == "Red")
            PSNScore.Instance.skor4 = true;

            countView.SetText(count.ToString());
        }
    }
}
