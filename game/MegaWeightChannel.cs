/*
 * Red, green, blue and alpha channels at 0 to 3, then None at 4.
 */
using UnityEngine;

public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	None
}
