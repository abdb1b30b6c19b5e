// Stand-in for the Pokkt video-ad kit's native callback bridge: a hidden component raising one queued callback a frame.
using UnityEngine;

namespace Pokkt
{
	internal class PokktCallbackRunner : MonoBehaviour
	{
		private void Update()
		{
			PokktManager.RaiseNext();
		}
	}
}
