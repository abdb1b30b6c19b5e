using UnityEngine;

/// <summary>
/// Holds the title screen's "more games" object, so it can be hidden when play starts.
/// </summary>
public class MoreGamesActive : MonoBehaviour
{
	public static MoreGamesActive Instance { get; private set; }

	public GameObject moregameChild;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if(Instance == this)
		{
			Instance = null;
		}
	}
}
