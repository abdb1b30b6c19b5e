/*
 * Shared constant vectors with all components zero and all components one.
 */
using UnityEngine;

public static class VectorUtils
{
	public static readonly Vector3 ZERO = new Vector3(0.0f, 0.0f, 0.0f);
	public static readonly Vector3 ONE = new Vector3(1.0f, 1.0f, 1.0f);
}
