// Stand-in for the audio visualizer kit's trigger: the audio analysis (here the host) calls OnTriggered.
using UnityEngine;

public abstract class VisBaseTrigger : MonoBehaviour
{
	public virtual void Start()
	{
		// The kit binds the trigger to its analysis here; the host calls OnTriggered directly.
	}

	public abstract void OnTriggered(float current, float previous, float difference, float adjustedDifference);
}
