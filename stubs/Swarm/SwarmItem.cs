// Stand-in for the Swarm pooling kit's item: killing it deactivates its object, back to the pool.
using UnityEngine;

public class SwarmItem : MonoBehaviour
{
	public void Kill()
	{
		gameObject.SetActive(false);
	}
}
