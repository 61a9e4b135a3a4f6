/*
 * Interpolation choice of None, Linear or Bez, with None as the default.
 */
using UnityEngine;

public enum MegaInterpMethod
{
	None,
	Linear,
	Bez,
}
