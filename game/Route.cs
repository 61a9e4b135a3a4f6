/*
 * Holds an extra distance that RouteOptimizationController adds to its threshold for this route.
 */
using System;
using UnityEngine;
[Serializable]
public class Route
	:
	MonoBehaviour
{
	public float bonusDistance;
}
