/*
 * Three falloff shapes, Gauss, Linear and Point, with implicit values 0 to 2.
 */
using UnityEngine;

public enum MegaFallOff
{
	Gauss,
	Linear,
	Point
}
