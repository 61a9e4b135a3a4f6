/*
 * Picks X, Y, or both axes together as XY, numbered 0 to 2.
 */
using UnityEngine;

public enum MegaEffectAxis
{
	X,
	Y,
	XY
}
