/*
 * Removes a swarm item once it falls a set distance behind the player along z, then dispatches the
 * combo-end signal. Init fetches the SwarmItem and starts a coroutine that looks up the player
 * transform a frame later; Update does nothing until that lookup returns a transform.
 */
using System.Collections;
using UnityEngine;
using Common.Query;

namespace Game
{
    [RequireComponent(typeof(SwarmItem))]
    public class KillOnDistancePastPlayer : MonoBehaviour
    {
        private SwarmItem swarmItem;
        private Transform cachedTransform;
        private Transform playerTransform;

        [SerializeField]
        private float killDistance = 10.0f;

        private void Awake()
        {
            cachedTransform = transform;
        }

        public void Init()
        {
            swarmItem = GetComponent<SwarmItem>();
            Assertion.AssertNotNull(swarmItem);

            // Cleared so Update stays idle until Prepare runs again after each Init.
            playerTransform = null;

            StartCoroutine(Prepare());
        }

        private IEnumerator Prepare()
        {
            yield return null;

            playerTransform = QuerySystem.Query<Transform>("ResolvePlayerTransform");
           
        }

        private void Update()
        {
            if(playerTransform == null)
            {
                return;
            }

            float ourZ = cachedTransform.position.z;
            float playerZ = playerTransform.position.z;

            // Items still ahead of the player are left alone.
            if (ourZ > playerZ)
            {
                return;
            }

            // With the player at z 25 and the item at 14, this is 11, which meets the default 10
            // and kills it.
            float distancePast = Mathf.Abs(playerZ - ourZ);
            if(Comparison.TolerantGreaterThanOrEquals(distancePast, killDistance))
            {
                swarmItem.Kill();

                GameSignals.COMBO_END.Dispatch();
            }
        }
    }
}
