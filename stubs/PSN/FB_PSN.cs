// Stand-in for the PSN Facebook sign-in bridge: signed in only when the host or a test says so.
using UnityEngine;

public class FB_PSN : MonoBehaviour
{
	public static FB_PSN Instance { get; private set; }

	public bool FBChecker;

	private void Awake()
	{
		Instance = this;
	}
}
