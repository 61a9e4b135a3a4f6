/*
 * Lists red, green, blue and alpha channels with implicit values 0 to 3.
 */
using UnityEngine;

public enum MegaChannel
{
	Red,
	Green,
	Blue,
	Alpha,
}
