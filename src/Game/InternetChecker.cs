/*
 * Answers true while Unity reports a carrier or local network as reachable, which does not prove
 * that a host will answer.
 */
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
	public bool isConnectedToInternet
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
}
